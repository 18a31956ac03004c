namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Formati di presentazione della data in vari formati.
    /// </summary>
    public enum DateFormats
    {
        /// <summary>
        /// Formato predefinito di visualizzazione data.
        /// </summary>
        Local = 0,
        /// <summary>
        /// Formato data ISO 8601: YYYY-MM-DD.
        /// </summary>
        ISO_8601,
        /// <summary>
        /// Formato data: YY-MM-DD..
        /// </summary>
        YMD,
        /// <summary>
        /// Formato data: MM-DD-YY.
        /// </summary>
        MDY,
        /// <summary>
        /// Formato data: DD-MM-YY.
        /// </summary>
        DMY,
        /// <summary>
        /// Formato data personalizzato.
        /// </summary>
        Custom
    }
}
namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Implementers expose the single string used when comparing items by name.
    /// </summary>
    public interface INameComparer
    {
        string NameToCompare { get; }
    }
    /// <summary>
    /// Delegate utilizzato per verificare se esiste già in una list un nome.
    /// Serve per risparmiare la scrittura di una classe apposta per implementare questo
    /// tipo di ricerca.
    /// </summary>
    /// <param name="name">Nome da verificare.</param>
    /// <param name="ar">Oggetto Array  (deve impementare IEnumerable) da scandagliare.</param>
    /// <returns>Vero se già esiste, altrimenti restituisce falso.</returns>
    public delegate bool ExistNameArrayDelegate(string name, System.Array ar);
    /// <summary>
    /// Delegate utilizzato per verificare se esiste già in una list un nome.
    /// Serve per risparmiare la scrittura di una classe apposta per implementare questo
    /// tipo di ricerca.
    /// </summary>
    /// <param name="name">Nome da verificare</param>
    /// <returns>Vero se già esiste, altrimenti restituisce falso.</returns>
    public delegate bool ExistNameDelegate(string name);
    /// <summary>
    /// Delegate utilizzato per verificare se esiste già in una list un nome.
    /// Serve per risparmiare la scrittura di una classe apposta per implementare questo
    /// tipo di ricerca.
    /// </summary>
    /// <param name="name">Nome da verificare.</param>
    /// <param name="list">Collection da scandagliare.</param>
    /// <returns>Vero se già esiste, altrimenti restituisce falso.</returns>
    public delegate bool ExistNameListDelegate(string name, System.Collections.ICollection list);
}
namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Pairs display text with an arbitrary value and a selection flag.
    /// </summary>
    public interface ITextValue
    {
        string Text { get; set; }
        /// <summary>
        /// Typed as object, so value types are boxed and readers must cast back.
        /// </summary>
        object Value { get; set; }
        bool Selected { get; set; }
        /// <summary>
        /// Every class already satisfies this through object.ToString, so declaring it forces no
        /// override; it only exposes the call on the interface.
        /// </summary>
        string ToString();
    }
}
namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Tipi di messaggio, e quindi di uscita nella 'MessageForm'.
    /// </summary>
    public enum MessageListType
    {
        /// <summary>
        /// Implicit values 0, 1, 2 follow declaration order; reordering changes any stored or
        /// compared numeric value.
        /// </summary>
        Ok,
        Warning,
        Error
    }
    /// <summary>
    /// Tipi di testo all'interno della form 'MessageForm'.
    /// </summary>
    public enum TextModes
    {
        /// <summary>
        /// Solo titolo principale.
        /// </summary>
        Title,
        /// <summary>
        /// Solo testo.
        /// </summary>
        Text,
        /// <summary>
        /// Sia titolo sia testo.
        /// </summary>
        Both
    }
}
