/*
 * Bank catalog entry that also exposes the "nombrerazonsoc" attribute, which reads as null when it
 * is absent.
 */
namespace talnoza.cfdi.v40.Catalogos
{
    public class Banco : Base<Banco>
    {
        public Banco() : base() { }
        public Banco(string clave, string valor) : base(clave, valor) { }
        // Atributos especiales
        public string NombreRazonSoc { get { return GetAtt("nombrerazonsoc"); } set { Dictionary["nombrerazonsoc"] = value.ToString(); } }
    }
}
