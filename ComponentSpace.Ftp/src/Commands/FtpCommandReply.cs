namespace ComponentSpace.Ftp.Commands
{
	using System;
	using System.Text.RegularExpressions;
	using ComponentSpace.Ftp;

	/// <summary>
	/// The FTP command reply class.
	/// </summary>
	/// <remarks>
	/// The class handles the parsing and creation of FTP command replies.
	/// Command replies can be parsed from strings and written to strings.
	/// The reply syntax and reply codes are described in detail in <b>RFC 959</b>.
	/// </remarks>
	/// <seealso cref="FtpCommand"/>
	public class FtpCommandReply
	{
		// The first digit in the 3 digit reply code describes the reply type.
		private const int positivePreliminaryDigit = 1;
		/// <summary>
		/// The reply class is the reply code divided by 100, for example 226 / 100 = 2, a positive
		/// completion.
		/// </summary>
		private const int positiveCompletionDigit = 2;
		private const int positiveIntermediateDigit = 3;
		private const int transientNegativeDigit = 4;
		private const int permanentNegativeDigit = 5;

		/// <summary>
		/// Code reported when a data transfer was aborted.
		/// </summary>
		internal const int transferAbortedReplyCode = 426;

		private int replyCode;
		private string text;

		/// <summary>
		/// Constructs a <see cref="FtpCommandReply"/> instance.
		/// </summary>
		public FtpCommandReply()
		{
			Ftp.ShowNagDialog();
		}

		/// <summary>
		/// Constructs an <see cref="FtpCommandReply"/> instance from a reply string.
		/// </summary>
		/// <param name="reply">The reply string.</param>
		public FtpCommandReply(string reply)
		{
			// The first digit run anywhere in the reply is taken as the code, so leading text is
			// skipped.
			Regex number = new Regex(@"\d+");
			Match match = number.Match(reply);

			if (!match.Success)
			{
				String faultString = "The reply syntax is invalid - " + reply;
				Ftp.Trace(faultString);
				throw new FtpException(faultString);
			}
			
			try
			{
				// Parse fails for a digit run too long for an int, which is reported as an
				// FtpException.
				replyCode = int.Parse(match.Value);
			}
			catch (System.Exception exception)
			{
				String faultString = "The reply code syntax is invalid - " + reply;
				Ftp.Trace(faultString);
				throw new FtpException(faultString, exception);
			}

			// The text keeps everything after the code, including the separating space or hyphen
			// of a multi-line reply.
			text = reply.Substring(match.Index + match.Length);
		}

		/// <summary>
		/// Gets or sets the reply code.
		/// </summary>
		/// <value>The reply code.</value>
		public int ReplyCode
		{
			get
			{
				return replyCode;
			}
			set
			{
				replyCode = value;
			}
		}

		/// <summary>
		/// Gets or sets the text message.
		/// </summary>
		/// <value>The text message.</value>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		/// <summary>
		/// Returns <b>true</b> if the reply is a positive preliminary reply.
		/// </summary>
		/// <returns><b>true</b> if the reply is a positive preliminary reply.</returns>
		public bool IsPositivePreliminaryReply()
		{
			// Integer division leaves only the first digit of a three-digit code; codes outside
			// 100 to 599 match no class.
			return replyCode / 100 == positivePreliminaryDigit;
		}

		/// <summary>
		/// Returns <b>true</b> if the reply is a positive completion reply.
		/// </summary>
		/// <returns><b>true</b> if the reply is a positive completion reply.</returns>
		public bool IsPositiveCompletionReply()
		{
			return replyCode / 100 == positiveCompletionDigit;
		}

		/// <summary>
		/// Returns <b>true</b> if the reply is a positive intermediate reply.
		/// </summary>
		/// <returns><b>true</b> if the reply is a positive intermediate reply.</returns>
		public bool IsPositiveIntermediateReply()
		{
			return replyCode / 100 == positiveIntermediateDigit;
		}

		/// <summary>
		/// Returns <b>true</b> if the reply is a transient negative reply.
		/// </summary>
		/// <returns><b>true</b> if the reply is a transient negative reply.</returns>
		public bool IsTransientNegativeReply()
		{
			return replyCode / 100 == transientNegativeDigit;
		}

		/// <summary>
		/// Returns <b>true</b> if the reply is a permanent negative reply.
		/// </summary>
		/// <returns><b>true</b> if the reply is a permanent negative reply.</returns>
		public bool IsPermanentNegativeReply()
		{
			return replyCode / 100 == permanentNegativeDigit;
		}

		/// <summary>
		/// Returns a string representation of the command reply.
		/// </summary>
		/// <returns>A string representation of the command reply.</returns>
		public override string ToString()
		{
			// Always written with a space after the code, so multi-line replies are not reproduced
			// in their original form.
			return replyCode.ToString() + " " + text + "\r\n";
		}

		/// <summary>
		/// Returns the diagnostic trace string.
		/// </summary>
		/// <returns>The diagnostic trace string.</returns>
		/// <devdoc>
		/// This method allows command replies to override how they are traced.
		/// </devdoc>
		public virtual string ToTraceString()
		{
			return ToString();
		}
	}
}
