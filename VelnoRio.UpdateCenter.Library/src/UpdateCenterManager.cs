using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

using Vallerio.AppSettings;
using VelnoRio.Lib2.ProductBase;
using VelnoRio.Lib2.ProductInfo;
using VelnoRio.Lib2.Update;
using VelnoRio.SupportCenter.Communication;

namespace VelnoRio.UpdateCenter.Library
{
    /// <summary>
    /// Finds the installed products in the registry, asks the update service for their versions
    /// and keeps the result of the last search, shared by the update center and its monitor.
    /// A search runs on a worker thread, which raises the events.
    /// </summary>
    public class UpdateCenterManager
    {
        /// <summary>
        /// State of the last search
        /// </summary>
        public enum ProductStatusValues
        {
            /// <summary>
            /// No search done yet, or a search is running
            /// </summary>
            SearchNow,
            /// <summary>
            /// Some product can be updated
            /// </summary>
            NewUpdates,
            /// <summary>
            /// Some product, not all, ended in error
            /// </summary>
            OneOnErrors,
            /// <summary>
            /// Every product ended in error
            /// </summary>
            AllInErrors,
            /// <summary>
            /// No product to update
            /// </summary>
            UpdateOk,
            /// <summary>
            /// The monitor's name for NewUpdates
            /// </summary>
            UpdateWarning = NewUpdates
        }

        // Product keys written by the installers; Products holds the values code = product key.
        private const string RegistryRoot = @"SOFTWARE\ZENMETIX-Renririx\";
        private const string Wow6432Root = @"SOFTWARE\Wow6432Node\ZENMETIX-Renririx\";

        /// <summary>
        /// Window messages exchanged by the update center and its monitor (WM_APP + n)
        /// </summary>
        public readonly int RELOAD_MESSAGE = 0x8001;
        public readonly int REFRESH_MESSAGE = 0x8002;
        public readonly int RELOADSETTINGS_MESSAGE = 0x8003;

        public event EventHandler SearchStarted;
        public event EventHandler SearchCompleted;
        public event EventHandler FindProductsSearchCompleted;
        public event EventHandler SingleProductStartSearch;
        public event EventHandler SingleProductSearchCompleted;

        private List<InstalledProduct> products = new List<InstalledProduct>();
        private ProductStatusValues productStatus = ProductStatusValues.SearchNow;
        private DateTime lastScan = DateTime.MinValue;
        private CommunicationSettings comSettings = new CommunicationSettings();
        private string errorMessage = string.Empty;

        // Search state: a stop gives back the products and status held before the search.
        private object sync = new object();
        private Thread worker;
        private volatile bool stop;
        private UpdateManager current;
        private List<InstalledProduct> previousProducts;
        private ProductStatusValues previousStatus;

