namespace talnoza.Devkron
{
    /// <summary>
    /// Identifies which application, connection and session a call belongs to, plus the client and
    /// server endpoints.
    /// </summary>
    public interface ServicePack
    {
        /// <summary>
        /// Nombre de la aplicacion
        /// </summary>
        public string Application { get; set; }
        /// <summary>
        /// Nombre de la conexión para se utilizada por esta aplicacion
        /// </summary>
        public string Connection { get; set; }
        /// <summary>
        /// Sesión utilizada por esta aplicacion
        /// </summary>
        public string Session { get; set; }
        /// <summary>
        /// Dirección del cliente
        /// </summary>
        public string uriClient { get; set; }
        /// <summary>
        /// Dirección del servidor
        /// </summary>
        public string uriServer { get; set; }
  
    }
}
