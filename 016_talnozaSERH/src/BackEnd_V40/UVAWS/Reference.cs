/*
 * SOAP client for a remote service with nine operations, whose endpoint is taken from the
 * application settings. Each operation has a blocking method that calls Invoke and casts the first
 * element of the result array to the return type. Each also has two Async overloads that create a
 * cached completion callback on first use and pass it to InvokeAsync. When the call ends, that
 * callback raises the operation's event with an EventArgs whose Result property throws if the call
 * failed or was cancelled. The Url and UseDefaultCredentials overrides share a flag, so a
 * localhost endpoint uses default credentials until the address is moved elsewhere. Certificado
 * carries a certificate, its key and a password as returned by ObtenerCertificado.
 */
namespace talnoza.SE.RH.BackEnd_V40.UVAWS {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="uvaSoap", Namespace="http://tempuri.org/")]
    public class uva : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// One cached callback per operation. Each is null until its first Async call, and later
        /// async calls reuse the same delegate.
        /// </summary>
        private System.Threading.SendOrPostCallback eMailXReceptorOperationCompleted;
        
        private System.Threading.SendOrPostCallback HelloWorldOperationCompleted;
        
        private System.Threading.SendOrPostCallback RecuperarCFDIOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsumirFolioOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlojarCertOperationCompleted;
        
        private System.Threading.SendOrPostCallback ObtenerCertificadoOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback InfoNICxRFCOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnSoloRFCOperationCompleted;
        
        /// <summary>
        /// Records whether the caller chose UseDefaultCredentials. While false, moving Url away
        /// from a local endpoint turns default credentials back off.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public uva() {
            // The endpoint comes from the application-scoped setting, and the constructor reads it
            // through the base Url.
            this.Url = global::talnoza.SE.RH.BackEnd.Properties.Settings.Default.talnoza_SE_RH_BackEnd_UVAWS_uva;
            // A localhost endpoint on port 1024 or higher gets default credentials automatically.
            // The flag stays false to mark this as an automatic choice.
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                // For any other endpoint the flag is set as if the caller had decided, so later
                // Url changes leave credentials alone.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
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
                // Any explicit assignment, true or false, marks the choice as the caller's, so the
                // Url setter will no longer change it.
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public event eMailXReceptorCompletedEventHandler eMailXReceptorCompleted;
        
        /// <remarks/>
        public event HelloWorldCompletedEventHandler HelloWorldCompleted;
        
        /// <remarks/>
        public event RecuperarCFDICompletedEventHandler RecuperarCFDICompleted;
        
        /// <remarks/>
        public event ConsumirFolioCompletedEventHandler ConsumirFolioCompleted;
        
        /// <remarks/>
        public event AlojarCertCompletedEventHandler AlojarCertCompleted;
        
        /// <remarks/>
        public event ObtenerCertificadoCompletedEventHandler ObtenerCertificadoCompleted;
        
        /// <remarks/>
        public event UpdateDBCompletedEventHandler UpdateDBCompleted;
        
        /// <remarks/>
        public event InfoNICxRFCCompletedEventHandler InfoNICxRFCCompleted;
        
        /// <remarks/>
        public event UnSoloRFCCompletedEventHandler UnSoloRFCCompleted;

        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/eMailXReceptor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string eMailXReceptor(string rfc_emisor, string rfc_receptor, string auth) {
            // Invoke sends the request and blocks until the reply arrives. It returns the reply's
            // values with the method's return value first, and a SOAP fault or transport error is
            // thrown from this call.
            object[] results = this.Invoke("eMailXReceptor", new object[] {
                        rfc_emisor,
                        rfc_receptor,
                        auth});
            // The cast assumes the service returned a string. A null reply stays null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void eMailXReceptorAsync(string rfc_emisor, string rfc_receptor, string auth) {
            // The short overload passes a null userState. Calls made this way cannot be told apart
            // from one another or cancelled individually through CancelAsync.
            this.eMailXReceptorAsync(rfc_emisor, rfc_receptor, auth, null);
        }
        
        /// <remarks/>
        public void eMailXReceptorAsync(string rfc_emisor, string rfc_receptor, string auth, object userState) {
            // The callback delegate is created on first use and kept in its field for later calls.
            if ((this.eMailXReceptorOperationCompleted == null)) {
                this.eMailXReceptorOperationCompleted = new System.Threading.SendOrPostCallback(this.OneMailXReceptorOperationCompleted);
            }
            // InvokeAsync returns at once, and completion is reported through the callback passed
            // here together with userState.
            this.InvokeAsync("eMailXReceptor", new object[] {
                        rfc_emisor,
                        rfc_receptor,
                        auth}, this.eMailXReceptorOperationCompleted, userState);
        }
        
        /// <summary>
        /// The completion callback raises the event only when a handler is attached, so with no
        /// subscriber the reply and any error are dropped.
        /// </summary>
        private void OneMailXReceptorOperationCompleted(object arg) {
            if ((this.eMailXReceptorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, error, cancelled flag and userState are copied into the typed args, and
                // the reply is read later through their Result property.
                this.eMailXReceptorCompleted(this, new eMailXReceptorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            // This operation takes no arguments, so an empty argument array is sent.
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void HelloWorldAsync() {
            this.HelloWorldAsync(null);
        }
        
        /// <remarks/>
        public void HelloWorldAsync(object userState) {
            if ((this.HelloWorldOperationCompleted == null)) {
                this.HelloWorldOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHelloWorldOperationCompleted);
            }
            this.InvokeAsync("HelloWorld", new object[0], this.HelloWorldOperationCompleted, userState);
        }
        
        private void OnHelloWorldOperationCompleted(object arg) {
            if ((this.HelloWorldCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HelloWorldCompleted(this, new HelloWorldCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RecuperarCFDI", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RecuperarCFDI(string rfc_emisor, string uuid, string serie, int folio, string uso, string trcfdi, string mpago, string fpago) {
            // The operation returns nothing, so the result array from Invoke is ignored. Failures
            // still arrive as exceptions.
            this.Invoke("RecuperarCFDI", new object[] {
                        rfc_emisor,
                        uuid,
                        serie,
                        folio,
                        uso,
                        trcfdi,
                        mpago,
                        fpago});
        }
        
        /// <remarks/>
        public void RecuperarCFDIAsync(string rfc_emisor, string uuid, string serie, int folio, string uso, string trcfdi, string mpago, string fpago) {
            this.RecuperarCFDIAsync(rfc_emisor, uuid, serie, folio, uso, trcfdi, mpago, fpago, null);
        }
        
        /// <remarks/>
        public void RecuperarCFDIAsync(string rfc_emisor, string uuid, string serie, int folio, string uso, string trcfdi, string mpago, string fpago, object userState) {
            if ((this.RecuperarCFDIOperationCompleted == null)) {
                this.RecuperarCFDIOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRecuperarCFDIOperationCompleted);
            }
            // The eight arguments are passed in the same order as the synchronous call, and the
            // folio is sent as an int.
            this.InvokeAsync("RecuperarCFDI", new object[] {
                        rfc_emisor,
                        uuid,
                        serie,
                        folio,
                        uso,
                        trcfdi,
                        mpago,
                        fpago}, this.RecuperarCFDIOperationCompleted, userState);
        }
        
        private void OnRecuperarCFDIOperationCompleted(object arg) {
            if ((this.RecuperarCFDICompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Because the operation has no return value, plain AsyncCompletedEventArgs carry
                // only the error, the cancelled flag and userState.
                this.RecuperarCFDICompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConsumirFolio", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ConsumirFolio(string rfc_emisor, string serie, int folio, string rfc_receptor, string nombre_receptor) {
            // The same five values as the asynchronous overload are sent in the same order.
            object[] results = this.Invoke("ConsumirFolio", new object[] {
                        rfc_emisor,
                        serie,
                        folio,
                        rfc_receptor,
                        nombre_receptor});
            // The reply is unboxed to int, so a reply of any other type throws
            // InvalidCastException here.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void ConsumirFolioAsync(string rfc_emisor, string serie, int folio, string rfc_receptor, string nombre_receptor) {
            this.ConsumirFolioAsync(rfc_emisor, serie, folio, rfc_receptor, nombre_receptor, null);
        }
        
        /// <remarks/>
        public void ConsumirFolioAsync(string rfc_emisor, string serie, int folio, string rfc_receptor, string nombre_receptor, object userState) {
            if ((this.ConsumirFolioOperationCompleted == null)) {
                this.ConsumirFolioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsumirFolioOperationCompleted);
            }
            this.InvokeAsync("ConsumirFolio", new object[] {
                        rfc_emisor,
                        serie,
                        folio,
                        rfc_receptor,
                        nombre_receptor}, this.ConsumirFolioOperationCompleted, userState);
        }
        
        private void OnConsumirFolioOperationCompleted(object arg) {
            if ((this.ConsumirFolioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsumirFolioCompleted(this, new ConsumirFolioCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AlojarCert", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AlojarCert([global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] cer, [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] key, string pwd, string rfc, string uva_pwd) {
            // The certificate and key bytes are sent as base64Binary elements, as the parameter
            // attributes declare, alongside the three text values.
            this.Invoke("AlojarCert", new object[] {
                        cer,
                        key,
                        pwd,
                        rfc,
                        uva_pwd});
        }
        
        /// <remarks/>
        public void AlojarCertAsync(byte[] cer, byte[] key, string pwd, string rfc, string uva_pwd) {
            this.AlojarCertAsync(cer, key, pwd, rfc, uva_pwd, null);
        }
        
        /// <remarks/>
        public void AlojarCertAsync(byte[] cer, byte[] key, string pwd, string rfc, string uva_pwd, object userState) {
            if ((this.AlojarCertOperationCompleted == null)) {
                this.AlojarCertOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlojarCertOperationCompleted);
            }
            // The byte arrays are passed as given. Changing them before the call is sent affects
            // what is sent.
            this.InvokeAsync("AlojarCert", new object[] {
                        cer,
                        key,
                        pwd,
                        rfc,
                        uva_pwd}, this.AlojarCertOperationCompleted, userState);
        }
        
        private void OnAlojarCertOperationCompleted(object arg) {
            if ((this.AlojarCertCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Like the other operations with no return value, completion reports only the
                // error, the cancelled flag and userState.
                this.AlojarCertCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ObtenerCertificado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Certificado ObtenerCertificado(string rfc, string numero, string uva_pwd) {
            // The reply element is deserialized into a Certificado and cast here.
            object[] results = this.Invoke("ObtenerCertificado", new object[] {
                        rfc,
                        numero,
                        uva_pwd});
            // A reply without a certificate element casts to null rather than throwing.
            return ((Certificado)(results[0]));
        }
        
        /// <remarks/>
        public void ObtenerCertificadoAsync(string rfc, string numero, string uva_pwd) {
            this.ObtenerCertificadoAsync(rfc, numero, uva_pwd, null);
        }
        
        /// <remarks/>
        public void ObtenerCertificadoAsync(string rfc, string numero, string uva_pwd, object userState) {
            if ((this.ObtenerCertificadoOperationCompleted == null)) {
                this.ObtenerCertificadoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnObtenerCertificadoOperationCompleted);
            }
            this.InvokeAsync("ObtenerCertificado", new object[] {
                        rfc,
                        numero,
                        uva_pwd}, this.ObtenerCertificadoOperationCompleted, userState);
        }
        
        private void OnObtenerCertificadoOperationCompleted(object arg) {
            if ((this.ObtenerCertificadoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ObtenerCertificadoCompleted(this, new ObtenerCertificadoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateDB", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDB(string rfc, bool esperar) {
            // The bool is sent as a second element next to rfc, and nothing is returned.
            this.Invoke("UpdateDB", new object[] {
                        rfc,
                        esperar});
        }
        
        /// <remarks/>
        public void UpdateDBAsync(string rfc, bool esperar) {
            this.UpdateDBAsync(rfc, esperar, null);
        }
        
        /// <remarks/>
        public void UpdateDBAsync(string rfc, bool esperar, object userState) {
            if ((this.UpdateDBOperationCompleted == null)) {
                this.UpdateDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateDBOperationCompleted);
            }
            // The cached UpdateDB callback later raises UpdateDBCompleted, without a Result
            // property.
            this.InvokeAsync("UpdateDB", new object[] {
                        rfc,
                        esperar}, this.UpdateDBOperationCompleted, userState);
        }
        
        private void OnUpdateDBOperationCompleted(object arg) {
            if ((this.UpdateDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateDBCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/InfoNICxRFC", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string InfoNICxRFC(string rfc) {
            // Only the RFC is sent, and the reply is returned as a string.
            object[] results = this.Invoke("InfoNICxRFC", new object[] {
                        rfc});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void InfoNICxRFCAsync(string rfc) {
            this.InfoNICxRFCAsync(rfc, null);
        }
        
        /// <remarks/>
        public void InfoNICxRFCAsync(string rfc, object userState) {
            if ((this.InfoNICxRFCOperationCompleted == null)) {
                this.InfoNICxRFCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInfoNICxRFCOperationCompleted);
            }
            this.InvokeAsync("InfoNICxRFC", new object[] {
                        rfc}, this.InfoNICxRFCOperationCompleted, userState);
        }
        
        private void OnInfoNICxRFCOperationCompleted(object arg) {
            if ((this.InfoNICxRFCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InfoNICxRFCCompleted(this, new InfoNICxRFCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UnSoloRFC", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UnSoloRFC(string rfc, string nic) {
            // Both values are sent in the order rfc, then nic.
            object[] results = this.Invoke("UnSoloRFC", new object[] {
                        rfc,
                        nic});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void UnSoloRFCAsync(string rfc, string nic) {
            this.UnSoloRFCAsync(rfc, nic, null);
        }
        
        /// <remarks/>
        public void UnSoloRFCAsync(string rfc, string nic, object userState) {
            if ((this.UnSoloRFCOperationCompleted == null)) {
                this.UnSoloRFCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnSoloRFCOperationCompleted);
            }
            // The completion handler wraps the reply in UnSoloRFCCompletedEventArgs so the string
            // can be read through Result.
            this.InvokeAsync("UnSoloRFC", new object[] {
                        rfc,
                        nic}, this.UnSoloRFCOperationCompleted, userState);
        }
        
        private void OnUnSoloRFCOperationCompleted(object arg) {
            if ((this.UnSoloRFCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnSoloRFCCompleted(this, new UnSoloRFCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        public new void CancelAsync(object userState) {
            // Cancels the pending asynchronous call registered with the same userState. Its
            // completion event then reports Cancelled, and reading Result throws.
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                // A null or empty address is never local, so an unset Url never switches default
                // credentials on.
                return false;
            }
            // A non-empty address that is not an absolute URI throws UriFormatException here,
            // which also makes the Url setter throw.
            System.Uri wsUri = new System.Uri(url);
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
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Certificado {
        
        /// <summary>
        /// Backing fields for the three properties, filled by XML deserialization of the reply.
        /// </summary>
        private byte[] cerField;
        
        private byte[] keyField;
        
        private string pwdField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] cer {
            // Returns the certificate bytes exactly as deserialized. They are null when the
            // element was absent.
            get {
                return this.cerField;
            }
            set {
                this.cerField = value;
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] key {
            // Returns the key bytes as deserialized. Each caller sees the same array instance.
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string pwd {
            // Plain text field sent alongside the key bytes.
            get {
                return this.pwdField;
            }
            set {
                this.pwdField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void eMailXReceptorCompletedEventHandler(object sender, eMailXReceptorCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class eMailXReceptorCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The reply values are kept as received. Result reads only the first element.
        /// </summary>
        private object[] results;
        
        internal eMailXReceptorCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // The array is stored without copying, so Result reads it directly.
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                // RaiseExceptionIfNecessary throws if the call was cancelled or failed, so Result
                // never returns a value from a failed call.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HelloWorldCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal HelloWorldCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stores the reply values for the Result property below.
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                // Result is checked the same way as the other operations, so an error surfaces
                // only when it is read.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void RecuperarCFDICompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void ConsumirFolioCompletedEventHandler(object sender, ConsumirFolioCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConsumirFolioCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ConsumirFolioCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Keeps the raw reply until Result is read.
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxes the first reply value to int. This throws if the service sent no value.
                return ((int)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ObtenerCertificadoCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ObtenerCertificadoCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stores the reply, whose first element is expected to be a Certificado.
            this.results = results;
        }
        
        /// <remarks/>
        public Certificado Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The certificate is returned as the deserialized object, and its byte arrays are
                // not copied.
                return ((Certificado)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void ObtenerCertificadoCompletedEventHandler(object sender, ObtenerCertificadoCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void UpdateDBCompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InfoNICxRFCCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal InfoNICxRFCCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stores the reply values for the Result property.
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns the string reply after the error check, and null if the service sent
                // none.
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InfoNICxRFCCompletedEventHandler(object sender, InfoNICxRFCCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UnSoloRFCCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal UnSoloRFCCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stores the reply values from the completion callback.
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The error check runs before the cast, so a failed or cancelled call throws here
                // instead of returning null.
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void UnSoloRFCCompletedEventHandler(object sender, UnSoloRFCCompletedEventArgs e);
}
