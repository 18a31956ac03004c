namespace ComponentSpace.Ftp.Proxy.Socks4
{

/// <summary>
/// Defines the command codes.
/// </summary>
internal enum CommandCode
{
  /// <summary>
  /// Connect command.
  /// </summary>
  Connect = 1
}
} // namespace ComponentSpace.Ftp.Proxy.Socks4
