namespace ComponentSpace.Ftp.Proxy.Socks5
{

/// <summary>
/// Defines the reply codes.
/// </summary>
internal enum ReplyCode
{
  /// <summary>
  /// Succeeded.
  /// </summary>
  Succeeded                 = 0x00,

  /// <summary>
  /// General SOCKS server failure.
  /// </summary>
  ServerFailure             = 0x01,

  /// <summary>
  /// Connection not allowed.
  /// </summary>
  ConnectionNotAllowed      = 0x02,

  /// <summary>
  /// Network unreachable.
  /// </summary>
  NetworkUnreachable        = 0x03,

  /// <summary>
  /// Host unreachable.
  /// </summary>
  HostUnreachable           = 0x04,

  /// <summary>
  /// Connection refused.
  /// </summary>
  ConnectionRefused         = 0x05,

  /// <summary>
  /// TTL expired.
  /// </summary>
  TTLExpired                = 0x06,

  /// <summary>
  /// Command not supported.
  /// </summary>
  CommandNotSupported       = 0x07,

  /// <summary>
  /// Address type not supported.
  /// </summary>
  AddressTypeNotSupported   = 0x08,
}
} // namespace ComponentSpace.Ftp.Proxy.Socks5
