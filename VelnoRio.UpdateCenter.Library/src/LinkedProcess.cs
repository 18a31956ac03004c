using System;

namespace VelnoRio.UpdateCenter.Library
{
    /// <summary>
    /// A process (exe or dll) that belongs to an installed product
    /// </summary>
    public class LinkedProcess
    {
        private string process = string.Empty;
        private string subPath = string.Empty;
        private bool isMain;
        private string version;

        public LinkedProcess()
        {
        }

        public LinkedProcess(string process, string subPath, bool isMain, string version)
        {
            this.process = process;
            this.subPath = subPath;
            this.isMain = isMain;
            this.version = version;
        }

        /// <summary>
        /// Gets or sets the file name of the process, e.g. "App.exe"
        /// </summary>
        public string Process
        {
            get { return process; }
            set { process = value; }
        }

        /// <summary>
        /// Gets or sets the folder of the process under the installation path, e.g. "\bin\"
        /// </summary>
        public string ProcessSubPath
        {
            get { return subPath; }
            set { subPath = value; }
        }

        /// <summary>
        /// Gets or sets if the process is the product's main process
        /// </summary>
        public bool IsMain
        {
            get { return isMain; }
            set { isMain = value; }
        }

        /// <summary>
        /// Gets or sets the product version read from the file
        /// </summary>
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Gets the full file name of the process under the given installation path
        /// </summary>
        public string GetFullName(string instPath)
        {
            // The sub path may start and end with a separator ("\bin\"), which Combine would take
            // for a rooted path.
            return System.IO.Path.Combine(System.IO.Path.Combine(instPath, subPath.Trim('\\', '/')), process);
        }
    }
}
