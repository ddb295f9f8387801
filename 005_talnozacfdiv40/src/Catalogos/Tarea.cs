/*
 * Task catalog entry that carries "actividad" and "subactividad" keys, linking it to those
 * catalogs; each reads as null when absent.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    using System.Collections.Generic;
    public class Tarea : Base<Tarea>
    {
        public Tarea() : base() { }
        public Tarea(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public string Actividad { get { return GetAtt("actividad"); } set { Dictionary["actividad"] = value.ToString(); } }
        public string SubActividad { get { return GetAtt("subactividad"); } set { Dictionary["subactividad"] = value.ToString(); } }
    }
}
