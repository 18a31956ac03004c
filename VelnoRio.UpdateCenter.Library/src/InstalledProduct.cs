using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text;

using Vallerio.AppSettings;
using VelnoRio.Lib2.ProductBase;
using VelnoRio.Lib2.ProductInfo;
using VelnoRio.Lib2.Update;

namespace VelnoRio.UpdateCenter.Library
{
	/// <summary>
	/// Rappresenta i prodotti installati su un determinato sistema
	/// </summary>
	public class InstalledProduct
	{
        private string code;
        private string key;
        private string instPath;
        private string regVersion = "0.0.0.0";
        private List<LinkedProcess> processes;
        private VelnoRio.Lib2.ProductInfo.ProductInfo prInfo;
        private VelnoRio.Lib2.ProductBase.VersionProperties[] availVers;
        private UpdateStatuses status;
        private string error = string.Empty;
        private string regMainProc = string.Empty;
        private string regMainProcSubPath = string.Empty;

        #region Costruttore
        public InstalledProduct()
            
        {
            processes = new List<LinkedProcess>();
            availVers = new VelnoRio.Lib2.ProductBase.VersionProperties[0];
            prInfo = new VelnoRio.Lib2.ProductInfo.ProductInfo();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the internal Code
        /// </summary>
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Gets or sets the Product Key
        /// </summary>
        public string KeyName
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Gets or sets the Installation Path
        /// </summary>
        public string InstPath
        {
            get { return instPath; }
            set { instPath = value; }
        }

        /// <summary>
        /// Gets or sets the RegistryVersion
        /// </summary>
        public string RegistryVersion
        {
            get { return regVersion; }
            set { regVersion = value; }
        }

        /// <summary>
        /// Gets if the product exists
        /// </summary>
        [NotSaveableAttributes()]
        public bool Exists
        {
            get
            {
                if (processes.Count == 0 || ProductMainVersion == "0.0.0.0")
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Product version based on leader process version.
        /// </summary>
        [NotSaveableAttributes()]
        private string ProductMainVersion
        {
            get
            {
                // The main process's version wins outright and is returned as soon as it is met;
                // without a main process, the highest version among the other processes is used. A
                // non-main process met before the main one can raise v, but that value is
                // discarded once the main process is found.
                if (processes.Count > 0)
                {
                    Version v = new Version("0.0.0.0");
                    for (int i = 0; i < processes.Count; i++)
                    {
                        if (processes[i].Version != null)
                        {
                            if (processes[i].IsMain)
                            {
                                v = new Version(processes[i].Version);
                                if (v != null)
                                {
                                    if (v.Build < 0 && v.Revision < 0)
                                        v = new Version(v.Major, v.Minor, 0, 0);
                                    else if (v.Revision < 0)
                                        v = new Version(v.Major, v.Minor, v.Build, 0);
                                    else if (v.Build < 0)
                                        v = new Version(v.Major, v.Minor, 0,v.Revision);

                                    return v.ToString();
                                }
                            }
                            else
                            {
                                // A version string that System.Version cannot parse throws here,
                                // and so does the constructor for the main process above.
                                Version tmp = new Version(processes[i].Version);
                                if (v.CompareTo(tmp) < 0)
                                    v = tmp;
                            }
                        }
                    }
                    if (v.Build < 0)
                        v = new Version(v.Major, v.Minor, 0, 0);
                    else if (v.Revision < 0)
                        v = new Version(v.Major, v.Minor, v.Build, 0);

                    return v.ToString();
                }
                else
                    return "0.0.0.0";
            }
        }


        /// <summary>
        /// Gets or sets the linked processes
        /// </summary>
        [IListObjectTypeAttributes(typeof(LinkedProcess))]
        public List<LinkedProcess> Processes
        {
            get { return processes; }
            set { processes = value; }
        }

        /// <summary>
        /// Gets or sets the Product Info (Version, Release Date...)
        /// </summary>
        public VelnoRio.Lib2.ProductInfo.ProductInfo ZENMETIXProductInfo
        {
            get { return prInfo; }
            set { prInfo = value; }
        }

        /// <summary>
        /// Gets or sets the extra data linked to version, as VersionProperties.
        /// </summary>
        public VersionProperties[] AvailableVersions
        {
            get { return availVers; }
            set { availVers = value; }
        }

        /// <summary>
        /// Gets or sets the update status
        /// </summary>
        public UpdateStatuses UpdateStatus
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Gets the main process of product
        /// </summary>
        [NotSaveableAttributes()]
        public LinkedProcess MainProcess
        {
            get
            {
                foreach (LinkedProcess p in this.processes)
                {
                    if (p.IsMain)
                        return p;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the error message for the entire product
        /// </summary>
        public string ErrorMessage
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Gets or sets the Main Process name taken from registry on Current User
        /// </summary>
        public string RegistryMainProcess
        {
            get { return regMainProc; }
            set { regMainProc = value; }
        }

        /// <summary>
        /// Gets or sets the Main Process Subpath taken from registry on Current User
        /// </summary>
        public string RegistryMainProcessSubPath
        {
            get { return regMainProcSubPath; }
            set { regMainProcSubPath = value; }
        }

        /// <summary>
        /// Gets the product name without ZENMETIX prefix
        /// </summary>
        [NotSaveableAttributes()]
        public string Name
        {
            get
            {
                // Checked in this order so the longest prefix wins: "ZENMETIX.Lib." is tested
                // before "ZENMETIX.", otherwise a "ZENMETIX.Lib.X" key would fall into the shorter
                // branch. A null key throws here.
                if (this.key.StartsWith("ZENMETIX.Lib.", StringComparison.CurrentCultureIgnoreCase))
                    return key.Substring(13);
                else if (this.key.StartsWith("ZENMETIX.", StringComparison.CurrentCultureIgnoreCase))
                    return key.Substring(9);
                else if (this.key.StartsWith("Lib.", StringComparison.CurrentCultureIgnoreCase))
                    return key.Substring(4);
                else
                    return key;
            }
        }

        #endregion

        #region Functions
        public bool SearchProcesses()
        {
            // The list is rebuilt on every call; results from an earlier search never carry over.
            this.processes.Clear();
            try
            {
                // Sources are tried in a fixed order: the registry entry, then the info file in
                // the install folder, then the default info file for the key, and finally a file
                // search. Only the first match is used.
                if (!string.IsNullOrEmpty(regMainProc) && !string.IsNullOrEmpty(regMainProcSubPath))
                {
                    // Process detected from registry
                    LinkedProcess lp = new LinkedProcess(regMainProc, regMainProcSubPath, true, "1.0.0.0");
                    FileVersionInfo fvi1 = FileVersionInfo.GetVersionInfo(lp.GetFullName(instPath));
                    lp.Version = fvi1.ProductVersion;
                    processes.Add(lp);
                }
                else if (File.Exists(Path.Combine(instPath, "UpdateCenter.Info.Xml")))
                {
                    // Info Xml found into proram folder
                    ComplexSettings.Read(Path.Combine(instPath, "UpdateCenter.Info.Xml"), this);
                    // The info file fills the process list through ComplexSettings.Read on this
                    // instance; the versions are then read from the files themselves.
                    foreach (LinkedProcess lp in processes)
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(lp.GetFullName(instPath));
                        lp.Version = fvi.ProductVersion;
                    }
                }
                else if (File.Exists(PathHelper.Path.GetDefaultInfoFileName(key)))
                {
                    // Info Xml found into default Folder
                    ComplexSettings.Read(PathHelper.Path.GetDefaultInfoFileName(key), this);
                    foreach (LinkedProcess lp in processes)
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(lp.GetFullName(instPath));
                        lp.Version = fvi.ProductVersion;
                    }
                }
                else
                {
                    // Searching for executable files...
                    SearchExeFile();
                }

                if (processes.Count <= 0)
                {
                    return false;
                }

                // The product info is only built when at least one process was found, so the
                // version in it always comes from a real process list.
                SetProductInfo();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsProcessRunning(LinkedProcess p)
        {
            // GetProcessesByName wants the name without its extension, so "App.exe" is searched as
            // "App"; a name with no dot is used as it is.
            int i = p.Process.LastIndexOf(".");
            string name = i >= 0 ? p.Process.Substring(0, i) : p.Process;
            Process[] prs = Process.GetProcessesByName(name);
            if (prs.Length <= 0)
                return false;
            else
                return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.Code);
            sb.Append(" - ");
            sb.Append(this.KeyName);
            sb.Append(" - Exist: ");
            sb.Append(this.Exists);
            sb.Append(" - (");
            sb.Append(this.RegistryVersion);
            sb.Append(") ");
            sb.Append(this.ZENMETIXProductInfo.Version);
            sb.Append(" - ");
            foreach (LinkedProcess p in this.Processes)
            {
                sb.Append(Environment.NewLine);
                sb.Append(" ------>  ");
                sb.Append(p.GetFullName(instPath));
                sb.Append(" - Running:");
                sb.Append(IsProcessRunning(p).ToString());
            }
            for (int i = 0; i < AvailableVersions.Length; i++)
            {
                sb.Append(Environment.NewLine + AvailableVersions[i].ToString());
            }
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        public void SetProductInfo()
        {
            // With no processes the earlier product info is kept as it was.
            if (processes.Count <= 0)
                return;

            prInfo = new VelnoRio.Lib2.ProductInfo.ProductInfo(this.key,ProductMainVersion);
        }

        private bool SearchExeFile()
        {
            // DLLs are searched only when no EXE matching the key is found; both searches cover
            // every subfolder of the install path.
            string[] files = Directory.GetFiles(instPath, key + ".exe", SearchOption.AllDirectories);
            if (files == null || files.Length == 0)
            {
                // Searching for dlls
                files = Directory.GetFiles(instPath, key + ".dll", SearchOption.AllDirectories);
            }

            if (files == null || files.Length == 0)
                return false;

            // Only a single match is accepted. When several files match, it cannot tell which one
            // is the right one, so it returns false and adds nothing.
            if (files.Length == 1)
            {
                FileInfo info = new FileInfo(files[0]);
                LinkedProcess p = new LinkedProcess();
                p.Process = info.Name;
                // The sub path is what is left of the full path once the install path and the file
                // name are removed, e.g. "C:\P\bin\App.exe" with install path "C:\P" gives
                // "\bin\". Replace removes every occurrence, so a folder whose name contains the
                // file name is shortened as well.
                p.ProcessSubPath = info.FullName.Replace(instPath, string.Empty).Replace(p.Process, string.Empty);
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(info.FullName);
                p.Version = fvi.ProductVersion;
                processes.Add(p);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Gets the link to the product version web page
        /// </summary>
        /// <param name="prKey">The product key</param>
        /// <param name="localCode">Lnaguage code for the page</param>
        public static string GetInfoLink(string prKey, string localCode)
        {
            StringBuilder sb = new StringBuilder("http://www.updates.example/m_versions/");
            // The comparison ignores case, so "it", "IT" and "It" all add the language folder; any
            // other code, including null, gets the default page.
            if (string.Compare(localCode, "It", true) == 0)
                sb.Append("it/");

            // The key is appended as given, without encoding.
            sb.Append(prKey);
            sb.Append(".version.html");
            return sb.ToString();
        }
        #endregion

    }

    /// <summary>
    /// The values are implicitly numbered 0 to 7, so reordering them changes any number already
    /// stored.
    /// </summary>
    public enum UpdateStatuses
    {
        /// <summary>
        /// Product status not defined
        /// </summary>
        Undefined,
        /// <summary>
        /// Product is updated to last version
        /// </summary>
        Updated,
        /// <summary>
        /// Product is updatable to last version
        /// </summary>
        UpdatableToLastVersion,
        /// <summary>
        /// Product is not updatable
        /// </summary>
        NotUpdatable,
        /// <summary>
        /// Product is updatable
        /// </summary>
        Updatable,
        /// <summary>
        /// Product has errors
        /// </summary>
        Error,
        /// <summary>
        /// Product update has been aborted
        /// </summary>
        Aborted,
        /// <summary>
        /// Product has been downloaded and saved for installation
        /// </summary>
        DownloadedUpgrade
    }
}
