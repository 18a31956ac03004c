/*
 * Builds a new proxy client for a proxy type, address and port, given either as a ProxySettings
 * object or as separate values; types it does not know are traced and raise ProxyException.
 */
namespace ComponentSpace.Ftp.Proxy
{
	using ComponentSpace.Ftp.Proxy.Http;
	using ComponentSpace.Ftp.Proxy.Socks4;
	using ComponentSpace.Ftp.Proxy.Socks5;

	internal class ProxyClientFactory
	{
		/// <summary>
		/// Private, so the class is used only through its static methods.
		/// </summary>
		private ProxyClientFactory()
		{
		}

		public static IProxyClient CreateProxyClient(ProxySettings proxySettings)
		{
			return CreateProxyClient(proxySettings.ProxyType, proxySettings.ProxyAddress, proxySettings.ProxyPort);
		}

		public static IProxyClient CreateProxyClient(ProxyType proxyType, string proxyAddress, int proxyPort)
		{
			switch (proxyType)
			{
				case ProxyType.Http:
					return new HttpProxyClient(proxyAddress, proxyPort);

				case ProxyType.Socks4:
					return new Socks4Client(proxyAddress, proxyPort, false);

				case ProxyType.Socks4A:
					// Socks4A uses the same client class as Socks4 and differs only in the true
					// flag.
					return new Socks4Client(proxyAddress, proxyPort, true);

				case ProxyType.Socks5:
					return new Socks5Client(proxyAddress, proxyPort);

				// ProxyType.None reaches this branch too, since it has no case of its own.
				default:
					string error = "The proxy type is unknown.";
					Proxy.Trace(error);
					throw new ProxyException(error);
			}
		}
	}
}
