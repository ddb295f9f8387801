/*
 * Models the root of the fuel-consumption complement: Init fixes Version at "1.1" and
 * tipoOperacion at "monedero electrónico", and both are exposed read-only. The account number and
 * totals are written through validating or rounding setters, and the concept list hangs off the
 * Conceptos child. Because the dictionary constructor runs Init after base(element), the two fixed
 * attributes are set after the base constructor finishes.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.consumodecombustibles11
{
    public class ConsumoDeCombustibles : BaseComplemento
    {
        public static string tagName { get { return "consumodecombustibles11:ConsumoDeCombustibles"; } }
        public ConsumoDeCombustibles() { Init(); }

        public ConsumoDeCombustibles(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            SetAttribute("Version", "1.1");
            SetAttribute("tipoOperacion", "monedero electrónico");
        }

        public String version
        {
            get { return this.GetAttribute("Version"); }
        }
        public String tipoOperacion
        {
            get { return this.GetAttribute("tipoOperacion"); }
        }
        public String numeroDeCuenta
        {
            get { return this.GetAttribute("numeroDeCuenta"); }
            set
            {
                // Any non-empty string passes. Null throws NullReferenceException from
                // value.Length.
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Número De Cuenta no es válido, debe contener al menos 1 carácter");
                }

                this.SetAttribute("numeroDeCuenta", value);
            }
        }
        public Decimal? subTotal
        {
            get { return this.GetAttribute<Decimal?>("subTotal"); }
            // A null subtotal passes null to SetAttribute instead of being formatted. Otherwise
            // the value rounds away from zero, so 10.005 writes "10.01".
            set { this.SetAttribute("subTotal", value == null ? null : Math.Round( value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00")); }
        }
        public Decimal total
        {
            get { return this.GetAttribute<Decimal>("total"); }
            // Required total; 0 is written as "0.00".
            set { this.SetAttribute("total", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00")); }
        }

        Conceptos _Conceptos;
        public Conceptos Conceptos { get { return this.GetChildByType(Conceptos.tagName, ref _Conceptos); } }
    }
}
