/*
 * Holds a numeric interval and gives its length, midpoint, an inclusive membership test, text
 * forms and an ordering by start. Only the two-value constructor sorts the bounds. The Start and
 * End setters store values as given, so callers setting them directly must keep start at or below
 * end.
 */
using System;
using System.Text;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Describes a start and end range
    /// Also calc length of this range and the middle value
    /// </summary>
    public class Range : IComparable
    {
        private double start;
        private double end;

        public Range()
        {
        }

        public Range(double start, double end)
        {
            // Example: Range(5, 2) stores start 2 and end 5, so argument order does not matter
            // here.
            this.start = System.Math.Min(start, end);
            this.end = System.Math.Max(start, end);
        }

        /// <summary>
        /// Calc range length
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            // Abs keeps the length non-negative even if the setters left start above end.
            return System.Math.Abs(end - start);
        }

        /// <summary>
        /// Calc middle value of the range
        /// </summary>
        /// <returns></returns>
        public double GetMiddleValue()
        {
            return (start + end) / 2;
        }

        public bool IsInRange(double val)
        {
            // Both bounds are inclusive: with start 2 and end 5, both 2 and 5 return true. If
            // start exceeds end, no value passes.
            if ((val >= start) && (val <= end))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Range start
        /// </summary>
        public double Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        /// <summary>
        /// Range end
        /// </summary>
        public double End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(start.ToString());
            sb.Append(" <-> ");
            sb.Append(end.ToString());

            return sb.ToString();
        }

        public string ToString(string sep)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(start.ToString());
            sb.Append(sep);
            sb.Append(end.ToString());

            return sb.ToString();
        }

        #region IComparable Membri di

        public int CompareTo(object obj)
        {
            // A null or non-Range argument yields 1, so this instance sorts after it.
            Range otherRange = obj as Range;
            if (otherRange == null)
            {
                return 1;
            }
            // Only start is compared, so ranges 1–3 and 1–9 compare as equal (0).
            return this.start.CompareTo(otherRange.start);
        }

        #endregion
    }
}
