using System;
using System.Text;
using System.Security.Cryptography;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Conjunto de utilerías
    /// </summary>
    static class Utils
    {
        private const string WordPwd = "<LICENSE_SALT_PLACEHOLDER>";

        public static string Nic;
        public static string Licencia;

        #region License

        /// <summary>
        /// 
        ///     Retorna el mensaje a mostrar cuando no se dispone de licencia válida
        /// 
        /// </summary>
        public static string MsgNotLicencia
        {
            get
            {
                return @"SelloForDummy: Contacte a www.proveedor.example y adquiera una licencia del producto.";
            }
        }


        /// <summary>
        /// Retorna un identificador único (GUID sin guiones, en mayúsculas)
        /// </summary>
        public static string IdUnico
        {
            get
            {
                // 32 uppercase hexadecimal digits, no hyphens.
                return Guid.NewGuid().ToString("N").ToUpper();
            }
        }

        /// <summary>
        /// Indica si el producto es demo o si se dispone de licencia válida
        /// </summary>
        public static bool LicenciaIsValid
        {
            get
            {
                // Valid only when Licencia equals, case-sensitively, the uppercase MD5 hex of Nic
                // followed by WordPwd. A null Nic is concatenated as empty, and a null Licencia
                // never matches.
                return (Utils.HashMD5(Utils.Nic + Utils.WordPwd) == Utils.Licencia);
            }
        }

        public static string HashMD5(string v)
        {
            try
            {
                // ASCII encoding turns every non-ASCII character into '?' before hashing.
                byte[] b = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(v));

                System.Text.StringBuilder s = new StringBuilder();

                for (int i = 0; i < b.Length; i++)
                {
                    s.Append(b[ i ].ToString("X2"));
                }

                return s.ToString();
            }
            catch
            {
                // On failure, returns a fresh random value in the same 32-character uppercase
                // form.
                return Guid.NewGuid().ToString("N").ToUpper();
            }
        }

        private static string Test()
        {
            return "";
        }

        #endregion








    }
}
