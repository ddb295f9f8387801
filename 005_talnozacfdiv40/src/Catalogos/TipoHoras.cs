/*
 * Hours-type catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoHoras : Base<TipoHoras>
    {
        public TipoHoras() : base() { }
        public TipoHoras(string clave, string valor) : base(clave, valor) { }
    }
}
