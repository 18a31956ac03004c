/*
 * Checks a product's installed version against a downloaded version list and opens the dialogs for
 * downloading and installing updates. UpdateSingleProduct hands its ProductInfo to an
 * UpdateManager, starts the asynchronous request, and turns each of the manager's three outcome
 * events into a single UpdateCompleted event with a RunExit value. UpdateControllerUI runs the
 * update dialog, stores the chosen install file, and launches that file when the parent form
 * closes. It also keeps the check interval through a TimerManager, which is read before each check
 * and written back after it.
 */
using System.Windows.Forms;
using System.Globalization;
using VelnoRio.Lib2.ProductInfo;
using VelnoRio.Lib2.Update;

using VelnoRio.Lib2.ProductBase;
using System;

namespace VelnoRio.Lib2.WinForm.Updater
{
	/// <summary>
	/// Callers must subscribe to UpdateCompleted before calling StartRequest, because each handler
	/// raises the event only when it has subscribers, so a result that arrives earlier is lost.
	/// </summary>
	public class UpdateSingleProduct
	{   
		public enum RunExit
		{
			Updated = 0,			
			ToUpdate = 1,
			ToUpdateForPayment = 2,
			Error = 3,
			Aborted=4
		}
		
		public event EventHandler<UpdateSingleProductEventArgs> UpdateCompleted;
		private ProductInfo.ProductInfo pi;
		private UpdateManager um;
		
