/*
 * Works out and creates the folders and default configuration file the application uses on disk,
 * and shares their paths through a single instance. A caller first runs SetPath, with or without a
 * base folder. That builds the instance, whose constructor creates the base, configuration and
 * temp folders and writes an empty appSettings XML file if none exists. Later SetPath calls do
 * nothing until ClearPath drops the instance, and Path throws until an instance is set. The help
 * file is looked up under the startup folder's parent, using a subfolder named for the current UI
 * language when one exists.
 */
namespace VelnoRio.UpdateCenter
{
    using System;
    using System.Text;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Globalization;

    public class ApplicationPathHelper
    {
        // The company folder for application. Under baseFolder.
        public static readonly string companySubFolder = "ZENMETIX-Renririx";

        // The monitoring process name.
        public static readonly string MonitorProcessName = "ZENMETIX.UpdateCenter.Monitor";
        public static readonly string pathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// The shared instance; null before the first SetPath and again after ClearPath.
        /// </summary>
        static private ApplicationPathHelper path;

        private string baseFolder;
        private string applicationConfigurationFolder;
        private string applicationHelpFolder;
        private string applicationTempFolder;
        private string applicationConfigurationFile;
        private string applicationHelpFile;

        /// <summary>
        /// Passes an empty string, which makes the main constructor pick the default base folder.
        /// </summary>
        private ApplicationPathHelper() : this(string.Empty)
        {
        }

        /// <summary>
        /// Building the instance touches the file system: it creates any missing folders and the
        /// configuration file, so it can throw on I/O or permission errors.
        /// </summary>
        private ApplicationPathHelper(string bFolder)
        {
            StringBuilder sb = new StringBuilder();
            
            // Try to create the common user application data file folder
            if (bFolder == string.Empty)
            {
                // An empty argument selects the machine-wide common application data folder
                // combined with companySubFolder.
                baseFolder = this.SetBaseFileFolder();
            }
            else
            {
                baseFolder = bFolder;
            }

            // Add separator char.
            if (!baseFolder.EndsWith(pathSeparator))
            {
                // With the trailing separator, BaseConfigurationFolder always ends with one, so
                // "D:\Data" becomes "D:\Data\".
                baseFolder += pathSeparator;
            }

            // Create base folder.
            DirectoryInfo path = new DirectoryInfo(baseFolder);
            if (!path.Exists)
            {
                // DirectoryInfo.Create also creates any missing parent directories.
                path.Create();
            }

            // Create supportCenter files folder if it isn't exist.
            this.applicationConfigurationFolder = System.IO.Path.Combine(baseFolder, "ZENMETIX.SupportCenter");
            path = new DirectoryInfo(this.applicationConfigurationFolder);
            if (!path.Exists)
            {
                path.Create();
            }

            // Create temp folder if it isn't exist.
            this.applicationTempFolder = System.IO.Path.Combine(this.ApplicationConfigurationFolder, "Temp");
            path = new DirectoryInfo(this.applicationTempFolder);
            if (!path.Exists)
            {
                path.Create();
            }

            // Create the configuration file if it isn't exists.
            this.applicationConfigurationFile = System.IO.Path.Combine(applicationConfigurationFolder, Application.ProductName + ".Config.xml");
            FileInfo fi = new FileInfo(this.applicationConfigurationFile);
            // An existing file is left untouched, so saved settings survive restarts; only a
            // missing file gets the empty appSettings root.
            if (!fi.Exists)
            {
                // FileMode.Create would truncate a file, but this branch only runs when the file
                // is absent.
                StreamWriter sw = new StreamWriter(fi.Open(FileMode.Create));

                sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sb.Append(System.Environment.NewLine);
                sb.Append("<appSettings>");
                sb.Append(System.Environment.NewLine);
                sb.Append("</appSettings>");

                sw.WriteLine(sb.ToString());
                sw.Close();
            }

            // Gets the help folder.
            // If the current culture have 2 letter iso name folder 

            string twoLetterISOCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // The help lookup starts one level above the startup folder, so startup "C:\App\bin"
            // gives "C:\App\Doc\<ProductName>.pdf".
            path = new DirectoryInfo(Application.StartupPath).Parent;

            this.applicationHelpFolder = System.IO.Path.Combine(path.FullName, "Doc");
            this.applicationHelpFile = System.IO.Path.Combine(this.applicationHelpFolder, Application.ProductName + ".pdf");

            // With UI language "de" and an existing "C:\App\Doc\de", the help file becomes
            // "C:\App\Doc\de\<ProductName>.pdf"; otherwise the root Doc path stays.
            path = new DirectoryInfo(System.IO.Path.Combine(this.applicationHelpFolder, twoLetterISOCode));
            if (path.Exists)
            {
                this.applicationHelpFolder = path.FullName;
                this.applicationHelpFile = System.IO.Path.Combine(this.applicationHelpFolder, Application.ProductName + ".pdf");
            }
        }

        /// <summary>
        /// Synchronized locks on the type, so concurrent first calls create only one instance; the
        /// first caller's folder is used and later arguments are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        static public void SetPath(string bFolder)
        {
            if (path == null)
            {
                path = new ApplicationPathHelper(bFolder);
            }
        }

        /// <summary>
        /// Same as SetPath(string.Empty): it builds the instance on the default base folder if none
        /// is set yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        static public void SetPath()
        {
            if (path == null)
            {
                path = new ApplicationPathHelper(string.Empty);
            }
        }

        /// <summary>
        /// After clearing, Path throws until SetPath runs again, and that call runs the constructor
        /// again with a possibly different folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        static public void ClearPath()
        {
            if (path != null)
            {
                path = null;
            }
        }

        /// <summary>
        /// This getter is not synchronized; it throws MemberAccessException whenever no instance
        /// has been set.
        /// </summary>
        static public ApplicationPathHelper Path
        {
            get
            {
                if (path == null)
                {
                    throw new MemberAccessException("private object path not set");
                }
                return path;
            }
        }

        private string SetBaseFileFolder()
        {
            return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companySubFolder);
        }

        /// <summary>
        /// Application local data folder.
        /// </summary>
        public string BaseConfigurationFolder
        {
            get
            {
                return this.baseFolder;
            }
        }

        /// <summary>
        /// Application local support center folder.
        /// </summary>
        public string ApplicationConfigurationFolder
        {
            get
            {
                return this.applicationConfigurationFolder;
            }
        }

        /// <summary>
        /// Application configuration file name.
        /// </summary>
        public string ApplicationConfigurationFile
        {
            get
            {
                return this.applicationConfigurationFile;
            }
        }

        /// <summary>
        /// Update search result temporary file.
        /// </summary>
        public string UpdateSearchResultFile
        {
            get
            {
                // The path is rebuilt on each call and no file is created here.
                return System.IO.Path.Combine(this.applicationConfigurationFolder, "SearchResult.Config.xml");
            }
        }

        /// <summary>
        /// Get the application configuration folder links file name.
        /// </summary>
        /// <param name="fName">File name.</param>
        /// <returns>File name with full path.</returns>
        public string GetApplicationConfigurationFolderFileName(string fName)
        {
            // With Path.Combine, a rooted fName comes back unchanged instead of being placed under
            // the configuration folder.
            return System.IO.Path.Combine(this.applicationConfigurationFolder, fName);
        }

        /// <summary>
        /// Application help file name.
        /// </summary>
        public string ApplicationHelpFile
        {
            get
            {
                return this.applicationHelpFile;
            }
        }
    }
}
