/*
 * Models the digital stamp complement as a read-only view over its attributes, with Version preset
 * to 1.1.
 */
using System;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Nodo de timbrado de comprobante.
    /// </summary>
    public class TimbreFiscalDigital : Complemento
    {
        /// <summary>
        /// Any exception from the attribute lookup is swallowed and turned into null, so the
        /// properties below return null instead of throwing if the lookup fails.
        /// </summary>
        private string getAttribute( string name )
        {
            try
            {
                return Attributes[ name ];
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Inicializar
        /// </summary>
        public TimbreFiscalDigital() : base( "TimbreFiscalDigital", "tfd", "http://www.sat.gob.mx/TimbreFiscalDigital", "http://www.sat.gob.mx/sitio_internet/cfd/timbrefiscaldigital/TimbreFiscalDigitalv11.xsd" )
        {

            // Set after the base constructor runs, so every new stamp starts with Version "1.1"
            // whatever the base placed there.
            this.Attributes[ "Version" ] = "1.1";
        }

        public string version { get { return this.getAttribute( "Version" ); } }

        public string FechaTimbrado { get { return this.getAttribute( "FechaTimbrado" ); } }

        public string UUID { get { return this.getAttribute( "UUID" ); } }

        public string NoCertificadoSAT { get { return this.getAttribute( "NoCertificadoSAT" ); } }

        public string SelloCFD { get { return this.getAttribute( "SelloCFD" ); } }

        public string SelloSAT { get { return this.getAttribute( "SelloSAT" ); } }

        public string RfcProvCertif { get { return this.getAttribute( "RfcProvCertif" ); } }

    }
}
