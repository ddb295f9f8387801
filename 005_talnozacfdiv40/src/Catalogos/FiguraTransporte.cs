/*
 * Transport-figure catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class FiguraTransporte : Base<FiguraTransporte>
    {
        public FiguraTransporte() : base() { }
        public FiguraTransporte(string clave, string valor) : base(clave, valor) { }
    }
}
