/*
 * Gives read-only access to one retention certificate: issuer and receiver with their RFC and, for
 * the receiver, also the CURP, the seals and certificates, dates, period and amounts, plus an
 * XPath lookup for anything else.
 */
using System;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Datos de una constancia de retenciones (retenciones:Retenciones) leídos por MetaCFDI; lo implementa DatosCR.
    /// </summary>
    public interface IDatosCR
    {
        string Emisor { get; }
        string SelloEmisor { get; }
        string Referencia { get; }
        string RFC_Emisor { get; }
        string UUID { get; }
        string CertificadoSAT { get; }
        string CertificadoEmisor { get; }
        string Receptor { get; }
        string RFC_Receptor { get; }
        string CURP_Receptor { get; }
        DateTime Emision { get; }
        DateTime Certificacion { get; }
        /// <summary>
        /// The period comes as plain integers, MesInicial to MesFinal within Ejercicio; the
        /// interface itself sets no range on them.
        /// </summary>
        int MesInicial { get; }
        int MesFinal { get; }
        int Ejercicio { get; }
        string TipoRetencion { get; }
        decimal ISR { get; }
        decimal IVA { get; }
        decimal IEPS { get; }
        decimal Otros { get; }
        decimal MontoGravado { get; }
        decimal MontoExcento { get; }
        decimal MontoRetenido { get; }
        decimal MontoOperacion { get; }
        string getValue(string XPathXpression);
    }
}
