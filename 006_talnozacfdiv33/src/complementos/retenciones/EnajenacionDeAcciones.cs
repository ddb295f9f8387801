/*
 * Models a share-disposal complement with a contract text and gain and loss amounts kept as
 * invariant-culture text. The parameterless constructor fixes Version at 1.0 and registers the
 * three keys as null. The five-argument one writes only the version, namespace and schema-location
 * attributes and sets stNamespace and stxsd.
 */
using System;
using System.Globalization;

namespace talnoza.cfdi.v33.complementos.retenciones
{
    public class EnajenacionDeAcciones : Complemento
    {
        public EnajenacionDeAcciones()
        {
            Prefix = "enajenaciondeacciones";
            Id = "EnajenaciondeAcciones";

            Attributes.Add("Version", "1.0");
            Attributes.Add("ContratoIntermediacion", null);
            Attributes.Add("Ganancia", null);
            Attributes.Add("Perdida", null);
        }

        public EnajenacionDeAcciones(string id, string prefix, string version, string xmlns, string xsd)
        {
            Id = id;
            Prefix = prefix;
            Attributes.Add("version", version);
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            Attributes.Add("xmlns:" + prefix, xmlns);

            stNamespace = xmlns;
            stxsd = xsd;
        }
        /// <summary>
        /// Returned exactly as stored; null until set.
        /// </summary>
        public string ContratoIntermediacion
        {
            get { return Attributes["ContratoIntermediacion"]; }
            set { Attributes["ContratoIntermediacion"] = value; }
        }

        public decimal Ganancia
        {
            // Ganancia and Perdida are separate attributes: neither setter touches the other, and
            // an unset one reads as 0.
            get { if (Attributes["Ganancia"] != null) return Convert.ToDecimal(Attributes["Ganancia"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["Ganancia"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal Perdida
        {
            get { if (Attributes["Perdida"] != null) return Convert.ToDecimal(Attributes["Perdida"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["Perdida"] = value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
