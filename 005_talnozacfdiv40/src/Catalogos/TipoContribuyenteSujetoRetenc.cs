/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors, nothing else.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoContribuyenteSujetoRetenc : Base<TipoContribuyenteSujetoRetenc>
    {
        public TipoContribuyenteSujetoRetenc() : base() { }
        public TipoContribuyenteSujetoRetenc(string clave, string valor) : base(clave, valor) { }
    }
}
