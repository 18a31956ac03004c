namespace VelnoRio.UpdateCenter.Monitor.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelnoRio.UpdateCenter.Monitor.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string InfoWarning {
            get {
                return ResourceManager.GetString("InfoWarning", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon LSIerror {
            get {
                object obj = ResourceManager.GetObject("LSIerror", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap LSIlogo {
            get {
                object obj = ResourceManager.GetObject("LSIlogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon LSIok {
            get {
                object obj = ResourceManager.GetObject("LSIok", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LSIsearch {
            get {
                object obj = ResourceManager.GetObject("LSIsearch", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon LSIwarning {
            get {
                object obj = ResourceManager.GetObject("LSIwarning", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string NotifyText {
            get {
                return ResourceManager.GetString("NotifyText", resourceCulture);
            }
        }
        
        internal static string NotifyTextError {
            get {
                return ResourceManager.GetString("NotifyTextError", resourceCulture);
            }
        }
        
        internal static string NotifyTextUpdated {
            get {
                return ResourceManager.GetString("NotifyTextUpdated", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PopupError {
            get {
                object obj = ResourceManager.GetObject("PopupError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PopupOk {
            get {
                object obj = ResourceManager.GetObject("PopupOk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PopupWarning {
            get {
                object obj = ResourceManager.GetObject("PopupWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ProductDescription {
            get {
                return ResourceManager.GetString("ProductDescription", resourceCulture);
            }
        }
        
        internal static string ToolTip {
            get {
                return ResourceManager.GetString("ToolTip", resourceCulture);
            }
        }
        
        internal static string ToolTipError {
            get {
                return ResourceManager.GetString("ToolTipError", resourceCulture);
            }
        }
        
        internal static string ToolTipSearching {
            get {
                return ResourceManager.GetString("ToolTipSearching", resourceCulture);
            }
        }
        
        internal static string ToolTipWrn {
            get {
                return ResourceManager.GetString("ToolTipWrn", resourceCulture);
            }
        }
        
        internal static string UnableToOpen {
            get {
                return ResourceManager.GetString("UnableToOpen", resourceCulture);
            }
        }
    }
}
