namespace ComponentSpace.Ftp
{
	using System;

	/// <summary>
	/// The multi-file event arguments.
	/// </summary>
	/// <remarks>
	/// Passed to the multi-file event handler providing information associated with events.
	/// </remarks>
	public class MultiFileEventArgs : EventArgs
	{
		private string remotePath;

		internal MultiFileEventArgs(string remotePath)
		{
			// Stored as given; may be null.
			this.remotePath = remotePath;
		}

		/// <summary>
		/// Gets the remote path.
		/// </summary>
		/// <value>The remote path.</value>
		public string RemotePath
		{
			get
			{
				return remotePath;
			}
		}
	}
}
