namespace ComponentSpace.Ftp.Commands
{
	using System;
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;
	using ComponentSpace.Ftp;

	/// <summary>
	/// The FTP command class.
	/// </summary>
	/// <remarks>
	/// The class handles the parsing and creation of FTP commands.
	/// Commands can be parsed from strings and written to strings.
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	/// <seealso cref="FtpCommandReply"/>
	public abstract class FtpCommand
	{
		internal const string abortCommandType = "ABOR";
		internal const string accountCommandType = "ACCT";
		internal const string allocateCommandType = "ALLO";
		internal const string appendCommandType = "APPE";
		internal const string changeToParentDirectoryCommandType = "CDUP";
		internal const string changeWorkingDirectoryCommandType = "CWD";
		internal const string deleteCommandType = "DELE";
		internal const string helpCommandType = "HELP";
		internal const string listCommandType = "LIST";
		internal const string makeDirectoryCommandType = "MKD";
		internal const string modeCommandType = "MODE";
		internal const string nameListCommandType = "NLST";
		internal const string noopCommandType = "NOOP";
		internal const string passiveCommandType = "PASV";
		internal const string passwordCommandType = "PASS";
		internal const string portCommandType = "PORT";
		internal const string printWorkingDirectoryCommandType = "PWD";
		internal const string quitCommandType = "QUIT";
		internal const string reinitializeCommandType = "REIN";
		internal const string removeDirectoryCommandType = "RMD";
		internal const string renameFromCommandType = "RNFR";
		internal const string renameToCommandType = "RNTO";
		internal const string restartCommandType = "REST";
		internal const string retrieveCommandType = "RETR";
		internal const string siteCommandType = "SITE";
		internal const string statusCommandType = "STAT";
		internal const string storeCommandType = "STOR";
		internal const string storeUniqueCommandType = "STOU";
		internal const string structureCommandType = "STRU";
		internal const string structureMountCommandType = "SMNT";
		internal const string systemCommandType = "SYST";
		internal const string typeCommandType = "TYPE";
		internal const string userNameCommandType = "USER";

		// Non-standard commands
		internal const string fileModificationTimeCommandType = "MDTM";

		/// <summary>
		/// FTP control lines end with CR LF; every parameterised command's ToString appends this.
		/// </summary>
		internal const string lineTerminator = "\r\n";

		private const int hostAddressByteCount = 4;
		private const int portNumberByteCount = 2;

		private string commandType;

		// Parses out the command type.
		internal static string ParseCommandType(string command)
		{
			// The command type is the first run of non-whitespace, so leading spaces are skipped.
			Regex nonWhitespace = new Regex(@"\S+");
			Match match = nonWhitespace.Match(command);

			if (!match.Success)
			{
				String faultString = "The command string, " + command + ", doesn't contain a command type.";
				Ftp.Trace(faultString);
				throw new FtpException(faultString);
			}

			return match.Value;
		}

		// Parses out the optional parameters from a command.
		internal static string ParseOptionalParameters(string command)
		{
			// Everything after the first token and a single space, to the end of the line; an
			// empty string is returned when nothing follows.
			Regex parameters = new Regex(@"(?<=\S+ ).+");
			Match match = parameters.Match(command);

			return match.Value;
		}

		// Parses out the parameters from a command.
		internal static string ParseParameters(string command)
		{
			// Same parsing as the optional form, but an empty result is an error.
			string parameters = ParseOptionalParameters(command);

			if (parameters.Length == 0)
			{
				String faultString = "The command string, " + command + ", doesn't contain a required parameter.";
				Ftp.Trace(faultString);
				throw new FtpException(faultString);
			}

			return parameters;
		}

		internal static IPEndPoint ParseHostPort(string parameters)
		{
			// Get the host address.
			// Four numbers separated by ","
			StringBuilder stringBuilder = new StringBuilder();
			// Any non-digit separates numbers, so surrounding text and brackets are skipped.
			Regex number = new Regex(@"\d+");
			Match match = null;
		
			for (int i = 0; i < hostAddressByteCount; i++)
			{
				if (i == 0)
				{
					match = number.Match(parameters);
				}
				else
				{
					match = match.NextMatch();
				}

				if (!match.Success)
				{
					String faultString = "The port command syntax is invalid - " + parameters;
					Ftp.Trace(faultString);
					throw new FtpException(faultString);
				}
			
				if (i > 0)
				{
					stringBuilder.Append(".");
				}

				stringBuilder.Append(match.Value);
			}

			IPAddress ipAddress = null;

			try
			{
				// Numbers above 255 make the address invalid and are reported as an FtpException.
				ipAddress = IPAddress.Parse(stringBuilder.ToString());
			}
			catch (System.FormatException exception)
			{
				Ftp.Trace(exception.Message);
				throw new FtpException(exception.Message, exception);
			}

			// Get the host port.
			int hostPort = 0;

			for (int i = 0; i < portNumberByteCount; i++)
			{
				// Continues from the fourth address match, so the port bytes must follow the
				// address.
				match = match.NextMatch();

				if (!match.Success)
				{
					String faultString = "The port command syntax is invalid - " + parameters;
					Ftp.Trace(faultString);
					throw new FtpException(faultString);
				}

				try
				{
					// Each port byte shifts the earlier value left by 8 bits; byte values are not
					// range checked here.
					hostPort = (hostPort << 8) + int.Parse(match.Value);
				}
				catch (System.Exception exception)
				{
					String faultString = "The port command syntax is invalid - " + parameters;
					Ftp.Trace(faultString);
					throw new FtpException(faultString, exception);
				}
			}

			return new IPEndPoint(ipAddress, hostPort);
		}

		/// <summary>
		/// Constructs an instance of the <see cref="FtpCommand"/> class.
		/// </summary>
		/// <param name="commandType">The FTP command type.</param>
		public FtpCommand(string commandType)
		{
			// Runs for every command constructed, including parsed ones.
			Ftp.ShowNagDialog();
			this.commandType = commandType;
		}

		/// <summary>
		/// Returns the FTP command type.
		/// </summary>
		/// <value>The command type.</value>
		public string CommandType
		{
			get
			{
				return commandType;
			}
		}

		/// <summary>
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{
			// Subclasses build on this bare command type and add parameters and the line
			// terminator.
			return commandType;
		}

		/// <summary>
		/// Returns the diagnostic trace string.
		/// </summary>
		/// <returns>The diagnostic trace string.</returns>
		/// <devdoc>
		/// This method allows commands to override how they are traced.
		/// </devdoc>
		public virtual string ToTraceString()
		{
			return ToString();
		}
	}
}
