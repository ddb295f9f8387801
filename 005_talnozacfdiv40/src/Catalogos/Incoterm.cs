/*
 * Incoterm catalog entry with fechaini and fechafin dates stored as text and parsed on each read.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System;
    using System.Collections.Generic;
    public class Incoterm : Base<Incoterm>
    {
        public Incoterm() : base() { }
        public Incoterm(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public DateTime fechaini { get { return GetAttAsDateTime("fechaini"); } set { Dictionary["fechaini"] = value.ToString(); } }
        public DateTime fechafin { get { return GetAttAsDateTime("fechafin"); } set { Dictionary["fechafin"] = value.ToString(); } }
    }
}
