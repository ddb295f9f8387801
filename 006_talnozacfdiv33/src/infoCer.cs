using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Clase para mantener los datos de un certificado del emisor
    /// <para/>
    /// Para que esta clase funcione correctamente es necesario agregar la referencia a la librería <b>BouncyCastle.Crypto.dll</b>
    /// http://www.bouncycastle.org/csharp/index.html
    /// </summary>
    public partial class infoCer
    {
        /// <summary>
        /// Filled by ReadCertificade only when the subject tax ID contains a '/'; otherwise it
        /// stays empty.
        /// </summary>
        private string st_RFC_repLegal = "";
        /// <summary>
        /// RFC del representante legal
        /// </summary>
        public string RfcRepLegal { get { return st_RFC_repLegal; } }

        byte[] cer;
        byte[] key;
        string pwd;
        string stEmitidoPor;
        string stEmitidoPorAll;
        string stEmitidoPara;
        string stEmitidoParaAll;
        DateTime? dtiniciovigencia;
        DateTime? dtfinvigencia;
        string numcertificado;
        string stCerPath;
        string stRfc;
        string FileCer;

        private Dictionary<string, string> _fields;
        
        /// <summary>
        /// Indica si el certificado aun no ha expirado
        /// </summary>
        public bool EstoyVigente { get { try { return (this.dtfinvigencia ?? DateTime.Now) >= DateTime.Now; } catch { return false; } } }
        /// <summary>
        /// Obtiene el archivo del certificado codificado en Binario
        /// </summary>
        public byte[] Certificado { get { return cer; } }
        /// <summary>
        /// Obtiene la llave privada codificada en Binario
        /// </summary>
        public byte[] LlavePrivada { get { return key; } }
        /// <summary>
        /// Obtiene la ruta del archivo del certificado.
        /// </summary>
        public string RutaCertificado { get { return FileCer; } }
        /// <summary>
        /// Obtiene la clave del RFC de la persona o empresa dueña del certificado.
        /// </summary>
        public string RFC { get { return stRfc; } }
        /// <summary>
        /// Obtiene los detalles de la entidad que emitió el certificado.
        /// </summary>
        public string EmitidoPorCompleto { get { return stEmitidoPorAll; } }
        /// <summary>
        /// Obtiene el nombre de la entidad que emitió el certificado.
        /// </summary>
        public string EmitidoPor { get { return stEmitidoPor; } }
        /// <summary>
        /// Obtiene los detalles de la entidad a la que se emitió el certificado.
        /// </summary>
        public string EmitidoParaCompleto { get { return stEmitidoParaAll; } }
        /// <summary>
        /// Obtiene el nombre de la entidad a la que se emitió el certificado.
        /// </summary>
        public string EmitidoPara { get { return stEmitidoPara; } }
        /// <summary>
        /// Obtiene o establece la contraseña de la llave privada del certificado.
        /// </summary>
        public string Password { get { return pwd; } set { pwd = value; } }
        /// <summary>
        /// Indica la fecha de inicio de vigencia del certificado.
        /// </summary>
        public DateTime? InicioVigencia { get { return dtiniciovigencia; } }
        /// <summary>
        /// Indica la fecha en la que se vence el certificado.
        /// </summary>
        public DateTime? FinVigencia { get { return dtfinvigencia; } }
        /// <summary>
        /// Obtiene el número de serie del certificado.
        /// </summary>
        public string NumeroCertificado { get { return numcertificado; } }
        /// <summary>
        /// Devuelve todos los campos de valores contenidos en la cadena de detalles del certificado.
        /// </summary>
        public Dictionary<string, string> TodosLosCampos { get { return _fields; } }
        /// <summary>
        /// Indica si el certificado cargado corresponde a una FIEL. Este valor se determina analizando que no cuenta con el campo OU (Orgnaización) en la cadena de caracteres de emisión del certificado.
        /// </summary>
        public bool EsFIEL
        {
            get
            {
                // Before a certificate is read, or if parsing the subject failed, this is false.
                if (_fields == null) return false;
                
                if (_fields.ContainsKey("OU")) return false;

                return true;
            }
        }


        #region Métodos de carga del certificado ...

        /// <summary>
        /// Método para la carga del certificado y la llave privada en la instancia de esta clase.
        /// </summary>
        /// <param name="CerPath">Ruta del certificado publico</param>
        /// <param name="KeyPath">Ruta del certificado privado que contiene la llave pirvada en formato RSA</param>
        public void Load(string CerPath, string KeyPath)
        {
            if (String.IsNullOrEmpty(CerPath.Trim()))
                throw new CFDI33Exception("Error: No se ha establecido una ruta valida para realizar la carga del certificado.");
            if (String.IsNullOrEmpty(KeyPath.Trim()))
                throw new CFDI33Exception("Error: No se ha establecido una ruta valida para realzar la carga de la llave privada.");

            stCerPath = CerPath;
            FileCer = CerPath;

            FileStream fi = File.Open(CerPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            cer = new byte[fi.Length];
            fi.Read(cer, 0, cer.Length);
            fi.Close();
            fi.Dispose();

            FileStream fk = File.Open(KeyPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            key = new byte[fk.Length];
            fk.Read(key, 0, key.Length);
            fk.Close();
            fk.Dispose();

            // The password must be assigned before Load, because IsValid throws when it is null.
            IsValid();
            ReadCertificade();
        }

        /// <summary>
        /// Método para la carga del certificado y la llave privada en la instancia de esta clase.
        /// </summary>
        /// <param name="LoadedCer">Certificado publico</param>
        /// <param name="LoadedKey">Certificado privado que contiene la llave pirvada en formato RSA</param>
        public void Load(byte[] LoadedCer, byte[] LoadedKey)
        {
            cer = LoadedCer;
            key = LoadedKey;

            IsValid();
            ReadCertificade();
        }

        #endregion

        /// <summary>
        /// Valida el certificado actual, desencriptando la llave privada.
        /// </summary>
        public bool IsValid()
        {
            if ((cer == null) || (cer.Length == 0)) throw new CFDI33Exception("No se ha realizado la carga del certificado a validar.");
            if ((key == null) || (key.Length == 0)) throw new CFDI33Exception("No se ha realizado la carga de la llave privada del certificado.");
            if (pwd == null) throw new CFDI33Exception("No se ha especificado ninguna contraseña para la llave privada del certifiado.");

            // Validation consists of building the PFX; any failure there propagates as an
            // exception, so this never returns false.
            getPFX();

            return true;
        }

        /// <summary>
        /// Obtiene el certificado completo que contiene la llave provada en formato PFX
        /// </summary>
        public void getPFX(string SavePath)
        {
            byte[] buffer = getPFX();
            string stCarpetaDestino = Path.GetDirectoryName(SavePath);
            string nombreCert1 = Path.GetFileNameWithoutExtension(stCerPath);
            File.WriteAllBytes(stCarpetaDestino + @"\" + nombreCert1 + ".pfx", buffer); 
        }

        /// <summary>
        /// Splits a subject string like CN=Juan, O="A, B" into pairs. Spaces and tabs are dropped
        /// from keys, quotes let a value hold commas, and a repeated key makes Add throw, which the
        /// caller treats as failed parsing.
        /// </summary>
        private Dictionary<string, string> readCerData(string data)
        {
            int mode = 0;
            bool st = false;
            Dictionary<string, string> all = new Dictionary<string, string>();

            string key = "";
            string value = "";

            foreach (char c in data)
            {
                switch (mode)
                {
                    case 0: //Reading the key..
                        switch (c)
                        {   
                            case ' ': continue;
                            case '\t': continue;
                        }

                        if (c == '=') mode = 1;
                        else key += c;
                        break;
                    case 1: //Reading the value..
                        if (c == '"' && !st) { st = true; continue; }
                        if (c == '"' && st) { st = false; continue; }

                        if (st) value += c;
                        else if (c == ',')
                        {
                            mode = 0;
                            all.Add(key, value);
                            key = "";
                            value = "";
                            continue;
                        }
                        else value += c;
                        break;
                }
            }
            // Stores the last pair, which has no trailing comma.
            if (!String.IsNullOrWhiteSpace(key))
                all.Add(key, value);
            return all;
        }

        private void ReadCertificade()
        {
            X509Certificate2 objPublicKey = new X509Certificate2(cer);
            dtiniciovigencia = objPublicKey.NotBefore;
            dtfinvigencia = objPublicKey.NotAfter;

            stEmitidoParaAll = objPublicKey.SubjectName.Name;

            Dictionary<string, string> stEmitidoPara_aux1 = null;
            _fields = null;

            try
            { stEmitidoPara_aux1 = readCerData(stEmitidoParaAll); }
            catch(Exception)            {            }

            try
            {
                if (stEmitidoPara_aux1 != null)
                {
                    _fields = stEmitidoPara_aux1;
                    if (stEmitidoPara_aux1.ContainsKey("OID.2.5.4.41"))
                        stEmitidoPara = stEmitidoPara_aux1["OID.2.5.4.41"];
                    else if (stEmitidoPara_aux1.ContainsKey("O"))
                        stEmitidoPara = stEmitidoPara_aux1["O"];
                    else if (stEmitidoPara_aux1.ContainsKey("CN"))
                        stEmitidoPara = stEmitidoPara_aux1["CN"];
                    else
                        stEmitidoPara = stEmitidoParaAll.Split(',')[4].Split('=')[1];
                }
                else
                    stEmitidoPara = stEmitidoParaAll.Split(',')[4].Split('=')[1];
            }
            catch { stEmitidoPara = stEmitidoParaAll; }

            try
            {
                if (stEmitidoPara_aux1 != null)
                {
                    if (stEmitidoPara_aux1.ContainsKey("OID.2.5.4.45"))
                        stRfc = stEmitidoPara_aux1["OID.2.5.4.45"];
                    else
                        stRfc = stEmitidoParaAll.Split(',')[2].Split('=')[1];
                }
                else
                    stRfc = stEmitidoParaAll.Split(',')[2].Split('=')[1];

                st_RFC_repLegal = "";
                // A value such as "ABC010101AAA / XYZ800101BBB" is split into the owner's tax ID
                // and the legal representative's tax ID.
                if (stRfc.IndexOf('/') > 0)
                {
                    String cad = stRfc;
                    stRfc = cad.Split('/')[0].Trim();
                    st_RFC_repLegal = cad.Split('/')[1].Trim();
                }
            } catch { stRfc = ""; }

            stEmitidoPorAll = objPublicKey.IssuerName.Name;
            // Takes the tenth comma field of the issuer; a shorter issuer string falls back to the
            // full name.
            try { stEmitidoPor = stEmitidoPorAll.Split(',')[9].Split('=')[1]; }
            catch { stEmitidoPor = stEmitidoPorAll; }

            // GetSerialNumber is little-endian, so it is reversed, and the bytes are read as text
            // to give the serial digits.
            numcertificado = Encoding.Default.GetString(objPublicKey.GetSerialNumber().Reverse().ToArray());
        }
    }
}
