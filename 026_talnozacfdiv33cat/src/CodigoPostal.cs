/*
 * Looks up postal-code records held in the shared static Catalogo dictionary, keyed by code.
 * Filtrar and Validar both call PoblarCatalogo before they touch Catalogo, so any new reader must
 * make that call first.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    public partial class CodigoPostal
    {
        public string Codigo { get; set; }
        public string Estado { get; set; }
        public string Municipio { get; set; }
        public string Localidad { get; set; }

        public static Dictionary<string, CodigoPostal> Catalogo { get; private set; }

        public CodigoPostal() { }
        public CodigoPostal(string codigo, string estado, string municipio, string localidad) {
            this.Codigo = codigo;
            this.Estado = estado;
            this.Municipio = municipio;
            this.Localidad = localidad;
        }

        /// <summary>
        /// Estado must match exactly, and a null municipio or localidad skips that test. For
        /// example, Filtrar("X", null, "Y") keeps entries with Estado "X" and Localidad "Y" in any
        /// municipio. The result is a new dictionary that keeps the catalog's keys.
        /// </summary>
        public static Dictionary<string, CodigoPostal> Filtrar(string estado, string municipio = null, string localidad = null)
        {
            PoblarCatalogo();
            return Catalogo.Where(itm => itm.Value.Estado == estado && (municipio == null || itm.Value.Municipio == municipio) && (localidad == null || itm.Value.Localidad == localidad)).ToDictionary(itm => itm.Key, itm => itm.Value);
        }

        public static CodigoPostal Validar(string codigo)
        {
            PoblarCatalogo();
            // A missing or null code makes the indexer throw, and the catch turns either case into
            // one plain Exception that names the code.
            try { return CodigoPostal.Catalogo[codigo]; }
            catch (Exception) { throw new Exception("El código postal [" + codigo + "] no es válido o no existe en el catálogo publicado por el SAT"); }
        }
    }
}
