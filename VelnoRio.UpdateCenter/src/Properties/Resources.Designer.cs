namespace VelnoRio.UpdateCenter.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelnoRio.UpdateCenter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AllInError {
            get {
                return ResourceManager.GetString("AllInError", resourceCulture);
            }
        }
        
        internal static string AlmostOneOnError {
            get {
                return ResourceManager.GetString("AlmostOneOnError", resourceCulture);
            }
        }
        
        internal static string CleanRegistryEntries {
            get {
                return ResourceManager.GetString("CleanRegistryEntries", resourceCulture);
            }
        }
        
        internal static string CloseMonitor {
            get {
                return ResourceManager.GetString("CloseMonitor", resourceCulture);
            }
        }
        
        internal static string DESC_AvRel {
            get {
                return ResourceManager.GetString("DESC_AvRel", resourceCulture);
            }
        }
        
        internal static string DESC_Dim {
            get {
                return ResourceManager.GetString("DESC_Dim", resourceCulture);
            }
        }
        
        internal static string DESC_NotUpdatable {
            get {
                return ResourceManager.GetString("DESC_NotUpdatable", resourceCulture);
            }
        }
        
        internal static string DESC_ToUpdate {
            get {
                return ResourceManager.GetString("DESC_ToUpdate", resourceCulture);
            }
        }
        
        internal static string DESC_Type {
            get {
                return ResourceManager.GetString("DESC_Type", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon DisconnectedIcon {
            get {
                object obj = ResourceManager.GetObject("DisconnectedIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string DWN_Abort {
            get {
                return ResourceManager.GetString("DWN_Abort", resourceCulture);
            }
        }
        
        internal static string DWN_AlreadyDown {
            get {
                return ResourceManager.GetString("DWN_AlreadyDown", resourceCulture);
            }
        }
        
        internal static string DWN_Close {
            get {
                return ResourceManager.GetString("DWN_Close", resourceCulture);
            }
        }
        
        internal static string DWN_CloseProcesses {
            get {
                return ResourceManager.GetString("DWN_CloseProcesses", resourceCulture);
            }
        }
        
        internal static string DWN_Error {
            get {
                return ResourceManager.GetString("DWN_Error", resourceCulture);
            }
        }
        
        internal static string DWN_Install {
            get {
                return ResourceManager.GetString("DWN_Install", resourceCulture);
            }
        }
        
        internal static string DWN_Start {
            get {
                return ResourceManager.GetString("DWN_Start", resourceCulture);
            }
        }
        
        internal static string EXIT_Error {
            get {
                return ResourceManager.GetString("EXIT_Error", resourceCulture);
            }
        }
        
        internal static string EXIT_Updated {
            get {
                return ResourceManager.GetString("EXIT_Updated", resourceCulture);
            }
        }
        
        internal static string InfoWarning {
            get {
                return ResourceManager.GetString("InfoWarning", resourceCulture);
            }
        }
        
        internal static string INST_Error {
            get {
                return ResourceManager.GetString("INST_Error", resourceCulture);
            }
        }
        
        internal static string ListError {
            get {
                return ResourceManager.GetString("ListError", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ZENMETIX_logo {
            get {
                object obj = ResourceManager.GetObject("ZENMETIX logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Marginal {
            get {
                return ResourceManager.GetString("Marginal", resourceCulture);
            }
        }
        
        internal static string MarginalEnum {
            get {
                return ResourceManager.GetString("MarginalEnum", resourceCulture);
            }
        }
        
        internal static string Necessary {
            get {
                return ResourceManager.GetString("Necessary", resourceCulture);
            }
        }
        
        internal static string NecessaryButNot {
            get {
                return ResourceManager.GetString("NecessaryButNot", resourceCulture);
            }
        }
        
        internal static string NecessaryEnum {
            get {
                return ResourceManager.GetString("NecessaryEnum", resourceCulture);
            }
        }
        
        internal static string NotifyText {
            get {
                return ResourceManager.GetString("NotifyText", resourceCulture);
            }
        }
        
        internal static string ProductDescription {
            get {
                return ResourceManager.GetString("ProductDescription", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon ProductInfoIcon {
            get {
                object obj = ResourceManager.GetObject("ProductInfoIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon RefreshIcon {
            get {
                object obj = ResourceManager.GetObject("RefreshIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }
        
        internal static string SearchinProd {
            get {
                return ResourceManager.GetString("SearchinProd", resourceCulture);
            }
        }
        
        internal static string SlefUpdate {
            get {
                return ResourceManager.GetString("SlefUpdate", resourceCulture);
            }
        }
        
        internal static string ToolTip {
            get {
                return ResourceManager.GetString("ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolTipWrn {
            get {
                return ResourceManager.GetString("ToolTipWrn", resourceCulture);
            }
        }
        
        internal static string ToUpdate {
            get {
                return ResourceManager.GetString("ToUpdate", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ToUpdateIcon {
            get {
                object obj = ResourceManager.GetObject("ToUpdateIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UnableToClean {
            get {
                return ResourceManager.GetString("UnableToClean", resourceCulture);
            }
        }
        
        internal static string Uninstalled {
            get {
                return ResourceManager.GetString("Uninstalled", resourceCulture);
            }
        }
        
        internal static string Updated {
            get {
                return ResourceManager.GetString("Updated", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon UpdatedIcon {
            get {
                object obj = ResourceManager.GetObject("UpdatedIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
