// Stand-in for the Nevron UI library, written from the project's calls.
// A UI library stand-in has no licence server: the licence is only stored, nothing is checked or granted.

namespace Nevron
{
    /// <summary>
    /// A licence key as the programs pass it at start.
    /// </summary>
    public class NLicense
    {
        public NLicense(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    /// <summary>
    /// Holds the licence the programs set before creating any control.
    /// </summary>
    public class NLicenseManager
    {
        public static NLicenseManager Instance { get; } = new NLicenseManager();

        public NLicense License { get; private set; }

        public bool LockLicense { get; set; }

        public void SetLicense(NLicense license)
        {
            License = license;
        }
    }
}
