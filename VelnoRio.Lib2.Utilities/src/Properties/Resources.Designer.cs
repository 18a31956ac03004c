namespace VelnoRio.Lib2.Utilities.Properties {
    using System;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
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
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelnoRio.Lib2.Utilities.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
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
        ///   Cerca una stringa localizzata simile a Uno o piÃ¹ errori si sono verificati durante l&apos;attivitÃ  di serializzazione.
        /// </summary>
        internal static string SerializeGeneralError {
            get {
                return ResourceManager.GetString("SerializeGeneralError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non Ã¨ stato trovato nessun elemento da salvare.
        /// </summary>
        internal static string SerializeNoNodesError {
            get {
                return ResourceManager.GetString("SerializeNoNodesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nessun elemento trovato.
        /// </summary>
        internal static string SerializeNoNodesTitle {
            get {
                return ResourceManager.GetString("SerializeNoNodesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cannot create object: no type found in dictionary by key {0}.
        /// </summary>
        internal static string SerializeParseGeneralError {
            get {
                return ResourceManager.GetString("SerializeParseGeneralError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cannot create XML object: no type found in dictionary by key {0}.
        /// </summary>
        internal static string SerializeParseGeneralErrorXML {
            get {
                return ResourceManager.GetString("SerializeParseGeneralErrorXML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Parsing error.
        /// </summary>
        internal static string SerializeSingleItemErrorTitle {
            get {
                return ResourceManager.GetString("SerializeSingleItemErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Type name not found {0}.
        /// </summary>
        internal static string SerializeSingleItemParseErrorTitle {
            get {
                return ResourceManager.GetString("SerializeSingleItemParseErrorTitle", resourceCulture);
            }
        }
    }
}
