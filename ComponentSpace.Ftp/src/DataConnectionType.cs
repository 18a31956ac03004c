namespace ComponentSpace.Ftp
{

/// <summary>
/// Defines the data connection type.
/// </summary>
public enum DataConnectionType
{
	/// <summary>
	/// Inbound data connection initiated by the server to client.
	/// </summary>
	Inbound,

	/// <summary>
	/// Outbound data connection initiated by the client to server.
	/// </summary>
	Outbound,

	/// <summary>
	/// Use current data connection type.
	/// </summary>
  Auto
}
} // namespace ComponentSpace.Ftp
