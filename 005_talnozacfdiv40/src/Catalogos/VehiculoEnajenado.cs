/*
 * Sold-vehicle catalog entry whose clave and valor live in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class VehiculoEnajenado : Base<VehiculoEnajenado>
    {
        public VehiculoEnajenado() : base() { }
        public VehiculoEnajenado(string clave, string valor) : base(clave, valor) { }
    }
}
