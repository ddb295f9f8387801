/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ObjetoImp : Base<ObjetoImp>
    {
        public ObjetoImp() : base() { }
        public ObjetoImp(string clave, string descrip) : base(clave, descrip) { }
    }
}
