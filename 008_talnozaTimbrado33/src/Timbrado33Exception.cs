using System;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Describe una excepción producida por la invocación de los métodos de timbrado.
    /// </summary>
    public class Timbrado33Exception:Exception
    {
        /// <summary>
        /// Thrown by sealing, certificate upload and cancellation; fetch and plain stamping raise a
        /// base Exception instead.
        /// </summary>
        public Timbrado33Exception(string message):base(message) { }
        public Timbrado33Exception(string message, Exception ex):base(message,ex) { }
    }
}
