/*
 * Payroll-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoNomina : Base<TipoNomina>
    {
        public TipoNomina() : base() { }
        public TipoNomina(string clave, string valor) : base(clave, valor) { }
    }
}
