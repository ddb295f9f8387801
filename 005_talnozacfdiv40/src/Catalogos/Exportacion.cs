/*
 * Catalogue entry whose ToString joins the key and value with a spaced dash, as in A - B.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Exportacion : Base<Exportacion>
    {
        public Exportacion() : base() { }
        public Exportacion(string clave, string descrip) : base(clave, descrip) { }

        public override string ToString()
        {
            return Clave + " - " + Valor;
        }
    }
}
