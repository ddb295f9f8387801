/*
 * Catalogue entry adding four text properties over Base's dictionary, each returned as stored.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveUnidadPeso : Base<ClaveUnidadPeso>
    {
        public ClaveUnidadPeso() : base() { }
        public ClaveUnidadPeso(string clave, string valor) : base(clave, valor) { }

        /// <summary>
        /// This description key is lowercase and unaccented, unlike the one ClaveUnidad uses, while
        /// Nota keeps its capital; each key must match the spelling in the loaded data.
        /// </summary>
        public string Descripcion { get { return this.GetAtt("descripcion"); } set { this.Dictionary["descripcion"] = value.ToString(); } }
        public string Nota { get { return this.GetAtt("Nota"); } set { this.Dictionary["Nota"] = value.ToString(); } }
        public string Simbolo { get { return this.GetAtt("simbolo"); } set { this.Dictionary["simbolo"] = value.ToString(); } }
        public string Bandera { get { return this.GetAtt("bandera"); } set { this.Dictionary["bandera"] = value.ToString(); } }
    }
}
