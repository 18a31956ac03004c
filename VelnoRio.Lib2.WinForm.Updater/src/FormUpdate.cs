/*
 * Runs a wizard-style dialog that checks for a newer release of the product described by the
 * ProductInfo passed in. The form calls UpdateManager for an asynchronous version request and gets
 * the outcome back through three events. Each event is marshalled onto the UI thread, where the
 * version pair it returns is turned into a RunExit result. RunMode tracks progress (Init on load,
 * Search while waiting, then Finish or Abort), and that state gates starting, aborting and
 * closing. A found release can be downloaded through FormFtpDownalod, and the saved path is
 * exposed as InstallFile.
 */
namespace VelnoRio.Lib2.WinForm.Updater
{
	using VelnoRio.Lib2.ProductBase;
	using VelnoRio.Lib2.Update;
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;

	public class FormUpdate : Form
	{
		/// <summary>
		/// Each value's integer is used as an index into imageList2, which holds four images, one
		/// per mode in this order.
		/// </summary>
		private enum RunMode
		{
			Init,
			Search,
			Finish,
			Abort
		}
		/// <summary>
		/// Each value's integer is used as an index into imageList1, which holds seven images, so
		/// the order here must match the image order.
		/// </summary>
		private enum RunExit
		{
			Updated,
			ToUpdate,
			ToUpdateForPayment,
			ToUpdateToPreviousRelease,
			Error,
			Aborted,
			DownloadedUpgrade
		}
		private delegate void GenericVoidAsyncFuncWithEventArgs(object sender, EventArgs e);

		/// <summary>
		/// Holds the path of a downloaded installer, or empty when nothing was downloaded;
		/// AbortSearch and the Next button's OK result depend on it.
		/// </summary>
		private string installFile = string.Empty;
		/// <summary>
		/// Copied into nudDays only when the form enters Init mode on Load, so DaysToWait must be
		/// set before the form is shown.
		/// </summary>
		private int daysToCheck = 10;

		private UpdateManager um;
		private VelnoRio.Lib2.ProductInfo.ProductInfo pi;
		/// <summary>
		/// Two entries from the version request: index 0 is the release matching the installed one
		/// and index 1 is a newer release, empty when none.
		/// </summary>
		private VersionProperties[] vps;
		private FormUpdate.RunMode rMode;

		private PictureBox pbImm;
		private ImageList imageList1;
		private Label lWelcome;
		private ImageList imageList2;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private VelnoRio.Lib2.Controls.XPGradientPanel xpGradientPanel1;
		private Panel pWelcome;
		private Panel pTimer;
		private Label label1;
		private NumericUpDown nudDays;
		private RadioButton rbNoCheck;
		private RadioButton rbCheck;
		private LinkLabel lLinkInfo;
		private LinkLabel lLink;
		private TextBox tbInfo;
		private Label lResult;
		private PictureBox pbImage;
		private ListView lvInfo;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private Panel pButton;
		private Panel pRunStatus;
		private Label lRunStatus;
		private PictureBox pbRunStatus;
		private Button bNext;
		private Button bClose;
		private VelnoRio.Lib2.Controls.XPLine xpLine1;
		private VelnoRio.Lib2.Controls.ZENMETIXPanel zenmetixPanel1;
		private System.ComponentModel.IContainer components;

