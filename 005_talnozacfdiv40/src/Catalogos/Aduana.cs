/*
 * Catalogue entry type that adds nothing to Base beyond its two constructors.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Aduana : Base<Aduana>
    {
        public Aduana() : base() { }
        public Aduana(string clave, string descrip) : base(clave, descrip) { }
    }
}
