/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoRelacion : Base<TipoRelacion>
    {
        public TipoRelacion() : base() { }
        public TipoRelacion(string clave, string valor) : base(clave, valor) { }
    }
}
