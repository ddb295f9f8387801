/*
 * Traffic-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoDeTrafico : Base<TipoDeTrafico>
    {
        public TipoDeTrafico() : base() { }
        public TipoDeTrafico(string clave, string valor) : base(clave, valor) { }
    }
}
