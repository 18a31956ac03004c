namespace VelnoRio.LicenseCenter.ZENMETIX.LicenseWSSupport {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;

    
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
}
