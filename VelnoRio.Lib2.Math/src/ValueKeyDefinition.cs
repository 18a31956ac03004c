using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Associate a key(string) to a double value
    /// </summary>
    public class ValueKeyDefinition
    {
        private string key;
        private double val;

        /// <summary>
        /// The key stays null, and the keyed collection rejects a null key.
        /// </summary>
        public ValueKeyDefinition()
        {
        }

        /// <summary>
        /// Initialize an instance with input values
        /// </summary>
        /// <param name="key">unique key</param>
        /// <param name="val">value correlated to key</param>
        public ValueKeyDefinition(string key, double val)
        {
            this.key = key;
            this.val = val;
        }

        /// <summary>
        /// Gets/Sets the Key element
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        /// <summary>
        /// Gets/Sets the value associated to key element
        /// </summary>
        public double Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }
    }
}
