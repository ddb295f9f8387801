/*
 * Catalogue entry adding one text property kept in Base's dictionary under the lowercase estado
 * key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Municipio : Base<Municipio>
    {
        public Municipio() : base() { }
        public Municipio(string clave, string descrip) : base(clave, descrip) { }

        public string Estado { get { return this.GetAtt("estado"); } set { this.Dictionary["estado"] = value.ToString(); } }
    }
}
