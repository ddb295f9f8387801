/*
 * Decree-type catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoDecreto : Base<TipoDecreto>
    {
        public TipoDecreto() : base() { }
        public TipoDecreto(string clave, string valor) : base(clave, valor) { }
    }
}
