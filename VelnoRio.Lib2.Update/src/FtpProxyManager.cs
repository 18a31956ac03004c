using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using FtpWebRequest = ComponentSpace.Ftp.FtpWebRequest;
using FtpWebResponse = ComponentSpace.Ftp.FtpWebResponse;

namespace VelnoRio.Lib2.Update
{
	/// <summary>
	/// Implements the functionality to download a file via FTP Proxy
	/// </summary>
	public class FtpProxyManager:FtpManagerBase
	{
		#region Fields
		FtpWebRequest request;		
		long percentageTransferred;
		Thread thrDownload;
		FileStream fileStream;
		Stream requestStream;
		FtpWebResponse response;
		
		/// <summary>
		/// Flag to indicate whether or not the object has already been disposed.
		/// </summary>
		bool disposed=false;	
		#endregion
		#region Constructors
		/// <summary>
		/// Initialize a new instance of FtpProxyManager and set FtpConnection's and WebProxy's
		/// parameters.
		/// </summary>
		/// <param name="ftpConnection">Object <see cref="FtpConnection"/></param>
		/// <param name="wp">WebProxy's parameters.</param>
		/// <param name="dimension">File's dimension.</param>
		public FtpProxyManager(FtpConnection ftpConnection, WebProxy wp, long dimension)					
			:base(ftpConnection, wp, dimension)
		{
			WebRequest.RegisterPrefix("ftp://", new ComponentSpace.Ftp.FtpWebRequestCreator());
			request=(FtpWebRequest)WebRequest.Create(GetUri());
     		request.Method = @"RETR";
		}
		#endregion						
		#region Public Methods
		/// <summary>
		/// Main flow to download a file.
		/// </summary>
		public override void StartDownload()
		{			
			thrDownload=new Thread(new ThreadStart(OpenConnection));
			thrDownload.Start();			
		}
		
		/// <summary>
		/// Abort File transfer.
		/// </summary>
		public override void AbortOperation()
		{
			try
			{
				response.Close();
				requestStream.Close();
				fileStream.Close();
			} 
			catch 
			{
			}

			thrDownload.Abort();
			RaiseEvent(RunStatusEnum.Abort);
		}
		#region Disconnect
		/// <summary>
		/// Disconnect.
		/// </summary>
		public override void Disconnect()
		{
		}		
		#endregion
		#endregion
		#region Private Methods
		/// <summary>
		/// Format URI.
		/// </summary>
		/// <returns> URI </returns>
		private string GetUri()
		{
			System.Text.StringBuilder uri = new System.Text.StringBuilder("ftp://");
			uri.Append(ftpConnection.Server);
			uri.Append(@"/");
			uri.Append(ftpConnection.FilePath);
			uri.Append(@"/");
			uri.Append(ftpConnection.FileName);		
			return uri.ToString();								
		}
		
		/// <summary>
		/// Manage Events.
		/// </summary>
		/// <param name="status">ENum <see cref="RunStatusEnum"/></param>
		private void RaiseEvent(RunStatusEnum status)
		{
			switch(status)
			{
				case RunStatusEnum.NoFileToSave:
					OnFtpError(this, new FtpErrorEventArgs(null, "No file to save"));
					break;
				case RunStatusEnum.NoConnection:
					OnFtpError(this, new FtpErrorEventArgs(null,"No Connection"));
					break;
				case RunStatusEnum.NoFileToDownalod:
					OnFtpError(this, new FtpErrorEventArgs(null, "No file to download"));
					break;
				case RunStatusEnum.Connected :
					OnFtpConnected(this, new EventArgs());
					break;
				case RunStatusEnum.Abort:
					OnFtpAbort(this, new EventArgs());
					break;
				case RunStatusEnum.DonwloadComplete:
					OnFtpCompleted(this, new EventArgs());
					break;
			}
			
		}
		
		/// <summary>
		/// Open a connection and manage the transfert of the file.
		/// </summary>
		private void OpenConnection()
		{
			if (ftpConnection.FileToSave == string.Empty)
			{
				RaiseEvent(RunStatusEnum.Abort);
				return;
			}
			
			try
			{
				fileStream=File.Create(ftpConnection.FileToSave);				
				request.Credentials = new NetworkCredential(ftpConnection.UserName, ftpConnection.UserPsw);
				request.Proxy=wProxy;
				response=(FtpWebResponse) request.GetResponse();
				RaiseEvent(RunStatusEnum.Connected);

				requestStream=response.GetResponseStream();

				long FileSize = response.ContentLength;
						
				//lenght non disponibile nel fzip
				if (FileSize <= 0)
				{
					FileSize = dimension;
				}
								
				int readCount = 0;
				byte[] buffer = new Byte[2048];


				while((readCount = requestStream.Read(buffer,0,buffer.Length)) > 0)
				{
					fileStream.Write(buffer,0,readCount);
					percentageTransferred = fileStream.Length*100/FileSize;
					OnFtpDownloadingData(this, new FtpDownloadingDataEventArgs(ftpConnection.FileName,fileStream.Length , FileSize ,percentageTransferred));
				}

				RaiseEvent(RunStatusEnum.DonwloadComplete);
				
			}
			catch(Exception ex)
			{
				OnFtpError(this, new FtpErrorEventArgs(ex,"Failed to download file: " + ex.Message));
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}

				if (requestStream != null)
				{
					requestStream.Close();
				}

				if (response != null)
				{
					response.Close();
				}
			}			
		}
		#endregion		
		#region Dispose
		/// <summary>
		/// Release of all resources used from the FtpProxyManager.
		/// </summary>
		public new void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Destructor.
		/// </summary>
		~FtpProxyManager()
		{
			Dispose(false);
		}
		
		/// <summary>
		/// Release of all resources used from the FtpProxyManager.
		/// </summary>
		/// <param name="disposing"></param>
		protected new void Dispose(bool disposing)
		{			
			if (disposed)
				return;
		
			disposed = true;
		}			
		#endregion
	}
}
