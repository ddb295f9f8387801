/*
 * Customs key catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ClavePedimento : Base<ClavePedimento>
    {
        public ClavePedimento() : base() { }
        public ClavePedimento(string clave, string valor) : base(clave, valor) { }
    }
}
