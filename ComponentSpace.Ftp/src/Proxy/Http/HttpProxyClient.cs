using System;

using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;

namespace ComponentSpace.Ftp.Proxy.Http
{
	/// <summary>
	/// Class providing functionality to connect to an HTTP proxy.
	/// </summary>
	internal class HttpProxyClient : ProxyClientBase
	{
		// HTTP default proxy port.
		private const int defaultProxyPort = 80;
		
		/// <summary>
		/// Convert the user name/password to base 64.
		/// </summary>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		/// <returns>The user name/password as a base64 string.</returns>
		private string ToBase64(string userName, string password)
		{
			// The proxy receives "userName:password" encoded in base64 for Basic authentication.
			// For example, a user "u" with password "p" gives "u:p", which encodes to "dTpw". A
			// null part appends nothing, so a null password yields "u:".
			StringBuilder stringBuilder = new StringBuilder();
			
			stringBuilder.Append(userName);
			stringBuilder.Append(":");
			stringBuilder.Append(password);
			
			// The bytes come from the system default ANSI code page, so characters outside that
			// code page may not survive the encoding.
			return Convert.ToBase64String(Encoding.Default.GetBytes(stringBuilder.ToString()));
		}
		
		/// <summary>
		/// Send the HTTP connect request.
		/// </summary>
		/// <param name="tcpClient">The TCP client.</param>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="serverPort">The server port.</param>
		/// <param name="userName">The user name.</param>
		/// <param name="password">The password.</param>
		private void SendHttpConnect(TcpClient tcpClient, string serverAddress, int serverPort, string userName, string password)
		{
			try
			{
				// The request is plain ASCII; a writer with Encoding.Default would start it with a
				// byte order mark where that is UTF-8 (Mono), and the proxy would refuse it.
				StreamWriter streamWriter = new StreamWriter(tcpClient.GetStream(), Encoding.ASCII);;

				// The CONNECT target is the resolved endpoint, so the proxy is given an IP address
				// and port rather than the host name.
				IPEndPoint hostPort = Proxy.ResolveAddress(serverAddress, serverPort);

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace("Sending connect request to HTTP proxy: " + hostPort.ToString());
				}

				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("CONNECT {0} HTTP/1.0", hostPort);
				streamWriter.WriteLine(sb.ToString());

				// Include authentication header if requested.
				if (userName != null || password != null)
				{
					if (Proxy.TraceEnabled)
					{
						Proxy.Trace("User name: " + userName);
					}

					// Either value alone is enough to trigger authentication, and the missing one
					// is treated as empty.
					string base64 = ToBase64(userName, password);
					
					// The same credentials are sent in both Authorization and Proxy-Authorization.
					sb = new StringBuilder();
					sb.AppendFormat("Authorization: Basic {0}", base64);
					sb.ToString();
					streamWriter.WriteLine(sb.ToString());

					sb = new StringBuilder();
					sb.AppendFormat("Proxy-Authorization: Basic {0}", base64);
					sb.ToString();
					streamWriter.WriteLine(sb.ToString());
				}

				// Signal the end of the headers.
				streamWriter.WriteLine();
				// The request is only written to the socket when the writer is flushed. Without
				// the flush, the proxy would never reply and the read would block.
				streamWriter.Flush();
			}
			catch (Exception ex)
			{
				string message = "An error occurred sending the HTTP connect request.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(message);
					Proxy.Trace(ex.ToString());
				}

