using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;

namespace VelnoRio.Lib2.ProductInfo
{
	/// <summary>
	/// Attributo dell'assembly per la rilevazione delle info di prodotto
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class ProductInfoAttribute : Attribute
	{
		private String prKey;
		protected String prVersion;
		protected String autoCheck;

		#region Costruttori
		/// <summary>
		/// Costruttore
		/// </summary>
		/// <param name="prKey">Product key</param>
		/// <param name="prVersion">Versione</param>
		/// <param name="autoCheck">Chiave autoCheck</param>
		public ProductInfoAttribute(String prKey, String prVersion, String autoCheck)
		{
			this.prKey = prKey;
			this.prVersion = prVersion;
			this.autoCheck = autoCheck;
		}
		#endregion

		#region Proprietà

		/// <summary>
		/// Product key
		/// </summary>
		public String ProductKey
		{
			get
			{
				return this.prKey;
			}
		}

		/// <summary>
		/// Versione prodotto
		/// </summary>
		public String Version
		{
			get
			{
				return this.prVersion;
			}
		}

		/// <summary>
		/// autoCheck di Product Info
		/// </summary>
		public String AutoCheck
		{
			get
			{
				return this.autoCheck;
			}
		}

		#endregion
	}


	/// <summary>
	/// Classe contenente le informazioni sul prodotto
	/// </summary>
	public class ProductInfo
	{

		#region Costanti
		/// <summary>
		/// Nome qualificativo dell'azienda
		/// </summary>
		public static readonly String ZenmetixName = "ZENMETIX-Renririx";
		#endregion

		#region Membri privati
		private Assembly asm;
		private String prKey = String.Empty;
		private String prVersion = String.Empty;
		private String autoCheck = string.Empty;
		#endregion

		#region Costruttori
		/// <summary>
		/// Costruttore predefinito.
		/// Le informazioni dell'assembly (attributi) saranno lette dall'EntryPoint dell'assembly
		/// in esecuzione.
		/// </summary>
		public ProductInfo()
		{
			// GetEntryAssembly can be null, for example when hosted from unmanaged code. All three
			// readers then fail and the fields stay empty.
			this.asm = System.Reflection.Assembly.GetEntryAssembly();
			// Fallback order: a ProductInfoAttribute on the assembly wins, then the
			// "ZENMETIX/Upload" config section, then the assembly name and version. Each step runs
			// only when the one before it returns false.
			if (!this.ReadFromAttributes() && !this.ReadFromConfigurationFile())
				this.ReadFromExecutableAssembly();
		}

		/// <summary>
		/// Costruttore. Crea sulla base dei parametri, senza andare cercare la versione
		/// da assembly
		/// </summary>
		/// <param name="key">Chiave prodotto</param>
		/// <param name="vers">Versione</param>
		public ProductInfo(String key, String vers)
		{
			this.prKey = key;
			this.prVersion = vers;
			// The check code is the hash of "key.version". For key "Abc" and version "1.0" the
			// hashed text is "Abc.1.0" in UTF-8.
			this.autoCheck = GetHashedBase64Text(prKey + "." + prVersion);
		}

		/// <summary>
		/// Costruttore.
		/// Le informazioni dell'assembly (attributi) saranno lette da un oggetto.
		/// </summary>
		/// <param name="type">Istanza di un oggetto appartenente ad un assembly contenente
		/// le info di prodotto</param>
		public ProductInfo(Type type)
		{
			this.asm = type.Assembly;
			if (!this.ReadFromAttributes() && !this.ReadFromConfigurationFile())
				this.ReadFromExecutableAssembly();
		}

		/// <summary>
		/// Costruttore.
		/// Le informazioni saranno lette dai metadati dell'EntryPoint dell'assembly
		/// in esecuzione.
		/// </summary>
		/// <param name="forceReadFromAsm">Forza la lettura delle info dai metadati 
		/// dell'assembly in esecuzione</param>
		public ProductInfo(bool forceReadFromAsm)
		{
			this.asm = System.Reflection.Assembly.GetEntryAssembly();
			// The flag's value is never read. Either value skips the attribute and configuration
			// lookups.
			this.ReadFromExecutableAssembly();
		}

		/// <summary>
		/// Costruttore.
		/// Le informazioni saranno lette dai metadati dell'assembly specificato
		/// </summary>
		/// <param name="asm">Assembly</param>
		public ProductInfo(Assembly asm)
		{
			this.asm = asm;
			this.ReadFromExecutableAssembly();
		}
		#endregion

