/*
 * Catalogue entry adding text properties for the nacionalidad and designador entries of Base's
 * dictionary; getters return the stored text and setters overwrite it.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class CodigoTransporteAereo : Base<CodigoTransporteAereo>
    {
        public CodigoTransporteAereo() : base() { }
        public CodigoTransporteAereo(string clave, string valor) : base(clave, valor) { }

        public string Nacionalidad { get { return this.GetAtt("nacionalidad"); } set { this.Dictionary["nacionalidad"] = value.ToString(); } }
        public string Designador { get { return this.GetAtt("designador"); } set { this.Dictionary["designador"] = value.ToString(); } }
    }
}
