namespace ComponentSpace.Ftp.Proxy.Socks5
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using ComponentSpace.Ftp.Proxy.Socks5;

	/// <summary>
	/// The SOCKS5 command reply class.
	/// </summary>
	/// <remarks>
	/// The class handles the parsing of SOCKS5 command replies.
	/// Command replies can only be parsed.
	/// The command reply is structured as:<br></br>
	/// <pre>
	/// +----+-----+-------+------+----------+----------+
	/// |VER | REP |  RSV  | ATYP | BND.ADDR | BND.PORT |
	/// +----+-----+-------+------+----------+----------+
	/// | 1  |  1  | X'00' |  1   | Variable |    2     |
	/// +----+-----+-------+------+----------+----------+
	/// </pre>
	/// </remarks>
	/// <seealso cref="Socks5CommandReply"/>
	internal class Socks5CommandReply
	{
		/// <summary>
		/// Version and reply code; a reply of exactly this length is also accepted, such as the
		/// method selection reply.
		/// </summary>
		private const int minimumReplyLength = 2;
		private const int ipv6AddressLength = 16;

		private byte versionNumber;
		private ReplyCode replyCode;
		private AddressType addressType;
		private String serverBoundAddress;
		private int serverBoundPort;

		/// <summary>
		/// Constructs an instance of the <see cref="Socks5CommandReply"/> class.
		/// </summary>
		/// <param name="bytes">The array of bytes containing the command reply.</param>
		/// <param name="index">The index in the array of the first byte.</param>
		/// <param name="count">The number of bytes in the command reply.</param>
		public Socks5CommandReply(byte[] bytes, int index, int count)
		{
			// Shorter input is rejected before any read so the reader never runs past the given
			// range.
			if (count < minimumReplyLength)
			{
				throw new ProxyException("The command reply is too short.");
			}

			// The stream covers only index to index + count, so reads past count fail rather than
			// reading other bytes of the array.
			using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(bytes, index, count)))
			{
				versionNumber = binaryReader.ReadByte();
				replyCode = (ReplyCode)binaryReader.ReadByte();

				// Only replies longer than two bytes carry reserved, address type, address and
				// port fields.
				if (count > minimumReplyLength)
				{
					binaryReader.ReadByte();	// Reserved.
					addressType = (AddressType)binaryReader.ReadByte();

					switch (addressType)
					{
						case AddressType.IPv4:
							// Four bytes read by Bits.Read32 and passed to IPAddress as a long.
							long address = Bits.Read32(binaryReader);
							serverBoundAddress = new IPAddress(address).ToString();
							break;

						case AddressType.DomainName:
							// Domain names are length prefixed with one byte, so at most 255
							// bytes.
							byte domainNameLength = binaryReader.ReadByte();					
							// ReadBytes returns fewer bytes if the reply ends early instead of
							// throwing.
							byte[] nameBytes = binaryReader.ReadBytes(domainNameLength);
							serverBoundAddress = new String(Encoding.Default.GetChars(nameBytes));
							break;

						case AddressType.IPv6:
							// IPv6 addresses are always 16 bytes.
							byte[] addressBytes = binaryReader.ReadBytes(ipv6AddressLength);
							serverBoundAddress = new IPAddress(addressBytes).ToString();
							break;

						default:
							String str = "The address type is unknown.";
							Proxy.Trace(str);
							throw new ProxyException(str);
					}

					// The port follows the address for every address type.
					serverBoundPort = Bits.Read16(binaryReader);
				}
				else
				{
					// Short replies leave the address fields empty with address type 0.
					addressType = (AddressType)0;
					serverBoundAddress = null;
					serverBoundPort = 0;
				}
			}
		}

		/// <summary>
		/// Gets the version number of the command reply.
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
		/// Gets the reply code.
		/// </summary>
		/// <value>The reply code.</value>
		public ReplyCode ReplyCode
		{
			get
			{
				return replyCode;
			}
		}

		/// <summary>
		/// Gets the address type.
		/// </summary>
		/// <value>The address type.</value>
		public AddressType AddressType
		{
			get
			{
				return addressType;
			}
		}

		/// <summary>
		/// Gets the server-bound address.
		/// </summary>
		/// <value>The server-bound address.</value>
		public string ServerBoundAddress
		{
			get
			{
				return serverBoundAddress;
			}
		}

		/// <summary>
		/// Gets the server-bound port.
		/// </summary>
		/// <value>The server-bound port.</value>
		public int ServerBoundPort
		{
			get
			{
				return serverBoundPort;
			}
		}
	}
}
