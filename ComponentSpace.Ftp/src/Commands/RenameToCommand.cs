namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// RNTO command.
	/// </summary>
	public class RenameToCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Contruct an instance of the RenameToCommand class.
		/// </summary>
		public RenameToCommand() : base("RNTO")
		{
		}

		/// <summary>
		/// Construct an instance of the RenameToCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public RenameToCommand(string command) : base("RNTO")
		{
			// Extract argument.
			pathName = FtpCommand.ParseParameters(command);
		}
	
		/// <summary>
		/// Get/set the path name.
		/// </summary>
		public string PathName
		{
			get
			{
				return pathName;
			}
			set
			{
				pathName = value;
			}
		}
		
		/// <summary>
		/// Convert the RenameToCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the RenameToCommand object.</returns>
		public override string ToString()
		{
			// A null pathName leaves "RNTO " with a trailing space.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
