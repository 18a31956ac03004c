namespace ComponentSpace.Ftp
{

/// <summary>
/// Defines the directory list item types.
/// </summary>
public enum DirectoryListItemType
{
	/// <summary>
	/// File.
	/// </summary>
	File,

	/// <summary>
	/// Directory.
	/// </summary>
	Directory,

	/// <summary>
	/// Soft link.
	/// </summary>
	SoftLink
}
} // namespace ComponentSpace.Ftp
