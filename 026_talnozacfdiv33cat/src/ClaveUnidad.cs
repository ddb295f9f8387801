/*
 * Holds unit-of-measure keys (name, description, symbol) in a shared static dictionary keyed as
 * PoblarCatalogo fills it; Filtrar and Validar both call PoblarCatalogo before reading Catalogo.
 */
namespace talnoza.cfdi.v33.cat
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ClaveUnidad
    {
        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Simbolo { get; set; }

        public static Dictionary<string, ClaveUnidad> Catalogo { get; private set; }
        public ClaveUnidad() { }
        /// <summary>
        /// Description and symbol default to empty strings when omitted.
        /// </summary>
        public ClaveUnidad(string clave, string nombre, string descripcion = "", string simbolo = "")
        {
            this.Clave = clave;
            this.Nombre = nombre;
            this.Descripcion = descripcion;
            this.Simbolo = simbolo;
        }

        public static Dictionary<string, ClaveUnidad> Filtrar(string filtro)
        {
            PoblarCatalogo();
            // IndexOf here is case- and culture-sensitive; an empty filtro matches every entry,
            // and Simbolo is never searched.
            return Catalogo.Where(itm => itm.Value.Clave.IndexOf(filtro) >= 0 || itm.Value.Nombre.IndexOf(filtro) >= 0 || itm.Value.Descripcion.IndexOf(filtro) >= 0)
                           .ToDictionary(itm => itm.Key, itm => itm.Value);
        }

        public static ClaveUnidad Validar(string clave)
        {
            PoblarCatalogo();
            try
            {
                return Catalogo[clave];
            }
            catch (Exception)
            {
                // Any lookup failure, including a missing or null key, surfaces as this generic
                // Exception naming the key.
                throw new Exception("La clave [" + clave + "] de unidad no existe en el catálogo publicado por el SAT");
            }
        }
    }
}
