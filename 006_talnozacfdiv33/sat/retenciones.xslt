<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original of Retenciones e información de pagos 1.0 for the nodes the library writes:
     Retenciones, Emisor, Receptor (Nacional/Extranjero), Periodo, Totales (ImpRetenidos) and the
     complement dividendos 1.0. Read by CFDIRetenciones.sellarEmisor (Offline) from
     CFDIRetenciones.SAT_XSLT_Path. Result: "||" + the value of each attribute present, spaces
     normalized, in the SAT order, each preceded by "|", + "||". Sello and Cert are left out. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:retenciones="http://www.sat.gob.mx/esquemas/retencionpago/1"
  xmlns:dividendos="http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos">
<xsl:output method="text" encoding="UTF-8"/>
<xsl:template match="/">|<xsl:apply-templates select="retenciones:Retenciones"/>||</xsl:template>
<xsl:template match="@*">|<xsl:value-of select="normalize-space(.)"/></xsl:template>
<xsl:template match="retenciones:Retenciones"><xsl:apply-templates select="@Version"/><xsl:apply-templates select="@FolioInt"/><xsl:apply-templates select="@NumCert"/><xsl:apply-templates select="@FechaExp"/><xsl:apply-templates select="@CveRetenc"/><xsl:apply-templates select="@DescRetenc"/>
  <xsl:for-each select="retenciones:Emisor"><xsl:apply-templates select="@RFCEmisor"/><xsl:apply-templates select="@NomDenRazSocE"/><xsl:apply-templates select="@CURPE"/></xsl:for-each>
  <xsl:for-each select="retenciones:Receptor"><xsl:apply-templates select="@Nacionalidad"/>
    <xsl:for-each select="retenciones:Nacional"><xsl:apply-templates select="@RFCRecep"/><xsl:apply-templates select="@NomDenRazSocR"/><xsl:apply-templates select="@CURPR"/></xsl:for-each>
    <xsl:for-each select="retenciones:Extranjero"><xsl:apply-templates select="@NumRegIdTrib"/><xsl:apply-templates select="@NomDenRazSocR"/></xsl:for-each></xsl:for-each>
  <xsl:for-each select="retenciones:Periodo"><xsl:apply-templates select="@MesIni"/><xsl:apply-templates select="@MesFin"/><xsl:apply-templates select="@Ejerc"/></xsl:for-each>
  <xsl:for-each select="retenciones:Totales"><xsl:apply-templates select="@montoTotOperacion"/><xsl:apply-templates select="@montoTotGrav"/><xsl:apply-templates select="@montoTotExent"/><xsl:apply-templates select="@montoTotRet"/>
    <xsl:for-each select="retenciones:ImpRetenidos"><xsl:apply-templates select="@BaseRet"/><xsl:apply-templates select="@Impuesto"/><xsl:apply-templates select="@montoRet"/><xsl:apply-templates select="@TipoPagoRet"/></xsl:for-each></xsl:for-each>
  <xsl:apply-templates select="retenciones:Complemento/dividendos:Dividendos"/></xsl:template>
<xsl:template match="dividendos:Dividendos"><xsl:apply-templates select="@Version"/>
  <xsl:for-each select="dividendos:DividOUtil"><xsl:apply-templates select="@CveTipDivOUtil"/><xsl:apply-templates select="@MontISRAcredRetMexico"/><xsl:apply-templates select="@MontISRAcredRetExtranjero"/><xsl:apply-templates select="@MontRetExtDivExt"/><xsl:apply-templates select="@TipoSocDistrDiv"/><xsl:apply-templates select="@MontISRAcredNal"/><xsl:apply-templates select="@MontDivAcumNal"/><xsl:apply-templates select="@MontDivAcumExt"/></xsl:for-each>
  <xsl:apply-templates select="dividendos:Remanente/@ProporcionRem"/></xsl:template>
</xsl:stylesheet>
