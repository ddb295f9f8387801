/*
 * Catalogue entry adding one text property stored in Base's dictionary under the c_CodigoPostal
 * key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Colonia : Base<Colonia>
    {
        public Colonia() : base() { }
        public Colonia(string clave, string valor) : base(clave, valor) { }

        public string CodigoPostal { get { return this.GetAtt("c_CodigoPostal"); } set { this.Dictionary["c_CodigoPostal"] = value.ToString(); } }
    }
}
