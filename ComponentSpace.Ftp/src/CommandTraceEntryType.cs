namespace ComponentSpace.Ftp
{

/// <summary>
/// Defines the command trace entry types.
/// </summary>
public enum CommandTraceEntryType
{
	/// <summary>
	/// Command connection entry.
	/// </summary>
	CommandConnection,

	/// <summary>
	/// Data connection entry.
	/// </summary>
	DataConnection,

	/// <summary>
	/// Command entry.
	/// </summary>
	Command,

	/// <summary>
	/// Command reply entry.
	/// </summary>
	CommandReply
}
} // namespace ComponentSpace.Ftp
