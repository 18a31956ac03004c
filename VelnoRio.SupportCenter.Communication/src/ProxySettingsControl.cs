namespace VelnoRio.SupportCenter.Communication
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the proxy of a CommunicationSettings: Fill shows its values, AssignValues copies the
    /// edited values back into the same object (saving it is left to the caller).
    /// </summary>
    public class ProxySettingsControl : UserControl
    {
        private CommunicationSettings settings;
        private CheckBox cbUseProxy;
        private Label lAddress;
        private TextBox tbAddress;
        private Label lPort;
        private NumericUpDown nudPort;
        private Label lUser;
        private TextBox tbUser;
        private Label lPassword;
        private TextBox tbPassword;
        private Label lDomain;
        private TextBox tbDomain;

        public ProxySettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps a reference to the given object, so AssignValues writes into it. Calling
        /// AssignValues before Fill throws NullReferenceException, because settings is still null.
        /// </summary>
        public void Fill(CommunicationSettings settings)
        {
            this.settings = settings;
            cbUseProxy.Checked = settings.UseProxy;
            tbAddress.Text = settings.ProxyAddress;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside Minimum (0) to
            // Maximum (65535), so a stored port out of that range fails here.
            nudPort.Value = settings.ProxyPort;
            tbUser.Text = settings.ProxyUser;
            tbPassword.Text = settings.ProxyPassword;
            tbDomain.Text = settings.ProxyDomain;
        }

        public void AssignValues()
        {
            settings.UseProxy = cbUseProxy.Checked;
            settings.ProxyAddress = tbAddress.Text;
            // The control's range caps the value at 65535, so the cast to int loses nothing.
            settings.ProxyPort = (int)nudPort.Value;
            settings.ProxyUser = tbUser.Text;
            settings.ProxyPassword = tbPassword.Text;
            settings.ProxyDomain = tbDomain.Text;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxySettingsControl));
            this.cbUseProxy = new CheckBox();
            this.lAddress = new Label();
            this.tbAddress = new TextBox();
            this.lPort = new Label();
            this.nudPort = new NumericUpDown();
            this.lUser = new Label();
            this.tbUser = new TextBox();
            this.lPassword = new Label();
            this.tbPassword = new TextBox();
            this.lDomain = new Label();
            this.tbDomain = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.cbUseProxy, "cbUseProxy");
            this.cbUseProxy.Name = "cbUseProxy";
            resources.ApplyResources(this.lAddress, "lAddress");
            this.lAddress.Name = "lAddress";
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            resources.ApplyResources(this.lPort, "lPort");
            this.lPort.Name = "lPort";
            resources.ApplyResources(this.nudPort, "nudPort");
            this.nudPort.Maximum = 65535;
            this.nudPort.Name = "nudPort";
            resources.ApplyResources(this.lUser, "lUser");
            this.lUser.Name = "lUser";
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            resources.ApplyResources(this.lPassword, "lPassword");
            this.lPassword.Name = "lPassword";
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            resources.ApplyResources(this.lDomain, "lDomain");
            this.lDomain.Name = "lDomain";
            resources.ApplyResources(this.tbDomain, "tbDomain");
            this.tbDomain.Name = "tbDomain";
            this.Controls.AddRange(new Control[] { this.cbUseProxy, this.lAddress, this.tbAddress, this.lPort, this.nudPort,
                this.lUser, this.tbUser, this.lPassword, this.tbPassword, this.lDomain, this.tbDomain });
            resources.ApplyResources(this, "$this");
            this.Name = "ProxySettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
