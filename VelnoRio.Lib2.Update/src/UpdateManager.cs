using System;
using System.Web.Services;
using System.Net;
using System.Net.Sockets;
using Vallerio.AppSettings;
using VelnoRio.Lib2.ProductInfo;
using VelnoRio.Lib2.ProductBase;
using VelnoRio.Lib2.Update.ZENMETIX.WSSupport;

namespace VelnoRio.Lib2.Update
{
	using ProductInfo = VelnoRio.Lib2.ProductInfo.ProductInfo;

	/// <summary>
	/// Requests the available versions of a product from the update web service.
	/// </summary>
	public class UpdateManager:IDisposable
	{
		private ProductInfo pi;
		private UpdateManagerWS wum;		
		private string localCode;
		private bool disposed = false;
		private WebProxy wProxy=null;

		#region Events
		// Get Version's events
		/// <summary>
		/// Occurs when UpdateManager completes the request.
		/// </summary>
		public event EventHandler GetVersionCompleted;
		/// <summary>
		/// Occurs when UpdateManager is aborted.
		/// </summary>
		public event EventHandler GetVersionAborted;
		/// <summary>
		/// Occurs on error while UpdateManager is running.
		/// </summary>
		public event EventHandler GetVersionOnError;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <b>UpdateManager</b> and set <b>ProductInfo</b>.		
		/// </summary>
		/// <param name="pi"><see cref="ProductInfo"/></param>
		/// <param name="localCode"></param>
		public UpdateManager(ProductInfo pi, string localCode)
			: this(pi, localCode, null)
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the <b>UpdateManager</b> and set <b>ProductInfo and WebProxy.</b>
		/// </summary>
		/// <param name="pi"><see cref="ProductInfo"/></param>
		/// <param name="localCode"></param>
		/// <param name="wp"><see cref="WebProxy"/></param>
		public UpdateManager(ProductInfo pi, string localCode, WebProxy wp)
		{
			this.pi=pi;
			this.localCode=localCode;
			wProxy=wp;
		} 
		#endregion

		#region Public Operations

		/// <summary>
		/// Start an asynchronous request for Software List.
		/// </summary>
		public void StartAsyncRequestForSoftwareList()
		{
		}
		/// <summary>
		/// Start an asynchronous request for Version.
		/// </summary>
		public void StartAsyncRequest()
		{			
			wum=new UpdateManagerWS();
			wum.GetVersionsCompleted += new ZENMETIX.WSSupport.GetVersionsCompletedEventHandler(wum_GetVersionsCompleted);
			if(wProxy!=null)
				wum.Proxy=wProxy;
			wum.GetVersionsAsync(localCode, pi.ProductKey, pi.AutoCheck, pi.Version);
		}

		private void wum_GetVersionsCompleted(object sender, ZENMETIX.WSSupport.GetVersionsCompletedEventArgs e)
		{
			GetUpgrade(e);			
		}

		private void GetUpgrade(GetVersionsCompletedEventArgs e)
		{		
			try
			{
				if (e.Error != null)
					throw e.Error;
				ZENMETIX.WSSupport.VersionProperties[] wps = e.Result;
				SetValues(wps);
			}				
			catch(WebException ex)
			{
				if (ex.Status == WebExceptionStatus.RequestCanceled )
				{
					if (GetVersionAborted != null)
					{
						GetVersionAborted(this, new EventArgs());						
					}					
				}
					
				else
				{
					if (GetVersionOnError != null)
					{					
						GetVersionOnError(this, new GetVersionOnErrorEventArgs(ex));
					}
				}					
				return;
			}	
			catch(Exception ex)
			{	
				if (GetVersionOnError != null)
				{					
					GetVersionOnError(this, new GetVersionOnErrorEventArgs(ex));
				}

				return;
			}
		
		}

		/// <summary>
		/// Abort Upgrade's request.
		/// </summary>
		public void AbortGetUpgrade()
		{
			wum.Abort();
		}
		#region SetValues
		private void SetValues(ZENMETIX.WSSupport.VersionProperties[] wps)
		{
			VelnoRio.Lib2.ProductBase.VersionProperties[] v2 = new VelnoRio.Lib2.ProductBase.VersionProperties[2];

			v2[0] = new VelnoRio.Lib2.ProductBase.VersionProperties
				(
				new Version(wps[0].TextVersion),
				wps[0].ReleaseDate,
				new Version(wps[0].TextUpgradeFromVersion),
				wps[0].UpgradeLevel
				);

			foreach (ZENMETIX.WSSupport.VersionUrl wu in wps[0].UrlsToArray)
			{
				v2[0].Urls.Add
					(
					new VelnoRio.Lib2.ProductBase.VersionUrl
					(wu.Url, wu.Description, wu.InfoLink, wu.LocalCode, wu.Dimension)
					);
			}

			v2[1] = new VelnoRio.Lib2.ProductBase.VersionProperties
				(
				new Version(wps[1].TextVersion),
				wps[1].ReleaseDate,
				new Version(wps[1].TextUpgradeFromVersion),
				wps[1].UpgradeLevel
				);

			foreach (ZENMETIX.WSSupport.VersionUrl wu in wps[1].UrlsToArray)
			{
				v2[1].Urls.Add
					(
					new VelnoRio.Lib2.ProductBase.VersionUrl
					(wu.Url, wu.Description, wu.InfoLink, wu.LocalCode, wu.Dimension)
					);
			}
			
			if (GetVersionCompleted!=null)
			{
				GetVersionCompleted(this, new GetVersionCompletedEventArgs(v2));
            }
		}
		#endregion

		#endregion

		#region Dispose
		/// <summary>
		/// Release of all resources used from the UpdateManager component.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~UpdateManager()
		{
			Dispose(false);
		}

		/// <summary>
		/// Release of all resources used from the UpdateManager.
		/// </summary>
		/// <param name="disposing"></param>
		protected void Dispose(bool disposing)
		{
			if (disposed)
				return;
			if (disposing && wum!=null)
				wum.Dispose();

			disposed = true;
		}

		#endregion				

	}
}
