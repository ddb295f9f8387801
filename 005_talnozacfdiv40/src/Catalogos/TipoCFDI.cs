/*
 * Catalogue entry whose ToString joins key and value as Clave - Valor.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoCFDI : Base<TipoCFDI>
    {
        public TipoCFDI() : base() { }
        public TipoCFDI(string clave, string descrip) : base(clave, descrip) { }

        public override string ToString()
        {
            return Clave + " - " + Valor;
        }
    }
}
