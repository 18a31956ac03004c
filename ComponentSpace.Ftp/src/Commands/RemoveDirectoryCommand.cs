namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// RMD command.
	/// </summary>
	public class RemoveDirectoryCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="RemoveDirectoryCommand"/> instance.
		/// </summary>
		public RemoveDirectoryCommand() : base(removeDirectoryCommandType)
		{
		}

		/// <summary>
		/// Gets or sets the path name of the directory to remove.
		/// </summary>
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
			return base.ToString() + " " + pathName + lineTerminator;
		}
	}
}
