/*
 * Catalogue entry for a currency row with parsed numeric properties and a number-format string
 * derived from Decimales.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Moneda : Base<Moneda>
    {
        public Moneda() : base(){ }
        public Moneda(string clave, string valor) : base(clave, valor) { }

        public int Decimales { get { return int.Parse(GetAtt("decimales")); } set { Dictionary["decimales"] = value.ToString(); } }
        /// <summary>
        /// Drops the last character of the stored text and divides by 100: "35%" becomes 35 and
        /// then 0.35; Convert.ToDecimal follows the current culture.
        /// </summary>
        public decimal Variacion { get { return Convert.ToDecimal(GetAtt("porcentajevariación").Substring(0, GetAtt("porcentajevariación").Length - 1)) / 100; } set { Dictionary["porcentajevariación"] = value.ToString(); } }
        /// <summary>
        /// Builds one zero per decimal place: Decimales 2 gives "0.00", and 0 gives "0.".
        /// </summary>
        public string Format { get { var dec = ""; for (int i = 0; i < Decimales; i++) { dec += "0"; }; return "0." + dec; } }

        public override string ToString()
        {
            return this.Clave + " - " + this.Valor;
        }

    }
}
