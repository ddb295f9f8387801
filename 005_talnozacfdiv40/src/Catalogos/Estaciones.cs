/*
 * Catalogue entry adding four text properties over Base's dictionary under the keys cvetransporte,
 * nacionalidad, designador_iata and lineaferrea; values are stored and returned as plain text with
 * no conversion or check.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Estaciones : Base<Estaciones>
    {
        public Estaciones() : base() { }
        public Estaciones(string clave, string valor) : base(clave, valor) { }

        public string CveTransporte { get { return this.GetAtt("cvetransporte"); } set { this.Dictionary["cvetransporte"] = value.ToString(); } }
        public string Nacionalidad { get { return this.GetAtt("nacionalidad"); } set { this.Dictionary["nacionalidad"] = value.ToString(); } }
        public string DesignadorIata { get { return this.GetAtt("designador_iata"); } set { this.Dictionary["designador_iata"] = value.ToString(); } }
        public string LineaFerrea { get { return this.GetAtt("lineaferrea"); } set { this.Dictionary["lineaferrea"] = value.ToString(); } }
    }
}
