using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VelnoRio.LicenseCenter.Properties;

namespace VelnoRio.LicenseCenter
{
    /// <summary>
    /// Main window: on load it sets the paths, reads the settings, creates the Manager and the
    /// NavigationService and runs the first Refresh; once shown it imports the licence archive
    /// given as first argument. It lists the products and the data loggers with their licences,
    /// and every menu item runs the NavigatorAction held in its Tag.
    /// </summary>
    public class LicenseForm : Form
    {
        private string[] args;
        private Manager m;
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mLicenses;
        private ToolStripMenuItem mRefresh;
        private ToolStripMenuItem mImport;
        private ToolStripMenuItem mExport;
        private ToolStripMenuItem mDownload;
        private ToolStripMenuItem mReport;
        private ToolStripMenuItem mTools;
        private ToolStripMenuItem mSettings;
        private ToolStripMenuItem mHelp;
        private ToolStripMenuItem mHelpContents;
        private ToolStripMenuItem mHelpAbout;
        private TabControl tcBrowser;
        private TabPage tpProducts;
        private TabPage tpLoggers;
        private ListView lvProducts;
        private ColumnHeader chProduct;
        private ColumnHeader chProductLoggers;
        private ListView lvLoggers;
        private ColumnHeader chLogger;
        private ColumnHeader chLoggerProducts;
        private ImageList imageList1;
        public OpenFileDialog oFile;
        public SaveFileDialog sFile;

        public LicenseForm(string[] args)
        {
            // This has to run first, because every control and the image list assigned below are
            // created inside it.
            InitializeComponent();
            this.args = args;
            this.Icon = Resources.Application;
            // The order of these two adds fixes the image indices that Fill passes to Row: 0 for
            // products, 1 for data loggers.
            this.imageList1.Images.Add(Resources.Application);
            this.imageList1.Images.Add(Resources.FactoryMatr);
            this.mImport.Image = Resources.import.ToBitmap();
            this.mExport.Image = Resources.export.ToBitmap();
            this.tpProducts.Text = Resources.BrowserProd;
            this.tpLoggers.Text = Resources.BrowserDl;
            this.chProduct.Text = Resources.ProductColumn;
            this.chProductLoggers.Text = Resources.DataloggerLicensed;
            this.chLogger.Text = Resources.DataLoggerColumn;
            this.chLoggerProducts.Text = Resources.ProductLicensed;
            this.mRefresh.Tag = NavigatorAction.Refresh;
            this.mImport.Tag = NavigatorAction.Import;
            this.mExport.Tag = NavigatorAction.Export;
            this.mDownload.Tag = NavigatorAction.Download;
            this.mReport.Tag = NavigatorAction.Report;
            this.mSettings.Tag = NavigatorAction.Settings;
            this.mHelpContents.Tag = NavigatorAction.HelpContents;
            this.mHelpAbout.Tag = NavigatorAction.HelpAbout;
        }

        /// <summary>
        /// One row per product with the data loggers it has licences for, and one row per data
        /// logger with the products it is licensed for.
        /// </summary>
        public void Fill()
        {
            List<ListViewItem> products = new List<ListViewItem>();
            foreach (Product p in this.m.Products)
                products.Add(Row(p.Name, 0, p, p.Licenses.ConvertAll(lic => lic.DataLoggerName)));
            List<ListViewItem> loggers = new List<ListViewItem>();
            foreach (DataLogger dl in this.m.Loggers.Values)
                loggers.Add(Row(dl.SerialNumber, 1, dl, dl.Licenses.ConvertAll(lic => lic.ProductKey)));
            FillList(this.lvProducts, products);
            FillList(this.lvLoggers, loggers);
        }

        private static void FillList(ListView lv, List<ListViewItem> rows)
        {
            // Both lists sort ascending, so rows appear by name whatever order the Manager returns
            // them in.
            lv.BeginUpdate();
            lv.Items.Clear();
            lv.Items.AddRange(rows.ToArray());
            lv.EndUpdate();
        }

        private static ListViewItem Row(string name, int image, object tag, List<string> licensed)
        {
            // The second column joins the licensed names with ", ". With no licences, the column
            // is empty.
            ListViewItem item = new ListViewItem(new string[] { name, String.Join(", ", licensed.ToArray()) }, image);
            item.Tag = tag;
            return item;
        }

        private void LicenseForm_Load(object sender, EventArgs e)
        {
            ApplicationPathHelper.SetPath();
            ApplicationSettings.Instance.Read();
            // Load fires before Shown, so the Manager created here already exists when
            // LicenseForm_Shown calls AutoStart.
            this.m = new Manager(this);
            NavigationService.Set(this, this.m);
            // The first Refresh runs only after NavigationService knows both the form and the
            // Manager.
            NavigationService.NavigatesTo(NavigatorAction.Refresh);
        }

