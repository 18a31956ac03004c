using System;

namespace VelnoRio.Lib2.Update
{
	/// <summary>
	/// Progress of one file transfer, returned exactly as given to the constructor. The percentage
	/// is a long, so it is a whole number.
	/// </summary>
	public class FtpDownloadingDataEventArgs : EventArgs
	{
		private string fileName;
		private long bytesTransferred;
		private long bytesToTransfer;
		private long percentageTransferred;

		public FtpDownloadingDataEventArgs(string fileName, long bytesTransferred, long bytesToTransfer, long percentageTransferred)
		{
			this.fileName = fileName;
			this.bytesTransferred = bytesTransferred;
			this.bytesToTransfer = bytesToTransfer;
			this.percentageTransferred = percentageTransferred;
		}

		public string FileName
		{
			get {return fileName;}
		}

		public long BytesTransferred
		{
			get {return bytesTransferred;}
		}

		public long BytesToTransfer
		{
			get {return bytesToTransfer;}
		}

		public long PercentageTransferred
		{
			get {return percentageTransferred;}
		}
	} 
}
