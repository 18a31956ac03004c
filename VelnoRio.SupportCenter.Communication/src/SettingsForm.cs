/*
 * Modal dialog that edits a CommunicationSettings object through a ProxySettingsControl. The
 * constructor builds the layout, then fills the control from the settings. OK copies the edited
 * values back, while Escape or the cancel button closes the dialog without copying.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VelnoRio.Lib2.Controls;

namespace VelnoRio.SupportCenter.Communication
{
    public class SettingsForm : BaseZENMETIXForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bEsc;
        private VelnoRio.SupportCenter.Communication.ProxySettingsControl proxyControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pContainer, pData, pTop, pBottom and infoLabel1 come from the base form. Layout stays
        /// suspended while resources apply sizes and text, and resumes at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.bOk = new System.Windows.Forms.Button();
            this.bEsc = new System.Windows.Forms.Button();
            this.proxyControl = new VelnoRio.SupportCenter.Communication.ProxySettingsControl();
            this.pContainer.SuspendLayout();
            this.pData.SuspendLayout();
            this.pTop.SuspendLayout();
            this.pBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContainer
            // 
            resources.ApplyResources(this.pContainer, "pContainer");
            // 
            // pData
            // 
            this.pData.Controls.Add(this.proxyControl);
            resources.ApplyResources(this.pData, "pData");
            // 
            // pTop
            // 
            resources.ApplyResources(this.pTop, "pTop");
            // 
            // infoLabel1
            // 
            resources.ApplyResources(this.infoLabel1, "infoLabel1");
            // 
            // pBottom
            // 
            this.pBottom.Controls.Add(this.bEsc);
            this.pBottom.Controls.Add(this.bOk);
            resources.ApplyResources(this.pBottom, "pBottom");
            // 
            // bOk
            // 
            resources.ApplyResources(this.bOk, "bOk");
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.Name = "bOk";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bEsc
            // 
            resources.ApplyResources(this.bEsc, "bEsc");
            this.bEsc.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bEsc.Name = "bEsc";
            this.bEsc.UseVisualStyleBackColor = true;
            // 
            // proxyControl
            // 
            this.proxyControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.proxyControl, "proxyControl");
            this.proxyControl.Name = "proxyControl";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.bOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bEsc;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.pContainer.ResumeLayout(false);
            this.pData.ResumeLayout(false);
            this.pTop.ResumeLayout(false);
            this.pBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The proxy control shows the values of the settings given; the caller reads them first.
        /// </summary>
        public SettingsForm(CommunicationSettings settings)
        {
            // This must run first, because proxyControl is null until InitializeComponent creates
            // it.
            this.InitializeComponent();
            this.proxyControl.Fill(settings);
        }

        /// <summary>
        /// Copies the control's values into the settings given; the caller saves them on OK.
        /// bOk's DialogResult then closes the form.
        /// </summary>
        private void bOk_Click(object sender, EventArgs e)
        {
            // Pressing Enter also lands here, because bOk is the form's AcceptButton.
            this.proxyControl.AssignValues();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
        }

        private void bEsc_Click(object sender, EventArgs e)
        {

        }
    }
}
