/*
 * Catalogue entry adding one text property kept in Base's dictionary under the cvetransporte key.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoEstacion : Base<TipoEstacion>
    {
        public TipoEstacion() : base() { }
        public TipoEstacion(string clave, string valor) : base(clave, valor) { }

        public string cvetransporte { get { return this.GetAtt("cvetransporte"); } set { this.Dictionary["cvetransporte"] = value.ToString(); } }
    }
}
