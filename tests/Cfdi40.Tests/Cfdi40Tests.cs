/*
 * Exercises the CFDI 4.0 object model end to end. A shared payroll receipt built by Recibo is
 * written to XML, read back through both XML and JSON, reduced to its cadena original and sealed.
 * Other tests cover a non-payroll complement, currency-driven rounding, payment complements and
 * loading the test certificate pair. The static constructor sets the catalog base path before any
 * test runs, so every catalog lookup depends on the catalogo_sat folder being copied into the
 * output directory. Cer and Key name the certificate and key files that both infoCer and Sellar
 * load.
 */
using System;
using System.IO;
using System.Linq;
using talnoza.cfdi.v40;
using talnoza.cfdi.v40.Catalogos;
using talnoza.cfdi.v40.Complementos.divisas;
using talnoza.cfdi.v40.Complementos.nomina12;
using Xunit;

namespace Cfdi40.Tests
{
    public class Cfdi40Tests
    {
        /// <summary>
        /// Resolved once from the output directory, so the csd and catalogo_sat folders must sit
        /// beside the test assembly.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Cer = Path.Combine(Bin, "csd", "csd.cer");
        static readonly string Key = Path.Combine(Bin, "csd", "csd.key");

        /// <summary>
        /// A static constructor runs before the first instance is created, so basePath is in place
        /// before any test touches a catalog or a currency.
        /// </summary>
        static Cfdi40Tests()
        {
            // The catalogs and the XSLT ship with 005 and are copied beside the tests.
            Configuracion.basePath = Path.Combine(Bin, "catalogo_sat");
        }

