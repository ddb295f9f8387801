// Part of the UVA certificate service stand-in (stubs/UvaServicios): the issuers' CSDs kept in a
// folder, one <name>.cer (X.509 DER), <name>.key (encrypted PKCS#8 DER) and <name>.pwd (the key's
// password as text) each. A CSD is found by its issuer RFC (the subject's x500UniqueIdentifier) and
// its number (the serial number read as ASCII), as ObtenerCertificado asks for it.
using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace UvaServicios
{
    public class Csd
    {
        public byte[] Cer, Key;
        public string Pwd, Numero, Rfc;
    }

    public class Certificados
    {
        private readonly string carpeta;

        /// <summary>Password the service asks of its callers (uva_pwd); null: any.</summary>
        public string ClaveUva;

        public Certificados(string carpeta)
        {
            this.carpeta = carpeta;
        }

        /// <summary>The CSD of the RFC with that number (any number when numero is null), or null.</summary>
        public Csd Busca(string rfc, string numero)
        {
            if (string.IsNullOrWhiteSpace(rfc) || !Directory.Exists(carpeta)) return null;
            foreach (string archivo in Directory.GetFiles(carpeta, "*.cer"))
            {
                byte[] der = File.ReadAllBytes(archivo);
                X509Certificate cert;
                try { cert = new X509CertificateParser().ReadCertificate(der); }
                catch (Exception) { continue; }
                if (cert == null) continue;
                string num = Encoding.ASCII.GetString(cert.SerialNumber.ToByteArrayUnsigned());
                var ids = cert.SubjectDN.GetValueList(X509Name.UniqueIdentifier);
                string rfcCert = ids.Count == 0 ? null : ids[0].ToString().Split('/')[0].Trim();
                if (!string.Equals(rfcCert, rfc.Trim(), StringComparison.OrdinalIgnoreCase)) continue;
                if (numero != null && num != numero.Trim()) continue;
                string baseName = Path.ChangeExtension(archivo, null);
                if (!File.Exists(baseName + ".key") || !File.Exists(baseName + ".pwd")) continue;
                return new Csd
                {
                    Cer = der,
                    Key = File.ReadAllBytes(baseName + ".key"),
                    Pwd = File.ReadAllText(baseName + ".pwd").Trim(),
                    Numero = num,
                    Rfc = rfcCert
                };
            }
            return null;
        }

        /// <summary>
        /// ObtenerCertificado: the CSD, after checking the caller's password and that the key opens
        /// with its password.
        /// </summary>
        public Csd Obtener(string rfc, string numero, string uvaPwd)
        {
            if (ClaveUva != null && uvaPwd != ClaveUva) throw new InvalidOperationException("Acceso no autorizado al servicio de certificados");
            Csd csd = Busca(rfc, numero);
            if (csd == null) throw new InvalidOperationException("No existe el certificado " + numero + " del RFC " + rfc);
            try { PrivateKeyFactory.DecryptKey(csd.Pwd.ToCharArray(), csd.Key); }
            catch (Exception) { throw new InvalidOperationException("La llave privada del certificado " + csd.Numero + " no abre con su contraseña"); }
            return csd;
        }
    }
}
