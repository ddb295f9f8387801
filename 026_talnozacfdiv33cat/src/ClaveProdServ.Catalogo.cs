/*
 * Fills the static Catalogo dictionary with five ClaveProdServ entries, keyed by product or
 * service code, on the first call to PoblarCatalogo; later calls return at once.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// Datos del catálogo c_ClaveProdServ en su forma mínima: unas cuantas claves de uso común.
    /// </summary>
    public partial class ClaveProdServ
    {
        /// <summary>
        /// Synchronized on a static method locks on the type, so two first callers cannot both pass
        /// the null check and fill the dictionary twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            if (Catalogo != null)
                return;

            Catalogo = new Dictionary<string, ClaveProdServ>();
            // Each key repeats the entry's first constructor argument, and Add throws on a
            // repeated key.
            Catalogo.Add("01010101", new ClaveProdServ("01010101", "No existe en el catálogo", SiNoOpcional.Opcional, SiNoOpcional.Opcional));
            Catalogo.Add("10101500", new ClaveProdServ("10101500", "Animales vivos de granja", SiNoOpcional.Opcional, SiNoOpcional.No));
            Catalogo.Add("15101505", new ClaveProdServ("15101505", "Combustible diesel", SiNoOpcional.Si, SiNoOpcional.Si));
            Catalogo.Add("84111505", new ClaveProdServ("84111505", "Servicios de contabilidad de sueldos y salarios", SiNoOpcional.Si, SiNoOpcional.No));
            Catalogo.Add("84111506", new ClaveProdServ("84111506", "Servicios de facturación", SiNoOpcional.Si, SiNoOpcional.No));
        }
    }
}