				// Every failure is wrapped in a ProxyException, so callers only need to catch that
				// one type.
				throw new ProxyException(message, ex);
			}
		}
		
		/// <summary>
		/// Read one reply line without reading past it; null at the end of the stream.
		/// </summary>
		/// <param name="stream">The connection's stream.</param>
		/// <returns>The line without its terminator.</returns>
		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			int read;

			while ((read = stream.ReadByte()) != -1 && read != '\n')
			{
				line.Append((char)read);
			}

			return (read == -1 && line.Length == 0) ? null : line.ToString().TrimEnd('\r');
		}

		/// <summary>
		/// Receive the HTTP connect reply.
		/// </summary>
		/// <param name="tcpClient">The TCP client.</param>
		private void ReceiveHttpConnectReply(TcpClient tcpClient)
		{
			try
			{
				// The lines are read a byte at a time, so the bytes the server sends after the
				// blank header line stay on the connection for the caller of the returned TcpClient.
				Stream stream = tcpClient.GetStream();

				string reply = ReadLine(stream);
			
				if (reply == null)
				{
					string message = "No response was received from the proxy server.";
				
					// This trace is not guarded by TraceEnabled, unlike the other traces in this
					// method.
					Proxy.Trace(message);
					throw new ProxyException(message);
				}
				else
				{
					if (Proxy.TraceEnabled)
					{
						Proxy.Trace("Received: " + reply);
					}
				}
				
				// The response should be in the form:
				//	HTTP/1.0 200 Connection established
				if (!reply.StartsWith("HTTP"))
				{
					string message = "The response format is unexpected.";
					
					Proxy.Trace(message);
					throw new ProxyException(message);
				}
				
				// The split is on single spaces, so tokens[1] is the status code. For example,
				// "HTTP/1.0 200 Connection established" yields "200".
				string[] tokens = reply.Split(new char[] {' '});
				if (tokens.Length < 2)
				{
					string message = "The response format is unexpected.";
					
					Proxy.Trace(message);
					throw new ProxyException(message);
				}
				
				// Any 2xx status counts as success. Every other code, including a 407
				// authentication challenge, is rejected.
				if (!tokens[1].StartsWith("2"))
				{
					string message = string.Format("An HTTP error response code of {0} was returned by the proxy server.", tokens[1]);
					
					Proxy.Trace(message);
					throw new ProxyException(message);
				}

				// Read and ignore the remaining response header lines.
				while (true)
				{
					reply = ReadLine(stream);
				
					if (reply == null)
					{
						string message = "The response received from the proxy server is incomplete.";
					
						Proxy.Trace(message);
						throw new ProxyException(message);
					}
					else if (reply.Trim().Length == 0)
					{
						break;
					}
					else
					{
						if (Proxy.TraceEnabled)
						{
							Proxy.Trace("Received: " + reply);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A ProxyException thrown inside the try is wrapped again here, so the original
				// message ends up as the inner exception.
				string message = "An error occurred receiving the HTTP connect reply.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(message);
					Proxy.Trace(ex.ToString());
				}

				throw new ProxyException(message, ex);
			}
		}
		
		/// <summary>
		/// Construct the HTTP proxy client for the given HTTP proxy and use the default proxy port.
		/// </summary>
		/// <param name="proxyAddress">The proxy address.</param>
		public HttpProxyClient(string proxyAddress) : this (proxyAddress, defaultProxyPort)
		{
		}

		/// <summary>
		/// Construct the HTTP proxy client for the given HTTP proxy and proxy port.
		/// </summary>
		/// <param name="proxyAddress">The proxy address.</param>
		/// <param name="proxyPort">The proxy port.</param>
		public HttpProxyClient(string proxyAddress, int proxyPort) : base(proxyAddress, proxyPort)
		{
		}

		/// <summary>
		/// Create a connection via the HTTP proxy without proxy authentication.
		/// </summary>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="serverPort">The server port.</param>
		/// <returns>The TCP client connected to the remote host/port.</returns>
		public TcpClient Connect(string serverAddress, int serverPort)
		{
			return Connect(serverAddress, serverPort, null, null);
		}
		
		/// <summary>
		/// Connect to the proxy server with proxy authentication using the connect command.
		/// </summary>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="serverPort">The server port.</param>
		/// <param name="userName">The user name. Specify null if proxy authentication is not required.</param>
		/// <param name="password">The password. Specify null if proxy authentication is not required.</param>
		/// <returns>The TCP client connected to the remote host/port.</returns>
		public override TcpClient Connect(string serverAddress, int serverPort, string userName, string password)
		{
			TcpClient tcpClient = null;

			try
			{
				// Connect to the proxy server.
				tcpClient = base.Connect(serverAddress, serverPort, userName, password);

				// Send the connect command.
				SendHttpConnect(tcpClient, serverAddress, serverPort, userName, password);

				// Receive the reply.
				ReceiveHttpConnectReply(tcpClient);

				return tcpClient;
			}
			catch (Exception ex)
			{
				// Ensure the connection is closed.
				if (tcpClient != null)
				{
					// The connection is closed whenever any step fails, so no half-open socket is
					// returned or leaked.
					tcpClient.Close();
				}

				string message = "An error occurred connecting to the HTTP proxy server.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(message);
					Proxy.Trace(ex.ToString());
				}

				throw new ProxyException(message, ex);
			}
		}
	}
}
