/*
 * Catalogue entry adding three text properties over Base's dictionary; FormatoCodigoPostal reads
 * the formato key and FormatoNIF the registroidentidad key. ToString gives the key and value
 * joined by a spaced dash.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class Pais : Base<Pais>
    {
        public Pais() : base() { }
        public Pais(string clave, string valor) : base(clave, valor) { }

        public string FormatoCodigoPostal { get { return this.GetAtt("formato"); } set { this.Dictionary["formato"] = value.ToString(); } }
        public string FormatoNIF { get { return this.GetAtt("registroidentidad"); } set { this.Dictionary["registroidentidad"] = value.ToString(); } }
        public string Agrupaciones { get { return this.GetAtt("agrupaciones"); } set { this.Dictionary["agrupaciones"] = value.ToString(); } }

        public override string ToString()
        {
            return this.Clave + " - " + this.Valor;
        }
    }
}
