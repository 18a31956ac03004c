namespace ComponentSpace.Ftp.Proxy
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;

	/// <summary>
	/// The proxy class.
	/// </summary>
	/// <remarks>
	/// Provides tracing and address resolution for the SOCKS proxy classes.
	/// </remarks>
	/// <seealso cref="Socks4Proxy"/>
	/// <seealso cref="Socks5Proxy"/>
	internal class Proxy
	{
		/// <summary>
		/// Gets whether diagnostic tracing is enabled.
		/// </summary>
		/// <value><b>true</b> if diagnostic tracing is enabled; otherwise <b>false</b>.</value>
		public static bool TraceEnabled
		{
			get
			{
				// Follows the FTP tracing setting, so proxy tracing is switched with it.
				return Ftp.TraceEnabled;
			}
		}

		/// <summary>
		/// Trace the specified text.
		/// </summary>
		/// <remarks>
		/// Before calling this method, check whether tracing is enabled
		/// using the <see cref="TraceEnabled"/> property. This will avoid
		/// unnecessarily converting objects to strings and constructing
		/// strings when tracing is disabled.
		/// </remarks>
		/// <param name="text">The text to be traced.</param>
		public static void Trace(String text)
		{
			Ftp.Trace(text);
		}

		/// <summary>
		/// Trace the specified byte array.
		/// </summary>
		/// <remarks>
		/// Before calling this method, check whether tracing is enabled
		/// using the <see cref="TraceEnabled"/> property. This will avoid
		/// unnecessarily converting objects to strings and constructing
		/// strings when tracing is disabled.
		/// </remarks>
		/// <param name="text">The text to be traced.</param>
		/// <param name="bytes">The bytes to be traced.</param>
		public static void TraceBytes(String text, byte[] bytes)
		{
			// Traces the whole array.
			TraceBytes(text, bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Trace the specified text.
		/// </summary>
		/// <remarks>
		/// Before calling this method, check whether tracing is enabled
		/// using the <see cref="TraceEnabled"/> property. This will avoid
		/// unnecessarily converting objects to strings and constructing
		/// strings when tracing is disabled.
		/// </remarks>
		/// <param name="text">The text to be traced.</param>
		/// <param name="bytes">The bytes to be traced.</param>
		/// <param name="index">The index in the array from which to trace the bytes.</param>
		/// <param name="count">The number of bytes to trace.</param>
		public static void TraceBytes(String text, byte[] bytes, int index, int count)
		{
			// This method is smart about tracing since it could be called many times.
			if (!TraceEnabled)
			{
				return;
			}

			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(text);

			for (int i = 0; i < count; i++)
			{
				string separator = " ";

				// Starts a new line every 16 bytes, including before the first byte, so the text
				// stands on its own line.
				if ((i % 16) == 0)
				{
					separator = Environment.NewLine;
				}

				// Each byte is written as two lower-case hex digits.
				stringBuilder.AppendFormat("{0}{1:x2}", separator, bytes[index + i]);
			}

			stringBuilder.Append(Environment.NewLine);
			Trace(stringBuilder.ToString());
		}

		/// <summary>
		/// Resolves the address to its IP address equivalent.
		/// </summary>
		/// <param name="serverAddress">The address which may be a fully qualified domain name or a dotted IP address.</param>
		/// <returns>The IP address.</returns>
		public static IPAddress ResolveAddress(String serverAddress)
		{
			IPAddress ipAddress = null;

			try
			{
				// A dotted address is used as is without a DNS lookup.
				ipAddress = IPAddress.Parse(serverAddress);
			}
			catch (FormatException)
			{
				// Anything that is not an IP address literal is looked up by DNS. The first IPv4
				// address is used, or the first address if none is IPv4; an empty list throws here.
				IPHostEntry hostEntry = Dns.GetHostEntry(serverAddress);
				ipAddress = hostEntry.AddressList[0];
				foreach (IPAddress address in hostEntry.AddressList)
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
					{
						ipAddress = address;
						break;
					}
				}
			}

			return ipAddress;
		}

		/// <summary>
		/// Resolves the address and port to their IP address equivalents.
		/// </summary>
		/// <param name="address">The address which may be a fully qualified domain name or a dotted IP address.</param>
		/// <param name="port">The port.</param>
		/// <returns>The IP address.</returns>
		public static IPEndPoint ResolveAddress(string address, int port)
		{
			return new IPEndPoint(ResolveAddress(address), port);
		}
	}
}
