namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The change working directory command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class ChangeWorkingDirectoryCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="ChangeWorkingDirectoryCommand"/> instance.
		/// </summary>
		public ChangeWorkingDirectoryCommand() : base(changeWorkingDirectoryCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="ChangeWorkingDirectoryCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public ChangeWorkingDirectoryCommand(string command) : base(changeWorkingDirectoryCommandType)
		{
			// Parse the optional parameters.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the path name of the new working directory.
		/// </summary>
		/// <value>The path name of the new working directory.</value>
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
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{
			// A null path still writes the type and a trailing space.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
