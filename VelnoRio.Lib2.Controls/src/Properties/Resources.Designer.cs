namespace VelnoRio.Lib2.Controls.Properties {
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per le risorse di Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("VelnoRio.Lib2.Controls.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string DataDecSepComma {
            get {
                return ResourceManager.GetString("DataDecSepComma");
            }
        }
        
        internal static string DataDecSepPoint {
            get {
                return ResourceManager.GetString("DataDecSepPoint");
            }
        }
        
        internal static System.Drawing.Icon warning {
            get {
                return ((System.Drawing.Icon)(ResourceManager.GetObject("warning")));
            }
        }
    }
}
