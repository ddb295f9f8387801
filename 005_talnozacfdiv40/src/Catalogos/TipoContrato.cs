/*
 * Contract-type catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoContrato : Base<TipoContrato>
    {
        public TipoContrato() : base() { }
        public TipoContrato(string clave, string valor) : base(clave, valor) { }
    }
}
