/*
 * Catalog entry type with clave and valor stored in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveEntidad : Base<ClaveEntidad>
    {
        public ClaveEntidad() : base() { }
        public ClaveEntidad(string clave, string valor) : base(clave, valor) { }
    }
}
