/*
 * Container catalog entry with an extra "tipo" attribute; reading it returns null when the key is
 * absent or null.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System.Collections.Generic;
    public class Contenedor : Base<Contenedor>
    {
        public Contenedor() : base() { }
        public Contenedor(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public string Tipo { get { return GetAtt("tipo"); } set { Dictionary["tipo"] = value.ToString(); } }
    }
}
