using System;

namespace talnoza.cfdi.v33.complementos.retenciones
{
    /// <summary>
    /// The parameterless constructor adds the data attributes; the other one adds only version and
    /// namespace attributes, so the amount properties throw on a missing key there.
    /// </summary>
    public class ArrendamientoEnFideicomiso : Complemento
    {
        public ArrendamientoEnFideicomiso()
        {
            Prefix = "arrendamientoenfideicomiso";
            Id = "Arrendamientoenfideicomiso";

            Attributes.Add("Version", "1.0");
            Attributes.Add("PagProvEfecPorFiduc", null);
            Attributes.Add("RendimFideicom", null);
            Attributes.Add("DeduccCorresp", null);
            Attributes.Add("MontTotRet", null);
            Attributes.Add("MontResFiscDistFibras", null);
            Attributes.Add("MontOtrosConceptDistr", null);
            Attributes.Add("DescrMontOtrosConceptDistr", null);
        }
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
            get { if (Attributes["PagProvEfecPorFiduc"] != null) return Convert.ToDecimal(Attributes["PagProvEfecPorFiduc"]); else return 0; }
            // Uses the current culture's ToString with no fixed decimals, unlike Impuestos, so the
            // text depends on the thread culture.
            set { Attributes["PagProvEfecPorFiduc"] = value.ToString(); }
        }

        public decimal RendimFideicom
        {
            get { if (Attributes["RendimFideicom"] != null) return Convert.ToDecimal(Attributes["RendimFideicom"]); else return 0; }
            set { Attributes["RendimFideicom"] = value.ToString(); }
        }

        public decimal DeduccCorresp
        {
            get { if (Attributes["DeduccCorresp"] != null) return Convert.ToDecimal(Attributes["DeduccCorresp"]); else return 0; }
            set { Attributes["DeduccCorresp"] = value.ToString(); }
        }

        public decimal MontTotRet
        {
            get { if (Attributes["MontTotRet"] != null) return Convert.ToDecimal(Attributes["MontTotRet"]); else return 0; }
            set { Attributes["MontTotRet"] = value.ToString(); }
        }

        public decimal MontResFiscDistFibras
        {
            get { if (Attributes["MontResFiscDistFibras"] != null) return Convert.ToDecimal(Attributes["MontResFiscDistFibras"]); else return 0; }
            set { Attributes["MontResFiscDistFibras"] = value.ToString(); }
        }

        public decimal MontOtrosConceptDistr
        {
            get { if (Attributes["MontOtrosConceptDistr"] != null) return Convert.ToDecimal(Attributes["MontOtrosConceptDistr"]); else return 0; }
            set { Attributes["MontOtrosConceptDistr"] = value.ToString(); }
        }

        public string DescrMontOtrosConceptDistr
        {
            get { return Attributes["DescrMontOtrosConceptDistr"]; }
            set { Attributes["DescrMontOtrosConceptDistr"] = value; }
        }
    }
}
