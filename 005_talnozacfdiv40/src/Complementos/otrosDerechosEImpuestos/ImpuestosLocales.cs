/*
 * Collects local taxes as a ComplexElement of RetencionTrasladoLocal, so retention and transfer
 * items can share one list and be told apart through EsRetencion. Init fixes a lowercase version
 * attribute at "1.0".
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.otrosDerechosEImpuestos
{
    public class ImpuestosLocales : ComplexElement<RetencionTrasladoLocal>
    {
        public static string tagName { get { return "implocal:ImpuestosLocales"; } }

        public ImpuestosLocales() { Init(); }

        public ImpuestosLocales(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            this.SetAttribute("version", "1.0");
        }

        public String version
        {
            get { return this.GetAttribute("version"); }
        }

        public Decimal TotaldeRetenciones
        {
            get { return this.GetAttribute<Decimal>("TotaldeRetenciones"); }
            // Math.Round without a mode rounds half to even: 2.345 writes "2.34" and 2.355 writes
            // "2.36". The totals are set directly and are not summed from the items here.
            set { this.SetAttribute("TotaldeRetenciones", Math.Round(value, 2).ToString("0.00")); }
        }
        public Decimal TotaldeTraslados
        {
            get { return this.GetAttribute<Decimal>("TotaldeTraslados"); }
            set { this.SetAttribute("TotaldeTraslados", Math.Round(value, 2).ToString("0.00")); }
        }
    }
}
