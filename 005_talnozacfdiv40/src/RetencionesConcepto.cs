/*
 * Collection element holding RetencionConcepto items under the same "cfdi:Retenciones" tag as
 * Retenciones, so only the item type differs. Init, called by both constructors, sets that tag.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class RetencionesConcepto : ComplexElement<RetencionConcepto>
    {
        public static string tagName
        {
            get { return "cfdi:Retenciones"; }
        }

        public RetencionesConcepto()
        {
            Init();
        }
        public RetencionesConcepto(IDictionary<string, object> element)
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
