using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using ComponentSpace.Ftp.Proxy;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The FtpDataConnection class connects with a remote FTP server for reading or writing data.
	/// A new FtpDataConnection object should be allocated for each connection.
	/// </summary>
	public class FtpDataConnection : IDisposable
	{
		#region Constants

		/// <summary>
		/// The default send timeout is 60 seconds.
		/// </summary>
		private const int defaultSendTimeout = 60000;

		/// <summary>
		/// The default receive timeout is 60 seconds.
		/// </summary>
		private const int defaultReceiveTimeout = 60000;
		/// <summary>
		/// Poll interval in ms while Accept waits for a pending connection; the wait ends once the
		/// total slept time exceeds the receive timeout.
		/// </summary>
		private const int acceptPendingCheckInterval = 500;

		/// <summary>
		/// The network stream send buffer size.
		/// </summary>
		private const int sendBufferSize = 32768; // 32K

		/// <summary>
		/// The network stream receive buffer size.
		/// </summary>
		private const int receiveBufferSize = 32768; // 32K
		
		#endregion
		
		#region Private fields
		
		/// <summary>
		/// The synchronizing object.
		/// </summary>
		private ISynchronizeInvoke synchronizingObject = null;

		/// <summary>
		/// The server's TCP listener.
		/// </summary>
		private TcpListener tcpListener = null;
		
		/// <summary>
		/// The TCP client.
		/// </summary>
		private TcpClient tcpClient = null;

		/// <summary>
		/// The data transferred event handlers.
		/// </summary>
		private DataTransferredEventHandler dataTransferred = null;

		/// <summary>
		/// The send timeout.
		/// </summary>
		private int sendTimeout = defaultSendTimeout;
		
		/// <summary>
		/// The receive timeout.
		/// </summary>
		private int receiveTimeout = defaultReceiveTimeout;

		#endregion
		
		#region Private methods

		/// <summary>
		/// Raise the data transferred event.
		/// </summary>
		/// <param name="bytesTransferred">The total bytes transferred.</param>
		private void OnDataTransferred(long bytesTransferred)
		{
			// With a synchronizing object the event is queued by BeginInvoke and this thread does
			// not wait, so handlers may run after the transfer has moved on or finished.
			if (dataTransferred != null)
			{
				if (synchronizingObject != null)
				{
					synchronizingObject.BeginInvoke(dataTransferred, new object[]{this, new DataTransferredEventArgs(bytesTransferred)});
				}
				else
				{
					dataTransferred(this, new DataTransferredEventArgs(bytesTransferred));
				}
			}
		}
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Construct an FtpDataConnection object.
		/// </summary>
		public FtpDataConnection()
		{
			// Every instance calls this, so creating a data connection always goes through it
			// before any connect or listen.
			Ftp.ShowNagDialog();
		}
		
		#endregion

		#region IDisposable interface

		/// <summary>
		/// The Dispose method implements the IDisposable interface.
		/// </summary>
		public void Dispose()
		{
			Disconnect();
		}

		#endregion
		
		#region Public events
		
		/// <summary>
		/// Use the data transferred event to track the progress made as data is being transferred.
		/// </summary>
		public event DataTransferredEventHandler DataTransferred
		{
			// Synchronized add and remove lock on the instance, so handlers can be attached from
			// other threads while a transfer raises the event.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {dataTransferred += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {dataTransferred -= value;}
		}

		#endregion
		
		#region Public properties
		
		/// <summary>
		/// Get or set the send timeout for data transfers.
		/// </summary>
		public int SendTimeout
		{
			get {return sendTimeout;}
			set {sendTimeout = value;}
		}
		
		/// <summary>
		/// Get or set the receive timeout for data transfers.
		/// </summary>
		public int ReceiveTimeout
		{
			get {return receiveTimeout;}
			set {receiveTimeout = value;}
		}
		
		/// <summary>
		/// Set the synchronizing object to be used when invoking data transferred event.
		/// The object's BeginInvoke will be used to marshal the event to the UI thread.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject
		{
			get {return synchronizingObject;}
			set {synchronizingObject = value;}
		}
		
		/// <summary>
		/// Has the server been started in response to a client's request? The
		/// client is to wait until the server is ready to accept the connection
		/// by waiting for an empty 150 reply.
		/// </summary>
		public bool AcceptRequired
		{
			// True only between a successful Listen and the end of Accept, because Accept always
			// stops and clears the listener.
			get {return tcpListener != null;}
		}
		
		/// <summary>
		/// Is the FTP data connection connected?
		/// </summary>
		public bool Connected
		{
			get {return tcpClient != null;}
		}
		
		/// <summary>
		/// The stream for sending/receiving data.
		/// </summary>
		public Stream Stream
		{
			get
			{
				if (tcpClient == null)
					return null;

				// Each call returns the client's network stream; closing it also closes the
				// connection.
				return tcpClient.GetStream();
			}
		}
		
		#endregion
		
		#region Public methods

		/// <summary>
		/// Connect with a remote data port.
		/// </summary>
		/// <param name="dataPort">The remote data port's IP address and port number</param>
		public void Connect(IPEndPoint dataPort)
		{
			Connect(dataPort, null);
		}

		/// <summary>
		/// Connect with a remote data port using proxy settings.
		/// </summary>
		/// <param name="dataPort">The remote data port's IP address and port number</param>
		/// <param name="proxySettings">The proxy settings.</param>
		public void Connect(IPEndPoint dataPort, ProxySettings proxySettings)
		{
			try
			{
				// Any earlier listener or client is dropped first, so one object never holds two
				// sockets at once.
				Disconnect();
				
				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Connecting to data port " + dataPort.ToString());
					Ftp.Trace("Data connection send timeout:  " + sendTimeout + " ms");
					Ftp.Trace("Data connection receive timeout:  " + receiveTimeout + " ms");
				}

				// A null proxy setting or ProxyType.None both mean a direct connection.
				if (proxySettings != null && proxySettings.ProxyType != ProxyType.None)
				{
					// Attempt to connect to data port via proxy.
					IProxyClient proxyClient = ProxyClientFactory.CreateProxyClient(proxySettings);

					proxyClient.SendTimeout = sendTimeout;
					proxyClient.ReceiveTimeout = receiveTimeout;

					tcpClient = proxyClient.Connect(dataPort.Address.ToString(), dataPort.Port, proxySettings.UserName, proxySettings.Password);
				}
				else
				{
					// Attempt to connect to data port directly.
					tcpClient = new TcpClient();
					tcpClient.Connect(dataPort);
				}
					
				// The timeouts and buffer sizes are set again after a proxy connect because the
				// proxy client returns its own TcpClient.
				tcpClient.SendTimeout = sendTimeout;
				tcpClient.ReceiveTimeout = receiveTimeout;
				tcpClient.SendBufferSize = sendBufferSize;
				tcpClient.ReceiveBufferSize = receiveBufferSize;

				// Linger is given in whole seconds, so the default 60000 ms becomes 60 s and any
				// send timeout under 1000 ms leaves linger off so the close stays graceful.
				tcpClient.LingerState = new LingerOption(sendTimeout >= 1000, sendTimeout / 1000);
				
				Ftp.Trace("Connected to data port " + dataPort.ToString());
			}
			catch (Exception e)
			{
				string message = "Connecting to data port failed - " + e.ToString();

				Ftp.Trace(message);

				if (e is SocketException)
				{
					SocketException socketException = (SocketException)e;
					
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				// The field is cleared so that Connected reports false after a failed attempt.
				tcpClient = null;
				
				throw new FtpException(message, e);
			}
		}
		
		/// <summary>
		/// Listen for a connection from the remote data port.
		/// This is done when the client sends a PORT command to the server.
		/// The client will then be waiting until it receives a reply to connect
		/// with the server's data port.
		/// </summary>
		/// <param name="localEndPoint">Local end point to be used to listen for an inbound connection</param>
		/// <returns>The local end point to be used by the client PORT command.</returns>
		public IPEndPoint Listen(IPEndPoint localEndPoint)
		{
			try
			{
				// Closes any previous connection so the new listener replaces it.
				Disconnect();
				
				// Create a TCP listener.
				tcpListener = new TcpListener(localEndPoint);
				
				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("About to listen on data port " + tcpListener.LocalEndpoint.ToString());
				}

				// Start listening for client connections.
				tcpListener.Start();
				
				// Return the local end point which is to be used by the client PORT command.
				IPEndPoint port = (IPEndPoint)tcpListener.LocalEndpoint;

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Listening on data port " + tcpListener.LocalEndpoint.ToString());
				}

				// If the local end point used port 0, this holds the port actually bound, which is
				// the one the PORT command must announce.
				return port;
			}
			catch (Exception e)
			{
				string message = "Listening on data port failed - " + e.ToString();

				Ftp.Trace(message);

				if (e is SocketException)
				{
					SocketException socketException = (SocketException)e;
					
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				if (tcpListener != null)
				{
					// The listener is stopped but the field is left set, so AcceptRequired stays
					// true until the next Disconnect.
					tcpListener.Stop();
				}

				throw new FtpException(message, e);
			}
		}
		
		/// <summary>
		/// Accept a connection from the remote data port which connnected following
		/// a PORT command.
		/// </summary>
		public void Accept()
		{
			// If the data connection has not been opened (re-opened).
			if (tcpListener == null)
			{
				// Does nothing when Listen was never called, so it can be called on every transfer
				// without checking AcceptRequired first.
				return;
			}

			try
			{
				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Accepting connection to data port " + tcpListener.LocalEndpoint.ToString());
					Ftp.Trace("Data connection send timeout:  " + sendTimeout + " ms");
					Ftp.Trace("Data connection receive timeout:  " + receiveTimeout + " ms");
				}

				// The time slept is counted in steps of the poll interval. With a 60000 ms receive
				// timeout the loop gives up after 121 sleeps, at 60500 ms.
				int pendingWaitTime = 0;

				// Wait until the data connection request is pending or timed out.
				while (true)
				{
					// If there is a pending connection request.
					if (tcpListener.Pending())
					{
						break;
					}

					// Sleep before checking for a pending request again.
					Thread.Sleep(acceptPendingCheckInterval);
					pendingWaitTime += acceptPendingCheckInterval;

					// If the wait time has timed out.
					if (pendingWaitTime > receiveTimeout)
					{
						break;
					}
				}

				// If there is no request pending, the wait has timed out.
				if (!tcpListener.Pending())
				{
					// Pending is checked once more after the loop, so a connection that arrives
					// during the last sleep is still accepted.
					string message = "Timed out after " + receiveTimeout + " ms awaiting incoming data connection";

					Ftp.Trace(message);

					throw new FtpException(message);
				}

				// Accept the pending connection request.
				tcpClient = tcpListener.AcceptTcpClient();

				tcpClient.SendTimeout = sendTimeout;
				tcpClient.ReceiveTimeout = receiveTimeout;
				tcpClient.SendBufferSize = sendBufferSize;
				tcpClient.ReceiveBufferSize = receiveBufferSize;

				tcpClient.LingerState = new LingerOption(sendTimeout >= 1000, sendTimeout / 1000);

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Accepted connection to data port " + tcpListener.LocalEndpoint.ToString());
				}
			}
			catch (Exception e)
			{
				string message = "Accepting connection to data port failed - " + e.ToString();

				Ftp.Trace(message);

				if (e is SocketException)
				{
					SocketException socketException = (SocketException)e;
					
					Ftp.Trace("Socket error code - " + socketException.ErrorCode);
				}

				tcpClient = null;
				
				throw new FtpException(message, e);
			}
			finally
			{
				// One listen serves one connection, so the listener is closed whether the accept
				// worked or not; a later transfer needs a new Listen.
				if (tcpListener != null)
				{
					//  Stop listening since we allow a single connection per listen.
					tcpListener.Stop();
					tcpListener = null;
				}
			}
		}
		
		/// <summary>
		/// Disconnect from the remote data port.
		/// </summary>
		public void Disconnect()
		{
			// If already disconnected.
			if (tcpListener == null && tcpClient == null)
			{
				// Calling this twice, or before any connect, does nothing and writes no trace.
				return;
			}
			
			Ftp.Trace("Disconnecting from data port");
			
			try
			{
				// Stop the TCP listener.
				if (tcpListener != null)
				{
					tcpListener.Stop();
				}
			}
			catch (Exception e)
			{
				Ftp.Trace("Error disconnecting from data port - " + e.ToString());
			}

			// Each step has its own try, so a failure closing one part is traced but never stops
			// the rest of the cleanup or escapes to the caller.
			try
			{
				// Close the TCP client's stream.
				if (tcpClient != null && tcpClient.GetStream() != null)
				{
					tcpClient.GetStream().Close();
				}
			}
			catch (Exception e)
			{
				Ftp.Trace("Error disconnecting from data port - " + e.ToString());
			}

			try
			{
				// Close the TCP client.
				if (tcpClient != null)
				{
					tcpClient.Close();
				}
			}
			catch (Exception e)
			{
				Ftp.Trace("Error disconnecting from data port - " + e.ToString());
			}
			
			// Both fields are always cleared, even after an error, so Connected and AcceptRequired
			// report false afterwards.
			tcpListener = null;
			tcpClient = null;

			Ftp.Trace("Disconnected from data port");
		}

		/// <summary>
		/// Send data to the remote server.
		/// </summary>
		/// <param name="dataStream">The stream of data to be sent</param>
		public void Send(Stream dataStream)
		{
			string message;

			// If not connected.
			if (tcpClient == null)
			{
				message = "Cannot send data as not connected";
				Ftp.Trace(message);
				throw new FtpException(message);
			}
			
			try
			{
				long bytesTransferred = 0;
				// Progress is reported as 0 before any byte moves, after every block, and once
				// more with the final total.
				OnDataTransferred(bytesTransferred);

				// Get the stream to be used for sending the data.
				NetworkStream networkStream = tcpClient.GetStream();
				
				// Create an internal buffer for reading the data from the input stream.
				byte [] dataBuffer = new byte[tcpClient.SendBufferSize];

				// While there are more data bytes to be sent.
				while (true)
				{
					// Read some data bytes from the source stream.
					int bytesRead = dataStream.Read(dataBuffer, 0, dataBuffer.Length);

					// All the data has been read or an error has occurred.
					if (bytesRead == 0)
					{
						Ftp.Trace("No more data bytes to send");
						break;
					}

					// Write the data bytes to the network stream.
					networkStream.Write(dataBuffer, 0, bytesRead);
					
					// Ensure all bytes to have been sent.
					networkStream.Flush();
					
					// Update the bytes sent.
					bytesTransferred += bytesRead;

					OnDataTransferred(bytesTransferred);

					if (Ftp.TraceEnabled)
					{
						Ftp.Trace("Sent " + bytesRead + " data bytes (total sent is " + bytesTransferred + " bytes)");
					}
				}

				OnDataTransferred(bytesTransferred);
			}
			catch (Exception e)
			{
				// Handle the exception to provide a more meaningful message.
				message = "Send data failed - " + e.ToString();

				Ftp.Trace(message);

				// tcpClient is never cleared inside this method, so the not-connected message
				// applies only if another thread disconnects during the send.
				if (tcpClient != null)
				{
					if (e is SocketException)
					{
						SocketException socketException = (SocketException)e;
						
						Ftp.Trace("Socket error code - " + socketException.ErrorCode);
					}
				}
				else
				{
					message = "Cannot send data as not connected";
					Ftp.Trace(message);
				}

				throw new FtpException(message, e);
			}
		}

		/// <summary>
		/// Receive data from the remote server.
		/// </summary>
		/// <param name="dataStream">The output stream for the received data</param>
		public void Receive(Stream dataStream)
		{
			string message;

			// If not connected.
			if (tcpClient == null)
			{
				message = "Cannot receive data as not connected";
				Ftp.Trace(message);
				throw new FtpException(message);
			}
			
			try
			{
				long bytesTransferred = 0;
				OnDataTransferred(bytesTransferred);

				// Get the stream to be used for receiving the data.
				NetworkStream networkStream = tcpClient.GetStream();
				
				// Create an internal buffer for reading the received data.
				byte [] dataBuffer = new byte[tcpClient.ReceiveBufferSize];

				// While there is more data to be received.
				while (true)
				{
					// Read some data bytes from the stream.
					int bytesRead = networkStream.Read(dataBuffer, 0, dataBuffer.Length);

					// All the data has been read or an error has occurred such as the socket hase been closed.
					if (bytesRead == 0)
					{
						Ftp.Trace("No more data bytes to receive");
						break;
					}

					// Save the data bytes read to the caller's output stream.
					dataStream.Write(dataBuffer, 0, bytesRead);
					
					// Ensure all bytes have been written.
					dataStream.Flush();
					
					// Update the bytes received.
					bytesTransferred += bytesRead;

					OnDataTransferred(bytesTransferred);
					
					if (Ftp.TraceEnabled)
					{
						Ftp.Trace("Received " + bytesRead + " data bytes (total received is " + bytesTransferred + " bytes)");
					}
				}

				OnDataTransferred(bytesTransferred);
			}
			catch (Exception e)
			{
				// Handle the exception to provide a more meaningful message.
				message = "Receive data failed - " + e.ToString();

				Ftp.Trace(message);

				if (tcpClient != null)
				{
					if (e is SocketException)
					{
						SocketException socketException = (SocketException)e;
						
						Ftp.Trace("Socket error code - " + socketException.ErrorCode);
					}
				}
				else
				{
					message = "Cannot receive data as not connected";
					Ftp.Trace(message);
				}

				throw new FtpException(message, e);
			}
		}
		
		#endregion
	}
}
