using System;
using System.Net;

namespace VelnoRio.Lib2.Update
{
	/// <summary>
	/// Implements the base class for Ftp Management.
	/// </summary>
	public class FtpManagerBase:IDisposable
	{
		#region Enum
		/// <summary>
		/// Define the Run Status of FtpManagerBase.
		/// </summary>
		public enum RunStatusEnum
		{
			/// <summary>
			/// Members take the implicit values 0 to 7, so an unassigned status field reads as
			/// Abort. Reordering the members changes any stored numeric values.
			/// </summary>
			Abort,
			Error,
			NoFileToSave,
			NoConnection ,
			NoFileToDownalod , 				
			Connected , 				
			Downloading ,
			DonwloadComplete
		}
		#endregion		
		
		#region Event
		/// <summary>
		/// Occurs when FtpManagerBase is connected.
		/// </summary>
		public event EventHandler FtpConnected;
		/// <summary>
		/// Occurs when FtpManagerBase is aborted.
		/// </summary>
		public event EventHandler FtpAbort;
		/// <summary>
		/// Occurs when FtpManagerBase completes the request.
		/// </summary>
		public event EventHandler FtpCompleted;
		/// <summary>
		/// Occurs during FtpManagerBase downloding data; i.e. when bytes are received.
		/// </summary>
		public event EventHandler<FtpDownloadingDataEventArgs> FtpDownloadingData;
		/// <summary>
		/// Occurs on error while FtpManagerBase is running.
		/// </summary>
		public event EventHandler<FtpErrorEventArgs> FtpError;
		#endregion
		
		#region Fields
		/// <summary>
		/// Reference to FtpConnection's parameters.
		/// </summary>
		protected FtpConnection ftpConnection;

		/// <summary>
		/// Reference to WebProxy's parameters.
		/// </summary>
		protected WebProxy wProxy;
		
		/// <summary>
		/// Dimension of the file to download.
		/// </summary>
		protected long dimension;			

		/// <summary>
		/// Flag to indicate whether or not the object has already been disposed.
		/// </summary>
		bool disposed=false;	
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initialize a new instance of FtpManagerBase.
		/// </summary>
		public FtpManagerBase(){}
		
		/// <summary>
		/// Initialize a new instance of FtpManagerBase and set FtpConnection's parameters.
		/// </summary>
		/// <param name="ftpConnection">Object <see cref="FtpConnection"/></param>
		public FtpManagerBase(FtpConnection ftpConnection)
		{
			// With this constructor wProxy stays null and dimension stays 0.
			this.ftpConnection = ftpConnection;
		}
		
		/// <summary>
		/// Initialize a new instance of FtpManagerBase and set FtpConnection's,WebProxy's
		/// prameters and download's dimension.
		/// </summary>
		/// <param name="ftpConnection">Object <see cref="FtpConnection"/></param>
		/// <param name="wp">WebProxy's parameters.</param>
		/// <param name="dimension">File's dimension.</param>
		public FtpManagerBase(FtpConnection ftpConnection, WebProxy wp, long dimension)
		{
			this.ftpConnection = ftpConnection;
			wProxy = wp;
			// The dimension is stored as given; zero or negative values are not rejected here.
			this.dimension = dimension;
		}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Start downloading file.
		/// </summary>
		public virtual void StartDownload() { }

		/// <summary>
		/// Abort downloading file.
		/// </summary>
		public virtual void AbortOperation(){}

		/// <summary>
		/// Disconnect.
		/// </summary>
		public virtual void Disconnect(){}		
		#endregion
		
		#region Protected Methods
		/// <summary>
		/// Raises the <see cref="FtpError"/> event.
		/// </summary>
		protected virtual void OnFtpError(object sender, FtpErrorEventArgs e)
		{
			// The delegate is copied to a local before the null check so that a handler removed on
			// another thread between the check and the call cannot cause a NullReferenceException.
			// The same pattern is used by the other raisers below. Subscribers always receive this
			// instance as sender, whatever is passed in.
			EventHandler<FtpErrorEventArgs> handler = FtpError;
			if(handler!= null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="FtpDownloadingData"/> event.
		/// </summary>
		protected virtual void OnFtpDownloadingData(object sender, FtpDownloadingDataEventArgs e)
		{
			EventHandler<FtpDownloadingDataEventArgs> handler = FtpDownloadingData;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="FtpCompleted"/> event.
		/// </summary>
		protected virtual void OnFtpCompleted(object sender, EventArgs e)
		{
			EventHandler handler = FtpCompleted;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="FtpAbort"/> event.
		/// </summary>
		protected virtual void OnFtpAbort(object sender, EventArgs e)
		{
			EventHandler handler = FtpAbort;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Raises the <see cref="FtpConnected"/> event.
		/// </summary>
		protected virtual void OnFtpConnected(object sender, EventArgs e)
		{
			EventHandler handler = FtpConnected;
			if(handler != null)
			{
				handler(this, e);
			}
		}		
		#endregion
		
		#region Dispose
		/// <summary>
		/// Release of all resources used from the FtpManagerBase.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) runs first, so if it throws, the finalizer is still registered and can
			// run. Once it succeeds, the finalizer is suppressed so cleanup does not run a second
			// time.
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Destructor.
		/// </summary>
		~FtpManagerBase()
		{
			// Runs only if Dispose() was never called. Passing false tells overrides that other
			// managed objects may already be finalized and must not be touched.
			Dispose(false);
		}
		
		/// <summary>
		/// Release of all resources used from the FtpManagerBase.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{			
		}			
		#endregion
	}
}
