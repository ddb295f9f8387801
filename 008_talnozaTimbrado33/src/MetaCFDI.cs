/*
 * Detects whether an XML input is a CFDI comprobante or a retenciones document, records its
 * version and kind, and wraps it in the matching reader. The constructor routes text or a file
 * path into Load, which picks the root element, maps its version and type attributes, and builds
 * either a DatosCR or a DatosCFDI/DatosCFDI33 instance. The shared properties then dispatch on
 * Tipo to whichever reader was built, returning an empty string when there is none.
 */
using System;
using System.IO;
using System.Xml;

namespace talnoza.Timbrado33 {
    /// <summary>
    /// CR marks a retenciones document; the other values come from the comprobante's own type
    /// attribute.
    /// </summary>
    public enum TipoComprobante { Ingreso, Egreso, Traslado, Pago, Nomina, CR };
    public class MetaCFDI {
        public VersionComprobante Version { get; set; }
        public TipoComprobante Tipo { get; set; }
        /// <summary>
        /// Set by Load only when Tipo is not CR and the version is 3.2, 3.3 or 4.0; otherwise it
        /// stays null.
        /// </summary>
        public IDatosCFDI CFDI { get; set; }
        /// <summary>
        /// Set by Load only when the root element is retenciones:Retenciones.
        /// </summary>
        public IDatosCR CR { get; set; }
        /// <summary>
        /// Reads from CR when Tipo is CR and from CFDI otherwise; a null reader gives string.Empty.
        /// RFC_Emisor, RFC_Receptor and Referencia follow the same dispatch.
        /// </summary>
        public string UUID {
            get {
                if (Tipo == TipoComprobante.CR) {
                    if (CR != null) { return CR.UUID; }
                } else {
                    if (CFDI != null) { return CFDI.UUID; }
                }
                return string.Empty;
            }
        }
        public string RFC_Emisor {
            get {
                if (Tipo == TipoComprobante.CR) {
                    if (CR != null) { return CR.RFC_Emisor; }
                } else {
                    if (CFDI != null) { return CFDI.RFC_Emisor; }
                }
                return string.Empty;
            }
        }
        public string RFC_Receptor {
            get {
                if (Tipo == TipoComprobante.CR) {
                    if (CR != null) { return CR.RFC_Receptor; }
                } else {
                    if (CFDI != null) { return CFDI.RFC_Receptor; }
                }
                return string.Empty;
            }
        }
        public string Referencia {
            get {
                if (Tipo == TipoComprobante.CR) {
                    if (CR != null) { return CR.Referencia; }
                } else {
                    if (CFDI != null) { return CFDI.Referencia; }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// For retenciones the serie is derived by keeping every non-digit of Referencia: "AB123C"
        /// gives "ABC". For comprobantes, 3.2 reads lowercase serie and 3.3/4.0 read capitalized
        /// Serie; any other version gives "".
        /// </summary>
        public string Serie {
            get {
                string _serie = "";
                if (Tipo == TipoComprobante.CR) { 
                    if (CR != null) {
                        foreach (char c in Referencia) { if (!isAny(c, "0123456789")) { _serie += c.ToString(); } }
                    }
                } else {
                    if (CFDI != null) {
                        switch (Version) {
                            case VersionComprobante.v3_2: _serie = CFDI.getValue("cfdi:Comprobante/@serie"); break;
                            case VersionComprobante.v3_3: _serie = CFDI.getValue("cfdi:Comprobante/@Serie"); break;
                            case VersionComprobante.v4_0: _serie = CFDI.getValue("cfdi:Comprobante/@Serie"); break;
                        }
                        
                    }
                }
                return _serie;
            }
        }
        private bool isAny(char c, string p) {
            foreach (char _c in p) { if (c == _c) { return true; } }
            return false;
        }
        /// <summary>
        /// With isFile the string is a path loaded directly; otherwise the text is written to a
        /// temporary file, loaded from it, and the file is deleted.
        /// </summary>
        private void Load(string xml, bool isFile) {
            bool isCR = false;
            try {
                XmlDocument odoc = new XmlDocument();
                if (isFile) { odoc.Load(xml); } else { 
                    string ptmp = Path.GetTempFileName(); File.WriteAllText(ptmp, xml); odoc.Load(ptmp); File.Delete(ptmp);
                }
                // GetElementsByTagName matches the qualified name literally, so the root must
                // carry the cfdi prefix; a count other than one, none or several, falls through to
                // the retenciones check.
                XmlNodeList xnl = odoc.GetElementsByTagName("cfdi:Comprobante");
                if (xnl.Count != 1) {
                    xnl = odoc.GetElementsByTagName("retenciones:Retenciones");
                    if (xnl.Count <= 0) { throw new Exception("El documento no es un CFDI válido"); } else {
                        isCR = true;
                    }
                }
                XmlElement raiz = (XmlElement)xnl[0];
                // The capitalized Version attribute is preferred, with lowercase version read
                // otherwise; a value outside the five listed leaves Version unchanged.
                string ver = raiz.HasAttribute("Version") ? raiz.GetAttribute("Version") : raiz.GetAttribute("version");
                switch (ver.Trim()) {
                    case "1.0": this.Version = VersionComprobante.v1_0; break;
                    case "2.0": this.Version = VersionComprobante.v2_0; break;
                    case "3.2": this.Version = VersionComprobante.v3_2; break;
                    case "3.3": this.Version = VersionComprobante.v3_3; break;
                    case "4.0": this.Version = VersionComprobante.v4_0; break;
                }
                if (isCR) { this.Tipo = TipoComprobante.CR; } else {
                    // 3.2 uses a lowercase attribute holding full words, while 3.3 and 4.0 use
                    // single-letter codes; an unknown value throws and is wrapped below.
                    if (this.Version == VersionComprobante.v3_2 ) {
                    switch (((XmlElement)xnl[0]).GetAttribute("tipoDeComprobante")) {
                        case "ingreso": this.Tipo = TipoComprobante.Ingreso; break;
                        case "egreso": this.Tipo = TipoComprobante.Egreso; break;
                        case "traslado": this.Tipo = TipoComprobante.Traslado; break;
                        default: throw new Exception("Tipo de comprobante 3.2 inválido");
                        }
                    } else {
                    switch (((XmlElement)xnl[0]).GetAttribute("TipoDeComprobante")) {
                        case "I": this.Tipo = TipoComprobante.Ingreso; break;
                        case "E": this.Tipo = TipoComprobante.Egreso; break;
                        case "N": this.Tipo = TipoComprobante.Nomina; break;
                        case "T": this.Tipo = TipoComprobante.Traslado; break;
                        case "P": this.Tipo = TipoComprobante.Pago; var pagos = odoc.GetElementsByTagName("");  break;
                        default: throw new Exception("Tipo de comprobante 4.0/3.3 inválido");
                        }
                    }
                }
                // The reader is chosen only after Tipo and Version are settled; 4.0 reuses
                // DatosCFDI33 with its second argument set to true.
                if (Tipo == TipoComprobante.CR) {
                    this.CR = new DatosCR(odoc);
                } else {
                    switch (this.Version) {
                        case VersionComprobante.v3_2: this.CFDI = new DatosCFDI(odoc); break;
                        case VersionComprobante.v3_3: this.CFDI = new DatosCFDI33(odoc); break;
                        case VersionComprobante.v4_0: this.CFDI = new DatosCFDI33(odoc, true); break;
                    }
                }
            } catch (Exception ex) {
                // Every failure in Load, including the exceptions thrown above, is rethrown as a
                // plain Exception whose message is the original message, ":::" and the full input
                // text or path.
                throw new Exception(ex.Message + ":::" + xml);
            }
        }
        public MetaCFDI(string xmlDataOrFilePath) {
            // Input without "?xml" is taken as a file path, so XML text lacking a declaration is
            // treated as a path and throws unless a file by that name exists.
            if (xmlDataOrFilePath.IndexOf("?xml") < 0) {
                if (File.Exists(xmlDataOrFilePath)) {
                    Load(xmlDataOrFilePath, true);
                } else {
                    throw new Exception("No es XML válido o no existe el archivo indicado.");
                }
            } else {
                Load(xmlDataOrFilePath, false);
            }
        }
    }
}
