using System;

namespace talnoza.Timbrado33
{
    /// <summary>
    /// Contiene información sobre el éxito o fracaso de la solicitud de cancelacion que solicita
    /// </summary>
    public class infoCancelacion
    {
        /// <summary>
        /// El UUID del CFDi solicitado para cancelar
        /// </summary>
        public string UUID
        {
            get;
            set;
        }

        /// <summary>
        /// Información adicional sobre la respuesta enviada por ele PAC
        /// </summary>
        public string Data
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from the numeric code returned by the service; unknown codes map to
        /// NoEncontrado.
        /// </summary>
        public statusCancelacion Status
        {
            get;
            set;
        }
   
        /// <summary>
        /// Set to the current time whenever the service's date cannot be parsed, so it is always
        /// filled by Cancelar.
        /// </summary>
        public DateTime? FechaCancelacion
        {
            get;
            set;
        }
    }
}
