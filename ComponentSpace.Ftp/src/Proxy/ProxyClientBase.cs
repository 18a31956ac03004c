namespace ComponentSpace.Ftp.Proxy
{
	using System.Net.Sockets;
	using System;

	/// <summary>
	/// Base class for proxy clients.
	/// </summary>
	internal abstract class ProxyClientBase : IProxyClient
	{
		private const int defaultSendTimeout = 60000;		// 60 seconds in ms.
		private const int defaultReceiveTimeout = 60000;	// 60 seconds in ms.
		private string proxyAddress;
		private int proxyPort;
		private int sendTimeout = defaultSendTimeout;		
		private int receiveTimeout = defaultReceiveTimeout;	

		private delegate TcpClient ConnectCallback(string serverAddress, int serverPort, string userName, string password);

		protected ProxyClientBase(string proxyAddress, int proxyPort)
		{
			this.proxyAddress = proxyAddress;	
			this.proxyPort = proxyPort;
		}


		#region IProxyClient Members

		/// <summary>
		/// Gets or sets the send timeout in milliseconds.
		/// </summary>
		public int SendTimeout { get { return sendTimeout; } set { sendTimeout = value; } }


		/// <summary>
		/// Gets or sets the receive timeout in milliseconds.
		/// </summary>
		public int ReceiveTimeout { get { return receiveTimeout; } set { receiveTimeout = value; } }

		/// <summary>
		/// Only opens the TCP connection to the proxy itself. The target address and credentials
		/// are used here only for tracing, so derived clients perform the handshake afterwards.
		/// </summary>
		public virtual TcpClient Connect(string serverAddress, int serverPort, string userName, string password)
		{
			TcpClient tcpClient = null;

			try
			{
				if (Proxy.TraceEnabled)
				{
					Proxy.Trace("Connecting to: " + serverAddress + ":" + serverPort);
					Proxy.Trace("Send timeout: " + sendTimeout);
					Proxy.Trace("Receive timeout: " + receiveTimeout);
				}
				
				// Connect to the proxy server.
				tcpClient = new TcpClient();

				// Options are set before connecting so they already apply to the proxy handshake.
				tcpClient.SendTimeout = sendTimeout;
				tcpClient.ReceiveTimeout = receiveTimeout;
				// Linger is the send timeout in whole seconds, e.g. 60000 ms gives 60 s.
				tcpClient.LingerState = new LingerOption(true, sendTimeout / 1000);
				tcpClient.NoDelay = true;

				tcpClient.Connect(Proxy.ResolveAddress(proxyAddress, proxyPort));
			}
			catch (Exception exception)
			{
				// The half-open client is closed, and the cause is kept as the inner exception of
				// the ProxyException.
				if (tcpClient != null)
				{
					tcpClient.Close();
				}

				string error = "An error occurred connecting to the proxy server.";

				throw new ProxyException(error, exception);
			}

			return tcpClient;
		}
		#endregion

		/// <summary>
		/// Writes a request to the proxy.
		/// </summary>
		protected static void Send(TcpClient tcpClient, byte[] bytes)
		{
			tcpClient.GetStream().Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Reads exactly count reply bytes from the proxy; a connection closed before then is an error.
		/// </summary>
		protected static byte[] Receive(TcpClient tcpClient, int count)
		{
			byte[] bytes = new byte[count];

			for (int index = 0, read; index < count; index += read)
			{
				read = tcpClient.GetStream().Read(bytes, index, count - index);

				if (read == 0)
				{
					throw new ProxyException("The proxy server closed the connection.");
				}
			}

			return bytes;
		}
	}
}
