using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using System.ComponentModel;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// Performs a fail-safe data transfer.
	/// </summary>
	public class FailSafeTransfer
	{
		/// <summary>
		/// Upload and Download run through these delegates so BeginInvoke can run them on a
		/// thread-pool thread.
		/// </summary>
		private delegate void UploadCallback(string sourcePathName, string destinationPathName);
		private delegate void DownloadCallback(string sourcePathName, string destinationPathName);

		string serverAddress;
		int port;
		string userName;
		string password;
		ISynchronizeInvoke synchronizingObject;
		DataConnectionType dataConnectionType = DataConnectionType.Auto;
		TransferMode transferMode;
		/// <summary>
		/// Zero, the default, means the loops retry until Abort is called.
		/// </summary>
		int retryCount;
		/// <summary>
		/// Ten seconds between attempts unless RetryInterval is set.
		/// </summary>
		TimeSpan retryInterval = new TimeSpan(0, 0, 10);
		FtpOperationCompletedEventHandler onUploadCompleted;
		FtpOperationCompletedEventHandler onDownloadCompleted;
		DataTransferredEventHandler onDataTransferred;
		FailSafeTransferEventHandler onTransferError;
		/// <summary>
		/// Manual reset, so one Abort ends every wait until the next transfer resets it.
		/// </summary>
		ManualResetEvent abortEvent = new ManualResetEvent(false);

		/// <summary>
		/// Constructs a fail-safe data transfer.
		/// </summary>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="port">The port number.</param>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		public FailSafeTransfer(string serverAddress, int port, string userName, string password)
		{
			this.serverAddress = serverAddress;
			this.port = port;
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// The upload operation has completed.
		/// </summary>
		public event FtpOperationCompletedEventHandler UploadCompleted
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onUploadCompleted += value;}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onUploadCompleted -= value;}
		}

		/// <summary>
		/// The download operation has completed.
		/// </summary>
		public event FtpOperationCompletedEventHandler DownloadCompleted
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onDownloadCompleted += value;}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onDownloadCompleted -= value;}
		}

		/// <summary>
		/// Data has been transferred.
		/// </summary>
		public event DataTransferredEventHandler DataTransferred
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onDataTransferred += value;}
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onDataTransferred -= value;}
		}

		/// <summary>
		/// An error occurred during the transfer.
		/// </summary>
		public event FailSafeTransferEventHandler TransferError
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onTransferError += value;}
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onTransferError -= value;}
		}

		void OnUploadCompleted(IAsyncResult asyncResult)
		{
			if (onUploadCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// BeginInvoke queues the call and returns at once, so the worker thread never
					// waits for the UI thread.
					synchronizingObject.BeginInvoke(onUploadCompleted, new object[] {this, new FtpOperationCompletedEventArgs(asyncResult)});
				}
				else
				{
					// Without a synchronizing object, call the event handler in the current thread context.
					// Do not call the event handler from the asynchronous thread context.
					onUploadCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		void OnDownloadCompleted(IAsyncResult asyncResult)
		{
			if (onDownloadCompleted != null)
			{
				if (synchronizingObject != null)
				{
					synchronizingObject.BeginInvoke(onDownloadCompleted, new object[] {this, new FtpOperationCompletedEventArgs(asyncResult)});
				}
				else
				{
					// Without a synchronizing object, call the event handler in the current thread context.
					// Do not call the event handler from the asynchronous thread context.
					onDownloadCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		void OnDataTransferred(object sender, DataTransferredEventArgs e)
		{
			if (onDataTransferred != null)
			{
				onDataTransferred(sender, e);
			}
		}

		void OnTransferError(int retryNumber, long restartMarker, Exception exception)
		{
			if (onTransferError != null)
			{
				if (synchronizingObject != null)
				{
					synchronizingObject.BeginInvoke(onTransferError, new object[] {this, new FailSafeTransferEventArgs(retryNumber, restartMarker, exception)});
				}
				else
				{
					// Without a synchronizing object, call the event handler in the current thread context.
					// Do not call the event handler from the asynchronous thread context.
					onTransferError(this, new FailSafeTransferEventArgs(retryNumber, restartMarker, exception));
				}
			}
		}

		void UploadAsyncCallback(IAsyncResult asyncResult)
		{
			OnUploadCompleted(asyncResult);
		}

		void DownloadAsyncCallback(IAsyncResult asyncResult)
		{
			OnDownloadCompleted(asyncResult);
		}

		/// <summary>
		/// Zero means a fresh upload; otherwise the remote size is taken as the number of bytes
		/// already stored.
		/// </summary>
		long GetUploadRestartMarker(FtpClient ftpClient, string fileName)
		{
			// Check if remote file exists.
			if (!ftpClient.RemoteFile.Exists(fileName))
			{
				// File doesn't exist.
				return 0;
			}

			// Use the size of the remote file as the restart offset.
			DirectoryListItem item = DirectoryListParser.ParseDirectoryListItem(ftpClient.RemoteFile.List(fileName));
			return item.Size;
		}

		/// <summary>
		/// A partly written local file from an earlier attempt gives the offset to resume from.
		/// </summary>
		long GetDownloadRestartMarker(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
			{
				// File doesn't exist.
				return 0;
			}

			// Use the size of the local file as the restart offset.
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
			return fileInfo.Length;
		}

		/// <summary>
		/// Gets or sets the synchronizing object.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject
		{
			get {return synchronizingObject;}
			set {synchronizingObject = value;}
		}

		/// <summary>
		/// Gets or sets the data connection type.
		/// </summary>
		public DataConnectionType DataConnectionType
		{
			get {return dataConnectionType;}
			set {dataConnectionType = value;}
		}

		/// <summary>
		/// Gets or sets the transfer mode.
		/// </summary>
		public TransferMode TransferMode
		{
			get {return transferMode;}
			set {transferMode = value;}
		}

		/// <summary>
		/// Gets or sets the retry count.
		/// </summary>
		public int RetryCount
		{
			get {return retryCount;}
			set {retryCount = value;}
		}

		/// <summary>
		/// Gets or sets the retry interval.
		/// </summary>
		public TimeSpan RetryInterval
		{
			get {return retryInterval;}
			set {retryInterval = value;}
		}

		/// <summary>
		/// Uploads a file to the server. If an upload was previously attempted and failed, it resumes
		/// from the same point from which it failed.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		public void Upload(string sourcePathName, string destinationPathName)
		{
			int retryNumber = 0;
			// Resetting clears an Abort from an earlier transfer; an Abort called before this line
			// is lost.
			abortEvent.Reset();

			do
			{
				// Attempt the transfer.
				retryNumber++;

				Ftp.Trace("Attempt number " + retryNumber + " to upload " + sourcePathName + " to " + destinationPathName + ".");

				// Declared outside the try so the error event reports how far this attempt had
				// got, or 0 if it failed earlier.
				long restartMarker = 0;

				try
				{
					// A new client each attempt, so a broken connection from the last attempt is
					// never reused.
					using (FtpClient ftpClient = new FtpClient())
					{
						// Progress is taken from the data connection, so it reports bytes from the
						// restart point onward, not whole-file totals.
						ftpClient.FtpDataConnection.DataTransferred += new DataTransferredEventHandler(OnDataTransferred);
						ftpClient.SynchronizingObject = synchronizingObject;
						ftpClient.DataConnectionType = dataConnectionType;
						ftpClient.RemoteFile.TransferMode = transferMode;
						
						// Connect to the FTP server.
						ftpClient.Connect(serverAddress, port, userName, password);

						// Get the restart marker, ie. the offset of the last byte transferred.
						restartMarker = GetUploadRestartMarker(ftpClient, destinationPathName);
						Ftp.Trace("Restarting upload from offset " + restartMarker + ".");

						// Restart transfer.
						ftpClient.RemoteFile.RestartUpload(sourcePathName, destinationPathName, restartMarker);
						Ftp.Trace("Successfully uploaded " + sourcePathName + " to " + destinationPathName + ".");

						return;
					}
				}
				catch (Exception exception)
				{
					Ftp.Trace("Upload attempt failed - " + exception.ToString());
					OnTransferError(retryNumber, restartMarker, exception);
				}

				// Check whether the retry count has a been reached.
				if ((retryNumber >= retryCount) && (retryCount > 0))
				{
					string message = "Upload has failed and retry limit has been reached.";
					Ftp.Trace(message);
					throw new FtpException(message);
				}

				Ftp.Trace("Waiting " + retryInterval.ToString() + " before retrying.");
			}
			// Sleep for the retry interval.
			while (!abortEvent.WaitOne(retryInterval, false));

			string abortMessage = "Upload has been aborted.";
			Ftp.Trace(abortMessage);
			throw new FtpException(abortMessage);
		}

		/// <summary>
		/// Downloads a file from the server. If a download was previously attempted and failed, it resumes
		/// from the same point from which it failed.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		public void Download(string sourcePathName, string destinationPathName)
		{
			int retryNumber = 0;
			abortEvent.Reset();

			do
			{
				// Attempt the transfer.
				retryNumber++;

				Ftp.Trace("Attempt number " + retryNumber + " to download " + sourcePathName + " to " + destinationPathName + ".");

				long restartMarker = 0;

				try
				{
					using (FtpClient ftpClient = new FtpClient())
					{
						// Set up transfer event handlers.
						ftpClient.FtpDataConnection.DataTransferred += new DataTransferredEventHandler(OnDataTransferred);
						ftpClient.SynchronizingObject = synchronizingObject;
						ftpClient.DataConnectionType = dataConnectionType;
						ftpClient.RemoteFile.TransferMode = transferMode;
						
						// Connect to the FTP server.
						ftpClient.Connect(serverAddress, port, userName, password);

						// Get the restart marker, ie. the offset of the last byte transferred.
						restartMarker = GetDownloadRestartMarker(destinationPathName);
						Ftp.Trace("Restarting download from offset " + restartMarker + ".");

						// Restart transfer.
						ftpClient.RemoteFile.RestartDownload(sourcePathName, destinationPathName, restartMarker);
						Ftp.Trace("Successfully downloaded " + sourcePathName + " to " + destinationPathName + ".");

						return;
					}
				}
				catch (Exception exception)
				{
					Ftp.Trace("Download attempt failed - " + exception.ToString());
					OnTransferError(retryNumber, restartMarker, exception);
				}

				// Unlike Upload, this trace is written before the limit check, so the last failure
				// also logs a wait that does not happen.
				Ftp.Trace("Waiting " + retryInterval.ToString() + " before retrying.");

				// Check whether the retry count has a been reached.
				if ((retryNumber >= retryCount) && (retryCount > 0))
				{
					string message = "Download has failed and retry limit has been reached.";
					Ftp.Trace(message);
					throw new FtpException(message);
				}
			}
			// Sleep for the retry interval.
			while (!abortEvent.WaitOne(retryInterval, false));

			string abortMessage = "Download has been aborted.";
			Ftp.Trace(abortMessage);
			throw new FtpException(abortMessage);
		}

		/// <summary>
		/// Aborts the transfer.
		/// </summary>
		public void Abort()
		{
			Ftp.Trace("Aborting transfer.");

			// Set the abort event. This signals the transfer routine
			// to abort the transfer.
			abortEvent.Set();
		}

		/// <summary>
		/// Uploads a file to the server. If an upload was previously attempted and failed, it resumes
		/// from the same point from which it failed and runs asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName)
		{
			return BeginUpload(sourcePathName, destinationPathName, null);
		}

		/// <summary>
		/// Uploads a file to the server. If an upload was previously attempted and failed, it resumes
		/// from the same point from which it failed and runs asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject)
		{
			// Without a caller callback, UploadAsyncCallback is used so the UploadCompleted event
			// is raised.
			return BeginUpload(sourcePathName, destinationPathName, stateObject, new AsyncCallback(UploadAsyncCallback));
		}

		/// <summary>
		/// Uploads a file to the server. If an upload was previously attempted and failed, it resumes
		/// from the same point from which it failed and runs asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
		{
			// Calling the four-argument overload with a callback of its own means UploadCompleted
			// is not raised.
			UploadCallback uploadCallback = new UploadCallback(Upload);
			return uploadCallback.BeginInvoke(sourcePathName, destinationPathName, asyncCallback, stateObject);
		}

		/// <summary>
		/// Ends an asynchronous upload operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous source operation.</param>
		public void EndUpload(IAsyncResult asyncResult)
		{
			// Only works with the IAsyncResult returned by BeginUpload; EndInvoke rethrows any
			// exception Upload raised.
			UploadCallback uploadCallback = (UploadCallback)((AsyncResult)asyncResult).AsyncDelegate;
			uploadCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Downloads a file from the server. If a download was previously attempted and failed, it resumes
		/// from the same point from which it failed.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName)
		{
			return BeginDownload(sourcePathName, destinationPathName, null);
		}

		/// <summary>
		/// Downloads a file from the server. If a download was previously attempted and failed, it resumes
		/// from the same point from which it failed.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject)
		{
			// Without a caller callback, DownloadAsyncCallback is used so the DownloadCompleted
			// event is raised.
			return BeginDownload(sourcePathName, destinationPathName, stateObject, new AsyncCallback(DownloadAsyncCallback));
		}

		/// <summary>
		/// Downloads a file from the server. If a download was previously attempted and failed, it resumes
		/// from the same point from which it failed.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
		{
			DownloadCallback downloadCallback = new DownloadCallback(Download);
			return downloadCallback.BeginInvoke(sourcePathName, destinationPathName, asyncCallback, stateObject);
		}

		/// <summary>
		/// Ends an asynchronous download operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous source operation.</param>
		public void EndDownload(IAsyncResult asyncResult)
		{
			// Only works with the IAsyncResult returned by BeginDownload; EndInvoke rethrows any
			// exception Download raised.
			DownloadCallback downloadCallback = (DownloadCallback)((AsyncResult)asyncResult).AsyncDelegate;
			downloadCallback.EndInvoke(asyncResult);
		}
	}
}
