using System;
using System.Net;
using System.IO;

namespace ComponentSpace.Ftp.Proxy.Socks4
{
	/// <summary>
	/// Encapsulates a SOCKS4 command.
	/// </summary>
	internal abstract class Socks4Command
	{
		const byte socks4VersionNumber = 4;
		const string inadmissableIpAddress = "0.0.0.1";

		byte versionNumber;
		CommandCode commandCode;
		string destinationAddress;
		int destinationPort;
		string userName;
		bool isSocks4A;

		/// <summary>
		/// Returns the four address bytes for the request; when SOCKS4A is on and resolution fails,
		/// failedToResolve tells the caller to append the host name after the user ID.
		/// </summary>
		byte[] DestinationAddressToByteArray(out bool failedToResolve)
		{
			failedToResolve = false;
			IPAddress ipAddress = null;

			try
			{
				ipAddress = Proxy.ResolveAddress(destinationAddress);
			}
			catch (Exception exception)
			{
				// Only SOCKS4A lets the proxy resolve the name, so plain SOCKS4 passes the
				// resolution failure on.
				if (isSocks4A)
				{
					// Use an inadmissable address to tell the server to resolve the address.
					ipAddress = IPAddress.Parse(inadmissableIpAddress);
					failedToResolve = true;
				}
				else
				{
					throw exception;
				}
			}

			// GetAddressBytes gives 4 bytes for IPv4; a resolved IPv6 address would give 16 and
			// shift every later field of the request.
			return ipAddress.GetAddressBytes();
		}

		/// <summary>
		/// Constructs a SOK4 command with the specified command code.
		/// </summary>
		/// <param name="commandCode">The command code.</param>
		internal Socks4Command(CommandCode commandCode)
		{
			this.versionNumber = socks4VersionNumber;
			this.commandCode = commandCode;
		}

		/// <summary>
		/// The SOCKS protocol version number.
		/// </summary>
		public byte VersionNumber
		{
			get {return versionNumber;}
		}

		/// <summary>
		/// The command code.
		/// </summary>
		public CommandCode CommandCode
		{
			get {return commandCode;}
		}

		/// <summary>
		/// The destination address.
		/// </summary>
		public string DestinationAddress
		{
			get {return destinationAddress;}
			set {destinationAddress = value;}
		}

		/// <summary>
		/// The destination port.
		/// </summary>
		public int DestinationPort
		{
			get {return destinationPort;}
			set {destinationPort = value;}
		}

		/// <summary>
		/// The user name.
		/// </summary>
		public string UserName
		{
			get {return userName;}
			set {userName = value;}
		}

		/// <summary>
		/// A flag indicating whether the SOCKS4A protocol is being used.
		/// </summary>
		public bool IsSocks4A
		{
			get {return isSocks4A;}
			set {isSocks4A = value;}
		}

		/// <summary>
		/// Converts this command to a byte array.
		/// </summary>
		/// <returns>The byte array.</returns>
		public byte[] ToByteArray()
		{
			try
			{
				// The stream is read with ToArray after the writer is disposed; ToArray still
				// works on a closed MemoryStream.
				MemoryStream stream = new MemoryStream();
				bool failedToResolve;

				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					// Field order is fixed by the protocol: version, command, port, address, user
					// ID and its terminator, then the optional host name.
					writer.Write(this.versionNumber);
					writer.Write((byte)this.commandCode);
					// The port is written through Bits.Write16 as a two-byte field; 21 would take
					// two bytes.
					Bits.Write16(writer, this.destinationPort);
					writer.Write(DestinationAddressToByteArray(out failedToResolve));

					// Write the user name.
					if (this.userName != null)
					{
						writer.Write(System.Text.Encoding.Default.GetBytes(this.userName));
					}

					// Terminate the user ID.
					writer.Write((byte)0);

					// Write the domain name.
					if (this.isSocks4A)
					{
						// The host name is sent only when local resolution failed, so a resolved
						// address never carries a trailing name.
						if (failedToResolve)
						{
							writer.Write(System.Text.Encoding.Default.GetBytes(this.destinationAddress));
							writer.Write((byte)0);
						}
					}
				}

				return stream.ToArray();
			}
			catch (Exception exception)
			{
				// Every failure is rethrown as a ProxyException that wraps the original exception.
				string message = "Failed to convert the SOCK4 command to a byte array.";

				if (Proxy.TraceEnabled)
				{
					Proxy.Trace(message);
					Proxy.Trace(exception.ToString());
				}

				throw new ProxyException(message, exception);
			}
		}
	}
}
