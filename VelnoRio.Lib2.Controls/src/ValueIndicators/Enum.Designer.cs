namespace VelnoRio.Lib2.Controls.valueIndicators {
    using System;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e simili.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.NET.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il proprio progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Enum {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Enum() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelnoRio.Lib2.Controls.valueIndicators.Enum", typeof(Enum).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorsa fortemente tipizzata.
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
        ///   Cerca una stringa localizzata simile a @1day.
        /// </summary>
        internal static string ResetMinMaxRecord_Day1 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Day1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @10day.
        /// </summary>
        internal static string ResetMinMaxRecord_Day10 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Day10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @1hour.
        /// </summary>
        internal static string ResetMinMaxRecord_Hour1 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Hour1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @12hour.
        /// </summary>
        internal static string ResetMinMaxRecord_Hour12 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Hour12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @3hour.
        /// </summary>
        internal static string ResetMinMaxRecord_Hour3 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Hour3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @6hour.
        /// </summary>
        internal static string ResetMinMaxRecord_Hour6 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Hour6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @1minute.
        /// </summary>
        internal static string ResetMinMaxRecord_Min1 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Min1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @10minute.
        /// </summary>
        internal static string ResetMinMaxRecord_Min10 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Min10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a @1Month.
        /// </summary>
        internal static string ResetMinMaxRecord_Month1 {
            get {
                return ResourceManager.GetString("ResetMinMaxRecord_Month1", resourceCulture);
            }
        }
    }
}
