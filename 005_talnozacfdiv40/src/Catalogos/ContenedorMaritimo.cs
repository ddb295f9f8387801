/*
 * Maritime container catalog entry with clave and valor stored in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ContenedorMaritimo : Base<ContenedorMaritimo>
    {
        public ContenedorMaritimo() : base() { }
        public ContenedorMaritimo(string clave, string valor) : base(clave, valor) { }
    }
}
