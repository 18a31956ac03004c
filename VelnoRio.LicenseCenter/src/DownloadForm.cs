/*
 * Dialog that fetches a license file by code from a web service, writes it to the application temp
 * folder and can copy it elsewhere. The combo lists codes remembered in ApplicationSettings. OK
 * downloads the entered code, stores the code on success, offers the copy, and closes with OK only
 * when the install box is ticked. After an OK result the caller reads ZenmetixLicenseFile to
 * import the file. Failures show a message and leave the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VelnoRio.Lib2.Controls;
using System.IO;
using VelnoRio.LicenseCenter.Properties;
using VelnoRio.LicenseCenter.ZENMETIX.LicenseWSSupport;

namespace VelnoRio.LicenseCenter
{   
    public class DownloadForm : BaseZENMETIXForm
    {
        private String licFile;
        private IContainer components;
        private Button bOk;
        private Button bEsc;
        private ComboBox cbLicenses;
        private Label label1;
        private CheckBox cbSave;
        private SaveFileDialog dSave;
        private CheckBox cbInstall;

        public DownloadForm()
        {
            this.InitializeComponent();
            this.FillCombo();
        }

        private void FillCombo()
        {
            foreach (String s in ApplicationSettings.Instance.LicenseCodes)
            {
                cbLicenses.Items.Add(s);
            }
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            // An empty code is rejected before any network call, and the dialog stays open.
            if (String.IsNullOrEmpty(cbLicenses.Text))
            {
                MessageBox.Show(Resources.NoLicenseCode, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                //Avvio Download
                if (this.DownloadFile(cbLicenses.Text))
                {
                    #region Aggiungo il codice in memoria
                    // New codes are saved at once so the combo offers them next time; a code
                    // already listed is not added twice.
                    if (!ApplicationSettings.Instance.LicenseCodes.Contains(cbLicenses.Text))
                    {
                        ApplicationSettings.Instance.LicenseCodes.Add(cbLicenses.Text);
                        ApplicationSettings.Instance.Write();
                    }
                    #endregion
                    #region Funzione SaveAs
                    if (cbSave.Checked)
                    {
                        // Suggests the code plus the license extension as the file name; the copy
                        // overwrites an existing target.
                        dSave.FileName = cbLicenses.Text + ".lsilic";
                        if (dSave.ShowDialog() == DialogResult.OK)
                        {
                            try
                            {
                                File.Copy(licFile, dSave.FileName, true);
                            }
                            catch (Exception ex)
                            {
                                // Returning here skips setting DialogResult, so the dialog stays
                                // open and nothing is installed.
                                MessageBox.Show(Resources.GeneralError + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                    #endregion
                    // Setting DialogResult closes the modal dialog. Cancel leaves the downloaded
                    // file in the temp folder but makes the caller skip the import. Cancelling the
                    // save dialog does not prevent this step.
                    if (cbInstall.Checked)
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel;
                    }
                    
                }
            }
        }

        private Boolean DownloadFile(String code)
        {
            this.Cursor = Cursors.WaitCursor;
            // The service is asked for the code plus the extension, e.g. code ABC becomes
            // ABC.lsilic, which is also the temp file name.
            String email=code + ".lsilic";
            FileStream fs = null;
            WSuplfile kvwf = new WSuplfile();
            try
            {
                // Settings are reread so the proxy reflects what was last saved; this block lies
                // outside the later finally, so the cursor is reset by hand on failure.
                ApplicationSettings.Instance.Read();
                if (ApplicationSettings.Instance.CommSettings.UseProxy) kvwf.Proxy = ApplicationSettings.Instance.CommSettings.WebServiceProxy;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(Resources.GeneralError + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            
            byte[] fileSource = null;
            try
            {
                fileSource = kvwf.DownloadFile(email, "m_user");
                
                // A null reply gets its own message, separate from exceptions thrown by the call.
                if (fileSource != null)
                {
                    // licFile is set only here, so ZenmetixLicenseFile stays unset until a
                    // download succeeds.
                    licFile = Path.Combine(ApplicationPathHelper.Path.ApplicationTempFolder, email);
                    fs = new FileStream(licFile, FileMode.Create);
                    fs.Write(fileSource, 0, fileSource.Length);
                    fs.Close();
                    fs = null;
                    return true;
                }
                else
                {
                    MessageBox.Show(Resources.DwnlGenError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.DwnlError + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #region Properties

        public String ZenmetixLicenseFile
        {
            get { return licFile; }
            set { licFile = value; }
        }
        #endregion

        #region Auto Generated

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadForm));
            this.bOk = new System.Windows.Forms.Button();
            this.bEsc = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLicenses = new System.Windows.Forms.ComboBox();
            this.cbSave = new System.Windows.Forms.CheckBox();
            this.dSave = new System.Windows.Forms.SaveFileDialog();
            this.cbInstall = new System.Windows.Forms.CheckBox();
            this.pContainer.SuspendLayout();
            this.pData.SuspendLayout();
            this.pTop.SuspendLayout();
            this.pBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pContainer
            // 
            this.pContainer.AccessibleDescription = null;
            this.pContainer.AccessibleName = null;
            resources.ApplyResources(this.pContainer, "pContainer");
            this.pContainer.BackgroundImage = null;
            this.pContainer.Font = null;
            // 
            // pData
            // 
            this.pData.AccessibleDescription = null;
            this.pData.AccessibleName = null;
            resources.ApplyResources(this.pData, "pData");
            this.pData.BackgroundImage = null;
            this.pData.Controls.Add(this.cbInstall);
            this.pData.Controls.Add(this.cbSave);
            this.pData.Controls.Add(this.cbLicenses);
            this.pData.Controls.Add(this.label1);
            this.pData.Font = null;
            // 
            // pTop
            // 
            this.pTop.AccessibleDescription = null;
            this.pTop.AccessibleName = null;
            resources.ApplyResources(this.pTop, "pTop");
            this.pTop.BackgroundImage = null;
            this.pTop.Font = null;
            // 
            // infoLabel1
            // 
            this.infoLabel1.AccessibleDescription = null;
            this.infoLabel1.AccessibleName = null;
            resources.ApplyResources(this.infoLabel1, "infoLabel1");
            this.infoLabel1.BackgroundImage = null;
            this.infoLabel1.Font = null;
            // 
            // pBottom
            // 
            this.pBottom.AccessibleDescription = null;
            this.pBottom.AccessibleName = null;
            resources.ApplyResources(this.pBottom, "pBottom");
            this.pBottom.BackgroundImage = null;
            this.pBottom.Controls.Add(this.bOk);
            this.pBottom.Controls.Add(this.bEsc);
            this.pBottom.Font = null;
            // 
            // bOk
            // 
            this.bOk.AccessibleDescription = null;
            this.bOk.AccessibleName = null;
            resources.ApplyResources(this.bOk, "bOk");
            this.bOk.BackgroundImage = null;
            this.bOk.Font = null;
            this.bOk.Name = "bOk";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bEsc
            // 
            this.bEsc.AccessibleDescription = null;
            this.bEsc.AccessibleName = null;
            resources.ApplyResources(this.bEsc, "bEsc");
            this.bEsc.BackgroundImage = null;
            this.bEsc.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bEsc.Font = null;
            this.bEsc.Name = "bEsc";
            this.bEsc.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // cbLicenses
            // 
            this.cbLicenses.AccessibleDescription = null;
            this.cbLicenses.AccessibleName = null;
            resources.ApplyResources(this.cbLicenses, "cbLicenses");
            this.cbLicenses.BackgroundImage = null;
            this.cbLicenses.Font = null;
            this.cbLicenses.FormattingEnabled = true;
            this.cbLicenses.Name = "cbLicenses";
            // 
            // cbSave
            // 
            this.cbSave.AccessibleDescription = null;
            this.cbSave.AccessibleName = null;
            resources.ApplyResources(this.cbSave, "cbSave");
            this.cbSave.BackgroundImage = null;
            this.cbSave.Font = null;
            this.cbSave.Name = "cbSave";
            this.cbSave.UseVisualStyleBackColor = true;
            // 
            // dSave
            // 
            this.dSave.DefaultExt = "lsilic";
            resources.ApplyResources(this.dSave, "dSave");
            // 
            // cbInstall
            // 
            this.cbInstall.AccessibleDescription = null;
            this.cbInstall.AccessibleName = null;
            resources.ApplyResources(this.cbInstall, "cbInstall");
            this.cbInstall.BackgroundImage = null;
            this.cbInstall.Checked = true;
            this.cbInstall.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbInstall.Font = null;
            this.cbInstall.Name = "cbInstall";
            this.cbInstall.UseVisualStyleBackColor = true;
            // 
            // DownloadForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Font = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadForm";
            this.pContainer.ResumeLayout(false);
            this.pData.ResumeLayout(false);
            this.pData.PerformLayout();
            this.pTop.ResumeLayout(false);
            this.pBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
