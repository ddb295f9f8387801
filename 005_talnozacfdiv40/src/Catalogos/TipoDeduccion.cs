/*
 * Deduction-type catalog entry with an int "cvetransporte" attribute; a missing or non-numeric
 * value makes int.Parse throw.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class TipoDeduccion : Base<TipoDeduccion>
    {
        public TipoDeduccion() : base() { }
        public TipoDeduccion(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public int CveTransporte { get { return int.Parse(GetAtt("cvetransporte")); } set { Dictionary["cvetransporte"] = value.ToString(); } }
    }
}
