namespace ComponentSpace.Ftp.Proxy.Socks5
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// Class providing functionality to connect through a SOCKS5 proxy.
	/// </summary>
	internal class Socks5Client : ProxyClientBase
	{
		// The method selection and username/password replies are 2 bytes: version and status.
		private const int shortReplyLength = 2;

		/// <summary>
		/// Construct the SOCKS5 proxy client for the given proxy and proxy port.
		/// </summary>
		public Socks5Client(string proxyAddress, int proxyPort) : base(proxyAddress, proxyPort)
		{
		}

		/// <summary>
		/// Connect to the proxy server, select the method (username/password is offered only with a
		/// user name) and ask the proxy to connect to the server.
		/// </summary>
		public override TcpClient Connect(string serverAddress, int serverPort, string userName, string password)
		{
			TcpClient tcpClient = base.Connect(serverAddress, serverPort, userName, password);

			try
			{
				Socks5MethodCommand methodCommand = new Socks5MethodCommand();
				methodCommand.AddMethod(MethodType.NoAuthenticationRequired);

				if (userName != null)
				{
					methodCommand.AddMethod(MethodType.UsernamePassword);
				}

				Send(tcpClient, methodCommand.ToByteArray());

				// The method selection reply is read as a short command reply: the method stands
				// where the reply code is.
				MethodType methodType = (MethodType)(byte)new Socks5CommandReply(Receive(tcpClient, shortReplyLength), 0, shortReplyLength).ReplyCode;

				if (methodType == MethodType.UsernamePassword)
				{
					Send(tcpClient, new Socks5UsernamePasswordCommand(userName, password).ToByteArray());

					if (new Socks5UsernamePasswordReply(Receive(tcpClient, shortReplyLength), 0, shortReplyLength).AuthenticationStatus != AuthenticationStatus.Successful)
					{
						throw new ProxyException("The SOCKS5 proxy server refused the user name and password.");
					}
				}
				else if (methodType != MethodType.NoAuthenticationRequired)
				{
					throw new ProxyException("The SOCKS5 proxy server accepts none of the offered methods.");
				}

				Send(tcpClient, new Socks5ConnectCommand(serverAddress, serverPort).ToByteArray());

				// Version, reply code, reserved, address type and the first address byte, then the
				// rest of the address (a domain name's first byte is its length) and the port.
				byte[] head = Receive(tcpClient, 5);
				int restLength = ((AddressType)head[3] == AddressType.IPv4 ? 3 : (AddressType)head[3] == AddressType.IPv6 ? 15 : head[4]) + 2;
				byte[] bytes = new byte[head.Length + restLength];

				head.CopyTo(bytes, 0);
				Receive(tcpClient, restLength).CopyTo(bytes, head.Length);

				Socks5CommandReply reply = new Socks5CommandReply(bytes, 0, bytes.Length);

				if (reply.ReplyCode != ReplyCode.Succeeded)
				{
					throw new ProxyException("The SOCKS5 proxy server refused the connection - " + reply.ReplyCode);
				}

				return tcpClient;
			}
			catch (Exception exception)
			{
				tcpClient.Close();

				string message = "An error occurred connecting to the SOCKS5 proxy server.";
				Proxy.Trace(message);
				throw new ProxyException(message, exception);
			}
		}
	}
}
