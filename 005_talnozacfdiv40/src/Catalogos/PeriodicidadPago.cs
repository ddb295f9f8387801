/*
 * Payment-frequency catalog entry exposing "cvetransporte" as an int; int.Parse throws when that
 * attribute is missing or non-numeric.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class PeriodicidadPago : Base<PeriodicidadPago>
    {
        public PeriodicidadPago() : base() { }
        public PeriodicidadPago(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public int CveTransporte { get { return int.Parse(GetAtt("cvetransporte")); } set { Dictionary["cvetransporte"] = value.ToString(); } }
    }
}