		public FormUpdate(VelnoRio.Lib2.ProductInfo.ProductInfo pi)
		{
			this.InitializeComponent();
			this.Text = this.Text + " - " + pi.ProductKey;
			this.pi = pi;

			// The request uses the UI language's two-letter code, so the text returned follows the
			// user's culture.
			this.um = new UpdateManager(pi, System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			this.um.GetVersionAborted += new EventHandler(this.um_GetVersionAborted);
			this.um.GetVersionCompleted += new EventHandler(this.um_GetVersionCompleted);
            this.um.GetVersionOnError += new EventHandler(this.um_GetVersionOnError);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				// The handlers are removed before the manager is disposed; a newly created
				// delegate unsubscribes because delegates compare equal by target and method.
				if (this.um != null)
				{
					this.um.GetVersionAborted -= new EventHandler(this.um_GetVersionAborted);
					this.um.GetVersionCompleted -= new EventHandler(this.um_GetVersionCompleted);
					this.um.GetVersionOnError -= new EventHandler(this.um_GetVersionOnError);
					this.um.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdate));
			this.pbImm = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lWelcome = new System.Windows.Forms.Label();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.xpGradientPanel1 = new VelnoRio.Lib2.Controls.XPGradientPanel();
			this.pWelcome = new System.Windows.Forms.Panel();
			this.pTimer = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.nudDays = new System.Windows.Forms.NumericUpDown();
			this.rbNoCheck = new System.Windows.Forms.RadioButton();
			this.rbCheck = new System.Windows.Forms.RadioButton();
			this.lLinkInfo = new System.Windows.Forms.LinkLabel();
			this.lLink = new System.Windows.Forms.LinkLabel();
			this.tbInfo = new System.Windows.Forms.TextBox();
			this.lResult = new System.Windows.Forms.Label();
			this.pbImage = new System.Windows.Forms.PictureBox();
			this.lvInfo = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.pButton = new System.Windows.Forms.Panel();
			this.bNext = new System.Windows.Forms.Button();
			this.bClose = new System.Windows.Forms.Button();
			this.xpLine1 = new VelnoRio.Lib2.Controls.XPLine();
			this.pRunStatus = new System.Windows.Forms.Panel();
			this.lRunStatus = new System.Windows.Forms.Label();
			this.pbRunStatus = new System.Windows.Forms.PictureBox();
			this.zenmetixPanel1 = new VelnoRio.Lib2.Controls.ZENMETIXPanel();
			((System.ComponentModel.ISupportInitialize)(this.pbImm)).BeginInit();
			this.xpGradientPanel1.SuspendLayout();
			this.pWelcome.SuspendLayout();
			this.pTimer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
			this.pButton.SuspendLayout();
			this.pRunStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbRunStatus)).BeginInit();
			this.SuspendLayout();
			// 
			// pbImm
			// 
			this.pbImm.BackColor = System.Drawing.Color.White;
			this.pbImm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pbImm, "pbImm");
			this.pbImm.Name = "pbImm";
			this.pbImm.TabStop = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			// 
			// lWelcome
			// 
			resources.ApplyResources(this.lWelcome, "lWelcome");
			this.lWelcome.BackColor = System.Drawing.Color.White;
			this.lWelcome.Name = "lWelcome";
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream"));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			this.imageList2.Images.SetKeyName(1, "");
			this.imageList2.Images.SetKeyName(2, "");
			this.imageList2.Images.SetKeyName(3, "");
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// xpGradientPanel1
			// 
			resources.ApplyResources(this.xpGradientPanel1, "xpGradientPanel1");
			this.xpGradientPanel1.Controls.Add(this.pWelcome);
			this.xpGradientPanel1.Controls.Add(this.pButton);
			this.xpGradientPanel1.Controls.Add(this.pRunStatus);
			this.xpGradientPanel1.EndColor = System.Drawing.Color.AliceBlue;
			this.xpGradientPanel1.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this.xpGradientPanel1.Name = "xpGradientPanel1";
			this.xpGradientPanel1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(210)))), ((int)(((byte)(240)))));
			// 
			// pWelcome
			// 
			this.pWelcome.BackColor = System.Drawing.Color.White;
			this.pWelcome.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pWelcome.Controls.Add(this.pTimer);
			this.pWelcome.Controls.Add(this.lLinkInfo);
			this.pWelcome.Controls.Add(this.lLink);
			this.pWelcome.Controls.Add(this.tbInfo);
			this.pWelcome.Controls.Add(this.lResult);
			this.pWelcome.Controls.Add(this.pbImage);
			this.pWelcome.Controls.Add(this.lvInfo);
			resources.ApplyResources(this.pWelcome, "pWelcome");
			this.pWelcome.Name = "pWelcome";
			// 
			// pTimer
			// 
			this.pTimer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pTimer.Controls.Add(this.label1);
			this.pTimer.Controls.Add(this.nudDays);
			this.pTimer.Controls.Add(this.rbNoCheck);
			this.pTimer.Controls.Add(this.rbCheck);
			resources.ApplyResources(this.pTimer, "pTimer");
			this.pTimer.Name = "pTimer";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// nudDays
			// 
			resources.ApplyResources(this.nudDays, "nudDays");
			this.nudDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudDays.Name = "nudDays";
			this.nudDays.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// rbNoCheck
			// 
			resources.ApplyResources(this.rbNoCheck, "rbNoCheck");
			this.rbNoCheck.Name = "rbNoCheck";
			// 
			// rbCheck
			// 
			resources.ApplyResources(this.rbCheck, "rbCheck");
			this.rbCheck.Checked = true;
			this.rbCheck.Name = "rbCheck";
			this.rbCheck.TabStop = true;
			this.rbCheck.CheckedChanged += new System.EventHandler(this.rbCheck_CheckedChanged);
			// 
			// lLinkInfo
			// 
			resources.ApplyResources(this.lLinkInfo, "lLinkInfo");
			this.lLinkInfo.Name = "lLinkInfo";
			this.lLinkInfo.TabStop = true;
			this.lLinkInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lLinkInfo_LinkClicked);
			// 
			// lLink
			// 
			resources.ApplyResources(this.lLink, "lLink");
			this.lLink.Name = "lLink";
			this.lLink.TabStop = true;
			this.lLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lLink_LinkClicked);
			// 
			// tbInfo
			// 
			resources.ApplyResources(this.tbInfo, "tbInfo");
			this.tbInfo.Name = "tbInfo";
			this.tbInfo.ReadOnly = true;
			// 
			// lResult
			// 
			resources.ApplyResources(this.lResult, "lResult");
			this.lResult.Name = "lResult";
			// 
			// pbImage
			// 
			resources.ApplyResources(this.pbImage, "pbImage");
			this.pbImage.Name = "pbImage";
			this.pbImage.TabStop = false;
			// 
			// lvInfo
			// 
			resources.ApplyResources(this.lvInfo, "lvInfo");
			this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.lvInfo.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvInfo.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvInfo.Items1")))});
			this.lvInfo.Name = "lvInfo";
			this.lvInfo.UseCompatibleStateImageBehavior = false;
			this.lvInfo.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// pButton
			// 
			this.pButton.BackColor = System.Drawing.Color.Transparent;
			this.pButton.Controls.Add(this.bNext);
			this.pButton.Controls.Add(this.bClose);
			this.pButton.Controls.Add(this.xpLine1);
			resources.ApplyResources(this.pButton, "pButton");
			this.pButton.Name = "pButton";
			// 
			// bNext
			// 
			resources.ApplyResources(this.bNext, "bNext");
			this.bNext.Name = "bNext";
			this.bNext.Click += new System.EventHandler(this.bNext_Click);
			// 
			// bClose
			// 
			resources.ApplyResources(this.bClose, "bClose");
			this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bClose.Name = "bClose";
			this.bClose.Click += new System.EventHandler(this.bClose_Click);
			// 
			// xpLine1
			// 
			this.xpLine1.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.xpLine1, "xpLine1");
			this.xpLine1.Name = "xpLine1";
			// 
			// pRunStatus
			// 
			this.pRunStatus.BackColor = System.Drawing.SystemColors.Info;
			this.pRunStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pRunStatus.Controls.Add(this.lRunStatus);
			this.pRunStatus.Controls.Add(this.pbRunStatus);
			resources.ApplyResources(this.pRunStatus, "pRunStatus");
			this.pRunStatus.Name = "pRunStatus";
			// 
			// lRunStatus
			// 
			resources.ApplyResources(this.lRunStatus, "lRunStatus");
			this.lRunStatus.Name = "lRunStatus";
			// 
			// pbRunStatus
			// 
			resources.ApplyResources(this.pbRunStatus, "pbRunStatus");
			this.pbRunStatus.Name = "pbRunStatus";
			this.pbRunStatus.TabStop = false;
			// 
			// zenmetixPanel1
			// 
			this.zenmetixPanel1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.zenmetixPanel1, "zenmetixPanel1");
			this.zenmetixPanel1.Name = "zenmetixPanel1";
			// 
			// FormUpdate
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.zenmetixPanel1);
			this.Controls.Add(this.xpGradientPanel1);
			this.Controls.Add(this.lWelcome);
			this.Controls.Add(this.pbImm);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUpdate";
			this.Load += new System.EventHandler(this.FormUpdate_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpdate_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pbImm)).EndInit();
			this.xpGradientPanel1.ResumeLayout(false);
			this.pWelcome.ResumeLayout(false);
			this.pWelcome.PerformLayout();
			this.pTimer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
			this.pButton.ResumeLayout(false);
			this.pRunStatus.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbRunStatus)).EndInit();
			this.ResumeLayout(false);

		}
		
		private void SetRunExit(FormUpdate.RunExit mode)
		{
			// For example, DownloadedUpgrade (6) selects the seventh image in imageList1.
			this.pbImage.Image = this.imageList1.Images[(int)mode];
			switch (mode)
			{
				case FormUpdate.RunExit.Updated:
					this.SetCurrentRelease();
					this.lResult.Text = Properties.Resources.EXIT_Updated;
					break;
				case FormUpdate.RunExit.ToUpdate:
					this.SetCurrentRelease();
					this.lResult.Text = Properties.Resources.EXIT_ToUpdate;
					this.SetDescription(this.vps[1], true);
					break;
				case FormUpdate.RunExit.ToUpdateForPayment:
					SetCurrentRelease();
					this.lResult.Text = Properties.Resources.EXIT_ToUpdateForPayment;
					this.SetDescriptionToUpdateForPayment();
					break;
				case FormUpdate.RunExit.ToUpdateToPreviousRelease:
					this.SetCurrentRelease();
					this.lResult.Text = Properties.Resources.EXIT_ToUpdateToPreviousRelease;
					this.SetDescription(this.vps[1], false);
					break;
				case FormUpdate.RunExit.Error:
					this.lResult.Text = Properties.Resources.EXIT_Error;
					break;
				case FormUpdate.RunExit.Aborted:
					this.lResult.Text = Properties.Resources.EXIT_Aborted;
					break;
				case FormUpdate.RunExit.DownloadedUpgrade:
                    this.lLink.Visible = false;
					this.lResult.Text = Properties.Resources.EXIT_DownloadedUpgrade;
					this.SetDownloadedDescription();
					break;
			}
		}

		private void SetCurrentRelease()
		{
			// Row 1 of lvInfo shows the found current release; when that entry is empty it repeats
			// the installed version from row 0.
			if (!this.vps[0].IsEmpty)
			{
				this.lvInfo.Items[1].SubItems[1].Text = this.vps[0].ReleaseVersion.ToString();
				return;
			}
			this.lvInfo.Items[1].SubItems[1].Text = this.lvInfo.Items[0].SubItems[1].Text;
		}
		
		private void SetRunMode(FormUpdate.RunMode mode)
		{
			this.rMode = mode;
			this.pbRunStatus.Image = this.imageList2.Images[(int)mode];
			// The button text is reset on every call, and only Search replaces it with the abort
			// text.
			this.bClose.Text = Properties.Resources.bClose_Close;
			switch (mode)
			{
				case FormUpdate.RunMode.Init:
					this.lvInfo.Items[0].SubItems[1].Text = this.pi.Version;
					this.lRunStatus.Text = Properties.Resources.RUN_Init;
					// A value below nudDays' minimum of 1 would make this assignment throw.
					this.nudDays.Value = this.daysToCheck;
					break;
				case FormUpdate.RunMode.Search:
					this.pTimer.Visible = false;
					this.lRunStatus.Text = Properties.Resources.RUN_Search;
					this.Cursor = Cursors.WaitCursor;
					this.bClose.Text = Properties.Resources.bClose_Abort;
					break;
				case FormUpdate.RunMode.Finish:
					this.lRunStatus.Text = Properties.Resources.RUN_Finish;
					this.Cursor = Cursors.Default;
					break;
				case FormUpdate.RunMode.Abort:
					this.lRunStatus.Text = Properties.Resources.RUN_Aborted;
					this.Cursor = Cursors.Default;
					break;
			}
			// Refresh repaints at once, because the UI thread may stay busy straight after the
			// mode changes.
			this.Refresh();
		}
		
		private void SetDownloadedDescription()
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append(Properties.Resources.DESC_NewUpgrade1);
			text.Append(Environment.NewLine + Environment.NewLine);
			text.Append(this.installFile);
			text.Append(Environment.NewLine + Environment.NewLine);
			text.Append(Properties.Resources.DESC_NewUpgrade2);
			this.tbInfo.BackColor = SystemColors.Info;
			this.tbInfo.Text = text.ToString();
			// Next closes the dialog with OK from now on; its click handler also calls
			// StartSearch, which does nothing because the mode is no longer Init.
			this.bNext.Enabled = true;
			this.bNext.DialogResult = DialogResult.OK;
		}
		
		private void SetErrorDescription(GetVersionOnErrorEventArgs ge)
		{
			// Only WebException errors are described; any other error leaves tbInfo as it was, and
			// a null argument ends in the empty catch.
			try 
			{
				System.Net.WebException webEx = ge.ExError as System.Net.WebException;
				if (webEx != null)
				{
					this.tbInfo.Visible = true;
					switch (webEx.Status)
					{
						case System.Net.WebExceptionStatus.Timeout:
							this.tbInfo.Text = Properties.Resources.ERR_Timeout;
							break;
						default:
							this.tbInfo.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.ERR_Conn + webEx.Status.ToString();
							break;
					}
				}
			}
			catch {}
		}
		
		private void SetDescription(VersionProperties vp, bool isLastOne)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append(Properties.Resources.DESC_AvRel);
			text.Append(vp.ReleaseVersion.ToString());
			text.Append(Properties.Resources.DESC_Dim);
			// Size, download link and info link all come from the first URL entry of the release.
			text.Append(VersionUrl.GetDimension(vp.UrlsToArray[0].Dimension));
			// Only Recommended and Necessary add a type line; other levels show no type.
			switch (vp.UpgradeLevel)
			{
				case UpgradeLevelEnum.Recommended:
					text.Append(Properties.Resources.DESC_Type);
					text.Append(Properties.Resources.Recommended);
					break;
				case UpgradeLevelEnum.Necessary:
					text.Append(Properties.Resources.DESC_Type);
					text.Append(Properties.Resources.Necessary);
					break;
			}
			text.Append(Environment.NewLine);
			text.Append(Environment.NewLine);
			text.Append(vp.UrlsToArray[0].Description);
			// When the release offered is not the latest one, a note about a newer version is
			// appended.
			if (!isLastOne) {
				text.Append(Environment.NewLine + Environment.NewLine);
				text.Append(Properties.Resources.DESC_NewVer);
			}
			this.tbInfo.Text = text.ToString();
			this.tbInfo.Visible = true;
			this.lLink.Visible = true;
			this.lLink.Links.Clear();
			this.lLink.Text = Properties.Resources.LINK_Dwnl;
			// The URL is stored as LinkData over the whole link text, and lLink_LinkClicked reads
			// it back.
			this.lLink.Links.Add(0, this.lLink.Text.Length, vp.UrlsToArray[0].Url);
			this.lLinkInfo.Visible = true;
			this.lLinkInfo.Links.Clear();
			this.lLinkInfo.Text = Properties.Resources.LINK_Info;
			this.lLinkInfo.Links.Add(0, this.lLinkInfo.Text.Length, vp.UrlsToArray[0].InfoLink);
		}

		private void SetDescriptionToUpdateForPayment()
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append(Properties.Resources.EXIT_Updated + Environment.NewLine);
			text.Append(Properties.Resources.DESC_NotForFree);
			this.tbInfo.Text = text.ToString();
			this.tbInfo.Visible = true;
		}
		
		private void AbortSearch()
		{
			// bClose has DialogResult Cancel, so clicking it would normally close the form;
			// setting None during Search keeps the dialog open until the abort event arrives.
			if (this.rMode == FormUpdate.RunMode.Search)
			{
				this.DialogResult = DialogResult.None;
				try
				{
					this.um.AbortGetUpgrade();
				}
				catch (Exception ex)
				{
					MessageBox.Show(VelnoRio.Lib2.WinForm.Updater.Properties.Resources.MSG_ERR + ex.Message, Properties.Resources.MSG_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			// Once an installer has been downloaded, closing the dialog warns the user that it
			// must be installed by hand.
			if (this.installFile != string.Empty)
			{
				MessageBox.Show(Properties.Resources.MSG_Manual, Properties.Resources.MSG_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		
		private void StartSearch()
		{
			// The guard lets a search start only once, from the Init state.
			if (this.rMode == FormUpdate.RunMode.Init)
			{
				this.SetRunMode(FormUpdate.RunMode.Search);
				try
				{
					this.um.StartAsyncRequest();
				}
				catch (Exception ex)
				{
					// If the request cannot start, the form goes straight to Finish and Error, so
					// it never stays in Search.
					this.SetRunMode(FormUpdate.RunMode.Finish);
					this.SetRunExit(FormUpdate.RunExit.Error);
					MessageBox.Show(Properties.Resources.MSG_ERR + ex.Message, Properties.Resources.MSG_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		
		private string SetFileName(string fname)
		{
			this.saveFileDialog.FileName = fname;
			// Returns an empty string when the user cancels, and callers treat that as no
			// download.
			if (this.saveFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return string.Empty;
			}
			return this.saveFileDialog.FileName;
		}

		private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The form cannot close while a search is running, so the request's completion event
			// never reaches a disposed form.
			if (this.rMode == FormUpdate.RunMode.Search) 
			{
				MessageBox.Show(Properties.Resources.MSG_Abort, Properties.Resources.MSG_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
			}
		}
		
		private void FormUpdate_Load(object sender, EventArgs e)
		{
			this.SetRunMode(FormUpdate.RunMode.Init);
		}
		
		private void bNext_Click(object sender, EventArgs e)
		{
			this.bNext.Enabled = false;
			this.StartSearch();
		}
		
		private void bClose_Click(object sender, EventArgs e)
		{
			this.AbortSearch();
		}
		
		private void rbCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Next is enabled only when checking is selected, and the days counter only when it is
			// not.
			this.bNext.Enabled = this.rbCheck.Checked;
			this.nudDays.Enabled = !this.rbCheck.Checked;
		}
		
		private void VersionsRequestAborted(object sender, EventArgs e)
		{
			this.SetRunMode(FormUpdate.RunMode.Abort);
			this.SetRunExit(FormUpdate.RunExit.Aborted);
		}
		
		private void um_GetVersionAborted(object sender, EventArgs e)
		{
			// Invoke runs the handler on the form's UI thread and blocks until it returns, because
			// UpdateManager events may arrive on another thread.
			this.Invoke(new GenericVoidAsyncFuncWithEventArgs(this.VersionsRequestAborted), new object[] { sender, e });
		}
		
		private void VersionsRequestCompleted(object sender, EventArgs e)
		{
			this.SetRunMode(FormUpdate.RunMode.Finish);
			GetVersionCompletedEventArgs ea = e as GetVersionCompletedEventArgs;
			if (ea == null)
			{
				this.SetRunExit(FormUpdate.RunExit.Error);
				return;
			}
			this.vps = ea.Versions;
            // Any answer other than exactly two entries counts as an error.
            if (this.vps.Length != 2)
            {
                this.SetRunExit(FormUpdate.RunExit.Error);
                return;
            }
			// A result shown here can be replaced by the check on vps[1] below, which always runs
			// afterwards.
			if (this.vps[0].ReleaseVersion.CompareTo(new Version(this.pi.Version)) == 0)
			{
				this.SetRunExit(FormUpdate.RunExit.Updated);
			}
			// Worked cases: with vps[1] present, vps[0] greater than vps[1] leads to
			// ToUpdateToPreviousRelease and otherwise to ToUpdate; with vps[1] empty, an installed
			// 1.2 and a vps[0] of 1.3 lead to ToUpdateForPayment, and an equal or lower vps[0]
			// leads to Updated.
			if (!this.vps[1].IsEmpty)
			{
				if (this.vps[0].CompareTo(this.vps[1]) > 0)
				{
					this.SetRunExit(FormUpdate.RunExit.ToUpdateToPreviousRelease);
				}
				else
				{
					this.SetRunExit(FormUpdate.RunExit.ToUpdate);
				}
			}
			else
			{
				if (this.vps[0].ReleaseVersion.CompareTo(new Version(this.pi.Version)) > 0)
				{
					this.SetRunExit(FormUpdate.RunExit.ToUpdateForPayment);
				}
				else
				{
					this.SetRunExit(FormUpdate.RunExit.Updated);
				}
			}
		}
		
		private void um_GetVersionCompleted(object sender, EventArgs e)
		{
			this.Invoke(new GenericVoidAsyncFuncWithEventArgs(this.VersionsRequestCompleted), new object[] { sender, e });
		}

		private void VersionsRequestOnError(object sender, EventArgs e)
		{
			this.SetRunMode(FormUpdate.RunMode.Finish);
			this.SetRunExit(FormUpdate.RunExit.Error);
            GetVersionOnErrorEventArgs ea = e as GetVersionOnErrorEventArgs;
            this.SetErrorDescription(ea);
		}
		
		private void um_GetVersionOnError(object sender, EventArgs e)
		{
            this.Invoke(new GenericVoidAsyncFuncWithEventArgs(this.VersionsRequestOnError), new object[] { sender, e });
		}
		
		private void lLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// LinkData is the URL stored by SetDescription, and a link that ParseLink cannot read
			// shows the Error result.
			VelnoRio.Lib2.Update.FtpConnection conn = VelnoRio.Lib2.Update.FtpConnection.ParseLink(e.Link.LinkData.ToString());
			if (conn == null)
			{
				this.SetRunExit(FormUpdate.RunExit.Error);
				return;
			}
			conn.FileToSave = this.SetFileName(conn.FileName);
			if (conn.FileToSave != string.Empty)
			{
				FormFtpDownalod form = new FormFtpDownalod(conn);
				form.ShowDialog();
				// The installer path is kept only when the download dialog returns OK; the dialog
				// is then disposed in every case.
				if (form.DialogResult == DialogResult.OK)
				{
					this.installFile = conn.FileToSave;
					this.SetRunExit(FormUpdate.RunExit.DownloadedUpgrade);
				}
				form.Dispose();
			}
		}
		
		private void lLinkInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Uri infoUri;
			// Only absolute http or https URIs are opened in the shell, and anything else shows
			// the Error result.
			if (!Uri.TryCreate(e.Link.LinkData.ToString(), UriKind.Absolute, out infoUri)
				|| (infoUri.Scheme != Uri.UriSchemeHttp && infoUri.Scheme != Uri.UriSchemeHttps))
			{
				this.SetRunExit(FormUpdate.RunExit.Error);
				return;
			}
			Process.Start(infoUri.AbsoluteUri);
		}

		public string InstallFile
		{
			get
			{
				return this.installFile;
			}
		}

		public int DaysToWait
		{
			get
			{
				// Reads the live counter value, so it reflects the user's choice rather than the
				// value passed to the setter.
				return Convert.ToInt32(this.nudDays.Value);
			}
			set 
			{
				this.daysToCheck = value;
			}
		}
	}
}
