/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveTipoCarga : Base<ClaveTipoCarga>
    {
        public ClaveTipoCarga() : base() { }
        public ClaveTipoCarga(string clave, string valor) : base(clave, valor) { }
    }
}
