namespace ComponentSpace.Ftp.Proxy.Socks5
{

/// <summary>
/// Defines the authentication statuses.
/// </summary>
internal enum AuthenticationStatus
{
  /// <summary>
  /// Successful.
  /// </summary>
  Successful = 0x00,

  /// <summary>
  /// Failed.
  /// </summary>
  Failed = 0x01
}
} // namespace ComponentSpace.Ftp.Proxy.Socks5
