/*
 * Vehicle-type catalog entry with clave and valor in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoVehiculo : Base<TipoVehiculo>
    {
        public TipoVehiculo() : base() { }
        public TipoVehiculo(string clave, string valor) : base(clave, valor) { }
    }
}
