/*
 * Other-payment catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoOtroPago : Base<TipoOtroPago>
    {
        public TipoOtroPago() : base() { }
        public TipoOtroPago(string clave, string valor) : base(clave, valor) { }
    }
}
