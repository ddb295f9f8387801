/*
 * Catalogue entry adding one date property; the setter stores DateTime.ToString(), whose layout
 * follows the current culture, and the getter parses through GetAttAsDateTime.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class PatenteAduanal : Base<PatenteAduanal>
    {
        public PatenteAduanal() : base() { }
        public PatenteAduanal(string clave, string descrip) : base(clave, descrip) { }
        
        public DateTime Iniciodevigencia { get { return this.GetAttAsDateTime("fechainicio"); } set { this.Dictionary["fechainicio"] = value.ToString(); } }
    }
}
