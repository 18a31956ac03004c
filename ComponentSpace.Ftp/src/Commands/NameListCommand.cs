namespace ComponentSpace.Ftp.Commands
{
	using System.Text;

	/// <summary>
	/// NLST FTP command wrapper.
	/// </summary>
	public class NameListCommand : FtpCommand
	{
		private string pathName;

		/// <summary>
		/// NLST FTP command constructor.
		/// </summary>
		public NameListCommand() : base("NLST")
		{
		}


		/// <summary>
		/// NLST FTP command constructor.
		/// </summary>
		/// <param name="command">Command text including parameters.</param>
		public NameListCommand(string command) : base("NLST")
		{
			// The path is optional; an absent one leaves the field null.
			this.pathName = FtpCommand.ParseOptionalParameters(command);
		}


		/// <summary>
		/// Gets or sets the path name - optional.
		/// </summary>
		public string PathName { get {return pathName;} set {pathName = value;} }


		/// <summary>
		/// Returns the command as a string.
		/// </summary>
		/// <returns>Command string.</returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.Append(base.ToString());
			// A null or empty path sends the bare verb, e.g. "NLST" rather than "NLST docs", with
			// no trailing space.
			if (this.pathName != null && this.pathName.Length > 0)
			{
				stringBuilder.Append(" ");
				stringBuilder.Append(this.pathName);
			}

			stringBuilder.Append(lineTerminator);

			return stringBuilder.ToString();
		}
	}
}
