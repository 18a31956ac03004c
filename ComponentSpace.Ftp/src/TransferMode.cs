namespace ComponentSpace.Ftp
{

/// <summary>
/// Defines the transfer modes.
/// </summary>
public enum TransferMode
{
	/// <summary>
	/// ASCII transfer mode.
	/// </summary>
	Ascii,

	/// <summary>
	/// Binary transfer mode.
	/// </summary>
	Binary
}
} // namespace ComponentSpace.Ftp
