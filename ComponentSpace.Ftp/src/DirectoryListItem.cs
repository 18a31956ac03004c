namespace ComponentSpace.Ftp
{
	using System;

	/// <summary>
	/// The directory list item abstract base class.
	/// </summary>
	/// <remarks>
	/// This class handles directory list item representation, comparison and sorting.
	/// </remarks>
	public abstract class DirectoryListItem
	{
		/// <summary>
		/// Sorts an array of directory list items.
		/// </summary>
		/// <param name="directoryListItems">The directory list item array.</param>
		public static void Sort(DirectoryListItem[] directoryListItems)
		{
			// Directories come first, then other types, then files, with names compared within
			// each group.
			Array.Sort(directoryListItems, new DirectoryListItemComparer());
		}

		// Directory list item comparer class.
		private class DirectoryListItemComparer : System.Collections.IComparer
		{
			// Compares two directory list items for sorting purposes.
			public int Compare(Object x, Object y)
			{
				DirectoryListItem dirListItem1 = (DirectoryListItem)x;
				DirectoryListItem dirListItem2 = (DirectoryListItem)y;

				// Items of different types are ordered by type alone, without looking at names.
				if (dirListItem1.ItemType != dirListItem2.ItemType)
				{
					switch (dirListItem1.ItemType)
					{
						case DirectoryListItemType.File:
							return 1;
						
						case DirectoryListItemType.Directory:
							return -1;

						default:
						{
							// An item that is neither a file nor a directory sorts after
							// directories and before files.
							if (dirListItem2.ItemType == DirectoryListItemType.Directory)
							{
								return 1;
							}
							else
							{
								return -1;
							}
						}
					}
				}

				// Uses the culture-sensitive string comparison; a null name on the left throws.
				return dirListItem1.Name.CompareTo(dirListItem2.Name);
			}
		}

		private string name;
		private DirectoryListItemType itemType;
		private string date;
		private string time;
		private long size;
		private string softLink;

		/// <summary>
		/// Constructs an instance of the <see cref="DirectoryListItem"/> class.
		/// </summary>
		/// <param name="name">The directory list item name.</param>
		/// <param name="itemType">The directory list item type.</param>
		/// <param name="date">The directory list item date.</param>
		/// <param name="time">The directory list item time.</param>
		/// <param name="size">The directory list item size.</param>
		/// <param name="softLink">The directory list item soft link.</param>
		public DirectoryListItem(string name, DirectoryListItemType itemType, string date, string time, long size, string softLink)
		{
			this.name = name;
			this.itemType = itemType;
			this.date = date;
			this.time = time;
			this.size = size;
			this.softLink = softLink;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public virtual string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Gets the item type.
		/// </summary>
		/// <value>The item type.</value>
		public virtual DirectoryListItemType ItemType
		{
			get
			{
				return itemType;
			}
		}

		/// <summary>
		/// Gets the date.
		/// </summary>
		/// <value>The date.</value>
		public virtual string Date
		{
			get
			{
				return date;
			}
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <value>The time.</value>
		public virtual string Time
		{
			get
			{
				return time;
			}
		}

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>The size.</value>
		public virtual long Size
		{
			get
			{
				return size;
			}
		}

		/// <summary>
		/// Gets the soft link.
		/// </summary>
		/// <value>The soft link.</value>
		public virtual string SoftLink
		{
			get
			{
				return softLink;
			}
		}

		/// <summary>
		/// Gets the date and time.
		/// </summary>
		/// <value>The date and time.</value>
		public virtual DateTime DateTime
		{
			get
			{
				// Converted from the stored date and time strings on each read.
				return DateHelper.ToDateTime(date, time);
			}
		}
	}
}
