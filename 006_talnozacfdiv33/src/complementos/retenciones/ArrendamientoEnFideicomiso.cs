/*
 * Models a complement for trust leasing income: an ElementCFDI whose amount attributes are kept as
 * invariant-culture text and exposed as decimals. The parameterless constructor fixes Version at
 * 1.0 and registers every amount key as null. The five-argument constructor instead writes the
 * version under a lowercase key, plus the XML Schema instance namespace, the schema location and
 * the prefix's namespace declaration, and copies the namespace and schema path into stNamespace
 * and stxsd. Unset amounts read as 0.
 */
using System;
using System.Globalization;

namespace talnoza.cfdi.v33.complementos.retenciones
{
    public class ArrendamientoEnFideicomiso : Complemento
    {
        public ArrendamientoEnFideicomiso()
        {
            Prefix = "arrendamientoenfideicomiso";
            Id = "Arrendamientoenfideicomiso";

            // Version is the only attribute with a value at construction; the rest stay null until
            // their setters run.
            Attributes.Add("Version", "1.0");
            Attributes.Add("PagProvEfecPorFiduc", null);
            Attributes.Add("RendimFideicom", null);
            Attributes.Add("DeduccCorresp", null);
            Attributes.Add("MontTotRet", null);
            Attributes.Add("MontResFiscDistFibras", null);
            Attributes.Add("MontOtrosConceptDistr", null);
            Attributes.Add("DescrMontOtrosConceptDistr", null);
        }
        /// <summary>
        /// The schemaLocation value is the namespace and the schema path joined by one space; this
        /// constructor does not register the amount keys.
        /// </summary>
        public ArrendamientoEnFideicomiso(string id, string prefix, string version, string xmlns, string xsd)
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
        public decimal PagProvEfecPorFiduc
        {
            // Parses with the invariant culture, so a stored "1234.50" reads as 1234.50 whatever
            // the thread culture is; null reads as 0.
            get { if (Attributes["PagProvEfecPorFiduc"] != null) return Convert.ToDecimal(Attributes["PagProvEfecPorFiduc"], CultureInfo.InvariantCulture); else return 0; }
            // Uses the invariant culture's ToString with no fixed decimals, unlike Impuestos, so the
            // text does not depend on the thread culture.
            set { Attributes["PagProvEfecPorFiduc"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal RendimFideicom
        {
            get { if (Attributes["RendimFideicom"] != null) return Convert.ToDecimal(Attributes["RendimFideicom"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["RendimFideicom"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal DeduccCorresp
        {
            get { if (Attributes["DeduccCorresp"] != null) return Convert.ToDecimal(Attributes["DeduccCorresp"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["DeduccCorresp"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal MontTotRet
        {
            get { if (Attributes["MontTotRet"] != null) return Convert.ToDecimal(Attributes["MontTotRet"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontTotRet"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal MontResFiscDistFibras
        {
            get { if (Attributes["MontResFiscDistFibras"] != null) return Convert.ToDecimal(Attributes["MontResFiscDistFibras"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontResFiscDistFibras"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal MontOtrosConceptDistr
        {
            get { if (Attributes["MontOtrosConceptDistr"] != null) return Convert.ToDecimal(Attributes["MontOtrosConceptDistr"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontOtrosConceptDistr"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The description is plain text, stored and returned unchanged.
        /// </summary>
        public string DescrMontOtrosConceptDistr
        {
            get { return Attributes["DescrMontOtrosConceptDistr"]; }
            set { Attributes["DescrMontOtrosConceptDistr"] = value; }
        }
    }
}
