/*
 * Represents a SOCKS4 request whose command code is fixed to Connect.
 */
namespace ComponentSpace.Ftp.Proxy.Socks4
{

internal class Socks4ConnectCommand : Socks4Command
{
	/// <summary>
	/// Hands the base class the Connect code, which has the value 1.
	/// </summary>
	public Socks4ConnectCommand() : base(CommandCode.Connect)
	{
	}
}
} // namespace ComponentSpace.Ftp.Proxy.Socks4
