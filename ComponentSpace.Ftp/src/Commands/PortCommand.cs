using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ComponentSpace.Ftp.Commands
{
	/// <summary>
	/// PORT command.
	/// </summary>
	public class PortCommand : FtpCommand
	{
		private IPEndPoint hostPort;

		/// <summary>
		/// Contruct an instance of the PortCommand class.
		/// </summary>
		public PortCommand() : base("PORT")
		{
		}

		/// <summary>
		/// Construct an instance of the PortCommand class.
		/// </summary>
		/// <param name="command">The command as received from the FTP server.</param>
		public PortCommand(string command) : base("PORT")
		{
			// Extract argument.
			hostPort = FtpCommand.ParseHostPort(FtpCommand.ParseParameters(command));
		}
	
		/// <summary>
		/// Get/set the host/port.
		/// </summary>
		public IPEndPoint HostPort
		{
			get
			{
				return hostPort;
			}
			set
			{
				hostPort = value;
			}
		}

		/// <summary>
		/// Convert the PortCommand object to its equivalent string representation.
		/// </summary>
		/// <returns>A string representing the PortCommand object.</returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			stringBuilder.Append(base.ToString());
			stringBuilder.Append(" ");
			
			// A dotted IPv4 address is assumed. An IPv6 address would have no dots and would
			// produce an invalid argument.
			string hostAddress = hostPort.Address.ToString();

			Regex regex = new Regex(@"\.");
			
			stringBuilder.Append(regex.Replace(hostAddress, ","));
			
			stringBuilder.Append(",");
			stringBuilder.AppendFormat("{0},{1}", (hostPort.Port >> 8) & 0xff, hostPort.Port & 0xff);
			
			stringBuilder.Append(lineTerminator);
			
			return stringBuilder.ToString();
		}
	}
}
