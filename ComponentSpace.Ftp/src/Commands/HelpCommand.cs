using System.Text;

namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// HELP command.
	/// </summary>
	public class HelpCommand : FtpCommand
	{
		private string argument;
		
		/// <summary>
		/// Contruct an instance of the HelpCommand class.
		/// </summary>
		public HelpCommand() : base("HELP")
		{
		}
		
		/// <summary>
		/// Construct an instance of the HelpCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public HelpCommand(string command) : base("HELP")
		{
			// Extract optional argument.
			argument = FtpCommand.ParseOptionalParameters(command);
		}
	
		/// <summary>
		/// Get/set the argument.
		/// </summary>
		public string Argument
		{
			get
			{
				return argument;
			}
			set
			{
				argument = value;
			}
		}
		
		/// <summary>
		/// Convert the HelpCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the HelpCommand object.</returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			stringBuilder.Append(base.ToString());
			
			// A null or empty argument produces a bare "HELP", with no trailing space before the
			// terminator.
			if (argument != null && argument.Length > 0)
			{
				stringBuilder.Append(" ");
				stringBuilder.Append(argument);
			}
			
			stringBuilder.Append(lineTerminator);
			
			return stringBuilder.ToString();
		}
	}
}
