namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// TYPE command.
	/// </summary>
	public class TypeCommand : FtpCommand
	{
		// State: 'A' (ASCII) is the RFC 959 default type.
		private char typeCode = 'A';

		/// <summary>
		/// Contruct an instance of the TypeCommand class.
		/// </summary>
		public TypeCommand() : base(typeCommandType)
		{
		}

		/// <summary>
		/// Get/set the type code.
		/// </summary>
		public char TypeCode
		{
			get
			{
				return typeCode;
			}
			set
			{
				typeCode = value;
			}
		}

		/// <summary>
		/// Convert the TypeCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the TypeCommand object.</returns>
		public override string ToString()
		{
			return base.ToString() + " " + typeCode + lineTerminator;
		}
	}
}
