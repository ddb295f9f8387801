global using CFDI33Exception = talnoza.cfdi.v33.CFDI33Exception;

using System;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace talnoza.cfdi.v40
{
    /// <summary>
    /// Other half of infoCer: joins the certificate (DER) and the private key (PKCS#8 encrypted
    /// DER, as the SAT issues it) into one PKCS#12 protected with the same password. Its errors are
    /// the 3.3 library's CFDI33Exception, as in the rest of infoCer.
    /// </summary>
    public partial class infoCer
    {
        public byte[] getPFX()
        {
            AsymmetricKeyParameter llave;
            try
            {
                llave = PrivateKeyFactory.DecryptKey(pwd.ToCharArray(), key);
            }
            catch (Exception ex)
            {
                throw new CFDI33Exception("La contraseña de la llave privada no es válida o la llave está dañada.", ex);
            }

            Org.BouncyCastle.X509.X509Certificate certificado = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cer);
            if (certificado == null)
                throw new CFDI33Exception("El certificado no es válido.");

            Pkcs12Store almacen = new Pkcs12StoreBuilder().Build();
            almacen.SetKeyEntry("csd", new AsymmetricKeyEntry(llave), new[] { new X509CertificateEntry(certificado) });

            using (MemoryStream ms = new MemoryStream())
            {
                almacen.Save(ms, pwd.ToCharArray(), new SecureRandom());
                return Pkcs12Utilities.ConvertToDefiniteLength(ms.ToArray(), pwd.ToCharArray());
            }
        }
    }
}
