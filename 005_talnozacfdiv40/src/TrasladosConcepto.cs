using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    /// <summary>
    /// Container of the transferred taxes of one concept; shares the "cfdi:Traslados" tag with the
    /// invoice-level Traslados.
    /// </summary>
    public class TrasladosConcepto : ComplexElement<Traslado>
    {
        public static string tagName
        {
            get { return "cfdi:Traslados"; }
        }

        public TrasladosConcepto()
        {
            Init();
        }
        public TrasladosConcepto(IDictionary<string, object> element)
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
