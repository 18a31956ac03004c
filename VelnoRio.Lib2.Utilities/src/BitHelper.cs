using System;
using System.Collections;

namespace VelnoRio.Lib2.Utilities
{
	/// <summary>
	/// Summary description for BitHelper
	/// </summary>
	public class BitHelper
	{
        /// <summary>
        /// Converts an integer into an array of booleans that represents its bits.
        /// </summary>
        /// <param name="value">The integer to convert.</param>
        /// <returns>True if the ith bit is 1; otherwise, false.</returns>
        public static bool[] GetBoolArrayFromInteger(int value)
		{
			// Always 32 entries, with index 0 the least significant bit: 5 gives true, false,
			// true, then false.
			BitArray bits = new BitArray(new int[] { value });
			bool[] binaryStr = new bool[bits.Count];
			bits.CopyTo(binaryStr, 0);
			return binaryStr;
		}

        /// <summary>
        /// Converts an boolean array into the corresponding integer needed to set those bit flags.
        /// </summary>
        /// <param name="values">An array where each item represents an ON (true) or OFF (false) state.</param>
        /// <returns>The integer that corresponds to the binary string representation of the array.</returns>
        public static int GetIntFromBitArray(bool[] values)
        {
            // More than 32 values throw ArgumentException. Fewer values fill the low bits and the
            // rest stay 0.
            return GetIntFromBitArray(new BitArray(values));
        }

        /// <summary>
        /// Returns the integer value corresponding to a string of bits.
        /// </summary>
        /// <param name="bitArray">The BitArray containing bits.</param>
        /// <returns>The corresponding integer of the string of bits.</returns>
        public static int GetIntFromBitArray(BitArray bitArray)
        {
            if (bitArray.Length > 32)
                throw new ArgumentException("Argument length shall be at most 32 bits.");

            int[] array = new int[1];
            // Setting bit 31 yields a negative int.
            bitArray.CopyTo(array, 0);
            return array[0];
        }

        /// <summary>
        /// Converts an integer into a string that represents its bits of type of binary string.
        /// </summary>
        /// <param name="value">The integer to convert.</param>
        /// <returns>A string that represents its bits of type of binary string.</returns>
        public static string GetBitStringFromInteger(int value)
        {
            // No leading zeros, and negatives print in two's complement: 5 gives "101", -1 gives
            // 32 ones.
            return Convert.ToString(value, 2);
        }

	}
}
