using System;

namespace VelnoRio.Lib2.Utilities
{
	/// <summary>
	/// Summary description for ByteCircularQueue.
	/// </summary>
	public class ByteCircularQueue
	{
		
		public class ByteCircularQueueException: Exception
		{
			public ByteCircularQueueException(): base()
			{}

			public ByteCircularQueueException(string message)
				: base(message)
			{}

			public ByteCircularQueueException(string message, Exception inner)
				: base(message, inner)
			{}
		}

		/// <summary>
		/// Data runs from bufReadIdx to bufWriteIdx with wrap. Equal indices mean empty, so the
		/// queue holds at most size - 1 bytes.
		/// </summary>
		byte[]	buf;
		int bufReadIdx;
		int bufWriteIdx;
		bool overrun;

		void IncReadIndex(int positions)
		{
			bufReadIdx += positions;
			if (bufReadIdx >= buf.Length)
				bufReadIdx -= buf.Length;
		}

		void IncWriteIndex(int positions)
		{
			int oldW = bufWriteIdx;
			bufWriteIdx += positions;
			if (bufWriteIdx >= buf.Length)
				bufWriteIdx -= buf.Length;
			// check if the write reached or passed the read index
			if (((bufReadIdx > oldW) ? bufReadIdx - oldW : bufReadIdx - oldW + buf.Length) <= positions)
			{
				// The write ran onto unread data, so the oldest bytes are dropped. Read moves
				// to just past write, leaving size - 1 bytes available.
				overrun = true;
				bufReadIdx = bufWriteIdx + 1;
				if (bufReadIdx == buf.Length)
					bufReadIdx = 0;
			}
		}

		public int Size
		{
			get { return buf.Length; }
		}

		public int AvailableDataSize
		{
			get
			{
				int res;
				// Empty locks this again, which works because Monitor locks are reentrant.
				lock (this)
				{
					if (Empty)
						res = 0;
					else if (bufWriteIdx > bufReadIdx)
						res = bufWriteIdx - bufReadIdx;
					else
						res = (buf.Length - bufReadIdx) + bufWriteIdx;
				}

				return res;
			}
		}

		public bool Empty
		{
			get
			{
				bool res;
				lock (this)
				{
					res = (bufReadIdx == bufWriteIdx);
				}

				return res;
			}
		}

		bool Overrun
		{
			get { return overrun; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="size"></param>
		public ByteCircularQueue(int size)
		{
			// Size 1 could never hold a byte, because one slot always stays free to tell full from
			// empty.
			if (size < 2)
				throw new ArgumentOutOfRangeException("size");
			this.buf = new byte[size];
			Clear();
		}

		/// <summary>
		/// Clears the contents of the queue.
		/// </summary>
		public void Clear()
		{
			lock (this)
			{
				bufReadIdx = bufWriteIdx = 0;
			}
		}

		/// <summary>
		/// Enqueues (writes) specified data to the queue.
		/// </summary>
		/// <param name="data"></param>
		public void Enqueue(byte[] data)
		{
			// An empty array is rejected the same way as null.
			if ((data == null) || (data.Length == 0))
				throw new ArgumentNullException("data");
			if (data.Length > buf.Length)
				throw new ArgumentOutOfRangeException("data.Length", data.Length, "Exceed maximum internal buffer size");

			int len;
			lock (this)
			{
				len = buf.Length - bufWriteIdx;
				if (len >= data.Length)
				{
					Array.Copy(data, 0, buf, bufWriteIdx, data.Length);
				}
				else
				{
					// The data crosses the end of the buffer: the tail part goes first, the rest
					// continues at index 0.
					Array.Copy(data, 0, buf, bufWriteIdx, len);
					Array.Copy(data, len, buf, 0, data.Length - len);
				}
				IncWriteIndex(data.Length);
			}
		}

		/// <summary>
		/// return the first byte from input io
		/// </summary>
		/// <returns></returns>
		public byte DequeueSingleByte()
		{
			byte r;
			lock (this)
			{
				if (Empty)
					throw new ByteCircularQueueException("Le queue is empty");
                r = buf[bufReadIdx];
				IncReadIndex(1);
			}
			return r;
		}

		/// <summary>
		/// Dequeues (reads) requested amount of bytes from the queue.
		/// </summary>
		/// <param name="maxBytes"></param>
		/// <returns></returns>
		public byte[] Dequeue(int maxBytes)
		{
			byte[] data = null;
			int len, len2;

			lock (this)
			{
				overrun = false;
				// Returns null, not an empty array, when nothing is queued. Every call clears the
				// overrun flag.
				if (Empty)
					return null;
				if (maxBytes > AvailableDataSize)
					maxBytes = AvailableDataSize;
				data = new byte[maxBytes];

				if (bufWriteIdx > bufReadIdx)
				{
					// get one chunk (no wrap around)
					len = Math.Min(maxBytes, bufWriteIdx - bufReadIdx);
					Array.Copy(buf, bufReadIdx, data, 0, len);
				}
				else
				{
					// port data wraps around
					if ((buf.Length - bufReadIdx) > maxBytes)
					{
						// fit in one chunk
						len = Math.Min(maxBytes, buf.Length - bufReadIdx);
						Array.Copy(buf, bufReadIdx, data, 0, len);
					}
					else
					{
						// two chunks
						len = buf.Length - bufReadIdx;
						Array.Copy(buf, bufReadIdx, data, 0, len);
						len2 = Math.Min(maxBytes - len, bufWriteIdx);
						len += len2;
						// The second chunk starts at buffer index 0 and lands right after the
						// first chunk.
						Array.Copy(buf, 0, data, buf.Length - bufReadIdx, len2);
					}
				}
				
				// advance read index
				IncReadIndex(len);
			}

			return data;
		}

	}
}
