/*
 * Represents one tax line of a concept. impuesto accepts only "IVA" or "IEPS", while tasaOCuota
 * and importe are rounded and written as fixed-decimal strings.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.consumodecombustibles11
{
    public class Determinado : Element
    {
        public static string tagName { get { return "consumodecombustibles11:Determinado"; } }

        public Determinado() { Init(); }

        public Determinado(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String impuesto
        {
            get { return this.GetAttribute("impuesto"); }
            set
            {
                // The match is case-sensitive, so "iva" throws, and null fails both comparisons
                // and throws too.
                if (value != "IVA" && value != "IEPS")
                {
                    throw new Exception("El valor de Impuesto no es válido, se esperaba: IVA ó IEPS");
                }

                this.SetAttribute("impuesto", value); 
            }
        }
        public Decimal tasaOCuota
        {
            get { return this.GetAttribute<Decimal>("tasaOCuota"); }
            // Math.Round without a mode rounds half to even, so 0.1600005 becomes "0.160000". The
            // format always gives six decimals, so 0.16 writes "0.160000".
            set { this.SetAttribute("tasaOCuota", Math.Round(value, 6).ToString("0.000000")); }
        }
        public Decimal importe
        {
            get { return this.GetAttribute<Decimal>("importe"); }
            set { this.SetAttribute("importe", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00")); }
        }
    }
}
