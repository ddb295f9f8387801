namespace talnoza.Timbrado33
{
    /// <summary>
    /// Estado de una solicitud de cancelación (códigos del PAC: 0, 1, 50, 98; cualquier otro es NoEncontrado).
    /// </summary>
    public enum statusCancelacion { Cancelado, EnProceso, Denegado, Error, NoEncontrado };
}
