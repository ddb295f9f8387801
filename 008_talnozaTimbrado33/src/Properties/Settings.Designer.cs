namespace talnoza.Timbrado33.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Dirección del servicio de timbrado; por omisión el sustituto local (stubs/PacTimbrado).
        /// El archivo .config del programa la cambia en applicationSettings/talnoza.Timbrado33.Properties.Settings.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8933/Timbrar.asmx")]
        public string talnoza_Timbrado33_ws_timbrado33_Timbrar {
            get {
                return ((string)(this["talnoza_Timbrado33_ws_timbrado33_Timbrar"]));
            }
        }
    }
}
