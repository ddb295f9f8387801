/*
 * Workday-type catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoJornada : Base<TipoJornada>
    {
        public TipoJornada() : base() { }
        public TipoJornada(string clave, string valor) : base(clave, valor) { }
    }
}
