using System.IO;


namespace ComponentSpace.Ftp.Proxy.Socks5
{
    /// <summary>
    /// Class encapsulating a SOCKS V5 username/password reply.
    /// </summary>
	internal class Socks5UsernamePasswordReply
    {
		// Fixed reply length.
		private const int fixedLength = 2;
		
		// Reply state.
		private byte versionNumber;
		private AuthenticationStatus authenticationStatus;
		
		/// <summary>
		/// Construct the SOCKS V5 username/password reply from the existing SOCKS V5 reply bytes.
		/// </summary>
		/// <param name="bytes">The reply bytes.</param>
		/// <param name="index">The index of the first byte.</param>
		/// <param name="count">The number of bytes received.</param>
		public Socks5UsernamePasswordReply(byte[] bytes, int index, int count)
		{
			// Check for the minimum number of expected bytes.
			if (count < fixedLength)
			{
				// Exactly two bytes are read: the version number and the status. Any extra bytes
				// are ignored.
				string message = "The username/password reply is too short.";
				
				Proxy.Trace(message);
				throw new ProxyException(message);
			}

			using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(bytes, index, count)))
			{
				// Read the version number.
				versionNumber = binaryReader.ReadByte();

				// Read the authentication status.
				authenticationStatus = (AuthenticationStatus) binaryReader.ReadByte();
			}
	    }

		/// <summary>
		/// Get the version number.
		/// </summary>
		public byte VersionNumber
		{
			get
			{
				return versionNumber;
			}
		}

		/// <summary>
		/// Get the authentication status.
		/// </summary>
		public AuthenticationStatus AuthenticationStatus
		{
			get
			{
				return authenticationStatus;
			}
		}
    }
}