        #region Costruttore
        /// <summary>
        /// Reads the communication settings and the result of the last search
        /// </summary>
        public UpdateCenterManager()
        {
            ReadCommSettings();
            Read();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the products found by the last search
        /// </summary>
        [IListObjectTypeAttributes(typeof(InstalledProduct))]
        public List<InstalledProduct> Products
        {
            get { return products; }
            set { products = value; }
        }

        /// <summary>
        /// Gets or sets the state of the last search
        /// </summary>
        public ProductStatusValues ProductStatus
        {
            get { return productStatus; }
            set { productStatus = value; }
        }

        /// <summary>
        /// Gets or sets the time of the last completed search
        /// </summary>
        public DateTime LastScan
        {
            get { return lastScan; }
            set { lastScan = value; }
        }

        [NotSaveableAttributes()]
        public CommunicationSettings ComSettings
        {
            get { return comSettings; }
        }

        /// <summary>
        /// Gets the last error message
        /// </summary>
        [NotSaveableAttributes()]
        public string ErrorMessage
        {
            get { return errorMessage; }
        }
        #endregion

        #region Settings and result
        public bool ReadCommSettings()
        {
            return comSettings.Read();
        }

        public void WriteCommSettings()
        {
            comSettings.Write();
        }

        /// <summary>
        /// Reads the result of the last search; false when there is none
        /// </summary>
        public bool Read()
        {
            try
            {
                ComplexSettings.Read(PathHelper.Path.UpdateSearchResultFile, this);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Saves the result of the search
        /// </summary>
        public void Write()
        {
            ComplexSettings.Write(PathHelper.Path.UpdateSearchResultFile, this);
        }
        #endregion

        #region Search
        /// <summary>
        /// True when the days to wait (communication settings) have passed since the last search
        /// </summary>
        public bool IsTimeToFindUpdates()
        {
            TimerManager tm = new TimerManager(new ProductInfo(PathHelper.ProductKey, string.Empty));
            tm.LastCheckData = lastScan;
            tm.DaysToWait = comSettings.DaysToWait;
            return tm.CheckToUpdate();
        }

        /// <summary>
        /// Starts a search of updates when it is time to; true when the search started
        /// </summary>
        public bool ScheduledSearchOfUpdates()
        {
            if (!IsTimeToFindUpdates())
                return false;
            return ManualSearchOfUpdates();
        }

        /// <summary>
        /// Starts a search of updates for every installed product; false when a search is running
        /// </summary>
        public bool ManualSearchOfUpdates()
        {
            return Start(Search);
        }

        /// <summary>
        /// Starts a search of updates for one product; false when a search is running
        /// </summary>
        public bool ManualSingleSearchOfUpdate(InstalledProduct p)
        {
            return Start(delegate { SearchSingle(p); });
        }

        /// <summary>
        /// Stops the running search: its result is dropped and the last one comes back
        /// </summary>
        public void StopFindingUpdates()
        {
            lock (sync)
            {
                if (worker == null || !worker.IsAlive)
                    return;
                stop = true;
                products = previousProducts;
                productStatus = previousStatus;
                if (current != null)
                    current.AbortGetUpgrade();
            }
        }

        private bool Start(ThreadStart job)
        {
            lock (sync)
            {
                if (worker != null && worker.IsAlive)
                    return false;
                stop = false;
                previousProducts = products;
                previousStatus = productStatus;
                worker = new Thread(delegate()
                {
                    // Handlers marshal with Invoke, which throws once their form is gone.
                    try
                    {
                        job();
                    }
                    catch (Exception ex)
                    {
                        errorMessage = ex.Message;
                    }
                });
                worker.IsBackground = true;
                worker.Start();
                return true;
            }
        }

        private void Search()
        {
            lock (sync)
            {
                if (stop)
                    return;
                productStatus = ProductStatusValues.SearchNow;
            }
            Raise(SearchStarted, EventArgs.Empty);
            comSettings.Read();
            List<InstalledProduct> found = FindProducts();
            lock (sync)
            {
                if (stop)
                    return;
                products = found;
            }
            Raise(FindProductsSearchCompleted, EventArgs.Empty);
            foreach (InstalledProduct p in found)
            {
                if (stop)
                    return;
                SearchSingle(p);
            }
            lock (sync)
            {
                if (stop)
                    return;
                lastScan = DateTime.Now;
                previousStatus = productStatus = GetProductStatus(found);
                previousProducts = found;
            }
            try
            {
                Write();
            }
            catch (Exception ex)
            {
                // The result stands even when it cannot be saved
                errorMessage = ex.Message;
            }
            Raise(SearchCompleted, EventArgs.Empty);
        }

        private void SearchSingle(InstalledProduct p)
        {
            Raise(SingleProductStartSearch, new SingleProductSearchEventArgs(p));
            SearchProduct(p);
            Raise(SingleProductSearchCompleted, new SingleProductSearchEventArgs(p));
        }

        /// <summary>
        /// Asks the update service for the versions of the product and sets its status
        /// </summary>
        private void SearchProduct(InstalledProduct p)
        {
            if (!p.Exists)
            {
                p.UpdateStatus = UpdateStatuses.Error;
                p.ErrorMessage = "No process of the product found in " + p.InstPath;
                return;
            }
            ManualResetEvent done = new ManualResetEvent(false);
            UpdateManager um = new UpdateManager(p.ZENMETIXProductInfo, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, comSettings.WebServiceProxy);
            um.GetVersionCompleted += delegate(object sender, EventArgs e)
            {
                p.AvailableVersions = ((GetVersionCompletedEventArgs)e).Versions;
                p.UpdateStatus = GetStatus(p);
                p.ErrorMessage = string.Empty;
                done.Set();
            };
            um.GetVersionOnError += delegate(object sender, EventArgs e)
            {
                p.UpdateStatus = UpdateStatuses.Error;
                p.ErrorMessage = ((GetVersionOnErrorEventArgs)e).ExError.Message;
                done.Set();
            };
            um.GetVersionAborted += delegate { done.Set(); };
            lock (sync)
            {
                if (stop)
                {
                    p.UpdateStatus = UpdateStatuses.Aborted;
                    return;
                }
                current = um;
                um.StartAsyncRequest();
            }
            done.WaitOne();
            lock (sync)
            {
                current = null;
                if (stop)
                    p.UpdateStatus = UpdateStatuses.Aborted;
            }
            um.Dispose();
        }

        /// <summary>
        /// Status from the versions (as the update dialog, FormUpdate): [0] is the last version, [1] the
        /// free upgrade for the installed version, empty when there is none.
        /// </summary>
        private static UpdateStatuses GetStatus(InstalledProduct p)
        {
            VersionProperties[] v = p.AvailableVersions;
            if (v[0].ReleaseVersion.CompareTo(new Version(p.ZENMETIXProductInfo.Version)) <= 0)
                return UpdateStatuses.Updated;
            if (!v[1].IsEmpty)
                return v[0].CompareTo(v[1]) > 0 ? UpdateStatuses.Updatable : UpdateStatuses.UpdatableToLastVersion;
            return UpdateStatuses.NotUpdatable;
        }

        /// <summary>
        /// Errors first, then updates; products that are no longer installed don't count
        /// </summary>
        private static ProductStatusValues GetProductStatus(List<InstalledProduct> list)
        {
            int count = 0, errors = 0;
            bool updates = false;
            foreach (InstalledProduct p in list)
            {
                if (!p.Exists)
                    continue;
                count++;
                if (p.UpdateStatus == UpdateStatuses.Error)
                    errors++;
                else if (p.UpdateStatus == UpdateStatuses.Updatable || p.UpdateStatus == UpdateStatuses.UpdatableToLastVersion)
                    updates = true;
            }
            if (errors > 0)
                return errors == count ? ProductStatusValues.AllInErrors : ProductStatusValues.OneOnErrors;
            return updates ? ProductStatusValues.NewUpdates : ProductStatusValues.UpdateOk;
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
        #endregion

        #region Registry
        /// <summary>
        /// The products registered in Products, with their processes
        /// </summary>
        private List<InstalledProduct> FindProducts()
        {
            List<InstalledProduct> list = new List<InstalledProduct>();
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RegistryRoot + "Products"))
            {
                if (rk == null)
                    return list;
                foreach (string code in rk.GetValueNames())
                {
                    InstalledProduct p = new InstalledProduct();
                    p.Code = code;
                    p.KeyName = rk.GetValue(code).ToString();
                    RefreshSltnLibraryProcess(p);
                    list.Add(p);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads again the product's registry entry (installation path and version from the
        /// machine, main process from the current user) and searches its processes.
        /// </summary>
        public void RefreshSltnLibraryProcess(InstalledProduct p)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(RegistryRoot + p.KeyName);
            if (rk == null)
                rk = Registry.LocalMachine.OpenSubKey(Wow6432Root + p.KeyName);
            if (rk != null)
            {
                p.InstPath = (string)rk.GetValue("InstPath", string.Empty);
                p.RegistryVersion = (string)rk.GetValue("Version", p.RegistryVersion);
                rk.Close();
            }
            rk = Registry.CurrentUser.OpenSubKey(RegistryRoot + p.KeyName);
            if (rk != null)
            {
                p.RegistryMainProcess = (string)rk.GetValue("MainProcess", string.Empty);
                p.RegistryMainProcessSubPath = (string)rk.GetValue("MainProcessSubPath", string.Empty);
                rk.Close();
            }
            p.SearchProcesses();
        }

        /// <summary>
        /// Removes the product's entries from the registry (its Products value and its key) and
        /// from the saved result.
        /// </summary>
        public bool CleanRegistryEntry(InstalledProduct p)
        {
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RegistryRoot + "Products", true))
                {
                    if (rk != null)
                        rk.DeleteValue(p.Code, false);
                }
                Registry.LocalMachine.DeleteSubKeyTree(RegistryRoot + p.KeyName, false);
                Registry.LocalMachine.DeleteSubKeyTree(Wow6432Root + p.KeyName, false);
                products.Remove(p);
                Write();
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
