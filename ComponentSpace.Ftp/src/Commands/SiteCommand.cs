
namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// This class defines the FTP SITE command.
	/// </summary>
	public class SiteCommand : FtpCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SiteCommand"/> class.
		/// </summary>
		public SiteCommand() : base("SITE")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SiteCommand"/> class.
		/// </summary>
		/// <param name="command">The FTP command.</param>
		public SiteCommand(string command) : base("SITE")
		{
			// The parameters are parsed from the full command text. Setting Arguments afterwards
			// replaces them.
			arguments = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the command arguments.
		/// </summary>
		public string Arguments
		{
			get {return arguments;}
			set {arguments = value;}
		}

		/// <summary>
		/// Gets the FTP SITE COMMAND command.
		/// </summary>
		/// <returns>A string containing the SITE command.</returns>
		public override string ToString()
		{
			// A space always separates the verb from the arguments, even when the arguments are
			// null or empty.
			return base.ToString() + " " + arguments + lineTerminator;
		}

		private string arguments;
	}
}
