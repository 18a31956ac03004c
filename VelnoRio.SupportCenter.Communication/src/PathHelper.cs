/*
 * Works out the folders where settings files are kept, creates them, and builds the communication
 * settings file path inside them. A single instance is made lazily through the static Path
 * property. Its constructor puts a company folder under the common application data folder and a
 * product folder inside that, and creates each one that does not exist. CommunicationSettingsFile
 * joins a fixed file name to the product folder, so the first use of Path creates the folders
 * before any settings file is read or written.
 */
namespace VelnoRio.SupportCenter.Communication
{
    using System;
    using System.IO;

    using System.Windows.Forms;


    public class PathHelper
    {
        static public readonly string productSubFolder = "ZENMETIX.SupportCenter";
        static public readonly string companySubFolder = "ZENMETIX-Renririx";
        static public readonly string pathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Stays null until Path is first read, then holds the one instance for the rest of the
        /// process.
        /// </summary>
        static PathHelper path = null;
        string baseFolder = null;
        string applicationConfigurationFolder = null;
        string applicationConfigurationFile = null;

        private PathHelper()
        {
            // All files inside XML Files
            baseFolder = SetBaseFileFolder();

            DirectoryInfo directoryInfo = new DirectoryInfo(baseFolder);

            if(!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            // Gives a nested layout of common application data, then companySubFolder, then
            // productSubFolder.
            applicationConfigurationFolder = System.IO.Path.Combine(baseFolder, productSubFolder);

            directoryInfo = new DirectoryInfo(applicationConfigurationFolder);

            // The Exists check means an already present folder is left as it is, so building the
            // instance again does no harm.
            if(!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
        }

        static public PathHelper Path
        {
            get
            {
                // Constructing on first access means folder creation happens here and not when the
                // type loads.
                if(path==null)
                {
                    path = new PathHelper();
                }

                return path;
            }
        }

        private string SetBaseFileFolder()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companySubFolder);
        }

        public string BaseConfigurationFolder
        {
            get
            {
                return baseFolder;
            }
        }

        public string ApplicationConfigurationFolder
        {
            get
            {
                return applicationConfigurationFolder;
            }
        }

        /// <summary>
        /// Percorso del file xml delle impostazioni di comunicazione
        /// </summary>
        public String CommunicationSettingsFile
        {
            get
            {
                // Combined on every get from the folder fixed in the constructor; this only builds
                // the path and does not create the file.
                return System.IO.Path.Combine(applicationConfigurationFolder, "CommunicationSettings.Config.xml");
            }
        }
    }
}
