namespace ComponentSpace.Ftp
{
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Net.NetworkInformation;
    using System.ComponentModel;
	using ComponentSpace.Ftp.Proxy;
	using ComponentSpace.Ftp.Commands;
	using System;

	/// <summary>
	/// Manages client control connection communication with the FTP server.
	/// </summary>
	public class FtpCommandConnection : IDisposable
	{
		/// <summary>
		/// Both timeouts apply to the control socket, and the linger time is derived from the send
		/// timeout in whole seconds.
		/// </summary>
		private const int defaultSendTimeout = 60000;
		private const int defaultReceiveTimeout = 60000;
		private const int replyCodeLength = 3;
		private const char multiLineReplyIndicator = '-';
		internal const int defaultCommandPort = 21;

        private ISynchronizeInvoke synchronizingObject;
		private TcpClient				tcpClient;				// Command control connection.
		private NetworkStream			networkStream;		    // Command control connection stream.
		private int						sendTimeout = defaultSendTimeout;		// 60 seconds in ms.
		private int						receiveTimeout = defaultReceiveTimeout;	// 60 seconds in ms.
		private ProxySettings			proxySettings = new ProxySettings();	// Proxy server settings.
		/// <summary>
		/// Reset to Auto on every connect so the first Auto data connection tries outbound first.
		/// It changes only after a data connection opens successfully.
		/// </summary>
		private	DataConnectionType		lastDataConnectionType = DataConnectionType.Auto;

        /// <summary>
        /// Raised when a command, reply or connection event is traced.
        /// </summary>
        public event CommandTracedEventHandler CommandTraced;

        /// <summary>
        /// With a synchronizing object set, handlers are queued through BeginInvoke and this
        /// returns without waiting. Otherwise they run on the calling thread.
        /// </summary>
        private void OnCommandTraced(CommandTraceEntryType commandTraceEntryType, string traceText)
        {
            if(CommandTraced != null)
            {
                if(synchronizingObject != null)
                {
                    synchronizingObject.BeginInvoke(CommandTraced, new object [] {this, new CommandTracedEventArgs(commandTraceEntryType, traceText)});
                    return;
                }

                CommandTraced(this, new CommandTracedEventArgs(commandTraceEntryType, traceText));
            }
        }

