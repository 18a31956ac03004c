/*
 * Shows a topmost, taskbar-less splash window that paints the application's product name and
 * version in its lower area. Clicking label1 closes it, and a left press on label2 or lName drags
 * the whole window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Draw normal Splash.
	/// </summary>
	public class FrmNormalSplash : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern bool ReleaseCapture();

		[System.Runtime.InteropServices.DllImport("user32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		static extern IntPtr SendMessage(IntPtr hWnd,uint Msg,int wParam, int lParam);


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNormalSplash));
			this.lName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lName
			// 
			this.lName.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lName, "lName");
			this.lName.ForeColor = System.Drawing.Color.DimGray;
			this.lName.Name = "lName";
			this.lName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label2_MouseDown);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label1.Name = "label1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.White;
			this.label2.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label2.Name = "label2";
			this.label2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label2_MouseDown);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmNormalSplash";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public FrmNormalSplash()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e) 
		{
			base.OnPaint(e);
			//DrawString
			System.Drawing.StringFormat strFmt =new StringFormat(StringFormatFlags.NoClip);
			strFmt.Alignment = StringAlignment.Far;
			// The text is right-aligned in this 450×24 box, so its right edge sits at x=462
			// whatever the name's length; NoClip lets longer text spill past the box.
			Rectangle	r = new Rectangle(new Point(12, 275), new Size(450, 24));
			Graphics	g;
			g = this.CreateGraphics();
			System.Drawing.Brush b = new SolidBrush(System.Drawing.Color.Black);
			g.DrawString(Application.ProductName+" "+Application.ProductVersion,this.lName.Font,b,r,strFmt);
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void label2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// The label captured the mouse on press; releasing that capture lets the window
				// manager take over the drag.
				ReleaseCapture();
				// WM_NCLBUTTONDOWN (0xA1) with HTCAPTION (2) makes Windows treat the press as a
				// title-bar click, so it moves the form.
				SendMessage(this.Handle, 0xA1, 2, 0);
			}
		}
	}
}