		public UpdateSingleProduct(ProductInfo.ProductInfo pi)
		{   		
			this.pi = pi;
			// The manager gets the two-letter code of the current UI culture, such as "it" or
			// "en".
			um = new UpdateManager(pi, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			// Every outcome of the manager (aborted, completed or failed) is routed to a handler
			// that raises UpdateCompleted.
			um.GetVersionAborted+= new EventHandler(um_GetVersionAborted);
			um.GetVersionCompleted+=new EventHandler(um_GetVersionCompleted);
			um.GetVersionOnError+=new EventHandler(um_GetVersionOnError);
		}
		
		#region Async Event Handler methods
		
		public void StartRequest()
		{
			um.StartAsyncRequest();
		}
		#endregion
		
		#region static, non-async, non-events methods

		public bool DownlaodFile(string url, string file)
		{
			return DownlaodFile(url, file, false);
		}
		/// <summary>
		/// Returns false when the link cannot be parsed or no target file is set. Otherwise the
		/// download form runs modally, and the result is true only when the form closes with
		/// DialogResult.OK.
		/// </summary>
		public bool DownlaodFile(string url, string file, bool autoclose)
		{
			FtpConnection connection = FtpConnection.ParseLink(url);
			if (connection == null)
				return false;

			connection.FileToSave = file;

			if (connection.FileToSave != string.Empty)
			{
				FormFtpDownalod form =new FormFtpDownalod(connection, autoclose);
				form.ShowDialog();
				bool ret = (form.DialogResult== DialogResult.OK);
				// The form is disposed only after its DialogResult has been read, since that
				// result is the return value.
				form.Dispose();
				return ret;
			}
			return false;
		}
		#endregion

		#region events handling methods

		/// <summary>
		/// 	user anullated opration
		/// </summary>
		private void um_GetVersionAborted(object sender, System.EventArgs e)
		{   
			if (UpdateCompleted != null)
				UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Aborted));	
		}
		/// <summary>
		/// 	 Completed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void um_GetVersionCompleted(object sender, System.EventArgs e)
		{   
			// Any other EventArgs type is reported as an Error result rather than thrown.
			GetVersionCompletedEventArgs ee = e as GetVersionCompletedEventArgs;
			if (ee == null)
			{
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Error, "Arguments is null"));	
				return;
			}
			VersionProperties[] ver = ee.Versions;

			// Exactly two entries are expected: the latest release at index 0 and a free upgrade
			// at index 1, which may be empty. Any other count is reported as an Error.
			if (ver.Length != 2)
			{
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Error, "Versions not downloaded"));	
				return;
			}
			// Example with installed version 1.2: release 2.0 with free 1.5 gives ToUpdate
			// carrying 1.5. Release 2.0 with an empty free entry gives ToUpdateForPayment carrying
			// 2.0. Release 1.2 gives Updated.
			if (ver[0].ReleaseVersion.CompareTo(new System.Version(pi.Version)) <= 0)
			{   
				// sw gia aggiornato
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Updated));
				return;
			}
			if (!ver[1].IsEmpty && ver[1].CompareTo(new System.Version(pi.Version)) > 0)
			{   
				// posso  aggionarlo gratitamente
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.ToUpdate, ver[1]));
				return;
			}
			if (ver[0].ReleaseVersion.CompareTo(new System.Version(pi.Version)) > 0)
			{   
				// devo pagare per aggiornare
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.ToUpdateForPayment, ver[0]));
				return;
			}
			else
			{
				// sw gia aggiornato
				if (UpdateCompleted != null)
					UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Updated));
				return;
			}
		}
		/// <summary>
		/// 	errors happens downloading versions.xml
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void um_GetVersionOnError(object sender, System.EventArgs e)
		{   
			// ee is null if e is not a GetVersionOnErrorEventArgs, and it is passed on unchanged.
			GetVersionOnErrorEventArgs ee = e as GetVersionOnErrorEventArgs;
			if (UpdateCompleted != null)
				UpdateCompleted(this, new UpdateSingleProductEventArgs(RunExit.Error, ee));	
		}
		#endregion
	}

	/// <summary>
	/// Each constructor fills only one payload (error text, error arguments or version), and the
	/// others keep their defaults.
	/// </summary>
	public class UpdateSingleProductEventArgs: System.EventArgs 
	{ 
		private UpdateSingleProduct.RunExit result;
		private VersionProperties ver;
		private string error = string.Empty;
		private GetVersionOnErrorEventArgs errorArgs;

		public UpdateSingleProductEventArgs(UpdateSingleProduct.RunExit result)
		{
			this.result = result;
		}

		public UpdateSingleProductEventArgs(UpdateSingleProduct.RunExit result, string error)
		{
			this.result = result;
			this.error = error;
		}

		public UpdateSingleProductEventArgs(UpdateSingleProduct.RunExit result, GetVersionOnErrorEventArgs errorArgs)
		{
			this.result = result;
			this.errorArgs = errorArgs;
		}

		public UpdateSingleProductEventArgs(UpdateSingleProduct.RunExit result, VersionProperties ver)
		{    
			this.result = result;
			this.ver = ver;
		}
		public UpdateSingleProduct.RunExit Result { get { return this.result; } set { this.result = value; } }
		public VersionProperties Version { get { return this.ver; } set { this.ver = value; } }
		/// <summary>
		/// Uses the first URL of the version. Both this property and VerText return an empty string
		/// when no version was supplied.
		/// </summary>
		public string VerLink { get { return ver != null ? ver.UrlsToArray[0].Url : string.Empty; } }
		public string VerText { get { return ver != null ? ver.TextVersion : string.Empty; } }
		public string Error { get { return this.error; } set { this.error = value; } }
		public GetVersionOnErrorEventArgs ErrorArgs { get { return this.errorArgs; } set { this.errorArgs = value; } }
	} 

	public class UpdateControllerUI
	{   
		Form parentForm;
		ProductInfo.ProductInfo pi;
		bool toInstall;
		string fileToInstall = string.Empty;
		TimerManager tm;

		public UpdateControllerUI(Form parentForm)
		{   
			// A null parent form is allowed. Installation then happens only through an explicit
			// StartInstall call.
			if (parentForm != null)
			{
				this.parentForm = parentForm;
				this.parentForm.Closing += new System.ComponentModel.CancelEventHandler(parentForm_Closing);
			}
			pi = new VelnoRio.Lib2.ProductInfo.ProductInfo();
			tm = new TimerManager(this.pi);
		}
		
		public void StartUpdateCenterManager()
		{
			// Any failure to locate or start the program is silently ignored.
			try 
			{   
				string programFilePath = FindUpdateCenterProcess();
				if (!string.IsNullOrEmpty(programFilePath))
				{   
					System.Diagnostics.Process p = new System.Diagnostics.Process();
					p.StartInfo.FileName = programFilePath;
					p.StartInfo.Arguments = string.Empty;
					p.Start();
				}
			}
			catch {}
		}
		
		public void CheckForUpdate()
		{   
			CheckForUpdate(false);
		}

		/// <summary>
		/// When checkTime is true, the dialog is skipped unless the timer reports that a check is
		/// due. With false, the dialog is always shown.
		/// </summary>
		public void CheckForUpdate(bool checkTime)
		{   
			tm.ReadInfo();
			if (checkTime && !tm.ToUpdate)
				return;

			FormUpdate updateForm = new FormUpdate(this.pi);
			updateForm.DaysToWait = tm.DaysToWait;
			if (updateForm.ShowDialog() == DialogResult.OK)
			{
				toInstall = true;
				fileToInstall = updateForm.InstallFile;
			}
			// The wait period and last-check time are saved whether or not the user approved an
			// install, and errors while writing are ignored.
			tm.DaysToWait = updateForm.DaysToWait;
			tm.LastCheckData = System.DateTime.Now;
			updateForm.Dispose();
			try 
			{
				tm.WriteInfo();
			}
			catch {}
		}

		public void StartInstall()
		{   
			if (toInstall)
			{   
				// The flag is cleared before launching, so a stored file is started at most once
				// per approval.
				toInstall = false;
				System.IO.FileInfo fi = null;
				try
				{
					fi = new System.IO.FileInfo(fileToInstall);
					if (fi.Exists)
						System.Diagnostics.Process.Start(fi.FullName);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void parentForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{   
			// Does nothing if another handler has already cancelled the close.
			if (e.Cancel)
				return;
			StartInstall();
		}

		private string FindUpdateCenterProcess()
		{
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
				// If the key is missing, OpenSubKey returns null and the next call throws. The
				// catch then turns that into an empty path.
				key = key.OpenSubKey(@"SOFTWARE\ZENMETIX-Renririx\ZENMETIX.UpdateCenter", false);
				return System.IO.Path.Combine(key.GetValue("InstPath", string.Empty).ToString(), @"bin\ZENMETIX.UpdateCenter.exe");
			}
			catch
			{
				return string.Empty;
			}
		}
	}

}
