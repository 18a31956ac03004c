using System.Globalization;
using System.Threading;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// Culture of the user interface, chosen before a form's InitializeComponent so that its
    /// resources load in that culture.
    /// </summary>
    public static class Globalizer
    {
        /// <summary>
        /// Sets the UI culture of the current thread, e.g. "it-IT" or "en".
        /// </summary>
        public static void SetCulture(string culture)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        }
    }
}
