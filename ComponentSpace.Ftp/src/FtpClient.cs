using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Diagnostics;

using ComponentSpace.Ftp.Commands;
using ComponentSpace.Ftp.Proxy;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// Provides a client for sending and receiving files based on the File Transfer Protocol.
	/// </summary>
	public class FtpClient : IDisposable
	{
		/// <summary>
		/// Performs a complete FTP transaction in a single operation.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The FTP server address.</param>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		/// <param name="transferMode">The transfer mode.</param>
		/// <param name="sourcePathName">The source pathname.</param>
		/// <param name="destinationPathName">The destination pathname.</param>
		public static void Upload(string serverAddress,  string userName, string password,
			TransferMode transferMode, string sourcePathName, string destinationPathName)
		{
			// The using block always disposes the client, so Dispose sends QUIT and closes both
			// connections even when Connect or Upload throws. The transfer mode is set after
			// logging in and only lasts for this one throwaway client.
			using (FtpClient ftpClient = new FtpClient())
			{
				// Connect to the FTP server.
				ftpClient.Connect(serverAddress, userName, password);

				// Select the transfer mode.
				ftpClient.RemoteFile.TransferMode = transferMode;

				// Upload the file.
				ftpClient.RemoteFile.Upload(sourcePathName, destinationPathName);
			}
		}

		/// <summary>
		/// Performs a complete FTP transaction in a single operation.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The FTP server address.</param>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		/// <param name="transferMode">The transfer mode.</param>
		/// <param name="sourcePathName">The source pathname.</param>
		/// <param name="destinationPathName">The destination pathname.</param>
		public static void Download(string serverAddress, string userName, string password,
			TransferMode transferMode, string sourcePathName, string destinationPathName)
		{
			// Same pattern as Upload. Dispose runs on success and on failure, so no session is
			// left open when Connect or Download throws.
			using (FtpClient ftpClient = new FtpClient())
			{
				// Connect to the FTP server.
				ftpClient.Connect(serverAddress, userName, password);

				// Select the transfer mode.
				ftpClient.RemoteFile.TransferMode = transferMode;

				// Download the file.
				ftpClient.RemoteFile.Download(sourcePathName, destinationPathName);
			}
		}
		#region Public Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="FtpClient"/> class.
		/// </summary>
		public FtpClient()
		{
			Ftp.ShowNagDialog();

			// The field initializer has already created the command connection, so it exists here.
			// Subscribing before anything else means every command traced by this client reaches
			// CommandTraced.
			ftpCommandConnection.CommandTraced += new CommandTracedEventHandler(OnCommandTraced);

			// Each helper is given this client, so it works through the same command and data
			// connections and the same settings.
			remoteDirectory = new RemoteDirectory(this);
			remoteFile = new RemoteFile(this);
			multiFile = new MultiFile(this);
		}

		/// <summary>
		/// Releases resources associated with the object.
		/// </summary>
		public void Dispose()
		{
			// The client disconnects first, while the trace handler is still attached, so the QUIT
			// exchange is still traced. The handler is removed only after that.
			Disconnect();

			// A new delegate for the same target and method compares equal to the one added in the
			// constructor, so this removes that subscription.
			ftpCommandConnection.CommandTraced -= new CommandTracedEventHandler(OnCommandTraced);
		}

		/// <summary>
		/// Occurs when a call to BeginConnect completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler ConnectCompleted;

		/// <summary>
		/// Occurs when a call to BeginAbort completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler AbortCompleted;

		/// <summary>
		/// Occurs when a call to BeginGetRemoteSystemInfo completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler GetRemoteSystemInfoCompleted;

		/// <summary>
		/// Occurs when a call to BeginGetRemoteStatus completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler GetRemoteStatusCompleted;

		/// <summary>
		/// Occurs when a call to BeginSendSiteCommand completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler SiteCommandCompleted;

		/// <summary>
		/// Occurs when a call to BeginSendQuoteCommand completes.
		/// </summary>
		public event FtpOperationCompletedEventHandler QuoteCommandCompleted;
 
		/// <summary>
		/// A command has been traced.
		/// </summary>
		public event CommandTracedEventHandler CommandTraced;

		/// <summary>
		/// Gets or sets the timeout used when sending FTP commands.
		/// </summary>
		public int CommandSendTimeout
		{
			// This passes straight through to the command connection. Disconnect briefly swaps in
			// commandSendTimeoutOnDisconnect and restores the value afterwards.
			get {return ftpCommandConnection.SendTimeout;}
			set {ftpCommandConnection.SendTimeout = value;}
		}

		/// <summary>
		/// Gets or sets the timeout used when receiving FTP replies.
		/// </summary>
		public int CommandReceiveTimeout
		{
			get {return ftpCommandConnection.ReceiveTimeout;}
			set {ftpCommandConnection.ReceiveTimeout = value;}
		}

		/// <summary>
		/// Gets or sets the timeout used when sending data over the data connection.
		/// </summary>
		public int DataSendTimeout
		{
			// The data timeouts are stored on the current data connection instance. The internal
			// FtpDataConnection setter replaces that instance without copying them, so set them
			// after any replacement.
			get {return ftpDataConnection.SendTimeout;}
			set {ftpDataConnection.SendTimeout = value;}
		}

		/// <summary>
		/// Gets or sets the timeout used when receiving data over the data connection.
		/// </summary>
		public int DataReceiveTimeout
		{
			get {return ftpDataConnection.ReceiveTimeout;}
			set {ftpDataConnection.ReceiveTimeout = value;}
		}

		/// <summary>
		/// Gets or sets the object used to marshal the event handler calls.
		/// Getting the property returns the object used to marshal the event
		/// handler calls or a null reference if marshaling is not enabled.
		/// Setting the property to a null reference disables marshaling for the
		/// FTP client. Setting the property to an <see cref="ISynchronizeInvoke"/> 
		/// implementation object enables marshaling of the event handler calls 
		/// and specifies the object to use for marshaling.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject
		{
			get {return synchronizingObject;}
			set
			{
				// The field is read by the event raisers below, and the value is also pushed to
				// both connections. A data connection assigned later through FtpDataConnection
				// does not receive it from here.
				synchronizingObject = value;
				ftpCommandConnection.SynchronizingObject = synchronizingObject;
				ftpDataConnection.SynchronizingObject = synchronizingObject;
			}
		}

		/// <summary>
		/// Gets or sets the data connection type to use in FTP data transfers.
		/// </summary>
		public DataConnectionType DataConnectionType
		{
			get {return dataConnectionType;}

			set
			{
				// Only the value is stored here. The trace text is built only when tracing is on,
				// which avoids the string concatenation otherwise.
				dataConnectionType = value;

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Data connection type: " + dataConnectionType);
				}
			}
		}

		/// <summary>
		/// Gets or sets the proxy settings.
		/// </summary>
		public ProxySettings ProxySettings
		{
			// Proxy settings are held only by the command connection. This property keeps no copy
			// of its own.
			get {return ftpCommandConnection.ProxySettings;}
			set {ftpCommandConnection.ProxySettings = value;}
		}

		/// <summary>
		/// Gets the remote directory operations.
		/// </summary>
		public RemoteDirectory RemoteDirectory
		{
			get {return remoteDirectory;}
		}

		/// <summary>
		/// Gets the remote file operations.
		/// </summary>
		public RemoteFile RemoteFile
		{
			get {return remoteFile;}
		}

		/// <summary>
		/// Gets the multiple file operations.
		/// </summary>
		public MultiFile MultiFile
		{
			get {return multiFile;}
		}

		/// <summary>
		/// Gets the underlying FTP command connection.
		/// </summary>
		public FtpCommandConnection FtpCommandConnection
		{
			get {return ftpCommandConnection;}
		}

		#region Synchronous operations

		/// <summary>
		/// Connects to an anonymous FTP server at the specified IP address using the default port.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		public void Connect(string serverAddress)
		{
			// Every overload ends in the five-argument Connect, and each layer traces its own
			// entry and exit. One call therefore produces nested trace pairs.
			try
			{
				Ftp.TraceEntry(className, "Connect", serverAddress);
				// Port 21 is the standard FTP control port. The anonymous overload uses the fixed
				// user name and password constants.
				Connect(serverAddress, FtpCommandConnection.defaultCommandPort, anonymousUserName, anonymousPassword);
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Connect");
			}
		}

		/// <summary>
		/// Connects to the FTP server at the specified IP address using the default port.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		public void Connect(string serverAddress, string userName, string password)
		{
			try
			{
				// The password is passed to the trace as null so it never appears in trace output.
				Ftp.TraceEntry(className, "Connect", serverAddress, userName, null);
				Connect(serverAddress, FtpCommandConnection.defaultCommandPort, userName, password);
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Connect");
			}
		}

		/// <summary>
		/// Connects to the FTP server at the specified IP address using the specified port.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		public void Connect(string serverAddress, int port, string userName, string password)
		{
			try
			{
				// The password is again replaced by null in the trace.
				Ftp.TraceEntry(className, "Connect", serverAddress, port, userName, null);
				Connect(serverAddress, port, userName, password, null);
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Connect");
			}
		}

		/// <summary>
		/// Connects to the FTP server at the specified IP address using the specified port.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="accountInformation">The user's account.</param>
		public void Connect(string serverAddress, int port, string userName, string password,
			string accountInformation)
		{
			try
			{
				// The password is left out of the trace, but accountInformation is traced as
				// given.
				Ftp.TraceEntry(className, "Connect", serverAddress, port, userName, null, accountInformation);
				// Calling Connect on a client that is already connected first ends the old session
				// with QUIT and closes it. Without this, the old session would be left open.
				Disconnect();

				ftpCommandConnection.Connect(serverAddress, port);

				// The server sends a greeting reply as soon as the control connection opens. It
				// must be read before any command is sent.
				FtpCommandReply ftpCommandReply = ftpCommandConnection.Receive();

				// A 1yz greeting means the server will send another reply. Exactly one further
				// reply is read, and that one must be the 2yz ready reply.
				if (ftpCommandReply.IsPositivePreliminaryReply())
				{
					ftpCommandReply = ftpCommandConnection.Receive();
				}

				if (!ftpCommandReply.IsPositiveCompletionReply())
				{
					string errorText = "Failed to connect - " + ftpCommandReply;
					Ftp.Trace(errorText);
					throw new FtpException(errorText, ftpCommandReply);
				}

				// With a null user name, the greeting is still the current reply and it is a
				// positive completion. The check below then returns, so neither PASS nor ACCT is
				// sent.
				if (userName != null)
				{
					UserNameCommand userNameCommand = new UserNameCommand();
					userNameCommand.UserName = userName;
					ftpCommandConnection.Send(userNameCommand);
					ftpCommandReply = ftpCommandConnection.Receive();

					// USER may be answered with 3yz (more information needed) or 2yz (logged in
					// without a password). Anything else is a failure.
					if (!ftpCommandReply.IsPositiveIntermediateReply() &&
						!ftpCommandReply.IsPositiveCompletionReply())
					{
						string errorText = "User name error - " + ftpCommandReply;
						Ftp.Trace(errorText);
						throw new FtpException(errorText, ftpCommandReply);
					}
				}

				// A 2yz reply at this point means the login is complete, so the later steps are
				// skipped.
				if (ftpCommandReply.IsPositiveCompletionReply())
					return;

				// If the password is null after a 3yz USER reply, the method goes on to the
				// account step. When accountInformation is also null, it returns with no further
				// exchange.
				if (password != null)
				{
					PasswordCommand passwordCommand = new PasswordCommand();
					passwordCommand.Password = password;
					ftpCommandConnection.Send(passwordCommand);
					ftpCommandReply = ftpCommandConnection.Receive();

					// PASS may be answered with 3yz (an account is required) or 2yz (logged in).
					if (!ftpCommandReply.IsPositiveIntermediateReply() &&
						!ftpCommandReply.IsPositiveCompletionReply())
					{
						string errorText = "Password error - " + ftpCommandReply;
						Ftp.Trace(errorText);
						throw new FtpException(errorText, ftpCommandReply);
					}
				}

				if (ftpCommandReply.IsPositiveCompletionReply())
					return;

				if (accountInformation != null)
				{
					AccountCommand accountCommand = new AccountCommand();
					accountCommand.AccountInformation = accountInformation;
					ftpCommandConnection.Send(accountCommand);
					ftpCommandReply = ftpCommandConnection.Receive();

					// ACCT is the last step, so only a 2yz reply counts as success.
					if (!ftpCommandReply.IsPositiveCompletionReply())
					{
						string errorText = "Account error - " + ftpCommandReply;
						Ftp.Trace(errorText);
						throw new FtpException(errorText, ftpCommandReply);
					}
				}
			}
			catch (Exception exception)
			{
				// Any failure, including the FtpExceptions thrown above, closes the partial
				// session. The client is always left disconnected after a failed Connect.
				Ftp.Trace(exception);
				Disconnect();
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Connect");
			}
		}
	
		/// <summary>
		/// Disconnects from the FTP server if connected.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		public void Disconnect()
		{
			try
			{
				Ftp.TraceEntry(className, "Disconnect");

				// QUIT is only attempted while the control connection is up. The data connection
				// is closed below in either case.
				if (ftpCommandConnection.Connected)
				{
					// Attempt to exit gracefully but ignore any errors and use a short timeout.
					int sendTimeout = ftpCommandConnection.SendTimeout;
					// The caller's timeouts are saved so they can be restored whether or not QUIT
					// succeeds.
					int receiveTimeout = ftpCommandConnection.ReceiveTimeout;

					try
					{
						QuitCommand quitCommand = new QuitCommand();
						// The short timeouts limit how long an unresponsive server can hold up
						// Disconnect. The reply to QUIT is read but its content is ignored.
						ftpCommandConnection.SendTimeout = commandSendTimeoutOnDisconnect;
						ftpCommandConnection.ReceiveTimeout = commandReceiveTimeoutOnDisconnect;
						ftpCommandConnection.Send(quitCommand);
						ftpCommandConnection.Receive();
					}
					catch (Exception exception)
					{
						Ftp.Trace("Failed to quit - " + exception.ToString());
					}

					// The saved values are restored before closing, so the next Connect uses the
					// caller's timeouts rather than the short quit timeouts.
					ftpCommandConnection.SendTimeout = sendTimeout;
					ftpCommandConnection.ReceiveTimeout = receiveTimeout;
					ftpCommandConnection.Disconnect();
				}
				else
				{
					Ftp.Trace("Not connected");
				}

				// Disconnect in case it's still connected.
				ftpDataConnection.Disconnect();
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Disconnect");
			}
		}

		/// <summary>
		/// Gets an indication as to whether the connection is connected to an FTP server.
		/// </summary>
		public bool Connected
		{
			// This also guards against a missing command connection instead of throwing
			// NullReferenceException.
			get {return ftpCommandConnection != null && ftpCommandConnection.Connected;}
		}

		/// <summary>
		/// Terminates the previous FTP command and associated data transfer.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		public void Abort()
		{
			try
			{
				Ftp.TraceEntry(className, "Abort");

				AbortCommand abortCommand = new AbortCommand();
				// ABOR goes over the control connection. The data connection is closed before the
				// reply is read, so the server sees the transfer end.
				ftpCommandConnection.Send(abortCommand);
				ftpDataConnection.Disconnect();

				FtpCommandReply ftpCommandReply = ftpCommandConnection.Receive();

				if (!ftpCommandReply.IsPositiveCompletionReply())
				{
					// A 426 reply reports the aborted transfer. The completion reply that follows
					// goes to the transfer, which still waits for its own reply, so the abort has
					// succeeded.
					if (ftpCommandReply.ReplyCode == FtpCommandReply.transferAbortedReplyCode)
					{
						return;
					}

					string errorText = "Failed to abort - " + ftpCommandReply;
					Ftp.Trace(errorText);
					throw new FtpException(errorText, ftpCommandReply);
				}
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "Abort");
			}
		}
 
		/// <summary>
		/// Gets system type information about the remote FTP server.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <returns>A string containing the remote system information.</returns>
		public string GetRemoteSystemInfo()
		{
			// Declared outside the try so the finally block can trace the result. It stays null
			// there when the command fails.
			string systemInfo = null;

			try
			{
				Ftp.TraceEntry(className, "GetRemoteSystemInfo");

				// SYST has no arguments. Only a 2yz reply is accepted, and its text is returned
				// unchanged.
				SystemCommand systemCommand = new SystemCommand();
				ftpCommandConnection.Send(systemCommand);

				FtpCommandReply ftpCommandReply = ftpCommandConnection.Receive();

				if (!ftpCommandReply.IsPositiveCompletionReply())
				{
					string errorText = "Failed to get system information - " + ftpCommandReply;
					Ftp.Trace(errorText);
					throw new FtpException(errorText, ftpCommandReply);
				}

				systemInfo = ftpCommandReply.Text;

				return systemInfo;
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "GetRemoteSystemInfo", systemInfo);
			}
		}
 
		/// <summary>
		/// Gets the current status of the remote server or a non-active data transfer.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <returns>A string containing the status text.</returns>
		public string GetRemoteStatus()
		{
			// Declared outside the try so the finally block can trace the status, which is null on
			// failure.
			string status = null;

			try
			{
				Ftp.TraceEntry(className, "GetRemoteStatus");

				// STAT is sent without a pathname, so the server reports its general status.
				StatusCommand statusCommand = new StatusCommand();
				ftpCommandConnection.Send(statusCommand);

				FtpCommandReply ftpCommandReply = ftpCommandConnection.Receive();

				if (!ftpCommandReply.IsPositiveCompletionReply())
				{
					string errorText = "Failed to get status - " + ftpCommandReply;
					Ftp.Trace(errorText);
					throw new FtpException(errorText, ftpCommandReply);
				}

				status = ftpCommandReply.Text;

				return status;
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "GetRemoteStatus", status);
			}
		}
 
		/// <summary>
		/// Sends a remote site command.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="arguments">The command arguments.</param>
		/// <returns>A string containing the command result.</returns>
		public string SendSiteCommand(string arguments)
		{
			// Declared outside the try so the finally block can trace the reply text, which is
			// null on failure.
			string text = null;

			try
			{
				Ftp.TraceEntry(className, "SendSiteCommand", arguments);

				SiteCommand siteCommand = new SiteCommand();
				// The arguments are sent after a single space. A null value is concatenated as
				// empty, so the line sent is the bare SITE verb.
				siteCommand.Arguments = arguments;
				ftpCommandConnection.Send(siteCommand);

				FtpCommandReply ftpCommandReply = ftpCommandConnection.Receive();

				if (!ftpCommandReply.IsPositiveCompletionReply())
				{
					string errorText = "Failed to get execute site command - " + ftpCommandReply;
					Ftp.Trace(errorText);
					throw new FtpException(errorText, ftpCommandReply);
				}

				text = ftpCommandReply.Text;

				return text;
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "SendSiteCommand", text);
			}
		}
 
		/// <summary>
		/// Sends a remote command and returns the reply text.
		/// </summary>
		/// <remarks>
		/// This method allows unsupported FTP commands to be sent to the server.
		/// The reply is string is returned as provided by the server. Therefore,
		/// it's best-effort and may not necessarily indicate failure. It's up to
		/// the client code to interpret the result.
		/// </remarks>
		/// <param name="command">The FTP command and its arguments.</param>
		/// <returns>A string containing the command reply.</returns>
		public string SendQuoteCommand(string command)
		{
			string reply = null;

			try
			{
				Ftp.TraceEntry(className, "SendQuoteCommand", command);

				// The command string is sent as given, ended by the line terminator. The raw reply
				// is returned without any reply-code check, so server errors come back as text and
				// only connection failures throw.
				ftpCommandConnection.Send(command + FtpCommand.lineTerminator, null);
				reply = ftpCommandConnection.ReceiveCommandReplyString();

				return reply;
			}
			catch (Exception exception)
			{
				Ftp.Trace(exception);
				throw exception;
			}
			finally
			{
				Ftp.TraceExit(className, "SendQuoteCommand", reply);
			}
		}

		#endregion

		#region Asynchronous operations

		/// <summary>
		/// Begins an asynchronous connection to an anonymous FTP server at the specified IP address
		/// using the default port.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress)
		{
			// Overloads with no AsyncCallback end at ConnectAsyncCallback, which raises
			// ConnectCompleted. Passing your own callback replaces it, and ConnectCompleted is
			// then not raised. Delegate BeginInvoke runs the synchronous Connect on a thread-pool
			// thread. All operations share one command connection and nothing here serializes
			// them, so start one at a time.
			return BeginConnect(serverAddress, FtpCommandConnection.defaultCommandPort, anonymousUserName, anonymousPassword);
		}

		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the default port.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, string userName, string password)
		{
			return BeginConnect(serverAddress, FtpCommandConnection.defaultCommandPort, userName, password);
		}

		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the default port.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, string userName, string password,
			object stateObject)
		{
			return BeginConnect(serverAddress, FtpCommandConnection.defaultCommandPort, userName, password, stateObject);
		}

		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the default port.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, string userName, string password,
			object stateObject, AsyncCallback asyncCallback)
		{
			return BeginConnect(serverAddress, FtpCommandConnection.defaultCommandPort, userName, password, stateObject, asyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous connection to an FTP server using the specified IP address
		/// and port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName, string password)
		{
			// The cast selects the overload that takes accountInformation. That overload passes
			// null as the account and continues to the default callback.
			return BeginConnect(serverAddress, port, userName, password, (string) null);
		}

		/// <summary>
		/// Begins an asynchronous connection to an FTP server using the specified IP address
		/// and port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName,
			string password, object stateObject)
		{
			// Use our default callback.
			return BeginConnect(serverAddress, port, userName, password, stateObject, ConnectAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous connection to an FTP server using the specified IP address
		/// and port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName,
			string password, object stateObject, AsyncCallback asyncCallback)
		{
			// Delegate to the asynchronous operation.
			ConnectCallback connectCallback = new ConnectCallback(Connect);

			// Start the asynchronous operation.
			return connectCallback.BeginInvoke(serverAddress, port, userName, password,
				null, asyncCallback, stateObject);
		}
 
		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the specified port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="accountInformation">The user's account.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName,
			string password, string accountInformation)
		{
			// A bare null would match both six-argument overloads equally well, and the call would
			// not compile. The object cast chooses the stateObject overload, which supplies the
			// default callback.
			return BeginConnect(serverAddress, port, userName, password, accountInformation, (object) null);
		}

		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the specified port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="accountInformation">The user's account.</param>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName,
			string password, string accountInformation, object stateObject)
		{
			// Use our default callback.
			return BeginConnect(serverAddress, port, userName, password, accountInformation,
				stateObject, ConnectAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous connection to the FTP server at the specified IP address
		/// using the specified port number.
		/// </summary>
		/// <param name="serverAddress">The IP address of the FTP server to connect to.</param>
		/// <param name="port">The port number on which to connect.</param>
		/// <param name="userName">The user's name, or an anonymous user name.</param>
		/// <param name="password">The user's password, or an anonymous password.</param>
		/// <param name="accountInformation">The user's account.</param>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginConnect(string serverAddress, int port, string userName,
			string password, string accountInformation, object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			ConnectCallback connectCallback = new ConnectCallback(Connect);

			// Start the asynchronous operation.
			return connectCallback.BeginInvoke(serverAddress, port, userName, password,
				accountInformation, asyncCallback, stateObject);
		}
 
		/// <summary>
		/// Ends a pending asynchronous connection to the FTP server.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginConnect.</param>
		public void EndConnect(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			ConnectCallback connectCallback = (ConnectCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			connectCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Begins an asynchronous command to abort the previous FTP command and
		/// any associated data transfer.
		/// </summary>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginAbort()
		{
			// The one-argument overload takes the object stateObject. It continues to
			// AbortAsyncCallback, so AbortCompleted is raised.
			return BeginAbort(null);
		}

		/// <summary>
		/// Begins an asynchronous command to abort the previous FTP command and
		/// any associated data transfer.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginAbort(object stateObject)
		{
			// Use our default callback.
			return BeginAbort(stateObject, AbortAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous command to abort the previous FTP command and
		/// any associated data transfer.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginAbort(object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			AbortCallback abortCallback = new AbortCallback(Abort);

			// Start the asynchronous operation.
			return abortCallback.BeginInvoke(asyncCallback, stateObject);
		}
 
		/// <summary>
		/// Ends a pending asynchronous command to abort the previous FTP command
		/// and any associated data transfer.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginAbort.</param>
		public void EndAbort(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			AbortCallback abortCallback = (AbortCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			abortCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Begins an asynchronous command to get the remote server system information.
		/// </summary>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteSystemInfo()
		{
			// With no AsyncCallback, GetRemoteSystemInfoCompleted is raised on completion. A
			// caller-supplied callback replaces that event.
			return BeginGetRemoteSystemInfo(null);
		}

		/// <summary>
		/// Begins an asynchronous command to get the remote server system information.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteSystemInfo(object stateObject)
		{
			// Use our default callback.
			return BeginGetRemoteSystemInfo(stateObject, GetRemoteSystemInfoAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous command to get the remote server system information.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteSystemInfo(object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			GetRemoteSystemInfoCallback getSystemInfoCallback = new GetRemoteSystemInfoCallback(GetRemoteSystemInfo);

			// Start the asynchronous operation.
			return getSystemInfoCallback.BeginInvoke(asyncCallback, stateObject);
		}
 
		/// <summary>
		/// Ends a pending asynchronous command to get the remote server system information.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginGetRemoteSystemInfo.</param>
		/// <returns>A string containing the remote system information.</returns>
		public string EndGetRemoteSystemInfo(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			GetRemoteSystemInfoCallback getSystemInfoCallback = (GetRemoteSystemInfoCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			return getSystemInfoCallback.EndInvoke(asyncResult);
		}
 
		/// <summary>
		/// Begins an asynchronous command to get the current status of the remote server
		/// or a non-active data transfer.
		/// </summary>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteStatus()
		{
			// With no AsyncCallback, GetRemoteStatusCompleted is raised on completion. A
			// caller-supplied callback replaces that event.
			return BeginGetRemoteStatus(null);
		}

		/// <summary>
		/// Begins an asynchronous command to get the current status of the remote server
		/// or a non-active data transfer.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteStatus(object stateObject)
		{
			// Use our default callback.
			return BeginGetRemoteStatus(stateObject, GetRemoteStatusAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous command to get the current status of the remote server
		/// or a non-active data transfer.
		/// </summary>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginGetRemoteStatus(object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			GetRemoteStatusCallback getRemoteStatusCallback = new GetRemoteStatusCallback(GetRemoteStatus);

			// Start the asynchronous operation.
			return getRemoteStatusCallback.BeginInvoke(asyncCallback, stateObject);
		}

		/// <summary>
		/// Ends a pending asynchronous command to get the current status of the remote
		/// server or a non-active data transfer.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginGetRemoteStatus.</param>
		/// <returns>A string containing the remote status information.</returns>
		public string EndGetRemoteStatus(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			GetRemoteStatusCallback getRemoteStatusCallback = (GetRemoteStatusCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			return getRemoteStatusCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote site command.
		/// </summary>
		/// <param name="arguments">The command arguments.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendSiteCommand(string arguments)
		{
			// With no AsyncCallback, SiteCommandCompleted is raised on completion. A
			// caller-supplied callback replaces that event.
			return BeginSendSiteCommand(arguments, null);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote site command.
		/// </summary>
		/// <param name="arguments">The command arguments.</param>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendSiteCommand(string arguments, object stateObject)
		{
			// Use our default callback.
			return BeginSendSiteCommand(arguments, stateObject, SendSiteCommandAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote site command.
		/// </summary>
		/// <param name="arguments">The command arguments.</param>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendSiteCommand(string arguments, object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			SendSiteCommandCallback sendSiteCommandCallback = new SendSiteCommandCallback(SendSiteCommand);

			// Start the asynchronous operation.
			return sendSiteCommandCallback.BeginInvoke(arguments, asyncCallback, stateObject);
		}

		/// <summary>
		/// Ends a pending asynchronous command to send a remote site command.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginSendSiteCommand.</param>
		/// <returns>A string containing the command result.</returns>
		public string EndSendSiteCommand(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			SendSiteCommandCallback sendSiteCommandCallback = (SendSiteCommandCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			return sendSiteCommandCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote command.
		/// </summary>
		/// <param name="command">The FTP command and its arguments.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendQuoteCommand(string command)
		{
			// With no AsyncCallback, QuoteCommandCompleted is raised on completion. A
			// caller-supplied callback replaces that event.
			return BeginSendQuoteCommand(command, null);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote command.
		/// </summary>
		/// <param name="command">The FTP command and its arguments.</param>
		/// <param name="stateObject">The state object.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendQuoteCommand(string command, object stateObject)
		{
			// Use our default callback.
			return BeginSendQuoteCommand(command, stateObject, SendQuoteCommandAsyncCallback);
		}

		/// <summary>
		/// Begins an asynchronous command to send a remote command.
		/// </summary>
		/// <param name="command">The FTP command and its arguments.</param>
		/// <param name="stateObject">The state object.</param>
		/// <param name="asyncCallback">The AsyncCallback delegate.</param>
		/// <returns>An IAsyncResult that represents the asynchronous operation.</returns>
		public IAsyncResult BeginSendQuoteCommand(string command, object stateObject, AsyncCallback asyncCallback)
		{
			// Define the delegate used to reference the asynchronous operation.
			SendQuoteCommandCallback sendQuoteCommandCallback = new SendQuoteCommandCallback(SendQuoteCommand);

			// Start the asynchronous operation.
			return sendQuoteCommandCallback.BeginInvoke(command, asyncCallback, stateObject);
		}

		/// <summary>
		/// Ends a pending asynchronous command to send a remote command.
		/// </summary>
		/// <exception cref="FtpException">FTP operation failed.</exception>
		/// <param name="asyncResult">The IAsyncResult object returned by BeginSendQuoteCommand.</param>
		/// <returns>A string containing the command result.</returns>
		public string EndSendQuoteCommand(IAsyncResult asyncResult)
		{
			// Get the delegate used to reference the asynchronous operation.
			SendQuoteCommandCallback sendQuoteCommandCallback = (SendQuoteCommandCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			// End the asynchronous operation. This rethrows any exceptions.
			return sendQuoteCommandCallback.EndInvoke(asyncResult);
		}
		#endregion

		#endregion
 
		#region Event raisers

		/// <summary>
		/// Raises the ConnectCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnConnectCompleted(IAsyncResult asyncResult)
		{
			// The default callbacks raise the event without calling EndInvoke. Any exception or
			// result is seen only when the handler calls the matching End method with the
			// IAsyncResult.
			if (ConnectCompleted != null)
			{
				// With a synchronizing object, the handler is posted to that object's thread and
				// this call returns without waiting. Without one, the handler runs on the
				// thread-pool thread that finished the operation.
				if (synchronizingObject != null)
				{
					// ISynchronizeInvoke.BeginInvoke takes the handler arguments as an array in
					// parameter order: sender, then event args.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(ConnectCompleted, args);
				}
				else
				{
					ConnectCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		/// <summary>
		/// Raises the AbortCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnAbortCompleted(IAsyncResult asyncResult)
		{
			if (AbortCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// The array holds sender then event args, matching the handler signature.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(AbortCompleted, args);
				}
				else
				{
					AbortCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}
 
		/// <summary>
		/// Raises the GetRemoteSystemInfoCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnGetRemoteSystemInfoCompleted(IAsyncResult asyncResult)
		{
			if (GetRemoteSystemInfoCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// The array holds sender then event args, matching the handler signature.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(GetRemoteSystemInfoCompleted, args);
				}
				else
				{
					GetRemoteSystemInfoCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}
 
		/// <summary>
		/// Raises the GetRemoteStatusCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnGetRemoteStatusCompleted(IAsyncResult asyncResult)
		{
			if (GetRemoteStatusCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// The array holds sender then event args, matching the handler signature.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(GetRemoteStatusCompleted, args);
				}
				else
				{
					GetRemoteStatusCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		/// <summary>
		/// Raises the SiteCommandCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnSendSiteCommandCompleted(IAsyncResult asyncResult)
		{
			if (SiteCommandCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// The array holds sender then event args, matching the handler signature.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(SiteCommandCompleted, args);
				}
				else
				{
					SiteCommandCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}
 
		/// <summary>
		/// Raises the QuoteCommandCompleted event.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void OnSendQuoteCommandCompleted(IAsyncResult asyncResult)
		{
			if (QuoteCommandCompleted != null)
			{
				if (synchronizingObject != null)
				{
					// The array holds sender then event args, matching the handler signature.
					object[] args = new object[2];
					args[0] = this;
					args[1] = new FtpOperationCompletedEventArgs(asyncResult);

					synchronizingObject.BeginInvoke(QuoteCommandCompleted, args);
				}
				else
				{
					QuoteCommandCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}
 
		/// <summary>
		/// Event handler for traced commands.
		/// Bubbles the traced event from the underlying FTP command connection.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The command traced event arguments.</param>
		private void OnCommandTraced(object sender, CommandTracedEventArgs e)
		{
			// Bubble up the traced event.
			if (CommandTraced != null)
			{
				// The sender is passed through unchanged, so handlers receive the command
				// connection as sender, not this client. This handler is not marshaled through
				// SynchronizingObject.
				CommandTraced(sender, e);
			}
		}
		#endregion
	
		#region Private Fields

		/// <summary>
		/// This is the class name used in trace entry and exit records.
		/// </summary>
		private const string className = "FtpClient";
		private const string anonymousUserName = "anonymous";
		private const string anonymousPassword = "me@my.com";
		/// <summary>
		/// Disconnect applies these values to the command connection while sending QUIT, in the
		/// same units as SendTimeout and ReceiveTimeout.
		/// </summary>
		private const int commandSendTimeoutOnDisconnect = 1000;
		private const int commandReceiveTimeoutOnDisconnect = 1000;

		private ISynchronizeInvoke synchronizingObject;
		private RemoteDirectory remoteDirectory;
		private RemoteFile remoteFile;
		private MultiFile multiFile;
		/// <summary>
		/// Field initializers run before the constructor body, so this connection already exists
		/// when the constructor subscribes to it.
		/// </summary>
		private FtpCommandConnection ftpCommandConnection = new FtpCommandConnection();
		private DataConnectionType dataConnectionType = DataConnectionType.Auto;
		/// <summary>
		/// Other classes in this assembly can swap in a different data connection. Timeouts and the
		/// synchronizing object set earlier stay on the old instance, and Disconnect and Abort act
		/// on whichever instance is current.
		/// </summary>
		internal FtpDataConnection FtpDataConnection {get {return ftpDataConnection;} set {ftpDataConnection = value;}}
		private FtpDataConnection ftpDataConnection = new FtpDataConnection();

		#endregion

		#region Callbacks

		/// <summary>
		/// Callback method that is called when the asynchronous connect completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void ConnectAsyncCallback(IAsyncResult asyncResult)
		{
			// This runs on the thread that completed the operation. It raises the event and does
			// not call EndInvoke.
			OnConnectCompleted(asyncResult);
		}

		/// <summary>
		/// Callback method that is called when the asynchronous abort completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void AbortAsyncCallback(IAsyncResult asyncResult)
		{
			// This runs on the completing thread and only raises AbortCompleted.
			OnAbortCompleted(asyncResult);
		}

		/// <summary>
		/// Callback method that is called when the asynchronous get system info completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void GetRemoteSystemInfoAsyncCallback(IAsyncResult asyncResult)
		{
			OnGetRemoteSystemInfoCompleted(asyncResult);
		}

		/// <summary>
		/// Callback method that is called when the asynchronous get status completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void GetRemoteStatusAsyncCallback(IAsyncResult asyncResult)
		{
			OnGetRemoteStatusCompleted(asyncResult);
		}

		/// <summary>
		/// Callback method that is called when the asynchronous site command completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void SendSiteCommandAsyncCallback(IAsyncResult asyncResult)
		{
			OnSendSiteCommandCompleted(asyncResult);
		}

		/// <summary>
		/// Callback method that is called when the asynchronous command completes.
		/// </summary>
		/// <param name="asyncResult">The asynchronous result object.</param>
		private void SendQuoteCommandAsyncCallback(IAsyncResult asyncResult)
		{
			OnSendQuoteCommandCompleted(asyncResult);
		}
 
		/// <summary>
		/// Delegate used for the asynchronous connect operation.
		/// </summary>
		private delegate void ConnectCallback(string serverAddress, int port, string userName, string password, string accountInformation);
		
		/// <summary>
		/// Delegate used for the asynchronous abort operation.
		/// </summary>
		private delegate void AbortCallback();

		/// <summary>
		/// Delegate used for the asynchronous get system info operation.
		/// </summary>
		private delegate string GetRemoteSystemInfoCallback();

		/// <summary>
		/// Delegate used for the asynchronous get remote status operation.
		/// </summary>
		private delegate string GetRemoteStatusCallback();

		/// <summary>
		/// Delegate used for the asynchronous site command operation.
		/// </summary>
		private delegate string SendSiteCommandCallback(string arguments);

		/// <summary>
		/// Delegate used for the asynchronous command operation.
		/// </summary>
		private delegate string SendQuoteCommandCallback(string command);
		#endregion
	}
}
