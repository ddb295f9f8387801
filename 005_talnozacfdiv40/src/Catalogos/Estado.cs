/*
 * Catalogue entry adding one text property stored in Base's dictionary under the c_Pais key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Estado : Base<Estado>
    {
        public Estado() : base() { }
        public Estado(string clave, string valor) : base(clave, valor) { }

        public string Pais { get { return this.GetAtt("c_Pais"); } set { this.Dictionary["c_Pais"] = value.ToString(); } }
    }
}
