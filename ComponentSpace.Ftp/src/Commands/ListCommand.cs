using System.Text;

namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// Encapulates the LIST command.
	/// </summary>
	public class ListCommand : FtpCommand
	{
		string pathName;

		/// <summary>
		/// Constructs an instance of the list command.
		/// </summary>
		public ListCommand() : base("LIST")
		{
		}

		/// <summary>
		/// Constructs an instance of the list command using a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public ListCommand(string command) : base("LIST")
		{
			// The path is optional, so a bare LIST gives a null or empty pathName.
			pathName = ParseOptionalParameters(command);
		}

		/// <summary>
		/// The (optional) path name of the pathname to be listed.
		/// </summary>
		public string PathName
		{
			get {return pathName;}
			set {pathName = value;}
		}

		/// <summary>
		/// Gets the command as a string.
		/// </summary>
		/// <returns>The command string.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(base.ToString());

			// With no path the separating space is left out, sending just the command name and
			// terminator, which lists the current directory.
			if ((pathName != null) && (pathName.Length > 0))
			{
				builder.Append(" ");
				builder.Append(pathName);
			}

			builder.Append(lineTerminator);

			return builder.ToString();

		}
	}
}
