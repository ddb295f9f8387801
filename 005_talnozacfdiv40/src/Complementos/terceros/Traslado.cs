using System;
using System.Collections.Generic;
using Devkron;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    /// <summary>
    /// One transferred tax of the third-party add-on; the setters check or format each value before
    /// storing it as a string attribute.
    /// </summary>
    public class Traslado : Element
    {
        public static string tagName { get { return "terceros:Traslado"; } }

        public Traslado() { Init(); }
        public Traslado(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public string impuesto
        {
            get { return this.GetAttribute("impuesto", (string)null); }
            set 
            {
                // Only the literal strings "IEPS" and "IVA" are accepted, compared
                // case-sensitively; a null value is also rejected and throws before anything is
                // stored.
                if (value != "IEPS" && value != "IVA")
                    throw new Exception("El valor de Impuesto no es válido, se esperaba: IEPS ó IVA");
                SetAttribute("impuesto", value); 
            }
        }

        /// <summary>
        /// No debe exceder de dos enteros y seis decimales, tercero, o 
        /// cuatro enteros y seis decimales y ser igual a las tasas establecidas 
        /// en el artículo 16-B de la LIVA, para el caso de LIEPS.
        /// </summary>
        public decimal tasa { get { return this.GetAttribute<decimal>("tasa", default(decimal)); } set { this.SetAttribute("tasa", Math.Round(value, 6).ToString("0.000000")); } }

        /// <summary>
        /// The value is rounded to six places and then written with six fixed decimals, so 12.5 is
        /// stored as "12.500000". The "0" format keeps a leading zero, so 0.16 is stored as
        /// "0.160000".
        /// </summary>
        public decimal importe { get { return this.GetAttribute<decimal>("importe", default(decimal)); } set { this.SetAttribute("importe", Math.Round(value, 6).ToString("0.000000")); } }
    }

}
