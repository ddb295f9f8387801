/*
 * Catalogue entry adding one text property kept in Base's dictionary under the nombrecomplemento
 * key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class CveRetenc : Base<CveRetenc>
    {
        public CveRetenc() : base() { }
        public CveRetenc(string clave, string valor) : base(clave, valor) { }

        public string NombreComplemento { get { return this.GetAtt("nombrecomplemento"); } set { this.Dictionary["nombrecomplemento"] = value.ToString(); } }
    }
}
