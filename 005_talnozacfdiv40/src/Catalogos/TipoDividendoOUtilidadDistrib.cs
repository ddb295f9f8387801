/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors, nothing else.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoDividendoOUtilidadDistrib : Base<TipoDividendoOUtilidadDistrib>
    {
        public TipoDividendoOUtilidadDistrib() : base() { }
        public TipoDividendoOUtilidadDistrib(string clave, string valor) : base(clave, valor) { }
    }
}
