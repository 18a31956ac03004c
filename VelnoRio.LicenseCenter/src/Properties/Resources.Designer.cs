namespace VelnoRio.LicenseCenter.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelnoRio.LicenseCenter.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Application {
            get {
                object obj = ResourceManager.GetObject("Application", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string BrowserDl {
            get {
                return ResourceManager.GetString("BrowserDl", resourceCulture);
            }
        }
        
        internal static string BrowserProd {
            get {
                return ResourceManager.GetString("BrowserProd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Close {
            get {
                object obj = ResourceManager.GetObject("Close", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string DataLoggerColumn {
            get {
                return ResourceManager.GetString("DataLoggerColumn", resourceCulture);
            }
        }
        
        internal static string DataloggerLicensed {
            get {
                return ResourceManager.GetString("DataloggerLicensed", resourceCulture);
            }
        }
        
        internal static string DwnlError {
            get {
                return ResourceManager.GetString("DwnlError", resourceCulture);
            }
        }
        
        internal static string DwnlGenError {
            get {
                return ResourceManager.GetString("DwnlGenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon export {
            get {
                object obj = ResourceManager.GetObject("export", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon FactoryMatr {
            get {
                object obj = ResourceManager.GetObject("FactoryMatr", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string FormExport_Added {
            get {
                return ResourceManager.GetString("FormExport_Added", resourceCulture);
            }
        }
        
        internal static string FormExport_Close {
            get {
                return ResourceManager.GetString("FormExport_Close", resourceCulture);
            }
        }
        
        internal static string FormExport_Export {
            get {
                return ResourceManager.GetString("FormExport_Export", resourceCulture);
            }
        }
        
        internal static string FormExport_ExportERR {
            get {
                return ResourceManager.GetString("FormExport_ExportERR", resourceCulture);
            }
        }
        
        internal static string FormExport_ExportInfo {
            get {
                return ResourceManager.GetString("FormExport_ExportInfo", resourceCulture);
            }
        }
        
        internal static string FormExport_ExportOK {
            get {
                return ResourceManager.GetString("FormExport_ExportOK", resourceCulture);
            }
        }
        
        internal static string FormExport_Import {
            get {
                return ResourceManager.GetString("FormExport_Import", resourceCulture);
            }
        }
        
        internal static string FormExport_ImportERR {
            get {
                return ResourceManager.GetString("FormExport_ImportERR", resourceCulture);
            }
        }
        
        internal static string FormExport_ImportInfo {
            get {
                return ResourceManager.GetString("FormExport_ImportInfo", resourceCulture);
            }
        }
        
        internal static string FormExport_NOSEL {
            get {
                return ResourceManager.GetString("FormExport_NOSEL", resourceCulture);
            }
        }
        
        internal static string FormExport_Title {
            get {
                return ResourceManager.GetString("FormExport_Title", resourceCulture);
            }
        }
        
        internal static string FormImport_Added {
            get {
                return ResourceManager.GetString("FormImport_Added", resourceCulture);
            }
        }
        
        internal static string FormImport_NotInstalled {
            get {
                return ResourceManager.GetString("FormImport_NotInstalled", resourceCulture);
            }
        }
        
        internal static string FormImport_Title {
            get {
                return ResourceManager.GetString("FormImport_Title", resourceCulture);
            }
        }
        
        internal static string FormImprot_ImportOK {
            get {
                return ResourceManager.GetString("FormImprot_ImportOK", resourceCulture);
            }
        }
        
        internal static string GeneralError {
            get {
                return ResourceManager.GetString("GeneralError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon import {
            get {
                object obj = ResourceManager.GetObject("import", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Import_NoManifest {
            get {
                return ResourceManager.GetString("Import_NoManifest", resourceCulture);
            }
        }
        
        internal static string NoFileHelp {
            get {
                return ResourceManager.GetString("NoFileHelp", resourceCulture);
            }
        }
        
        internal static string NoLicenseCode {
            get {
                return ResourceManager.GetString("NoLicenseCode", resourceCulture);
            }
        }
        
        internal static string ProductColumn {
            get {
                return ResourceManager.GetString("ProductColumn", resourceCulture);
            }
        }
        
        internal static string ProductDescription {
            get {
                return ResourceManager.GetString("ProductDescription", resourceCulture);
            }
        }
        
        internal static string ProductLicensed {
            get {
                return ResourceManager.GetString("ProductLicensed", resourceCulture);
            }
        }
        
        internal static string RepDoubleLine {
            get {
                return ResourceManager.GetString("RepDoubleLine", resourceCulture);
            }
        }
        
        internal static string RepSingleLine {
            get {
                return ResourceManager.GetString("RepSingleLine", resourceCulture);
            }
        }
        
        internal static string RepTitle {
            get {
                return ResourceManager.GetString("RepTitle", resourceCulture);
            }
        }
    }
}