		#region Metodi privati
		/// <summary>
		/// Tenta di rilevare le info dagli attributi dell'assembly
		/// </summary>
		/// <returns>True se tutto OK, false se non trova info di prodotto</returns>
		private bool ReadFromAttributes()
		{
			try
			{
				// The first ProductInfoAttribute found is used, and any others are ignored.
				// Reflection errors count as "not found" so the next fallback runs.
				Attribute[] attrs = System.Attribute.GetCustomAttributes(asm, true);
				if (attrs != null)
				{
					foreach(Attribute attr in attrs)
					{
						if (attr is ProductInfoAttribute)
						{
							ProductInfoAttribute prInfo = (ProductInfoAttribute)attr;
							this.prKey = prInfo.ProductKey;
							this.prVersion = prInfo.Version;
							this.autoCheck = prInfo.AutoCheck;
							return true;
						}
					}
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Tenta di rilevare le info di base dal nome dell'assembly
		/// </summary>
		private void ReadFromExecutableAssembly()
		{
			try
			{
				AssemblyName aName = this.asm.GetName();
				this.prVersion = aName.Version.ToString();
				this.prKey = aName.Name;
				// Same derivation as the two-argument constructor, so a check code built from the
				// assembly name matches one built from the same key and version given explicitly.
				this.autoCheck = this.GetHashedBase64Text(prKey + "." + prVersion);
			
			}
			catch{}
		}

		/// <summary>
		/// Lettura info di prodotto da file di congifurazione dell'AppDomain
		/// </summary>
		private bool ReadFromConfigurationFile()
		{
			try
			{
				// GetConfig returns null when the section is absent, so the indexer throws and the
				// catch returns false. When the section exists but a key is missing, the field
				// becomes null and true is still returned.
				System.Collections.Specialized.NameValueCollection settings =
					(System.Collections.Specialized.NameValueCollection) System.Configuration.ConfigurationSettings.GetConfig("ZENMETIX/Upload");
				this.prKey = settings["ProductName"];
				this.prVersion = settings["ProductVersion"];
				this.autoCheck = settings["ProductKey"];
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Restituisce la codifica Base64 dell'hash (algoritmo predefinito) di un testo
		/// </summary>
		/// <param name="txt">Testo</param>
		/// <returns>Hash codificato in Base64</returns>
		private String GetHashedBase64Text(String txt)
		{
			// Create() with no name gives the platform's default algorithm, so the check code
			// depends on that default and not on a fixed algorithm.
			System.Security.Cryptography.HashAlgorithm cp = System.Security.Cryptography.HashAlgorithm.Create();
			byte[] pPlain = System.Text.Encoding.UTF8.GetBytes(txt);
			byte[] pHashed = cp.ComputeHash(pPlain);
			return System.Convert.ToBase64String(pHashed);
		}
		#endregion

		#region Proprietà
		/// <summary>
		/// Product key del prodotto
		/// </summary>
		public String ProductKey
		{
			get
			{
				return this.prKey;
			}
			set
			{
				this.prKey = value;
			}
		}

		/// <summary>
		/// Versione prodotto
		/// </summary>
		public String Version
		{
			get
			{
				return this.prVersion;
			}
			set
			{
				this.prVersion = value;
			}
		}

		/// <summary>
		/// autoCheck key del prodotto
		/// </summary>
		public String AutoCheck
		{
			get
			{
				return this.autoCheck;
			}
			set
			{
				this.autoCheck = value;
			}
		}

		/// <summary>
		/// Path completa per la sotto chiave di registro del prodotto (dipende dai dati di prodotto locali)
		/// </summary>
		[Vallerio.AppSettings.NotSaveableAttributes()]
		public String RegSoftwareSubKey
		{
			get
			{
				// Gives "Software\ZENMETIX-Renririx\<key>", relative to whichever registry hive
				// the caller opens.
				StringBuilder path = new StringBuilder(@"Software\");
				path.Append(ProductInfo.ZenmetixName);
				path.Append(@"\");
				path.Append(this.prKey);
				return path.ToString();
			}
		}

		/// <summary>
		/// Data path comune (con gestione)
		/// </summary>
		[Vallerio.AppSettings.NotSaveableAttributes()]
		public String CommonDataPath
		{
			get
			{
				// Each property read creates the folder under the common application data path if
				// it is missing, then its per-product subfolder. Reading the property therefore
				// writes to disk.
				StringBuilder commonDataPath = new StringBuilder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductInfo.ZenmetixName));
				DirectoryInfo zenmetixBasePath = new DirectoryInfo(commonDataPath.ToString());
				if (!zenmetixBasePath.Exists)
					zenmetixBasePath.Create();
				// The product folder name is the product key, so a null or empty key makes the
				// path end with a separator and points at the base folder.
				commonDataPath.Append(@"\");
				commonDataPath.Append(this.prKey);
				DirectoryInfo zenmetixProductPath = new DirectoryInfo(commonDataPath.ToString());
				if (!zenmetixProductPath.Exists)
					zenmetixProductPath.Create();
				return commonDataPath.ToString();
			}
		}
		#endregion

		#region Metodi
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			StringBuilder rep = new StringBuilder();
			rep.Append((@"ProductKey: " + this.ProductKey + System.Environment.NewLine));	
			// A null AutoCheck, for example from a config section without "ProductKey", throws
			// NullReferenceException here.
			rep.Append((@"AutoCheck: " + this.AutoCheck.ToString() + System.Environment.NewLine));
			rep.Append((@"CurVersion: " + this.Version + System.Environment.NewLine));
			return rep.ToString();
		}
		#endregion

	}
}
