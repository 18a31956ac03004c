namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// PASS FTP command wrapper.
	/// </summary>
	public class PasswordCommand : FtpCommand
	{
		private string password;

		/// <summary>
		/// PASS FTP command constructor.
		/// </summary>
		public PasswordCommand() : base("PASS")
		{
		}


		/// <summary>
		/// PASS FTP command constructor.
		/// </summary>
		/// <param name="command">Command text including parameters.</param>
		public PasswordCommand(string command) : base("PASS")
		{
			this.password = FtpCommand.ParseParameters(command);
		}


		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		public string Password { get {return password;} set {password = value;} }


		/// <summary>
		/// Returns the command as a string.
		/// </summary>
		/// <returns>Command string.</returns>
		public override string ToString()
		{
			// The real password is sent as is. A null password still sends "PASS " with a trailing
			// space.
			return base.ToString() + " " + this.password + lineTerminator;
		}


		/// <summary>
		/// Returns the command as a trace string.
		/// </summary>
		/// <returns>Command string.</returns>
		public override string ToTraceString()
		{
			string tracedPassword = null;

			if (this.password != null && this.password.Length > 0)
			{	// Cover up the password for security.
				// Each character becomes one asterisk, e.g. "abc" traces as "***", so the length
				// still shows. A null or empty password traces as "PASS ".
				tracedPassword = string.Empty.PadLeft(this.password.Length, '*');
			}

			return base.ToString() + " " + tracedPassword + lineTerminator;
		}
	}
}
