namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// ABOR command.
	/// </summary>
	public class AbortCommand : FtpCommand
	{
		/// <summary>
		/// Contruct an instance of the AbortCommand class.
		/// </summary>
		public AbortCommand() : base("ABOR")
		{
		}

		/// <summary>
		/// Construct an instance of the AbortCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public AbortCommand(string command) : base("ABOR")
		{
		}

		/// <summary>
		/// Convert the AbortCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the AbortCommand object.</returns>
		public override string ToString()
		{
			return base.ToString() + lineTerminator;
		}
	}
}
