namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// REIN command.
	/// </summary>
	public class ReinitializeCommand : FtpCommand
	{
		/// <summary>
		/// Contruct an instance of the ReinitializeCommand class.
		/// </summary>
		public ReinitializeCommand() : base("REIN")
		{
		}

		/// <summary>
		/// Construct an instance of the ReinitializeCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public ReinitializeCommand(string command) : base("REIN")
		{
		}

		/// <summary>
		/// Convert the ReinitializeCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the ReinitializeCommand object.</returns>
		public override string ToString()
		{
			return base.ToString() + lineTerminator;
		}
	}
}
