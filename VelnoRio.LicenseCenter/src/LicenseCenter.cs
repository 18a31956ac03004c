/*
 * Runs the license center's menu actions through one shared NavigationService instance that holds
 * the main form and a Manager. Set must be called before NavigatesTo, because NavigatesTo reads
 * the static instance with no null check. The two help actions are handled here, and every other
 * action is passed to the matching Manager method. While an action runs, the form shows a wait
 * cursor. An exception is reported in a message box and makes the call return false.
 */
using System;
using VelnoRio.Lib2.Controls;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Vallerio.AppSettings;
using VelnoRio.LicenseCenter.Properties;


namespace VelnoRio.LicenseCenter
{
    public class NavigationService
    {

        /// <summary>
        /// Single shared instance; each call to Set replaces it, so the last form and manager
        /// passed in are the ones used.
        /// </summary>
        private static NavigationService navigator;
        private LicenseForm fm;
        private Manager m;

        private NavigationService(LicenseForm fm, Manager m)
        {

            this.fm = fm;
            this.m = m;

        }

        public static void Set(LicenseForm fm, Manager m)
        {
            navigator = new NavigationService(fm, m);
        }

        /// <summary>
        /// Returns true when the action finishes, or when it matches no case; returns false only
        /// after an exception has been caught and shown.
        /// </summary>
        public static bool NavigatesTo(NavigatorAction action)
        {

            navigator.SetNavigatorState(action);

            navigator.fm.Cursor = Cursors.WaitCursor;

            try
            {

                switch (action)
                {

                    case NavigatorAction.HelpAbout:

                        FrmInfo aboutForm = new FrmInfo(Resources.ProductDescription);
                        aboutForm.ShowDialog();
                        aboutForm.Dispose();
                        break;

                    case NavigatorAction.HelpContents:

                        // If the help file is missing, the user is shown its full expected path
                        // instead of an error.
                        FileInfo f = new FileInfo(ApplicationPathHelper.Path.ApplicationHelpFile);

                        if (f.Exists)
                        {
                            Process.Start(f.FullName); 
                        }
                        else
                        {

                            MessageBox.Show(Resources.NoFileHelp + f.FullName,
                                                  Application.ProductName,
                                                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        }
                       
                        break;

                    case NavigatorAction.Refresh:

                        navigator.m.Refresh();

                        break;

                    case NavigatorAction.Export:

                        navigator.m.Export();

                        break;

                    case NavigatorAction.Import:

                        navigator.m.Import();

                        break;

                    case NavigatorAction.Download:

                        navigator.m.Download();

                        break;

                    case NavigatorAction.Report:

                        navigator.m.CreateReport();

                        break;

                    case NavigatorAction.Settings:

                        navigator.m.Settings();

                        break;

                }
               
            }
            catch (Exception ex)
            {

                // Exceptions raised inside the Manager methods end up here too, so one message box
                // covers every action.
                MessageBox.Show(Resources.GeneralError + Environment.NewLine + ex.Message,

                                                Application.ProductName,
                                                   MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);

                return false;

            }
            finally
            {

                // Runs on both the success and the error path, so the wait cursor is never left on
                // the form.
                navigator.fm.Cursor = Cursors.Default;

            }
            return true;
        }

        private void SetNavigatorState(NavigatorAction action)
        {

        }

    }

    public enum NavigatorAction
    {

        Refresh,
        HelpContents,
        HelpAbout,
        Export,
        Import,
        Download,
        Report,
        Settings


    }
}
