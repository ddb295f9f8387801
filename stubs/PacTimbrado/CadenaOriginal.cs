// Part of the PAC stand-in (stubs/PacTimbrado): builds the cadena original that the SAT rules
// define for a CFDI, the text whose RSA signature is the Sello. With an XSLT (the one the
// CFDI 4.0 part ships) it applies it to 4.0 documents; otherwise it follows the same rules here:
// "||" + the values of the attributes (spaces normalized, absent ones left out) of each node in
// document order, in the SAT order for the cfdi nodes, leaving out Sello/Certificado, the Addenda
// and the TimbreFiscalDigital, + "||".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

namespace PacTimbrado
{
    public class CadenaOriginal
    {
        public const string NS_CFDI40 = "http://www.sat.gob.mx/cfd/4";
        public const string NS_CFDI33 = "http://www.sat.gob.mx/cfd/3";
        public const string NS_TFD = "http://www.sat.gob.mx/TimbreFiscalDigital";

        // SAT order of the attributes of the cfdi nodes (3.3 uses a subset of the same order).
        private static readonly Dictionary<string, string[]> Orden = new Dictionary<string, string[]>
        {
            { "Comprobante", new[] { "Version", "Serie", "Folio", "Fecha", "FormaPago", "NoCertificado", "CondicionesDePago", "SubTotal", "Descuento", "Moneda", "TipoCambio", "Total", "TipoDeComprobante", "Exportacion", "MetodoPago", "LugarExpedicion", "Confirmacion" } },
            { "InformacionGlobal", new[] { "Periodicidad", "Meses", "Año" } },
            { "CfdiRelacionados", new[] { "TipoRelacion" } },
            { "CfdiRelacionado", new[] { "UUID" } },
            { "Emisor", new[] { "Rfc", "Nombre", "RegimenFiscal", "FacAtrAdquirente" } },
            { "Receptor", new[] { "Rfc", "Nombre", "DomicilioFiscalReceptor", "ResidenciaFiscal", "NumRegIdTrib", "RegimenFiscalReceptor", "UsoCFDI" } },
            { "Concepto", new[] { "ClaveProdServ", "NoIdentificacion", "Cantidad", "ClaveUnidad", "Unidad", "Descripcion", "ValorUnitario", "Importe", "Descuento", "ObjetoImp" } },
            { "Traslado", new[] { "Base", "Impuesto", "TipoFactor", "TasaOCuota", "Importe" } },
            { "Retencion", new[] { "Base", "Impuesto", "TipoFactor", "TasaOCuota", "Importe" } },
            { "ACuentaTerceros", new[] { "RfcACuentaTerceros", "NombreACuentaTerceros", "RegimenFiscalACuentaTerceros", "DomicilioFiscalACuentaTerceros" } },
            { "InformacionAduanera", new[] { "NumeroPedimento" } },
            { "CuentaPredial", new[] { "Numero" } },
            { "Parte", new[] { "ClaveProdServ", "NoIdentificacion", "Cantidad", "Unidad", "Descripcion", "ValorUnitario", "Importe" } },
        };

        private readonly XslCompiledTransform xslt40;

        /// <param name="rutaXslt40">XSLT of the cadena original of CFDI 4.0, or null to use the rules here.</param>
        public CadenaOriginal(string rutaXslt40)
        {
            if (rutaXslt40 != null)
            {
                xslt40 = new XslCompiledTransform();
                xslt40.Load(rutaXslt40, XsltSettings.TrustedXslt, new XmlUrlResolver());
            }
        }

        public string Generar(XmlDocument doc)
        {
            XmlElement raiz = doc.DocumentElement;
            if (xslt40 != null && raiz.NamespaceURI == NS_CFDI40)
            {
                var sw = new StringWriter();
                xslt40.Transform(doc, null, sw);
                return sw.ToString();
            }
            var sb = new StringBuilder("|");
            Nodo(raiz, sb);
            return sb.Append("||").ToString();
        }

        private static bool EsCfdi(XmlNode n) => n.NamespaceURI == NS_CFDI40 || n.NamespaceURI == NS_CFDI33;

        private static void Nodo(XmlElement e, StringBuilder sb)
        {
            if (e.NamespaceURI == NS_TFD || (EsCfdi(e) && e.LocalName == "Addenda")) return;
            bool cfdi = EsCfdi(e);
            if (cfdi && e.LocalName == "Impuestos" && e.ParentNode == e.OwnerDocument.DocumentElement)
            {
                // Comprobante/Impuestos: each Retencion, then its total; each Traslado, then its total.
                foreach (XmlElement r in e.SelectNodes("*[local-name()='Retenciones']/*[local-name()='Retencion']")) Nodo(r, sb);
                Valor(e, "TotalImpuestosRetenidos", sb);
                foreach (XmlElement t in e.SelectNodes("*[local-name()='Traslados']/*[local-name()='Traslado']")) Nodo(t, sb);
                Valor(e, "TotalImpuestosTrasladados", sb);
                return;
            }
            if (cfdi && Orden.TryGetValue(e.LocalName, out string[] orden))
            {
                foreach (string a in orden) Valor(e, a, sb);
            }
            else
            {
                bool raiz = e == e.OwnerDocument.DocumentElement;
                foreach (XmlAttribute a in e.Attributes)
                {
                    if (a.Prefix == "xmlns" || a.Name == "xmlns" || a.NamespaceURI != "") continue;
                    if (raiz && (a.Name == "Sello" || a.Name == "Certificado" || a.Name == "Cert")) continue;
                    sb.Append('|').Append(Normaliza(a.Value));
                }
            }
            foreach (XmlNode h in e.ChildNodes)
            {
                if (h is XmlElement he) Nodo(he, sb);
            }
        }

        private static void Valor(XmlElement e, string atributo, StringBuilder sb)
        {
            XmlAttribute a = e.GetAttributeNode(atributo);
            if (a != null) sb.Append('|').Append(Normaliza(a.Value));
        }

        private static string Normaliza(string s) => Regex.Replace(s, @"[ \t\r\n]+", " ").Trim(' ');
    }
}
