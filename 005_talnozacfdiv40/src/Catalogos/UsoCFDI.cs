/*
 * Catalogue entry with two bool flags read from the pfisica and pmoral keys through GetAttAsBool,
 * and a ToString of the form Clave - Valor.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class UsoCFDI : Base<UsoCFDI>
    {
        public UsoCFDI() : base() { }
        public UsoCFDI(string clave, string descrip) : base(clave, descrip) { }

        public bool Fisica { get { return GetAttAsBool("pfisica"); } set { Dictionary["pfisica"] = value.ToString(); } }
        public bool Moral { get { return GetAttAsBool("pmoral"); } set { Dictionary["pmoral"] = value.ToString(); } }

        public override string ToString()
        {
            return Clave + " - " + Valor;
        }
    }
}
