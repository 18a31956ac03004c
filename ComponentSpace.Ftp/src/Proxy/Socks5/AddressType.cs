namespace ComponentSpace.Ftp.Proxy.Socks5
{

/// <summary>
/// Defines the address types.
/// </summary>
internal enum AddressType
{
  /// <summary>
  /// IP V4 address.
  /// </summary>
  IPv4   = 0x01,

  /// <summary>
  /// DOMAINNAME: X'03'
  /// </summary>
  DomainName = 0x03,

  /// <summary>
  /// IP V6 address.
  /// </summary>
  IPv6   = 0x04
}
} // namespace ComponentSpace.Ftp.Proxy.Socks5
