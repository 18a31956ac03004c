/*
 * Carries a failed FTP step's message and, when a thrown exception caused the failure, that
 * exception.
 */
using System;

namespace VelnoRio.Lib2.Update
{
	public class FtpErrorEventArgs : EventArgs
	{
		private Exception ex;
		private string message;

		public FtpErrorEventArgs(Exception ex, string message)
		{
			this.message = message;
			this.ex = ex;
		}

		public string Message
		{
			get {return message;}
		}

		public Exception ExError
		{
			get {return ex;}
		}
	} 
}
