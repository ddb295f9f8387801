/*
 * Resource-origin catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class OrigenRecurso : Base<OrigenRecurso>
    {
        public OrigenRecurso() : base() { }
        public OrigenRecurso(string clave, string valor) : base(clave, valor) { }
    }
}
