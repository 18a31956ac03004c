/*
 * Downloads one file over FTP as a chain of asynchronous steps, each started from the previous
 * step's completion handler: connect, switch to binary mode, change to the configured folder, read
 * the current folder, list it, find the file's size, then download to the local save path. The
 * chain stops at the first failed step, which is reported through OnFtpError with the caught
 * exception. The busy flag is raised when a change, download or abort starts and is cleared in the
 * completion handlers and in Disconnect. Progress is reported only while busy is set.
 */
using System;
using ComponentSpace.Ftp;

namespace VelnoRio.Lib2.Update
{
	public class FtpManager : FtpManagerBase
	{
		/// <summary>
		/// A single client serves the whole chain, and its completion events drive every step after
		/// the connect call.
		/// </summary>
		FtpClient ftpClient = new FtpClient();
		private long bytesToTransfer;
		private bool busy;
		private long percentageTransferred;
		private bool disposed;

		public FtpManager(FtpConnection ftpConnection) : base(ftpConnection)
		{
			ftpClient.ConnectCompleted += 
				new FtpOperationCompletedEventHandler
				(OnConnectCompleted);
			ftpClient.AbortCompleted += 
				new FtpOperationCompletedEventHandler
				(OnAbortCompleted);
			ftpClient.RemoteDirectory.ChangeCompleted += 
				new FtpOperationCompletedEventHandler
				(OnChangeCompleted);
			ftpClient.RemoteDirectory.GetCurrentCompleted += 
				new FtpOperationCompletedEventHandler
				(OnGetCurrentCompleted);
			ftpClient.RemoteDirectory.ListCompleted += 
				new FtpOperationCompletedEventHandler(OnListCompleted);
			ftpClient.RemoteFile.DownloadCompleted += 
				new FtpOperationCompletedEventHandler
				(OnDownloadCompleted);
			ftpClient.RemoteFile.DataTransferred += 
				new ComponentSpace.Ftp.DataTransferredEventHandler
				(OnDataTransferred);
		}

		/// <summary>
		/// This only starts the connect; the remaining steps run from the handlers wired in the
		/// constructor.
		/// </summary>
		public override void StartDownload()
		{
			OpenConnection();
		}		

		/// <summary>
		/// The abort finishes in OnAbortCompleted, which reports Abort, or reports NoConnection if
		/// the client has already dropped.
		/// </summary>
		public override void AbortOperation()
		{
			ftpClient.BeginAbort();
			busy = true;
		}

		public override void Disconnect()
		{
			ftpClient.Disconnect();
			busy = false;
		}

		/// <summary>
		/// The three failure statuses become error events with no exception, and the other three
		/// become the Connected, completed or abort notifications. Any other value is ignored.
		/// </summary>
		private void RaiseEvent(RunStatusEnum status)
		{
			switch(status)
			{
				case RunStatusEnum.NoFileToSave:
					OnFtpError(this, new FtpErrorEventArgs
						(null,"No file to save"));
					break;

				case RunStatusEnum.NoConnection:
					OnFtpError(this, new FtpErrorEventArgs
						(null,"No Connection"));
					break;

				case RunStatusEnum.NoFileToDownalod:
					OnFtpError(this, new FtpErrorEventArgs(null,
						"No file to download"));
					break;

				case RunStatusEnum.Connected:					
					OnFtpConnected(this, new EventArgs());
					break;

				case RunStatusEnum.DonwloadComplete:
					OnFtpCompleted(this, new EventArgs());
					break;

				case RunStatusEnum.Abort:
					OnFtpAbort(this, new EventArgs());
					break;
			}
		}

		/// <summary>
		/// An empty save path ends the run with an Abort event rather than an error, and no
		/// connection is opened. Port 21 is the standard FTP control port.
		/// </summary>
		private void OpenConnection()
		{
			if (ftpConnection.FileToSave == string.Empty)
			{
				RaiseEvent(RunStatusEnum.Abort);
				return;
			}
			ftpClient.BeginConnect(ftpConnection.Server, 
						21, ftpConnection.UserName, 
						ftpConnection.UserPsw);
		}

		private void ChangeToDirectory()
		{
			ftpClient.RemoteDirectory.BeginChange(
						ftpConnection.FilePath);
			busy = true;
		}

		/// <summary>
		/// Sets bytesToTransfer to the size of the first listed entry whose name matches FileName.
		/// It stays 0 when nothing matches, and OnListCompleted reads it right after this call.
		/// </summary>
		private void FillFileInfo(string[] listLines)
		{
			if (listLines == null || listLines.Length == 0)
			{
				RaiseEvent(RunStatusEnum.NoFileToDownalod);
				return;
			}

			DirectoryListItem[] listItems;
			try
			{
				listItems = DirectoryListParser.
							ParseDirectoryList(listLines);
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex,
					"Failed to parse the directory list lines."));
				return;
			}
			if (listItems == null)
				return; 

