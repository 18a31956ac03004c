using System;
using System.Collections.ObjectModel;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Collection of NumericalVariableDefinition objects
    /// </summary>
    public class NumericalVariableDefinitionCollection : KeyedCollection<string, NumericalVariableDefinition>
    {
        /// <summary>
        /// Return the unique key (id) for the input item
        /// </summary>
        /// <param name="item">NumericalVariableDefinition object from which I want the unique key</param>
        /// <returns>NumericalVariableDefinition unique key (id)</returns>
        protected override string GetKeyForItem(NumericalVariableDefinition item)
        {
            // The key is read when an item is added, so changing Key on an item already in the
            // collection leaves it filed under its old key; duplicate keys throw on add.
            return item.Key;
        }
    }
}
