/*
 * Car-type catalog entry with an int "contenedor" attribute; int.Parse throws if it is missing or
 * non-numeric.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoCarro : Base<TipoCarro>
    {
        public TipoCarro() : base() { }
        public TipoCarro(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public int Contenedor { get { return int.Parse(GetAtt("contenedor")); } set { Dictionary["contenedor"] = value.ToString(); } }
    }
}
