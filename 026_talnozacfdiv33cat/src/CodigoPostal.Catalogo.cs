/*
 * Fills the static Catalogo dictionary with five postal codes, each with state, municipio and
 * locality codes, on the first call to PoblarCatalogo.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// Datos del catálogo c_CodigoPostal en su forma mínima: unos cuantos códigos
    /// (código, c_Estado, c_Municipio, c_Localidad).
    /// </summary>
    public partial class CodigoPostal
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            if (Catalogo != null)
                return;

            Catalogo = new Dictionary<string, CodigoPostal>();
            Catalogo.Add("01000", new CodigoPostal("01000", "DIF", "010", ""));
            Catalogo.Add("06000", new CodigoPostal("06000", "DIF", "015", ""));
            Catalogo.Add("20000", new CodigoPostal("20000", "AGU", "001", "01"));
            // The code 039 appears under both JAL and NLE, so a municipio code only identifies a
            // place together with its state.
            Catalogo.Add("44100", new CodigoPostal("44100", "JAL", "039", ""));
            Catalogo.Add("64000", new CodigoPostal("64000", "NLE", "039", ""));
        }
    }
}
