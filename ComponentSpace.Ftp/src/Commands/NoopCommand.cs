namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The no operation (no-op) FTP command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class NoopCommand : FtpCommand
	{
		/// <summary>
		/// Constructs a <see cref="NoopCommand"/> instance.
		/// </summary>
		public NoopCommand() : base(noopCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="NoopCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public NoopCommand(string command) : base(noopCommandType)
		{
		}

		/// <summary>
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{
			// NOOP takes no parameters, so only the command type and CR LF are written.
			return base.ToString() + lineTerminator;
		}
	}
}
