/*
 * Drives the license window: reads installed products from the registry, collects each product's
 * license files, groups those licenses by data logger and has the LicenseForm display them.
 * Import, download and command-line start all end in one path that opens a license archive, reads
 * its manifest and shows LicenseExportForm before reloading. Export and the report use the grouped
 * loggers, so they see content only after Refresh has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using VelnoRio.LicenseCenter.Properties;

using VelnoRio.Lib2.Controls;
using VelnoRio.Lib2.Utilities;
using VelnoRio.SupportCenter.Communication;

using Microsoft.Win32;

namespace VelnoRio.LicenseCenter
{
    public class Manager
    {
        #region Local Variables

        /// <summary>
        /// Owning window; its file dialogs and cursor are used directly by these methods.
        /// </summary>
        private LicenseForm lf;
        private bool importing;
        private List<Product> products;
        private Dictionary<string, DataLogger> loggers;

        #endregion

        #region Constructor

        public Manager(LicenseForm lf)
        {
            this.lf = lf;
            products = new List<Product>();
            loggers = new Dictionary<string, DataLogger>();
        }

        #endregion

        #region Scanning procedures
        public void AutoStart(string[] args)
        {
            // Only the first argument is used, and at least one must be present; a path that does
            // not exist is ignored without a message.
            FileInfo fi = new FileInfo(args[0]);
            if (fi.Exists && !importing)
            {
                Import(fi.FullName);
            }
        }

        /// <summary>
        /// Order matters: products and their licenses must be loaded before grouping by logger, and
        /// the form is filled last from the rebuilt collections.
        /// </summary>
        public void Refresh()
        {
            this.LoadLicenses();
            this.GetDataLoggerLicenses();
            this.lf.Fill();
        }
        #endregion

        #region Public Procedures

        public void Export()
        {
            var fe = new LicenseExportForm(this.loggers);
            fe.ShowDialog();
            fe.Dispose();
        }

        public void Import()
        {
            if (this.lf.oFile.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(this.lf.oFile.FileName))
            {
                Import(this.lf.oFile.FileName);
            }
        }

        public void Download()
        {
            using (var dc = new DownloadForm())
            {
                if (dc.ShowDialog() == DialogResult.OK)
                {
                    // Reached only when the download dialog closed with OK, which happens only
                    // after a successful download with install ticked.
                    Import(dc.ZenmetixLicenseFile);
                }
            }
        }

        public void CreateReport()
        {
            if (this.lf.sFile.ShowDialog() == DialogResult.OK && !String.IsNullOrEmpty(this.lf.sFile.FileName))
            {
                var fr = this.CreateReport(this.lf.sFile.FileName);
                // An empty return means writing failed and the error was already shown; otherwise
                // the shell opens the report with its associated program.
                if (!String.IsNullOrEmpty(fr)) System.Diagnostics.Process.Start(fr);
            }
        }

        public void Settings()
        {
            // Rereads the stored settings so the dialog shows the persisted values; OK saves them.
            ApplicationSettings.Instance.Read();
            using (var sf = new SettingsForm(ApplicationSettings.Instance.CommSettings))
            {
                if (sf.ShowDialog() == DialogResult.OK) ApplicationSettings.Instance.Write();
            }
        }

        #endregion

        #region Local Procedures

        /// <summary>
        /// Writes to the save dialog's chosen path and returns that path, or an empty string after
        /// showing an error. Layout: title, blank, short date, double rule, blank, then for each
        /// logger its serial, a single rule, one line per license such as -KEY1, and a blank line.
        /// The writer is closed in every case.
        /// </summary>
        public String CreateReport(string file)
        {
            StreamWriter sw = null;
            String file_ret;
            try
            {
                sw = new StreamWriter(this.lf.sFile.FileName, false);
                sw.WriteLine(Resources.RepTitle);
                sw.WriteLine();
                sw.WriteLine(DateTime.Now.ToShortDateString());
                sw.WriteLine(Resources.RepDoubleLine);
                sw.WriteLine();
                foreach (DataLogger dl in this.loggers.Values)
                {
                    sw.WriteLine(dl.SerialNumber);
                    sw.WriteLine(Resources.RepSingleLine);
                    foreach (License lic in dl.Licenses)
                    {
                        sw.WriteLine("-" + lic.ProductKey);
                    }
                    sw.WriteLine();
                }
                sw.Flush();
                file_ret = this.lf.sFile.FileName;
            }
            catch(Exception ex)
            {
                MessageBox.Show(Resources.GeneralError + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                file_ret = String.Empty;
            }
            finally
            {
                if (sw != null) sw.Close();
            }
            return file_ret;
        }

        /// <summary>
        /// Opens the archive read-only, extracts MANIFEST.TXT to the temp folder and parses it,
        /// then shows LicenseExportForm with the archive and manifest and reloads licenses. A
        /// missing manifest or any exception is reported as a warning; the helper is closed and the
        /// cursor restored in every path.
        /// </summary>
        private void Import(string fname)
        {
            ImportExportZipHelper ieh = null;

            try
            {
                this.lf.Cursor = Cursors.WaitCursor;
                System.IO.Stream istr = File.Open(fname, FileMode.Open, FileAccess.Read);
                ieh = new ImportExportZipHelper(ImportExportZipHelper.ZipActionEnum.Get, istr);
                if (!ieh.GetFile("MANIFEST.TXT", System.IO.Path.Combine(ApplicationPathHelper.Path.ApplicationTempFolder, "MANIFEST.TXT")))
                {
                    MessageBox.Show(Resources.Import_NoManifest, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ieh.Close();
                    return;
                }

                var am = new ArchiveManifest();
                Vallerio.AppSettings.ComplexSettings.Read(System.IO.Path.Combine(ApplicationPathHelper.Path.ApplicationTempFolder, "MANIFEST.TXT"), am);
                var fe = new LicenseExportForm(ieh, am);
                fe.ShowDialog();
                fe.Dispose();
                Refresh();
            }
            catch(Exception ex)
            {
                MessageBox.Show(Resources.FormExport_ImportERR + System.Environment.NewLine + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (ieh != null) ieh.Close();
                this.lf.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each value under the products key becomes one Product: the value name is its Code, and
        /// the value data as text is its KeyName. If the key is absent, OpenSubKey returns null and
        /// the next call throws.
        /// </summary>
        private void LoadProducts()
        {
            this.products.Clear();
            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
            rk = rk.OpenSubKey(@"SOFTWARE\ZENMETIX-Renririx\Products", false);
            String[] names = rk.GetValueNames();
            for (int x = 0; x < names.Length; x++)
            {
                Product p = new Product();
                p.Code = names[x];
                p.KeyName = rk.GetValue(names[x]).ToString();
                this.products.Add(p);
            }
            rk.Close();
        }

        private void LoadLicenses()
        {
            try
            {
                this.LoadProducts();
                FileInfo[] files;
                License lic;
                foreach (Product p in this.products)
                {
                    // Cleared per product so repeated refreshes do not pile up duplicates.
                    p.Licenses.Clear();
                    files = ApplicationPathHelper.Path.GetLicenseFiles(p.KeyName);
                    if (files.Length > 0)
                    {
                        for (int x = 0; x < files.Length; x++)
                        {
                            lic = new License(p.KeyName, files[x].Name, files[x].FullName);
                            // A file with version zero or below only marks the product as having a
                            // program license and is kept out of the list, so it never reaches the
                            // logger grouping or the report.
                            if (lic.LicenceVersion <= 0)
                            {
                                p.ExistProgramLicense = true;
                            }
                            else
                            {
                                p.Licenses.Add(lic);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Groups every listed license by DataLoggerName; for example, licenses for loggers X, X
        /// and Y yield two entries, X holding two licenses and Y one.
        /// </summary>
        private void GetDataLoggerLicenses()
        {
            this.loggers.Clear();
            foreach (Product p in this.products)
            {
                foreach (License lic in p.Licenses)
                {
                    if (loggers.ContainsKey(lic.DataLoggerName))
                    {
                        this.loggers[lic.DataLoggerName].Licenses.Add(lic);
                    }
                    else
                    {
                        this.loggers.Add(lic.DataLoggerName, new DataLogger(lic.DataLoggerName));
                        this.loggers[lic.DataLoggerName].Licenses.Add(lic);
                    }
                }
            }
        }

        #endregion

        #region Properties

        public List<Product> Products
        {
            get { return this.products; }
        }

        public Dictionary<string, DataLogger> Loggers
        {
            get { return this.loggers; }
        }

        #endregion
    }
}
