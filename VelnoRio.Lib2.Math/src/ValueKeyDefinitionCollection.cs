using System;
using System.Collections.ObjectModel;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Collection of ValueKeyDefinition objects
    /// </summary>
    public class ValueKeyDefinitionCollection : KeyedCollection<string, ValueKeyDefinition>
    {
        /// <summary>
        /// Return the unique key (id) for the input item
        /// </summary>
        /// <param name="item">ValueKeyDefinition object from which I want the unique key</param>
        /// <returns>ValueKeyDefinition unique key (id)</returns>
        protected override string GetKeyForItem(ValueKeyDefinition item)
        {
            // Duplicate keys throw on add, and changing Key after adding does not re-index the
            // item.
            return item.Key;
        }
    }
}
