using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Evaluator of Function Defined As Table
    /// </summary>
    public class FDTevaluator
    {
        /// <summary>
        /// Calculate a polinomial
        /// </summary>
        /// <param name="x">Polinomial x</param>
        /// <param name="coefficients">Polinomial coefficients to use</param>
        /// <returns></returns>
        public static double CalcPolinomial(double x, double[] coefficients)
        {
            // A null array throws NullReferenceException here before this check runs.
            if (coefficients.Length < 1)
            {
                throw new ArgumentOutOfRangeException("coefficients", coefficients.Length, "Coefficients must contains 1 or more values");
            }

            int count = coefficients.Length;
            // Horner evaluation with coefficients in ascending power order: {1, 2, 3} at x = 2
            // gives (3*2 + 2)*2 + 1 = 17.
            double returnVal = coefficients[--count];
            while (count > 0)
            {
                returnVal = (x * returnVal) + coefficients[--count];
            }
            return returnVal;
        }

        /// <summary>
        /// Defines a single point of interpolation function
        /// </summary>
        public struct InterpSingleRow : IComparable<InterpSingleRow>
        {
            /// <summary>
            /// Input of the interpolation function
            /// </summary>
            public double InValue;
            /// <summary>
            /// Output of the interpolation function
            /// </summary>
            public double OutValue;

            /// <summary>
            /// Initialize a single instance
            /// </summary>
            /// <param name="inValue">Input value</param>
            /// <param name="outValue">Output value associated to the input value</param>
            public InterpSingleRow(double inValue, double outValue)
            {
                InValue = inValue;
                OutValue = outValue;
            }

            /// <summary>
            /// Compares two objects
            /// </summary>
            /// <param name="other">InterpSingleRow instance to compare with</param>
            /// <returns>Returns &lt; 0 if this instance precedes other in the sort order,
            /// 0 if this instance and other occur in the same order, &gt; 0 otherwise</returns>
            public int CompareTo(InterpSingleRow other)
            {
                if (InValue < other.InValue)
                {
                    return -1;
                }
                else if (InValue > other.InValue)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Calc the output value of the defined interpolation function at a given input values
        /// </summary>
        /// <param name="x">input value</param>
        /// <param name="tableValues">Input-Output values to use for interpolation</param>
        /// <returns></returns>
        public static double CalcInterpolation(double x, InterpSingleRow[] tableValues)
        {
            if (tableValues.Length < 2)
            {
                throw new ArgumentOutOfRangeException("tableValues", tableValues.Length, "TableValues must contains 2 or more values");
            }

            // Outside the table the end outputs are returned unchanged, so there is no
            // extrapolation.
            if (x <= tableValues[0].InValue)
            {
                return tableValues[0].OutValue;
            }
            else if (x >= tableValues[tableValues.Length - 1].InValue)
            {
                return tableValues[tableValues.Length - 1].OutValue;
            }

            // BinarySearch requires the table sorted by InValue ascending; unsorted input gives
            // wrong segments without any error.
            int index = Array.BinarySearch<InterpSingleRow>(tableValues, new InterpSingleRow(x, 0));
            // The complement of a negative result is the first row with a larger InValue; the
            // bounds checks above guarantee it lies between 1 and Length - 1, so index - 1 is
            // valid.
            if(index < 0)
                index = ~index;

            double x1 = tableValues[index - 1].InValue;
            double x2 = tableValues[index].InValue;
            double y1 = tableValues[index - 1].OutValue;
            double y2 = tableValues[index].OutValue;

            // On an exact match the left point is the row below, so the line passes through the
            // matched row and returns its OutValue.
            return y1 + ((y2 - y1) / (x2 - x1)) * (x - x1);
        }
    }
}
