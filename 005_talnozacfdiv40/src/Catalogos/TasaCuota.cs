using System.Collections.Generic;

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
        /// int.Parse throws on a missing or decimal value, such as "0.16".
        /// </summary>
        public int Valor_min { get { return int.Parse(GetAtt("valormin")); } set { Dictionary["valormin"] = value.ToString(); } }
        public bool Retencion { get { return GetAttAsBool("retencion"); } set { Dictionary["retencion"] = value.ToString(); } }
        public bool Traslado { get { return GetAttAsBool("traslado"); } set { Dictionary["traslado"] = value.ToString(); } }
        public string Rango { get { return this.GetAtt("rango"); } set { this.Dictionary["rango"] = value.ToString(); } }
    }
}
