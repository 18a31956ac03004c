/*
 * Holds a product key, a license file name and a full name. It reads the file name as the key,
 * then one version character, then a logger name ending in .lic, and derives the version and the
 * logger name from it on every read.
 */
namespace VelnoRio.LicenseCenter
{
    public class License
    {
        private string prodKey = string.Empty;
        private string file = string.Empty;
        private string fullName = string.Empty;
        public License()
        {
        }
        public License(string pk, string lf, string fullName)
        {
            prodKey = pk;
            file = lf;
            this.fullName = fullName;
        }
        #region Properties
        public string ProductKey
        {
            set { prodKey = value; }
            get { return prodKey; }
        }
        public string LicenseFile
        {
            set { file = value; }
            get { return file; }
        }
        [Vallerio.AppSettings.NotSaveableAttributes]
        public string FullName { get { return fullName; } }
        [Vallerio.AppSettings.NotSaveableAttributes]
        public int LicenceVersion
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(prodKey) ||
                        string.IsNullOrEmpty(file)) return -1;
                    // For key "ABC" and file "ABC2Logger.lic" this reads "2" and returns 2; a
                    // non-digit or a too-short file name falls to the catch and gives -1.
                    return System.Convert.ToInt32(file.Substring(prodKey.Length, 1));
                }
                catch { return -1; }
            }
        }
        [Vallerio.AppSettings.NotSaveableAttributes]
        public string DataLoggerName
        {
            get
            {
                if (string.IsNullOrEmpty(prodKey) ||
                    string.IsNullOrEmpty(file)) return string.Empty;
                System.Text.StringBuilder sb = new System.Text.StringBuilder(file);
                // Skipping the key plus the version character turns "ABC2Logger.lic" into
                // "Logger.lic", and removing every ".lic" then gives "Logger".
                sb.Remove(0, prodKey.Length + 1);
                sb.Replace(".lic", string.Empty);
                return sb.ToString();
            }
        }
        #endregion
    }
}
