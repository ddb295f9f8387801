/*
 * Helpers for URL decoding, XML serialization round trips and password-based AES encryption of
 * strings. SerializeObject and DeserializeObject mirror each other and must be given the same
 * type. EncryptBase64 and DecryptBase64 share the configured key string and one byte layout (salt,
 * then IV, then ciphertext), so a change to one must be made in the other.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Serialization;

namespace talnoza.Devkron
{
    internal static class Tools
    {
       public static string UrlDecode(string url)
        {
            return HttpUtility.UrlDecode(url);
        }
        public static string SerializeObject(Object Data)
        {
            // Null data gives null instead of throwing; GetType takes the runtime type, so a
            // derived object serializes with its own members.
            if (Data == null) return null;
            XmlSerializer xmlSerializer = new XmlSerializer(Data.GetType());
            StringWriter textWriter = new StringWriter();

            xmlSerializer.Serialize(textWriter, Data);

            return textWriter.ToString();
        }

        public static Object DeserializeObject(Type TypeObject, string Data)
        {
            // Null or empty input gives null; callers cast the result to TypeObject.
            if (String.IsNullOrEmpty(Data)) return null;
            XmlSerializer xmlSerializer = new XmlSerializer(TypeObject);

            StringReader textReader = new StringReader(Data);
            return xmlSerializer.Deserialize(textReader);
        }
        
        /// <summary>
        /// The key is the setting dk.svc.key; each text gets a salt and an IV of its own, written
        /// ahead of the ciphertext.
        /// </summary>
        public static string EncryptBase64(string txtData)
        {
            var txtKey = talnoza.Devkron.Config.ConfigServicesBase.var_dk_svc_key;
            // Text is encoded as UTF-16, and DecryptBase64 must decode it the same way.
            var buffer = Encoding.Unicode.GetBytes(txtData);
            using (var aes = Aes.Create())
            {
                // A random 16-byte salt with the key string derives the 32-byte AES-256 key, and
                // DecryptBase64 repeats this with the stored salt.
                var pdb = new Rfc2898DeriveBytes(txtKey, 16);
                aes.Key = pdb.GetBytes(32);
                using (var ms = new MemoryStream())
                {
                    ms.Write(pdb.Salt, 0, 16);
                    // Bytes 0-15 hold the salt and bytes 16-31 the IV. A 3-character text is 6
                    // bytes, padded to one 16-byte block, so the result is 48 bytes, or 64 Base64
                    // characters.
                    ms.Write(aes.IV, 0, 16);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(buffer, 0, buffer.Length);
                        // Closing flushes the final padded block before ms.ToArray reads it.
                        cs.Close();
                    }
                    txtData = Convert.ToBase64String(ms.ToArray());
                }
            }
            return txtData;
        }

        public static string DecryptBase64(string DataEncript)
        {
            var txtKey = talnoza.Devkron.Config.ConfigServicesBase.var_dk_svc_key;
            var buffer = Convert.FromBase64String(DataEncript);
            using (var aes = Aes.Create())
            {
                var pdb = new Rfc2898DeriveBytes(txtKey, buffer.Take(16).ToArray());
                aes.Key = pdb.GetBytes(32);
                aes.IV = buffer.Skip(16).Take(16).ToArray();
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        // Decryption starts after the 32-byte header, and input shorter than that
                        // fails.
                        cs.Write(buffer, 32, buffer.Length - 32);
                        cs.Close();
                    }
                    DataEncript = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return DataEncript;
        }
    }
}
