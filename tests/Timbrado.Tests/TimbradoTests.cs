/*
 * Starts ServidorPac on a local port and points the stamping proxy's URL setting at it. The tests
 * then call Comprobante's static methods with a fixed account: stamping a sealed CFDI 4.0 and
 * reading its metadata, refusing an altered seal, and stamping a Retenciones 1.0. They also host a
 * CSD so the server can seal and stamp, then cancel by UUID. PacFixture is built once for the test
 * class and holds the test certificate, its decrypted RSA key and the running server; its Cfdi
 * method builds documents signed with that key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using PacTimbrado;
using talnoza.Timbrado33;
using Xunit;

namespace Timbrado.Tests
{
    /// <summary>
    /// Starts the PAC stand-in on a free 127.0.0.1 port and points 008's setting at it.
    /// </summary>
    public class PacFixture : IDisposable
    {
        /// <summary>
        /// Started in the constructor and disposed in Dispose.
        /// </summary>
        public readonly ServidorPac Servidor;
        /// <summary>
        /// Raw bytes of csd.cer and csd.key from the csd folder under the test output directory;
        /// Key is encrypted with Pwd.
        /// </summary>
        public readonly byte[] Cer, Key;
        public readonly RSA Llave;
        public const string Pwd = "12345678a";
        public const string Rfc = "EKU9003173C9";
        /// <summary>
        /// Written into both the cadena and the NoCertificado attribute, and passed as the
        /// certificate number when sealing and cancelling.
        /// </summary>
        public const string NoCertificado = "30001000000500003416";

        public PacFixture()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "csd");
            Cer = File.ReadAllBytes(Path.Combine(dir, "csd.cer"));
            Key = File.ReadAllBytes(Path.Combine(dir, "csd.key"));
            // BouncyCastle decrypts the PKCS#8 key with Pwd, and the RSA private parameters are
            // converted to a .NET RSA so SignData can use them.
            Llave = DotNetUtilities.ToRSA((RsaPrivateCrtKeyParameters)PrivateKeyFactory.DecryptKey(Pwd.ToCharArray(), Key));

            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so that ServidorPac can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Servidor = new ServidorPac(new Timbrador(null));
            Servidor.Iniciar(puerto);

            // 008's proxy reads its URL from the application setting talnoza_Timbrado33_ws_timbrado33_Timbrar.
            var tipo = typeof(talnoza.Timbrado33.Comprobante).Assembly.GetType("talnoza.Timbrado33.Properties.Settings");
            var settings = (System.Configuration.ApplicationSettingsBase)tipo.GetProperty("Default").GetValue(null);
            settings["talnoza_Timbrado33_ws_timbrado33_Timbrar"] = Servidor.Url;
        }

        /// <summary>A small CFDI 4.0 and its cadena original (SAT order), sealed with the test CSD.</summary>
        public string Cfdi(string folio, bool sellar, out string cadena)
        {
            // Local time with no offset, formatted invariantly so the same text goes into both the
            // cadena and the Fecha attribute.
            string fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            // The cadena lists the same values as the XML below, in the order its attributes and
            // nodes take. A change to one must be made in both, or the seal stops matching, as the
            // altered-Total test shows.
            cadena = "||4.0|A|" + folio + "|" + fecha + "|01|" + NoCertificado + "|100.00|MXN|100.00|I|01|PUE|64000|"
                + Rfc + "|EMPRESA DE PRUEBA|601|XAXX010101000|PUBLICO EN GENERAL|64000|616|S01|"
                + "01010101|1|ACT|Servicio de prueba|100.00|100.00|01||";
            string sello = "", certificado = "";
            // Unsealed documents leave Sello and Certificado empty, for calls that seal on the
            // server with a hosted CSD.
            if (sellar)
            {
                // SHA-256 with PKCS#1 v1.5 padding over the UTF-8 bytes of the cadena, encoded in
                // Base64.
                sello = Convert.ToBase64String(Llave.SignData(Encoding.UTF8.GetBytes(cadena), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                // The certificate's DER bytes, encoded in Base64, go in the Certificado attribute.
                certificado = Convert.ToBase64String(new X509Certificate2(Cer).RawData);
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
                + "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\""
                + " xsi:schemaLocation=\"http://www.sat.gob.mx/cfd/4 http://www.sat.gob.mx/sitio_internet/cfd/4/cfdv40.xsd\""
                + " Version=\"4.0\" Serie=\"A\" Folio=\"" + folio + "\" Fecha=\"" + fecha + "\" FormaPago=\"01\" NoCertificado=\"" + NoCertificado + "\""
                + " SubTotal=\"100.00\" Moneda=\"MXN\" Total=\"100.00\" TipoDeComprobante=\"I\" Exportacion=\"01\" MetodoPago=\"PUE\""
                + " LugarExpedicion=\"64000\" Sello=\"" + sello + "\" Certificado=\"" + certificado + "\">\n"
                + "  <cfdi:Emisor Rfc=\"" + Rfc + "\" Nombre=\"EMPRESA  DE PRUEBA\" RegimenFiscal=\"601\"/>\n"
                + "  <cfdi:Receptor Rfc=\"XAXX010101000\" Nombre=\"PUBLICO EN GENERAL\" DomicilioFiscalReceptor=\"64000\" RegimenFiscalReceptor=\"616\" UsoCFDI=\"S01\"/>\n"
                + "  <cfdi:Conceptos>\n"
                + "    <cfdi:Concepto ClaveProdServ=\"01010101\" Cantidad=\"1\" ClaveUnidad=\"ACT\" Descripcion=\"Servicio de prueba\" ValorUnitario=\"100.00\" Importe=\"100.00\" ObjetoImp=\"01\"/>\n"
                + "  </cfdi:Conceptos>\n"
                + "</cfdi:Comprobante>";
        }

        public void Dispose()
        {
            Servidor.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture gives this class's tests one shared PacFixture, built before the first test
    /// and disposed after the last.
    /// </summary>
    public class TimbradoTests : IClassFixture<PacFixture>
    {
        /// <summary>
        /// Account name and password sent with every Comprobante call.
        /// </summary>
        private const string Cuenta = "CTI-PRUEBA", CuentaPwd = "secreta";
        private readonly PacFixture pac;

        public TimbradoTests(PacFixture pac)
        {
            this.pac = pac;
        }

        [Fact]
        public void Timbra_un_CFDI40_sellado_y_MetaCFDI_lee_su_UUID()
        {
            string xml = pac.Cfdi("1", true, out _);

            // Timbrar sends the sealed bytes and returns the stamp's Id and UUId. ObtenerCFDI then
            // fetches the stamped document by emisor RFC and UUID.
            IdComprobante id = Comprobante.Timbrar(Cuenta, CuentaPwd, Encoding.UTF8.GetBytes(xml));
            string timbrado = Comprobante.ObtenerCFDI(Cuenta, CuentaPwd, PacFixture.Rfc, id.UUId);
            MetaCFDI meta = Comprobante.MetaDatos(timbrado);

            // Id is 32 characters and UUId parses as a GUID. The metadata read from the returned
            // XML must agree with what was sent.
            Assert.Equal(32, id.Id.Length);
            Assert.True(Guid.TryParse(id.UUId, out _));
            Assert.Equal(VersionComprobante.v4_0, meta.Version);
            Assert.Equal(TipoComprobante.Ingreso, meta.Tipo);
            Assert.Equal(id.UUId, meta.UUID);
            Assert.Equal(PacFixture.Rfc, meta.RFC_Emisor);
            Assert.Equal("A", meta.Serie);
        }

        [Fact]
        public void MetaCFDI_lee_un_CFDI32_por_sus_atributos_en_minusculas()
        {
            // A 3.2 document uses lowercase attribute names such as version, tipoDeComprobante and
            // subTotal. MetaCFDI is expected to read them and parse subTotal as the decimal
            // 1500.50.
            MetaCFDI meta = new MetaCFDI("<?xml version=\"1.0\" encoding=\"UTF-8\"?><cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\""
                + " version=\"3.2\" tipoDeComprobante=\"ingreso\" subTotal=\"1500.50\" total=\"1740.58\"><cfdi:Emisor rfc=\"" + PacFixture.Rfc + "\"/></cfdi:Comprobante>");

            Assert.Equal(VersionComprobante.v3_2, meta.Version);
            Assert.Equal(TipoComprobante.Ingreso, meta.Tipo);
            Assert.Equal(PacFixture.Rfc, meta.RFC_Emisor);
            Assert.Equal(1500.50m, meta.CFDI.Subtotal);
        }

        [Fact]
        public void Rechaza_un_documento_con_sello_roto_o_sin_Id()
        {
            // Sealed, then altered: the service refuses it and 008 throws its message (TimbrarXD path).
            string alterado = pac.Cfdi("2", true, out _).Replace("Total=\"100.00\"", "Total=\"1000.00\"");
            // Called with the Id P01. The altered Total no longer matches the cadena the seal was
            // computed over.
            var ex = Assert.ThrowsAny<Exception>(() => Comprobante.TimbrarEx(Cuenta, CuentaPwd, Encoding.UTF8.GetBytes(alterado), "P01"));
            Assert.Contains("Sello del emisor no válido", ex.Message);

            // Without an Id the service is never called.
            Assert.Throws<Exception>(() => Comprobante.Timbrar(Cuenta, CuentaPwd, Encoding.UTF8.GetBytes(alterado), " "));
        }

        [Fact]
        public void Timbra_una_Retenciones_10_sellada_con_SHA1()
        {
            // The cadena takes Version, NumCert, FechaExp, CveRetenc and RFCEmisor in document
            // order. This document is signed with SHA-1 rather than the SHA-256 used for the CFDI.
            string cadena = "||1.0|" + PacFixture.NoCertificado + "|2021-01-15T10:00:00-06:00|14|" + PacFixture.Rfc + "||";
            string sello = Convert.ToBase64String(pac.Llave.SignData(Encoding.UTF8.GetBytes(cadena), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            string xml = "<retenciones:Retenciones xmlns:retenciones=\"http://www.sat.gob.mx/esquemas/retencionpago/1\" Version=\"1.0\" Sello=\"" + sello
                + "\" NumCert=\"" + PacFixture.NoCertificado + "\" Cert=\"" + Convert.ToBase64String(new X509Certificate2(pac.Cer).RawData)
                + "\" FechaExp=\"2021-01-15T10:00:00-06:00\" CveRetenc=\"14\"><retenciones:Emisor RFCEmisor=\"" + PacFixture.Rfc + "\"/></retenciones:Retenciones>";

            IdComprobante id = Comprobante.Timbrar(Cuenta, CuentaPwd, Encoding.UTF8.GetBytes(xml));
            Assert.True(Guid.TryParse(id.UUId, out _));
        }

        [Fact]
        public void Aloja_el_CSD_sella_y_timbra_y_cancela_por_UUID()
        {
            // Hosts the certificate, the encrypted key and its password for the RFC, so that
            // SellarYTimbrar can seal the document built with sellar set to false.
            Comprobante.AlojarCertificado(Cuenta, CuentaPwd, pac.Cer, pac.Key, PacFixture.Pwd, PacFixture.Rfc);

            // folio-4 is the Id passed, together with the certificate number of the hosted CSD.
            IdComprobante id = Comprobante.SellarYTimbrar(Cuenta, CuentaPwd, Encoding.UTF8.GetBytes(pac.Cfdi("4", false, out _)), "folio-4", PacFixture.NoCertificado);
            Assert.Equal(id.UUId, Comprobante.MetaDatos(Comprobante.ObtenerCFDI(Cuenta, CuentaPwd, PacFixture.Rfc, id.UUId)).UUID);

            // Cancelling with the right RFC and certificate number returns Cancelado, the same
            // UUID, and a cancellation time within five minutes of now.
            infoCancelacion c = Comprobante.Cancelar(Cuenta, CuentaPwd, PacFixture.Rfc, id.UUId, PacFixture.NoCertificado);
            Assert.Equal(statusCancelacion.Cancelado, c.Status);
            Assert.Equal(id.UUId, c.UUID);
            Assert.True((DateTime.Now - c.FechaCancelacion.Value).TotalMinutes < 5);

            // The same UUID under another RFC gives Error, while an unknown UUID under the right
            // RFC gives NoEncontrado, so the two cases are kept apart.
            Assert.Equal(statusCancelacion.Error, Comprobante.Cancelar(Cuenta, CuentaPwd, "XAXX010101000", id.UUId, PacFixture.NoCertificado).Status);
            Assert.Equal(statusCancelacion.NoEncontrado, Comprobante.Cancelar(Cuenta, CuentaPwd, PacFixture.Rfc, Guid.NewGuid().ToString().ToUpper(), PacFixture.NoCertificado).Status);
        }
    }
}
