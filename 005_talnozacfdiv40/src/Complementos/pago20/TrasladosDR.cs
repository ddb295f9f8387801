/*
 * Specialises ComplexElement with TrasladoDR as its element type and adds only the tag name set in
 * Init; all other behaviour is inherited.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pago20
{
    public class TrasladosDR : ComplexElement<TrasladoDR>
    {
        public static string tagName
        {
            get
            {
                return "pago20:TrasladosDR";
            }
        }
        public TrasladosDR() { Init(); }
        public TrasladosDR(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }
    }
}
