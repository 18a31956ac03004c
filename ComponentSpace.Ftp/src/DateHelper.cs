namespace ComponentSpace.Ftp
{
        using System;

	/// <summary>
	/// Class for date conversions.
	/// </summary>
	internal class DateHelper
	{
		/// <summary>
		/// The three letters for each month.
		/// </summary>
		private static readonly string[] months = new string [] {"JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC"};


		/// <summary>
		/// Converts years ranging from 0-50 to 2000-2050 and years ranging from 51-99 to 1951-1999.
		/// Four digit years are returned unchanged.
		/// </summary>
		/// <param name="year">Two or four digit year.</param>
		/// <returns>
		/// Four digit year.
		/// </returns>
		private static int ConvertToFourDigitYear(int year)
		{
			// Years of 100 or more pass unchanged. Otherwise 50 maps to 2050 and 51 to 1951.
			if (year >= 100)
			{
				return year;
			}

			if (year > 50)
			{	// Two digit years 51-99 indicate 1951-1999.
				return 1900 + year;
			}	
	
			// Two digit years 0-50 indicate 2000-2050.
			return 2000 + year;
		}


		/// <summary>
		/// Converts a twelve hour format into twenty four.
		/// </summary>
		/// <param name="hour">Hour for twelve hour clock (1-12).</param>
		/// <param name="amPm">Text containing the AM or PM information.</param>
		/// <returns>
		/// Hour for twenty four hour format.
		/// </returns>
		private static int ConvertToTwentyFourHour(int hour, string amPm)
		{
			// 12 AM becomes 0, 3 PM becomes 15, and 12 PM stays 12. Without a suffix the hour
			// passes through, so 24-hour times work. Hours are not range-checked.
			if (amPm != null)
			{
				if (amPm == "AM")
				{
					if (hour == 12)
					{
						return 0;
					}
				}
				else if (amPm == "PM")
				{
					if (hour != 12)
					{
						return hour + 12;
					}
				}
			}

			return hour;
		}


		/// <summary>
		/// Returns whether the date contains a format 1 date.
		/// </summary>
		/// <param name="date">Date string.</param>
		/// <returns>
		/// Boolean flag indicating whether date has format 1.
		/// </returns>
		private static bool IsDateFormat1(string date)
		{
			// Splits on single spaces, so doubled spaces create empty tokens, e.g. "Feb  5 2002"
			// yields four tokens and is not format 1.
			string [] tokens = date.Split(' ');
			return (tokens.Length == 2 || tokens.Length == 3);
		}


		/// <summary>
		/// Parses the date into year, month and day values.
		/// <para>
		/// Format 1 dates are of the following form Mon DD [YYYY] e.g. Feb 5 2002
		/// </para>
		/// </summary>
		/// <param name="date">Date string.</param>
		/// <param name="year">If successful, the year.</param>
		/// <param name="month">If successful, the month.</param>
		/// <param name="day">If successful, the day.</param>
		private static void ParseDateFormat1(string date, out int year, out int month, out int day)
		{
			string [] tokens = date.Split(' ');

			if (tokens.Length < 2 || tokens.Length > 3)
			{
				string error = "The date format is unrecognized: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			// Month names match regardless of case. The zero-based index plus one gives the month,
			// e.g. "feb" gives 2.
			month = MonthToIndex(tokens[0]) + 1;
			try
			{
				day = int.Parse(tokens[1]);
			}
			catch
		 	{
				string error = "The day is not a number: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			// Year part is optional, default to current year.
			if (tokens.Length > 2)
			{
				try
				{
					year = ConvertToFourDigitYear(int.Parse(tokens[2]));
				}
				catch
				{
					string error = "The year is not a number: " + date;

					Ftp.Trace(error);
					throw new FtpException(error);
				}
			}
			else
			{
				// Without a year the current year is assumed. ToDateTime then moves a date still
				// ahead back one year.
				year = DateTime.Now.Year;
			}
		}


		/// <summary>
		/// Returns whether the date contains a format 2 date.
		/// </summary>
		/// <param name="date">Date string.</param>
		/// <returns>
		/// Boolean flag indicating whether date has format 2.
		/// </returns>
		private static bool IsDateFormat2(string date)
		{
			// Only counts dash-separated parts. ParseDate tries format 1 first, so this applies
			// only to strings without one or two spaces.
			string [] tokens = date.Split('-');
			return (tokens.Length == 3);
		}


		/// <summary>
		/// Parses the date into year, month and day values.
		/// <para>
		/// Format 2 dates are of the following form MM-DD-YY e.g. 03-01-02
		/// </para>
		/// </summary>
		/// <param name="date">Date string.</param>
		/// <param name="year">If successful, the year.</param>
		/// <param name="month">If successful, the month.</param>
		/// <param name="day">If successful, the day.</param>
		private static void ParseDateFormat2(string date, out int year, out int month, out int day)
		{
			string [] tokens = date.Split('-');
			if (tokens.Length != 3)
			{
				string error = "The date format is unrecognized: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				// The month comes first, e.g. "03-01-02" is March 1, 2002. Values are not
				// range-checked here.
				month = int.Parse(tokens[0].Trim());
			}
			catch
			{
				string error = "The month is not a number: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				day = int.Parse(tokens[1].Trim());
			}
			catch
			{
				string error = "The day is not a number: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				year = ConvertToFourDigitYear(int.Parse(tokens[2].Trim()));
			}
			catch
			{
				string error = "The year is not a number: " + date;

				Ftp.Trace(error);
				throw new FtpException(error);
			}
		}


		/// <summary>
		/// Parses the date into year, month and day values.
		/// </summary>
		/// <param name="date">Date string.</param>
		/// <param name="year">If successful, the year.</param>
		/// <param name="month">If successful, the month.</param>
		/// <param name="day">If successful, the day.</param>
		private static void ParseDate(string date, out int year, out int month, out int day)
		{
			if (IsDateFormat1(date))
			{	// Format: Mar 13 02
				ParseDateFormat1(date, out year, out month, out day);
				return;
			}

			if (IsDateFormat2(date))
			{	// Format: 03-01-02
				ParseDateFormat2(date, out year, out month, out day);
				return;
			}

			string error = "The date format is unrecognized: " + date;

			Ftp.Trace(error);
			throw new FtpException(error);
		}


		/// <summary>
		/// Parses the time into hour and minute values.
		/// <para>
		/// Time is of the following form HH:MM [PM|AM] e.g. 15:15
		/// </para>
		/// </summary>
		/// <param name="time">Time string.</param>
		/// <param name="hour">If successful, the hour.</param>
		/// <param name="minute">If successful, the minute.</param>
		private static void ParseTime(string time, out int hour, out int minute)
		{
			// A missing time means midnight.
			if (time == null || time.Length == 0)
			{
				hour = 0;
				minute = 0;
				return;
			}

			string amPm = null;
			string hourMinute = time;

			// Only all-upper or all-lower suffixes are recognised. A space left before the suffix
			// still parses, because int.Parse allows surrounding white space.
			if (time.EndsWith("AM") || time.EndsWith("am"))
			{
				hourMinute = time.Substring(0, time.Length - 2);
				amPm = "AM";
			}
			else if (time.EndsWith("PM") || time.EndsWith("pm"))
			{
				hourMinute = time.Substring(0, time.Length - 2);
				amPm = "PM";
			}

			// Exactly one colon is allowed, so seconds such as "15:15:30" are rejected.
			string [] tokens = hourMinute.Split(':');

			if (tokens.Length != 2)
			{
				string error = "The time format is unrecognized: " + time;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				hour = ConvertToTwentyFourHour(int.Parse(tokens[0]), amPm);
			}
			catch
			{
				string error = "The hour is not a number: " + time;

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			try
			{
				minute = int.Parse(tokens[1]);
			}
			catch
			{
				string error = "The minute is not a number: " + time;

				Ftp.Trace(error);
				throw new FtpException(error);
			}
		}


		/// <summary>
		/// Returns whether the text contains a month.
		/// </summary>
		/// <param name="text">Text string.</param>
		/// <returns>
		/// Boolean flag indicating whether text contains a month.
		/// </returns>
		public static bool IsMonth(string text)
		{
			for (int index = 0 ; index < months.Length ; index++)
			{
				if (text.ToUpper().Equals(months[index]))
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Translates a month into the index from January (0).
		/// </summary>
		/// <param name="month">Three letter month name.</param>
		/// <returns>Index for valid month names.</returns>
		/// <exception cref="FtpException">
		/// Thrown if the month is unrecognized.
		/// </exception>
		public static int MonthToIndex(string month)
		{
			int index;

			// With no match the loop ends with index equal to 12, which the check below rejects.
			for (index = 0 ; index < months.Length ; index++)
			{
				if (month.ToUpper().Equals(months[index]))
				{
					break;
				}
			}

			if (index < 0 || index >= months.Length)
			{
				string error = "The month " + month + " is unrecognized.";

				Ftp.Trace(error);
				throw new FtpException(error);
			}

			return index;
		}


		/// <summary>
		/// Converts text into date and time values returning a date time object.
		/// </summary>
		/// <param name="date">Date text.</param>
		/// <param name="time">Time text.</param>
		/// <returns>
		/// Converted date time object.
		/// </returns>
		/// <exception cref="FtpException">
		/// Thrown on any error.
		/// </exception>
		public static DateTime ToDateTime(string date, string time)
		{
			int year, month, day;
			ParseDate(date, out year, out month, out day);

			int hour, minute;
			ParseTime(time, out hour, out minute);

			// Out-of-range values, e.g. month 13 or day 31 in April, make DateTime throw
			// ArgumentOutOfRangeException rather than FtpException.
			DateTime dateTime = new DateTime(year, month, day, hour, minute, 0);

			// A date without a year that is yet to occur is taken to be from the previous year.
			if (date.Split(' ').Length == 2 && dateTime > DateTime.Now)
			{
				dateTime = dateTime.AddYears(-1);
			}

			return dateTime;
		}
	}
}
