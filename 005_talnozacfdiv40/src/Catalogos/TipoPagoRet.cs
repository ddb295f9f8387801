/*
 * Catalogue entry adding one text property stored in Base's dictionary under the capitalised
 * Tipoimpuesto key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoPagoRet : Base<TipoPagoRet>
    {
        public TipoPagoRet() : base() { }
        public TipoPagoRet(string clave, string valor) : base(clave, valor) { }

        public string Tipoimpuesto { get { return this.GetAtt("Tipoimpuesto"); } set { this.Dictionary["Tipoimpuesto"] = value.ToString(); } }
    }
}
