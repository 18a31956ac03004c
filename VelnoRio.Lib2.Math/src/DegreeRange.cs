using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Describes a start and end range for an angle
    /// Also calc length of this range and the middle value
    /// </summary>
    public class DegreeRange
    {
        private double start;
        private double end;

        /// <summary>
        /// The constructors skip the 0..360 check done by the Start and End setters.
        /// </summary>
        public DegreeRange()
        {
        }

        public DegreeRange(double start, double end)
        {
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Calc range length
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            if (start <= end)
            {
                return end - start;
            }
            else
            {
                // A start greater than end means the range wraps past 360: start 350, end 10 gives
                // 20.
                return (360 - start) + end;
            }
        }

        /// <summary>
        /// Calc middle value of the range
        /// </summary>
        /// <returns></returns>
        public double GetMiddleValue()
        {
            double retVal;

            if (start <= end)
            {
                retVal= (end + start) / 2;
            }
            else
            {
                // Wrapped midpoint, for example start 350, end 10 gives 370 / 2 = 185, which is
                // not brought back below 360 because only values above 360 are reduced.
                retVal = ((end + 360 + start) / 2);
                if (retVal > 360)
                    retVal -= 360;
            }

            return retVal;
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
                if (value > 360 || value < 0)
                {
                    throw new ArgumentException("Value out of range 0 - 360: " + value.ToString(), "Start");
                }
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
                if (value > 360 || value < 0)
                {
                    throw new ArgumentException("Value out of range 0 - 360: " + value.ToString(), "End");
                }
                end = value;
            }
        }
    }
}
