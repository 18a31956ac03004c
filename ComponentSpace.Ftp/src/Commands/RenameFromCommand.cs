namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// RNFR command.
	/// </summary>
	public class RenameFromCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// Constructs a <see cref="RenameFromCommand"/> instance.
		/// </summary>
		public RenameFromCommand() : base(renameFromCommandType)
		{
		}

		/// <summary>
		/// Gets or sets the path name of the file to rename.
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
