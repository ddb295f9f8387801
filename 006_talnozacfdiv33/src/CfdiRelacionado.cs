namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo CfdiRelacionado del comprobante
    /// </summary>
    public class CfdiRelacionado:ElementCFDI
    {
        /// <summary>
        /// Inicializa una nueva instancia de la clase
        /// </summary>
        public CfdiRelacionado()
        {
            // Registers UUID so the property has a slot before any value is set.
            this.Prefix = "cfdi";
            this.Id = "CfdiRelacionado";
            this.Attributes.Add("UUID");
        }

        public string UUID
        {
            get { return this.Attributes["UUID"]; }
            // Stores whatever CFDI.ValidateAttribute returns for the uuid type, which need not be
            // the raw input.
            set { this.Attributes["UUID"] = CFDI.ValidateAttribute( value , CFDI.ctipoValidacion.uuid ); }
        }
    }
}
