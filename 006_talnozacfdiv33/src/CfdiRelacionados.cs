using System;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo CFDIRelacionados del comprobante.
    /// </summary>
    public class CfdiRelacionados : ElementCFDI
    {
        /// <summary>
        /// Inicializa una nueva instancia del objeto
        /// </summary>
        public CfdiRelacionados()
        {
            this.Prefix = "cfdi";
            this.Id = "CfdiRelacionados";
            this.Attributes.Add( "TipoRelacion" );

            // The constructor always adds one CfdiRelacionado under the plain key. Items added
            // later sit beside it rather than replacing it.
            CfdiRelacionado cfdiRelacionado = new CfdiRelacionado();
            this.Childs.Add( "CfdiRelacionado", cfdiRelacionado );
        }

        /// <summary>
        /// Recibe un comprobante relacionado y lo agrega a la lista de relacionados
        /// </summary>
        /// <param name="relacionado">El comprobante relacionado</param>
        public void AgregarCFDIRelacionado( CfdiRelacionado relacionado )
        {
            // A GUID in "N" format (32 hex digits, no hyphens) makes each key unique, so any
            // number of relations can be added without clashes.
            this.Childs.Add( "CfdiRelacionado_" + Guid.NewGuid().ToString( "N" ), relacionado );
        }

        public string TipoRelacion
        {
            get { return this.Attributes["TipoRelacion"]; }
            set { this.Attributes["TipoRelacion"] = value; }
        }

    }
}
