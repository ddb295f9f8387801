namespace talnoza.Timbrado33
{
    /// <summary>
    /// Versión del documento leída por MetaCFDI: v1_0 y v2_0 son de Retenciones, v3_2, v3_3 y v4_0 de CFDI.
    /// </summary>
    public enum VersionComprobante { v1_0, v2_0, v3_2, v3_3, v4_0 };
}
