namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// PWD command.
	/// </summary>
	public class PrintWorkingDirectoryCommand : FtpCommand
	{
		/// <summary>
		/// Contruct an instance of the PrintWorkingDirectoryCommand class.
		/// </summary>
		public PrintWorkingDirectoryCommand() : base("PWD")
		{
		}

		/// <summary>
		/// Construct an instance of the PrintWorkingDirectoryCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public PrintWorkingDirectoryCommand(string command) : base("PWD")
		{
		}

		/// <summary>
		/// Convert the PrintWorkingDirectoryCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the PrintWorkingDirectoryCommand object.</returns>
		public override string ToString()
		{
			return base.ToString() + lineTerminator;
		}
	}
}
