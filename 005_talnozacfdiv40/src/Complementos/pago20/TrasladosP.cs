/*
 * Specialises ComplexElement with TrasladoP as its element type and adds only the tag name set in
 * Init; everything else is inherited.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    public class TrasladosP : ComplexElement<TrasladoP>
    {
        public static string tagName
        {
            get
            {
                return "pago20:TrasladosP";
            }
        }
        public TrasladosP() { Init(); }
        public TrasladosP(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }
    }
}
