using System;
using System.Text;
using Vallerio.AppSettings;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace VelnoRio.Lib2.ProductBase
{
    /// <summary>
    /// Tipo di aggiornamento:
    /// Facoltativo = Ignorabile senza danni, l'utente non sente la necessità.
    /// raccomandato = necessario, non ignorabile a lungo, si consiglia l'utente di eseguirlo.
    /// Necessario = si vieta l'esecuzione di versioni inferiori. 
    /// (es. il db deve essere alla stessa versione della app)
    /// </summary>
    public enum UpgradeLevelEnum
    {
        /// <summary>
        /// The members are declared in order of growing urgency, so Marginal &lt; Recommended &lt;
        /// Necessary when compared as numbers.
        /// </summary>
        Marginal,   //0
        Recommended,//1
        Necessary   //2
    }
    /// <summary>
    /// Mantiene la collezione delle versioni
    /// </summary>
    [Serializable()]
    public class VersionProperties : IComparable
    {
        protected UpgradeLevelEnum upgradeLevel;
        protected List<VersionUrl> urls;
        protected string textVersion = String.Empty;// è la versione
        protected DateTime relDate = DateTime.Now;  // data di rilascio 
        /// <summary>
        /// Same rule as textVersion: FreeUpgradeFromVersion parses this text on every read.
        /// </summary>
        protected string textUpgradeFromVersion = String.Empty;// versione da cui si può fare upgrade
        /// <summary>
        /// Costruttore di prodotto usato per creare una versione
        /// di poco conto.
        /// </summary>
        public VersionProperties(Version v, DateTime d, Version freeUpgFrom, UpgradeLevelEnum level)
        {
            // Both v and freeUpgFrom must be non-null, because ToString is called on them.
            this.urls = new List<VersionUrl>();
            this.textVersion = v.ToString();
            this.relDate = d;
            this.textUpgradeFromVersion = freeUpgFrom.ToString();
            this.upgradeLevel = level;
        }
        /// <summary>
        /// Costruttore vuoto
        /// </summary>
        public VersionProperties()
        {
            // The list starts empty rather than null, so GetUrl, ToString and UrlsToArray work
            // before any url is added.
            this.urls = new List<VersionUrl>();
        }
        /// <summary>
        /// Torna una versione vuota, usata per valori di ritorno
        /// di metodi
        /// </summary>
        /// <returns></returns>
        public static VersionProperties GetEmptyVersion()
        {
            VersionProperties v = new VersionProperties(new Version(0, 0, 0, 0), DateTime.MinValue,
                new Version(0, 0, 0, 0), UpgradeLevelEnum.Marginal);
            // It carries one url with empty fields and size 0, so reading Urls[0] on an empty
            // version does not fail.
            v.Urls.Add(new VersionUrl(String.Empty, String.Empty, string.Empty, string.Empty,0));
            return v;
        }
        /// <summary>
        /// torna il versionurl in base ai settori locali
        /// </summary>
        /// <param name="localCode"></param>
        /// <returns></returns>
        public VersionUrl LocalUrl(string localCode)
        {
            // The entry for localCode is preferred. Otherwise the "en" entry is used, and the
            // result is null when neither exists.
            VersionUrl u=null;
            u = GetUrl(localCode);
            if (u == null)
            {
                u = GetUrl(VersionUrl.defaultCode);
            }
            return u;
        }
        /// <summary>
        /// Cerca i parametri di download in base al codice locale
        /// </summary>
        /// <param name="localCode"></param>
        /// <returns></returns>
        private VersionUrl GetUrl(string localCode)
        {
            foreach (VersionUrl url in urls)
            {
                // The match ignores case, so "EN" and "en" are the same code. With duplicate
                // codes, the first entry in the list wins.
                if (String.Compare(url.LocalCode, localCode,true) == 0)
                {
                    return url;
                }
            }
            return null;
        }
        #region public methods
        /// <summary>
        /// Verifica se la versione è vuota
        /// </summary>
        [NotSaveableAttributes()]
        public bool IsEmpty
        {
            get
            {
                // This is an exact text match. "0.0" or "0.0.0" is not reported as empty.
                if (String.Compare(textVersion, "0.0.0.0") == 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Rappresenta la versione corrente
        /// </summary>
        [XmlIgnore]
        [NotSaveableAttributes()]
        public Version ReleaseVersion
        {
            get
            {
                // Each read returns a newly parsed Version, so changing the returned object does
                // not change this entry.
                return new Version(this.textVersion);
            }
            set
            {
                this.textVersion = value.ToString();
            }
        }
        /// <summary>
        /// Rappresenta la versione corrente in formato testo
        /// </summary>
        public string TextVersion
        {
            get
            {
                return this.textVersion;
            }
            set
            {
                this.textVersion = value;
            }
        }
        /// <summary>
        /// Rappresenta i giornio di rilascio
        /// </summary>
        public DateTime ReleaseDate
        {
            get
            {
                return this.relDate;
            }
            set
            {
                this.relDate = value;
            }
        }
        /// <summary>
        /// Rappresenta la versione distribuita in formato testo da cui
        /// si puo fare l'upgrade
        /// </summary>
        public string TextUpgradeFromVersion
        {
            get
            {
                return this.textUpgradeFromVersion;
            }
            set
            {
                this.textUpgradeFromVersion = value;
            }
        }
        /// <summary>
        /// Rappresenta la versione distribuita
        /// </summary>
        [XmlIgnore]
        [NotSaveableAttributes()]
        public Version FreeUpgradeFromVersion
        {
            get
            {
                return new Version(this.textUpgradeFromVersion);
            }
            set
            {
                this.textUpgradeFromVersion = value.ToString();
            }
        }
        /// <summary>
        /// Rappresenta il livello di upgrade dalla versione precedente
        /// per far capire all'utente se fare riparazioni o meno e 
        /// quanto urgentemente
        /// </summary>
        public UpgradeLevelEnum UpgradeLevel
        {
            get
            {
                return this.upgradeLevel;
            }
            set
            {
                this.upgradeLevel = value;
            }
        }

        /// <summary>
        /// Lista degli url di download per le lingue
        /// </summary>
        [XmlIgnore]
        [IListObjectTypeAttributes(typeof(VersionUrl))]
        public List<VersionUrl> Urls
        {
            get
            {
                return urls;
            }
            set
            {
                urls = value;
            }
        }
        /// <summary>
        /// Urls is XmlIgnore, so XmlSerializer reads and writes the download links through this
        /// array.
        /// </summary>
        [NotSaveableAttributes()]
        public VersionUrl[] UrlsToArray
        {
            get
            {
                // This returns a copy. Editing the array does not change the list.
                return urls.ToArray();
            }
            set
            {
                // The setter refills the existing list rather than replacing it, so references
                // already taken to Urls see the new contents. A null value throws.
                urls.Clear();
                foreach(VersionUrl vu in value )
                {
                    urls.Add(vu);
                }
            }
        }
        /// <summary>
        /// Ridefinisce lo IcomparableObject per il sort
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            VersionProperties v = obj as VersionProperties;
            // Null or any other type counts as smaller, so this entry sorts after it.
            if (v == null)
            {
                return 1;
            }
            // Only the release version is compared; date, level and urls are ignored. Two entries
            // with the same version compare equal, and List.Sort does not keep their relative
            // order.
            Version thisV = new Version(this.textVersion);

            return thisV.CompareTo(v.ReleaseVersion) ;
        }
        #endregion

        #region public ovverider
        /// <summary>
        /// Rappresenta l'oggetto
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("version: " + this.TextVersion + System.Environment.NewLine);
            s.Append("versionForm: " + this.TextUpgradeFromVersion + System.Environment.NewLine);
            s.Append("date: " + this.ReleaseDate.ToString() + System.Environment.NewLine);
            s.Append("level: " + this.UpgradeLevel.ToString() + System.Environment.NewLine);

            foreach (VersionUrl uv in this.urls)
            {
                s.Append("---VER URL ---" + System.Environment.NewLine);
                s.Append(uv.ToString() + System.Environment.NewLine);
            }
            return s.ToString();
        }
        #endregion
    }
}
