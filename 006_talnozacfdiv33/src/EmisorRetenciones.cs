namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo de Emisor del comprobante.
    /// </summary>
    public class EmisorRetenciones : ElementCFDI
    {

        /// <summary>
        /// Id "Emisor" is also the key CFDIRetenciones uses for this node. The three attributes are
        /// registered up front so the properties below write into existing keys, and FillEmisor
        /// assigns them by name from the file.
        /// </summary>
        public EmisorRetenciones()
        {
            this.Id = "Emisor";
            this.Prefix = "retenciones";
            this.Attributes.Add( "RFCEmisor" );
            this.Attributes.Add( "NomDenRazSocE" );
            this.Attributes.Add( "CURPE" );
        }

        /// <summary>
        /// El RFC del emisor.
        /// </summary>
        public string RFCEmisor
        {
            get
            {
                return this.Attributes[ "RFCEmisor" ];
            }
            set
            {
                this.Attributes[ "RFCEmisor" ] = value;
            }
        }

        /// <summary>
        /// El Nombre legal del emisor.
        /// </summary>
        public string NomDenRazSocE
        {
            get
            {
                return this.Attributes[ "NomDenRazSocE" ];
            }
            set
            {
                this.Attributes[ "NomDenRazSocE" ] = value;
            }
        }

        /// <summary>
        /// EL CURP del emisor.
        /// </summary>
        public string CURPE
        {
            get
            {
                return this.Attributes[ "CURPE" ];
            }
            set
            {
                this.Attributes[ "CURPE" ] = value;
            }
        }
    }
}
