namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// Encapulates the DELE command.
	/// </summary>
	public class DeleteCommand : FtpCommand
	{
		string pathName;

		/// <summary>
		/// Constructs an instance of the delete command.
		/// </summary>
		public DeleteCommand() : base("DELE")
		{
		}

		/// <summary>
		/// Constructs an instance of the delete command using a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public DeleteCommand(string command) : base("DELE")
		{
			// The parameter text comes from ParseParameters in the base class.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// The path name of the file to be deleted.
		/// </summary>
		public string PathName
		{
			get {return pathName;}
			set {pathName = value;}
		}

		/// <summary>
		/// Gets the command as a string.
		/// </summary>
		/// <returns>The command string.</returns>
		public override string ToString()
		{
			// A null or empty pathName still gives the space before the terminator, unlike
			// ListCommand, which leaves it out.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
