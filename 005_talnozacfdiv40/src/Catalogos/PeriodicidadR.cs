/*
 * Catalogue entry adding one text property kept in Base's dictionary under the complementousa key,
 * returned as stored.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class PeriodicidadR : Base<PeriodicidadR>
    {
        public PeriodicidadR() : base() { }
        public PeriodicidadR(string clave, string valor) : base(clave, valor) { }

        public string ComplementoUsa { get { return this.GetAtt("complementousa"); } set { this.Dictionary["complementousa"] = value.ToString(); } }
    }
}
