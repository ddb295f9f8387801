/*
 * Declares the cce11:Mercancias container, a ComplexElement of Mercancia items whose own code only
 * sets the tag name in both constructors.
 */
using System.Collections.Generic;
namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class Mercancias : ComplexElement<Mercancia>
    {
        public static string tagName => "cce11:Mercancias";
        public Mercancias() { Init(); } public Mercancias(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }

    }
}
