using System;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    /// <summary>
    /// Interfaccia per controlli con un array di valori e datasource
    /// Il controllo che espone questa interfaccia oltre a gestire un array di valori (di qualunque tipo) 
    /// gestisce anche la collezione dei datasource
    /// </summary>
    public interface IControlWithValuesArray
    {
        /// <summary>
        /// index and key are parallel arrays that pair each value slot with its data source key.
        /// </summary>
        void SetArrayDatasources(int[] index, string[] key);
        int GetNewArrayIndex(string sourceKey);
        /// <summary>
        /// The error flag is not part of this call and is set separately through SetError.
        /// </summary>
        void SetValue(int Index, float Value, DateTime dt);
        float GetValue(int Index);
        DateTime GetValueDate(int Index);

        void SetError(int Index, bool Error);
        bool GetError(int Index);

        int NrValues { get; }
    }
}
