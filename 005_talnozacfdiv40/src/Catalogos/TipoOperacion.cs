/*
 * Operation-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoOperacion : Base<TipoOperacion>
    {
        public TipoOperacion() : base() { }
        public TipoOperacion(string clave, string valor) : base(clave, valor) { }
    }
}
