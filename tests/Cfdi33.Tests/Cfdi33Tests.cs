/*
 * Tests the CFDI 3.3 and retenciones classes offline, reading the SAT's XSLT and XSD from the sat
 * folder copied beside the tests. Comprobante builds an income invoice that is consistent in its
 * amounts. Csd loads the test certificate and key. The tests seal these documents with offline
 * original strings, write them to XML, validate them against the schemas, load them back and
 * compare. Other tests cover the complement factory, a Nomina12 round trip through its node, and
 * retenciones with dividends, whose seal is checked independently. Parallel runs are turned off
 * for the assembly because the XSLT and XSD paths and CFDI.UltimaCadenaOriginal are static and
 * shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using talnoza.cfdi.v33;
using talnoza.cfdi.v33.complementos;
using talnoza.cfdi.v33.complementos.retenciones;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cfdi33.Tests
{
    public class Cfdi33Tests
    {
        /// <summary>
        /// The sat and csd folders are expected beside the test binaries.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Sat = Path.Combine(Bin, "sat");
        /// <summary>
        /// This is the certificate number that sealing with Csd() writes into NoCertificado.
        /// </summary>
        const string NoCertificadoCsd = "30001000000500003416";

        /// <summary>
        /// This runs before every test and sets the static paths, so no test depends on another
        /// having run first.
        /// </summary>
        public Cfdi33Tests()
        {
            // Everything the SAT publishes by URL is read from the files that ship with 006.
            CFDI.SAT_XSLT_Path = Path.Combine(Sat, "cadenaoriginal_3_3.xslt");
            CFDIRetenciones.SAT_XSLT_Path = Path.Combine(Sat, "retenciones.xslt");
            ElementCFDI.SAT_XSD_Path = Sat;
        }

        static infoCer Csd()
        {
            var cer = new infoCer();
            // The password is set before Load, which is given the certificate and the key file.
            cer.Password = "12345678a";
            cer.Load(Path.Combine(Bin, "csd", "csd.cer"), Path.Combine(Bin, "csd", "csd.key"));
            return cer;
        }

        /// <summary>Comprobante de ingreso con un concepto con IVA, sus impuestos y un complemento pago10.</summary>
        static CFDI Comprobante()
        {
            var cfdi = new CFDI("NIC-PRUEBA", "", FabricaComplementos.CrearComplemento);
            cfdi.Serie = "A";
            cfdi.Folio = "101";
            cfdi.Fecha = new DateTime(2021, 3, 15, 10, 30, 0);
            cfdi.FormaDePago = "03";
            cfdi.Moneda = "MXN";
            cfdi.tipoDeComprobante = TipoDeComprobante.ingreso;
            cfdi.metodoDePago = "PUE";
            cfdi.LugarExpedicion = "20000";
            // The amounts agree: subTotal 100 plus IVA 100 × 0.16 = 16 gives a total of 116. The
            // same 16 appears on the concept, on the document-level transfer and in
            // totalImpuestosTrasladados.
            cfdi.subTotal = 100.00m;
            cfdi.total = 116.00m;
            cfdi.Emisor.Rfc = "EKU9003173C9";
            cfdi.Emisor.Nombre = "ESCUELA KEMPER URGATE";
            cfdi.Emisor.RegimenFiscal = "601";
            cfdi.Receptor.rfc = "XAXX010101000";
            cfdi.Receptor.UsoCFDI = "G03";

            var concepto = new Concepto();
            concepto.ClaveProdServ = "84111506";
            concepto.cantidad = 1;
            concepto.ClaveUnidad = "E48";
            concepto.descripcion = "Servicio de facturación";
            concepto.valorUnitario = 100.00m;
            concepto.importe = 100.00m;
            concepto.Impuestos.Traslados.EstablecerIVA(100.00m, 0.16m, 16.00m);
            cfdi.AgregarConcepto(concepto);

            var iva = new Traslado();
            iva.impuesto = ImpuestosTrasladados.IVA;
            iva.TipoFactor = "Tasa";
            iva.TasaOCuota = 0.16m;
            iva.Importe = 16.00m;
            cfdi.Impuestos.AgregarTraslado(iva);
            cfdi.Impuestos.totalImpuestosTrasladados = 16.00m;

            var pago = new complementoPago();
            pago.ElementPago.FechaPago = new DateTime(2021, 3, 15, 12, 0, 0);
            pago.ElementPago.FormaDePagoP = "03";
            pago.ElementPago.MonedaP = "MXN";
            // The payment of 116 settles the related document: ImpSaldoAnt 116 − ImpPagado 116 =
            // ImpSaldoInsoluto 0.
            pago.ElementPago.Monto = 116.00m;
            var docto = new complementoPago.DoctoRelacionado();
            docto.IdDocumento = "970e4f32-0fe0-11e7-93ae-92361f002671";
            docto.MonedaDR = "MXN";
            docto.MetodoDePagoDR = "PPD";
            docto.NumParcialidad = 1;
            docto.ImpSaldoAnt = 116.00m;
            docto.ImpPagado = 116.00m;
            docto.ImpSaldoInsoluto = 0m;
            pago.agregarDoctoRelacionado(docto);
            cfdi.AgregarComplemento(pago, true);
            return cfdi;
        }

        [Fact]
        public void Cfdi33_ConConceptoImpuestosYPago10_SeEscribeCargaYValida()
        {
            var cfdi = Comprobante();
            // A related-document group goes where the schema places it, before Emisor.
            var relacionados = new CfdiRelacionados { TipoRelacion = "04" };
            relacionados.AgregarCFDIRelacionado(new CfdiRelacionado { UUID = "970E4F32-0FE0-11E7-93AE-92361F002671" });
            cfdi.addCFDIRelacionados(relacionados);
            // Sealing happens before XML() so that the seal, the certificate and NoCertificado are
            // part of the written document.
            CFDI.sellarEmisor(Csd(), cfdi, CFDI.OriginalStringsGeneratingMethod.Offline);

            string xml = cfdi.XML();
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", xml);
            Assert.Contains("xmlns:pago10=\"http://www.sat.gob.mx/Pagos\"", xml);
            Assert.Contains("http://www.sat.gob.mx/Pagos http://www.sat.gob.mx/sitio_internet/cfd/Pagos/Pagos10.xsd", xml);
            // Validate returns false and leaves the reason in ValidateError, which serves as the
            // assertion message.
            Assert.True(cfdi.Validate(), cfdi.ValidateError);

            var cargado = new CFDI("NIC-PRUEBA", "", FabricaComplementos.CrearComplemento);
            cargado.LoadXML(xml);
            Assert.Equal("EKU9003173C9", cargado.Emisor.Rfc);
            Assert.Equal("G03", cargado.Receptor.UsoCFDI);
            Assert.Equal(116.00m, cargado.total);
            var concepto = Assert.Single(cargado.Conceptos);
            Assert.Equal("84111506", concepto.ClaveProdServ);
            Assert.Equal(16.00m, concepto.Impuestos.Traslados.IVA.Importe);
            Assert.Equal(16.00m, Assert.Single(cargado.Impuestos.Traslados).Importe);
            // On loading, the Pagos complement comes back as a GComplemento, not as the
            // complementoPago it was built from.
            Assert.IsType<GComplemento>(cargado.Complementos["Pagos"]);
            Assert.Equal(NoCertificadoCsd, cargado.NoCertificado);
            Assert.True(cargado.Validate(), cargado.ValidateError);

            // A required attribute left out is caught by the schema.
            cargado.Receptor.UsoCFDI = null;
            Assert.False(cargado.Validate());
            Assert.Contains("UsoCFDI", cargado.ValidateError);

            // An exempt transfer is added beside the IVA, and the IVA is still found.
            concepto.Impuestos.Traslados.AddTraslado(new ConceptoTraslado(1) { Impuesto = "003", Base = 100m });
            Assert.Equal(16.00m, concepto.Impuestos.Traslados.IVA.Importe);
            // The new transfer is written with TipoFactor "Exento".
            Assert.Contains("TipoFactor=\"Exento\"", concepto.Impuestos.Traslados.XML());
        }

        [Fact]
        public void Cfdi33_ConDivisas_ValidaContraSuEsquema()
        {
            var cfdi = Comprobante();
            var divisas = new Divisas { tipoOperacion = "venta" };
            cfdi.AgregarComplemento(divisas, true);
            CFDI.sellarEmisor(Csd(), cfdi, CFDI.OriginalStringsGeneratingMethod.Offline);
            Assert.True(cfdi.Validate(), cfdi.ValidateError);

            // The test keeps its reference to the Divisas object it added, so clearing the
            // attribute afterwards changes the sealed document and makes validation fail, naming
            // the attribute.
            divisas.tipoOperacion = null;
            Assert.False(cfdi.Validate());
            Assert.Contains("tipoOperacion", cfdi.ValidateError);
        }

        [Fact]
        public void FabricaComplementos_EligeLaClaseSegunElElemento()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<cfdi:Complemento xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\">" +
                "<divisas:Divisas xmlns:divisas=\"http://www.sat.gob.mx/divisas\" version=\"1.0\" tipoOperacion=\"venta\"/>" +
                "<donat:Donatarias xmlns:donat=\"http://www.sat.gob.mx/donat\" version=\"1.1\" noAutorizacion=\"123\" fechaAutorizacion=\"2020-01-31\" leyenda=\"Donativo\"/>" +
                "<donat:Donatarias xmlns:donat=\"http://www.sat.gob.mx/donat\" version=\"1.1\" noAutorizacion=\"123\"/>" +
                "<leyendasFisc:LeyendasFiscales xmlns:leyendasFisc=\"http://www.sat.gob.mx/leyendasFiscales\" version=\"1.0\">" +
                "<leyendasFisc:Leyenda textoLeyenda=\"Leyenda\"/></leyendasFisc:LeyendasFiscales>" +
                "</cfdi:Complemento>");
            // The four children are, in order: Divisas, a complete Donatarias, a Donatarias
            // without its date, and LeyendasFiscales.
            var hijos = doc.DocumentElement.ChildNodes.Cast<XmlElement>().ToList();

            var divisas = Assert.IsType<Divisas>(FabricaComplementos.CrearComplemento(hijos[0]));
            Assert.Equal("venta", divisas.Attribute("tipoOperacion"));

            var donat = Assert.IsType<Donatarias>(FabricaComplementos.CrearComplemento(hijos[1]));
            Assert.Equal("123", donat.Attribute("noAutorizacion"));

            // A Donatarias without its authorization date cannot be built: the factory gives null.
            Assert.Null(FabricaComplementos.CrearComplemento(hijos[2]));

            // Anything else is kept as a generic complement with its prefix, attributes and children.
            var generico = Assert.IsType<GComplemento>(FabricaComplementos.CrearComplemento(hijos[3]));
            Assert.Equal("leyendasFisc", generico.Prefix);
            Assert.Equal("LeyendasFiscales", generico.Id);
            // The single child Leyenda of the generic complement keeps its attribute.
            Assert.Equal("Leyenda", Assert.Single(generico.Childs.Values).Attribute("textoLeyenda"));
        }

        [Fact]
        public void Nomina12_LeidaDeSuNodo_ConservaAtributosEHijos()
        {
            var nomina = new Nomina12();
            nomina.TipoNomina = "O";
            nomina.FechaPago = new DateTime(2021, 3, 15);
            nomina.Receptor.Curp = "XEXX010101HNEXXXA4";
            nomina.Percepciones = new Nomina12Percepciones();
            nomina.Percepciones.TotalSueldos = 5000m;
            foreach (string clave in new[] { "P001", "P002" })
            {
                // AddNew appends a new percepción to the list, so the loop leaves two of them in
                // order.
                Nomina12Percepcion p = nomina.Percepciones.Conceptos.AddNew();
                p.TipoPercepcion = "001";
                p.Clave = clave;
            }
            string xml = nomina.XML();

            var leida = new Nomina12(new xPathNode(xml, null));
            Assert.Equal("O", leida.TipoNomina);
            Assert.Equal("XEXX010101HNEXXXA4", leida.Receptor.Curp);
            Assert.Equal(5000m, leida.Percepciones.TotalSueldos);
            Assert.Equal(new[] { "P001", "P002" }, leida.Percepciones.Conceptos.List().Select(p => p.Clave));
            // Writing the loaded object gives the same XML text, so no attribute or child is lost
            // or reordered by the round trip.
            Assert.Equal(xml, leida.XML());
        }

        [Fact]
        public void SellarEmisor_SinLicencia_DejaElMensajeDeLicenciaEnElSello()
        {
            var cfdi = Comprobante();
            CFDI.sellarEmisor(Csd(), cfdi, CFDI.OriginalStringsGeneratingMethod.Offline);

            Assert.Contains("adquiera una licencia", cfdi.sello);
            Assert.Equal(NoCertificadoCsd, cfdi.NoCertificado);
            Assert.False(string.IsNullOrEmpty(cfdi.certificado));
            // The original string was taken with NoCertificado already in the document.
            Assert.StartsWith("||3.3|A|101|2021-03-15T10:30:00|03|" + NoCertificadoCsd + "|100", CFDI.UltimaCadenaOriginal);
            // The string ends with the payment complement's fields in schema order, and amounts
            // carry two decimals.
            Assert.EndsWith("|1.0|2021-03-15T12:00:00|03|MXN|116.00|970e4f32-0fe0-11e7-93ae-92361f002671|MXN|PPD|1|116.00|116.00|0||", CFDI.UltimaCadenaOriginal);
        }

        static CFDIRetenciones Retencion()
        {
            var ret = new CFDIRetenciones();
            ret.FolioInt = "R-1";
            ret.FechaExp = "2021-01-15T10:00:00-06:00";
            ret.CveRetenc = "14";
            ret.EmisorRetenciones.RFCEmisor = "EKU9003173C9";
            ret.EmisorRetenciones.NomDenRazSocE = "ESCUELA KEMPER URGATE";
            ret.ReceptorRetenciones.Nacionalidad = "Nacional";
            ret.ReceptorRetenciones.Nacional.RFCRecep = "XAXX010101000";
            ret.Periodo.MesIni = 1;
            ret.Periodo.MesFin = 12;
            ret.Periodo.Ejercicio = 2020;
            // The totals agree: the 1000 operation is 1000 taxed plus 0 exempt, and 100 of it is
            // retained.
            ret.Totales.montoTotOperacion = 1000m;
            ret.Totales.montoTotGrav = 1000m;
            ret.Totales.montoTotExent = 0m;
            ret.Totales.montoTotRet = 100m;
            return ret;
        }

        [Fact]
        public void Retenciones_GuardadaPorLaClase_ValidaYSeCargaDeNuevo()
        {
            var ret = Retencion();
            CFDIRetenciones.sellarEmisor(Csd(), ret, CFDIRetenciones.OriginalStringsGeneratingMethod.Offline);
            string ruta = Path.GetTempFileName();
            // save writes into the empty temporary file that GetTempFileName created, and Load
            // reads that file back.
            ret.save(ruta);

            var cargada = new CFDIRetenciones();
            cargada.Load(ruta);
            Assert.Equal("EKU9003173C9", cargada.EmisorRetenciones.RFCEmisor);
            Assert.Equal("XAXX010101000", cargada.ReceptorRetenciones.Nacional.RFCRecep);
            Assert.Equal(2020, cargada.Periodo.Ejercicio);
            Assert.Equal(100m, cargada.Totales.montoTotRet);
            Assert.Equal(ret.XML(), cargada.XML());
            Assert.True(cargada.Validate(), cargada.ValidateError);

            // Clearing the Ejerc attribute removes the period's year from the document, so schema
            // validation must fail.
            cargada.Periodo.Attributes["Ejerc"] = null;
            Assert.False(cargada.Validate());
        }

        [Fact]
        public void Retenciones_ConDividendos_SelloCorrespondeALaCadenaOriginalYSeCargaDeNuevo()
        {
            var ret = Retencion();
            var div = new Dividendos();
            div.DividOUtil.CveTipDivOUtil = "01";
            div.DividOUtil.MontISRAcredRetMexico = 100m;
            div.DividOUtil.MontISRAcredRetExtranjero = 0m;
            div.DividOUtil.TipoSocDistrDiv = "Sociedad Nacional";
            div.Remanente.ProporcionRem = 50m;
            // The dividendos prefix is declared on the root by hand so that the complement's
            // elements are written in a declared namespace.
            ret.Attributes.Add("xmlns:dividendos", "http://www.sat.gob.mx/esquemas/retencionpago/1/dividendos");
            ret.AgregarComplemento(div);

            var csd = Csd();
            CFDIRetenciones.sellarEmisor(csd, ret, CFDIRetenciones.OriginalStringsGeneratingMethod.Offline);
            string xml = ret.XML();
            Assert.Contains("<dividendos:Dividendos", xml);

            // The seal must verify against the original string of the final document.
            var xslt = new XslCompiledTransform();
            xslt.Load(CFDIRetenciones.SAT_XSLT_Path);
            var cadena = new StringWriter();
            using (var r = XmlReader.Create(new StringReader(xml)))
                xslt.Transform(r, null, cadena);
            // The string holds the document fields in XSLT order and then the complement's fields;
            // NoCertificado appears in it, so the certificate number was set before sealing.
            Assert.Equal("||1.0|R-1|" + NoCertificadoCsd + "|2021-01-15T10:00:00-06:00|14|EKU9003173C9|ESCUELA KEMPER URGATE|Nacional|XAXX010101000|1|12|2020|1000|1000|0|100|1.0|01|100|0|Sociedad Nacional|50||", cadena.ToString());
            var rsa = (RSACryptoServiceProvider)new X509Certificate2(csd.Certificado).PublicKey.Key;
            // The seal is checked as a SHA-1 RSA signature over the UTF-8 bytes of that string,
            // using the public key from the certificate the CSD loaded.
            Assert.True(rsa.VerifyData(Encoding.UTF8.GetBytes(cadena.ToString()), new SHA1CryptoServiceProvider(), Convert.FromBase64String(ret.Sello)));

            // Loaded back, the complement is written again as it was.
            var cargada = new CFDIRetenciones();
            cargada.LoadFromString(xml);
            // The single loaded complement writes the same XML as the Dividendos object that was
            // added.
            Assert.Equal(div.XML(), Assert.Single(cargada.Complementos).Value.XML());
            Assert.Equal("01", ((Dividendos)cargada.Complementos["Dividendos"]).DividOUtil.CveTipDivOUtil);
            // The written element has two spaces before its first attribute, and this assertion
            // pins that exact output.
            Assert.Contains("<dividendos:DividOUtil  CveTipDivOUtil=\"01\"", cargada.XML());
        }
    }
}
