namespace VelnoRio.UpdateCenter
{
	partial class InstallForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( InstallForm ) );
			this.nlInfo = new Nevron.UI.WinForm.Controls.NRichTextLabel();
			this.bAbort = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer( this.components );
			this.bInstall = new System.Windows.Forms.Button();
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.nbWait = new Nevron.UI.WinForm.Controls.NWaitingBar();
			( ( System.ComponentModel.ISupportInitialize )( this.nlInfo ) ).BeginInit();
			this.SuspendLayout();
			// 
			// nlInfo
			// 
			this.nlInfo.AccessibleDescription = null;
			this.nlInfo.AccessibleName = null;
			resources.ApplyResources( this.nlInfo, "nlInfo" );
			this.nlInfo.BackColor = System.Drawing.Color.White;
			this.nlInfo.BackgroundImage = null;
			this.nlInfo.FillInfo.Color = System.Drawing.Color.White;
			this.nlInfo.FillInfo.Draw = false;
			this.nlInfo.Item.Image = ( ( System.Drawing.Image )( resources.GetObject( "nlInfo.Item.Image" ) ) );
			this.nlInfo.Item.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.nlInfo.Item.ImageSize = new Nevron.GraphicsCore.NSize( 24, 24 );
			this.nlInfo.Item.Padding = new Nevron.UI.NPadding( 10, 0, 0, 0 );
			this.nlInfo.Item.Style.FontInfo = new Nevron.UI.NThemeFontInfo( "Tahoma", 10F, Nevron.GraphicsCore.FontStyleEx.Regular );
			this.nlInfo.Item.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.nlInfo.Name = "nlInfo";
			this.nlInfo.ShadowInfo.Draw = false;
			// 
			// bAbort
			// 
			this.bAbort.AccessibleDescription = null;
			this.bAbort.AccessibleName = null;
			resources.ApplyResources( this.bAbort, "bAbort" );
			this.bAbort.BackgroundImage = null;
			this.bAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bAbort.Font = null;
			this.bAbort.Name = "bAbort";
			this.bAbort.UseVisualStyleBackColor = true;
			// 
			// timer1
			// 
			this.timer1.Interval = 300;
			// 
			// bInstall
			// 
			this.bInstall.AccessibleDescription = null;
			this.bInstall.AccessibleName = null;
			resources.ApplyResources( this.bInstall, "bInstall" );
			this.bInstall.BackgroundImage = null;
			this.bInstall.Font = null;
			this.bInstall.Name = "bInstall";
			this.bInstall.UseVisualStyleBackColor = true;
			this.bInstall.Click += new System.EventHandler( this.bContinue_Click );
			// 
			// nbWait
			// 
			this.nbWait.AccessibleDescription = null;
			this.nbWait.AccessibleName = null;
			resources.ApplyResources( this.nbWait, "nbWait" );
			this.nbWait.BackgroundImage = null;
			this.nbWait.Font = null;
			this.nbWait.Name = "nbWait";
			// 
			// InstallForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 197 ) ) ) ), ( ( int )( ( ( byte )( 210 ) ) ) ), ( ( int )( ( ( byte )( 240 ) ) ) ) );
			this.BackgroundImage = null;
			this.CancelButton = this.bAbort;
			this.ControlBox = false;
			this.Controls.Add( this.nbWait );
			this.Controls.Add( this.bInstall );
			this.Controls.Add( this.bAbort );
			this.Controls.Add( this.nlInfo );
			this.Font = null;
			this.Icon = null;
			this.Name = "InstallForm";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler( this.InstallForm_Shown );
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.InstallForm_FormClosing );
			( ( System.ComponentModel.ISupportInitialize )( this.nlInfo ) ).EndInit();
			this.ResumeLayout( false );
		}

		#endregion

		private Nevron.UI.WinForm.Controls.NRichTextLabel nlInfo;
		private System.Windows.Forms.Button bAbort;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button bInstall;
		private System.ComponentModel.BackgroundWorker bgWorker;
		private Nevron.UI.WinForm.Controls.NWaitingBar nbWait;
	}
}
