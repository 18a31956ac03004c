using System;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// Provides data for the DataTransferred event.
	/// </summary>
	public class DataTransferredEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataTransferredEventArgs"/> class.
		/// </summary>
		/// <param name="bytesTransferred">The number of bytes transferred.</param>
		internal DataTransferredEventArgs(long bytesTransferred)
		{
			// The constructor is internal, so only this assembly raises the event. A long holds
			// counts beyond the int range.
			this.bytesTransferred = bytesTransferred;
		}

		/// <summary>
		/// Gets the number of bytes transferred.
		/// </summary>
		public long BytesTransferred => bytesTransferred;

		private long bytesTransferred;
	}
}
