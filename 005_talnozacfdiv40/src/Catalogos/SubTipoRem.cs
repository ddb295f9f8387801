/*
 * Catalog entry type with clave and valor stored in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class SubTipoRem : Base<SubTipoRem>
    {
        public SubTipoRem() : base() { }
        public SubTipoRem(string clave, string valor) : base(clave, valor) { }
    }
}
