namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The retrieve command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class RetrieveCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="RetrieveCommand"/> instance.
		/// </summary>
		public RetrieveCommand() : base(retrieveCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="RetrieveCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public RetrieveCommand(string command) : base(retrieveCommandType)
		{
			// Parse the optional parameters.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the path name of the file to retrieve.
		/// </summary>
		/// <value>The path name of the file to retrieve.</value>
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
			// A null path name still produces the command followed by a space and CR LF.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
