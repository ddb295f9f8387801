/*
 * Catalogue entry adding two text properties that read and write the c_Municipio and c_Localidad
 * entries of Base's dictionary as stored strings.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class CodigoPostal : Base<CodigoPostal>
    {
        public CodigoPostal() : base() { }
        public CodigoPostal(string clave, string valor) : base(clave, valor) { }

        public string Municipio { get { return this.GetAtt("c_Municipio"); } set { this.Dictionary["c_Municipio"] = value.ToString(); } }
        public string Localidad { get { return this.GetAtt("c_Localidad"); } set { this.Dictionary["c_Localidad"] = value.ToString(); } }
    }
}
