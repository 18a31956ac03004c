namespace VelnoRio.Lib2.Update.ZENMETIX.WSSupport {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateManagerWSSoap", Namespace="http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS")]
    public partial class UpdateManagerWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetVersionsOperationCompleted;
        
        public UpdateManagerWS() {
            this.Url = global::VelnoRio.Lib2.Update.Properties.Settings.Default.VelnoRio_Lib2_Update_ZENMETIX_WSSupport_UpdateManagerWS;
        }
        
        public event GetVersionsCompletedEventHandler GetVersionsCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS/GetVersions", RequestNamespace="http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS", ResponseNamespace="http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionProperties[] GetVersions(string localCode, string productKey, string autoCheck, string version) {
            object[] results = this.Invoke("GetVersions", new object[] {
                        localCode,
                        productKey,
                        autoCheck,
                        version});
            return ((VersionProperties[])(results[0]));
        }
        
        public void GetVersionsAsync(string localCode, string productKey, string autoCheck, string version) {
            if ((this.GetVersionsOperationCompleted == null)) {
                this.GetVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionsOperationCompleted);
            }
            this.InvokeAsync("GetVersions", new object[] {
                        localCode,
                        productKey,
                        autoCheck,
                        version}, this.GetVersionsOperationCompleted, null);
        }
        
        private void OnGetVersionsOperationCompleted(object arg) {
            if ((this.GetVersionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionsCompleted(this, new GetVersionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS")]
    public partial class VersionProperties {
        
        private string textVersionField;
        
        private System.DateTime releaseDateField;
        
        private string textUpgradeFromVersionField;
        
        private global::VelnoRio.Lib2.ProductBase.UpgradeLevelEnum upgradeLevelField;
        
        private VersionUrl[] urlsToArrayField;
        
        public string TextVersion {
            get {
                return this.textVersionField;
            }
            set {
                this.textVersionField = value;
            }
        }
        
        public System.DateTime ReleaseDate {
            get {
                return this.releaseDateField;
            }
            set {
                this.releaseDateField = value;
            }
        }
        
        public string TextUpgradeFromVersion {
            get {
                return this.textUpgradeFromVersionField;
            }
            set {
                this.textUpgradeFromVersionField = value;
            }
        }
        
        public global::VelnoRio.Lib2.ProductBase.UpgradeLevelEnum UpgradeLevel {
            get {
                return this.upgradeLevelField;
            }
            set {
                this.upgradeLevelField = value;
            }
        }
        
        public VersionUrl[] UrlsToArray {
            get {
                return this.urlsToArrayField;
            }
            set {
                this.urlsToArrayField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenmetix-renririx.it/ZENMETIX.UpdateWS/UpdateManagerWS")]
    public partial class VersionUrl {
        
        private string urlField;
        
        private string descriptionField;
        
        private string infoLinkField;
        
        private string localCodeField;
        
        private int dimensionField;
        
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string InfoLink {
            get {
                return this.infoLinkField;
            }
            set {
                this.infoLinkField = value;
            }
        }
        
        public string LocalCode {
            get {
                return this.localCodeField;
            }
            set {
                this.localCodeField = value;
            }
        }
        
        public int Dimension {
            get {
                return this.dimensionField;
            }
            set {
                this.dimensionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetVersionsCompletedEventHandler(object sender, GetVersionsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public partial class GetVersionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetVersionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public VersionProperties[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VersionProperties[])(this.results[0]));
            }
        }
    }
}