        /// <summary>A payroll receipt built the way the payroll job builds it (016 Procesos).</summary>
        static Comprobante Recibo()
        {
            var nomina = new Nomina();
            nomina.TipoNomina = "O";
            nomina.FechaPago = new DateTime(2024, 1, 15);
            nomina.FechaInicialPago = new DateTime(2024, 1, 1);
            nomina.FechaFinalPago = new DateTime(2024, 1, 15);
            nomina.NumDiasPagados = 15;
            nomina.Emisor.RegistroPatronal = "B5510768108";
            nomina.Receptor.Curp = "XEXX010101HNEXXXA4";
            nomina.Receptor.NumSeguridadSocial = "12345678901";
            nomina.Receptor.FechaInicioRelLaboral = new DateTime(2020, 1, 1);
            nomina.Receptor.Antigüedad = "P210W";
            nomina.Receptor.TipoContrato = "01";
            nomina.Receptor.TipoRegimen = "02";
            nomina.Receptor.NumEmpleado = "0001";
            nomina.Receptor.RiesgoPuesto = "1";
            nomina.Receptor.PeriodicidadPago = "04";
            nomina.Receptor.SalarioDiarioIntegrado = 350.5m;
            nomina.Receptor.ClaveEntFed = "JAL";

            // The single percepción is fully taxed, so its 5000 gravado equals TotalSueldos and
            // TotalGravado below, and TotalExento is 0.
            var sueldo = new Percepcion { TipoPercepcion = "001", Clave = "P001", Concepto = "Sueldo", ImporteGravado = 5000m, ImporteExento = 0m };
            nomina.Percepciones.Add(sueldo);
            nomina.Percepciones.TotalSueldos = 5000m;
            nomina.Percepciones.TotalGravado = 5000m;
            nomina.Percepciones.TotalExento = 0m;

            nomina.Deducciones.Add(new Deduccion { TipoDeduccion = "002", Clave = "D002", Concepto = "ISR", Importe = 500m });
            nomina.Deducciones.Add(new Deduccion { TipoDeduccion = "001", Clave = "D001", Concepto = "IMSS", Importe = 200m });
            nomina.Deducciones.TotalImpuestosRetenidos = 500m;
            nomina.Deducciones.TotalOtrasDeducciones = 200m;

            // The subsidy pays an Importe of 0 but carries a causado amount of 180 in its nested
            // SubsidioAlEmpleo, which the round-trip test checks survives serialization.
            var subsidio = new OtroPago { TipoOtroPago = "002", Clave = "O002", Concepto = "Subsidio", Importe = 0m };
            subsidio.SubsidioAlEmpleo.SubsidioCausado = 180m;
            nomina.OtrosPagos.Add(subsidio);
            nomina.Incapacidades.Add(new Incapacidad { DiasIncapacidad = 2, TipoIncapacidad = "02", ImporteMonetario = 300m });

            // The payroll totals are set by hand and must agree with the lines: deductions of 500
            // ISR plus 200 IMSS give TotalDeducciones 700, split into 500 retained taxes and 200
            // other deductions.
            nomina.TotalPercepciones = 5000m;
            nomina.TotalDeducciones = 700m;
            nomina.TotalOtrosPagos = 0m;

            var c = new Comprobante();
            c.Serie = "A";
            c.Folio = "41";
            c.TipoDeComprobante = "N";
            c.Fecha = new DateTime(2024, 1, 15, 10, 30, 0);
            c.Exportacion = "01";
            c.Moneda = "MXN";
            c.LugarExpedicion = "44100";
            c.Emisor.Rfc = "EKU9003173C9";
            c.Emisor.Nombre = "ESCUELA KEMPER URGATE";
            c.Emisor.RegimenFiscal = "601";
            c.Receptor.Rfc = "XAXX010101000";
            c.Receptor.Nombre = "JUAN PEREZ";
            c.Receptor.DomicilioFiscalReceptor = "44100";
            c.Receptor.RegimenFiscalReceptor = "605";
            c.Receptor.UsoCFDI = "CN01";

            // The concept is created through the comprobante with CreateElement rather than with
            // new, unlike the complement objects. Its Descuento of 700 mirrors the payroll
            // deductions, so the document-level discount lines up.
            Concepto concepto = c.CreateElement<Concepto>();
            concepto.ClaveProdServ = "84111505";
            concepto.Cantidad = 1;
            concepto.ClaveUnidad = "ACT";
            concepto.Descripcion = "Pago de nómina";
            concepto.ValorUnitario = 5000m;
            concepto.Importe = 5000m;
            concepto.Descuento = 700m;
            concepto.ObjetoImp = "01";
            c.Conceptos.Add(concepto);

            // SubTotal 5000 minus Descuento 700 gives Total 4300, which matches TotalPercepciones
            // minus TotalDeducciones of the nomina.
            c.SubTotal = 5000m;
            c.Descuento = 700m;
            c.Total = 4300m;
            c.Complemento.Add(nomina);
            // The addenda label carries the total written out in words; the cadena test shows it
            // does not enter the cadena original.
            c.Addenda.talnozaAddenda.Add(new Etiqueta { id = "NumLetraTotalDocumento", valor = "(CUATRO MIL TRESCIENTOS PESOS MEXICANOS 00/100 MXN)" });
            return c;
        }

