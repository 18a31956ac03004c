using System;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The FtpOperationCompleted event args are used to raise an event following an asynchronous FTP operation.
	/// </summary>
	public class FtpOperationCompletedEventArgs : EventArgs
	{
		#region Private fields

		private IAsyncResult asyncResult;
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Internal constructor to prevent this being instantiated.
		/// </summary>
		internal FtpOperationCompletedEventArgs(IAsyncResult asyncResult)
		{
			// Holds the result of the finished asynchronous operation so that handlers can pass it
			// to the matching End method to collect the outcome or its exception.
			this.asyncResult = asyncResult;
		}
		
		#endregion
		
		#region Public properties

		/// <summary>
		/// The async result.
		/// </summary>
		public IAsyncResult AsyncResult
		{
			get {return asyncResult;}
		}

		#endregion
	}
}
