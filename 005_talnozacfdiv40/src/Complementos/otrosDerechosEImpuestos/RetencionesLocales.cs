/*
 * Local retention item whose EsRetencion returns true. The tax name, rate and amount are stored as
 * attributes, with the two numbers rounded half to even and written with two decimals.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.otrosDerechosEImpuestos
{
    public class RetencionesLocales : RetencionTrasladoLocal
    {
        public override bool EsRetencion { get { return true; } }

        public static string tagName { get { return "implocal:RetencionesLocales"; } }

        public RetencionesLocales() { Init(); }

        public RetencionesLocales(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String ImpLocRetenido
        {
            get { return this.GetAttribute("ImpLocRetenido"); }
            set { this.SetAttribute("ImpLocRetenido", value); }
        }
        public Decimal TasadeRetencion
        {
            get { return this.GetAttribute<Decimal>("TasadeRetencion"); }
            set { this.SetAttribute("TasadeRetencion", Math.Round(value, 2).ToString("0.00")); }
        }
        /// <summary>
        /// Replaces the base auto-property with an attribute-backed one, so reads through a
        /// RetencionTrasladoLocal reference see the stored attribute. 1.005 writes "1.00".
        /// </summary>
        public override Decimal Importe
        {
            get { return this.GetAttribute<Decimal>("Importe"); }
            set { this.SetAttribute("Importe", Math.Round(value, 2).ToString("0.00")); }
        }
    }
}
