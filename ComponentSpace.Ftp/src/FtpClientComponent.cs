using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The FTP client component.
	/// </summary>
	[ToolboxBitmap(typeof(Bitmap))]
	public class FtpClientComponent : Component
	{
		/// <summary>
		/// Connection settings are held here and handed to ftpClient only when Connect or
		/// BeginConnect runs, so later changes affect only the next connect.
		/// </summary>
		string serverAddress;
		string userName;
		string password;
		/// <summary>
		/// Applied to RemoteFile only after a connect succeeds, so changing it while connected has
		/// no effect until the next connect.
		/// </summary>
		TransferMode transferMode;
		FtpOperationCompletedEventHandler onConnectCompleted;
		CommandTracedEventHandler onCommandTraced;
		DataTransferredEventHandler onDataTransferred;
		FtpOperationCompletedEventHandler onUploadCompleted;
		FtpOperationCompletedEventHandler onDownloadCompleted;
		FtpOperationCompletedEventHandler onAbortCompleted;
		/// <summary>
		/// The one client that this component wraps; its events are forwarded through the handlers
		/// below and it is disposed with the component.
		/// </summary>
		FtpClient ftpClient = new FtpClient();
		/// <summary>
		/// Matches the DefaultValue(21) on Port, so the designer treats 21 as unchanged.
		/// </summary>
		int port = 21;
		
		/// <summary>
		/// The connection operation has completed.
		/// </summary>
		[Description("The connection operation has completed.")]
		public event FtpOperationCompletedEventHandler ConnectCompleted
		{
			// Synchronized accessors lock the instance, so handlers can be added or removed from
			// any thread without losing updates.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onConnectCompleted += value;}
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onConnectCompleted -= value;}
		}

		/// <summary>
		/// The command trace entry has been written.
		/// </summary>
		[Description("The command trace entry has been written.")]
		public event CommandTracedEventHandler CommandTraced
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onCommandTraced += value;}
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onCommandTraced -= value;}
		}

		/// <summary>
		/// Data has been transferred.
		/// </summary>
		[Description("Data has been transferred.")]
		public event DataTransferredEventHandler DataTransferred
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onDataTransferred += value;}
			
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onDataTransferred -= value;}
		}

		/// <summary>
		/// The upload operation has completed.
		/// </summary>
		[Description("The upload operation has completed.")]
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
		[Description("The download operation has completed.")]
		public event FtpOperationCompletedEventHandler DownloadCompleted
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onDownloadCompleted += value;}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onDownloadCompleted -= value;}
		}

		/// <summary>
		/// The abort operation has completed.
		/// </summary>
		[Description("The abort operation has completed.")]
		public event FtpOperationCompletedEventHandler AbortCompleted
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add {onAbortCompleted += value;}

			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove {onAbortCompleted -= value;}
		}

		/// <summary>
		/// The delegate field is read twice; a handler removed on another thread between the test
		/// and the call could leave it null.
		/// </summary>
		void OnConnectCompleted(object sender, ComponentSpace.Ftp.FtpOperationCompletedEventArgs e)
		{
			if (onConnectCompleted != null)
			{
				// The client's sender is passed on unchanged, so handlers see the inner FtpClient
				// rather than this component.
				onConnectCompleted(sender, e);
			}
		}

		void OnCommandTraced(object sender, CommandTracedEventArgs e)
		{
			if (onCommandTraced != null)
			{
				onCommandTraced(sender, e);
			}
		}

		void OnDataTransferred(object sender, DataTransferredEventArgs e)
		{
			if (onDataTransferred != null)
			{
				onDataTransferred(sender, e);
			}
		}

		void OnUploadCompleted(object sender, ComponentSpace.Ftp.FtpOperationCompletedEventArgs e)
		{
			if (onUploadCompleted != null)
			{
				onUploadCompleted(sender, e);
			}
		}

		void OnDownloadCompleted(object sender, ComponentSpace.Ftp.FtpOperationCompletedEventArgs e)
		{
			if (onDownloadCompleted != null)
			{
				onDownloadCompleted(sender, e);
			}
		}

		void OnAbortCompleted(object sender, ComponentSpace.Ftp.FtpOperationCompletedEventArgs e)
		{
			if (onAbortCompleted != null)
			{
				onAbortCompleted(sender, e);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the component and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The client is released only when disposing is true; finalization leaves it alone
			// because managed objects may already be finalized.
			if (disposing)
			{
				if (ftpClient != null)
				{
					// Removing with new delegate instances works because delegate equality
					// compares target and method, matching the ones added in the constructor.
					ftpClient.ConnectCompleted -= new FtpOperationCompletedEventHandler(OnConnectCompleted);
					ftpClient.CommandTraced -= new CommandTracedEventHandler(OnCommandTraced);
					ftpClient.RemoteFile.DataTransferred -= new DataTransferredEventHandler(OnDataTransferred);
					ftpClient.RemoteFile.UploadCompleted -= new FtpOperationCompletedEventHandler(OnUploadCompleted);
					ftpClient.RemoteFile.DownloadCompleted -= new FtpOperationCompletedEventHandler(OnDownloadCompleted);
					ftpClient.AbortCompleted -= new FtpOperationCompletedEventHandler(OnAbortCompleted);

					// After this the FtpClient property still returns the disposed client, because
					// the field is never cleared.
					ftpClient.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Constructs an instance of an FtpClientComponent.
		/// </summary>
		public FtpClientComponent()
		{
			// Each subscription here must be matched by a removal in Dispose, or the client keeps
			// this component reachable through its handlers.
			ftpClient.ConnectCompleted += new FtpOperationCompletedEventHandler(OnConnectCompleted);
			ftpClient.CommandTraced += new CommandTracedEventHandler(OnCommandTraced);
			// Progress and upload or download completion are raised by RemoteFile rather than by
			// the client, so they are wired separately.
			ftpClient.RemoteFile.DataTransferred += new DataTransferredEventHandler(OnDataTransferred);
			ftpClient.RemoteFile.UploadCompleted += new FtpOperationCompletedEventHandler(OnUploadCompleted);
			ftpClient.RemoteFile.DownloadCompleted += new FtpOperationCompletedEventHandler(OnDownloadCompleted);
			ftpClient.AbortCompleted += new FtpOperationCompletedEventHandler(OnAbortCompleted);
		}

		/// <summary>
		/// The FTP server address (eg. 207.46.133.140 or ftp.microsoft.com).
		/// </summary>
		[Category("Command Connection")]
		[Description("The FTP server address (eg. 207.46.133.140 or ftp.microsoft.com).")]
		public string ServerAddress
		{
			get {return serverAddress;}
			set {serverAddress = value;}
		}

		/// <summary>
		/// The FTP server port number (eg. 21).
		/// </summary>
		[Category("Command Connection")]
		[DefaultValue(21)]
		[Description("The FTP server port number (eg. 21).")]
		public int Port
		{
			get {return port;}
			set {port = value;}
		}

		/// <summary>
		/// The user name (eg. Anonymous).
		/// </summary>
		[Category("Command Connection")]
		[Description("The user name (eg. Anonymous).")]
		public string UserName
		{
			get {return userName;}
			set {userName = value;}
		}

		/// <summary>
		/// The password (normally your email address for an anonymous user).
		/// </summary>
		[Category("Command Connection")]
		[Description("The password (normally your email address for an anonymous user).")]
		public string Password
		{
			get {return password;}
			set {password = value;}
		}

		/// <summary>
		/// The data connection type - PORT, PASV or automatic.
		/// </summary>
		[Category("Data Connection")]
		[Description("The data connection type - PORT, PASV or automatic.")]
		[DefaultValue(DataConnectionType.Auto)]
		public DataConnectionType DataConnectionType
		{
			// These properties go straight to ftpClient, unlike the connection settings, so they
			// take effect at once.
			get {return ftpClient.DataConnectionType;}
			set {ftpClient.DataConnectionType = value;}
		}

		/// <summary>
		/// The data transfer mode - ASCII or binary.
		/// </summary>
		[Category("Data Connection")]
		[Description("The data transfer mode - ASCII or binary.")]
		[DefaultValue(TransferMode.Ascii)]
		public TransferMode TransferMode
		{
			get {return transferMode;}
			set {transferMode = value;}
		}

		/// <summary>
		/// The number of milliseconds to wait for the command request to be sent to the server.
		/// </summary>
		[Category("Timeouts")]
		[Description("The number of milliseconds to wait for the command request to be sent to the server.")]
		[DefaultValue(60000)]
		public int CommandSendTimeout
		{
			get {return ftpClient.CommandSendTimeout;}
			set {ftpClient.CommandSendTimeout = value;}
		}

		/// <summary>
		/// The number of milliseconds to wait for the command response from the server.
		/// </summary>
		[Category("Timeouts")]
		[Description("The number of milliseconds to wait for the command response from the server.")]
		[DefaultValue(60000)]
		public int CommandReceiveTimeout
		{
			get {return ftpClient.CommandReceiveTimeout;}
			set {ftpClient.CommandReceiveTimeout = value;}
		}

		/// <summary>
		/// The number of milliseconds to wait for the data request to be sent to the server.
		/// </summary>
		[Category("Timeouts")]
		[Description("The number of milliseconds to wait for the data request to be sent to the server.")]
		[DefaultValue(60000)]
		public int DataSendTimeout
		{
			get {return ftpClient.DataSendTimeout;}
			set {ftpClient.DataSendTimeout = value;}
		}

		/// <summary>
		/// The number of milliseconds to wait for the data response from the server.
		/// </summary>
		[Category("Timeouts")]
		[Description("The number of milliseconds to wait for the data response from the server.")]
		[DefaultValue(60000)]
		public int DataReceiveTimeout
		{
			get {return ftpClient.DataReceiveTimeout;}
			set {ftpClient.DataReceiveTimeout = value;}
		}

		/// <summary>
		/// The object used to marshal the event handler calls as a result of FTP events.
		/// </summary>
		[Description("The object used to marshal the event handler calls as a result of FTP events.")]
		[DefaultValue(null)]
		public System.ComponentModel.ISynchronizeInvoke SynchronizingObject
		{
			get {return ftpClient.SynchronizingObject;}
			set {ftpClient.SynchronizingObject = value;}
		}

		/// <summary>
		/// True if connected.
		/// </summary>
		[Browsable(false)]
		public bool Connected
		{
			// Read from the wrapped client, so it reflects connections opened through FtpClient
			// directly as well.
			get {return ftpClient.Connected;}
		}

		/// <summary>
		/// Gets the FTP client component.
		/// </summary>
		[Browsable(false)]
		public FtpClient FtpClient
		{
			// Gives direct access for operations this wrapper does not expose; its events still
			// arrive through this component.
			get {return ftpClient;}
		}

		/// <summary>
		/// Connects to the FTP server.
		/// </summary>
		public void Connect()
		{
			// If Connect throws, the transfer mode is not applied and RemoteFile keeps its
			// previous mode.
			ftpClient.Connect(serverAddress, port, userName, password);
			ftpClient.RemoteFile.TransferMode = transferMode;
		}

		/// <summary>
		/// Disconnects from the FTP server.
		/// </summary>
		public void Disconnect()
		{
			ftpClient.Disconnect();
		}

		/// <summary>
		/// Uploads a file to the server.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <returns>The result of the upload operation.</returns>
		public string Upload(string sourcePathName, string destinationPathName)
		{
			return ftpClient.RemoteFile.Upload(sourcePathName, destinationPathName);
		}

		/// <summary>
		/// Uploads data to the server.
		/// </summary>
		/// <param name="sourceData">The stream containing the data to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <returns>The result of the upload operation.</returns>
		public string Upload(Stream sourceData, string destinationPathName)
		{
			return ftpClient.RemoteFile.Upload(sourceData, destinationPathName);
		}

		/// <summary>
		/// Downloads a file from the server.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		public void Download(string sourcePathName, string destinationPathName)
		{
			ftpClient.RemoteFile.Download(sourcePathName, destinationPathName);
		}

		/// <summary>
		/// Downloads a file from the server to a stream.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationData">The stream to receive the downloaded data.</param>
		public void Download(string sourcePathName, Stream destinationData)
		{
			ftpClient.RemoteFile.Download(sourcePathName, destinationData);
		}

		/// <summary>
		/// Aborts the current operation.
		/// </summary>
		public void Abort()
		{
			ftpClient.Abort();
		}

		/// <summary>
		/// Connects to the FTP server asynchronously.
		/// </summary>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginConnect()
		{
			// Settings are captured now; changes made before EndConnect do not affect this
			// attempt.
			return ftpClient.BeginConnect(serverAddress, port, userName, password);
		}

		/// <summary>
		/// Connects to the FTP server asynchronously.
		/// </summary>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(object stateObject)
		{
			return ftpClient.BeginConnect(serverAddress, port, userName, password, stateObject);
		}

		/// <summary>
		/// Connects to the FTP server asynchronously.
		/// </summary>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.BeginConnect(serverAddress, port, userName, password, stateObject, asyncCallback);
		}

		/// <summary>
		/// Ends an asynchronous connect operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous operation.</param>
		public void EndConnect(IAsyncResult asyncResult)
		{
			ftpClient.EndConnect(asyncResult);
			// The transfer mode can only be applied once the asynchronous connect has finished, so
			// EndConnect must be called before any transfer.
			ftpClient.RemoteFile.TransferMode = transferMode;
		}

		/// <summary>
		/// Uploads a file to the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName)
		{
			return ftpClient.RemoteFile.BeginUpload(sourcePathName, destinationPathName);
		}

		/// <summary>
		/// Uploads data to the server asynchronously.
		/// </summary>
		/// <param name="sourceData">The stream containing the data to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName)
		{
			return ftpClient.RemoteFile.BeginUpload(sourceData, destinationPathName);
		}

		/// <summary>
		/// Uploads a file to the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject)
		{
			return ftpClient.RemoteFile.BeginUpload(sourcePathName, destinationPathName, stateObject);
		}

		/// <summary>
		/// Uploads data to the server asynchronously.
		/// </summary>
		/// <param name="sourceData">The stream containing the data to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName, object stateObject)
		{
			return ftpClient.RemoteFile.BeginUpload(sourceData, destinationPathName, stateObject);
		}

		/// <summary>
		/// Uploads a file to the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the local file to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.RemoteFile.BeginUpload(sourcePathName, destinationPathName, stateObject, asyncCallback);
		}

		/// <summary>
		/// Uploads data to the server asynchronously.
		/// </summary>
		/// <param name="sourceData">The stream containing the data to be uploaded.</param>
		/// <param name="destinationPathName">The destination pathname of the remote file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.RemoteFile.BeginUpload(sourceData, destinationPathName, stateObject, asyncCallback);
		}

		/// <summary>
		/// Ends an asynchronous upload operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous operation.</param>
		/// <returns>The result of the upload operation.</returns>
		public string EndUpload(IAsyncResult asyncResult)
		{
			return ftpClient.RemoteFile.EndUpload(asyncResult);
		}

		/// <summary>
		/// Downloads a file from the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationPathName);
		}

		/// <summary>
		/// Downloads a file from the server to a stream asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationData">The stream to receive the downloaded data.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationData);
		}

		/// <summary>
		/// Downloads a file from the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationPathName, stateObject);
		}

		/// <summary>
		/// Downloads a file from the server to a stream asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationData">The stream to receive the downloaded data.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData, object stateObject)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationData, stateObject);
		}

		/// <summary>
		/// Downloads a file from the server asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationPathName">The destination pathname of the local file.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationPathName, stateObject, asyncCallback);
		}

		/// <summary>
		/// Downloads a file from the server to a stream asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The pathname of the remote file to be downloaded.</param>
		/// <param name="destinationData">The stream to receive the downloaded data.</param>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData, object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.RemoteFile.BeginDownload(sourcePathName, destinationData, stateObject, asyncCallback);
		}

		/// <summary>
		/// Ends an asynchronous download operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous operation.</param>
		public void EndDownload(IAsyncResult asyncResult)
		{
			ftpClient.RemoteFile.EndDownload(asyncResult);
		}

		/// <summary>
		/// Aborts the current operation asynchronously.
		/// </summary>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginAbort()
		{
			return ftpClient.BeginAbort();
		}

		/// <summary>
		/// Aborts the current operation asynchronously.
		/// </summary>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginAbort(object stateObject)
		{
			return ftpClient.BeginAbort(stateObject);
		}

		/// <summary>
		/// Aborts the current operation asynchronously.
		/// </summary>
		/// <param name="stateObject">A user-defined object containing information about the operation.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginAbort(object stateObject, AsyncCallback asyncCallback)
		{
			return ftpClient.BeginAbort(stateObject, asyncCallback);
		}

		/// <summary>
		/// Ends an asynchronous abort operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous operation.</param>
		public void EndAbort(IAsyncResult asyncResult)
		{
			ftpClient.EndAbort(asyncResult);
		}
	}
}
