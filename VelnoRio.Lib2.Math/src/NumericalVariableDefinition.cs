using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Describe a numerical variable
    /// </summary>
    public class NumericalVariableDefinition
    {
        private string key;
        private Range range;
        private double defVal;

        /// <summary>
        /// Range starts as 0..0 and key as null, so an item made this way cannot be added to a
        /// keyed collection until Key is set.
        /// </summary>
        public NumericalVariableDefinition()
        {
            range = new Range();
        }

        /// <summary>
        /// Initialize an instance with input
        /// </summary>
        /// <param name="key">key of numerical variable</param>
        /// <param name="range">possible range of numerical variable</param>
        /// <param name="defVal">default value (defVal must be in range)</param>
        public NumericalVariableDefinition(string key, Range range, double defVal)
        {
            this.key = key;
            // The range is stored by reference, not copied, so later changes to the caller's Range
            // show here; defVal is not checked against it.
            this.range = range;
            this.defVal = defVal;
        }

        /// <summary>
        /// key of numerical variable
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
        /// Gets or sets possible values range for a numeric variable
        /// </summary>
        public Range Range
        {
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }

        /// <summary>
        /// Gets or sets default value for a numeric variable
        /// </summary>
        public double DefaultValue
        {
            get
            {
                return defVal;
            }
            set
            {
                defVal = value;
            }
        }
    }
}
