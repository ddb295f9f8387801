/*
 * Holds the tax catalog as a static dictionary keyed by three-digit code. PoblarCatalogo fills it
 * once under a lock, and Validar reads it and turns a failed lookup into an Exception that names
 * the code. Each entry records whether the tax can be withheld (Retencion), transferred (Traslado)
 * or both, and gives its Ambito.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    public class Impuesto
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public bool Retencion { get; set; }
        public bool Traslado { get; set; }
        public Ambito Ambito { get; set; }
        public string EntidadAplica { get; set; }

        public static Dictionary<string, Impuesto> Catalogo { get; private set; }

        public Impuesto() { }
        /// <summary>
        /// entidadAplica defaults to the empty string, and all three catalog rows rely on that
        /// default.
        /// </summary>
        public Impuesto(string clave, string descripcion, bool retencion, bool traslado, Ambito ambito, string entidadAplica = "") {
            this.Clave = clave;
            this.Descripcion = descripcion;
            this.Retencion = retencion;
            this.Traslado = traslado;
            this.Ambito = ambito;
            this.EntidadAplica = entidadAplica;   
        }

        public static Impuesto Validar(string clave)
        {
            PoblarCatalogo();
            // Keys need all three digits, so "1" or "01" does not find "001". A null key also ends
            // in the same Exception.
            try { return Impuesto.Catalogo[clave]; }
            catch (Exception) { throw new Exception("La clave [" + clave + "] de impuesto no es válida o no existe en el catálogo publicado por el SAT"); }
        }

        /// <summary>
        /// Built once, under the method's lock.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            if (Impuesto.Catalogo != null)
                return;

            // Catalogo is set before the Add calls, so it is full only when this locked call
            // returns.
            Impuesto.Catalogo = new Dictionary<string, Impuesto>();
            // ISR is the only withholding-only row; IVA and IEPS below set both flags, and all
            // three are Federal.
            Impuesto.Catalogo.Add("001", new Impuesto("001", "ISR", true, false, Ambito.Federal));
            Impuesto.Catalogo.Add("002", new Impuesto("002", "IVA", true, true, Ambito.Federal));
            Impuesto.Catalogo.Add("003", new Impuesto("003", "IEPS", true, true, Ambito.Federal));
        }
    }
}
