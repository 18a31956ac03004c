namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// STRU command.
	/// </summary>
	public class StructureCommand : FtpCommand
	{
		// Structure codes.
		private const char fileStructureCode = 'F';
		/// <summary>
		/// The default, 'F', is used unless a parsed command or the setter supplies a different
		/// code.
		/// </summary>
		private const char recordStructureCode = 'R';
		private const char pageStructureCode = 'P';
		
		// State.
		private char structureCode = fileStructureCode;

		/// <summary>
		/// Contruct an instance of the StructureCommand class.
		/// </summary>
		public StructureCommand() : base("STRU")
		{
		}
		
		/// <summary>
		/// Construct an instance of the StructureCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public StructureCommand(string command) : base("STRU")
		{
			// Extract argument.
			structureCode = FtpCommand.ParseParameters(command)[0];
		}
	
		/// <summary>
		/// Get/set the struture code.
		/// </summary>
		public char StructureCode
		{
			get
			{
				return structureCode;
			}
			set
			{
				structureCode = value;
			}
		}

		/// <summary>
		/// Convert the StructureCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the StructureCommand object.</returns>
		public override string ToString()
		{
			// The code is sent exactly as stored. Nothing here restricts it to F, R or P.
			return base.ToString() + " " + structureCode + lineTerminator;
		}
	}
}
