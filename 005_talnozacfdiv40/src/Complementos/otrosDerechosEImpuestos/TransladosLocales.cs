/*
 * Local transfer item stored under the implocal:TrasladosLocales tag, with EsRetencion returning
 * false. The tax name, rate and amount are stored as attributes with the same two-decimal,
 * half-to-even formatting as the retention item.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.otrosDerechosEImpuestos
{
    public class TransladosLocales : RetencionTrasladoLocal
    {
        public override bool EsRetencion { get { return false; } }

        public static string tagName { get { return "implocal:TrasladosLocales"; } }

        public TransladosLocales() { Init(); }

        public TransladosLocales(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String ImpLocTrasladado
        {
            get { return this.GetAttribute("ImpLocTrasladado"); }
            set { this.SetAttribute("ImpLocTrasladado", value); }
        }
        public Decimal TasadeTraslado
        {
            get { return this.GetAttribute<Decimal>("TasadeTraslado"); }
            // The rate is not range-checked, so 16 writes "16.00" and 0.125 writes "0.12".
            set { this.SetAttribute("TasadeTraslado", Math.Round(value, 2).ToString("0.00")); }
        }
        /// <summary>
        /// Overrides Importe so a value set through a RetencionTrasladoLocal reference lands in the
        /// Importe attribute.
        /// </summary>
        public override Decimal Importe
        {
            get { return this.GetAttribute<Decimal>("Importe"); }
            set { this.SetAttribute("Importe", Math.Round(value, 2).ToString("0.00")); }
        }
    }
}
