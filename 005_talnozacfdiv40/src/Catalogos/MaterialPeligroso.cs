/*
 * Hazardous-material catalog entry with clave and valor stored in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class MaterialPeligroso : Base<MaterialPeligroso>
    {
        public MaterialPeligroso() : base() { }
        public MaterialPeligroso(string clave, string valor) : base(clave, valor) { }
    }
}