        /// <summary>
		/// Read a command line from the FTP server
		/// through the command control connection.
		/// </summary>
		/// <returns>Response string.</returns>
		private string	ReadLine()
		{
			if (tcpClient == null)
			{
				string error = "Cannot receive data as not connected";

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			// Each byte is decoded on its own with the system default code page.
			StringBuilder	response = new StringBuilder();
			
			try
			{
				while(true)
				{
					// Read a character of the response.
					int read = networkStream.ReadByte();
					// End of stream before a linefeed is an error, so a final line with no
					// terminator is never returned.
					if (read == -1)
					{
						string error = "Cannot receive command response as end of stream";

						Ftp.Trace(error);
						throw new FtpException(error);
					}
			
					// Convert it back to a character.
					string	character	= Encoding.Default.GetString(new byte [] {(byte)read});

					// Check if it's a carriage return which indicates the end of the line.
					if (character.Equals("\r"))
					{	// (Don't append it.)
						// A carriage return is dropped wherever it appears, not only before the
						// linefeed.
						continue;
					}

					// Check if it's a linefeed indicating the end of the command.
					if (character.Equals("\n"))
					{	// (Don't append it.)
						break;
					}

					// Add the character to the command.
					response.Append(character);
				}
			}
			catch(Exception exception)
			{
				// Every failure, including the end-of-stream FtpException above, is traced with
				// any partial text and rethrown as a new FtpException.
				if (Ftp.TraceEnabled)
				{
					string partialResponse = response.ToString();
					if (partialResponse != null && partialResponse.Length > 0)
					{
						Ftp.Trace("Partially read command line - " + partialResponse);
					}
				}

				string error = "Error reading command line - " + exception.ToString();
				Ftp.Trace(error);

				if (exception is SocketException)
				{
					SocketException socketException = (SocketException)exception;
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				throw new FtpException(error, exception);
			}

			return response.ToString();
		}


		/// <summary>	
		/// Client control connection constructor.
		/// </summary>
		public FtpCommandConnection()
		{
			Ftp.ShowNagDialog();
		}


		/// <summary>
		/// Dispose the communication object.
		/// </summary>
		public void Dispose()
		{
			Disconnect();
		}

		/// <summary>
		/// Gets or sets the send timeout in milliseconds.
		/// </summary>
		public int SendTimeout { get { return sendTimeout; } set { sendTimeout = value; } }
		

		/// <summary>
		/// Gets or sets the receive timeout in milliseconds.
		/// </summary>
		public int ReceiveTimeout { get { return receiveTimeout; } set { receiveTimeout = value; } }

        /// <summary>
        /// Gets or sets the object used to marshal the event handler calls.
        /// </summary>
        public ISynchronizeInvoke SynchronizingObject { get { return synchronizingObject; } set { synchronizingObject = value; } }

		/// <summary>
		/// Gets or sets the proxy server settings.
		/// </summary>
		public ProxySettings ProxySettings { get { return proxySettings; } set { proxySettings = value; } }

		
		/// <summary>
		/// Gets whether the client is connected.
		/// </summary>
		/// <returns>Connection state flag.</returns>
		public bool Connected { get {return tcpClient != null;} }


		/// <summary>
		/// Connects to the remote FTP command port.
		/// </summary>
		/// <param name="serverAddress">IP address of remote FTP server.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void Connect(string serverAddress)
		{
			// Port 21 is the standard FTP control port.
			Connect(serverAddress, defaultCommandPort);
		}


		/// <summary>
		/// Connects to the remote FTP command port.
		/// </summary>
		/// <param name="serverAddress">IP address of remote FTP server.</param>
		/// <param name="port">TCP port of remote command port.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void Connect(string serverAddress, int port)
		{
			if(Ftp.TraceEnabled)
			{
				Ftp.Trace("Connecting to command port " + serverAddress + ":" + port);
				Ftp.Trace("Command connection send timeout:  " + this.sendTimeout + " ms");
				Ftp.Trace("Command connection receive timeout:  " + this.receiveTimeout + " ms");
			}

			OnCommandTraced(CommandTraceEntryType.CommandConnection, "Connecting to command port " + serverAddress + ":" + port);

			try
			{
				// A literal IP address is used as is. Otherwise the first IPv4 address DNS
				// returns is taken, or the first address if none is IPv4. The lookup runs even
				// when a proxy is configured, and its failure aborts the connect.
				IPAddress ip = Proxy.Proxy.ResolveAddress(serverAddress);

				// Check if already connected.
				Disconnect();

				if (this.proxySettings != null && this.proxySettings.ProxyType != ProxyType.None)
				{	// Proxy.
					IProxyClient proxyClient = ProxyClientFactory.CreateProxyClient(this.proxySettings);
					proxyClient.SendTimeout = this.sendTimeout;
					proxyClient.ReceiveTimeout = this.receiveTimeout;
					// The proxy client returns an already connected TcpClient, and the proxy path
					// passes the original host name rather than the resolved address.
					this.tcpClient = proxyClient.Connect(serverAddress, port, this.proxySettings.UserName, this.proxySettings.Password);
				}
				else
				{	// Windows Sockets API based communication.
					this.tcpClient = new FtpTcpClient();
					this.tcpClient.Connect(ip, port);
				}

				// Set the command control connection timeouts.
				this.tcpClient.SendTimeout = sendTimeout;
				this.tcpClient.ReceiveTimeout = receiveTimeout;
				// Close then waits up to this many seconds for unsent data; the default 60000 ms
				// gives 60 s, and under 1000 ms linger stays off so the close stays graceful.
				this.tcpClient.LingerState = new LingerOption(this.sendTimeout >= 1000, this.sendTimeout / 1000);
				// Disables Nagle buffering so short command lines go out at once.
				this.tcpClient.NoDelay = true;
				
				this.lastDataConnectionType = DataConnectionType.Auto;

				// Get a stream for the command connection.
				this.networkStream = this.tcpClient.GetStream();
			}
			catch (Exception exception)
			{
				string error = "Connection to command port failed - " + exception.Message;
				Ftp.Trace(error);
				
				if (exception is SocketException)
				{
					SocketException socketException = (SocketException)exception;
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				// After any failure the object reports not connected.
				this.tcpClient = null;
				throw new FtpException(error, exception);
			}

			Ftp.Trace("Connected to command port " + serverAddress + ":" + port);
			OnCommandTraced(CommandTraceEntryType.CommandConnection, "Connected to " + serverAddress + ":" + port);
		}


		/// <summary>
		/// Disconnects from the remote FTP command port.
		/// </summary>
		public void Disconnect()
		{
			// Does nothing when not connected. Close errors are traced and swallowed so the fields
			// are always cleared.
			if (tcpClient != null)
			{
				Ftp.Trace("Disconnecting from command port");
			
				try
				{
					if (tcpClient != null)
					{
						if (tcpClient.GetStream() != null)
						{
							tcpClient.GetStream().Close();
						}
					}
				}
				catch(Exception exception)
				{
					Ftp.Trace("Error disconnecting from command port - " + exception.ToString());
				}
			
				try
				{
					if (tcpClient != null)
					{
						tcpClient.Close();
					}
		 		}
				catch(Exception exception)
				{
					Ftp.Trace("Error disconnecting from command port - " + exception.ToString());
				}

				tcpClient = null;
				networkStream = null;

				Ftp.Trace("Disconnected from command port");
			}
		}


		/// <summary>
		/// Send an FTP command to the FTP server.
		/// </summary>
		/// <param name="command">Command text.</param>
		/// <param name="commandTrace">Command trace text.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void	Send(string command, string commandTrace)
		{
			if (tcpClient == null)
			{
				string error = "Cannot send command as not connected";

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			// Without separate trace text the raw command is traced, so commands carrying secrets
			// must supply their own.
			if (commandTrace == null)
			{
				commandTrace = command;
			}

			try
			{
				// The trace event fires before the write, so listeners see the command even if
				// sending fails.
				OnCommandTraced(CommandTraceEntryType.Command, commandTrace);

				// Convert the command to a byte array.
				byte[] bytes = Encoding.Default.GetBytes(command);
			
				// Send using the control connection.
				if(Ftp.TraceEnabled)
				{
					Ftp.Trace("-->> FTP command: " + commandTrace);
				}

				networkStream.Write(bytes, 0, bytes.Length);
			}
			catch (FtpException exception)
			{
				throw exception;
			}
			catch(Exception exception)
			{
				string error = "Send command failed - " + exception.ToString();

				Ftp.Trace(error);
			
				if (exception is SocketException)
				{
					SocketException socketException = (SocketException)exception;
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				throw new FtpException(error, exception);
			}
		}


		/// <summary>
		/// Send an FTP command to the FTP server.
		/// </summary>
		/// <param name="ftpCommand">Command.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void	Send(FtpCommand ftpCommand)
		{
			Send(ftpCommand.ToString(), ftpCommand.ToTraceString());
		}


		/// <summary>
		/// Receive an FTP command reply.
		/// </summary>
		/// <returns>
		/// Reply code.
		/// </returns>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public string ReceiveCommandReplyString()
		{
			if (tcpClient == null)
			{
				string error = "Cannot receive command response as not connected";

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				// Read the response from the control connection.
				string commandReplyString = ReadLine();
				if (commandReplyString == null)
				{
					string error = "Cannot receive command response as end of stream";

					Ftp.Trace(error);
					throw new FtpException("errorText");
				}

				// Check whether it is multiline response.
				if (commandReplyString.Length > replyCodeLength && commandReplyString[replyCodeLength] == multiLineReplyIndicator)
				{
					string replyCode = commandReplyString.Substring(0, replyCodeLength);

					StringBuilder stringBuilder = new StringBuilder(commandReplyString);

					// Read until the final line indicated by the reply code followed by a space.
					string reply;
					do
					{
						reply = ReadLine();
						if (reply == null)
						{
							string error = "Cannot receive command response as end of stream";

							Ftp.Trace(error);
							throw new FtpException(error);
						}

						if(stringBuilder.Length > 0)
						{
							stringBuilder.Append(Environment.NewLine);
						}

						stringBuilder.Append(reply);
					}
					while(reply.Length <= replyCodeLength || reply.Substring(0, replyCodeLength) != replyCode || reply[replyCodeLength] != ' ');

					commandReplyString = stringBuilder.ToString();
				}

				// Log the response.
				if(Ftp.TraceEnabled)
				{
					Ftp.Trace("<<-- FTP command reply: " + commandReplyString);
				}

				OnCommandTraced(CommandTraceEntryType.CommandReply, commandReplyString);

				// Return the response.
				return commandReplyString;
			}
			catch(FtpException exception)
			{
				throw exception;
			}
			catch(Exception exception)
			{
				string error = "Receive command failed - " + exception.ToString();

				Ftp.Trace(error);
				throw new FtpException(error, exception);
			}
		}


		/// <summary>
		/// Receive an FTP command response.
		/// </summary>
		/// <returns>
		/// Response code.
		/// </returns>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public FtpCommandReply Receive()
		{
			return new FtpCommandReply(ReceiveCommandReplyString());
		}


		/// <summary>
		/// Opens a data connection to the remote host via the outbound method.
		/// </summary>
		/// <param name="ftpDataConnection">Data connection object to connect.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void OpenOutboundDataConnection(FtpDataConnection ftpDataConnection)
		{
			// Send the passive command.
			PassiveCommand passiveCommand = new PassiveCommand();

			// The client connects to the address and port from the PASV reply, using the same
			// proxy settings as the control connection.
			Send(passiveCommand);

			// Receive the response.
			FtpCommandReply commandReturn = Receive();

			if (!commandReturn.IsPositiveCompletionReply())
			{
				string error = "Passive command failed - " + commandReturn.ToString();

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			IPEndPoint dataEndPoint = FtpCommand.ParseHostPort(commandReturn.Text);

			OnCommandTraced(CommandTraceEntryType.DataConnection, "Connecting to data port " + dataEndPoint.ToString());

			// Connect the data connection.
			ftpDataConnection.Connect(dataEndPoint, this.proxySettings);

			OnCommandTraced(CommandTraceEntryType.DataConnection, "Connected to data port " + dataEndPoint.ToString());
		}


		/// <summary>
		/// Opens a data connection to the remote host via the inbound method.
		/// </summary>
		/// <param name="ftpDataConnection">Data connection object to connect.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void OpenInboundDataConnection(FtpDataConnection ftpDataConnection)
		{
			// Inbound needs the direct client's local address to advertise in PORT. A proxied or
			// absent control connection fails here with the proxy message.
			if ((this.tcpClient as FtpTcpClient) == null)
			{
				string error = "Inbound connections through a proxy server are not supported.";
				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				FtpTcpClient ftpTcpClient = (FtpTcpClient)this.tcpClient;

				// Port 0 lets the operating system pick a free listening port on the control
				// connection's interface.
				IPEndPoint ipEndPoint = new IPEndPoint(ftpTcpClient.LocalEndPoint.Address, 0);
				IPEndPoint dataEndPoint = ftpDataConnection.Listen(ipEndPoint);

				// PORT advertises the control connection's local address, the interface the server
				// already reaches.
				dataEndPoint.Address = ftpTcpClient.LocalEndPoint.Address;

				PortCommand	portCommand = new PortCommand();
				portCommand.HostPort = dataEndPoint;

				Send(portCommand);

				FtpCommandReply commandReply = Receive();
				if (!commandReply.IsPositiveCompletionReply())
				{
					string error = "Port command failed - " + commandReply.ToString();

					Ftp.Trace(error);
					throw new FtpException(error);
				}

				OnCommandTraced(CommandTraceEntryType.DataConnection, "Listening on data port " + dataEndPoint.ToString());
			}
			catch(Exception exception)
			{
				// The listener is closed before rethrowing, so Auto mode can retry outbound with
				// the same data connection object.
				ftpDataConnection.Disconnect();
				throw exception;
			}
		}


		/// <summary>
		/// Opens a data connection to the remote host via the opposite method to that last used, or outbound if unknown.
		/// </summary>
		/// <param name="ftpDataConnection">Data connection object to connect.</param>
		/// <param name="dataConnectionType">Method for establishing the data connection.</param>
		/// <exception cref="FtpException">
		/// Thrown on error.
		/// </exception>
		public void OpenDataConnection(FtpDataConnection ftpDataConnection, DataConnectionType dataConnectionType)
		{
			// Inbound and Outbound never fall back. Auto tries the last successful method first,
			// or outbound if none, then the other. If the fallback also throws, only its exception
			// propagates.
			switch (dataConnectionType)
			{
				case DataConnectionType.Inbound:
					OpenInboundDataConnection(ftpDataConnection);
					this.lastDataConnectionType = DataConnectionType.Inbound;
					break;

				case DataConnectionType.Outbound:
					OpenOutboundDataConnection(ftpDataConnection);
					this.lastDataConnectionType = DataConnectionType.Outbound;
					break;

				case DataConnectionType.Auto:
					switch (this.lastDataConnectionType)
					{
						case DataConnectionType.Inbound:
							try
							{
								OpenInboundDataConnection(ftpDataConnection);
								this.lastDataConnectionType = DataConnectionType.Inbound;
							}
							catch (Exception)
							{
								OpenOutboundDataConnection(ftpDataConnection);
								this.lastDataConnectionType = DataConnectionType.Outbound;
							}
							break;
						
						default:
							try
							{
								OpenOutboundDataConnection(ftpDataConnection);
								this.lastDataConnectionType = DataConnectionType.Outbound;
							}
							catch (Exception)
							{
								OpenInboundDataConnection(ftpDataConnection);
								this.lastDataConnectionType = DataConnectionType.Inbound;
							}
							break;
					}
					break;
			}	
		}

		/// <summary>
		/// Class to expose protected the local end point property.
		/// </summary>
		private class FtpTcpClient : TcpClient
		{
			public IPEndPoint LocalEndPoint
			{
				get 
				{ 
					if (Client == null)
					{
						return null;
					}

					return (IPEndPoint) Client.LocalEndPoint; 
				} 
			}
		}
	}
}
