namespace VelnoRio.Lib2.WinForm.Updater.Properties {
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per le risorse di Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VelnoRio.Lib2.WinForm.Updater.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string bClose_Abort {
            get {
                return ResourceManager.GetString("bClose_Abort");
            }
        }
        
        internal static string bClose_Close {
            get {
                return ResourceManager.GetString("bClose_Close");
            }
        }
        
        internal static string DESC_AvRel {
            get {
                return ResourceManager.GetString("DESC_AvRel");
            }
        }
        
        internal static string DESC_Dim {
            get {
                return ResourceManager.GetString("DESC_Dim");
            }
        }
        
        internal static string DESC_NewUpgrade1 {
            get {
                return ResourceManager.GetString("DESC_NewUpgrade1");
            }
        }
        
        internal static string DESC_NewUpgrade2 {
            get {
                return ResourceManager.GetString("DESC_NewUpgrade2");
            }
        }
        
        internal static string DESC_NewVer {
            get {
                return ResourceManager.GetString("DESC_NewVer");
            }
        }
        
        internal static string DESC_NotForFree {
            get {
                return ResourceManager.GetString("DESC_NotForFree");
            }
        }
        
        internal static string DESC_Type {
            get {
                return ResourceManager.GetString("DESC_Type");
            }
        }
        
        internal static string ERR_Conn {
            get {
                return ResourceManager.GetString("ERR_Conn");
            }
        }
        
        internal static string ERR_Timeout {
            get {
                return ResourceManager.GetString("ERR_Timeout");
            }
        }
        
        internal static string EXIT_Aborted {
            get {
                return ResourceManager.GetString("EXIT_Aborted");
            }
        }
        
        internal static string EXIT_DownloadedUpgrade {
            get {
                return ResourceManager.GetString("EXIT_DownloadedUpgrade");
            }
        }
        
        internal static string EXIT_Error {
            get {
                return ResourceManager.GetString("EXIT_Error");
            }
        }
        
        internal static string EXIT_ToUpdate {
            get {
                return ResourceManager.GetString("EXIT_ToUpdate");
            }
        }
        
        internal static string EXIT_ToUpdateForPayment {
            get {
                return ResourceManager.GetString("EXIT_ToUpdateForPayment");
            }
        }
        
        internal static string EXIT_ToUpdateToPreviousRelease {
            get {
                return ResourceManager.GetString("EXIT_ToUpdateToPreviousRelease");
            }
        }
        
        internal static string EXIT_Updated {
            get {
                return ResourceManager.GetString("EXIT_Updated");
            }
        }
        
        internal static string FTP_Aborted {
            get {
                return ResourceManager.GetString("FTP_Aborted");
            }
        }
        
        internal static string FTP_BtnAbort {
            get {
                return ResourceManager.GetString("FTP_BtnAbort");
            }
        }
        
        internal static string FTP_BtnClose {
            get {
                return ResourceManager.GetString("FTP_BtnClose");
            }
        }
        
        internal static string FTP_Complete {
            get {
                return ResourceManager.GetString("FTP_Complete");
            }
        }
        
        internal static string FTP_Connected {
            get {
                return ResourceManager.GetString("FTP_Connected");
            }
        }
        
        internal static string FTP_Error {
            get {
                return ResourceManager.GetString("FTP_Error");
            }
        }
        
        internal static string FTP_Text {
            get {
                return ResourceManager.GetString("FTP_Text");
            }
        }
        
        internal static string FTP_ToAbort {
            get {
                return ResourceManager.GetString("FTP_ToAbort");
            }
        }
        
        internal static string LINK_Dwnl {
            get {
                return ResourceManager.GetString("LINK_Dwnl");
            }
        }
        
        internal static string LINK_Info {
            get {
                return ResourceManager.GetString("LINK_Info");
            }
        }
        
        internal static string MSG_Abort {
            get {
                return ResourceManager.GetString("MSG_Abort");
            }
        }
        
        internal static string MSG_ERR {
            get {
                return ResourceManager.GetString("MSG_ERR");
            }
        }
        
        internal static string MSG_Error {
            get {
                return ResourceManager.GetString("MSG_Error");
            }
        }
        
        internal static string MSG_Manual {
            get {
                return ResourceManager.GetString("MSG_Manual");
            }
        }
        
        internal static string MSG_Warning {
            get {
                return ResourceManager.GetString("MSG_Warning");
            }
        }
        
        internal static string Necessary {
            get {
                return ResourceManager.GetString("Necessary");
            }
        }
        
        internal static string Recommended {
            get {
                return ResourceManager.GetString("Recommended");
            }
        }
        
        internal static string RUN_Aborted {
            get {
                return ResourceManager.GetString("RUN_Aborted");
            }
        }
        
        internal static string RUN_Finish {
            get {
                return ResourceManager.GetString("RUN_Finish");
            }
        }
        
        internal static string RUN_Init {
            get {
                return ResourceManager.GetString("RUN_Init");
            }
        }
        
        internal static string RUN_Search {
            get {
                return ResourceManager.GetString("RUN_Search");
            }
        }
    }
}
