/*
 * Catalogue entry adding three text properties kept in Base's dictionary; the keys are used
 * exactly as written, including the accented Descripción and the capitalised Nota, so another
 * spelling names a different entry.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveUnidad : Base<ClaveUnidad>
    {
        public ClaveUnidad() : base() { }
        public ClaveUnidad(string clave, string descrip) : base(clave, descrip) { }

        public string Descripcion { get { return this.GetAtt("Descripción"); } set { this.Dictionary["Descripción"] = value.ToString(); } }
        public string Nota { get { return this.GetAtt("Nota"); } set { this.Dictionary["Nota"] = value.ToString(); } }
        public string Simbolo { get { return this.GetAtt("simbolo"); } set { this.Dictionary["simbolo"] = value.ToString(); } }
    }
}
