/*
 * Main window of the update center: it lists installed products, shows details for the selected
 * one, and starts a download or a self-update. Loading the form creates a Manager bound to the
 * window. The Shown handler then searches for updates if one is due or forced, and fills the list.
 * Clicks, keys, hyperlinks and the custom REFRESH/RELOAD window messages all go back to that
 * Manager and its UpdateCenterCurrentManager. A confirmed self-update is only recorded while the
 * form is open; the installer is started in FormClosed, after FormClosing has disposed the
 * Manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using log4net;

using VelnoRio.Lib2.ProductInfo;
using VelnoRio.UpdateCenter.Library;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;

namespace VelnoRio.UpdateCenter
{
    public class UpdatesForm : Form
    {
        /// <summary>
        /// One logger for the whole class, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Values are positions in imageList1 and must follow the SetKeyName order in
        /// InitializeComponent (0 caution, 1 green, 2 red, 3 yellow, 4 help); ShowInfoLabel and
        /// SetDescription index the list with them.
        /// </summary>
        internal enum IconIndexes
        {
            ToUpdate = 0,
            Updated = 1,
            Error = 2,
            NotUpdatable = 3,
            MoreInfo = 4
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pTop;
        private Lib2.Controls.XPGradientPanel gpLeft;
        private Lib2.Controls.ZENMETIXPanel pZenmetix;
        private System.Windows.Forms.Panel pContainer;
        private NRichTextLabel nrtlInfo;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button bSettings;
        private System.Windows.Forms.Button bRefresh;
        private System.Windows.Forms.Button bHide;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        /// <summary>
        /// Internal rather than private, so other types in the assembly can reach the product list.
        /// </summary>
        internal System.Windows.Forms.ListView lvProducts;
        private NRichTextLabel nrtlSingleInfo;

        /// <summary>
        /// Created in UpdatesForm_Load and null before it, which is why WndProc checks it first.
        /// </summary>
        private Manager m;

        private bool notIconEvent = false;

        private delegate void GenericVoidAsyncFuncWithEventArgs(object sender, EventArgs e);

        /// <summary>
        /// Set in StartDownload when the install dialog returns Retry, and run from
        /// UpdatesForm_FormClosed.
        /// </summary>
        private string selfInstallerFile = string.Empty;
        /// <summary>
        /// Stays false unless StartDownload takes the Retry branch; FormClosed starts the installer
        /// only when it is true.
        /// </summary>
        private bool selfUpdateOnExit;
        /// <summary>
        /// Set from the "/U" argument; it makes UpdatesForm_Shown search even when
        /// IsTimeToFindUpdates says it is not yet time.
        /// </summary>
        private bool forceUpdate = false;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public UpdatesForm(string[] args)
        {
            // Runs before InitializeComponent, so any culture chosen here is already in place when
            // the localized resources are applied to the controls.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.UserDefinedCulture))
            {
                Lib2.Controls.Globalizer.SetCulture(Properties.Settings.Default.UserDefinedCulture);
            }
            if(args.Length > 0)
            {
                // Only the first argument is checked, with a case-sensitive compare; "/u" or "/U"
                // in second place has no effect.
                if (args[0] == "/U")
                {
                    forceUpdate = true;
                }
            }
            
            InitializeComponent();
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // These handlers are attached in UpdatesForm_Load, not by the designer, so they
                // are detached here by hand.
                lvProducts.SelectedIndexChanged -= lvProducts_SelectedIndexChanged;
                nrtlInfo.Item.HyperLinkClick -= Item_HyperLinkClick;
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout. The list sits in the top half of splitContainer1 and the
        /// per-product rich label in the bottom half, with the status label nrtlInfo beside them in
        /// pContainer. Text and sizes come from the localized resources. ControlBox is false, so
        /// the title bar has no close box and bHide is the visible way to close.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdatesForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvProducts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.nrtlSingleInfo = new Nevron.UI.WinForm.Controls.NRichTextLabel();
            this.pTop = new System.Windows.Forms.Panel();
            this.bSettings = new System.Windows.Forms.Button();
            this.bRefresh = new System.Windows.Forms.Button();
            this.bHide = new System.Windows.Forms.Button();
            this.gpLeft = new Lib2.Controls.XPGradientPanel();
            this.pZenmetix = new Lib2.Controls.ZENMETIXPanel();
            this.pContainer = new System.Windows.Forms.Panel();
            this.nrtlInfo = new Nevron.UI.WinForm.Controls.NRichTextLabel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrtlSingleInfo)).BeginInit();
            this.pTop.SuspendLayout();
            this.gpLeft.SuspendLayout();
            this.pContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nrtlInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvProducts);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.nrtlSingleInfo);
            // 
            // lvProducts
            // 
            this.lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader5,
            this.columnHeader4});
            resources.ApplyResources(this.lvProducts, "lvProducts");
            this.lvProducts.FullRowSelect = true;
            this.lvProducts.Name = "lvProducts";
            this.lvProducts.SmallImageList = this.imageList1;
            this.lvProducts.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvProducts.UseCompatibleStateImageBehavior = false;
            this.lvProducts.View = System.Windows.Forms.View.Details;
            this.lvProducts.DoubleClick += new System.EventHandler(this.lvProducts_DoubleClick);
            this.lvProducts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvProducts_KeyUp);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "caution2.ICO");
            this.imageList1.Images.SetKeyName(1, "16bullet ball glass green.ico");
            this.imageList1.Images.SetKeyName(2, "16bullet ball glass red.ico");
            this.imageList1.Images.SetKeyName(3, "bullet ball glass yellow.ico");
            this.imageList1.Images.SetKeyName(4, "help2.ICO");
            // 
            // nrtlSingleInfo
            // 
            resources.ApplyResources(this.nrtlSingleInfo, "nrtlSingleInfo");
            this.nrtlSingleInfo.FillInfo.Color = System.Drawing.SystemColors.Info;
            this.nrtlSingleInfo.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Gradient;
            this.nrtlSingleInfo.FillInfo.Gradient1 = System.Drawing.Color.FromArgb(225, 212, 192);
            this.nrtlSingleInfo.FillInfo.GradientStyle = Nevron.UI.WinForm.Controls.GradientStyle.DiagonalUp;
            this.nrtlSingleInfo.Item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nrtlSingleInfo.Item.ImageSize = new Nevron.GraphicsCore.NSize(24, 24);
            this.nrtlSingleInfo.Item.Padding = new Nevron.UI.NPadding(5, 0, 0, 8);
            this.nrtlSingleInfo.Name = "nrtlSingleInfo";
            this.nrtlSingleInfo.ShadowInfo.Color = System.Drawing.Color.FromArgb(28, 28, 28);
            this.nrtlSingleInfo.StrokeInfo.Color = System.Drawing.Color.Brown;
            // 
            // pTop
            // 
            resources.ApplyResources(this.pTop, "pTop");
            this.pTop.BackColor = System.Drawing.Color.FromArgb(197, 210, 240);
            this.pTop.Controls.Add(this.bSettings);
            this.pTop.Controls.Add(this.bRefresh);
            this.pTop.Controls.Add(this.bHide);
            this.pTop.Controls.Add(this.gpLeft);
            this.pTop.Name = "pTop";
            // 
            // bSettings
            // 
            resources.ApplyResources(this.bSettings, "bSettings");
            this.bSettings.FlatAppearance.BorderSize = 0;
            this.bSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(133, 146, 181);
            this.bSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.bSettings.Name = "bSettings";
            this.bSettings.UseVisualStyleBackColor = true;
            this.bSettings.Click += new System.EventHandler(this.bSettings_Click);
            // 
            // bRefresh
            // 
            resources.ApplyResources(this.bRefresh, "bRefresh");
            this.bRefresh.FlatAppearance.BorderSize = 0;
            this.bRefresh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(133, 146, 181);
            this.bRefresh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.UseVisualStyleBackColor = true;
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // bHide
            // 
            resources.ApplyResources(this.bHide, "bHide");
            this.bHide.FlatAppearance.BorderSize = 0;
            this.bHide.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(133, 146, 181);
            this.bHide.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(182, 189, 210);
            this.bHide.Name = "bHide";
            this.bHide.UseVisualStyleBackColor = true;
            this.bHide.Click += new System.EventHandler(this.bHide_Click);
            // 
            // gpLeft
            // 
            this.gpLeft.Controls.Add(this.pZenmetix);
            resources.ApplyResources(this.gpLeft, "gpLeft");
            this.gpLeft.EndColor = System.Drawing.Color.White;
            this.gpLeft.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.gpLeft.Name = "gpLeft";
            this.gpLeft.StartColor = System.Drawing.Color.FromArgb(197, 210, 240);
            this.gpLeft.UseGradient = true;
            // 
            // pZenmetix
            // 
            this.pZenmetix.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pZenmetix, "pZenmetix");
            this.pZenmetix.Name = "pZenmetix";
            this.pZenmetix.Load += new System.EventHandler(this.pZenmetix_Load);
            // 
            // pContainer
            // 
            this.pContainer.Controls.Add(this.splitContainer1);
            this.pContainer.Controls.Add(this.nrtlInfo);
            resources.ApplyResources(this.pContainer, "pContainer");
            this.pContainer.Name = "pContainer";
            // 
            // nrtlInfo
            // 
            resources.ApplyResources(this.nrtlInfo, "nrtlInfo");
            this.nrtlInfo.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Glass;
            this.nrtlInfo.FillInfo.Gradient1 = System.Drawing.Color.FromArgb(225, 212, 192);
            this.nrtlInfo.FillInfo.GradientStyle = Nevron.UI.WinForm.Controls.GradientStyle.DiagonalUp;
            this.nrtlInfo.Item.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nrtlInfo.Item.ImageSize = new Nevron.GraphicsCore.NSize(24, 24);
            this.nrtlInfo.Item.Padding = new Nevron.UI.NPadding(5, 0, 0, 8);
            this.nrtlInfo.Name = "nrtlInfo";
            this.nrtlInfo.ShadowInfo.Color = System.Drawing.Color.FromArgb(28, 28, 28);
            this.nrtlInfo.StrokeInfo.Color = System.Drawing.Color.Brown;
            this.nrtlInfo.StrokeInfo.Rounding = 10;
            // 
            // UpdatesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(197, 210, 240);
            this.ControlBox = false;
            this.Controls.Add(this.pContainer);
            this.Controls.Add(this.pTop);
            this.MaximizeBox = false;
            this.Name = "UpdatesForm";
            this.Load += new System.EventHandler(this.UpdatesForm_Load);
            this.Shown += new System.EventHandler(this.UpdatesForm_Shown);
            this.Activated += new System.EventHandler(this.UpdatesForm_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UpdatesForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdatesForm_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nrtlSingleInfo)).EndInit();
            this.pTop.ResumeLayout(false);
            this.gpLeft.ResumeLayout(false);
            this.pContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nrtlInfo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        #region Form events

        /// <summary>
        /// Manages the form load event
        /// </summary>
        private void UpdatesForm_Load(object sender, EventArgs e)
        {
            log.Info("Loading UpdateCenter");
            
            // Called before the Manager is created, presumably so paths it resolves are already
            // set.
            ApplicationPathHelper.SetPath();
            
            lvProducts.SelectedIndexChanged += lvProducts_SelectedIndexChanged;
            nrtlInfo.Item.HyperLinkClick += Item_HyperLinkClick;
            nrtlSingleInfo.Item.HyperLinkClick += SingleItem_HyperLinkClick;

           
            // From here on m is non-null, which enables WndProc's message handling and the button
            // and list handlers.
            m = new Manager(this);

        }
        /// <summary>
        /// Manages the form closing event
        /// </summary>
        private void UpdatesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            log.Info("Closing UpdateCenter");
                // Exceptions from disposing the Manager are swallowed so closing always continues
                // to FormClosed.
                try
                {
                    m.Dispose();
                }
                catch { }
        }
        /// <summary>
        /// Manages the form closed event
        /// </summary>
        private void UpdatesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The installer starts only after the form has closed and the manager has been
            // disposed in FormClosing. The "runas" verb asks Windows for elevation. If the user
            // declines, Start throws and the refusal is logged.
            if (selfUpdateOnExit)
            {
                using (Process installer = new Process())
                {
                    installer.StartInfo.FileName = selfInstallerFile;
                    installer.StartInfo.Arguments = string.Empty;
                    installer.StartInfo.Verb = "runas";
                    try
                    {
                        installer.Start();
                    }
                    catch (Win32Exception exc)
                    {
                        log.Warn("Self-update installer not started: " + exc.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Manages the form shown event
        /// </summary>
        private void UpdatesForm_Shown(object sender, EventArgs e)
        {
            // forceUpdate comes from the "/U" argument. Fill runs whether or not a search was
            // made, so the list always reflects the stored state.
            if(forceUpdate || m.UpdateCenterCurrentManager.IsTimeToFindUpdates())
            {
                m.FindUpdates();
            }

            m.Fill();
        }
        /// <summary>
        /// Manages a call to the Find for updates method
        /// </summary>
        private void bRefresh_Click(object sender, EventArgs e)
        {
            m.FindUpdates();
        }

        private void ShowSearchingInfoLabel()
        {
            // Sets the status label to the searching icon and text.
            nrtlInfo.Item.Image = Properties.Resources.RefreshIcon.ToBitmap();
            nrtlInfo.Text = Properties.Resources.Searching;
        }

        /// <summary>
        /// Shows the actual last operation status
        /// </summary>
        internal void ShowInfoLabel()
        {
            // Picks the icon and status text from the overall product status. Each text is a
            // resource string followed by LastScan in the "g" format (short date and short time of
            // the current culture) and the closing "</font></br>" tags. For example, the text
            // reads as the AllInError resource, then the scan time, then those tags. Any status
            // not listed, including all products up to date, falls to the default branch.
            switch (m.UpdateCenterCurrentManager.ProductStatus)
            {
                case UpdateCenterManager.ProductStatusValues.NewUpdates:
                    nrtlInfo.Item.Image = imageList1.Images[(int)IconIndexes.ToUpdate];
                    nrtlInfo.Text = Properties.Resources.ToUpdate + m.UpdateCenterCurrentManager.LastScan.ToString("g") + "</font></br>";
                    break;
                case UpdateCenterManager.ProductStatusValues.OneOnErrors:
                    nrtlInfo.Item.Image = Properties.Resources.DisconnectedIcon.ToBitmap();
                    nrtlInfo.Text = Properties.Resources.AlmostOneOnError + m.UpdateCenterCurrentManager.LastScan.ToString("g") + "</font></br>";
                    break;
                case UpdateCenterManager.ProductStatusValues.AllInErrors:
                    nrtlInfo.Item.Image = Properties.Resources.DisconnectedIcon.ToBitmap();
                    nrtlInfo.Text = Properties.Resources.AllInError + m.UpdateCenterCurrentManager.LastScan.ToString("g") + "</font></br>";
                    break;
                default:
                    nrtlInfo.Item.Image = Properties.Resources.UpdatedIcon.ToBitmap();
                    nrtlInfo.Item.Text = Properties.Resources.Updated + m.UpdateCenterCurrentManager.LastScan.ToString("g") + "</font></br>";
                    break;
            }
            // Forces a repaint so the new image and text appear at once.
            nrtlInfo.Refresh();
        }
        #endregion
        #region Form controls events

        void Item_HyperLinkClick(object sender, NHyperLinkEventArgs e)
        {
            // Only the exact, case-sensitive URL "REF" in the status label starts a new search;
            // every other link there is ignored.
            if (e.Url == "REF")
                m.FindUpdates();
        }
        #endregion
        #region App notification icon events

        void SingleItem_HyperLinkClick(object sender, NHyperLinkEventArgs e)
        {
            // "UNINST" is compared case-insensitively. Any other URL in the product description is
            // handed to Process.Start, which opens it with the shell.
            if (string.Compare(e.Url, "UNINST", true) != 0)
            {
                Process.Start(e.Url);
                return;
            }

            try
            {
                // Acts on the first selected row only; nothing happens if no row is selected or
                // its Tag is not an InstalledProduct.
                if (lvProducts.SelectedItems.Count <= 0)
                    return;
                InstalledProduct p = lvProducts.SelectedItems[0].Tag as InstalledProduct;
                if (p != null)
                {
                    if (MessageBox.Show(Properties.Resources.CleanRegistryEntries, 
                            Application.ProductName, 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Question, 
                            MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                    // On success the row is removed and the first remaining row is selected, which
                    // raises SelectedIndexChanged and redraws the description. On failure the
                    // manager's ErrorMessage is appended to the UnableToClean text.
                    if (m.UpdateCenterCurrentManager.CleanRegistryEntry(p))
                    {
                        lvProducts.SelectedItems[0].Remove();
                        if (lvProducts.Items.Count > 0)
                            lvProducts.Items[0].Selected = true;
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.UnableToClean + m.UpdateCenterCurrentManager.ErrorMessage,
                            Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
            catch { }
        }
        
        #endregion
        #region GUI manager events
        /// <summary>
        /// Manages the change of the selected product event
        /// </summary>
        void lvProducts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With multiple selection only the first selected row drives the description.
            if (lvProducts.SelectedItems.Count <= 0)
                return;
            InstalledProduct p = lvProducts.SelectedItems[0].Tag as InstalledProduct;
            if (p != null)
                SetDescription(p);
        }

        /// <summary>
        /// Manages a request of hide to the main form close
        /// </summary>
        private void bHide_Click(object sender, EventArgs e)
        {
            // Closing runs FormClosing (Manager disposed) and FormClosed (possible self-update).
            Close();
        }
        /// <summary>
        /// Manages the double click on the installed product list items
        /// </summary>
        private void lvProducts_DoubleClick(object sender, EventArgs e)
        {
            // The Tag is cast directly. StartDownload itself ignores products that are not
            // Updatable or UpdatableToLastVersion.
            if(lvProducts.SelectedItems.Count > 0)
                StartDownload((InstalledProduct)lvProducts.SelectedItems[0].Tag);
        }
        /// <summary>
        /// Manages the key event on the installed product list items
        /// </summary>
        private void lvProducts_KeyUp(object sender, KeyEventArgs e)
        {
            // Return on a selected row does the same as a double-click.
            if ((lvProducts.SelectedItems.Count > 0) && (e.KeyCode == Keys.Return))
                StartDownload((InstalledProduct)lvProducts.SelectedItems[0].Tag);
        }

        /// <summary>
        /// Manages a request to edit settings
        /// </summary>
        private void bSettings_Click(object sender, EventArgs e)
        {
            m.EditSettings();
        }
        #endregion
        #region Window messages

        /// <summary>
        /// Manages the refresh and reload window messages
        /// </summary>
        protected override void WndProc(ref Message mes)
        {
            // The base handler runs first, so normal messages behave as usual. The custom IDs are
            // only acted on once the Manager exists.
            base.WndProc(ref mes);

            if (m != null && m.UpdateCenterCurrentManager != null)
            {
                if (mes.Msg == m.UpdateCenterCurrentManager.REFRESH_MESSAGE)
                {
                    m.FindUpdates();
                }
                else if (mes.Msg == m.UpdateCenterCurrentManager.RELOAD_MESSAGE)
                {
                    // Fill runs only when Read reports success, so a failed read leaves the
                    // current list on screen.
                    if (m.UpdateCenterCurrentManager.Read())
                    {
                        m.Fill();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the rich-text description of one product. It starts with
        /// "&lt;b&gt;Name&lt;/b&gt;: ", appends a resource template for the status, and replaces
        /// its placeholders in place. For example, for a product named Foo that is Updatable, the
        /// text is "&lt;b&gt;Foo&lt;/b&gt;: " followed by DESC_ToUpdate with [REL], [DIM], [TYPE]
        /// and [LINK] filled in.
        /// </summary>
        void SetDescription(InstalledProduct p)
        {
            StringBuilder Desc = new StringBuilder("<b>" + p.Name);
            Desc.Append("</b>: ");

            switch (p.UpdateStatus)
            {
                case UpdateStatuses.UpdatableToLastVersion:
                case UpdateStatuses.Updatable:
                    nrtlSingleInfo.Item.Image = imageList1.Images[(int)IconIndexes.ToUpdate];
                    Desc.Append(Properties.Resources.DESC_ToUpdate);
                    // AvailableVersions[1], the free upgrade, is the release offered here ([0] is
                    // the last version). [DIM] takes the size of the first
                    // download URL of that release.
                    Desc.Replace(@"[REL]", p.AvailableVersions[1].ReleaseVersion.ToString());
                    Desc.Replace(@"[DIM]", Lib2.ProductBase.VersionUrl.GetDimension(p.AvailableVersions[1].UrlsToArray[0].Dimension));
                    // Recommended and Necessary share one wording. An upgrade level not listed
                    // here leaves the [TYPE] placeholder unreplaced.
                    switch (p.AvailableVersions[1].UpgradeLevel)
                    {
                        case Lib2.ProductBase.UpgradeLevelEnum.Marginal:
                            Desc.Replace("[TYPE]", Properties.Resources.Marginal);
                            break;
                        case Lib2.ProductBase.UpgradeLevelEnum.Recommended:
                        case Lib2.ProductBase.UpgradeLevelEnum.Necessary:
                            Desc.Replace(@"[TYPE]", Properties.Resources.Necessary);
                            break;
                    }

                    // The info link depends on the product key and the two-letter UI language, for
                    // example "en" or "it".
                    Desc.Replace(@"[LINK]", InstalledProduct.GetInfoLink(p.KeyName, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));

                    nrtlSingleInfo.Item.Text = Desc.ToString();
                    break;

                // Uses NecessaryButNot instead of Necessary, so the text for a required upgrade
                // differs between updatable and not-updatable products.
                case UpdateStatuses.NotUpdatable:
                    nrtlSingleInfo.Item.Image = imageList1.Images[(int)IconIndexes.NotUpdatable];
                    Desc.Append(Properties.Resources.DESC_NotUpdatable);
                    // The type is the one of the last version, [0]: [1] is empty for this status.
                    switch (p.AvailableVersions[0].UpgradeLevel)
                    {
                        case Lib2.ProductBase.UpgradeLevelEnum.Marginal:
                            Desc.Replace(@"[TYPE]", Properties.Resources.Marginal);
                            break;
                        case Lib2.ProductBase.UpgradeLevelEnum.Recommended:
                        case Lib2.ProductBase.UpgradeLevelEnum.Necessary:
                            Desc.Replace(@"[TYPE]", Properties.Resources.NecessaryButNot);
                            break;
                    }

                    Desc.Replace(@"[LINK]", InstalledProduct.GetInfoLink(p.KeyName, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));

                    nrtlSingleInfo.Item.Text = Desc.ToString();
                    break;

                case UpdateStatuses.Error:
                    nrtlSingleInfo.Item.Image = imageList1.Images[(int)IconIndexes.Error];
                    // The error case has no template: two line breaks and the product's own
                    // ErrorMessage follow the name.
                    Desc.Append(System.Environment.NewLine);
                    Desc.Append(System.Environment.NewLine);
                    Desc.Append(p.ErrorMessage);
                    
                    Desc.Replace(@"[LINK]", InstalledProduct.GetInfoLink(p.KeyName, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));

                    nrtlSingleInfo.Item.Text = Desc.ToString();
                    break;

                case UpdateStatuses.Updated:
                    nrtlSingleInfo.Item.Image = imageList1.Images[(int)IconIndexes.Updated];
                    Desc.Append(Properties.Resources.EXIT_Updated);

                    Desc.Replace(@"[LINK]", InstalledProduct.GetInfoLink(p.KeyName, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));

                    nrtlSingleInfo.Item.Text = Desc.ToString();
                    break;

                default:
                    // Any other status shows the help icon and clears the description.
                    nrtlSingleInfo.Item.Image = imageList1.Images[(int)IconIndexes.MoreInfo];
                    nrtlSingleInfo.Item.Text = string.Empty;
                    break;
            }
        }

        void StartDownload(InstalledProduct p)
        {
            // Only the two updatable statuses open the install dialog; double-click or Return on
            // any other row does nothing.
            if ((p.UpdateStatus != UpdateStatuses.UpdatableToLastVersion)
                && (p.UpdateStatus != UpdateStatuses.Updatable))
                return;
            
            log.Info("Starting download of " + p.Name);

            // Communication settings are read again just before the dialog is built with the same
            // manager.
            m.UpdateCenterCurrentManager.ReadCommSettings();

            InstallForm form = new InstallForm(p, m.UpdateCenterCurrentManager);
            DialogResult res = form.ShowDialog();

            switch (res)
            {
                case DialogResult.OK:
                    // The last version, [0], is captured before the install: once the product
                    // has reached it, it is updated.
                    Version previousVersion = p.AvailableVersions[0].ReleaseVersion; 
                    
                    form.Dispose();
                    try
                    {
                        // After a successful install, processes are scanned again and the product
                        // info is refreshed, so ZENMETIXProductInfo reports the version that is
                        // now installed.
                        p.SearchProcesses();
                        m.UpdateCenterCurrentManager.RefreshSltnLibraryProcess(p);
                       
                        // If the reported version string cannot be parsed, the exception skips the
                        // rest of this block, including Fill, Write and the RELOAD message. It is
                        // swallowed by the catch below. Example: previous 2.1.0 and installed
                        // 2.1.0 give CompareTo 0, so the status becomes Updated; installed 2.0.5
                        // gives -1, so the status stays as it was.
                        Version currentVersion = new Version(p.ZENMETIXProductInfo.Version);
                       
                        if (currentVersion.CompareTo(previousVersion) >= 0)
                        {
                            p.UpdateStatus = UpdateStatuses.Updated;
                        }
                        
                        m.Fill();
                        // The new status is written out, then RELOAD_MESSAGE is sent. A window
                        // that handles it, as WndProc does here, rereads the stored data and
                        // refills its list.
                        m.UpdateCenterCurrentManager.Write();
                        m.SendMessage((uint)m.UpdateCenterCurrentManager.RELOAD_MESSAGE);
                    }
                    catch { }
                    break;
                // Retry means the update center must update itself. The installer path is kept and
                // the flag set so FormClosed can launch it after this window closes.
                case DialogResult.Retry:
                    selfInstallerFile = form.InstallerFile;
                    selfUpdateOnExit = true;
                    try
                    {
                        Process monitor = m.GetUpdateCenterProcess();
                        if (monitor != null)
                        {
                            MessageBox.Show(Properties.Resources.CloseMonitor,
                              Application.ProductName,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
                            // The user is warned before the other update-center process is killed.
                            monitor.Kill();
                        }
                    }
                    catch (Exception exc)
                    {
                        //Close isn't possible for lack of privilges to other user process
                        MessageBox.Show(exc.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // Closing here leads to FormClosed, which starts the installer with the runas
                    // verb.
                    Close();
                    break;
            }
        }

        #region Layout

        /// <summary>
        /// Wired to pZenmetix.Load in InitializeComponent; it does nothing.
        /// </summary>
        private void pZenmetix_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to the form's Activated event in InitializeComponent; it does nothing.
        /// </summary>
        private void UpdatesForm_Activated(object sender, EventArgs e)
        {

        }
        #endregion


    }
}