        [Fact]
        public void PayrollReceiptGoesToXmlAndBackThroughXmlAndJson()
        {
            // The XML of a freshly built receipt is the reference. Both the XML-parsed copy and
            // the copy rebuilt from that copy's JSON must serialize back to exactly this string.
            string xml = Recibo().toXml();

            var leido = new Comprobante();
            leido.fromXml(xml);
            var porJson = new Comprobante();
            porJson.fromJson(leido.toJson());

            foreach (var c in new[] { leido, porJson })
            {
                Assert.Equal("N", c.TipoDeComprobante);
                Assert.Equal(4300m, c.Total);
                Assert.Equal("EKU9003173C9", c.Emisor.Rfc);
                // Single proves exactly one complement came back, and IsType proves it was
                // materialised as the typed Nomina.
                Nomina n = Assert.IsType<Nomina>(c.Complemento.Single());
                Assert.Equal(new DateTime(2024, 1, 15), n.FechaPago);
                Assert.Equal(2, n.Deducciones.Count);
                Assert.Equal("ISR", n.Deducciones[0].Concepto);
                Assert.Equal(180m, n.OtrosPagos.Single().SubsidioAlEmpleo.SubsidioCausado);
                Assert.Equal(2, n.Incapacidades.Single().DiasIncapacidad);
                Assert.Equal("P210W", n.Receptor.Antigüedad);
                Assert.Equal("NumLetraTotalDocumento", c.Addenda.talnozaAddenda.Single().id);
                // Byte-for-byte equality means neither reading path may drop, reorder or reformat
                // any attribute, including decimals and the accented property.
                Assert.Equal(xml, c.toXml());
            }

            // Namespace-correct XML: the nomina12 prefix, used but not set by the code, is declared.
            var doc = new System.Xml.XmlDocument();
            // TotalDeducciones comes back as 700 with no decimals, while the comprobante totals
            // appear with two decimals in the cadena test.
            doc.LoadXml(xml);
            var ns = new System.Xml.XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/4");
            ns.AddNamespace("nomina12", "http://www.sat.gob.mx/nomina12");
            Assert.Equal("700", doc.SelectSingleNode("/cfdi:Comprobante/cfdi:Complemento/nomina12:Nomina/@TotalDeducciones", ns).Value);
        }

        [Fact]
        public void ComplementOtherThanNominaIsDeclaredAndReadsBack()
        {
            var c = new Comprobante();
            // An otherwise empty comprobante is enough here, because the test only concerns the
            // complement's type and namespace surviving a write and a read.
            c.Complemento.Add(new Divisas { tipoOperacion = "venta" });
            string xml = c.toXml();

            var leido = new Comprobante();
            leido.fromXml(xml);
            Assert.Equal("venta", Assert.IsType<Divisas>(leido.Complemento.Single()).tipoOperacion);
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            // Two FirstChild steps go from the root to Complemento and then to the complement.
            // This relies on Complemento being the first child an empty comprobante writes.
            Assert.Equal("http://www.sat.gob.mx/divisas", doc.DocumentElement.FirstChild.FirstChild.NamespaceURI);
        }

        [Fact]
        public void CurrencyCatalogDrivesLookupAndRounding()
        {
            // Find returns null for an unknown code rather than throwing, as the ABC case shows.
            Moneda usd = Base<Moneda>.Find(DatosCatalogos.Monedas, "USD");
            Assert.Equal("USD - Dolar americano", usd.ToString());
            Assert.Equal(2, usd.Decimales);
            Assert.Equal(5m, usd.Variacion);
            Assert.Null(Base<Moneda>.Find(DatosCatalogos.Monedas, "ABC"));
            // A rate entry keeps its minimum as a decimal fraction.
            Assert.Equal(0.16m, new TasaCuota("002", "IVA") { Dictionary = { ["valormin"] = "0.160000" } }.Valor_min);

            // Assigning Moneda checks the code against the catalog and throws for an unknown one.
            // The currency's Decimales then decide how Total is rendered.
            var c = new Comprobante();
            Assert.ThrowsAny<Exception>(() => c.Moneda = "ABC");
            // XXX renders 10.5 as 11 and MXN renders 10.125 as 10.13. Both are rounding half away
            // from zero, since banker's rounding would give 10 and 10.12.
            c.Moneda = "XXX";
            c.Total = 10.5m;
            Assert.Equal("11", c.GetAttribute("Total"));
            c.Moneda = "MXN";
            c.Total = 10.125m;
            Assert.Equal("10.13", c.GetAttribute("Total"));
        }

        [Fact]
        public void PaymentReadBackFromItsComplementKeepsItsCurrency()
        {
            // The payment is added to Pagos and then read back with Single, to check that the
            // element still knows its MonedaP after that trip.
            var pagos = new talnoza.cfdi.v40.Complementos.pago20.Pagos();
            var pago = new talnoza.cfdi.v40.Complementos.pago20.Pago();
            pago.MonedaP = "MXN";
            pagos.Add(pago);

            var leido = pagos.Single();
            leido.Monto = 50m;
            // 50 is rendered as 50.00, with MXN's two decimals, so the payment read back still
            // formats amounts by its currency.
            Assert.Equal("50.00", leido.GetAttribute("Monto"));
            var docto = leido.CreateElement<talnoza.cfdi.v40.Complementos.pago20.DoctoRelacionado>();
            docto.MonedaDR = "MXN";
            // When MonedaDR equals the payment's MXN, EquivalenciaDR comes out as 1 without being
            // set.
            Assert.Equal(1m, docto.EquivalenciaDR);
        }

