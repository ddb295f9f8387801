namespace talnoza.SE.RH.BackEnd_V40.UVAWS {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AlojarCertCompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);
}
