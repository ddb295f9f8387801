/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Meses : Base<Meses>
    {
        public Meses() : base() { }
        public Meses(string clave, string descrip) : base(clave, descrip) { }
    }
}
