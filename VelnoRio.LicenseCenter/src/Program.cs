/*
 * Starts the application. Main registers two handlers for unhandled exceptions, one on the
 * application domain and one on the application object's main thread, applies the Nevron license,
 * then passes the command-line arguments to RunInstanceApplication.Application. Both handlers
 * report the error in a message box and swallow any failure that happens while reporting.
 */
using System;
using System.Windows.Forms;
using Nevron;
using VelnoRio.LicenseCenter.Properties;
using System.Threading;

namespace VelnoRio.LicenseCenter
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(
            string[] args)
		{
			System.AppDomain theCurrentDomain=AppDomain.CurrentDomain ;
			theCurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ad_UnhandledException);

			// Licenza Nevron
			NLicense nLicense = new NLicense("NEVRON_LICENSE_KEY");
			NLicenseManager.Instance.SetLicense(nLicense);
			NLicenseManager.Instance.LockLicense = true;

			Application.SetCompatibleTextRenderingDefault(false);
			RunInstanceApplication.Application.UnhandledException += new Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventHandler
				(Application_UnhandledException);

			RunInstanceApplication.Application.Run(args);
		}

		static void ad_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				Exception ex = e.ExceptionObject as Exception;
				// A ThreadAbortException is passed over silently. If the exception object is not
				// an Exception, ex is null and the empty catch absorbs the resulting failure, so
				// nothing is shown.
				if (ex.GetType() != typeof(System.Threading.ThreadAbortException))
				{
					MessageBox.Show("Unhandled exception from application domain: " + ex.Message,
						   Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch { }

		}

		static void Application_UnhandledException(object sender, Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventArgs e)
		{
			// Setting this to false keeps the application running after the message instead of
			// exiting.
			e.ExitApplication = false;
			try
			{
				MessageBox.Show("Unhandled exception from application main thread " + e.Exception.ToString(), Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch { }

		}

	}
}
