namespace VelnoRio.Lib2.Update.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8731/UpdateManagerWS.asmx")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string VelnoRio_Lib2_Update_ZENMETIX_WSSupport_UpdateManagerWS {
            get {
                return ((string)(this["VelnoRio_Lib2_Update_ZENMETIX_WSSupport_UpdateManagerWS"]));
            }
        }
    }
}
