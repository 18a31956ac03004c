using System.Text;

namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// The USER command.
	/// </summary>
	public class UserNameCommand : FtpCommand
	{
		/// <summary>
		/// The user's name.
		/// </summary>
		private string userName = null;
		
		/// <summary>
		/// Construct a new USER command.
		/// </summary>
		public UserNameCommand() : base("USER")
		{
		}
		
		/// <summary>
		/// Construct a new USER command from the specified command.
		/// </summary>
		/// <param name="command">The command to parse</param>
		public UserNameCommand(string command) : base("USER")
		{
			// The parameter is required here, while STAT uses the optional parser.
			userName = ParseParameters(command);
		}
		
		#region Public properties

		/// <summary>
		/// Get or set the user name.
		/// </summary>
		public string UserName {get {return userName;} set {userName = value;}}

		#endregion

		/// <summary>
		/// Return the string representation of the command.
		/// </summary>
		public override string ToString()
		{
			// The line terminator is added here, and the name is appended after one space even
			// when it is null or empty.
			return base.ToString() + " " + userName + lineTerminator;
		}
	}

	/// <summary>
	/// The STOU command.
	/// </summary>
	public class StoreUniqueCommand : FtpCommand
	{
		/// <summary>
		/// Construct a new STOU command.
		/// </summary>
		public StoreUniqueCommand() : base("STOU")
		{
		}
		
		/// <summary>
		/// Construct a new STOU command from the specified command.
		/// </summary>
		/// <param name="command">The command to parse</param>
		public StoreUniqueCommand(string command) : base("STOU")
		{
		}

		/// <summary>
		/// Return the string representation of the command.
		/// </summary>
		public override string ToString()
		{
			// STOU is sent without a pathname, so the server chooses the name; the parsed text is
			// ignored.
			return base.ToString() + lineTerminator;
		}
	}
	
	/// <summary>
	/// The STAT command.
	/// </summary>
	public class StatusCommand : FtpCommand
	{
		/// <summary>
		/// The pathname.
		/// </summary>
		private string pathName = null;
		
		/// <summary>
		/// Construct a new STAT command.
		/// </summary>
		public StatusCommand() : base("STAT")
		{
		}
		
		/// <summary>
		/// Construct a new STAT command from the specified command.
		/// </summary>
		/// <param name="command">The command to parse</param>
		public StatusCommand(string command) : base("STAT")
		{
			pathName = ParseOptionalParameters(command);
		}
		
		#region Public properties

		/// <summary>
		/// Get or set the pathname.
		/// </summary>
		public string PathName {get {return pathName;} set {pathName = value;}}

		#endregion
		
		/// <summary>
		/// Return the string representation of the command.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			
			builder.Append(base.ToString());
			
			// Without a pathname the command is sent bare, and the server then reports general
			// status instead of a listing.
			if (pathName != null && pathName.Length > 0)
			{
				builder.Append(" ");
				builder.Append(pathName);
			}
			
			builder.Append(lineTerminator);
			
			return builder.ToString();
		}
	}
	
	/// <summary>
	/// The PASV command.
	/// </summary>
	public class PassiveCommand : FtpCommand
	{
		/// <summary>
		/// Construct a new PASV command.
		/// </summary>
		public PassiveCommand() : base("PASV")
		{
		}
		
		/// <summary>
		/// Construct a new PASV command from the specified command.
		/// </summary>
		/// <param name="command">The command to parse</param>
		public PassiveCommand(string command) : base("PASV")
		{
		}

		/// <summary>
		/// Return the string representation of the command.
		/// </summary>
		public override string ToString()
		{
			// PASV takes no arguments; the server answers with the address the client should
			// connect to for data.
			return base.ToString() + lineTerminator;
		}
	}
}
