using System;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Class that stores and handles a growable byte array
    /// </summary>
    public class GrowableByteArray
    {
        /// <summary>
        /// Holds the data in byteArray[0..usedSize). Bytes past usedSize are spare capacity and can
        /// hold stale data after Reset.
        /// </summary>
        private byte[] byteArray;
        private uint initialSize;
        private uint reallocSize;
        private uint usedSize;

        /// Constructs a new GrowableByteArray with default initial and realloc sizes
        public GrowableByteArray()
        {
            initialSize = 1024;
            reallocSize = 1024;
            byteArray = new byte[initialSize];
            Reset();
        }

        /// Constructs a new GrowableByteArray with the specified initial and realloc sizes
        public GrowableByteArray(uint InitialSize, uint ReallocSize)
        {
            initialSize = InitialSize;
            reallocSize = ReallocSize;
            byteArray = new byte[initialSize];
            Reset();
        }

        /// <summary>
        /// The byte[] property.
        /// </summary>
        public byte[] ByteArray
        {
            get 
            { 
                // Returns a fresh copy of only the used bytes, so changing the result never
                // changes the buffer.
                byte[] tmp = new byte[usedSize];
                Array.Copy(byteArray, tmp, (int)usedSize);
                return tmp;
            }
        }
        
        /// <summary>
        /// The size of the byte array actually in use.
        /// </summary>
        public uint UsedSize
        {
            get { return usedSize; }
        }

        /// <summary>
        /// The initial size of the byte array
        /// </summary>
        public uint InitialSize
        {
            get { return initialSize; }
            set { initialSize = value; }
        }

        /// The size value used to grow the byte array
        public uint ReallocSize
        {
            get { return reallocSize; }
            set { reallocSize = value; }
        }

        /// Clears the byte[] array
        public void Reset()
        {
            // Only rewinds the length. The allocated capacity is kept and later appends overwrite
            // the old bytes.
            usedSize = 0;
        }

        /// <summary>
        /// Appends data to the byte array. The byte array is grown as required.
        /// </summary>
        /// <param name="dataBuf">A byte array to append to the allocated one.</param>
        /// <param name="dataLength">Data length.</param>
        /// <exception cref="System.ArgumentNullException">If the dataBuf input parameter is nil.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If the datalength input value is &lt;= 0.</exception>
        public void AppendData(byte[] dataBuf, int dataLength)
        {
            uint tmpSize;

            // input data check
            if (dataBuf == null) { throw new ArgumentNullException("AppendData.dataBuf"); }
            if (dataLength <= 0) { throw new ArgumentOutOfRangeException("AppendData.dataLength"); }

            // Grows only when the spare capacity (length minus usedSize) is smaller than the
            // incoming data.
            if (byteArray.Length - usedSize < dataLength)
            {
                // byte array must be grown
                tmpSize = reallocSize;
                if (reallocSize < dataLength)
                {
                    // Grows by dataLength plus whatever reaches the next reallocSize multiple:
                    // 3000 bytes with reallocSize 1024 gives 3000 + 1024 - 952 = 3072. An exact
                    // multiple such as 2048 still adds a whole block, giving 3072.
                    tmpSize = (uint)(dataLength + reallocSize - dataLength % reallocSize);
                }
                byte[] tmp = new byte[byteArray.Length + tmpSize];
                // Only the used prefix is carried over into the larger buffer.
                Array.Copy(byteArray, tmp, (int)usedSize);
                byteArray = tmp;
            }
            
            // byte[] can be copied
            Array.Copy(dataBuf, 0, byteArray, usedSize, dataLength);
            usedSize += (uint)dataLength;
        }
        
        /// <summary>
        /// Appends data to the byte array. The byte array is grown as required.
        /// </summary>
        /// <param name="dataBuf">A byte array to append to the allocated one.</param>
        /// <exception cref="System.ArgumentNullException">If the dataBuf input parameter is nil.</exception>
        public void AppendData(byte[] dataBuf)
        {
            // An empty array gives dataLength 0, which the overload rejects with
            // ArgumentOutOfRangeException.
            AppendData(dataBuf, dataBuf.Length);
        }
    }
}
