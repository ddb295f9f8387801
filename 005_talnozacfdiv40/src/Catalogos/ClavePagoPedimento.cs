/*
 * Customs payment-key catalog entry; clave and valor are kept in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos     
{
    public class ClavePagoPedimento : Base<ClavePagoPedimento>
    {
        public ClavePagoPedimento() : base() { }
        public ClavePagoPedimento(string clave, string valor) : base(clave, valor) { }
    }
}
