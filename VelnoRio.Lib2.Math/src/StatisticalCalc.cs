/*
 * Keeps running statistics over a sliding window of the most recent values, which are stored in a
 * DoubleCircularArray. Each insertion updates a running sum and a running sum of squares, so
 * Average and StdDev cost no pass over the data. When the array reports that it pushed out an old
 * value, that value's share is subtracted from both sums. Min and max are widened as values
 * arrive, and the window is rescanned only when the evicted value was the current extreme. Two
 * static helpers compute the same figures once over a plain array and skip a sentinel value.
 */
using System;
using Vallerio.AppSettings;

namespace VelnoRio.Lib2.Math
{
    public class StatisticalCalc
    {
        /// <summary>
        /// Sum of the values now in the window; sigmaQuadro holds the sum of their squares.
        /// </summary>
        private double sigma;
        private double sigmaQuadro;
        /// <summary>
        /// Start at the opposite limits so the first inserted value replaces both extremes.
        /// </summary>
        private double min;
        private double max;
        private DoubleCircularArray dca;

        public StatisticalCalc(int size)
        {
            dca= new DoubleCircularArray(size);
            SetInitialCondition();
        }

        private void SetInitialCondition()
        {
            sigma = 0.0;
            sigmaQuadro = 0.0;
            min = double.MaxValue;
            max = double.MinValue;
        }

        public int Size
        {
            get { return dca.Size; }
            set 
            {
                // A size below 1 is rejected. Setting the current size returns early and keeps the
                // accumulated statistics. Any other size clears the sums and extremes.
                if (value < 1) throw new ArgumentOutOfRangeException("Value must be greater than 0", "Size");
                if (value == dca.Size) return;
                dca.Size = value;
                SetInitialCondition();
            }
        }
        /// <summary>
        /// Average, Min, Max and Delta throw while the window is empty, so the double.MaxValue and
        /// double.MinValue starting values are never returned.
        /// </summary>
        [NotSaveableAttributes()]
        public double Average
        {
            get { if (dca.NumValues == 0) throw new Exception("Array is currently empty"); return sigma / dca.NumValues; }
        }
        [NotSaveableAttributes()]
        public double Min
        {
            get { if (dca.NumValues == 0) throw new Exception("Array is currently empty"); return min; }
        }
        [NotSaveableAttributes()]
        public double Max
        {
            get { if (dca.NumValues == 0) throw new Exception("Array is currently empty"); return max; }
        }
        [NotSaveableAttributes()]
        public double Delta
        {
            get { if (dca.NumValues == 0) throw new Exception("Array is currently empty"); return max - min; }
        }
        [NotSaveableAttributes()]
        public double StdDev
        {
            get 
            {
                // This is the sample variance, (sum of squares - sum²/n) / (n - 1). Example: for
                // 1, 2 and 3, sigma is 6, sigmaQuadro is 14 and expectedValue is 6·2 = 12, giving
                // (14 - 12) / 2 = 1 and a result of 1.
                if (dca.NumValues < 2) return 0.0;
                double expectedValue= sigma * Average;
                double deviation = (sigmaQuadro + expectedValue - 2 * expectedValue) / (dca.NumValues - 1); //devianza
                // Floating-point cancellation can leave a tiny negative variance; it is reported
                // as 0 instead of passing a negative value to Sqrt.
                if (deviation < 0) return 0;
                return System.Math.Sqrt(deviation);
            }
        }
        [NotSaveableAttributes()]
        public int NumValues
        {
            get { return dca.NumValues; }
        }
        [NotSaveableAttributes()]
        public bool Full
        {
            get { return dca.Full; }
        }

        public void Reset()
        {
            SetInitialCondition();
            dca.Reset();
        }

        public void InsertValue(double NewVal)
        {

            // A new value can only widen the range, so the extremes are updated before any
            // eviction is handled.
            if (max < NewVal) max = NewVal;
            if (min > NewVal) min = NewVal;

            double OldVal;
            // A true result hands back in OldVal the value that left the full window, and its
            // share is removed from both sums.
            if (dca.InsertValue(NewVal, out OldVal))
            {
                sigma -= OldVal;
                sigmaQuadro -= OldVal * OldVal;

                // For finite values, a difference below double.Epsilon means exact equality. The
                // window is rescanned, after the insertion call, only when the value that left was
                // the current maximum.
                if (System.Math.Abs(OldVal - max) < double.Epsilon)
                {
                    //inefficiente method for retrieving max 
                    max = double.MinValue;
                    for (int i = 0; i < dca.NumValues; i++)
                    {
                        double val = dca[i];
                        if (max < val)
                            max = val;
                    }
                }

                // The same rescan, done for the minimum.
                if (System.Math.Abs(OldVal - min) < double.Epsilon)
                {
                    //inefficiente method for retrieving min 
                    min = double.MaxValue;
                    for (int i = 0; i < dca.NumValues; i++)
                    {
                        double val = dca[i];
                        if (min > val)
                            min = val;
                    }
                }
            }
            sigma += NewVal;
            sigmaQuadro += NewVal * NewVal;
        }

        /// <summary>
        /// Values equal to noVal are skipped. Example: with {1, -999, 3} and noVal -999, the result
        /// is Min 1, Max 3 and Ave 2.
        /// </summary>
        public static MinAveMax GetMinAveMax(double[] values, double noVal)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            double sum = 0;
            int count = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != noVal)
                {
                    min = System.Math.Min(min,values[i]);
                    max = System.Math.Max(max,values[i]);
                    sum += values[i];
                    count ++;
                }
            }
            if (count > 0)
            {
                sum /= count;
            }
            else
            {
                // When no value is valid, which includes an empty array, all three fields are set
                // to noVal.
                min = noVal;
                max = noVal;
                sum = noVal;
            }
            MinAveMax ret;
            ret.Min = min;
            ret.Max = max;
            ret.Ave = sum;
            return ret;
        }

        /// <summary>
        /// Unlike GetMinAveMax, this leaves Min at double.MaxValue, Max at double.MinValue and Ave
        /// at 0 when no value is valid.
        /// </summary>
        public static MinAveMaxValid GetMinAveMaxValid(double[] values, double noVal)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            double sum = 0;
            int count = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != noVal)
                {
                    min = System.Math.Min(min, values[i]);
                    max = System.Math.Max(max, values[i]);
                    sum += values[i];
                    count++;
                }
            }
            if (count > 0)
            {
                sum /= count;
            }
            MinAveMaxValid ret;
            ret.Min = min;
            ret.Max = max;
            ret.Ave = sum;
            // Fraction of entries that are not noVal. For {1, -999, 3} this is 2/3. For an empty
            // array, 0.0/0.0 gives NaN.
            ret.Valid = Convert.ToDouble(count) / Convert.ToDouble(values.Length);
            return ret;
        }
    }
}
