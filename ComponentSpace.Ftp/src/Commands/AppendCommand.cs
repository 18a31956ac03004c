
namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// This class defines the FTP APPE command.
	/// </summary>
	public class AppendCommand : FtpCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AppendCommand"/> class.
		/// </summary>
		public AppendCommand() : base("APPE")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AppendCommand"/> class.
		/// </summary>
		/// <param name="command">The FTP command.</param>
		public AppendCommand(string command) : base("APPE")
		{
			// The pathname is taken from the full command text. Setting PathName later replaces
			// it.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the pathname of the file to be appended.
		/// </summary>
		public string PathName
		{
			get {return pathName;}
			set {pathName = value;}
		}

		/// <summary>
		/// Gets the FTP APPE command.
		/// </summary>
		/// <returns>A string containing the APPE command.</returns>
		public override string ToString()
		{
			// The pathname is sent verbatim after one space, with no quoting. Embedded spaces
			// reach the server unchanged.
			return base.ToString() + " " + pathName + lineTerminator;
		}

		private string pathName;
	}
}
