namespace talnoza.Timbrado33
{
    /// <summary>
    /// Representa la información generada por los métodos de timbrado del comprobante que ahí se recibe.
    /// </summary>
    public class IdComprobante
    {
        private string _uuid = "";
        private string _id;
        
        /// <summary>
        /// El UUId generado por el PAC para el documento emitido.
        /// </summary>
        public string UUId {
            get {
                return _uuid;
            }
        }

        /// <summary>
        /// El Id o Folio interno del documento emitido.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Only built inside the library; the uuid is the service's Data and the id is the
        /// reference sent with the request.
        /// </summary>
        internal IdComprobante(string uuid,string id) {
            _uuid = uuid;
            _id = id;
        }
    }
}
