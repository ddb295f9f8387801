/*
 * Job-risk catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class RiesgoPuesto : Base<RiesgoPuesto>
    {
        public RiesgoPuesto() : base() { }
        public RiesgoPuesto(string clave, string valor) : base(clave, valor) { }
    }
}
