/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class PaisR : Base<PaisR>
    {
        public PaisR() : base() { }
        public PaisR(string clave, string valor) : base(clave, valor) { }
    }
}
