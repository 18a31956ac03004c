namespace ComponentSpace.Ftp.Proxy
{

/// <summary>
/// Defines the proxy types.
/// </summary>
public enum ProxyType
{
  /// <summary>
  /// No proxy.
  /// </summary>
  None,

  /// <summary>
  /// HTTP proxy.
  /// </summary>
	Http,

  /// <summary>
  /// Socks4 proxy.
  /// </summary>
  Socks4,

  /// <summary>
  /// Socks4A proxy.
  /// </summary>
  Socks4A,

  /// <summary>
  /// Socks5 proxy.
  /// </summary>
  Socks5
}
} // namespace ComponentSpace.Ftp.Proxy
