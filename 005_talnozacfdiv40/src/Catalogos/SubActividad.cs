/*
 * Sub-activity catalog entry that also carries a parent "actividad" key, read as null when it is
 * absent.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System.Collections.Generic;
    public class SubActividad : Base<SubActividad>
    {
        public SubActividad() : base() { }
        public SubActividad(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public string Actividad { get { return GetAtt("actividad"); } set { Dictionary["actividad"] = value.ToString(); } }
    }
}
