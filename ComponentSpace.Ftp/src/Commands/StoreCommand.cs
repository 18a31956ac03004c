namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The store command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class StoreCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="StoreCommand"/> instance.
		/// </summary>
		public StoreCommand() : base(storeCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="StoreCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public StoreCommand(string command) : base(storeCommandType)
		{
			// Parse the optional parameters.
			pathName = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the path name of the file to store.
		/// </summary>
		/// <value>The path name of the file to store.</value>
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
			// The path is written as is with no quoting, so it must not contain CR LF.
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
