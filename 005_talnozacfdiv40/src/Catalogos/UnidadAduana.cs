/*
 * Customs-unit catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class UnidadAduana : Base<UnidadAduana>
    {
        public UnidadAduana() : base() { }
        public UnidadAduana(string clave, string valor) : base(clave, valor) { }
    }
}
