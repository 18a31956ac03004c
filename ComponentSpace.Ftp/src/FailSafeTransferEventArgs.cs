using System;

namespace ComponentSpace.Ftp
{
    /// <summary>
	/// Provides data for the FailSafeTransferPerformed event.
	/// </summary>
	public class FailSafeTransferEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FailSafeTransferEventArgs"/> class.
		/// </summary>
		/// <param name="retryNumber">The retry number.</param>
		/// <param name="restartMarker">The restart marker.</param>
		/// <param name="exception">The exception that occurred, or null if none.</param>
		internal FailSafeTransferEventArgs(int retryNumber, long restartMarker, Exception exception)
		{
			// The constructor is internal, so only this assembly creates these args. The exception
			// may be null when nothing failed.
			this.retryNumber = retryNumber;
			this.restartMarker = restartMarker;
			this.exception = exception;
		}

		/// <summary>
		/// Gets the retry number.
		/// </summary>
		public int RetryNumber => retryNumber;

		/// <summary>
		/// Gets the restart marker.
		/// </summary>
		public long RestartMarker => restartMarker;

		/// <summary>
		/// Gets the exception that occurred, or null if none.
		/// </summary>
		public Exception Exception => exception;

		private int retryNumber;
		/// <summary>
		/// A long lets restart markers for file offsets go past the int range.
		/// </summary>
		private long restartMarker;
		private Exception exception;
	}
}
