/*
 * Reads fields of a retenciones XML document and its TimbreFiscalDigital stamp through XPath. Each
 * constructor ends in Init, which registers the retenciones and tfd prefixes and creates the
 * navigator that every property shares through getValue. Properties evaluate their expression on
 * every read, so nothing is cached. String properties return raw attribute text, numeric
 * properties parse it and fall back to zero, and date properties fall back to the current time
 * when the attribute is absent.
 */
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System;
using System.Globalization;
using System.IO;

namespace talnoza.Timbrado33 {
    public class DatosCR : IDatosCR {
        /// <summary>
        /// Navigator over the whole document; expressions start at the document root, which is why
        /// every path begins with retenciones:Retenciones.
        /// </summary>
        private XPathNavigator Nav;
        /// <summary>
        /// Prefix table passed to every Evaluate call; without it the prefixed paths in the
        /// properties could not resolve.
        /// </summary>
        private XmlNamespaceManager nsm;
        public DatosCR(XmlDocument odoc) { Init(odoc); }
        public DatosCR(string xml) { XmlDocument _xml = new XmlDocument(); _xml.LoadXml(xml); Init(_xml); }
        /// <summary>
        /// The bytes go through a temporary file with a GUID-based name, so XmlDocument.Load reads
        /// them as raw bytes and detects the encoding itself; the file is deleted after loading.
        /// </summary>
        public DatosCR(byte[] xml) {
            string ptmp = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString().Replace("-", "") + ".xml";
            File.WriteAllBytes(ptmp, xml);
            XmlDocument _xml = new XmlDocument(); _xml.Load(ptmp); File.Delete(ptmp); Init(_xml);
        }
        private void Init(XmlDocument odoc) {
            nsm = new XmlNamespaceManager(odoc.NameTable);
            // These prefixes must match the ones written in the property paths; the document may
            // use other prefixes, because XPath matches on the namespace URI.
            nsm.AddNamespace("retenciones", "http://www.sat.gob.mx/esquemas/retencionpago/1");
            nsm.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            Nav = odoc.CreateNavigator();
        }
        public string Emisor { get { return getValue("retenciones:Retenciones/retenciones:Emisor/@NomDenRazSocE"); } }
        public string SelloEmisor { get { return getValue("retenciones:Retenciones/@Sello"); } }
        public string Referencia { get { return getValue("retenciones:Retenciones/@FolioInt"); } }
        public string RFC_Emisor { get { return getValue("retenciones:Retenciones/retenciones:Emisor/@RFCEmisor"); } }
        public string UUID { get { return getValue("retenciones:Retenciones/retenciones:Complemento/tfd:TimbreFiscalDigital/@UUID"); } }
        public string CertificadoSAT { get { return getValue("retenciones:Retenciones/retenciones:Complemento/tfd:TimbreFiscalDigital/@noCertificadoSAT"); } }
        public string CertificadoEmisor { get { return getValue("retenciones:Retenciones/@NumCert"); } }
        public string Receptor { get { return getValue("retenciones:Retenciones/retenciones:Receptor/retenciones:" + getValue("retenciones:Retenciones/retenciones:Receptor/@Nacionalidad") + "/@NomDenRazSocR"); } }
        /// <summary>
        /// Any Nacionalidad other than exactly "Nacional", including an absent one, reads
        /// NumRegIdTrib from the Extranjero element.
        /// </summary>
        public string RFC_Receptor { get { return (getValue("retenciones:Retenciones/retenciones:Receptor/@Nacionalidad") == "Nacional" ?  getValue("retenciones:Retenciones/retenciones:Receptor/retenciones:Nacional/@RFCRecep"): getValue("retenciones:Retenciones/retenciones:Receptor/retenciones:Extranjero/@NumRegIdTrib")); } }
        public string CURP_Receptor { get { return (getValue("retenciones:Retenciones/retenciones:Receptor/@Nacionalidad") == "Nacional" ? getValue("retenciones:Retenciones/retenciones:Receptor/retenciones:Nacional/@CURPR") : ""); } }
        /// <summary>
        /// Convert.ToDateTime parses with the current culture; when FechaExp is missing the result
        /// is the time of the read, so two reads can differ.
        /// </summary>
        public DateTime Emision { get { string e = getValue("retenciones:Retenciones/@FechaExp"); if (!string.IsNullOrEmpty(e)) { return Convert.ToDateTime(e); } return DateTime.Now; } }
        public DateTime Certificacion { get { string e = getValue("retenciones:Retenciones/retenciones:Complemento/tfd:TimbreFiscalDigital/@FechaTimbrado"); if (!string.IsNullOrEmpty(e)) { return Convert.ToDateTime(e); } return DateTime.Now; } }
        /// <summary>
        /// int.TryParse always overwrites m, so the initial 1 never survives: a missing or
        /// non-numeric value yields 0. MesFinal and Ejercicio below behave the same way.
        /// </summary>
        public int MesInicial { get { string nm = getValue("retenciones:Retenciones/retenciones:Periodo/@MesIni"); int m = 1; int.TryParse(nm, out m); return m; } }
        public int MesFinal { get { string nm = getValue("retenciones:Retenciones/retenciones:Periodo/@MesFin"); int m = 1; int.TryParse(nm, out m); return m; } }
        public int Ejercicio { get { string nm = getValue("retenciones:Retenciones/retenciones:Periodo/@Ejerc"); int m = 1; int.TryParse(nm, out m); return m; } }
        public string TipoRetencion { get { return getValue("retenciones:Retenciones/@CveRetenc"); } }
        /// <summary>
        /// sum() makes Evaluate return a double rather than a node iterator, so getValue returns
        /// that double's ToString(); with no matching ImpRetenidos the sum is 0. Example: montoRet
        /// values 100.50 and 20 give 120.5. The text is parsed with the current culture, unlike the
        /// Monto totals below.
        /// </summary>
        public decimal ISR { get { string nm = getValue("sum(retenciones:Retenciones/retenciones:Totales/retenciones:ImpRetenidos[@Impuesto = '01']/@montoRet)"); decimal m = 0; decimal.TryParse(nm, out m); return m; } }
        public decimal IVA { get { string nm = getValue("sum(retenciones:Retenciones/retenciones:Totales/retenciones:ImpRetenidos[@Impuesto = '02']/@montoRet)"); decimal m = 0; decimal.TryParse(nm, out m); return m; } }
        public decimal IEPS { get { string nm = getValue("sum(retenciones:Retenciones/retenciones:Totales/retenciones:ImpRetenidos[@Impuesto = '03']/@montoRet)"); decimal m = 0; decimal.TryParse(nm, out m); return m; } }
        /// <summary>
        /// Selects each ImpRetenidos whose Impuesto is none of the three codes used above; an
        /// element without an Impuesto attribute fails every comparison and falls in none of the
        /// four sums.
        /// </summary>
        public decimal Otros { get { string nm = getValue("sum(retenciones:Retenciones/retenciones:Totales/retenciones:ImpRetenidos[@Impuesto != '01' and @Impuesto != '02' and @Impuesto != '03']/@montoRet)"); decimal m = 0; decimal.TryParse(nm, out m); return m; } }
        /// <summary>
        /// Totals parse with the invariant culture, so "1234.56" gives 1234.56 on any machine; a
        /// missing or malformed value gives 0.
        /// </summary>
        public decimal MontoGravado { get { string nm = getValue("retenciones:Retenciones/retenciones:Totales/@montoTotGrav"); decimal m = 0; decimal.TryParse(nm, NumberStyles.Number, CultureInfo.InvariantCulture, out m); return m; } }
        public decimal MontoExcento { get { string nm = getValue("retenciones:Retenciones/retenciones:Totales/@montoTotExent"); decimal m = 0; decimal.TryParse(nm, NumberStyles.Number, CultureInfo.InvariantCulture, out m); return m; } }
        public decimal MontoRetenido { get { string nm = getValue("retenciones:Retenciones/retenciones:Totales/@montoTotRet"); decimal m = 0; decimal.TryParse(nm, NumberStyles.Number, CultureInfo.InvariantCulture, out m); return m; } }
        public decimal MontoOperacion { get { string nm = getValue("retenciones:Retenciones/retenciones:Totales/@montoTotOperacion"); decimal m = 0; decimal.TryParse(nm, NumberStyles.Number, CultureInfo.InvariantCulture, out m); return m; } }
        /// <summary>
        /// Evaluate's result is held as dynamic so one method serves both result kinds: for a
        /// node-set path it advances to the first match and returns its string value, while for a
        /// scalar such as a sum() result the MoveNext call fails at runtime and the catch returns
        /// the value's ToString(). Only the first matching node is ever returned.
        /// </summary>
        public string getValue(string XPathXpression) {
            dynamic xpr = Nav.Evaluate(XPathXpression, nsm);
            try {
                xpr.MoveNext();
                return xpr.Current.Value;
            } catch {
                return (xpr.ToString());
            }
        }
    }
}
