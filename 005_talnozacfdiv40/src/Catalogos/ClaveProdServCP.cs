/*
 * Catalogue entry adding two text properties that read and write Base's dictionary under the keys
 * palabrassimi and matpeligroso, returning the stored text without conversion.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveProdServCP : Base<ClaveProdServCP>
    {
        public ClaveProdServCP() : base() { }
        public ClaveProdServCP(string clave, string valor) : base(clave, valor) { }

        public string PalabrasSimilar { get { return this.GetAtt("palabrassimi"); } set { this.Dictionary["palabrassimi"] = value.ToString(); } }
        public string MatPeligroso { get { return this.GetAtt("matpeligroso"); } set { this.Dictionary["matpeligroso"] = value.ToString(); } }
    }
}
