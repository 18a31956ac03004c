namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    /// <summary>
    /// Interface di controlli dotati di livelli: 
    /// un livello identificato da un valore identifica una colore di un gradiente definito da diversi livelli.
    /// Ogni livello di gradiente ha un colore di partenza ed uno di arrivo che inglobano i 
    /// colori degli altri livelli
    /// </summary>
    public interface IControlWithLevel
    {
        /// <summary>
        /// Collezione di valori per i colori di background della barra o etichetta
        /// Per ogni livello esiste la possibilità di definire un colore di partenza
        /// ed uno di arrivo per creare sfumature
        /// </summary>
        ControlLevelItem[] Levels { get; set; }
        /// <summary>
        /// Imposta il livello corrente in ragione del valore passato
        /// ed in ragione dei valori di livello lowLevel e hiLevel
        /// </summary>
        void SetLevel(float value, bool Error);
        /// <summary>
        /// percentuale di divisione tra oltre il limite e sotto il limite
        /// </summary>
        int DimPercSeparator { get; set; }

        /// <summary>
        /// Flag that sits beside DimPercSeparator, the percentage that splits the over-limit part
        /// from the under-limit part. The contract does not define its effect, so check the
        /// implementations of SetLevel before changing how it is read or set.
        /// </summary>
        bool IsUnder { get; set; }
    }
}
