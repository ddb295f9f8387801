using System.Collections.Generic; 
using System.Data; 
using System.Linq;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// Representa un producto o servicio (para los CFDI)
    /// </summary>
    public partial class ClaveProdServ
    {
        /// <summary>
        /// La clave que identifica al producto o servicio
        /// </summary>
        public string Clave { get; set; }

        /// <summary>
        /// Una descripción del producto o servicio
        /// </summary>
        public string Descripcion { get; set; }

        /// <summary>
        /// Si el IVA del concepto es trasladado o no
        /// </summary>
        public SiNoOpcional IVATrasladado { get; set; }

        /// <summary>
        /// Si el IEPS del concepto es trasladado o no
        /// </summary>
        public SiNoOpcional IEPSTrasladado { get; set; }

        /// <summary>
        /// Si el concepto es de un complemento
        /// </summary>
        public SiNoOpcional Complemento { get; set; }

        /// <summary>
        /// El nombre del complemento al que corresponde
        /// </summary>
        public string NombreComplemento { get; set; }

        /// <summary>
        /// El catálogo de todos los productos y servicios del SAT
        /// </summary>
        public static Dictionary<string, ClaveProdServ> Catalogo { get; private set; }

        /// <summary>
        /// Crea una clave de producto o servicio vacía
        /// </summary>
        public ClaveProdServ() { }



        /// <summary>
        /// Crea una clave de producto o servicio con los datos indicados
        /// </summary>
        public ClaveProdServ(string clave, string descripcion, SiNoOpcional ivaTrasladado = SiNoOpcional.Opcional, SiNoOpcional iepsTrasladado = SiNoOpcional.No, SiNoOpcional complemento = SiNoOpcional.No, string nombreComplemento = null)
        {
            Clave = clave;
            Descripcion = descripcion;
            IVATrasladado = ivaTrasladado;
            IEPSTrasladado = iepsTrasladado;
            Complemento = complemento;
            NombreComplemento = nombreComplemento;
        }



        /// <summary>
        /// Copia los elementos del catálogo que incluyan el filtro indicado
        /// </summary>
        public static Dictionary<string, ClaveProdServ> Filtrar(string filtro)
        {
            // Load the catalogue before it is read, because Catalogo stays null until something
            // fills it.
            PoblarCatalogo();
            // Matching uses string.IndexOf(string), which compares by the current culture and is
            // case-sensitive, so "papel" does not match "Papel". The result is a new dictionary,
            // so changes to it never alter Catalogo. A null filtro throws ArgumentNullException.
            return Catalogo.Where(itm => itm.Value.Clave.IndexOf(filtro) >= 0 || itm.Value.Descripcion.IndexOf(filtro) >= 0).ToDictionary(itm => itm.Key, itm => itm.Value);
        }

        /// <summary>
        /// Valida que la clave del producto o servicio exista
        /// </summary>
        public static ClaveProdServ Validar(string clave)
        {
            // Catalogo is filled by PoblarCatalogo before it is read, so a lookup never runs
            // against the null static property.
            PoblarCatalogo();
            // Any failure of the indexer becomes the same message, a missing key and a null clave
            // alike. The key is compared exactly as given, without trimming spaces or changing
            // case.
            try
            { return Catalogo[clave]; }
            catch (System.Exception) { throw new System.Exception("La clave [" + clave + "] de producto o servicio no existe en el catálogo publicado por el SAT"); }
        }
    }
}
