/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors, nothing more.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class EntidadesFederativas : Base<EntidadesFederativas>
    {
        public EntidadesFederativas() : base() { }
        public EntidadesFederativas(string clave, string valor) : base(clave, valor) { }
    }
}
