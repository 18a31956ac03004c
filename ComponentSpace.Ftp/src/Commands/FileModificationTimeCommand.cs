namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The non-standard file modification time command.
	/// </summary>
	/// <remarks>
	/// This command is defined in Internet-Draft "File Transfer Protocol Extensions", 9 January 1997.
	/// </remarks>
	public class FileModificationTimeCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="FileModificationTimeCommand"/> instance.
		/// </summary>
		public FileModificationTimeCommand() : base(fileModificationTimeCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="FileModificationTimeCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public FileModificationTimeCommand(string command) : base(fileModificationTimeCommandType)
		{
			// Parse the optional parameters.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the path name of the file to query.
		/// </summary>
		/// <value>The path name of the file to query.</value>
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
			// Written in the same form as the standard path commands: type, space, path and CR LF.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
