namespace ComponentSpace.Ftp.Proxy.Socks4
{
	using System;
	using System.Net;
	using System.IO;

	/// <summary>
	/// Class to encapsulate a SOCKS 4 command reply.
	/// </summary>
	internal class Socks4CommandReply
	{
		private const int minimumReplyLength = 2;
		private byte			versionNumber;
		private ReplyCode		replyCode;
		private string			destinationAddress;
		private Int32			destinationPort;

		/// <summary>
		/// Socks4 command reply constructor.
		/// </summary>
		/// <param name="bytes">Array containing command response.</param>
		/// <param name="index">Starting index of command response in <paramref name="bytes"/>.</param>
		/// <param name="count">Length of command response in array <paramref name="bytes"/>.</param>
		public Socks4CommandReply(byte [] bytes, int index, int count)
		{	// Make sure there are enough bytes for the minimum reply size.
			// A reply shorter than two bytes lacks even the version and reply code, so it is
			// rejected before anything is read.
			if (count < minimumReplyLength)
			{
				throw new ProxyException("The command reply is too short.");
			}

			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes, index, count)))
			{	// Read the command reply.
				this.versionNumber = reader.ReadByte();
				this.replyCode = (ReplyCode)reader.ReadByte();

				// If there's more, read the destination port and address.
				if (count > 2)
				{
					// Bytes past the first two are read as the destination port and then the IPv4
					// address, in that order.
					this.destinationPort = Bits.Read16(reader);

					IPAddress destinationAddress = new IPAddress(Bits.Read32(reader));
					this.destinationAddress = destinationAddress.ToString();
				}
				else
				{
					// A two-byte reply leaves the address null and the port zero, so callers must
					// check for null before using the address.
					this.destinationPort = 0;
					this.destinationAddress = null;
				}
			}
		}

		/// <summary>
		/// Version number of the reply.
		/// </summary>
		public byte VersionNumber {get {return this.versionNumber;}}


		/// <summary>
		/// Code of the reply.
		/// </summary>
		public ReplyCode ReplyCode {get {return this.replyCode;}}


		/// <summary>
		/// The destination address the BIND connection is connected to.
		/// </summary>
		public string DestinationAddress {get {return this.destinationAddress;}}


		/// <summary>
		/// The port on the destination address the BIND connection is connected to.
		/// </summary>
		public Int32 DestinationPort {get {return this.destinationPort;}}
	}
}
