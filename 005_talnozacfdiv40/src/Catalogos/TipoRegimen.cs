/*
 * Regime-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoRegimen : Base<TipoRegimen>
    {
        public TipoRegimen() : base() { }
        public TipoRegimen(string clave, string valor) : base(clave, valor) { }
    }
}
