/*
 * Property-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoInmueble : Base<TipoInmueble>
    {
        public TipoInmueble() : base() { }
        public TipoInmueble(string clave, string valor) : base(clave, valor) { }
    }
}
