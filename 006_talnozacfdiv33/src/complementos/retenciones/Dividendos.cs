/*
 * Models a dividends complement as a Dividendos root that holds two child nodes, DividOUtil and
 * Remanente, all under the dividendos prefix. The root exposes the children through typed
 * properties that cast the stored entries. Each child keeps its amounts as invariant-culture text
 * in Attributes and its codes as plain strings. Callers fill in the children they get from the
 * root's properties; a setter swaps in a whole new child under the same key.
 */
using System;
using System.Globalization;

namespace talnoza.cfdi.v33.complementos.retenciones
{
    /// <summary>
    /// Both constructors create the DividOUtil and Remanente children.
    /// </summary>
    public class Dividendos : Complemento
    {
        public Dividendos()
        {
            Prefix = "dividendos";
            Id = "Dividendos";

            Attributes.Add("Version", "1.0");

            DividOUtil divoutil = new DividOUtil();
            Remanente remanente = new Remanente();

            Childs.Add("DividOUtil", divoutil);
            Childs.Add("Remanente", remanente);
        }

        /// <summary>
        /// Writes the version under a lowercase key plus the namespace attributes, and copies xmlns
        /// and xsd into stNamespace and stxsd; no Version of 1.0 is added here.
        /// </summary>
        public Dividendos(string id, string prefix, string version, string xmlns, string xsd)
        {
            Id = id;
            Prefix = prefix;
            Attributes.Add("version", version);
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            Attributes.Add("xmlns:" + prefix, xmlns);
            Childs.Add("DividOUtil", new DividOUtil());
            Childs.Add("Remanente", new Remanente());

            stNamespace = xmlns;
            stxsd = xsd;
        }

        public DividOUtil DividOUtil
        {
            // The cast needs the entry under DividOUtil to be a DividOUtil; since the setter
            // accepts only that type, a value set here reads back as the same object, and null
            // reads back as null.
            get { return (DividOUtil)Childs["DividOUtil"]; }
            set { Childs["DividOUtil"] = value; }
        }

        public Remanente Remanente
        {
            get { return (Remanente)Childs["Remanente"]; }
            set { Childs["Remanente"] = value; }
        }
    }
    /// <summary>
    /// Holds dividend or profit figures: two code attributes kept as text and six amounts kept as
    /// invariant-culture decimals, all registered as null.
    /// </summary>
    public class DividOUtil : ElementCFDI
    {
        public DividOUtil()
        {
            Prefix = "dividendos";
            Id = "DividOUtil";

            Attributes.Add("CveTipDivOUtil", null);
            Attributes.Add("MontISRAcredRetMexico", null);
            Attributes.Add("MontISRAcredRetExtranjero", null);
            Attributes.Add("MontRetExtDivExt", null);
            Attributes.Add("TipoSocDistrDiv", null);
            Attributes.Add("MontISRAcredNal", null);
            Attributes.Add("MontDivAcumNal", null);
            Attributes.Add("MontDivAcumExt", null);
        }
        /// <summary>
        /// Stored as given, with no check against any list of keys.
        /// </summary>
        public string CveTipDivOUtil
        {
            get { return Attributes["CveTipDivOUtil"]; }
            set { Attributes["CveTipDivOUtil"] = value; }
        }

        public decimal MontISRAcredRetMexico
        {
            // Unset reads as 0; the setter keeps the decimal's own scale, so 10.50m is stored as
            // "10.50" and 10m as "10".
            get { if (Attributes["MontISRAcredRetMexico"] != null) return Convert.ToDecimal(Attributes["MontISRAcredRetMexico"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontISRAcredRetMexico"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal MontISRAcredRetExtranjero
        {
            get { if (Attributes["MontISRAcredRetExtranjero"] != null) return Convert.ToDecimal(Attributes["MontISRAcredRetExtranjero"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontISRAcredRetExtranjero"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal MontRetExtDivExt
        {
            get { if (Attributes["MontRetExtDivExt"] != null) return Convert.ToDecimal(Attributes["MontRetExtDivExt"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontRetExtDivExt"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public string TipoSocDistrDiv
        {
            get { return Attributes["TipoSocDistrDiv"]; }
            set { Attributes["TipoSocDistrDiv"] = value; }
        }
        public decimal MontISRAcredNal
        {
            get { if (Attributes["MontISRAcredNal"] != null) return Convert.ToDecimal(Attributes["MontISRAcredNal"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontISRAcredNal"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal MontDivAcumNal
        {
            get { if (Attributes["MontDivAcumNal"] != null) return Convert.ToDecimal(Attributes["MontDivAcumNal"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontDivAcumNal"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal MontDivAcumExt
        {
            get { if (Attributes["MontDivAcumExt"] != null) return Convert.ToDecimal(Attributes["MontDivAcumExt"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontDivAcumExt"] = value.ToString(CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// Holds a single proportion attribute in the same invariant-culture decimal form as the
    /// DividOUtil amounts.
    /// </summary>
    public class Remanente : ElementCFDI
    {
        public Remanente()
        {
            Prefix = "dividendos";
            Id = "Remanente";

            Attributes.Add("ProporcionRem", null);
        }
        public decimal ProporcionRem
        {
            // A null proportion reads as 0, so callers cannot tell an unset value from an explicit
            // 0.
            get { if (Attributes["ProporcionRem"] != null) return Convert.ToDecimal(Attributes["ProporcionRem"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["ProporcionRem"] = value.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
