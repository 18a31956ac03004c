namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// Encapulates the SMNT command.
	/// </summary>
	public class StructureMountCommand : FtpCommand
	{
		string pathName;

		/// <summary>
		/// Constructs an instance of the structure mount command.
		/// </summary>
		public StructureMountCommand() : base("SMNT")
		{
		}

		/// <summary>
		/// Constructs an instance of the structure mount command using a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public StructureMountCommand(string command) : base("SMNT")
		{
			// The parameter text comes from ParseParameters in the base class.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// The path name to be mounted as the current directory.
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
			// No check for empty or null: a null pathName gives the command name, one space, then
			// the line terminator.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