        private void LicenseForm_Shown(object sender, EventArgs e)
        {
            // Manager.AutoStart reads args[0], so it runs only when an argument was given.
            if (this.args.Length > 0)
                this.m.AutoStart(this.args);
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
            // The cast unboxes Tag, so every item wired to this handler in InitializeComponent
            // needs a NavigatorAction set in the constructor; a missing Tag throws
            // NullReferenceException here.
            NavigationService.NavigatesTo((NavigatorAction)((ToolStripItem)sender).Tag);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
            this.menuStrip1 = new MenuStrip();
            this.mLicenses = new ToolStripMenuItem();
            this.mRefresh = new ToolStripMenuItem();
            this.mImport = new ToolStripMenuItem();
            this.mExport = new ToolStripMenuItem();
            this.mDownload = new ToolStripMenuItem();
            this.mReport = new ToolStripMenuItem();
            this.mTools = new ToolStripMenuItem();
            this.mSettings = new ToolStripMenuItem();
            this.mHelp = new ToolStripMenuItem();
            this.mHelpContents = new ToolStripMenuItem();
            this.mHelpAbout = new ToolStripMenuItem();
            this.tcBrowser = new TabControl();
            this.tpProducts = new TabPage();
            this.tpLoggers = new TabPage();
            this.lvProducts = new ListView();
            this.chProduct = new ColumnHeader();
            this.chProductLoggers = new ColumnHeader();
            this.lvLoggers = new ListView();
            this.chLogger = new ColumnHeader();
            this.chLoggerProducts = new ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.oFile = new OpenFileDialog();
            this.sFile = new SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.tcBrowser.SuspendLayout();
            this.tpProducts.SuspendLayout();
            this.tpLoggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.mLicenses, this.mTools, this.mHelp });
            this.menuStrip1.Name = "menuStrip1";
            this.mLicenses.DropDownItems.AddRange(new ToolStripItem[] { this.mRefresh, this.mImport, this.mExport, this.mDownload, this.mReport });
            this.mLicenses.Name = "mLicenses";
            resources.ApplyResources(this.mLicenses, "mLicenses");
            this.mTools.DropDownItems.AddRange(new ToolStripItem[] { this.mSettings });
            this.mTools.Name = "mTools";
            resources.ApplyResources(this.mTools, "mTools");
            this.mHelp.DropDownItems.AddRange(new ToolStripItem[] { this.mHelpContents, this.mHelpAbout });
            this.mHelp.Name = "mHelp";
            resources.ApplyResources(this.mHelp, "mHelp");
            this.mRefresh.Name = "mRefresh";
            this.mImport.Name = "mImport";
            this.mExport.Name = "mExport";
            this.mDownload.Name = "mDownload";
            this.mReport.Name = "mReport";
            this.mSettings.Name = "mSettings";
            this.mHelpContents.Name = "mHelpContents";
            this.mHelpAbout.Name = "mHelpAbout";
            foreach (ToolStripMenuItem item in new ToolStripMenuItem[] { this.mRefresh, this.mImport, this.mExport, this.mDownload, this.mReport, this.mSettings, this.mHelpContents, this.mHelpAbout })
            {
                resources.ApplyResources(item, item.Name);
                item.Click += new EventHandler(this.menuItem_Click);
            }
            // 
            // tcBrowser
            // 
            this.tcBrowser.Controls.Add(this.tpProducts);
            this.tcBrowser.Controls.Add(this.tpLoggers);
            this.tcBrowser.Dock = DockStyle.Fill;
            this.tcBrowser.Name = "tcBrowser";
            this.tpProducts.Controls.Add(this.lvProducts);
            this.tpProducts.Name = "tpProducts";
            this.tpLoggers.Controls.Add(this.lvLoggers);
            this.tpLoggers.Name = "tpLoggers";
            // 
            // lvProducts, lvLoggers
            // 
            this.lvProducts.Columns.AddRange(new ColumnHeader[] { this.chProduct, this.chProductLoggers });
            this.lvProducts.Name = "lvProducts";
            this.lvLoggers.Columns.AddRange(new ColumnHeader[] { this.chLogger, this.chLoggerProducts });
            this.lvLoggers.Name = "lvLoggers";
            foreach (ListView lv in new ListView[] { this.lvProducts, this.lvLoggers })
            {
                lv.Dock = DockStyle.Fill;
                lv.FullRowSelect = true;
                lv.SmallImageList = this.imageList1;
                lv.Sorting = SortOrder.Ascending;
                lv.View = View.Details;
            }
            resources.ApplyResources(this.chProduct, "chProduct");
            resources.ApplyResources(this.chProductLoggers, "chProductLoggers");
            resources.ApplyResources(this.chLogger, "chLogger");
            resources.ApplyResources(this.chLoggerProducts, "chLoggerProducts");
            // 
            // oFile, sFile
            // 
            resources.ApplyResources(this.oFile, "oFile");
            this.sFile.DefaultExt = "txt";
            resources.ApplyResources(this.sFile, "sFile");
            // 
            // LicenseForm
            // 
            this.Controls.Add(this.tcBrowser);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            resources.ApplyResources(this, "$this");
            this.Name = "LicenseForm";
            this.Load += new EventHandler(this.LicenseForm_Load);
            this.Shown += new EventHandler(this.LicenseForm_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tcBrowser.ResumeLayout(false);
            this.tpProducts.ResumeLayout(false);
            this.tpLoggers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
