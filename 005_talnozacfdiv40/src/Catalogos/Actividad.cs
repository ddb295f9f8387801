/*
 * Catalog entry type whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Actividad : Base<Actividad>
    {
        public Actividad() : base() { }
        public Actividad(string clave, string valor) : base(clave, valor) { }
    }
}
