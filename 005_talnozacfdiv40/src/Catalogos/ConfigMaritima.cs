/*
 * Maritime configuration catalog entry with clave and valor held in Base's dictionary.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class ConfigMaritima : Base<ConfigMaritima>
    {
        public ConfigMaritima() : base() { }

        public ConfigMaritima(string clave, string valor) : base(clave, valor) {}
    }
}
