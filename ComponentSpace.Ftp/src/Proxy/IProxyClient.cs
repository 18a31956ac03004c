namespace ComponentSpace.Ftp.Proxy
{

using System.Net.Sockets;

/// <summary>
/// Connects to a server through a proxy server.
/// </summary>
internal interface IProxyClient
{
  /// <summary>
  /// Gets or sets the time to wait while the send operation completes. The default value is 60 seconds. 
  /// The time-out period is application-defined.
  /// </summary>
  int SendTimeout {get; set;}

  /// <summary>
  /// Gets or sets the amount of time a System.Net.Sockets.TcpClient will wait to receive data once a read operation is initiated. 
  /// The time-out applies only to synchronous methods; the default value, 0, indicates an infinite time-out. 
  /// Specifying -1 also indicates an infinite time-out period.
  /// </summary>
  int ReceiveTimeout {get; set;}

  /// <summary>
  /// Connect to the proxy server and establish a proxy connection to the specified server.
  /// </summary>
  /// <param name="serverAddress">Server IP address or host name.</param>
	/// <param name="serverPort">Server port number.</param>
  /// <param name="userName">Proxy user name.</param>
	/// <param name="password">Proxy server password.</param>
  /// <returns>Proxy client.</returns>
  TcpClient Connect(string serverAddress, int serverPort, string userName, string password);
}
} // namespace ComponentSpace.Ftp.Proxy
