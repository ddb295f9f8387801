/*
 * Fuel-type catalog entry that stores its clave and valor in Base's shared dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ClaveTipoCombustible : Base<ClaveTipoCombustible>
    {
        public ClaveTipoCombustible() : base() { }
        public ClaveTipoCombustible(string clave, string valor) : base(clave, valor) { }
    }
}
