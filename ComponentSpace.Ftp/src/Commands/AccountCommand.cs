namespace ComponentSpace.Ftp.Commands
{
	using ComponentSpace.Ftp;

	/// <summary>
	/// The account FTP command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class AccountCommand : FtpCommand
	{
		private string accountInformation;

		/// <summary>
		/// Constructs an <see cref="AccountCommand"/> instance.
		/// </summary>
		public AccountCommand() : base(accountCommandType)
		{
		}

		/// <summary>
		/// Constructs an <see cref="AccountCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public AccountCommand(string command) : base(accountCommandType)
		{
			// Parse the account information.
			accountInformation = ParseParameters(command);
		}

		/// <summary>
		/// Gets or sets the account information.
		/// </summary>
		/// <value>The account information.</value>
		public string AccountInformation
		{
			get
			{
				return accountInformation;
			}
			set
			{
				accountInformation = value;
			}
		}

		/// <summary>
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{
			// The account information is sent in plain text.
			return base.ToString() + " " + accountInformation + lineTerminator;
		}
	}
}
