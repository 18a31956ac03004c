namespace ComponentSpace.Ftp.Commands
{
	using System;
	using System.Text;	
	using ComponentSpace.Ftp;

	/// <summary>
	/// The allocate command.
	/// </summary>
	/// <remarks>
	/// The command syntax and parameters are described in detail in <b>RFC 959</b>.
	/// </remarks>
	public class AllocateCommand : FtpCommand
	{
		private long bytesToReserve;

		/// <summary>
		/// Constructs a <see cref="AllocateCommand"/> instance.
		/// </summary>
		public AllocateCommand() : base(allocateCommandType)
		{
		}

		/// <summary>
		/// Constructs a <see cref="AllocateCommand"/> instance from a command string.
		/// </summary>
		/// <param name="command">The command string.</param>
		public AllocateCommand(string command) : base(allocateCommandType)
		{
			// Parse the optional parameters.
			string parameters = ParseParameters(command);

			try
			{
				// The whole parameter must be a single integer, so extra text such as a record
				// size makes parsing fail.
				bytesToReserve = Int64.Parse(parameters);
			}
			catch (System.Exception exception)
			{
				// Parse errors of every kind, including overflow, are reported as one FtpException
				// with the original as the inner exception.
				String faultString = "The allocate command syntax is invalid - " + command;
				Ftp.Trace(faultString);
				throw new FtpException(faultString, exception);
			}
		}

		/// <summary>
		/// Gets or sets the bytes to be reserved.
		/// </summary>
		/// <value>The bytes to be reserved.</value>
		public long BytesToReserve
		{
			get
			{
				return bytesToReserve;
			}
			set
			{
				bytesToReserve = value;
			}
		}

		/// <summary>
		/// Returns a string representation of the command.
		/// </summary>
		/// <returns>String representation of the command.</returns>
		public override string ToString()
		{		
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(base.ToString());
			stringBuilder.Append(" ");
			// Written in the current culture's integer format.
			stringBuilder.Append(bytesToReserve.ToString());
			stringBuilder.Append(lineTerminator);

			return stringBuilder.ToString();
		}
	}
}
