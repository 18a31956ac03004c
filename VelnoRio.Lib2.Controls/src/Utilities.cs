/*
 * Static helpers for WinForms image lists, images, icons and ListView group sorting, plus two
 * IComparer classes. The ImageList helpers look the key up first and load from disk only when the
 * key is missing and the file exists. On failure they return an empty key or a blank 16x16 bitmap
 * instead of throwing. ListViewGroupComparer orders groups by header for SorListByGroups.
 * ListViewItemComparerByType compares one subitem column as a date, a number or text, and negates
 * the result for descending order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;
using VelnoRio.Lib2.Utilities;

namespace VelnoRio.Lib2.Controls
{
	public class Helper
	{
		#region AddImageListItemFromFile
		public static String AddImageListItemFromFile(ImageList imList, String key, String fName)
		{
			try
			{
				// An existing key wins, so the file is not read again even if fName names a
				// different file.
				if(imList.Images.ContainsKey(key))
				{
					return key;
				}
				FileInfo f = new FileInfo(fName);

				if(f.Exists)
				{
					imList.Images.Add(key, Image.FromFile(f.FullName));
					return key;
				}
				// A missing file and any load error both return an empty string, so callers must
				// check the result for emptiness.
				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}
		#endregion AddImageListItemFromFile

		#region GetImageListItemFromFile
		public static Image GetImageListItemFromFile(ImageList imList, String key, String fName)
		{
			try
			{
				if(imList.Images.ContainsKey(key))
				{
					return imList.Images[key];
				}

				FileInfo f = new FileInfo(fName);

				if(f.Exists)
				{
					imList.Images.Add(key, Image.FromFile(f.FullName));
					return imList.Images[key];
				}
				// A blank 16x16 bitmap stands in for a missing image, so callers get a drawable
				// object instead of null.
				return new Bitmap(16,16);
			}
			catch
			{
				return new Bitmap(16, 16);
			}
		}
		#endregion GetImageListItemFromFile

		#region GetImageFromFile
		public static Image GetImageFromFile(String fName)
		{
			FileInfo f = new FileInfo(fName);

			if(f.Exists)
			{
				// Unlike the ImageList helpers, load errors here are not caught and reach the
				// caller.
				return Image.FromFile(f.FullName);
			}
			
			return new Bitmap(16,16);
		}
		#endregion GetImageFromFile
		
		#region GetIconFromMultiIconFile
		public static Icon GetIconFromMultiIconFile(String fName, Int32 width, Int32 height)
		{
			FileInfo f = new FileInfo(fName);

			if(f.Exists)
			{
				return new Icon(fName, width, height);
			}
			
			// A missing file gives null here, not a blank icon.
			return null;
		}
		#endregion GetIconFromMultiIconFile

		public static void SorListByGroups(ListView lv)
		{
			// The groups are copied out, sorted by header, then cleared and re-added between
			// BeginUpdate and EndUpdate so the list redraws once.
			ListViewGroup[] lvgs = new ListViewGroup[lv.Groups.Count];
			lv.Groups.CopyTo(lvgs, 0);
			Array.Sort(lvgs, new ListViewGroupComparer());
			lv.BeginUpdate();
			lv.Groups.Clear();
			lv.Groups.AddRange(lvgs);
			lv.EndUpdate();


		}		

	}

	public class ListViewGroupComparer: IComparer
	{
		public int Compare( object objA, object objB)
		{
			// Uses the culture-sensitive String.CompareTo on the two headers.
			return ((ListViewGroup)objA).Header.CompareTo(((ListViewGroup)objB).Header);
		}
	}

	public class ListViewItemComparerByType : IComparer
	{
		private int _columnIndex;
		private SortOrder _sortDirection;
		private ColumnDataType _columnType;
		

		public enum ColumnDataType : int
		{
			DateTime,
			Numeric,
			String,
		};

		public int ColumnIndex
		{
			get
			{
				return _columnIndex;
			}
			set
			{
				_columnIndex = value;
			}
		}
		public SortOrder SortDirection
		{
			get
			{
				return _sortDirection;
			}
			set
			{
				_sortDirection = value;
			}
		}
		public ColumnDataType ColumnType
		{
			get
			{
				return _columnType;
			}
			set
			{
				_columnType = value;
			}
		}

		
		public ListViewItemComparerByType()
		{
			_sortDirection = SortOrder.None;
		}
		

		public int Compare(object x, object y)
		{
			ListViewItem itemX = x as ListViewItem;
			ListViewItem itemY = y as ListViewItem;

			int result;
			if (itemX == null &&
				itemY == null)
			{
				result = 0;
			}
			else if (itemX == null)
			{
				result = -1;
			}
			else if (itemY == null)
			{
				result = 1;
			}

			try
			{
				switch (this.ColumnType)
				{
					case ColumnDataType.DateTime:
						System.DateTime dateX = Convert.ToDateTime(itemX.SubItems[ColumnIndex].Text);
						System.DateTime dateY = Convert.ToDateTime(itemY.SubItems[ColumnIndex].Text);
						result = DateTime.Compare(dateX,dateY);
						break;
					case ColumnDataType.Numeric:
						// Dollar signs and commas are stripped first, so "$1,234.50" compares as
						// 1234.50.
						System.Decimal decX = Convert.ToDecimal(itemX.SubItems[ColumnIndex].Text.Replace("$", String.Empty).Replace(",", String.Empty));
						System.Decimal decY = Convert.ToDecimal(itemY.SubItems[ColumnIndex].Text.Replace("$", String.Empty).Replace(",", String.Empty));
						result = Decimal.Compare(decX, decY);
						break;
					default:
						// The final argument false makes the text comparison case-sensitive.
						result = String.Compare(itemX.SubItems[ColumnIndex].Text, itemY.SubItems[ColumnIndex].Text, false);
						break;
				}
			}
			catch
			{
				// Any text that fails to convert makes the pair compare as equal.
				result = 0;
			}

			// Only Descending negates the result; None and Ascending both keep the ascending
			// order.
			if ( this.SortDirection == SortOrder.Descending )
			{
				return(-result);
			}
			else
			{
				return (result);
			}
		}
		
	}
}
