namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The Unix directory list item class.
	/// </summary>
	/// <remarks>
	/// The directory list item representation of a Unix directory list item.
	/// </remarks>
	public class UnixDirectoryListItem : DirectoryListItem
	{
		/// <summary>
		/// The soft link separator in the name field of a Unix directory list line.
		/// </summary>
		private const string softLinkSeparator = " -> ";

		/// <summary>
		/// The first permissions character gives the type: 'd' a directory, 'l' a soft link,
		/// anything else a file.
		/// </summary>
		private static DirectoryListItemType GetItemType(string permissions)
		{
			switch (permissions[0])
			{
				case 'd':
					return DirectoryListItemType.Directory;

				case 'l':
					return DirectoryListItemType.SoftLink;

				default:
					return DirectoryListItemType.File;
			}
		}

		/// <summary>
		/// A soft link's name field reads "name -> target": the name is the part before the separator.
		/// </summary>
		private static string GetName(string permissions, string name)
		{
			int index = name.IndexOf(softLinkSeparator);

			return (GetItemType(permissions) == DirectoryListItemType.SoftLink && index != -1) ? name.Substring(0, index) : name;
		}

		/// <summary>
		/// The target of a soft link, or null.
		/// </summary>
		private static string GetSoftLink(string permissions, string name)
		{
			int index = name.IndexOf(softLinkSeparator);

			return (GetItemType(permissions) == DirectoryListItemType.SoftLink && index != -1) ? name.Substring(index + softLinkSeparator.Length) : null;
		}

		/// <summary>
		/// Constructs an instance of the <see cref="UnixDirectoryListItem"/> class.
		/// </summary>
		/// <param name="permissions">The permissions, e.g. "drwxr-xr-x".</param>
		/// <param name="count">The link count.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="group">The group.</param>
		/// <param name="size">The directory list item size.</param>
		/// <param name="date">The directory list item date.</param>
		/// <param name="time">The directory list item time.</param>
		/// <param name="name">The directory list item name.</param>
		public UnixDirectoryListItem(string permissions, long count, string owner, string group, long size, string date, string time, string name) : base(GetName(permissions, name), GetItemType(permissions), date, time, size, GetSoftLink(permissions, name))
		{
		}
	}
}
