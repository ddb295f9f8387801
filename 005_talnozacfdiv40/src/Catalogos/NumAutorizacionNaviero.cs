/*
 * Shipping authorization-number catalog entry storing clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class NumAutorizacionNaviero : Base<NumAutorizacionNaviero>
    {
        public NumAutorizacionNaviero() : base() { }
        public NumAutorizacionNaviero(string clave, string valor) : base(clave, valor) { }
    }
}
