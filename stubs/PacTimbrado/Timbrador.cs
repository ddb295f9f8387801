// Part of the PAC stand-in (stubs/PacTimbrado): what the stamping service does. It checks the seal
// (Sello: RSA-SHA256 over the cadena original, RSA-SHA1 in Retenciones 1.0, against the Certificado
// the document carries and its NoCertificado/RFC), adds a TimbreFiscalDigital 1.1 with a new UUID,
// date and its own SelloSAT, keeps the stamped documents (in memory) for ConsultarCFDI, hosts CSDs
// for SellarYTimbrar and cancels by UUID. Works for CFDI 3.3/4.0 and Retenciones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace PacTimbrado
{
    /// <summary>Answer of every operation, the shape of the client's ActionResult.</summary>
    public class Resultado
    {
        public bool Success;
        public string Message;
        public string Data;
    }

    public class Timbrador
    {
        private const string NS_XSI = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>How a kind of document names its seal, certificate, issuer and complement.</summary>
        private class Formato
        {
            public string Tipo, AtrNumero, AtrCertificado, XPathRfcEmisor;
        }
        private static readonly Formato FormatoCFDI = new Formato { Tipo = "CFDI", AtrNumero = "NoCertificado", AtrCertificado = "Certificado", XPathRfcEmisor = "*[local-name()='Emisor']/@Rfc" };
        private static readonly Formato FormatoCR = new Formato { Tipo = "CR", AtrNumero = "NumCert", AtrCertificado = "Cert", XPathRfcEmisor = "*[local-name()='Emisor']/@RFCEmisor | *[local-name()='Emisor']/@RfcE" };

        private class Documento
        {
            public string Uuid, Cuenta, Tipo, Rfc, Id, Codigo, Xml, Sello;
            public bool Cancelado;
            public DateTime FechaCancelacion;
        }

        private class Csd
        {
            public byte[] Der;
            public AsymmetricKeyParameter Llave;
            public string Numero, Rfc;
        }

        /// <summary>A refusal: its message goes back to the client with Success = false.</summary>
        private class Rechazo : Exception
        {
            public Rechazo(string m) : base(m) { }
        }

        /// <summary>
        /// Fixed provider RFC written into every TimbreFiscalDigital unless Program sets another
        /// with --rfc-pac, whereas a real PAC writes the RFC the SAT authorized it under.
        /// </summary>
        public string RfcProvCertif = "AAA010101AAA";

        private readonly CadenaOriginal cadenas;
        private readonly AsymmetricCipherKeyPair llavePac;
        private readonly string noCertificadoSat;
        private readonly object candado = new object();
        /// <summary>
        /// Stamped documents live only in this process, so ConsultarCFDI and CancelarStd know
        /// nothing stamped before a restart, while a real PAC keeps what it stamped.
        /// </summary>
        private readonly Dictionary<string, Documento> documentos = new Dictionary<string, Documento>();
        private readonly Dictionary<string, string> uuidPorSello = new Dictionary<string, string>();
        private readonly Dictionary<string, Csd> certificados = new Dictionary<string, Csd>();

        public Timbrador(CadenaOriginal cadenas)
        {
            this.cadenas = cadenas ?? new CadenaOriginal(null);
            // The stand-in's own key signs the SelloSAT of each stamp; its number comes from the key.
            var gen = new RsaKeyPairGenerator();
            // A new RSA key is made on each start, so the SelloSAT is not made with a certificate
            // the SAT issued and cannot be checked against any published SAT certificate, and
            // NoCertificadoSAT, derived from the key's modulus, changes with each run.
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            llavePac = gen.GenerateKeyPair();
            byte[] h = DigestUtilities.CalculateDigest("SHA-1", ((RsaKeyParameters)llavePac.Public).Modulus.ToByteArrayUnsigned());
            noCertificadoSat = new BigInteger(1, h).Mod(BigInteger.Ten.Pow(20)).ToString().PadLeft(20, '0');
        }

        private static Resultado Atender(Func<string> operacion)
        {
            try
            {
                return new Resultado { Success = true, Message = "", Data = operacion() };
            }
            catch (Rechazo r)
            {
                return new Resultado { Success = false, Message = r.Message };
            }
        }

        private static void ValidaCuenta(string cuenta)
        {
            // Only a blank account is refused, and the password is never read in this class, while
            // a real PAC authenticates the account before any operation.
            if (string.IsNullOrWhiteSpace(cuenta)) throw new Rechazo("Cuenta de timbrado no indicada");
        }

        public Resultado Timbrar(string cuenta, string pwd, byte[] xml, string id, string codigo)
        {
            return Atender(() =>
            {
                ValidaCuenta(cuenta);
                XmlDocument doc = Carga(xml, out Formato f);
                return Timbra(doc, f, cuenta, id, codigo);
            });
        }

        public Resultado SellarYTimbrar(string cuenta, string pwd, string idDoc, byte[] xml, string numCertificado)
        {
            return Atender(() =>
            {
                ValidaCuenta(cuenta);
                XmlDocument doc = Carga(xml, out Formato f);
                Csd csd;
                lock (candado)
                {
                    if (!certificados.TryGetValue(cuenta + "|" + numCertificado, out csd))
                        throw new Rechazo("El certificado " + numCertificado + " no está alojado en la cuenta " + cuenta);
                }
                if (!string.Equals(RfcEmisor(doc, f), csd.Rfc, StringComparison.OrdinalIgnoreCase))
                    throw new Rechazo("El certificado " + csd.Numero + " no pertenece al emisor del documento");
                XmlElement raiz = doc.DocumentElement;
                raiz.SetAttribute(f.AtrNumero, csd.Numero);
                raiz.SetAttribute(f.AtrCertificado, Convert.ToBase64String(csd.Der));
                raiz.SetAttribute("Sello", Firma(cadenas.Generar(doc), csd.Llave, Algoritmo(doc)));
                return Timbra(doc, f, cuenta, idDoc, "");
            });
        }

        public Resultado AlojarCertificado(string cuenta, string pwd, byte[] cer, byte[] key, string pwdLlave, string rfc)
        {
            return Atender(() =>
            {
                ValidaCuenta(cuenta);
                X509Certificate cert = LeeCertificado(cer);
                AsymmetricKeyParameter llave;
                try
                {
                    llave = PrivateKeyFactory.DecryptKey((pwdLlave ?? "").ToCharArray(), key);
                }
                catch (Exception)
                {
                    throw new Rechazo("La contraseña de la llave privada es incorrecta o la llave no es válida");
                }
                if (!(llave is RsaKeyParameters priv) || !priv.Modulus.Equals(((RsaKeyParameters)cert.GetPublicKey()).Modulus))
                    throw new Rechazo("La llave privada no corresponde al certificado");
                string rfcCert = RfcDe(cert);
                if (!string.IsNullOrEmpty(rfc) && !string.Equals(rfc, rfcCert, StringComparison.OrdinalIgnoreCase))
                    throw new Rechazo("El certificado no pertenece al RFC " + rfc);
                var csd = new Csd { Der = cer, Llave = llave, Numero = NumeroDe(cert), Rfc = rfcCert };
                lock (candado) certificados[cuenta + "|" + csd.Numero] = csd;
                return csd.Numero;
            });
        }

        public Resultado ConsultarCFDI(string tipo, string cuenta, string pwd, string uuid, string rfcEmisor)
        {
            return Atender(() =>
            {
                ValidaCuenta(cuenta);
                Documento d = Busca(cuenta, uuid);
                if (d == null || d.Tipo != tipo || !string.Equals(d.Rfc, rfcEmisor, StringComparison.OrdinalIgnoreCase))
                    throw new Rechazo("No se encontró el documento " + uuid + " del emisor " + rfcEmisor);
                return d.Xml;
            });
        }

        /// <summary>Data: uuid|code|date|info; code 0 cancelled, 98 error, 205 UUID not found.</summary>
        public Resultado CancelarStd(string cuenta, string pwd, string uuid, string rfc, string numCertificado)
        {
            return Atender(() =>
            {
                ValidaCuenta(cuenta);
                string ahora = Fecha(DateTime.Now);
                lock (candado)
                {
                    Documento d = Busca(cuenta, uuid);
                    if (d == null) return uuid + "|205|" + ahora + "|No existe el comprobante";
                    if (!string.Equals(d.Rfc, rfc, StringComparison.OrdinalIgnoreCase))
                        return uuid + "|98|" + ahora + "|El RFC " + rfc + " no es el emisor del comprobante";
                    if (!certificados.TryGetValue(cuenta + "|" + numCertificado, out Csd csd) || !string.Equals(csd.Rfc, rfc, StringComparison.OrdinalIgnoreCase))
                        return uuid + "|98|" + ahora + "|El certificado " + numCertificado + " del RFC " + rfc + " no está alojado";
                    if (d.Cancelado) return d.Uuid + "|0|" + Fecha(d.FechaCancelacion) + "|Previamente cancelado";
                    // The cancellation takes effect here at once and no request reaches the SAT,
                    // whose own process decides a real cancellation.
                    d.Cancelado = true;
                    d.FechaCancelacion = DateTime.Now;
                    return d.Uuid + "|0|" + Fecha(d.FechaCancelacion) + "|Cancelado";
                }
            });
        }

        private Documento Busca(string cuenta, string uuid)
        {
            lock (candado)
            {
                if (uuid != null && documentos.TryGetValue(uuid.Trim().ToUpperInvariant(), out Documento d) && d.Cuenta == cuenta) return d;
                return null;
            }
        }

        private static XmlDocument Carga(byte[] xml, out Formato f)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            try
            {
                doc.Load(new MemoryStream(xml ?? new byte[0]));
            }
            catch (XmlException ex)
            {
                throw new Rechazo("El documento no es XML válido: " + ex.Message);
            }
            XmlElement raiz = doc.DocumentElement;
            if (raiz.LocalName == "Comprobante" && (raiz.NamespaceURI == CadenaOriginal.NS_CFDI40 || raiz.NamespaceURI == CadenaOriginal.NS_CFDI33))
                f = FormatoCFDI;
            else if (raiz.LocalName == "Retenciones" && raiz.NamespaceURI.StartsWith("http://www.sat.gob.mx/esquemas/retencionpago/"))
                f = FormatoCR;
            else
                throw new Rechazo("El documento no es un CFDI 3.3/4.0 ni de Retenciones");
            return doc;
        }

        private static string RfcEmisor(XmlDocument doc, Formato f)
        {
            XmlNode n = doc.DocumentElement.SelectSingleNode(f.XPathRfcEmisor);
            return n == null ? "" : n.Value;
        }

        private string Timbra(XmlDocument doc, Formato f, string cuenta, string id, string codigo)
        {
            XmlElement raiz = doc.DocumentElement;
            string sello = raiz.GetAttribute("Sello");
            string cadena = cadenas.Generar(doc);
            string rfc = RfcEmisor(doc, f);
            VerificaSello(cadena, sello, raiz.GetAttribute(f.AtrCertificado), raiz.GetAttribute(f.AtrNumero), rfc, Algoritmo(doc));
            lock (candado)
            {
                // The same sealed document sent again gets the stamp it already has.
                if (uuidPorSello.TryGetValue(sello, out string previo)) return previo;
            }
            if (doc.GetElementsByTagName("TimbreFiscalDigital", CadenaOriginal.NS_TFD).Count > 0)
                throw new Rechazo("El documento ya tiene un TimbreFiscalDigital");

            string uuid = Guid.NewGuid().ToString().ToUpperInvariant();
            string fecha = Fecha(DateTime.Now);
            string cadenaTfd = "||1.1|" + uuid + "|" + fecha + "|" + RfcProvCertif + "|" + sello + "|" + noCertificadoSat + "||";
            XmlElement tfd = doc.CreateElement("tfd", "TimbreFiscalDigital", CadenaOriginal.NS_TFD);
            tfd.SetAttribute("xmlns:tfd", CadenaOriginal.NS_TFD);
            tfd.SetAttribute("xmlns:xsi", NS_XSI);
            XmlAttribute sl = doc.CreateAttribute("xsi", "schemaLocation", NS_XSI);
            sl.Value = CadenaOriginal.NS_TFD + " http://www.sat.gob.mx/sitio_internet/cfd/TimbreFiscalDigital/TimbreFiscalDigitalv11.xsd";
            tfd.Attributes.Append(sl);
            tfd.SetAttribute("Version", "1.1");
            tfd.SetAttribute("UUID", uuid);
            tfd.SetAttribute("FechaTimbrado", fecha);
            tfd.SetAttribute("RfcProvCertif", RfcProvCertif);
            tfd.SetAttribute("SelloCFD", sello);
            tfd.SetAttribute("NoCertificadoSAT", noCertificadoSat);
            tfd.SetAttribute("SelloSAT", Firma(cadenaTfd, llavePac.Private));
            Complemento(doc).AppendChild(tfd);

            if (!(doc.FirstChild is XmlDeclaration)) doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "UTF-8", null), doc.FirstChild);
            var ms = new MemoryStream();
            using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) })) doc.Save(w);
            var d = new Documento { Uuid = uuid, Cuenta = cuenta, Tipo = f.Tipo, Rfc = rfc, Id = id, Codigo = codigo, Sello = sello, Xml = Encoding.UTF8.GetString(ms.ToArray()) };
            lock (candado)
            {
                if (uuidPorSello.TryGetValue(sello, out string previo)) return previo;
                documentos[uuid] = d;
                uuidPorSello[sello] = uuid;
            }
            return uuid;
        }

        /// <summary>The document's Complemento (made before its Addenda, or at the end, if missing).</summary>
        private static XmlElement Complemento(XmlDocument doc)
        {
            XmlElement raiz = doc.DocumentElement;
            foreach (XmlNode n in raiz.ChildNodes)
                if (n is XmlElement e && e.LocalName == "Complemento" && e.NamespaceURI == raiz.NamespaceURI) return e;
            XmlElement c = doc.CreateElement(raiz.Prefix, "Complemento", raiz.NamespaceURI);
            XmlNode addenda = raiz.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n is XmlElement && n.LocalName == "Addenda" && n.NamespaceURI == raiz.NamespaceURI);
            if (addenda != null) raiz.InsertBefore(c, addenda); else raiz.AppendChild(c);
            return c;
        }

        /// <summary>The algorithm of the issuer's seal: RSA-SHA1 in Retenciones 1.0, RSA-SHA256 in the other versions.</summary>
        private static string Algoritmo(XmlDocument doc) => doc.DocumentElement.LocalName == "Retenciones" && doc.DocumentElement.GetAttribute("Version") == "1.0" ? "SHA1withRSA" : "SHA256withRSA";

        /// <summary>
        /// Checks only the seal, the certificate number and the certificate's RFC. Unlike the SAT
        /// rules a real PAC applies, it does not check the schema and catalogs, the certificate's
        /// validity dates, issuer and revocation, or the time since the document's Fecha.
        /// </summary>
        private static void VerificaSello(string cadena, string sello, string certificado, string noCertificado, string rfcEmisor, string algoritmo)
        {
            if (string.IsNullOrEmpty(sello)) throw new Rechazo("Sello del emisor no válido: el documento no está sellado");
            X509Certificate cert;
            try
            {
                cert = LeeCertificado(Convert.FromBase64String(certificado));
            }
            catch (FormatException)
            {
                throw new Rechazo("El certificado del emisor no es válido");
            }
            if (NumeroDe(cert) != noCertificado)
                throw new Rechazo("El número de certificado " + noCertificado + " no corresponde al certificado del documento");
            string rfcCert = RfcDe(cert);
            if (rfcCert != null && !string.Equals(rfcCert, rfcEmisor, StringComparison.OrdinalIgnoreCase))
                throw new Rechazo("El certificado no pertenece al emisor " + rfcEmisor);
            bool valido;
            try
            {
                ISigner s = SignerUtilities.GetSigner(algoritmo);
                s.Init(false, cert.GetPublicKey());
                byte[] datos = Encoding.UTF8.GetBytes(cadena);
                s.BlockUpdate(datos, 0, datos.Length);
                valido = s.VerifySignature(Convert.FromBase64String(sello));
            }
            catch (FormatException)
            {
                valido = false;
            }
            if (!valido) throw new Rechazo("Sello del emisor no válido: no corresponde a la cadena original del documento");
        }

        private static X509Certificate LeeCertificado(byte[] der)
        {
            X509Certificate cert = null;
            try
            {
                cert = new X509CertificateParser().ReadCertificate(der);
            }
            catch (Exception)
            {
            }
            if (cert == null || !(cert.GetPublicKey() is RsaKeyParameters)) throw new Rechazo("El certificado del emisor no es válido");
            return cert;
        }

        /// <summary>The SAT certificate number: the serial number's bytes read as ASCII digits.</summary>
        private static string NumeroDe(X509Certificate cert) => Encoding.ASCII.GetString(cert.SerialNumber.ToByteArrayUnsigned());

        /// <summary>The RFC of the subject's x500UniqueIdentifier ("RFC / RFC del representante"), or null.</summary>
        private static string RfcDe(X509Certificate cert)
        {
            var valores = cert.SubjectDN.GetValueList(X509Name.UniqueIdentifier);
            if (valores.Count == 0) return null;
            return valores[0].ToString().Split('/')[0].Trim();
        }

        private static string Firma(string cadena, AsymmetricKeyParameter llave, string algoritmo = "SHA256withRSA")
        {
            ISigner s = SignerUtilities.GetSigner(algoritmo);
            s.Init(true, llave);
            byte[] datos = Encoding.UTF8.GetBytes(cadena);
            s.BlockUpdate(datos, 0, datos.Length);
            return Convert.ToBase64String(s.GenerateSignature());
        }

        private static string Fecha(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }
}
