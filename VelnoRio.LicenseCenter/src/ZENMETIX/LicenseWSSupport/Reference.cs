namespace VelnoRio.LicenseCenter.ZENMETIX.LicenseWSSupport {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;

    
    /// <summary>
    /// Client of the licence web service; its address is the setting
    /// VelnoRio_LicenseCenter_ZENMETIX_LicenseWSSupport_WSuplfile.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WSuplfileSoap", Namespace="http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile")]
    public partial class WSuplfile : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WSuplfile() {
            this.Url = global::VelnoRio.LicenseCenter.Properties.Settings.Default.VelnoRio_LicenseCenter_ZENMETIX_LicenseWSSupport_WSuplfile;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile/DownloadFile", RequestNamespace="http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile", ResponseNamespace="http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] DownloadFile(string code, string user) {
            object[] results = this.Invoke("DownloadFile", new object[] {
                        code,
                        user});
            return ((byte[])(results[0]));
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenmetix-renririx.it/ZENMETIX.LicenseWS/WSuplfile")]
    public enum UPLOAD_RESULT {
        
        ERR,
        
        UPLOAD,
        
        FILEEXIST,
        
        SECURITYFAILED,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void TestPathFileCompletedEventHandler(object sender, TestPathFileCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void UpLoadFileCompletedEventHandler(object sender, UpLoadFileCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void DownloadFileCompletedEventHandler(object sender, DownloadFileCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public partial class TestPathFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal TestPathFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public partial class UpLoadFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpLoadFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public UPLOAD_RESULT Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UPLOAD_RESULT)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public partial class DownloadFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DownloadFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
