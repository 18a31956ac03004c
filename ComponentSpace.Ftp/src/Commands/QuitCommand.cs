
namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// This class defines the FTP QUIT command.
	/// </summary>
	public class QuitCommand : FtpCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QuitCommand"/> class.
		/// </summary>
		public QuitCommand() : base("QUIT")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QuitCommand"/> class.
		/// </summary>
		/// <param name="command">The FTP command.</param>
		public QuitCommand(string command) : base("QUIT")
		{
		}

		/// <summary>
		/// Gets the FTP QUIT command.
		/// </summary>
		/// <returns>A string containing the QUIT command.</returns>
		public override string ToString()
		{
			// QUIT takes no argument, so the command line is just the verb followed by the line
			// terminator.
			return base.ToString() + lineTerminator;
		}
	}
}
