namespace ComponentSpace.Ftp.Proxy.Socks5
{
	using System;
	using System.Collections;
	using System.IO;
	using ComponentSpace.Ftp.Proxy.Socks5;

	/// <summary>
	/// The SOCKS5 method command class.
	/// </summary>
	/// <remarks>
	/// The class handles the creation of the method command.
	/// The command is structured as:<br></br>
	/// <pre>
	/// +----+----------+----------+
	/// |VER | NMETHODS | METHODS  |
	/// +----+----------+----------+
	/// | 1  |    1     | 1 to 255 |
	/// +----+----------+----------+
	/// </pre>
	/// </remarks>
	/// <seealso cref="Socks5MethodCommand"/>
	/// <seealso cref="Socks5UsernamePasswordCommand"/>
	internal class Socks5MethodCommand
	{
		/// <summary>
		/// SOCKS protocol version written as the first byte of the method command.
		/// </summary>
		private const byte socks5VersionNumber = 5;

		private byte versionNumber;
		/// <summary>
		/// Holds MethodType values in the order they were added; that order is sent on the wire as
		/// the client's preference.
		/// </summary>
		private ArrayList methodTypes = new ArrayList();

		/// <summary>
		/// Constructs an instance of the <see cref="Socks5MethodCommand"/> class.
		/// </summary>
		public Socks5MethodCommand()
		{
			versionNumber = socks5VersionNumber;
		}

		/// <summary>
		/// Returns the version number of the command.
		/// </summary>
		/// <value>The version number.</value>
		public byte VersionNumber
		{
			get
			{
				return versionNumber;
			}
		}

		/// <summary>
		/// Returns the methods types supported by the cient.
		/// </summary>
		/// <value>The list of method types.</value>
		public IList MethodTypes
		{
			get
			{
				// The live list is returned, so callers adding to it change the command without
				// going through AddMethod.
				return methodTypes;
			}
		}

		/// <summary>
		/// Adds a method which is supported by the client.
		/// </summary>
		/// <remarks>
		/// The methods should be specified in order of preference.
		/// </remarks>
		/// <param name="methodType">The supported method type.</param>
		public void AddMethod(MethodType methodType)
		{
			methodTypes.Add(methodType);
		}

		/// <summary>
		/// Returns the binary representation of the SOCKS5 method command.
		/// </summary>
		/// <returns>The binary representation of the command.</returns>
		public byte[] ToByteArray()
		{
			MemoryStream memoryStream;
			String str;
			byte[] binaryCommand;

			try
			{
				// Convert the command type to a byte array.
				memoryStream = new MemoryStream();
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					binaryWriter.Write(versionNumber);
					// The count is cast to a byte; 256 methods would be sent as a count of 0
					// followed by 256 method bytes.
					binaryWriter.Write((byte)methodTypes.Count);

					// Each element is unboxed as MethodType, so anything else added through
					// MethodTypes throws here and is rethrown as a ProxyException.
					foreach (MethodType methodType in methodTypes)
					{
						binaryWriter.Write((byte)methodType);
					}
				}

				// The array is taken after the using block, when the writer has flushed and closed
				// the stream.
				binaryCommand = memoryStream.ToArray();
			}
			catch (Exception exception)
			{
				str = "Failed to convert the SOCK5 method command to a byte array.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(str);
					Proxy.Trace(exception.ToString());
				}

				throw new ProxyException(str, exception);
			}

			return binaryCommand;
		}
	}
}
