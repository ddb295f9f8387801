/*
 * Disability-type catalog entry with clave and valor stored in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoIncapacidad : Base<TipoIncapacidad>
    {
        public TipoIncapacidad() : base() { }
        public TipoIncapacidad(string clave, string valor) : base(clave, valor) { }
    }
}