			bytesToTransfer = 0;
			for (int i = 0; i < listItems.Length; i++)
			{
				// The match ignores case, so an entry named README.TXT matches a FileName of
				// readme.txt.
				if (string.Compare(listItems[i].Name,
					ftpConnection.FileName, true) == 0)
				{
					bytesToTransfer = listItems[i].Size;
					break;
				}
			}
		}

		/// <summary>
		/// If BeginDownload throws, busy stays false as OnListCompleted left it, and the error
		/// event ends the run.
		/// </summary>
		private void DownloadSelectedFile()
		{
			try
			{
				ftpClient.RemoteFile.BeginDownload(
					ftpConnection.FileName, 
					ftpConnection.FileToSave);
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs
					(ex, "Failed to begin download."));
				return;
			}

			busy = true;
		}

		private void OnAbortCompleted(object sender, 
						FtpOperationCompletedEventArgs e)
		{
			busy = false;

			// A dropped connection reports NoConnection instead of Abort. Otherwise any exception
			// from EndAbort is swallowed, so Abort is still raised.
			if (!ftpClient.Connected)
			{
				RaiseEvent(RunStatusEnum.NoConnection);
				return;
			}

			try
			{
				ftpClient.EndAbort(e.AsyncResult);
			}
			catch
			{}

			RaiseEvent(RunStatusEnum.Abort);
		}

		private void OnConnectCompleted(object sender, 
							FtpOperationCompletedEventArgs e)
		{
			try
			{
				ftpClient.EndConnect(e.AsyncResult);

				if (!ftpClient.Connected)
				{
					RaiseEvent(RunStatusEnum.NoConnection);
					return;
				}

				// Binary mode keeps the file's bytes unchanged, whereas ASCII mode may rewrite
				// line endings.
				ftpClient.RemoteFile.TransferMode = 
								TransferMode.Binary;
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex, 
					"The connection failed."));
				return;
			}

			ChangeToDirectory();
		}

		private void OnChangeCompleted(object sender, 
							FtpOperationCompletedEventArgs e)
		{
			busy = false;

			if (!ftpClient.Connected)
			{
				RaiseEvent(RunStatusEnum.NoConnection);
				return;
			}

			try
			{
				ftpClient.RemoteDirectory.EndChange(e.AsyncResult);
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex, 
					"Failed to change directory."));
				return;
			}

			ftpClient.RemoteDirectory.BeginGetCurrent();
		}

		private void OnGetCurrentCompleted(object sender, 
				FtpOperationCompletedEventArgs e)
		{
			busy = false;

			if (!ftpClient.Connected)
			{
				RaiseEvent(RunStatusEnum.NoConnection);
				return;
			}

			try
			{
				ftpClient.RemoteDirectory.EndGetCurrent(e.AsyncResult);
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex, 
					"Failed to get the current directory."));
				return;
			}
			string listFilter = null;
			ftpClient.RemoteDirectory.BeginList(listFilter);
		}

		private void OnListCompleted(object sender, 
						FtpOperationCompletedEventArgs e)
		{
			busy = false;

			if (!ftpClient.Connected)
			{
				RaiseEvent(RunStatusEnum.NoConnection);
				return;
			}

			string[] listLines;
			try
			{
				listLines = ftpClient.RemoteDirectory.EndList(
														e.AsyncResult);
			}
			catch(Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex, 
					"Failed to list directory."));
				return;
			}

			FillFileInfo(listLines);

			// A zero size means either that no entry matched or that the match is an empty file.
			// Both cases end the run before any download starts.
			if (bytesToTransfer == 0)
			{
				RaiseEvent(RunStatusEnum.NoFileToDownalod);
				return;
			}
			// Connected is raised here, once the file is known to be listed, not when the connect
			// itself completes.
			RaiseEvent(RunStatusEnum.Connected);
			DownloadSelectedFile();
		}

		private void OnDataTransferred(object sender, 
						DataTransferredEventArgs e)
		{
			if (!busy)
				return;

			if (bytesToTransfer > 0)
			{
				// The percentage is an integer and is truncated. For example, 512 of 2048 bytes
				// gives 51200 / 2048 = 25. The guard above prevents a division by zero.
				percentageTransferred = e.BytesTransferred * 100 / 
												bytesToTransfer;
				OnFtpDownloadingData(this, 
					new FtpDownloadingDataEventArgs(
					ftpConnection.FileName, 
					e.BytesTransferred, bytesToTransfer, 
					percentageTransferred));
			}
		}

		private void OnDownloadCompleted(object sender, 
									FtpOperationCompletedEventArgs e)
		{
			// Clearing busy first stops progress reports whatever EndDownload does.
			busy = false;

			if (!ftpClient.Connected)
			{
				RaiseEvent(RunStatusEnum.NoConnection);
				return;
			}

			try
			{
				ftpClient.RemoteFile.EndDownload(e.AsyncResult);
			}
			catch (Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex, 
					"Failed to download file."));
				return;
			}

			RaiseEvent(RunStatusEnum.DonwloadComplete);
		}

		/// <summary>
		/// Only the first call has any effect. The handlers can be removed with new delegates
		/// because delegate removal matches on target and method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed)
				return;

			if (disposing)
			{
                ftpClient.ConnectCompleted -= new FtpOperationCompletedEventHandler(OnConnectCompleted);
                ftpClient.AbortCompleted -= new FtpOperationCompletedEventHandler(OnAbortCompleted);
                ftpClient.RemoteDirectory.ChangeCompleted -= new FtpOperationCompletedEventHandler(OnChangeCompleted);
                ftpClient.RemoteDirectory.GetCurrentCompleted -= new FtpOperationCompletedEventHandler(OnGetCurrentCompleted);
                ftpClient.RemoteDirectory.ListCompleted -= new FtpOperationCompletedEventHandler(OnListCompleted);
                ftpClient.RemoteFile.DownloadCompleted -= new FtpOperationCompletedEventHandler(OnDownloadCompleted);
                ftpClient.RemoteFile.DataTransferred -= new ComponentSpace.Ftp.DataTransferredEventHandler(OnDataTransferred);
                if (ftpClient != null)
					ftpClient.Dispose();
			}

			disposed = true;
		}
	}
}
