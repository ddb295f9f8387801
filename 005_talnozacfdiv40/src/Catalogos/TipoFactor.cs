/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoFactor : Base<TipoFactor>
    {
        public TipoFactor() : base() { }
        public TipoFactor(string clave, string valor) : base(clave, valor) { }
    }
}
