/*
 * Transport-part catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ParteTransporte : Base<ParteTransporte>
    {
        public ParteTransporte() : base() { }
        public ParteTransporte(string clave, string valor) : base(clave, valor) { }
    }
}
