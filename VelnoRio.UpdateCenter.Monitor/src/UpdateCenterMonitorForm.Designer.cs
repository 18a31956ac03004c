namespace VelnoRio.UpdateCenter.Monitor
{
    partial class UpdateCenterMonitorForm
    {
    
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCenterMonitorForm));
            this.nPopupNotify1 = new Nevron.UI.WinForm.Controls.NPopupNotify();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mShow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutZENMETIXUpdateCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nInfo = new Nevron.UI.WinForm.Controls.NTaskDialog();
            this.searchNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // nPopupNotify1
            // 
            this.nPopupNotify1.AnimationSteps = 40;
            this.nPopupNotify1.AutoHide = false;
            this.nPopupNotify1.Caption.ButtonsAlign = System.Drawing.ContentAlignment.TopRight;
            this.nPopupNotify1.Caption.ButtonSize = new Nevron.GraphicsCore.NSize(16D, 16D);
            this.nPopupNotify1.Caption.ButtonsMargins = new Nevron.UI.NPadding(0, 0, 0, 0);
            this.nPopupNotify1.Caption.ButtonSpacing = 1;
            this.nPopupNotify1.Caption.CaptionStyle = Nevron.UI.CaptionStyle.Label;
            this.nPopupNotify1.Caption.Content.AutoSizeMask = Nevron.UI.AutoSizeMask.None;
            this.nPopupNotify1.Caption.Content.KeyboardInputEnabled = false;
            this.nPopupNotify1.Caption.Content.MouseInputEnabled = false;
            this.nPopupNotify1.Caption.Content.Style.TextFillStyle = new Nevron.GraphicsCore.NColorFillStyle(new Nevron.GraphicsCore.NArgbColor(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(255))));
            this.nPopupNotify1.Caption.Content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nPopupNotify1.Caption.Content.TreatAsOneEntity = false;
            this.nPopupNotify1.Caption.DefaultItemStyle = Nevron.UI.ItemStyle.Text;
            this.nPopupNotify1.Caption.ItemLayout = Nevron.UI.ToolStrips.ItemLayout.FillBoth;
            this.nPopupNotify1.Caption.ItemSize = new Nevron.GraphicsCore.NSize(0D, 0D);
            this.nPopupNotify1.Caption.Padding = new Nevron.UI.NPadding(2, 2, 0, 2);
            this.nPopupNotify1.CaptionFillInfo.Draw = false;
            this.nPopupNotify1.Content.Image = ((System.Drawing.Image)(resources.GetObject("nPopupNotify1.Content.Image")));
            this.nPopupNotify1.Content.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.nPopupNotify1.Content.ImageSize = new Nevron.GraphicsCore.NSize(89D, 63D);
            this.nPopupNotify1.Content.ImageTextSpacing = 8;
            this.nPopupNotify1.Content.Padding = new Nevron.UI.NPadding(4, 4, 4, 4);
            this.nPopupNotify1.Content.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.nPopupNotify1.Content.TreatAsOneEntity = false;
            this.nPopupNotify1.Opacity = ((byte)(200));
            this.nPopupNotify1.OptionsButton = true;
            this.nPopupNotify1.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Auto;
            this.nPopupNotify1.PredefinedStyle = Nevron.UI.WinForm.Controls.PredefinedPopupStyle.VisualStudio;
            this.nPopupNotify1.ShapeTransparentColor = System.Drawing.Color.Empty;
            this.nPopupNotify1.Displayed += new System.EventHandler(this.nPopupNotify1_Displayed);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchNowToolStripMenuItem,
            this.toolStripMenuItem3,
            this.mShow,
            this.toolStripMenuItem1,
            this.mClose,
            this.toolStripMenuItem2,
            this.aboutZENMETIXUpdateCenterToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // mShow
            // 
            resources.ApplyResources(this.mShow, "mShow");
            this.mShow.Name = "mShow";
            this.mShow.Click += new System.EventHandler(this.mShow_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // mClose
            // 
            resources.ApplyResources(this.mClose, "mClose");
            this.mClose.Name = "mClose";
            this.mClose.Click += new System.EventHandler(this.mClose_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // aboutZENMETIXUpdateCenterToolStripMenuItem
            // 
            this.aboutZENMETIXUpdateCenterToolStripMenuItem.Name = "aboutZENMETIXUpdateCenterToolStripMenuItem";
            resources.ApplyResources(this.aboutZENMETIXUpdateCenterToolStripMenuItem, "aboutZENMETIXUpdateCenterToolStripMenuItem");
            this.aboutZENMETIXUpdateCenterToolStripMenuItem.Click += new System.EventHandler(this.aboutZENMETIXUpdateCenterToolStripMenuItem_Click);
            // 
            // nInfo
            // 
            this.nInfo.Content.ComposeTheme = false;
            this.nInfo.Content.Image = ((System.Drawing.Image)(resources.GetObject("nInfo.Content.Image")));
            this.nInfo.Content.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.nInfo.Content.ImageSize = new Nevron.GraphicsCore.NSize(288D, 368D);
            this.nInfo.Content.Padding = new Nevron.UI.NPadding(15, 15, 15, 15);
            this.nInfo.Content.Style.Background = new Nevron.UI.NRectShape(System.Drawing.Drawing2D.SmoothingMode.Default, new Nevron.GraphicsCore.NSize(0D, 0D), new Nevron.UI.NPadding(0, 0, 0, 0), null, new Nevron.GraphicsCore.NColorFillStyle(new Nevron.GraphicsCore.NArgbColor(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(255)))), null, 0, Nevron.UI.RoundingEdges.Default);
            this.nInfo.Content.Text = resources.GetString("nInfo.Content.Text");
            this.nInfo.Content.TextMargins = new Nevron.UI.NPadding(10, 0, 0, 0);
            this.nInfo.Content.TreatAsOneEntity = false;
            this.nInfo.DisplayPosition = Nevron.UI.WinForm.Controls.TaskDialogDisplayPosition.ScreenCenter;
            this.nInfo.DropShadow = true;
            this.nInfo.EnableSkinning = false;
            this.nInfo.Footer.Padding = new Nevron.UI.NPadding(4, 4, 4, 4);
            this.nInfo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Beige;
            this.nInfo.PaletteInheritance = Nevron.UI.WinForm.Controls.PaletteInheritance.SameType;
            this.nInfo.PreferredWidth = 650;
            this.nInfo.UseCustomFrame = false;
            this.nInfo.UsePaletteRenderer = false;
            this.nInfo.Verification.GlyphMargins = new Nevron.UI.NPadding(0, 0, 0, 4);
            this.nInfo.Verification.Padding = new Nevron.UI.NPadding(10, 10, 10, 10);
            this.nInfo.Verification.Visible = false;
            // 
            // searchNowToolStripMenuItem
            // 
            resources.ApplyResources(this.searchNowToolStripMenuItem, "searchNowToolStripMenuItem");
            this.searchNowToolStripMenuItem.Name = "searchNowToolStripMenuItem";
            this.searchNowToolStripMenuItem.Click += new System.EventHandler(this.searchNowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // UpdateCenterMonitorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Name = "UpdateCenterMonitorForm";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.UpdateCenterMonitorForm_Load);
            this.Shown += new System.EventHandler(this.UpdateCenterMonitorForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdatesForm_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Nevron.UI.WinForm.Controls.NPopupNotify nPopupNotify1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mShow;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mClose;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem aboutZENMETIXUpdateCenterToolStripMenuItem;
        private Nevron.UI.WinForm.Controls.NTaskDialog nInfo;
        private System.Windows.Forms.ToolStripMenuItem searchNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    }
}
