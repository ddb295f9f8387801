/*
 * Reads fields of a CFDI XML document through XPath queries. Each constructor gets an XmlDocument
 * and hands it to Init, which binds the prefixes cfdi, tfd, implocal, pago10 and pago20 in a
 * namespace manager and creates a navigator. Every property then runs an absolute path from
 * cfdi:Comprobante through getValue. Text properties return an empty string when the node is
 * missing. Decimal properties parse with the invariant culture and give 0 when parsing fails. Date
 * properties fall back to the current time when the attribute is empty.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Implementa los métodos para obtener propiedades útiles de un CFDi, a partir de un objeto XmlDocument
    /// que alojan los datos del CFDI.
    /// </summary>
    public class DatosCFDI33 : IDatosCFDI
    {
        /// <summary>
        /// Obtiene la forma de pago de un documento XML de CFDi 3.3
        /// </summary>
        public string FormaPago
        {
            get
            {
                string forma = getValue("cfdi:Comprobante/@FormaPago");
                
                //Si se trata de un documento P01, la forma de pago se obtiene de otro lugar
                if(forma=="")
                {
                    // This fallback path can match several Pago elements, but getValue returns
                    // only the first. It also matches only payments in the pago10 namespace.
                    forma = getValue("cfdi:Comprobante/cfdi:Complemento/pago10:Pagos/pago10:Pago/@FormaDePagoP");
                }

                return forma;
            }
        }

        public decimal TipoCambio
        {
            get
            {
                string sTC = getValue("cfdi:Comprobante/@TipoCambio");
                // The empty case is replaced by "1" so that a missing exchange rate gives 1. For
                // any other text, TryParse overwrites dTC, so "abc" gives 0. NumberStyles.Number
                // allows thousands separators, so "17.25" gives 17.25 and "17,25" gives 1725.
                decimal dTC = 1;
                if (sTC == "")
                {
                    sTC = "1";
                }
                decimal.TryParse(sTC, NumberStyles.Number, CultureInfo.InvariantCulture, out dTC);

                return dTC;
            }
        }

        public string MetodoPago
        {
            get
            {
                return getValue("cfdi:Comprobante/@MetodoPago");
            }
        }

        public string TipoRelacionCFDIPrevios
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:CfdiRelacionados/@TipoRelacion");
            }
        }

        public string UsoCFDI
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Receptor/@UsoCFDI");
            }
        }

        public DatosCFDI33(XmlDocument odoc)
        {
            Init(odoc);
        }

        /// <summary>
        /// isV40 only chooses the URI that Init binds to the cfdi prefix; the other constructors
        /// always use the 3.x URI.
        /// </summary>
        public DatosCFDI33(XmlDocument odoc, bool isV40)
        {
            Init(odoc, isV40);
        }

        public DatosCFDI33(string xml)
        {
            XmlDocument odoc = new XmlDocument();
            // LoadXml throws on malformed text before Init runs, so the object is never built.
            odoc.LoadXml(xml);

            Init(odoc);
        }

        /// <summary>
        /// The bytes are written to a temporary file that is loaded and then deleted.
        /// </summary>
        public DatosCFDI33(byte[] xml)
        {
            // The GUID with its hyphens removed gives each call its own file name in the temp
            // folder.
            string ruta = Path.GetTempPath() + Guid.NewGuid().ToString().Replace("-", "") + ".xml";
            File.WriteAllBytes(ruta, xml);
            XmlDocument odoc = new XmlDocument();
            try
            {
                // The finally block deletes the temp file even when Load throws. The exception
                // still propagates, and Init is not reached.
                odoc.Load(ruta);
            }
            finally
            {
                File.Delete(ruta);
            }
            Init(odoc);
        }
        
        /// <summary>
        /// Init sets these two fields once, and every getter reads them. They stay null only if
        /// Init was never called.
        /// </summary>
        private XPathNavigator Nav;
        private XmlNamespaceManager nsm;

        private void Init(XmlDocument odoc, bool isV40 = false)
        {
            // The manager shares the document's NameTable, so prefix lookups during Evaluate
            // resolve against the same atomized names.
            nsm = new XmlNamespaceManager(odoc.NameTable);
            if (!nsm.HasNamespace("cfdi"))
            {
                // The prefix binding decides which documents match. With cfdi bound to the cfd/3
                // URI, the elements of a document in the cfd/4 namespace are not found, and every
                // cfdi path returns an empty string.
                if (isV40)
                {
                    nsm.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/4");
                }
                else
                {
                    nsm.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                }
            }
            if (!nsm.HasNamespace("tfd"))
            {
                nsm.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            }
            if (!nsm.HasNamespace("implocal"))
            {
                nsm.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
            }
            if (!nsm.HasNamespace("pago10"))
            {
                nsm.AddNamespace("pago10", "http://www.sat.gob.mx/Pagos");
            }
            if (!nsm.HasNamespace("pago20"))
            {
                nsm.AddNamespace("pago20", "http://www.sat.gob.mx/Pagos20");
            }

            // Paths are evaluated from this root navigator, which is why every expression starts
            // at cfdi:Comprobante.
            Nav = odoc.CreateNavigator();
        }

        public string Version
        {
            get
            {
                return getValue("cfdi:Comprobante/@Version");
            }
        }

        public string Emisor
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Emisor/@Nombre");
            }
        }

        public string SelloEmisor
        {
            get
            {
                return getValue("cfdi:Comprobante/@Sello");
            }

        }

        public string Referencia
        {
            get
            {
                return getValue("cfdi:Comprobante/@Folio");
            }
        }

        public string RFC_Emisor
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Emisor/@Rfc");
            }
        }

        public string UUID
        {
            get 
            {
                // The value comes from the stamp complement, so it is empty for a document that
                // has not been stamped yet.
                return getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@UUID");
            }
        }

        public string CertificadoSAT
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@noCertificadoSAT");
            }
        }

        public string CertificadoEmisor
        {
            get
            {
                return getValue("cfdi:Comprobante/@NoCertificado");
            }
        }

        public string Receptor
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Receptor/@Nombre");
            }
        }

        public string RFC_Receptor
        {
            get
            {
                return getValue("cfdi:Comprobante/cfdi:Receptor/@Rfc");
            }
        }

        public DateTime Emision
        {
            get
            {
                string fes = getValue("cfdi:Comprobante/@Fecha");
                // Only an empty or missing attribute falls back to DateTime.Now.
                if (!String.IsNullOrEmpty(fes))
                {
                    // Convert.ToDateTime uses the current culture and throws FormatException on
                    // text it cannot parse.
                    return System.Convert.ToDateTime(fes);
                }
                else
                {
                    return DateTime.Now;
                }
            }
        }

        public DateTime Certificacion
        {
            get
            {
                string fes = getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@FechaTimbrado");
                // The same rule as Emision applies here: a missing stamp date gives the current
                // time, and malformed text throws.
                if (!String.IsNullOrEmpty(fes))
                {
                    return System.Convert.ToDateTime(fes);
                }
                else
                {
                    return DateTime.Now;
                }
            }
        }

        public decimal Subtotal
        {
            get
            {
                string sVal = getValue("cfdi:Comprobante/@SubTotal");
                decimal Res = 0;
                // A missing attribute arrives as an empty string, so TryParse fails and Res stays
                // 0. For example, "1,160.50" parses as 1160.50 because group separators are
                // allowed.
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal Descuentos
        {
            get
            {
                string sVal = getValue("cfdi:Comprobante/@Descuento");
                decimal Res = 0;
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal Otras_Retenciones
        {
            get
            {
                // These totals come from the local taxes complement and are 0 when that complement
                // is absent.
                string sVal = getValue("cfdi:Comprobante/cfdi:Complemento/implocal:ImpuestosLocales/@TotaldeRetenciones");
                decimal Res = 0;
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal Otros_Traslados
        {
            get
            {
                string sVal = getValue("cfdi:Comprobante/cfdi:Complemento/implocal:ImpuestosLocales/@TotaldeTraslados");
                decimal Res = 0;
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal ISR_Retenido
        {
            get
            {
                // The predicate filters retention elements by their Impuesto attribute, and only
                // the first match is read. If the same tax appears on several elements, the later
                // amounts are not added.
                string sVal = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion[@Impuesto='001']/@Importe");
                decimal Res = 0;
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal IVA_Retenido
        {
            get
            {
                string sVal = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion[@Impuesto='002']/@Importe");
                decimal Res = 0;
                decimal.TryParse(sVal, NumberStyles.Number, CultureInfo.InvariantCulture, out Res);
                return Res;
            }
        }

        public decimal IEPS
        {
            get
            {
                decimal ret = 0;
                // As with the retentions, only the first Traslado element whose Impuesto matches
                // is read. A missing node or an unparseable amount gives 0.
                decimal.TryParse(getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado[@Impuesto='003']/@Importe"), NumberStyles.Number, CultureInfo.InvariantCulture, out ret);
                return ret;
            }
        }

        public decimal IVA
        {
            get
            {
                decimal ret = 0;
                decimal.TryParse(getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado[@Impuesto='002']/@Importe"), NumberStyles.Number, CultureInfo.InvariantCulture, out ret);
                return ret;
            }
        }

        public decimal Total
        {
            get {
                decimal ret = 0;
                decimal.TryParse(getValue("cfdi:Comprobante/@Total"), NumberStyles.Number, CultureInfo.InvariantCulture, out ret);
                return ret;
                 }
        }

        public string Divisa
        {
            get 
            {
                return getValue("cfdi:Comprobante/@Moneda");
            }
        }

        public TipoComprobante TipoComprobante
        {
            get 
            {
                return getDocumentType();
            }
        }

        /// <summary>
        /// The navigator and namespace manager are exposed so callers can run their own XPath with
        /// the same prefixes already bound.
        /// </summary>
        public XPathNavigator Navigator {
            get { return Nav; }
        }
        public XmlNamespaceManager NamespaceManager
        {
            get { return nsm; }
        }

        public string getValue(string XPathXpression)
        {
            // For a path expression, Evaluate returns a node iterator, and Count and Current are
            // reached through dynamic binding. An unbound prefix in the expression throws from
            // Evaluate, which is outside the try.
            dynamic l = Nav.Evaluate(XPathXpression, nsm);
            if (l.Count <= 0)
                return String.Empty;

            try
            {
                // MoveNext positions the iterator on the first node in document order, and Value
                // returns that node's text. Any exception while reading it gives an empty string.
                l.MoveNext();
                return l.Current.Value;
            }
            catch
            {
                return String.Empty;
            }
        }

        private TipoComprobante getDocumentType()
        {
            string t1 = getValue("cfdi:Comprobante/@TipoDeComprobante");

            if (t1 == null)
                return Timbrado33.TipoComprobante.Ingreso;

            // ToLower makes the match case-insensitive, so "P" maps to Pago. An empty attribute or
            // any unlisted letter falls through to Ingreso.
            switch(t1.ToLower())
            {
                case "i":
                    return Timbrado33.TipoComprobante.Ingreso;
                case "e":
                    return Timbrado33.TipoComprobante.Egreso;
                case "t":
                    return Timbrado33.TipoComprobante.Traslado;
                case "n":
                    return Timbrado33.TipoComprobante.Nomina;
                case "p":
                    return Timbrado33.TipoComprobante.Pago;
                default:
                    return Timbrado33.TipoComprobante.Ingreso;

            }
            
        }
        
    }
}
