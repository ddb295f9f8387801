/*
 * Container element whose Init sets the terceros:Traslados tag; it holds Traslado items through
 * ComplexElement, and both constructors call Init.
 */
using System.Collections.Generic;
using Devkron;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class Traslados : ComplexElement<Traslado>
    {
        public static string tagName { get { return "terceros:Traslados"; } }

        public Traslados() { Init(); }
        public Traslados(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }
    }

}
