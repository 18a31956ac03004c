using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Utilities class for maths
    /// </summary>
    public class Helper
    {
        #region Members

        /// <summary>
        /// Returns true if input number is odd (not even)
        /// </summary>
        /// <param name="number">the number to check for odd/even</param>
        /// <returns></returns>
        public static bool IsOdd(int number)
        {
            // Compares with zero, not 1, because % of a negative odd number gives -1.
            return !((number % 2) == 0);
        }
        #endregion
    }
}
