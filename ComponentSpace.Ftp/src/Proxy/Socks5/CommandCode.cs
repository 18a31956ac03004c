namespace ComponentSpace.Ftp.Proxy.Socks5
{

/// <summary>
/// Defines the command codes.
/// </summary>
internal enum CommandCode
{
  /// <summary>
  /// Connect command.
  /// </summary>
  Connect = 0x01
}
} // namespace ComponentSpace.Ftp.Proxy.Socks5
