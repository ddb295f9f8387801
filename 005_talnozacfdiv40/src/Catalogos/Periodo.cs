/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Periodo : Base<Periodo>
    {
        public Periodo() : base() { }
        public Periodo(string clave, string valor) : base(clave, valor) { }
    }
}
