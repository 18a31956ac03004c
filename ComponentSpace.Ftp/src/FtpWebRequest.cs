namespace ComponentSpace.Ftp
{
	using ComponentSpace.Ftp.Commands;
	using ComponentSpace.Ftp.Proxy;
	using System;
	using System.Net;

	/// <summary>
	/// Makes a request to an FTP server with an <see cref="FtpClient"/>.
	/// </summary>
	/// <remarks>
	/// The method (RETR by default) is sent with the URI's path on a binary data connection; the
	/// data is read from the response stream, and closing the response reads the final reply.
	/// </remarks>
	public class FtpWebRequest : WebRequest
	{
		private Uri requestUri;
		private string method = "RETR";
		private ICredentials credentials;
		private IWebProxy proxy;
		private FtpClient ftpClient = new FtpClient();

		/// <summary>
		/// FTP request constructor.
		/// </summary>
		internal FtpWebRequest(Uri requestUri)
		{
			this.requestUri = requestUri;
		}

		/// <summary>
		/// Gets the request URI.
		/// </summary>
		public override Uri RequestUri
		{
			get {return requestUri;}
		}

		/// <summary>
		/// Gets or sets the FTP command.
		/// </summary>
		public override string Method
		{
			get {return method;}
			set {method = value;}
		}

		/// <summary>
		/// Gets or sets the credentials to log in with; without them no login is sent.
		/// </summary>
		public override ICredentials Credentials
		{
			get {return credentials;}
			set {credentials = value;}
		}

		/// <summary>
		/// Gets or sets the HTTP proxy: with a <see cref="WebProxy"/> that has an address, both
		/// connections go through it with HTTP CONNECT; otherwise they go straight to the server.
		/// </summary>
		public override IWebProxy Proxy
		{
			get {return proxy;}
			set {proxy = value;}
		}

		/// <summary>
		/// The client that carries the request.
		/// </summary>
		internal FtpClient FtpClient
		{
			get {return ftpClient;}
		}

		/// <summary>
		/// Logs in, opens the data connection and sends the command.
		/// </summary>
		public override WebResponse GetResponse()
		{
			try
			{
				NetworkCredential credential = (credentials != null) ? credentials.GetCredential(requestUri, "Basic") : null;

				WebProxy webProxy = proxy as WebProxy;
				if (webProxy != null && webProxy.Address != null)
				{
					ProxySettings proxySettings = new ProxySettings();
					proxySettings.ProxyType = ProxyType.Http;
					proxySettings.ProxyAddress = webProxy.Address.Host;
					proxySettings.ProxyPort = webProxy.Address.Port;
					NetworkCredential proxyCredential = (webProxy.Credentials != null) ? webProxy.Credentials.GetCredential(webProxy.Address, "Basic") : null;
					if (proxyCredential != null)
					{
						proxySettings.UserName = proxyCredential.UserName;
						proxySettings.Password = proxyCredential.Password;
					}
					ftpClient.ProxySettings = proxySettings;
				}

				ftpClient.Connect(requestUri.Host, requestUri.Port, (credential != null) ? credential.UserName : null, (credential != null) ? credential.Password : null);

				TypeCommand typeCommand = new TypeCommand();
				typeCommand.TypeCode = 'I';
				ftpClient.FtpCommandConnection.Send(typeCommand);

				FtpCommandReply reply = ftpClient.FtpCommandConnection.Receive();

				if (reply.IsPositiveCompletionReply())
				{
					ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);
					ftpClient.FtpCommandConnection.Send(method + " " + Uri.UnescapeDataString(requestUri.AbsolutePath) + FtpCommand.lineTerminator, null);
					reply = ftpClient.FtpCommandConnection.Receive();
				}

				if (!reply.IsPositivePreliminaryReply())
				{
					throw new FtpException("Request failed - " + reply.ToString(), reply);
				}

				ftpClient.FtpDataConnection.Accept();

				return new FtpWebResponse(this);
			}
			catch (Exception exception)
			{
				ftpClient.Disconnect();
				throw new WebException(exception.Message, exception);
			}
		}
	}

	/// <summary>
	/// Creates the <see cref="FtpWebRequest"/> for an ftp URI; register it with WebRequest.RegisterPrefix.
	/// </summary>
	public class FtpWebRequestCreator : IWebRequestCreate
	{
		/// <summary>
		/// Creates the request for the URI.
		/// </summary>
		public WebRequest Create(Uri uri)
		{
			return new FtpWebRequest(uri);
		}
	}
}
