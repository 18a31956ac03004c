/*
 * Keeps one process-wide instance that works out, and creates where missing, the folders and files
 * the monitor uses. These are a base folder (either given or under common application data), a
 * configuration subfolder with a Temp folder inside it, an XML settings file seeded with an empty
 * appSettings root, and a help PDF path that prefers a folder for the current UI language. Callers
 * must call SetPath first, because the Path property throws until an instance exists.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace VelnoRio.UpdateCenter.Monitor
{
	public class ApplicationPathHelper
	{
		static readonly string companySubFolder = "ZENMETIX-Renririx";
		public static readonly string UIProcessName = "ZENMETIX.UpdateCenter";
		public static readonly string UIProcessFileName = "ZENMETIX.UpdateCenter.exe";

		static readonly string pathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
		
		private static ApplicationPathHelper path;

		private string baseFolder;
		private string applicationConfigurationFolder;
		private string applicationHelpFolder;
		private string applicationTempFolder;

		private string applicationConfigurationFile;
		
		private string applicationHelpFile;

		
		private ApplicationPathHelper() : this(string.Empty) { }

		private ApplicationPathHelper(string bFolder)
		{
			StringBuilder sb = new StringBuilder();
			// An empty argument selects the default base folder from SetBaseFileFolder.
			if (bFolder == string.Empty)
		     		baseFolder = SetBaseFileFolder();
			else
				baseFolder = bFolder;

			// A trailing separator is added so the base folder always ends with one, e.g.
			// "C:\Data" becomes "C:\Data\".
			if (!baseFolder.EndsWith(pathSeparator))
				baseFolder += pathSeparator;

			DirectoryInfo di = new DirectoryInfo(baseFolder);

			if ( !di.Exists )
				di.Create();

			applicationConfigurationFolder = System.IO.Path.Combine(baseFolder,"ZENMETIX.SupportCenter");
			di = new DirectoryInfo(applicationConfigurationFolder);
			if (!di.Exists)
				di.Create();

			// Uses the property, which already returns the configuration folder assigned just
			// above.
			applicationTempFolder = System.IO.Path.Combine(ApplicationConfigurationFolder,"Temp");
			di = new DirectoryInfo(applicationTempFolder);
			if (!di.Exists)
				di.Create();

			applicationConfigurationFile = System.IO.Path.Combine(applicationConfigurationFolder, UIProcessName + ".Config.xml");
			FileInfo fi = new FileInfo(applicationConfigurationFile);
			StreamWriter sw;

			// The file is only written when missing, so existing settings survive later runs.
			if (!fi.Exists)
			{
				sw = new StreamWriter( fi.Open(FileMode.Create) );
				sb = new StringBuilder();
				sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				sb.Append(Environment.NewLine);
				sb.Append("<appSettings>");
				sb.Append(Environment.NewLine);
				sb.Append("</appSettings>");
				sw.WriteLine(sb.ToString());
				sw.Close();
			}
			
			

			//********* try to init help support ***************
			string langSubPath = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			// Help sits in a Doc folder beside the startup folder, e.g. startup "...\App\bin"
			// gives "...\App\Doc".
			di = new DirectoryInfo(Application.StartupPath).Parent;
			applicationHelpFolder = System.IO.Path.Combine(di.FullName,"Doc");
			applicationHelpFile = System.IO.Path.Combine(applicationHelpFolder, Application.ProductName + ".pdf");
			
			
			// If a subfolder named for the two-letter UI language exists, e.g. "de", both help
			// folder and file switch to it; whether the PDF itself exists is not checked.
			di = new DirectoryInfo(System.IO.Path.Combine(applicationHelpFolder, langSubPath));
			
			if ( di.Exists )
			{
				applicationHelpFolder = di.FullName;
				applicationHelpFile = System.IO.Path.Combine(applicationHelpFolder, Application.ProductName + ".pdf");
			}
		}




		/// <summary>
		/// For static methods, Synchronized locks on the type, so concurrent first calls build only
		/// one instance; later calls keep it even with a different folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SetPath(string bFolder)
		{
			if (path == null)
				path = new ApplicationPathHelper(bFolder);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SetPath()
		{
			if (path == null)
				path = new ApplicationPathHelper(string.Empty);
		}

		/// <summary>
		/// Dropping the instance lets the next SetPath rebuild it, recreating any missing folders.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void ClearPath()
		{
			if (path != null)
				path = null;
		}

		public static ApplicationPathHelper Path{
			get
			{
				if (path == null)
					throw new MemberAccessException("private object path not set");
				return path;
			}
		}
		
		private string SetBaseFileFolder()
		{
			return System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), companySubFolder);
		}
		

		public string BaseConfigurationFolder
		{
			get{ return this.baseFolder; }
		}

		public string ApplicationConfigurationFolder
		{
			get{ return this.applicationConfigurationFolder; }
		}

		public string ApplicationConfigurationFile
		{
			get{ return this.applicationConfigurationFile; }
		}

		/// <summary>
		/// Built on each read; the file is neither created nor checked.
		/// </summary>
		public string UpdateSearchResultFile
		{
			get{ return System.IO.Path.Combine(this.applicationConfigurationFolder, "SearchResult.Config.xml" ) ; }
		}

		public string UIProcess
		{
			get{ return System.IO.Path.Combine(Application.StartupPath, UIProcessFileName); }
		}

		public string GetApplicationConfigurationFolderFileName( string fName )
		{
			return System.IO.Path.Combine(this.applicationConfigurationFolder,fName);
		}

		public string ApplicationHelpFile
		{
			get{ return this.applicationHelpFile; }
		}
	}
}
