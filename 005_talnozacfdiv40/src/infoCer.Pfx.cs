global using CFDI33Exception = talnoza.cfdi.v33.CFDI33Exception;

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
            return talnoza.cfdi.v33.infoCer.Pfx(cer, key, pwd);
        }
    }
}
