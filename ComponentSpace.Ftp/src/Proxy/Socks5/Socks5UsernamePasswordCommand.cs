namespace ComponentSpace.Ftp.Proxy.Socks5
{
	using System;
	using System.IO;
	using System.Text;
	using ComponentSpace.Ftp.Proxy.Socks5;

	/// <summary>
	/// The SOCKS5 username/password command class.
	/// </summary>
	/// <remarks>
	/// The class handles the creation of the username/password command.
	/// Username/password authentication is only carried out if the method
	/// command contains the username/password method type.<br></br>
	/// The command is structured as:<br></br>
	/// <pre>
	/// +----+------+----------+------+----------+
	/// |VER | ULEN |  UNAME   | PLEN |  PASSWD  |
	/// +----+------+----------+------+----------+
	/// | 1  |  1   | 1 to 255 |  1   | 1 to 255 |
	/// +----+------+----------+------+----------+
	/// </pre>
	/// </remarks>
	/// <seealso cref="Socks5MethodCommand"/>
	/// <seealso cref="Socks5UsernamePasswordCommand"/>
	/// <seealso cref="Socks5CommandReply"/>
	internal class Socks5UsernamePasswordCommand
	{
		/// <summary>
		/// This is the version of the username/password sub-negotiation, not the SOCKS protocol
		/// version 5 used by the method command.
		/// </summary>
		private const byte authenticationVersionNumber = 1;

		private byte versionNumber;
		private string userName;
		private string password;

		/// <summary>
		/// Constructs an instance of the <see cref="Socks5UsernamePasswordCommand"/> class.
		/// </summary>
		/// <param name="userName">The username.</param>
		/// <param name="password">The password.</param>
		public Socks5UsernamePasswordCommand(string userName, string password)
		{
			// The version is fixed at construction and has no setter, so every serialized command
			// carries version 1.
			versionNumber = authenticationVersionNumber;
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Returns version number of the command.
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
		/// Returns the username.
		/// </summary>
		/// <value>The username.</value>
		public string UserName
		{
			get
			{
				return userName;
			}
		}

		/// <summary>
		/// Returns the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
				return password;
			}
		}

		/// <summary>
		/// Returns the binary representation of the SOCKS5 username/password command.
		/// </summary>
		/// <returns>The binary representation of the command.</returns>
		public byte[] ToByteArray()
		{
			// Assigned inside the try but read after it; the catch always throws, so the return is
			// only reached when the assignment succeeded.
			MemoryStream memoryStream;

			try
			{
				memoryStream = new MemoryStream();
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					binaryWriter.Write(versionNumber);

					// A null or empty username is written as a zero length byte with no name
					// bytes.
					if (userName != null && userName.Length > 0)
					{
						// Encoding.Default is the system ANSI code page, so the same name can
						// yield different bytes on differently configured machines.
						byte[] bytes = Encoding.Default.GetBytes(userName);
						// The length is cast to a byte, so an encoded value of 256 bytes or more
						// wraps around; 300 bytes would be written as length 44 while all 300
						// bytes still follow.
						binaryWriter.Write((byte)bytes.Length);
						binaryWriter.Write(bytes);
					}
					else
					{
						binaryWriter.Write((byte)0);
					}

					// The password follows the same rules as the username: null or empty gives a
					// single zero length byte.
					if (password != null && password.Length > 0)
					{
						byte[] bytes = Encoding.Default.GetBytes(password);
						binaryWriter.Write((byte)bytes.Length);
						binaryWriter.Write(bytes);
					}
					else
					{
						binaryWriter.Write((byte)0);
					}
				}
			}
			catch (Exception exception)
			{
				String str = "Failed to convert the SOCK5 username/password command to a byte array.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(str);
					Proxy.Trace(exception.ToString());
				}

				throw new ProxyException(str, exception);
			}

			// ToArray still works after the writer has closed the stream, which is why it is
			// called outside the using block.
			return memoryStream.ToArray();
		}
	}
}
