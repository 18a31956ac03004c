namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// CDUP FTP command wrapper.
	/// </summary>
	public class ChangeToParentDirectoryCommand : FtpCommand
	{
		/// <summary>
		/// CDUP FTP command constructor.
		/// </summary>
		public ChangeToParentDirectoryCommand() : base("CDUP")
		{
		}


		/// <summary>
		/// CDUP FTP command constructor.
		/// </summary>
		/// <param name="command">Command text including parameters.</param>
		public ChangeToParentDirectoryCommand(string command) : base("CDUP")
		{
		}


		/// <summary>
		/// Returns the command as a string.
		/// </summary>
		/// <returns>Command string.</returns>
		public override string ToString()
		{
			// CDUP takes no argument. Text given to the string constructor is ignored, so the
			// output is always the verb and terminator.
			return base.ToString() + lineTerminator;
		}
	}
}
