/*
 * Starts the update monitor: the Nevron licence is set and locked before any window is built,
 * visual styles are turned on, and the monitor form's message loop runs until it closes.
 */
using System;
using System.Windows.Forms;
using Nevron;

namespace VelnoRio.UpdateCenter.Monitor
{
    static class Program
    {
        /// <summary>
        /// Applicazione principale.
        /// </summary>
        [STAThread]
        static void Main()
        {
            NLicense license = new NLicense("NEVRON-LICENSE-KEY-PLACEHOLDER");
            NLicenseManager.Instance.SetLicense(license);
            NLicenseManager.Instance.LockLicense = true;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new UpdateCenterMonitorForm());
        }
    }
}
