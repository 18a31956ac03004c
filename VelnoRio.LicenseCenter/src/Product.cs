/*
 * Holds a product's code, key name, License list and a program-license flag, and derives a display
 * name by stripping a known prefix from the key name.
 */
namespace VelnoRio.LicenseCenter
{
    public class Product
    {
        /// <summary>
        /// code and key start null, while the constructor gives licenses an empty list; Name must
        /// not be read before key is set.
        /// </summary>
        private string code;
        private string key;
        private System.Collections.Generic.List<License> licenses;
        private bool existProgLic;
        public Product()
        {
            licenses = new System.Collections.Generic.List<License>();
        }
        #region Properties
        [Vallerio.AppSettings.NotSaveableAttributes]
        public string Code
        {
            set { code = value; }
            get { return code; }
        }
        [Vallerio.AppSettings.NotSaveableAttributes]
        public string KeyName
        {
            set { key = value; }
            get { return key; }
        }
        public System.Collections.Generic.List<License> Licenses
        {
            set { licenses = value; }
            get { return licenses; }
        }
        public bool ExistProgramLicense
        {
            set { existProgLic = value; }
            get { return existProgLic; }
        }
        [Vallerio.AppSettings.NotSaveableAttributes]
        public string Name
        {
            // Matching ignores case, so "zenmetix.lib.Foo" also yields "Foo"; the substring
            // offsets 13, 9 and 4 are the prefix lengths.
            get
            {

                // The longer "ZENMETIX.Lib." prefix must be tested before "ZENMETIX.", or it would
                // be caught by the shorter prefix first.
                if (key.StartsWith("ZENMETIX.Lib.", System.StringComparison.CurrentCultureIgnoreCase)) return key.Substring(13);
                // "ZENMETIX.Logger" skips 9 characters and yields "Logger", "Lib.Core" yields
                // "Core" at the next test, and any other key comes back unchanged.
                if (key.StartsWith("ZENMETIX.", System.StringComparison.CurrentCultureIgnoreCase)) return key.Substring(9);
                if (key.StartsWith("Lib.", System.StringComparison.CurrentCultureIgnoreCase)) return key.Substring(4);
                return key;
            }
        }
        #endregion
    }
}
