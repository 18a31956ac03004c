namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// REST command.
	/// </summary>
	public class RestartCommand : FtpCommand
	{
		private long marker;

		/// <summary>
		/// Constructs a <see cref="RestartCommand"/> instance.
		/// </summary>
		public RestartCommand() : base(restartCommandType)
		{
		}

		/// <summary>
		/// Gets or sets the restart marker, the byte offset at which the next transfer starts.
		/// </summary>
		public long Marker
		{
			get
			{
				return marker;
			}
			set
			{
				marker = value;
			}
		}

		/// <summary>
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{
			return base.ToString() + " " + marker + lineTerminator;
		}
	}
}
