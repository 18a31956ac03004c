namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// SYST command.
	/// </summary>
	public class SystemCommand : FtpCommand
	{
		/// <summary>
		/// Contruct an instance of the SystemCommand class.
		/// </summary>
		public SystemCommand() : base("SYST")
		{
		}

		/// <summary>
		/// Construct an instance of the SystemCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public SystemCommand(string command) : base("SYST")
		{
		}

		/// <summary>
		/// Convert the SystemCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the SystemCommand object.</returns>
		public override string ToString()
		{
			// The constructor that takes a command ignores that text, because the command has
			// nothing to parse.
			return base.ToString() + lineTerminator;
		}
	}
}