        [Fact]
        public void InfoCerLoadsTheCsdAndRejectsAWrongPassword()
        {
            // Load takes both files and needs Password for the key. The certificate number and RFC
            // then read back as those of the test certificate, and getPFX yields a non-empty
            // result.
            var cer = new infoCer { Password = "12345678a" };
            cer.Load(Cer, Key);
            Assert.Equal("30001000000500003416", cer.NumeroCertificado);
            Assert.Equal("EKU9003173C9", cer.RFC);
            Assert.NotEmpty(cer.getPFX());

            var mala = new infoCer { Password = "otra" };
            // A wrong password surfaces as the v33 exception type, and its message names the
            // contraseña.
            var ex = Assert.Throws<talnoza.cfdi.v33.CFDI33Exception>(() => mala.Load(Cer, Key));
            Assert.Contains("contraseña", ex.Message);
        }

        [Fact]
        public void CadenaOriginalOfAKnownDocument()
        {
            var c = new Comprobante();
            // The document is parsed back from XML first, so the cadena is built from read-back
            // data rather than from the object that was constructed in code.
            c.fromXml(Recibo().toXml());
            // Fields run in document order, pipe-separated and framed by double pipes. Each
            // attribute keeps its own format: amounts have two decimals, ValorUnitario six,
            // NumDiasPagados three, and TotalDeducciones and some concept fields appear with none.
            Assert.Equal(
                "||4.0|A|41|2024-01-15T10:30:00|5000.00|700.00|MXN|4300.00|N|01|44100" +
                "|EKU9003173C9|ESCUELA KEMPER URGATE|601" +
                "|XAXX010101000|JUAN PEREZ|44100|605|CN01" +
                "|84111505|1|ACT|Pago de nómina|5000|5000.000000|700|01" +
                "|1.2|O|2024-01-15|2024-01-01|2024-01-15|15.000|5000.00|700|0" +
                "|B5510768108" +
                "|XEXX010101HNEXXXA4|12345678901|2020-01-01|P210W|01|02|0001|1|04|350.50|JAL" +
                "|5000.00|5000.00|0.00|001|P001|Sueldo|5000.00|0.00" +
                "|200.00|500.00|002|D002|ISR|500.00|001|D001|IMSS|200.00" +
                "|002|O002|Subsidio|0.00|180.00" +
                "|2|02|300.00||",
                c.CadenaOriginal());
        }

        [Fact]
        public void SealingWithoutALicenceGivesTheLicenceMessage()
        {
            // NIC and Licencia are static, so these values stay set for every later test in the
            // same process.
            Comprobante.NIC = "<NIC>";
            Comprobante.Licencia = "<LICENCIA>";
            Comprobante c = Recibo();
            c.UbicacionCertificado = Cer;
            c.UbicacionClavePrivada = Key;
            c.ContrasenaClavePrivada = "12345678a";

            // Without a valid licence, Sellar still fills NoCertificado from the certificate and
            // adds the schema location. Sello receives the licence message instead of a signature.
            c.Sellar();

            Assert.Equal("SelloForDummy: Contacte a www.proveedor.example y adquiera una licencia del producto.", c.Sello);
            Assert.Equal("30001000000500003416", c.NoCertificado);
            // The schema location gains the nomina namespace and schema pair because the receipt
            // carries a Nomina complement.
            Assert.Contains("http://www.sat.gob.mx/nomina12 http://www.sat.gob.mx/sitio_internet/cfd/nomina/nomina12.xsd", c.GetAttribute("xsi:schemaLocation"));
        }
    }
}
