/*
 * Models the terceros:Retencion node with two attributes, the tax name and the withheld amount.
 * Init sets only the tag name, and both setters validate or format the value before storing it.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class Retencion : Element
    {
        #region tagName
        public static string tagName
        {
            get
            {
                return "terceros:Retencion";
            }
        }
        #endregion

        #region Constructores

        #region Retencion
        public Retencion()
        {
            Init();
        }

        public Retencion(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion
        #endregion Constructores

        #region Propiedades
        public string impuesto
        {
            get
            {
                return GetAttribute("impuesto", null);
            }
            set
            {
                // The check is exact and case-sensitive: "ISR" and "IVA" pass, while "isr" or null
                // throw System.Exception.
                if (value != "ISR" && value != "IVA")
                {
                    throw new System.Exception("El valor de Impuesto no es válido, se esperaba: ISR ó IVA");
                }
                SetAttribute("impuesto", value);
            }
        }

        public decimal importe {
            get
            {
                // An unset importe reads as 0 through the decimal fallback.
                return GetAttribute<decimal>("importe", new decimal());
            }
            set
            {
                // Math.Round uses banker's rounding by default, so 1.2345675 becomes "1.234568"
                // and 2 prints as "2.000000". The decimal separator follows the current culture.
                SetAttribute("importe", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        #endregion Propiedades
    }
}
