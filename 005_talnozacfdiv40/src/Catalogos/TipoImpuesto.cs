/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoImpuesto : Base<TipoImpuesto>
    {
        public TipoImpuesto() : base() { }
        public TipoImpuesto(string clave, string valor) : base(clave, valor) { }
    }
}
