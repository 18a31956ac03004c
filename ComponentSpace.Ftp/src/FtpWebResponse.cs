namespace ComponentSpace.Ftp
{
	using ComponentSpace.Ftp.Commands;
	using System;
	using System.Net;
    using System.IO;

    /// <summary>
	/// Provides a response from an FTP server.
	/// </summary>
	public class FtpWebResponse : WebResponse
	{
		private FtpWebRequest	ftpWebRequest;

        /// <summary>
		/// Complete a download.
		/// </summary>
		private void CompleteDownload()
		{
			// The data connection is closed first so the server sends its final transfer reply. A
			// close failure is held until that reply is read, and a negative reply is thrown in
			// its place.
			Exception downloadException = null;

			try
			{
				ftpWebRequest.FtpClient.FtpDataConnection.Disconnect();
			}
			catch(Exception exception)
			{
				downloadException = exception;
			}

			// Receive the response.
			FtpCommandReply reply = ftpWebRequest.FtpClient.FtpCommandConnection.Receive();

			if (!reply.IsPositiveCompletionReply())
			{
				string error = "Failed to download - " + reply.ToString();
				Ftp.Trace(error);
				throw new FtpException(error, reply);
			}

			if (downloadException != null)
			{
				throw downloadException;
			}
		}

        /// <summary>
		/// FTP response constructor.
		/// </summary>
        internal FtpWebResponse(FtpWebRequest ftpWebRequest)
		{
			this.ftpWebRequest = ftpWebRequest;
		}

        /// <summary>
        /// Dispose the response.
        /// </summary>
		public void Dispose()
		{
			ftpWebRequest.FtpClient.Disconnect();
		}

        /// <summary>
        /// Close the response.
        /// </summary>
		public override void Close()
		{
			try
			{
				// Only RETR needs its completion reply read. The client is disconnected in every
				// case, and any failure surfaces as a WebException.
				if(ftpWebRequest.Method == "RETR")
				{
					CompleteDownload();
				}
			}
			catch (Exception exception)
			{
				throw new WebException(exception.Message, exception);
			}
			finally
			{
				ftpWebRequest.FtpClient.Disconnect();
			}
		}

        /// <summary>
		/// Gets the length of the data: -1, as the server does not tell it before the transfer.
		/// </summary>
		public override long ContentLength
		{
			get {return -1;}
		}

        /// <summary>
		/// Gets a response stream.
		/// </summary>
        public override Stream GetResponseStream()
		{
			// The stream belongs to the data connection and stays usable only until Close
			// disconnects the client.
			return ftpWebRequest.FtpClient.FtpDataConnection.Stream;
		}
	}
}
