/*
 * Runs the update of a single installed product. Once the form is shown, a one-shot timer calls
 * ucm.ManualSingleSearchOfUpdate for the product. The manager's SingleProductSearchCompleted event
 * is marshalled onto the UI thread, which downloads the installer and then runs it on the
 * background worker. dwnFile carries the installer path from the download step to RunInstall and
 * InstallerFile. The worker's integer result sets the label, the icon and the DialogResult of the
 * abort button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Threading;

using VelnoRio.Lib2.Update;

using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Layout;
using VelnoRio.UpdateCenter.Library;
using VelnoRio.Lib2.WinForm.Updater;

namespace VelnoRio.UpdateCenter
{
	public partial class InstallForm : Form
	{
		#region Defaults

		private InstalledProduct p;
		private UpdateCenterManager ucm;
		/// <summary>
		/// Set to true when the worker starts and back to false when it completes.
		/// </summary>
		private bool installing;

		/// <summary>
		/// Stays empty until a download succeeds or the user keeps an already downloaded file.
		/// RunInstall starts this path as the executable.
		/// </summary>
		private string dwnFile = string.Empty;

		#endregion Defaults

		#region Constructor

		public InstallForm( InstalledProduct p, UpdateCenterManager ucm )
		{
			InitializeComponent();

			this.p = p;
			this.ucm = ucm;

			// This handler is detached in FormClosing, so the manager stops calling into a closed
			// form.
			ucm.SingleProductSearchCompleted += new EventHandler( ucm_SingleProductSearchCompleted );

			bgWorker.DoWork += new DoWorkEventHandler( bgWorker_DoWork );
			bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( bgWorker_RunWorkerCompleted );
		} 

		#endregion Constructor

		#region Event Handlers

		private delegate void GenericVoidAsyncFuncWithEventArgs( object sender , EventArgs e );

		private void SingleProductSearchCompleted( object sender, EventArgs e )
		{
			StartDownload();
		}

		private void ucm_SingleProductSearchCompleted( object sender, EventArgs e )
		{
			//use invoke to see if control has been created
			GenericVoidAsyncFuncWithEventArgs del = new GenericVoidAsyncFuncWithEventArgs( SingleProductSearchCompleted );
			// Invoke blocks the raising thread until StartDownload finishes, and that includes the
			// modal download dialog.
			Invoke( del , new object[]{ sender , e } );
		}

		private void bgWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			Cursor.Current = Cursors.Default;

			installing = false;

			nbWait.EndWait();
			nbWait.Visible = false;

			bInstall.Visible = false;
			bAbort.Enabled = true;

			// The result is unboxed as an int. 0 is a successful installer exit code. Any other
			// exit code, or the -1 from a caught exception, takes the abort branch.
			if ( ( int )e.Result == 0 )
			{
				nlInfo.Text = p.Name + Properties.Resources.DWN_Close;
				nlInfo.Item.Image = Properties.Resources.UpdatedIcon.ToBitmap();

				// The button keeps its Cancel result from the designer until this point. Closing
				// through it now reports OK or Abort to whoever opened the form.
				bAbort.DialogResult = DialogResult.OK;
			}
			else
			{
				nlInfo.Text = p.Name + Properties.Resources.DWN_Abort;
				nlInfo.Item.Image = Properties.Resources.ToUpdateIcon;

				bAbort.DialogResult = DialogResult.Abort;
			}
		}

		private void bgWorker_DoWork( object sender, DoWorkEventArgs e )
		{
			BackgroundWorker bw = ( BackgroundWorker )sender;

			// Runs on the worker thread, so RunInstall must not touch the form's controls.
			e.Result = RunInstall( bw , e );
		}

		#endregion Event Handlers

		#region Gui Events

		private void InstallForm_Shown( object sender, EventArgs e )
		{
			Text = p.Name + " - " + Text;

			nlInfo.Text = Properties.Resources.DWN_Start;
			
			// The handler is attached on Shown, so the search starts only after the form is
			// visible, about 300 ms later.
			timer1.Tick += new EventHandler( timer1_Tick );

			timer1.Enabled = true;
		}

		void timer1_Tick( object sender, EventArgs e )
		{
			// Disabling the timer before searching makes the request happen once, even if another
			// tick was already queued.
			if ( timer1.Enabled )
			{
				timer1.Enabled = false;

				ucm.ManualSingleSearchOfUpdate( p );
			}
		}

		private void bContinue_Click( object sender, EventArgs e )
		{
			SearchForActiveProcesses();
		}

		private void InstallForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			if ( bgWorker != null )
			{
				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				bgWorker.DoWork -= new DoWorkEventHandler( bgWorker_DoWork );
				bgWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler( bgWorker_RunWorkerCompleted );

				bgWorker.Dispose();
			}

			if ( ucm != null )
			{
				ucm.SingleProductSearchCompleted -= new EventHandler( ucm_SingleProductSearchCompleted );
			}
		} 

		#endregion Gui Events
		
		#region Download

		private void StartDownload()
		{
			dwnFile = DownloadUpdate( p );
			// An empty path means nothing was downloaded, so the error text and icon are shown
			// instead of installing.
			if ( !string.IsNullOrEmpty( dwnFile ) )
			{
				StartInstall();
			}
			else
			{
				nlInfo.Text = Properties.Resources.DWN_Error;
				nlInfo.Item.Image = Properties.Resources.DisconnectedIcon.ToBitmap();
			}
		}

		public string DownloadUpdate( InstalledProduct p )
		{
			Thread.Sleep( 300 );
			
			// Returns without touching the network when the product has no ZENMETIXProductInfo or
			// its status is neither Updatable nor UpdatableToLastVersion.
			if (
				p.ZENMETIXProductInfo == null ||
				(
					p.UpdateStatus != UpdateStatuses.UpdatableToLastVersion &&
					p.UpdateStatus != UpdateStatuses.Updatable
				)
			)
				return string.Empty;

			// Takes the first URL of AvailableVersions[1]. A link that ParseLink cannot parse ends
			// the download with an empty path.
			FtpConnection ftpserver = FtpConnection.ParseLink( p.AvailableVersions[1].UrlsToArray[0].Url );
			if ( ftpserver == null )
			{
				return string.Empty;
			}
            ftpserver.FileToSave = Path.Combine(
				PathHelper.Path.TempFolder,
				ftpserver.FileName
                );

            FileInfo fi = new System.IO.FileInfo(ftpserver.FileToSave);
            // If the file already exists in the temp folder, the user is asked. No, the default
            // button, reuses the existing file. Yes downloads it again.
            if (fi.Exists)
            {
                DialogResult r = 
                MessageBox.Show(
                    ftpserver.FileToSave + Properties.Resources.DWN_AlreadyDown ,
				    Application.ProductName ,
				    MessageBoxButtons.YesNo ,
				    MessageBoxIcon.Question ,
				    MessageBoxDefaultButton.Button2
				    );
                if (r == DialogResult.No)
                    return ftpserver.FileToSave;
            }


			if ( ftpserver.FileToSave != string.Empty )
			{
				FormFtpDownalod down = null;
				// proxy?
				if ( ucm.ComSettings.UseProxy )
				{
					down =
						new FormFtpDownalod(
							ftpserver ,
							ucm.ComSettings.WebServiceProxy ,
							p.AvailableVersions[ 1 ].UrlsToArray[ 0 ].Dimension
							);
				}
				else
				{
					down =
						new FormFtpDownalod(
							ftpserver
							);
				}

				down.ShowDialog();

				// Only an OK result returns the saved path. Any other result disposes the dialog
				// and falls through to an empty path.
				if ( down.DialogResult == DialogResult.OK )
				{
					return ftpserver.FileToSave;
				}
				else
				{
					down.Dispose();
				}
			}

			return string.Empty;
		}

		[Obsolete( "Non più necessaria perchè è IS che avvisa e chiede di proseguire dopo la chiusura del processo", false)]
		private void SearchForActiveProcesses()
		{
			bool ret = false;
			Thread.Sleep( 300 ); //for ensuring correct update of windows manager
			p.SearchProcesses();
			StringBuilder processes = new StringBuilder( Properties.Resources.DWN_CloseProcesses );
			// Each running linked process is appended between <br> tags for the rich text label.
			foreach ( LinkedProcess tp in p.Processes )
			{
				if ( p.IsProcessRunning( tp ) )
				{
					ret = true;
					processes.Append( "<br>" );
					processes.Append( tp.Process );
					processes.Append( "</br>" );
				}
			}
			// If any process is running, the list is shown together with bInstall, whose click
			// repeats this check. Otherwise installation starts at once.
			if ( ret == true )
			{
				nlInfo.Text = processes.ToString();
				nlInfo.Item.Image = Properties.Resources.ToUpdateIcon;
				bInstall.Visible = true;
			}
			else
			{
				StartInstall();
			}
		}

		private void StartInstall()
		{
            // When the product is this application itself, installing is refused and the form
            // closes with Retry.
            if (p.KeyName == PathHelper.ProductKey)
            {
                MessageBox.Show(Properties.Resources.SlefUpdate,
                    Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                DialogResult = DialogResult.Retry;
                return;
            }

			Cursor.Current = Cursors.WaitCursor;
			// The abort button stays disabled while the installer runs. RunWorkerCompleted enables
			// it again.
			bAbort.Enabled = false;
			installing = true;
			nlInfo.Text = Properties.Resources.DWN_Install;
			nbWait.Visible = true;
			nbWait.BeginWait();
			bgWorker.RunWorkerAsync();
		}

		public int RunInstall( BackgroundWorker worker, DoWorkEventArgs e )
		{
			Process installProc = new Process();

			try
			{
				installProc.StartInfo.FileName = dwnFile;
				installProc.StartInfo.Arguments = string.Empty;
				// Verb setting insures administrator rights are requested in Vista
				installProc.StartInfo.Verb = "runas";
				installProc.Start();

				// Blocks the worker thread until the installer exits, and the exit code becomes
				// the worker's result.
				installProc.WaitForExit();
				return installProc.ExitCode;
			}
			catch ( Exception installerr )
			{
				// Failures to start the installer, such as the user declining the elevation
				// prompt, show this message and return -1.
				MessageBox.Show( Properties.Resources.INST_Error + installerr.Message,
					Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				return -1;
			}
			finally
			{
				if ( installProc != null )
				{
					installProc.Close();
				}
			}
		}

		/// <summary>
		/// Lets the caller read the installer path once the form has closed.
		/// </summary>
		public string InstallerFile
		{
			get
			{
				return dwnFile;
			}
		}

		#endregion Download
	}
}
