/*
 * Models the CFDI receiver as an ElementCFDI with five text attributes under the cfdi prefix, each
 * registered as null and read or written unchanged by its property.
 */
namespace talnoza.cfdi.v33
{
    public class Receptor : ElementCFDI
    {
        public Receptor()
        {
            Id = "Receptor";
            Prefix = "cfdi";

            // Each attribute stays null until its property is set.
            Attributes.Add("Rfc", null);
            Attributes.Add("Nombre", null);
            Attributes.Add("ResidenciaFiscal", null);
            Attributes.Add("NumRegIdTrib", null);
            Attributes.Add("UsoCFDI", null);
        }

        /// <summary>
        /// The lowercase properties rfc and nombre map to the capitalized keys Rfc and Nombre.
        /// </summary>
        public string rfc
        {
            get { return Attributes["Rfc"]; }
            set { Attributes["Rfc"] = value; }
        }
        public string nombre
        {
            get { return Attributes["Nombre"]; }
            set { Attributes["Nombre"] = value; }
        }
        public string ResidenciaFiscal
        {
            get { return Attributes["ResidenciaFiscal"]; }
            set { Attributes["ResidenciaFiscal"] = value; }
        }
        public string NumRegIdTrib
        {
            get { return Attributes["NumRegIdTrib"]; }
            set { Attributes["NumRegIdTrib"] = value; }
        }
        public string UsoCFDI
        {
            get { return Attributes["UsoCFDI"]; }
            set { Attributes["UsoCFDI"] = value; }
        }
    }
}
