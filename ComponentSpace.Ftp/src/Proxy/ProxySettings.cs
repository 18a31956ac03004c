namespace ComponentSpace.Ftp.Proxy
{
	/// <summary>
	/// Represents the proxy settings.
	/// </summary>
	public class ProxySettings
	{
		/// <summary>
		/// Plain holder with no validation; address, port and credentials are stored exactly as
		/// set.
		/// </summary>
		private ProxyType proxyType;
		private string proxyAddress;
		private int proxyPort;
		/// <summary>
		/// Used for proxies that authenticate; null or empty values are accepted here.
		/// </summary>
		private string userName;
		private string password;

		/// <summary>
		/// Gets or sets the proxy type.
		/// </summary>
		/// <value>The proxy type.</value>
		public ProxyType ProxyType
		{
			get
			{
				return proxyType;
			}
			set
			{
				proxyType = value;
			}
		}

		/// <summary>
		/// Gets or sets the proxy address.
		/// </summary>
		/// <value>The proxy address.</value>
		public string ProxyAddress
		{
			get
			{
				return proxyAddress;
			}
			set
			{
				proxyAddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the proxy port.
		/// </summary>
		/// <value>The proxy port.</value>
		public int ProxyPort
		{
			get
			{
				return proxyPort;
			}
			set
			{
				proxyPort = value;
			}
		}

		/// <summary>
		/// Gets or sets the username.
		/// </summary>
		/// <value>The username.</value>
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}
	}
}
