namespace ComponentSpace.Ftp.Proxy.Socks4
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// Class providing functionality to connect through a SOCKS4 or SOCKS4A proxy.
	/// </summary>
	internal class Socks4Client : ProxyClientBase
	{
		// The reply is always 8 bytes: version, reply code, port and address.
		private const int replyLength = 8;

		private bool socks4A;

		/// <summary>
		/// Construct the SOCKS4 proxy client for the given proxy; socks4A lets the proxy resolve
		/// host names that do not resolve here.
		/// </summary>
		public Socks4Client(string proxyAddress, int proxyPort, bool socks4A) : base(proxyAddress, proxyPort)
		{
			this.socks4A = socks4A;
		}

		/// <summary>
		/// Connect to the proxy server and ask it to connect to the server. SOCKS4 has no password:
		/// the user name is sent as the user ID.
		/// </summary>
		public override TcpClient Connect(string serverAddress, int serverPort, string userName, string password)
		{
			TcpClient tcpClient = base.Connect(serverAddress, serverPort, userName, password);

			try
			{
				Socks4ConnectCommand command = new Socks4ConnectCommand();
				command.DestinationAddress = serverAddress;
				command.DestinationPort = serverPort;
				command.UserName = userName;
				command.IsSocks4A = socks4A;

				Send(tcpClient, command.ToByteArray());

				Socks4CommandReply reply = new Socks4CommandReply(Receive(tcpClient, replyLength), 0, replyLength);

				if (reply.ReplyCode != ReplyCode.RequestGranted)
				{
					throw new ProxyException("The SOCKS4 proxy server refused the connection - " + reply.ReplyCode);
				}

				return tcpClient;
			}
			catch (Exception exception)
			{
				tcpClient.Close();

				string message = "An error occurred connecting to the SOCKS4 proxy server.";
				Proxy.Trace(message);
				throw new ProxyException(message, exception);
			}
		}
	}
}
