using System;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Other half of infoCer: joins the certificate (DER) and the private key (PKCS#8 encrypted
    /// DER, as the SAT issues it) into one PKCS#12 protected with the same password.
    /// </summary>
    public partial class infoCer
    {
        public byte[] getPFX()
        {
            return Pfx(cer, key, pwd);
        }

        /// <summary>The PKCS#12 of getPFX, for the 3.3 and the 4.0 infoCer (005).</summary>
        internal static byte[] Pfx(byte[] cer, byte[] key, string pwd)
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

            X509Certificate certificado = new X509CertificateParser().ReadCertificate(cer);
            if (certificado == null)
                throw new CFDI33Exception("El certificado no es válido.");

            Pkcs12Store almacen = new Pkcs12StoreBuilder().Build();
            string alias = "csd";
            almacen.SetKeyEntry(alias, new AsymmetricKeyEntry(llave), new[] { new X509CertificateEntry(certificado) });

            using (MemoryStream ms = new MemoryStream())
            {
                almacen.Save(ms, pwd.ToCharArray(), new SecureRandom());
                return Pkcs12Utilities.ConvertToDefiniteLength(ms.ToArray(), pwd.ToCharArray());
            }
        }
    }
}
