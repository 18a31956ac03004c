using System;
using System.Collections.Generic;
using System.Text;
using Vallerio.AppSettings;

namespace VelnoRio.Lib2.ProductBase
{
    public class Product
    {
        protected string productKey;
        protected string curVersion;
        protected List<VersionProperties> versions;

        public Product()
        {
            versions = new List<VersionProperties>();
        }
        /// <summary>
        /// torna l'ultima versione
        /// </summary>
        /// <returns></returns>
        public VersionProperties GetLastVersion()
        {
            // Sorting is ascending by release version and reorders Versions in place, so the last
            // item is the newest. On an empty list the index is -1 and an
            // ArgumentOutOfRangeException is thrown.
            this.versions.Sort();
            return versions[versions.Count-1];
        }

        /// <summary>
        /// Torna la prossima versione a partire dalla versione passatagil'oggetto
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public VersionProperties GetVersionToUpgrade(Version v)
        {
            this.versions.Sort();
            // This is only a probe that holds v as its release version, so CompareTo can be used
            // against each entry.
            VersionProperties vp = VersionProperties.GetEmptyVersion();
            vp.ReleaseVersion = v;

            // The loop walks from newest to oldest, so the first hit is the highest version above
            // v whose free-upgrade threshold is at or below v. Example: v = 2.1 with 3.0 (from
            // 2.5) and 2.4 (from 2.0) returns 2.4, because 2.5 > 2.1 rules out 3.0.
            for (int ciclo = versions.Count-1; ciclo >= 0; ciclo--)
            {
                VersionProperties vCur = versions[ciclo];
                // verifica se la versione corrente è maggiore dell'input
                // versione rilascio maggiore, quella di upgrade minore uguale dell,input
                if ((vCur.CompareTo(vp) > 0) && (vCur.FreeUpgradeFromVersion.CompareTo(v) <= 0))
                {
                    return vCur;
                }
            }
            // When nothing qualifies, an empty version is returned instead of null; callers test
            // IsEmpty.
            return VersionProperties.GetEmptyVersion();
        }
        #region LoadSave
        /// <summary>
        /// carica le impostazioni
        /// </summary>
        public void Read(string fName)
        {
            // This fills this object's properties, Versions included, from the file through
            // ComplexSettings.
            ComplexSettings.Read(fName, this);
        }
        #endregion
        #region variabili pubbliche
        /// <summary>
        /// Rappresenta il codice del prodotto (es Prodotto1 es DAS3)
        /// </summary>
        public string ProductKey
        {
            get
            {
                return productKey;
            }
            set
            {
                productKey = value;
            }
        }
        /// <summary>
        /// Rappresenta la versione corrente (es 3.0.2.30)
        /// </summary>
        public string CurrentVersion
        {
            // This is stored as plain text and never parsed or compared here.
            get
            {
                return this.curVersion;
            }
            set
            {
                this.curVersion = value;
            }
        }

        /// <summary>
        /// Rappresenta le versioni precedenti
        /// </summary>
        [IListObjectTypeAttributes(typeof(VersionProperties))]
        public List<VersionProperties> Versions
        {
            get
            {
                return this.versions;
            }
            set
            {
                this.versions = value;
            }
        }
        #endregion
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("productKey: " + ProductKey + System.Environment.NewLine);
            s.Append("currentVersion: " + CurrentVersion + System.Environment.NewLine);

            if (this.versions != null)
            {
                foreach (VersionProperties vp in Versions)
                {
                    s.Append("---VERSIONS---");
                    s.Append("ver: " + vp.ToString() + System.Environment.NewLine);
                }
            }

            return s.ToString();
        }
    }
}
