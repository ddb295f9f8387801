/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class CveTransporte : Base<CveTransporte>
    {
        public CveTransporte() : base() { }
        public CveTransporte(string clave, string valor) : base(clave, valor) { }
    }
}
