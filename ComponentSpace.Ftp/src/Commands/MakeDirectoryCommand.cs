namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The make directory command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class MakeDirectoryCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="MakeDirectoryCommand"/> instance.
		/// </summary>
		public MakeDirectoryCommand() : base(makeDirectoryCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="MakeDirectoryCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public MakeDirectoryCommand(string command) : base(makeDirectoryCommandType)
		{
			// Parse the optional parameters.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the path name of the directory to make.
		/// </summary>
		/// <value>The path name of the directory to make.</value>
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
			// The path is written as set, with no quoting or escaping.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
