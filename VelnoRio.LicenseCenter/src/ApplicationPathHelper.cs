using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace VelnoRio.LicenseCenter
{
	/// <summary>
	/// Classe di appoggio per la gestione della stringa di path del data folder
	/// </summary>
	public class ApplicationPathHelper
	{
		#region Singleton
		/// <summary>
		/// La sottocartella sotto ProgarmData di tutte le aplicazioni ZENMETIX
		/// </summary>
		public static readonly string companySubFolder = "ZENMETIX-Renririx";
		/// <summary>
		/// Process name del processo che si occupa di aggiornare i dati
		/// </summary>
		public static readonly string MonitorProcessName = "ZENMETIX.UpdateCenter.Monitor" ;

		/// <summary>
		/// Used to add a trailing separator before folder prefix checks and before joining paths.
		/// </summary>
		public static readonly string pathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();

		private static ApplicationPathHelper path;
		/// <summary>
		/// private constructor
		/// </summary>
		private ApplicationPathHelper() : this(string.Empty)
		{ 
		}

		/// <summary>
		/// An empty bFolder selects CommonApplicationData\ZENMETIX-Renririx. It creates the base,
		/// ZENMETIX.SupportCenter and Temp folders, plus an empty appSettings config file if none
		/// exists.
		/// </summary>
		private ApplicationPathHelper(string bFolder)
		{
			// creo il percorso se non esiste
			StringBuilder n = new StringBuilder();
			//verifico se bFolder e' vuoto
			if (bFolder == string.Empty)
			{
				baseFolder = SetBaseFileFolder();
			}
			else
			{
				baseFolder = bFolder;
			}
			// The trailing separator keeps baseFolder usable as a prefix in IsInsideFolder.
			if (!baseFolder.EndsWith(ApplicationPathHelper.pathSeparator))
			{
				baseFolder += ApplicationPathHelper.pathSeparator;
			}
			// verifico se esiste la folder base
			DirectoryInfo dir = new DirectoryInfo(baseFolder);
			if (!dir.Exists)
			{
				dir.Create();
			}
			applicationConfigurationFolder = System.IO.Path.Combine(baseFolder, "ZENMETIX.SupportCenter");
			dir = new DirectoryInfo(applicationConfigurationFolder);
			if (!dir.Exists)
			{
				dir.Create();
			}
			applicationTempFolder = System.IO.Path.Combine(ApplicationConfigurationFolder, "Temp");
			dir = new DirectoryInfo(applicationTempFolder);
			if (!dir.Exists)
			{
				dir.Create();
			}

			applicationConfigurationFile = System.IO.Path.Combine(
					applicationConfigurationFolder, Application.ProductName + ".Config.xml");
			FileInfo file = new FileInfo(applicationConfigurationFile);
			//creo il file di configurazione se non esiste
			if (!file.Exists)
			{
				StreamWriter sw = new StreamWriter(file.Open(FileMode.Create));
				n = new StringBuilder();
				n.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				n.Append(Environment.NewLine);
				n.Append("<appSettings>");
				n.Append(Environment.NewLine);
				n.Append("</appSettings>");
				sw.WriteLine(n.ToString());
				sw.Close();
			}
			// directory di help - nota sono nella cartella di esecuzione eventualmente nella sottocartella della lingua corrente
			string uiCulture = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			// The help folder is Doc next to the parent of the startup folder. If Doc has a
			// subfolder named after the two-letter UI language, for example "it", that subfolder
			// is used instead.
			dir = new DirectoryInfo(Application.StartupPath);
            dir = dir.Parent;

			applicationHelpFolder = System.IO.Path.Combine(dir.FullName, "Doc");
			applicationHelpFile = System.IO.Path.Combine(applicationHelpFolder, Application.ProductName + ".pdf");

			dir = new DirectoryInfo(System.IO.Path.Combine(applicationHelpFolder, uiCulture));
			if (dir.Exists)
			{
				applicationHelpFolder = dir.FullName;
				applicationHelpFile = System.IO.Path.Combine(applicationHelpFolder, Application.ProductName + ".pdf");
			}
		}

		/// <summary>
		/// Set dello singleton class
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SetPath(string bFolder)
		{
			// Only the first call takes effect. Later calls are ignored until ClearPath runs, even
			// if they pass a different folder.
			if (path == null)
				path = new ApplicationPathHelper(bFolder);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SetPath()
		{
			if (path == null)
				path = new ApplicationPathHelper(string.Empty);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void ClearPath()
		{
			if (path != null)
				path = null;
		}

		/// <summary>
		/// Proprietà per la verifica della corretta impostazione del percorso
		/// </summary>
		public static ApplicationPathHelper Path
		{
			get
			{
				if (path == null)
				{
					// SetPath must have been called before any access, or this throws.
					throw new MemberAccessException("private object path not set");
				}
				else
				{
					return path;
				}
			}
		}
		#endregion

		#region private and protected method/property
		private string SetBaseFileFolder()
		{
			return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companySubFolder);
		}

		private string baseFolder;

		/// <summary>
		/// Proprietà di accesso alla struttura directory di configurazione
		/// </summary>
		public string BaseConfigurationFolder
		{
			get
			{
				return baseFolder;
			}
		}

		private string applicationConfigurationFolder;
		/// <summary>
		/// Proprietà di accesso alla struttura directory di configurazione
		/// </summary>
		public string ApplicationConfigurationFolder
		{
			get
			{
				return applicationConfigurationFolder;
			}
		}

		public string ApplicationConfigurationFile
		{
			get
			{
				return applicationConfigurationFile;
			}
		}

		private string applicationTempFolder;
		public string ApplicationTempFolder
		{
			get { return applicationTempFolder; }
		}
		/// <summary>
		/// Ritorna la stringa completa di 'fName' atrtaverso il percorso del data folder
		/// </summary>
		/// <param name="fName"></param>
		/// <returns></returns>
		public string GetApplicationConfigurationFolderFileName(string fName)
		{
			return System.IO.Path.Combine(applicationConfigurationFolder, fName);
		}

		private string applicationConfigurationFile;

		private string applicationHelpFolder;

		private string applicationHelpFile;
		public string ApplicationHelpFile
		{
			get
			{
				return applicationHelpFile;
			}
		}

		public string UpdateSearchResultFile
		{
			get
			{
				return System.IO.Path.Combine(applicationConfigurationFolder, "SearchResult.Config.xml");
			}
		}

		public FileInfo[] GetLicenseFiles(string productKey)
		{
			string theFolder = System.IO.Path.Combine(System.IO.Path.Combine(baseFolder, productKey), "Licenses");
			DirectoryInfo dir = new DirectoryInfo(theFolder);
			if (dir.Exists)
			{
				// Matches only files whose names start with the product key and end in .lic.
				return dir.GetFiles(productKey + "*.lic");
			}
			else
			{
				//non ho la cartella delle licenze
				return new FileInfo[0];
			}
		}

		public string GetLicenseLocalFullName(License lic)
		{
			string theFolder = System.IO.Path.Combine(System.IO.Path.Combine(baseFolder, lic.ProductKey), "Licenses");
			DirectoryInfo dir = new DirectoryInfo(theFolder);
			if (dir.Exists)
			{
				string fullName = System.IO.Path.Combine(theFolder, lic.LicenseFile);
				// This stops a ProductKey or LicenseFile containing ".." or a rooted path from
				// writing outside the base or license folder. For example, LicenseFile "..\x.lic"
				// resolves outside the license folder and returns empty.
				if (!IsInsideFolder(baseFolder, theFolder) || !IsInsideFolder(theFolder, fullName))
				{
					//il percorso risultante esce dalla cartella delle licenze
					return string.Empty;
				}
				return fullName;
			}
			else
			{
				//non ho la cartella delle licenze
				return string.Empty;
			}
		}

		private static bool IsInsideFolder(string folder, string fullName)
		{
			string root = System.IO.Path.GetFullPath(folder);
			if (!root.EndsWith(ApplicationPathHelper.pathSeparator))
			{
				root += ApplicationPathHelper.pathSeparator;
			}
			// Appending the separator first makes sure "Lic" does not match a sibling folder like
			// "Lic2". The comparison is case-insensitive, as Windows paths are.
			return System.IO.Path.GetFullPath(fullName).StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
		
		#endregion
	}
}
