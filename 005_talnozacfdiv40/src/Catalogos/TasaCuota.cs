using System.Collections.Generic;
using System.Globalization;

namespace talnoza.cfdi.v40.Catalogos
{
    /// <summary>
    /// An entry from the tax rate or fee catalogue, flagging whether it is used for withholding or
    /// transfer.
    /// </summary>
    public class TasaCuota : Base<TasaCuota>
    {
        public TasaCuota() : base() { }
        public TasaCuota(string clave, string valor) : base(clave, valor) { }

        /// <summary>
        /// The rate as the catalogue stores it, a decimal fraction such as "0.160000"; decimal.Parse
        /// throws on a missing value.
        /// </summary>
        public decimal Valor_min { get { return decimal.Parse(GetAtt("valormin"), CultureInfo.InvariantCulture); } set { Dictionary["valormin"] = value.ToString(CultureInfo.InvariantCulture); } }
        public bool Retencion { get { return GetAttAsBool("retencion"); } set { Dictionary["retencion"] = value.ToString(); } }
        public bool Traslado { get { return GetAttAsBool("traslado"); } set { Dictionary["traslado"] = value.ToString(); } }
        public string Rango { get { return this.GetAtt("rango"); } set { this.Dictionary["rango"] = value.ToString(); } }
    }
}
