using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// The DirectoryListParser class parses directory list lines sent from different FTP servers.
	/// Static methods are provided for parsing single directory list lines and an array of directory list lines.
	/// </summary>
	public class DirectoryListParser
	{
		#region Constants
		
		/// <summary>
		/// The Unix directory list has 8 list items.
		/// </summary>
		private const int unixLineItemCount = 8;
		
		/// <summary>
		/// The MSDOS directory list has 4 list items.
		/// </summary>
		private const int msdosLineItemCount = 4;
		
		/// <summary>
		/// The time separator in Unix directory list lines.
		/// </summary>
		private const char unixTimeSeparator = ':';
		
		/// <summary>
		/// The MSDOS directory list line's directory indicator.
		/// </summary>
		private const string msdosDirectoryIndicator = "<dir>";

		#endregion
		
		#region Private methods
		
		/// <summary>
		/// Determine whether the given text is numeric.
		/// </summary>
		/// <param name="text">The text</param>
		/// <param name="numeric">Returns the numeric value of the text</param>
		/// <returns>Indicates whether the text is numeric</returns>
		private static bool IsNumeric(string text, out long numeric)
		{
			// Any parse failure, including overflow, empty text or null, is reported as
			// non-numeric with a value of 0.
			try
			{
				// Attempt to parse the text.
				numeric = long.Parse(text);
				return true;
			}
			catch (Exception)
			{
				numeric = 0;
				return false;
			}
		}
		
		/// <summary>
		/// Does the specified string contain any digits?
		/// </summary>
		/// <param name="text">The string</param>
		/// <returns>Indicates whether the string contains any digits</returns>
		private static bool ContainsDigits(string text)
		{
			// Only ASCII digits count; this test is what separates a DOS line, which starts with a
			// date, from a Unix line, which starts with permission letters.
			return text.IndexOfAny(new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'}) != -1;
		}
		
		/// <summary>
		/// Get the filename from the directory list line received from the FTP server.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <param name="tokens">The line tokens</param>
		/// <param name="tokenCount">The number of tokens</param>
		/// <returns>The filename</returns>
		private static string GetFileNameFromListLine(string listLine, string[] tokens, int tokenCount)
		{
			// Each token is searched for from the end of the one before, so a repeated value such
			// as a size equal to the link count matches the right place in the line.
			int offset = 0;

			// If the token count is greater than the number of tokens.
			if (tokenCount > tokens.Length)
			{
				// Limits the count to the tokens that exist, so a count larger than the array
				// cannot index past it.
				tokenCount = tokens.Length;
			}

			// For each token.
			for (int i = 0; i < tokenCount; i++)
			{
				string token = tokens[i];

				// Skip any empty tokens.
				if (token == null || token.Length == 0)
				{
					continue;
				}
				
				// The name is taken from the raw line rather than from the tokens, so any runs of
				// spaces inside it are kept.
				int index = listLine.IndexOf(token, offset);

				// If the list line does not contain this token.
				if (index == -1)
				{
					// This should not happen but return an empty filename
					// just in case.
					return string.Empty;
				}
				
				// Move the offset to the end of this token.
				offset = index + token.Length;
			}

			// The name is what remains at the end of the line.
			return listLine.Substring(offset).Trim();
		}

		#endregion
		
		#region Public methods
		
		#region IsUnixDirectoryList

		/// <summary>
		/// Determine whether the directory list line is a Unix format line.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <returns>Indicates whether the line is a Unix directory list line</returns>
		public static bool IsUnixDirectoryList(string listLine)
		{
			// If no line.
			if (listLine == null)
			{
				return false;
			}

			Regex regEx = new Regex("\\s+");

			// Split the directory list line into its items (separated by blanks).
			string[] items = regEx.Split(listLine);

			// A Unix directory item has 8 fields.
			return (items.Length >= unixLineItemCount && !ContainsDigits(items[0]));
		}
		
		#endregion
		
		#region IsMSDOSDirectoryList

		/// <summary>
		/// Determine whether the directory list line is an MSDOS format line.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <returns>Indicates whether the line is an MSDOS directory list line</returns>
		public static bool IsMSDOSDirectoryList(string listLine)
		{
			// If no line.
			if (listLine == null)
			{
				return false;
			}

			Regex regEx = new Regex("\\s+");

			// Split the directory list line into its items (separated by blanks).
			string[] items = regEx.Split(listLine);

			// An MSDOS directory item has 4 fields.
			return (items.Length >= msdosLineItemCount && ContainsDigits(items[0]));
		}
		
		#endregion

		#region ParseUnixDirectoryLine
		
		/// <summary>
		/// Parse a Unix directory list line sent by an FTP server.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <returns>A UnixDirectoryListLine object corresponding to the line</returns>
		public static UnixDirectoryListItem ParseUnixDirectoryListItem(string listLine)
		{
			// If no line.
			if (listLine == null)
			{
				return null;
			}

			Regex regEx = new Regex("\\s+");

			// Split the directory list line into its items (separated by blanks).
			string[] items = regEx.Split(listLine);

			// The Unix directory line should have at least 8 items.
			if (items.Length < unixLineItemCount)
			{
				StringBuilder messageBuilder = new StringBuilder();
				messageBuilder.AppendFormat("Failed to parse Unix directory list item.\n{0}", listLine);
				string message = messageBuilder.ToString();

				Ftp.Trace(message);

				throw new FtpException(message);
			}
			
			// Parse the line.
			int i = 0;

			string permissions = items[i++];

			// Parse the list item to see if it contains a count or not.
			// If the list item is not numeric, count is not included.
			
			long count = 0;

			// The link count is optional; when the second field is not a number, it is read as the
			// owner.
			if (IsNumeric(items[i], out count))
			{
				i++;
			}

			string owner = items[i++];

			// If the item after next is a month name, the group is included.
			string group;
			// The group is only present when the field two places ahead is a month name. For
			// example, with "user 1024 Jan" the month is only one place ahead, so no group is
			// read.
			if (DateHelper.IsMonth(items[i + 2]))
			{
				group = items[i++];
			}
			else
			{
				group = string.Empty;
			}

			long size = 0;
		
			try
			{
				size = long.Parse(items[i++]);
			}
			catch (Exception e)
			{
				StringBuilder messageBuilder = new StringBuilder();
				messageBuilder.AppendFormat("Failed to parse Unix directory list item as invalid size.\n{0}\n{1}", listLine, e.Message);
				string message = messageBuilder.ToString();

				Ftp.Trace(message);

				throw new FtpException(message, e);
			}
			
			string month = items[i++];

			string day = items[i++];
			
			// The next item contains either the year (if time's not specified),
			// or the time (if no year is specified).
			string yearWithoutTime = string.Empty;
			string timeWithoutYear = string.Empty;
			
			// If the item contains a time separator it's the time, otherwise it's the year.
			string timeOrYear = items[i];
			
			// A colon marks a time such as "12:30", used for recent files; without one the field
			// is a year such as "2004".
			if (timeOrYear.Split(new char[] {unixTimeSeparator}).Length > 1)
			{
				timeWithoutYear = items[i++];
			}
			else
			{
				yearWithoutTime = items[i++];
			}
			
			StringBuilder dateTimeBuilder = new StringBuilder();
			// The date text is built from the month and the day, with the year added only when it
			// was given; a time goes into its own field instead.
			dateTimeBuilder.AppendFormat("{0} {1}", month, day);

			if (yearWithoutTime.Length > 0)
			{
				dateTimeBuilder.AppendFormat(" {0}", yearWithoutTime);
			}

			string dateTime = dateTimeBuilder.ToString();

			// All fields read so far are skipped in the line, so the name is everything after the
			// time or year field.
			string name = GetFileNameFromListLine(listLine, items, i);
			
			return new UnixDirectoryListItem(permissions, count, owner, group, size, dateTime, timeWithoutYear, name);
		}
		
		#endregion

		#region ParseMSDOSDirectoryLine
		
		/// <summary>
		/// Parse an MSDOS directory list line sent by an FTP server.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <returns>An MSDOSDirectoryListLine object corresponding to the line</returns>
		public static MSDOSDirectoryListItem ParseMSDOSDirectoryListItem(string listLine)
		{
			// If no line.
			if (listLine == null)
			{
				return null;
			}

			Regex regEx = new Regex("\\s+");

			// Split the directory list line into its items (separated by blanks).
			string[] items = regEx.Split(listLine);

			// The MSDOS directory line should have at least 4 items.
			if (items.Length < msdosLineItemCount)
			{
				StringBuilder messageBuilder = new StringBuilder();
				messageBuilder.AppendFormat("Failed to parse MSDOS directory list item.\n{0}", listLine);
				string message = messageBuilder.ToString();

				Ftp.Trace(message);

				throw new FtpException(message);
			}
			
			// Parse the line.
			int i = 0;

			string date = items[i++];
			string time = items[i++];

			// A directory has "<DIR>" in the size column, matched without regard to case, so its
			// size stays 0.
			bool isDirectory = items[i].ToLowerInvariant().Equals(msdosDirectoryIndicator);
			long size = 0;
		
			if (isDirectory)
			{
				i++;
			}
			else
			{
				try
				{
					size = long.Parse(items[i++]);
				}
				catch (Exception e)
				{
					StringBuilder messageBuilder = new StringBuilder();
					messageBuilder.AppendFormat("Failed to parse MSDOS directory list item as invalid size.\n{0}\n{1}", listLine, e.Message);
					string message = messageBuilder.ToString();

					Ftp.Trace(message);

					throw new FtpException(message, e);
				}
			}

			// The date, time and size or <DIR> fields are skipped, leaving the name.
			string name = GetFileNameFromListLine(listLine, items, i);
			
			return new MSDOSDirectoryListItem(date, time, isDirectory, size, name);
		}
		
		#endregion
		
		#region ParseDirectoryListItem

		/// <summary>
		/// Parse a directory list item received from the FTP server.
		/// The parser will automatically extract items from both Unix- and MSDOS-type
		/// directory lists.
		/// </summary>
		/// <param name="listLine">The directory list line</param>
		/// <returns>Either a UnixDirectoryListLine or an MSDOSDirectoryListLine object corresponding to the line</returns>
		public static DirectoryListItem ParseDirectoryListItem(string listLine)
		{
			// If no line.
			if (listLine == null)
			{
				return null;
			}

			// If the line is in Unix format.
			if (IsUnixDirectoryList(listLine))
			{
				return ParseUnixDirectoryListItem(listLine);
			}
			
			// If the line is in MSDOS format.
			if (IsMSDOSDirectoryList(listLine))
			{
				return ParseMSDOSDirectoryListItem(listLine);
			}

			StringBuilder messageBuilder = new StringBuilder();
			messageBuilder.AppendFormat("Unrecognized directory list item.\n{0}", listLine);
			string message = messageBuilder.ToString();
			
			Ftp.Trace(message);

			throw new FtpException(message);
		}
		
		#endregion
		
		#region ParseUnixDirectoryList
		
		/// <summary>
		/// Parse the Unix directory list received from the FTP server.
		/// </summary>
		/// <param name="listLines">The directory list lines</param>
		/// <returns>An array of UnixDirectoryListLine objects</returns>
		public static UnixDirectoryListItem[] ParseUnixDirectoryList(string[] listLines)
		{
			// If no lines.
			if (listLines == null)
			{
				return null;
			}
			
			ArrayList items = new ArrayList();

			// For each line.
			for (int i = 0; i < listLines.Length; i++)
			{
				// Lines that do not match, such as a "total" header, are skipped, but a matching
				// line that fails to parse throws and ends the whole list.
				if (IsUnixDirectoryList(listLines[i]))
				{
					// Parse the items and add them to the array list.
					items.Add(ParseUnixDirectoryListItem(listLines[i]));
				}
			}

			// Convert the array list to a typed array and return it.
			return (UnixDirectoryListItem[])items.ToArray(typeof(UnixDirectoryListItem));
		}
		
		#endregion
		
		#region ParseMSDOSDirectoryList
		
		/// <summary>
		/// Parse the MSDOS directory list received from the FTP server.
		/// </summary>
		/// <param name="listLines">The directory list lines</param>
		/// <returns>An array of MSDOSDirectoryListLine objects</returns>
		public static MSDOSDirectoryListItem[] ParseMSDOSDirectoryList(string[] listLines)
		{
			// If no lines.
			if (listLines == null)
			{
				return null;
			}
			
			ArrayList items = new ArrayList();

			// For each line.
			for (int i = 0; i < listLines.Length; i++)
			{
				if (IsMSDOSDirectoryList(listLines[i]))
				{
					// Parse the items and add them to the array list.
					items.Add(ParseMSDOSDirectoryListItem(listLines[i]));
				}
			}

			// Convert the array list to a typed array and return it.
			return (MSDOSDirectoryListItem[])items.ToArray(typeof(MSDOSDirectoryListItem));
		}
		
		#endregion
		
		#region ParseDirectoryList
		
		/// <summary>
		/// Parse the directory list received from the FTP server.
		/// This method deteremines whether the list is in Unix or MSDOS format and then
		/// calls the appropriate parser.
		/// An array of either UnixDirectoryListItem or MSDOSDirectoryListItem objects is returned..
		/// </summary>
		/// <param name="listLines">The directory list lines</param>
		/// <returns>An array of either UnixDirectoryListItem or MSDOSDirectoryListItem objects</returns>
		public static DirectoryListItem[] ParseDirectoryList(string[] listLines)
		{
			// If no lines.
			if (listLines == null)
			{
				return null;
			}
			
			bool isUnixList = false;
			bool isMSDOSList = false;

			// The format is chosen from the first recognizable line alone, and every other line is
			// then filtered by that format.
			for (int i = 0; i < listLines.Length; i++)
			{
				if (IsUnixDirectoryList(listLines[i]))
				{
					isUnixList = true;
					break;
				}
				
				if (IsMSDOSDirectoryList(listLines[i]))
				{
					isMSDOSList = true;
					break;
				}
			}
			
			if (isUnixList)
			{
				return ParseUnixDirectoryList(listLines);
			}
			
			if (isMSDOSList)
			{
				return ParseMSDOSDirectoryList(listLines);
			}
				
			//  Return an empty list.
			return (DirectoryListItem[])(new ArrayList()).ToArray(typeof(DirectoryListItem));
		}
		
		#endregion
		
		#endregion
	}
}
