/*
 * Catalogue entry with two bool flags, stored as bool.ToString text such as True, and text views
 * of the dictionary entries keyed clave and valor.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class RegimenFiscal : Base<RegimenFiscal>
    {
        public RegimenFiscal() : base() { }
        public RegimenFiscal(string clave, string valor) : base(clave, valor) { }

        public bool Fisica { get { return this.GetAttAsBool("fisica"); } set { this.Dictionary["fisica"] = value.ToString(); } }
        public bool Moral { get { return this.GetAttAsBool("moral"); } set { this.Dictionary["moral"] = value.ToString(); } }
        public string Clave_ { get { return this.GetAtt("clave"); } set { this.Dictionary["clave"] = value.ToString(); } }
        public string Valor_ { get { return this.GetAtt("valor"); } set { this.Dictionary["valor"] = value.ToString(); } }


        /// <summary>
        /// Uses the Clave and Valor members, not the Clave_ and Valor_ dictionary views, giving
        /// Clave - Valor.
        /// </summary>
        public override string ToString()
        {
            return Clave + " - " + Valor;
        }
    }
}
