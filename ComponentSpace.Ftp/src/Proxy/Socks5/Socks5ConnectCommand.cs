namespace ComponentSpace.Ftp.Proxy.Socks5
{
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;

	/// <summary>
	/// The SOCKS5 connect command class.
	/// </summary>
	/// <remarks>
	/// The command is structured as:<br></br>
	/// <pre>
	/// +----+-----+-------+------+----------+----------+
	/// |VER | CMD |  RSV  | ATYP | DST.ADDR | DST.PORT |
	/// +----+-----+-------+------+----------+----------+
	/// | 1  |  1  | X'00' |  1   | Variable |    2     |
	/// +----+-----+-------+------+----------+----------+
	/// </pre>
	/// </remarks>
	internal class Socks5ConnectCommand
	{
		private const byte socks5VersionNumber = 5;

		private string destinationAddress;
		private int destinationPort;

		/// <summary>
		/// Constructs an instance of the <see cref="Socks5ConnectCommand"/> class.
		/// </summary>
		/// <param name="destinationAddress">An IP address, or a host name that the proxy resolves.</param>
		/// <param name="destinationPort">The destination port.</param>
		public Socks5ConnectCommand(string destinationAddress, int destinationPort)
		{
			this.destinationAddress = destinationAddress;
			this.destinationPort = destinationPort;
		}

		/// <summary>
		/// Returns the binary representation of the SOCKS5 connect command.
		/// </summary>
		/// <returns>The binary representation of the command.</returns>
		public byte[] ToByteArray()
		{
			MemoryStream memoryStream = new MemoryStream();

			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(socks5VersionNumber);
				binaryWriter.Write((byte)CommandCode.Connect);
				binaryWriter.Write((byte)0);	// Reserved.

				IPAddress ipAddress;

				if (IPAddress.TryParse(destinationAddress, out ipAddress))
				{
					binaryWriter.Write((byte)(ipAddress.AddressFamily == AddressFamily.InterNetworkV6 ? AddressType.IPv6 : AddressType.IPv4));
					binaryWriter.Write(ipAddress.GetAddressBytes());
				}
				else
				{
					byte[] nameBytes = Encoding.Default.GetBytes(destinationAddress);
					binaryWriter.Write((byte)AddressType.DomainName);
					binaryWriter.Write((byte)nameBytes.Length);
					binaryWriter.Write(nameBytes);
				}

				Bits.Write16(binaryWriter, destinationPort);
			}

			return memoryStream.ToArray();
		}
	}
}
