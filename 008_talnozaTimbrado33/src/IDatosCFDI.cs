/*
 * Offers a read-only view of one CFDI of any supported version: identity, parties, seal and
 * certificates, dates, the per-tax amounts and the document type, with getValue as a general XPath
 * lookup for fields the fixed properties lack.
 */
using System;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Datos de un CFDI (3.2, 3.3 o 4.0) leídos por MetaCFDI; lo implementan DatosCFDI y DatosCFDI33.
    /// </summary>
    public interface IDatosCFDI
    {
        string Version { get; }
        string Emisor { get; }
        string SelloEmisor { get; }
        string Referencia { get; }
        string RFC_Emisor { get; }
        string UUID { get; }
        string CertificadoSAT { get; }
        string CertificadoEmisor { get; }
        string Receptor { get; }
        string RFC_Receptor { get; }
        DateTime Emision { get; }
        DateTime Certificacion { get; }
        decimal Subtotal { get; }
        decimal Descuentos { get; }
        decimal Otras_Retenciones { get; }
        decimal Otros_Traslados { get; }
        decimal ISR_Retenido { get; }
        decimal IVA_Retenido { get; }
        decimal IEPS { get; }
        decimal IVA { get; }
        decimal Total { get; }
        string Divisa { get; }
        TipoComprobante TipoComprobante { get; }
        /// <summary>
        /// Takes an XPath expression over the document; what comes back when nothing matches is up
        /// to each implementation.
        /// </summary>
        string getValue(string XPathXpression);
    }
}
