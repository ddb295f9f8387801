/*
 * Reads fields of a CFDI 3 invoice XML through XPath queries. Each constructor turns its input
 * into an XmlDocument and hands it to Init, which registers the cfdi, tfd and implocal prefixes
 * and keeps a navigator at the document root. Every property then calls getValue with its own
 * path, and nothing is cached, so each property read runs a fresh query. Missing values come back
 * as an empty string, zero for amounts, the current time for dates, and Ingreso for the document
 * type.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace talnoza.Timbrado33
{
    public class DatosCFDI : IDatosCFDI
    {
        /// <summary>
        /// Navigator positioned at the document root; every expression below is relative to it, so
        /// they match only when cfdi:Comprobante is the root element.
        /// </summary>
        private XPathNavigator Nav;
        /// <summary>
        /// Maps the prefixes used in the expressions below to their namespace URIs; a prefix not
        /// registered here makes Evaluate throw.
        /// </summary>
        private XmlNamespaceManager nsm;

        public DatosCFDI(XmlDocument odoc)
        {
            Init(odoc);
        }
        public DatosCFDI(string xml)
        {
            XmlDocument odoc = new XmlDocument();
            // LoadXml throws XmlException on malformed text, so Init is never reached in that
            // case.
            odoc.LoadXml(xml);
            Init(odoc);
        }
        public DatosCFDI(byte[] xml)
        {
            // The bytes are written to a uniquely named file in the temp folder, loaded from there
            // and deleted.
            string tmpfile = System.IO.Path.GetTempPath()+ Guid.NewGuid().ToString().Replace("-","")+  ".xml";
            System.IO.File.WriteAllBytes(tmpfile, xml);
            XmlDocument odoc = new XmlDocument();
            odoc.Load(tmpfile);
            System.IO.File.Delete(tmpfile);
            Init(odoc);
        }

        /// <summary>
        /// Must run before any property is read, since getValue depends on both fields set here.
        /// </summary>
        private void Init(XmlDocument odoc)
        {
            nsm = new XmlNamespaceManager(odoc.NameTable);
            nsm.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsm.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            nsm.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
            Nav = odoc.CreateNavigator();
        }

        public string Version { get { return getValue("cfdi:Comprobante/@version"); } }
        public string Emisor { get { return getValue("cfdi:Comprobante/cfdi:Emisor/@nombre"); } }
        public string SelloEmisor { get { return  getValue("cfdi:Comprobante/@sello");}}
        public string Referencia { get { return getValue("cfdi:Comprobante/@folio");}}
        public string RFC_Emisor { get { return getValue("cfdi:Comprobante/cfdi:Emisor/@rfc");}}
        public string UUID { get { return getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@UUID");}}
        public string CertificadoSAT { get { return getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@noCertificadoSAT");}}
        public string CertificadoEmisor { get { return getValue("cfdi:Comprobante/@noCertificado");}}
        public string Receptor { get { return getValue("cfdi:Comprobante/cfdi:Receptor/@nombre");}}
        public string RFC_Receptor { get { return getValue("cfdi:Comprobante/cfdi:Receptor/@rfc");}}
        public DateTime Emision
        {
            get { 
                string emitido= getValue("cfdi:Comprobante/@fecha");
                if (!string.IsNullOrEmpty(emitido))
                {
                    // Convert.ToDateTime parses with the current culture; an ISO value such as
                    // "2017-05-01T12:30:00" reads as 1 May 2017 at 12:30.
                    return Convert.ToDateTime(emitido);
                }
                // A missing or empty attribute yields the time of the read, so two reads of the
                // property can return different values.
                return DateTime.Now;
            }
        }
        public DateTime Certificacion
        {
            get {
                string certificado = getValue("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital/@FechaTimbrado");
                if (!string.IsNullOrEmpty(certificado))
                {
                    return Convert.ToDateTime(certificado);
                }
                return DateTime.Now ;
            }
        }
        public decimal Subtotal { get {
                string subtotal = getValue("cfdi:Comprobante/@subTotal");
                // When TryParse fails, including for the empty string that getValue returns on a
                // missing attribute, retorno ends as 0.
                decimal retorno = 0;
                // TryParse uses the invariant culture, so "1500.50" reads the same under any
                // current culture.
                decimal.TryParse(subtotal, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            } }
        public decimal Descuentos { get
            {
                string descuentos = getValue("cfdi:Comprobante/@descuento");
                decimal retorno = 0;
                decimal.TryParse(descuentos, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal Otras_Retenciones { get
            {
                string ordr = getValue("cfdi:Comprobante/cfdi:Complemento/implocal:ImpuestosLocales/@TotaldeRetenciones");
                decimal retorno= 0;
                decimal.TryParse(ordr, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal Otros_Traslados { get
            {
                string otrosTraslados = getValue("cfdi:Comprobante/cfdi:Complemento/implocal:ImpuestosLocales/@TotaldeTraslados");
                decimal retorno = 0;
                decimal.TryParse(otrosTraslados, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal ISR_Retenido {
            get
            {
                // The predicate picks the Retencion whose impuesto is 'ISR'; if several match,
                // getValue returns only the first in document order.
                string isrR = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion[@impuesto='ISR']/@importe");
                decimal retorno = 0;
                decimal.TryParse(isrR, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal IVA_Retenido { get
            {
                string importe = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion[@impuesto='IVA']/@importe");
                decimal retorno = 0;
                decimal.TryParse(importe, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal IEPS { get
            {
                string importe = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado[@impuesto='IEPS']/@importe");
                decimal retorno = 0;
                decimal.TryParse(importe, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal IVA { get
            {
                // Same first-match rule as the retention amounts: with two IVA Traslado elements
                // of 16.00 and 8.00, this returns 16.00, not their sum.
                string importe = getValue("cfdi:Comprobante/cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado[@impuesto='IVA']/@importe");
                decimal retorno = 0;
                decimal.TryParse(importe, NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public decimal Total { get
            {
                // A missing or unparsable total yields 0, like the other amounts.
                decimal retorno = 0;
                decimal.TryParse(getValue("cfdi:Comprobante/@total"), NumberStyles.Number, CultureInfo.InvariantCulture, out retorno);
                return retorno;
            }
        }
        public string Divisa { get { return getValue("cfdi:Comprobante/@Moneda"); } }
        /// <summary>
        /// Computed again by getDocumentType on every read.
        /// </summary>
        public TipoComprobante TipoComprobante{ get { return getDocumentType() ; } }
        /// <summary>
        /// Evaluate returns a node-set iterator for these paths; Count is the number of matched
        /// nodes, and only the first node's text is returned, so an attribute subTotal="1500.50"
        /// gives "1500.50".
        /// </summary>
        public string getValue(string XPathXpression)
        {
            dynamic value = Nav.Evaluate(XPathXpression, nsm );
            if (value.Count <= 0)
            {
                return string.Empty;
            }
            try
            {
                // MoveNext positions the iterator on the first match before Current is read; any
                // failure here also returns an empty string.
                value.MoveNext();
                return (string)value.Current.Value;
            }
            catch
            {
                return string.Empty;
            }
            
        }
        private TipoComprobante getDocumentType()
        {
            string tipocomprobante = getValue("cfdi:Comprobante/@tipoDeComprobante");
            if (tipocomprobante == null)
            {
                return TipoComprobante.Ingreso;
            }
            // The value is lower-cased before comparison, so "Egreso" and "EGRESO" both give
            // Egreso; any other value, including the empty string for a missing attribute, falls
            // to Ingreso.
            switch (tipocomprobante.ToLower())
            {
                case "egreso":
                    return TipoComprobante.Egreso;
                case "traslado":
                    return TipoComprobante.Traslado;
                default:
                    return TipoComprobante.Ingreso ;
            }
        }
    }
}
