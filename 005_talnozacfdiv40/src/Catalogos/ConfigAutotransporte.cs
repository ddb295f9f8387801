/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ConfigAutotransporte : Base<ConfigAutotransporte>
    {
        public ConfigAutotransporte() : base() { }
        public ConfigAutotransporte(string clave, string valor) : base(clave, valor) { }
    }
}
