using System;
using System.IO;

namespace VelnoRio.UpdateCenter.Library
{
    /// <summary>
    /// Files and folders of the update center, in the support center folder shared with VelnoRio.SupportCenter.Communication
    /// (the folder the programs' ApplicationPathHelper use as well).
    /// </summary>
    public class PathHelper
    {
        /// <summary>
        /// Product key of the update center itself
        /// </summary>
        public static readonly string ProductKey = "ZENMETIX.UpdateCenter";

        static PathHelper path;
        string folder;
        string tempFolder;

        private PathHelper()
        {
            folder = VelnoRio.SupportCenter.Communication.PathHelper.Path.ApplicationConfigurationFolder;
            tempFolder = System.IO.Path.Combine(folder, "Temp");
            Directory.CreateDirectory(tempFolder);
        }

        static public PathHelper Path
        {
            get
            {
                if (path == null)
                {
                    path = new PathHelper();
                }
                return path;
            }
        }

        /// <summary>
        /// Folder of the downloaded installers
        /// </summary>
        public string TempFolder
        {
            get { return tempFolder; }
        }

        /// <summary>
        /// Result of the last search of updates
        /// </summary>
        public string UpdateSearchResultFile
        {
            get { return System.IO.Path.Combine(folder, "SearchResult.Config.xml"); }
        }

        /// <summary>
        /// Info file that lists a product's processes when its installation folder holds none
        /// </summary>
        public string GetDefaultInfoFileName(string key)
        {
            return System.IO.Path.Combine(folder, key + ".UpdateCenter.Info.Xml");
        }
    }
}
