/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Ejercicio : Base<Ejercicio>
    {
        public Ejercicio() : base() { }
        public Ejercicio(string clave, string valor) : base(clave, valor) { }
    }
}
