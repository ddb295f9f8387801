/*
 * Loads a certificate and its private key as raw bytes, validates them with a password, and reads
 * the certificate's subject and issuer names into read-only properties. Password has to be set
 * before either Load overload, because IsValid throws when it is null. After storing the bytes,
 * Load runs IsValid and then ReadCertificade. ReadCertificade parses the subject distinguished
 * name into a dictionary through readCerData. When a key is missing or parsing fails, it falls
 * back to fixed comma positions in the raw name. getPFX(String) writes the PFX bytes beside a
 * chosen path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Data;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.X509.Extension;
namespace talnoza.cfdi.v40
{
    public partial class infoCer
    {
        /// <summary>
        /// Raw certificate bytes, either read whole from a file or taken from the caller's array.
        /// </summary>
        private byte[] cer;
        private byte[] key;
        /// <summary>
        /// Password for the key; while it is null, IsValid throws and Load cannot finish.
        /// </summary>
        private string pwd;

        private string stEmitidoPor;
        private string stEmitidoPorAll;
        private string stEmitidoPara;
        private string stEmitidoParaAll;
        /// <summary>
        /// Starts empty and stays empty unless the RFC text contains "/".
        /// </summary>
        private string st_RFC_repLegal = "";

        private DateTime? dtiniciovigencia;
        private DateTime? dtfinvigencia;
        private string numcertificado;
        private string stCerPath;
        private string stRfc;
        private string FileCer;
        private string FileKey;
        /// <summary>
        /// Subject name pairs from the last successful parse; null before loading or when parsing
        /// threw.
        /// </summary>
        private Dictionary<string, string> _fields;

        public bool EstoyVigente
        {
            get
            {
                try
                {
                    // True while the end of validity is at or after the current local time; an
                    // expired certificate gives false.
                    return (dtfinvigencia ?? DateTime.Now) >= DateTime.Now;
                }
                catch
                {
                    return false;
                }
            }
        }
        public byte[] Certificado
        {
            get { return cer; }
        }
        public byte[] LlavePrivada
        {
            get { return key; }
        }
        public string RutaCertificado
        {
            get { return FileCer; }
        }
        public string RutaCerKey
        {
            get { return FileKey; }
        }
        public string RFC
        {
            get { return stRfc; }
        }
        public string EmitidoPorCompleto
        {
            get { return stEmitidoPorAll; }
        }
        public string EmitidoPor
        {
            get { return stEmitidoPor; }
        }
        public string EmitidoParaCompleto
        {
            get { return stEmitidoParaAll; }
        }
        public string EmitidoPara
        {
            get { return stEmitidoPara; }
        }
        public string Password
        {
            get { return pwd; }
            set { pwd = value; }
        }
        public DateTime? InicioVigencia
        {
            get { return this.dtiniciovigencia; }
        }
        public DateTime? FinVigencia
        {
            get { return this.dtfinvigencia; }
        }
        public string NumeroCertificado
        {
            get { return numcertificado; }
        }
        public void Load(string CerPath, string KeyPath)
        {
            // Both paths are checked before any file is opened.
            if (string.IsNullOrEmpty(CerPath.Trim()))
            {
                throw new CFDI33Exception("Error: No se ha establecido una ruta valida para realizar la carga del certificado.");
            }
            if (string.IsNullOrEmpty(KeyPath.Trim()))
            {
                throw new CFDI33Exception("Error: No se ha establecido una ruta valida para realzar la carga de la llave privada.");
            }

            // stCerPath later supplies the output file name in getPFX(String); the byte-array
            // overload does not set it.
            stCerPath = CerPath;
            FileCer = CerPath;
            FileKey = KeyPath;
            // FileShare.ReadWrite lets the file open even while another process has it open for
            // writing.
            FileStream CerFile = File.Open(CerPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // The buffer is sized to the file's length.
            cer = new byte[CerFile.Length];
            CerFile.Read(cer, 0, cer.Length);
            CerFile.Close();
            CerFile.Dispose();
            FileStream KeyFile = File.Open(KeyPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            key = new byte[KeyFile.Length];
            KeyFile.Read(key, 0, key.Length);
            KeyFile.Close();
            KeyFile.Dispose();

            // Validation runs before parsing, so a missing password or a throwing getPFX stops
            // Load before any certificate property changes. By then cer and key already hold the
            // new bytes.
            IsValid();
            ReadCertificade();
        }
        public void Load(byte[] LoadedCer, byte[] LoadedKey)
        {
            // The caller's arrays are kept by reference, not copied, and the path fields keep
            // their previous values.
            cer = LoadedCer;
            key = LoadedKey;
            IsValid();
            ReadCertificade();
        }
        public bool IsValid()
        {
            if (cer == null || cer.Length == 0)
            {
                throw new CFDI33Exception("No se ha realizado la carga del certificado a validar.");
            }
            if (key == null || key.Length == 0)
            {
                throw new CFDI33Exception("No se ha realizado la carga de la llave privada del certificado.");
            }
            if (pwd == null)
            {
                throw new CFDI33Exception("No se ha especificado ninguna contraseña para la llave privada del certifiado.");
            }
            // Its result is discarded; only an exception from it makes validation fail.
            getPFX();
            return true;
        }
        public void getPFX(String SavePath)
        {
            byte[] data = this.getPFX();
            // Only the directory of SavePath is used; the file name comes from the loaded
            // certificate path. For example, SavePath out\x.bin with certificate certs\abc.cer
            // writes out\abc.pfx.
            string cerDir = Path.GetDirectoryName(SavePath);
            string cerName = Path.GetFileNameWithoutExtension(stCerPath);
            File.WriteAllBytes(cerDir + "\\" + cerName + ".pfx", data);
        }
        public string RfcRepLegal
        {
            get { return st_RFC_repLegal; }
        }
        private Dictionary<string, string> readCerData(string data)
        {
            // State 0 collects a key and state 1 collects its value; instr tracks whether the
            // scanner is inside double quotes.
            int state = 0;
            bool instr = false;
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            string key = "";
            string val = "";
            foreach (char c in data)
            {
                switch (state)
                {
                    case 0:
                        // Spaces and tabs are dropped from keys, which also removes the space
                        // after each separating comma.
                        if (c == '\t' || c == ' ') { continue; }
                        if (c == '=') { state = 1; continue; }
                        key = key + c.ToString();
                        break;
                    case 1:
                        {
                            // Quote characters toggle quoted mode and are not copied into the
                            // value.
                            if (c == '\"' && !instr)
                            {
                                instr = true;
                                break;
                            }
                            if (c == '\"' && instr)
                            {
                                instr = false;
                                break;
                            }
                            // Inside quotes every character, commas included, goes into the value;
                            // O="B, C" yields O = B, C.
                            if (instr)
                            {
                                val += c.ToString();
                                break;
                            }
                            // An unquoted comma ends the pair. A repeated key makes Add throw, and
                            // ReadCertificade catches that.
                            if (c == ',')
                            {
                                state = 0;
                                pairs.Add(key, val);
                                key = "";
                                val = "";
                                break;
                            }
                            val += c.ToString();
                            break;
                        }
                }
            }
            // The last pair has no trailing comma, so it is added after the loop; "CN=A1, O=B2"
            // gives {CN: A1, O: B2}.
            if (!String.IsNullOrWhiteSpace(key))
            {
                pairs.Add(key, val);
            }
            return pairs;
        }

        public Dictionary<string, string> TodosLosCampos
        {
            get { return _fields; }
        }
        public bool EsFIEL
        {
            get {
                // False before a successful parse; otherwise true exactly when the subject has no
                // OU entry.
                if (_fields == null) { return false; }
                if (_fields.ContainsKey("OU")) { return false; }
                return true;
            }
        }
        private void ReadCertificade()
        {
            // The certificate bytes are parsed here, so malformed bytes throw out of Load.
            var certi = new X509Certificate2(cer);
            this.dtiniciovigencia = certi.NotBefore;
            this.dtfinvigencia = certi.NotAfter;
            stEmitidoParaAll = certi.SubjectName.Name;

            Dictionary<string, string> data = null;
            // Cleared first so that a failed parse does not leave fields from a previously loaded
            // certificate.
            _fields = null;

            try
            {
                // A parse exception, such as one from a duplicate key, is swallowed and leaves
                // data null, which selects the positional fallbacks below.
                data = readCerData(stEmitidoParaAll);
            }
            catch (Exception)
            {
            }
            try
            {
                if (data != null)
                {
                    _fields = data;
                    // The name is chosen in priority order: OID.2.5.4.41, then O, then CN, then
                    // the value of the fifth comma-separated segment.
                    if (data.ContainsKey("OID.2.5.4.41"))
                    {
                        stEmitidoPara = data["OID.2.5.4.41"];
                    }
                    else if (data.ContainsKey("O"))
                    {
                        stEmitidoPara = data["O"];
                    }
                    else if (data.ContainsKey("CN"))
                    {//CN
                        stEmitidoPara = data["CN"];
                    }
                    else
                    {
                        stEmitidoPara = stEmitidoParaAll.Split(',')[4].Split('=')[1];
                    }
                }
                else
                {
                    stEmitidoPara = stEmitidoParaAll.Split(',')[4].Split('=')[1];
                }
            }catch
            { 
                // Any failure, such as fewer than five segments or a segment without "=", falls
                // back to the whole subject string.
                stEmitidoPara = stEmitidoParaAll;
            }

            try
            {
                if (data != null)
                {
                    // The RFC comes from the OID.2.5.4.45 entry when present, else from the third
                    // comma-separated segment.
                    if (data.ContainsKey("OID.2.5.4.45"))
                    {
                        stRfc = data["OID.2.5.4.45"];
                    }
                    else
                    {
                        stRfc = stEmitidoParaAll.Split(',')[2].Split('=')[1];
                    }
                }
                else
                {
                    stRfc = stEmitidoParaAll.Split(',')[2].Split('=')[1];
                }

                // Reset so that a reload without "/" does not keep an old value.
                st_RFC_repLegal = "";
                // A "/" after the first character splits the text: "X1 / Y2" gives RFC X1 and
                // RfcRepLegal Y2.
                if (stRfc.IndexOf('/') > 0)
                {
                    string cad = stRfc;
                    stRfc = cad.Split('/')[0].Trim();
                    st_RFC_repLegal = cad.Split('/')[1].Trim();
                }
            }
            catch
            {
                // Any failure leaves an empty RFC.
                stRfc = "";
            }
            stEmitidoPorAll = certi.IssuerName.Name;
            try
            {
                // The issuer short name is the value of the tenth comma-separated segment, or the
                // full issuer string if that lookup fails.
                stEmitidoPor = stEmitidoPorAll.Split(',')[9].Split('=')[1];
            }
            catch
            {
                stEmitidoPor = stEmitidoPorAll;
            }
            // GetSerialNumber returns the serial bytes least significant first. Reversing puts
            // them in certificate order, and they are then decoded as text with the system's
            // default encoding.
            numcertificado = System.Text.Encoding.Default.GetString(certi.GetSerialNumber().Reverse().ToArray());
        }
    }
}
