/*
 * Month catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Mes : Base<Mes>
    {
        public Mes() : base() { }
        public Mes(string clave, string valor) : base(clave, valor) { }
    }
}
