/*
 * Holds the three payment-method codes PUE, PIP and PPD in a static dictionary. PoblarCatalogo
 * fills it once under a lock, and Validar reads it and replaces a failed lookup with an Exception
 * that names the code.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    public class MetodoPago
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }

        public static Dictionary<string, MetodoPago> Catalogo { get; private set; }

        public MetodoPago() { }
        public MetodoPago(string clave, string descripcion) {
            this.Clave = clave;
            this.Descripcion = descripcion;
        }

        public static MetodoPago Validar(string clave)
        {
            PoblarCatalogo();
            // Matching is ordinal and case-sensitive, so "pue" fails and ends in the same
            // Exception as an unknown or null key.
            try { return MetodoPago.Catalogo[clave]; }
            catch (Exception) { throw new Exception("La clave [" + clave + "] del método de pago no es válida o no existe en el catálogo publicado por el SAT"); }
        }

        /// <summary>
        /// Filled only on first use, under the method's lock.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            if (MetodoPago.Catalogo != null)
                return;

            // Catalogo is set before the three Add calls, so it is complete only when this locked
            // call returns.
            MetodoPago.Catalogo = new Dictionary<string, MetodoPago>();
            MetodoPago.Catalogo.Add("PUE", new MetodoPago("PUE", "Pago en una sola exhibición"));
            MetodoPago.Catalogo.Add("PIP", new MetodoPago("PIP", "Pago inicial y parcialidades"));
            MetodoPago.Catalogo.Add("PPD", new MetodoPago("PPD", "Pago en parcialidades o diferido"));
        }
    }
}
