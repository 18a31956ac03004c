using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Same as DoubleCircularArray but also store insertion time
    /// </summary>
    public class TimedDoubleCircularArray : DoubleCircularArray
    {
        /// <summary>
        /// Initialize an instance with given maximum size
        /// </summary>
        /// <param name="size">Max number of element</param>
        public TimedDoubleCircularArray(int size)
            : base(size)
        {
            // The base constructor has already run with the base Size, so timeBuf is created here;
            // the base buffer is not reallocated since its length already matches.
            this.Size = size;
        }

        /// <summary>
        /// Array of insertion time of correlated double value
        /// </summary>
        private DateTime[] timeBuf;

        /// <summary>
        /// Gets or sets the max number of element
        /// </summary>
        public new int Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Value must be greater than 0", "Size");
                }
                if (timeBuf == null || value != timeBuf.Length)
                {
                    timeBuf = new DateTime[value];
                    // The base setter reallocates and resets the pointers only when the size
                    // differs from its own buffer.
                    base.Size = value;
                }
            }
        }

        /// <summary>
        /// Insert a value and his insertion time
        /// </summary>
        /// <param name="newVal">new value</param>
        /// <param name="oldVal">last value in the array</param>
        /// <returns>True if array was full else insertion time with given value will be updated</returns>
        public new bool InsertValue(double newVal, out double oldVal)
        {
            // The time is stored at the write position before the base call advances wPtr, keeping
            // both arrays aligned.
            timeBuf[base.wPtr] = DateTime.Now;
            return base.InsertValue(newVal, out oldVal);
        }

        /// <summary>
        /// Gets an array containing all inserted moment
        /// </summary>
        public DateTime[] AllTimes
        {
            get
            {
                // Uses the same rotation as AllValues, so the times line up index by index with
                // the values.
                DateTime[] retVal = new DateTime[this.NumValues];
                if (arrayFull)
                {
                    Array.Copy(timeBuf, wPtr, retVal, 0, timeBuf.Length - wPtr);
                    Array.Copy(timeBuf, 0, retVal, timeBuf.Length - wPtr, wPtr);
                }
                else
                {
                    Array.Copy(timeBuf, 0, retVal, 0, wPtr);
                }
                return retVal;
            }
        }
    }
}
