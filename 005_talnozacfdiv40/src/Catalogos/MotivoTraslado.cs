/*
 * Transfer-reason catalog entry with clave and valor held in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class MotivoTraslado : Base<MotivoTraslado>
    {
        public MotivoTraslado() : base() { }
        public MotivoTraslado(string clave, string valor) : base(clave, valor) { }
    }
}
