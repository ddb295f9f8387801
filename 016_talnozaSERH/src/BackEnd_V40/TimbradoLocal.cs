/*
 * Returns the signing certificate for a given number, keeping a local copy in the configured
 * certificate folder. If the .cer, .key and .pwd files for that number are all there, they are
 * loaded directly. Otherwise the certificate is fetched from the UVAWS service and written there
 * first. The password file holds the password encrypted with Windows data protection for the
 * current user, so only that same user can decrypt it later. The folder getter creates the
 * directory whenever it is read.
 */
using System;
using System.Web;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using talnoza.cfdi.v40;
using talnoza.SE.RH.BackEnd_V40.UVAWS;

namespace talnoza.SE.RH.BackEnd_V40
{
    public class TimbradoLocal
    {
        public static string Lic_NIC = "LICENSE_NIC_PLACEHOLDER";
        public static string Lic_Key = "LICENSE_KEY_PLACEHOLDER";
        public static string UVA_pwd = "UVA_PASSWORD_PLACEHOLDER";
        public static string RutaXSLTCadenaOriginal
        {
            get
            {
                return Path.Combine(talnoza.Machine.Paths.Machine, "winShell", "v10", "cadenaoriginal.xslt");
            }
        }
        public static string UbicacionCertificados
        {
            get
            {
                // Creating the folder here means any caller that builds a file path from this
                // property can write to it.
                if (!Directory.Exists(Admin.DB.Config.var_se_cert_path))
                    Directory.CreateDirectory(Admin.DB.Config.var_se_cert_path);
                return Admin.DB.Config.var_se_cert_path;
            }
        }
        public static void SubirCFDI(string file)
        {
        }
        public static infoCer ObtenerCertificado(string rfc, string num)
        {
            string cer = Path.Combine(UbicacionCertificados, num + ".cer");
            string key = Path.Combine(UbicacionCertificados, num + ".key");
            string pwd = Path.Combine(UbicacionCertificados, num + ".pwd");
            infoCer certif = new infoCer();
            // The cache counts only when all three files exist. If any one is missing, the service
            // is called and all three files are overwritten.
            if (File.Exists(cer) && File.Exists(key) && File.Exists(pwd))
            {
                // No extra entropy is passed, so decryption depends only on the current user's
                // profile.
                certif.Password = Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(pwd), null, DataProtectionScope.CurrentUser));
                certif.Load(cer, key);
            }
            else
            {
                UVAWS.uva cl_uva = new UVAWS.uva();
                UVAWS.Certificado certUVA = cl_uva.ObtenerCertificado(rfc, num, UVA_pwd);
                if (!Directory.Exists(UbicacionCertificados))
                    Directory.CreateDirectory(UbicacionCertificados);
                // Stores the fetched certificate so the next call for the same num loads it from
                // disk; the password only as protected for this user, never in plain text.
                File.WriteAllBytes(cer, certUVA.cer); File.WriteAllBytes(key, certUVA.key); File.WriteAllBytes(pwd, ProtectedData.Protect(Encoding.UTF8.GetBytes(certUVA.pwd), null, DataProtectionScope.CurrentUser));
                // The plain password from the response is used directly, so this first load does
                // not decrypt the file just written.
                certif.Password = certUVA.pwd;
                certif.Load(cer, key);
            }
            return certif;
        }
    }
}
