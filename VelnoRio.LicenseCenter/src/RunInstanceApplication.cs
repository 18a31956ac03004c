/*
 * Application host on the Visual Basic application framework that shows a splash screen and
 * creates the main LicenseForm with the command-line arguments.
 */
using Microsoft.VisualBasic.ApplicationServices;
namespace VelnoRio.LicenseCenter
{
    public class RunInstanceApplication : WindowsFormsApplicationBase
    {
        private static RunInstanceApplication application;

        private RunInstanceApplication() : base()
        {
            base.EnableVisualStyles = true;
        }

        internal static RunInstanceApplication Application
        {
            get
            {
                // Created on first access and then reused.
                if (application == null)
                {
                    application = new RunInstanceApplication();
                }
                return application;
            }
        }

        protected override void OnCreateSplashScreen()
        {
            // No splash screen is created when the OS check reports Windows Vista.
            if (Lib2.Utilities.OSCustomVersion.GetOSVersion() != Lib2.Utilities.OSCustomVersion.OSVersions.WindowsVista)
            {
                SplashScreen = new Lib2.Controls.FrmNormalSplash();
            }
        }

        protected override void OnCreateMainForm()
        {
            // Arguments are copied into an array; with none, an empty array is passed so
            // LicenseForm never receives null.
            if (CommandLineArgs.Count > 0)
            {
                var args = new string[CommandLineArgs.Count];
                CommandLineArgs.CopyTo(args, 0);
                MainForm = new LicenseForm(args);
            }
            else
            {
                MainForm = new LicenseForm(new string[0]);
            }
        }

        protected override bool OnInitialize(System.Collections.ObjectModel.ReadOnlyCollection<string> commandLineArgs)
        {
            // Keeps the splash visible for at least 4800 ms; it is set before the base call, which
            // shows the splash.
            MinimumSplashScreenDisplayTime = 4800;
            return base.OnInitialize(commandLineArgs);
        }
    }
}
