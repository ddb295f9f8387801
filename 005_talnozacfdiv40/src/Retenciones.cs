/*
 * Collection element for cfdi:Retenciones whose children are Retencion items.
 * ComplexElement<Retencion> supplies the child handling; this class only fixes the tag name
 * through Init, which both constructors call.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Retenciones : ComplexElement<Retencion>
    {
        public static string tagName
        {
            get { return "cfdi:Retenciones"; }
        }

        public Retenciones()
        {
                Init();
        }
        public Retenciones(IDictionary<string, object> element)
            : base(element)
        {
                Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
    }
}
