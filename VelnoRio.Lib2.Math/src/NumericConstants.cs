using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Collection of standard constants defined for application safety
    /// </summary>
    public class NumericConstants
    {
        /// <summary>
        /// Value in Kelvin of Zero
        /// </summary>
        public const double ZeroKelvin = 273.16;

        public const double StandardPressure = 101.325;

        /// <summary>
        /// Marker values for error and missing readings.
        /// </summary>
        public readonly static double HiLevelErrVal = -999999;

        public readonly static double HiLevelMissingVal = -999990;

        /// <summary>
        /// The Stefan–Boltzmann constant in W m-2 K-4, despite the name.
        /// </summary>
        public const double KBoltzmann = 5.67e-8;

    }
}
