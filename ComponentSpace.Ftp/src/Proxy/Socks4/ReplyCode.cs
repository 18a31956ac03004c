namespace ComponentSpace.Ftp.Proxy.Socks4
{

/// <summary>
/// Defines the reply codes.
/// </summary>
internal enum ReplyCode
{
  /// <summary>
  /// Request granted.
  /// </summary>
  RequestGranted = 90,

  /// <summary>
  /// Request rejected or failed.
  /// </summary>
  RequestRejected,

  /// <summary>
  /// Request rejected because SOCKS server cannot connect to identid on the client.
  /// </summary>
  RequestRejectedConnectError,

  /// <summary>
  /// Request rejected because the client program and identid report different user-ids.
  /// </summary>
  RequestRejectedDifferentUserNames
}
} // namespace ComponentSpace.Ftp.Proxy.Socks4
