namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The MS-DOS directory list item class.
	/// </summary>
	/// <remarks>
	/// The directory list item represtenation of an MS-DOS directory list item.
	/// </remarks>
	public class MSDOSDirectoryListItem : DirectoryListItem
	{
		/// <summary>
		/// An MS-DOS listing only separates directories from files, so no other item type arises
		/// here.
		/// </summary>
		private static DirectoryListItemType GetItemType(bool isDirectory)
		{
			if (isDirectory)
			{
				return DirectoryListItemType.Directory;
			}
			else
			{
				return DirectoryListItemType.File;
			}
		}

		/// <summary>
		/// Constructs an instance of the <see cref="MSDOSDirectoryListItem"/> class.
		/// </summary>
		/// <param name="date">The directory list item date.</param>
		/// <param name="time">The directory list item time.</param>
		/// <param name="isDirectory">Directory flag.</param>
		/// <param name="size">The directory list item size.</param>
		/// <param name="name">The directory list item name.</param>
		public MSDOSDirectoryListItem(string date, string time, bool isDirectory, long size, string name) : base(name, GetItemType(isDirectory), date, time, size, null)
		{
		}
	}
}
