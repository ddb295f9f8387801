/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Periodicidad : Base<Periodicidad>
    {
        public Periodicidad() : base() { }
        public Periodicidad(string clave, string valor) : base(clave, valor) { }
    }
}
