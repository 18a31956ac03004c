namespace ComponentSpace.Ftp.Proxy.Socks5
{

/// <summary>
/// Defines the method types.
/// </summary>
internal enum MethodType
{
  /// <summary>
  /// No authentication required.
  /// </summary>
  NoAuthenticationRequired = 0x00,

  /// <summary>
  /// Generic Security Service.
  /// </summary>
  GSSAPI                   = 0x01,

  /// <summary>
  /// Username/Password.
  /// </summary>
  UsernamePassword         = 0x02,

  /// <summary>
  /// No acceptable methods.
  /// </summary>
  NoAcceptableMethods      = 0xFF
}
} // namespace ComponentSpace.Ftp.Proxy.Socks5
