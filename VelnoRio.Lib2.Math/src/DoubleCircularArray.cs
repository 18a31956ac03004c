using System;

namespace VelnoRio.Lib2.Math
{
    /// <summary>
    /// Describes a circular array of double
    /// When array is full if a new element will be added the first
    /// element will be deleted.
    /// </summary>
    public class DoubleCircularArray
    {
        /// <summary>
        /// Initialize an instance with given size
        /// </summary>
        /// <param name="size">Max number of elements</param>
        public DoubleCircularArray(int size)
        {
            this.Size = size;
        }

        #region Members
        protected int wPtr;
        protected bool arrayFull;
		
        private double[] dataBuf;

        /// <summary>
        /// Get or Sets the maximum number of stored elements
        /// </summary>
        public int Size
        {
            get
            {
                return dataBuf.Length;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Value must be greater than 0", "Size");
                }
                // Any change of size drops all stored values; setting the same size keeps them.
                if (dataBuf == null || value != dataBuf.Length)
                {
                    dataBuf = new double[value];
                    SetInitialCondition();
                }
            }
        }

        private void SetInitialCondition()
        {
            arrayFull = false;
            wPtr = 0;
        }

        /// <summary>
        /// Return number of inserted values
        /// </summary>
        public int NumValues
        {
            get
            {
                if (!arrayFull)
                    return wPtr;
                else
                    return dataBuf.Length;
            }
        }

        /// <summary>
        /// True if array is full else false
        /// </summary>
        public bool Full
        {
            get
            {
                return arrayFull;
            }
        }

        /// <summary>
        /// Return element at input index
        /// if array is full index refers to relative starting array position
        /// </summary>
        /// <param name="index"></param>
        public double this[int index]
        {
            get
            {
                if (arrayFull)
                {
                    if (index < 0 || index >= dataBuf.Length)
                    {
                        throw new ArgumentOutOfRangeException("Index", index, "Correct value between 0 and " + (dataBuf.Length - 1).ToString());
                    }
                    else
                    {
                        // When full, wPtr points to the oldest element, so index 0 is the oldest
                        // value.
                        int realIndex = wPtr + index;
                        if (realIndex >= dataBuf.Length)
                        {
                            realIndex -= dataBuf.Length;
                        }
                        return dataBuf[realIndex];
                    }
                }
                else
                {
                    if (index < 0 || index >= wPtr)
                    {
                        throw new ArgumentOutOfRangeException("Index", index, "Array not full: correct value between 0 and " + (wPtr - 1).ToString());
                    }
                    return dataBuf[index];
                }
            }
        }

        /// <summary>
        /// Reset all data
        /// </summary>
        public void Reset()
        {
            // Only the pointers are reset; old values stay in the buffer and come back as oldVal
            // on later inserts.
            SetInitialCondition();
        }

        /// <summary>
        /// Insert a value in array
        /// </summary>
        /// <param name="newVal">value to be inserted</param>
        /// <param name="oldVal">last value in the array</param>
        /// <returns>
        /// True if array was full other wise false
        /// </returns>
        /// <remarks>
        /// If array is full last element will be overwritten (FIFO)
        /// </remarks>
        public bool InsertValue(double newVal, out double oldVal)
        {
            bool retValue = arrayFull;
            // oldVal is the value being overwritten, which is 0 or stale data until the buffer has
            // wrapped.
            oldVal = dataBuf[wPtr];
            dataBuf[wPtr] = newVal;
            // The buffer becomes full on the insert that fills the last slot, and the first return
            // of true is on the insert after that.
            if (++wPtr >= dataBuf.Length)
            {
                wPtr = 0;
                arrayFull = true;
            }
            return retValue;
        }

        /// <summary>
        /// Return an array with all inserted values
        /// </summary>
        public double[] AllValues
        {
            get
            {
                double[] retVal = new double[this.NumValues];
                if (arrayFull)
                {
                    // Copies oldest first: the block from wPtr to the end, then the block before
                    // wPtr.
                    Array.Copy(dataBuf,wPtr,retVal,0,dataBuf.Length - wPtr);
                    Array.Copy(dataBuf,0,retVal,dataBuf.Length - wPtr,wPtr);
                }
                else
                {
                    Array.Copy(dataBuf,0,retVal,0,wPtr);
                }
                return retVal;
            }
        }
        #endregion
    }
}
