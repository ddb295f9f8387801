/*
 * Fills the static Catalogo dictionary with five ClaveUnidad entries, keyed by unit code, on the
 * first call to PoblarCatalogo; later calls return at once.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// Datos del catálogo c_ClaveUnidad en su forma mínima: unas cuantas unidades de uso común.
    /// </summary>
    public partial class ClaveUnidad
    {
        /// <summary>
        /// The type-wide lock makes the null check and the fill one step for concurrent callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            if (Catalogo != null)
                return;

            Catalogo = new Dictionary<string, ClaveUnidad>();
            Catalogo.Add("ACT", new ClaveUnidad("ACT", "Actividad", "Unidad de conteo que define el número de actividades."));
            Catalogo.Add("E48", new ClaveUnidad("E48", "Unidad de servicio", "Unidad de conteo que define el número de unidades de servicio."));
            Catalogo.Add("H87", new ClaveUnidad("H87", "Pieza", "Número de piezas."));
            // Only the two measured units pass a fourth argument (kg, l); the counting units above
            // use three.
            Catalogo.Add("KGM", new ClaveUnidad("KGM", "Kilogramo", "Unidad base de masa.", "kg"));
            Catalogo.Add("LTR", new ClaveUnidad("LTR", "Litro", "Unidad de volumen igual a un decímetro cúbico.", "l"));
        }
    }
}
