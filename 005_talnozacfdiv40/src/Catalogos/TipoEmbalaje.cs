/*
 * Packaging-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoEmbalaje : Base<TipoEmbalaje>
    {
        public TipoEmbalaje() : base() { }
        public TipoEmbalaje(string clave, string valor) : base(clave, valor) { }
    }
}
