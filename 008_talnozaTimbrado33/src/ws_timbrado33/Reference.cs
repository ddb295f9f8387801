/*
 * Calls the remote stamping service over SOAP: Timbrar inherits SoapHttpClientProtocol, and each
 * operation packs its arguments into an object array in declared order, passes it with the
 * operation name to Invoke and casts the first result to ActionResult. The constructor takes the
 * endpoint from Settings, and the shadowing Url and UseDefaultCredentials properties share the
 * useDefaultCredentialsSetExplicitly flag, which decides whether a later Url change may turn
 * default credentials off. TipoDocSAT and ActionResult are the serialized types the operations
 * exchange.
 */
namespace talnoza.Timbrado33.ws_timbrado33 {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="TimbrarSoap", Namespace="http://tempuri.org/")]
    public class Timbrar : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// True once the caller or the constructor has settled credential use; while it is false,
        /// the Url setter may turn default credentials off when the address leaves localhost.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Timbrar() {
            // The endpoint comes from the application setting (by default the local stand-in,
            // stubs/PacTimbrado), so the host's .config redirects every call.
            this.Url = global::talnoza.Timbrado33.Properties.Settings.Default.talnoza_Timbrado33_ws_timbrado33_Timbrar;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                // Assigning UseDefaultCredentials through the shadowing property set the flag to
                // true, so it is cleared again to leave credentials under the Url setter's
                // control.
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <summary>
        /// Hides the inherited Url so assignments made through this type check credentials first;
        /// code holding a base-class reference sets base.Url directly and skips that check.
        /// </summary>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                // All three conditions must hold: the current address is local, nobody set
                // credentials explicitly, and the new address is not local. For example, a
                // localhost URL on port 8080 replaced by one on another host turns default
                // credentials off; a move between two local URLs leaves them on.
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                // Any assignment through this property, true or false, marks credentials as
                // explicit, after which the Url setter no longer changes them.
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConsultarCFDI", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult ConsultarCFDI(TipoDocSAT tipo, string IdCTI, string PwdCTI, string uuid, string rfc_emisor) {
            // Invoke binds the array by position to the operation's parameters, so this order must
            // follow the signature; results[0] holds the deserialized ActionResult.
            object[] results = this.Invoke("ConsultarCFDI", new object[] {
                        tipo,
                        IdCTI,
                        PwdCTI,
                        uuid,
                        rfc_emisor});
            return ((ActionResult)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TimbrarXD", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult TimbrarXD(string IdCTI, string PwdCTI, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xml, string Id, string scode) {
            // The xml bytes travel as base64Binary, as the parameter attribute declares; this
            // signature differs from TimbrarStd only by the extra scode argument.
            object[] results = this.Invoke("TimbrarXD", new object[] {
                        IdCTI,
                        PwdCTI,
                        xml,
                        Id,
                        scode});
            return ((ActionResult)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TimbrarStd", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult TimbrarStd(string IdCTI, string PwdCTI, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xml, string Id) {
            // Same call shape as TimbrarXD without scode.
            object[] results = this.Invoke("TimbrarStd", new object[] {
                        IdCTI,
                        PwdCTI,
                        xml,
                        Id});
            return ((ActionResult)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SellarYTimbrar", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult SellarYTimbrar(string IdCTI, string PwdCTI, string idDoc, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xml, string NumCertificado) {
            object[] results = this.Invoke("SellarYTimbrar", new object[] {
                        IdCTI,
                        PwdCTI,
                        idDoc,
                        xml,
                        NumCertificado});
            return ((ActionResult)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AlojarCertificado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult AlojarCertificado(string IdCTI, string PwdCTI, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] cer, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] key, string pwd, string rfc) {
            // Sends six values in signature order, with cer and key both as base64Binary byte
            // arrays.
            object[] results = this.Invoke("AlojarCertificado", new object[] {
                        IdCTI,
                        PwdCTI,
                        cer,
                        key,
                        pwd,
                        rfc});
            return ((ActionResult)(results[0]));
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelarStd", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActionResult CancelarStd(string IdCTI, string PwdCTI, string UUID, string RFC, string NumCertificado) {
            // Names the document to cancel by UUID and RFC together with NumCertificado; the
            // outcome comes back in the ActionResult like every other operation.
            object[] results = this.Invoke("CancelarStd", new object[] {
                        IdCTI,
                        PwdCTI,
                        UUID,
                        RFC,
                        NumCertificado});
            return ((ActionResult)(results[0]));
        }
        
        /// <summary>
        /// Null or empty gives false; otherwise the string is parsed with System.Uri, which throws
        /// for a malformed or relative address.
        /// </summary>
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            // Uri.Port falls back to the scheme's default when none is written, so a localhost
            // address without a port reads as 80 and is not local; only ports of 1024 and above
            // with host localhost, in any letter case, count.
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", global::System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoDocSAT {
        
        /// <remarks/>
        CFDI,
        
        /// <remarks/>
        CR,
    }
    
    /// <summary>
    /// Respuesta de cada operación: Success indica si se atendió; Message explica el rechazo;
    /// Data lleva el UUID, el documento o el resultado de la cancelación (uuid|estado|fecha|info).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ActionResult {
        
        /// <summary>
        /// Backing fields filled by XML deserialization of the response; nothing here checks that
        /// Data is set when Success is true.
        /// </summary>
        private bool successField;
        
        private string messageField;
        
        private string dataField;
        
        /// <remarks/>
        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
}
