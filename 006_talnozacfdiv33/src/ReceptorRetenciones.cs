/*
 * Models the receiver of a retenciones document: a Receptor element with a Nacionalidad attribute,
 * created with two child elements, one for a domestic receiver and one for a foreign one. Each
 * child keeps its own name and tax-id attributes, and callers fill whichever child applies through
 * the parent's properties.
 */
namespace talnoza.cfdi.v33
{
    #region Receptor

    /// <summary>
    /// Representa el nodo de receptor del comprobante.
    /// </summary>
    public class ReceptorRetenciones : ElementCFDI
    {

        public ReceptorRetenciones()
        {
            this.Id = "Receptor";
            this.Prefix = "retenciones";
            this.Attributes.Add( "Nacionalidad" );
            // Both children are created eagerly under fixed keys, so the casting getters below
            // find an entry from the start.
            this.Childs.Add( "Nacional", new ReceptorRetencionesNacional() );
            this.Childs.Add( "Extranjero", new ReceptorRetencionesExtranjero() );
        }

        public string Nacionalidad
        {
            get
            {
                return this.Attributes[ "Nacionalidad" ];
            }
            set
            {
                // Calling value.ToString() on a null string throws NullReferenceException, so this
                // setter does not accept null.
                this.Attributes[ "Nacionalidad" ] = value.ToString();
            }
        }

        /// <summary>
        /// Returns the same child object as Nacional; oExtranjero likewise mirrors Extranjero.
        /// </summary>
        public ReceptorRetencionesNacional oNacional
        {
            get
            {
                return (ReceptorRetencionesNacional)this.Childs[ "Nacional" ];
            }
        }

        public ReceptorRetencionesExtranjero oExtranjero
        {
            get
            {
                // The cast relies on the entry being a ReceptorRetencionesExtranjero, which the
                // typed Extranjero setter preserves.
                return (ReceptorRetencionesExtranjero)this.Childs[ "Extranjero" ];
            }
        }

        /// <summary>
        /// The setter replaces the child stored under "Nacional", so oNacional then returns the new
        /// object too.
        /// </summary>
        public ReceptorRetencionesNacional Nacional { get { return (ReceptorRetencionesNacional)this.Childs[ "Nacional" ]; } set { this.Childs[ "Nacional" ] = value; } }

        public ReceptorRetencionesExtranjero Extranjero { get { return (ReceptorRetencionesExtranjero)this.Childs[ "Extranjero" ]; } set { this.Childs[ "Extranjero" ] = value; } }
    }

    #endregion

    #region ReceptorNavional

    public class ReceptorRetencionesNacional : ElementCFDI
    {

        /// <summary>
        /// Domestic receiver: registers RFC, name and CURP keys under the retenciones prefix with
        /// element name Nacional.
        /// </summary>
        public ReceptorRetencionesNacional()
        {
            this.Prefix = "retenciones";
            this.Id = "Nacional";
            this.Attributes.Add( "RFCRecep" );
            this.Attributes.Add( "NomDenRazSocR" );
            this.Attributes.Add( "CURPR" );
        }

        public string RFCRecep
        {
            get
            {
                return this.Attributes[ "RFCRecep" ];
            }
            set
            {
                this.Attributes[ "RFCRecep" ] = value;
            }
        }

        public string NomDenRazSocR
        {
            get
            {
                return this.Attributes[ "NomDenRazSocR" ];
            }
            set
            {
                this.Attributes[ "NomDenRazSocR" ] = value;
            }
        }

        public string CURPR
        {
            get
            {
                return this.Attributes[ "CURPR" ];
            }
            set
            {
                this.Attributes[ "CURPR" ] = value;
            }
        }
    }

    #endregion

    #region Extranjero

    public class ReceptorRetencionesExtranjero : ElementCFDI
    {

        /// <summary>
        /// Uses the same key name NomDenRazSocR as the domestic child, but on a separate object,
        /// and registers NumRegIdTrib in place of an RFC.
        /// </summary>
        public ReceptorRetencionesExtranjero()
        {
            this.Prefix = "retenciones";
            this.Id = "Extranjero";
            this.Attributes.Add( "NumRegIdTrib" );
            this.Attributes.Add( "NomDenRazSocR" );
        }

        /// <summary>
        /// Número de registro de identificación fiscal del receptor extranjero.
        /// </summary>
        public string NumRegIdTrib
        {
            get
            {
                return this.Attributes[ "NumRegIdTrib" ];
            }
            set
            {
                this.Attributes[ "NumRegIdTrib" ] = value;
            }
        }

        /// <summary>
        /// Nombre, denominación o razón social del receptor extranjero.
        /// </summary>
        public string NomDenRazSocR
        {
            get
            {
                return this.Attributes[ "NomDenRazSocR" ];
            }
            set
            {
                this.Attributes[ "NomDenRazSocR" ] = value;
            }
        }
    }
    #endregion
}
