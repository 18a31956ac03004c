/*
 * Starts the update window only if no other process holds the named mutex. Before that it
 * registers the Nevron license and sets the WinForms visual options.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Nevron;
using VelnoRio.Lib2.ProductBase;

namespace VelnoRio.UpdateCenter
{
    static class Program
    {
        static Mutex mutex = new Mutex(true, "{8F6F0AC4-A9B1-45df-A6FC-12F03E6BBE2E}");
        /// <summary>
        /// Applicazione principale.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A zero timeout makes this check return at once, so a second process that cannot take
            // the mutex exits without showing anything.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                NLicense license = new NLicense("NEVRON-LICENSE-KEY-PLACEHOLDER");
                NLicenseManager.Instance.SetLicense(license);
                NLicenseManager.Instance.LockLicense = true;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.Run(new UpdatesForm(args));

                mutex.ReleaseMutex();
            }
        }
    }
}
