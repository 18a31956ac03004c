/*
 * Shows a progress dialog while the update manager searches for updates. Once the form is on
 * screen, a one-shot timer starts the search. The manager's events are passed to the UI thread
 * with Invoke; they size the progress bar, name the product being searched, move the bar forward
 * and finally set DialogResult to OK. The Abort button asks the manager to stop. The constructor
 * subscribes to four manager events, and Dispose removes them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.UpdateCenter
{
    public class SearchForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Nevron.UI.WinForm.Controls.NRichTextLabel nlInfo;
        private System.Windows.Forms.Button bAbort;
        private System.Windows.Forms.ProgressBar pbWait;

        private Manager m;
        /// <summary>
        /// Number of the next product result; it is set to 1 when the form is shown and goes up by
        /// one for each completed product.
        /// </summary>
        private int index;
        private System.Windows.Forms.Timer timer1;

        public SearchForm(Manager m)
        {
            InitializeComponent();

            this.m = m;
            m.UpdateCenterCurrentManager.SearchCompleted += new System.EventHandler(this.ucm_SearchCompleted);
            m.UpdateCenterCurrentManager.SingleProductSearchCompleted += new System.EventHandler(this.ucm_SingleProductSearchCompleted);
            m.UpdateCenterCurrentManager.SingleProductStartSearch += new System.EventHandler(this.ucm_SingleProductStartSearch);
            m.UpdateCenterCurrentManager.FindProductsSearchCompleted += new System.EventHandler(this.UpdateCenterCurrentManager_FindProductsSearchCompleted);
        }

        private void FindProductsSearchCompleted(object sender, EventArgs e)
        {
            // Each product gets ten units of the bar, so three products give a maximum of 30.
            pbWait.Maximum = m.UpdateCenterCurrentManager.Products.Count * 10;
        }

        private void UpdateCenterCurrentManager_FindProductsSearchCompleted(object sender, EventArgs e)
        {
            // Invoke runs the matching handler on the form's UI thread, so controls are only
            // touched from that thread.
            GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(this.FindProductsSearchCompleted);
            this.Invoke(d, new object[] { sender, e });
        }

        private void SingleProductStartSearch(object sender, EventArgs e)
        {
            VelnoRio.UpdateCenter.Library.SingleProductSearchEventArgs spse = e as VelnoRio.UpdateCenter.Library.SingleProductSearchEventArgs;
            if (spse != null)
            {
                nlInfo.Item.Text = VelnoRio.UpdateCenter.Properties.Resources.SearchinProd + " <b>" + spse.Product.Name + "</b> ...";
                nlInfo.Refresh();
            }
        }

        private void ucm_SingleProductStartSearch(object sender, EventArgs e)
        {
            GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(this.SingleProductStartSearch);
            this.Invoke(d, new object[] { sender, e });
        }

        private void SingleProductSearchCompleted(object sender, EventArgs e)
        {
            // Example with three products (maximum 30): results 1, 2 and 3 set the bar to 10, 20
            // and 30. A fourth result would give 40 and is clamped to 30, because a Value above
            // Maximum throws.
            int v = index * 10;
            if (v > pbWait.Maximum)
                v = pbWait.Maximum;
            pbWait.Value = v;
            index++;
        }

        private void ucm_SingleProductSearchCompleted(object sender, EventArgs e)
        {
            GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(this.SingleProductSearchCompleted);
            this.Invoke(d, new object[] { sender, e });
        }

        private void SearchCompleted(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        private void ucm_SearchCompleted(object sender, EventArgs e)
        {
            GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(this.SearchCompleted);
            this.Invoke(d, new object[] { sender, e });
        }

        private void SearchForm_Shown(object sender, EventArgs e)
        {
            index = 1;
            // The search starts from the timer 300 ms later, so it begins only after the dialog is
            // on screen.
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (timer1.Enabled)
            {
                // The timer is turned off before the search call so that a later tick cannot start
                // the search again.
                timer1.Enabled = false;
                m.UpdateCenterCurrentManager.ManualSearchOfUpdates();
            }
            timer1.Enabled = false;
        }

        private void bAbort_Click(object sender, EventArgs e)
        {
            // Clicking the button also gives the form the button's Abort DialogResult.
            m.UpdateCenterCurrentManager.StopFindingUpdates();
        }

        private void SearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void SearchForm_Load(object sender, EventArgs e)
        {
        }

        private delegate void GenericVoidAsyncFuncWithEventArgs(object sender, EventArgs e);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (m.UpdateCenterCurrentManager != null)
                {
                    // Unsubscribing keeps the manager from calling into a disposed form. A new
                    // delegate with the same target and method removes the one added in the
                    // constructor.
                    m.UpdateCenterCurrentManager.FindProductsSearchCompleted -= new System.EventHandler(this.UpdateCenterCurrentManager_FindProductsSearchCompleted);
                    m.UpdateCenterCurrentManager.SearchCompleted -= new System.EventHandler(this.ucm_SearchCompleted);
                    m.UpdateCenterCurrentManager.SingleProductSearchCompleted -= new System.EventHandler(this.ucm_SingleProductSearchCompleted);
                    m.UpdateCenterCurrentManager.SingleProductStartSearch -= new System.EventHandler(this.ucm_SingleProductStartSearch);
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchForm));
            this.nlInfo = new Nevron.UI.WinForm.Controls.NRichTextLabel();
            this.bAbort = new System.Windows.Forms.Button();
            this.pbWait = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nlInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // nlInfo
            // 
            this.nlInfo.AccessibleDescription = null;
            this.nlInfo.AccessibleName = null;
            resources.ApplyResources(this.nlInfo, "nlInfo");
            this.nlInfo.BackColor = System.Drawing.Color.White;
            this.nlInfo.BackgroundImage = null;
            this.nlInfo.FillInfo.Color = System.Drawing.Color.White;
            this.nlInfo.FillInfo.Draw = false;
            this.nlInfo.Item.Image = ((System.Drawing.Image)(resources.GetObject("nlInfo.Item.Image")));
            this.nlInfo.Item.ImageSize = new Nevron.GraphicsCore.NSize(32, 32);
            this.nlInfo.Item.Padding = new Nevron.UI.NPadding(10, 0, 0, 0);
            this.nlInfo.Item.Style.FontInfo = new Nevron.UI.NThemeFontInfo("Tahoma", 10F, Nevron.GraphicsCore.FontStyleEx.Regular);
            this.nlInfo.Name = "nlInfo";
            this.nlInfo.ShadowInfo.Draw = false;
            // 
            // bAbort
            // 
            this.bAbort.AccessibleDescription = null;
            this.bAbort.AccessibleName = null;
            resources.ApplyResources(this.bAbort, "bAbort");
            this.bAbort.BackgroundImage = null;
            this.bAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.bAbort.Font = null;
            this.bAbort.Name = "bAbort";
            this.bAbort.UseVisualStyleBackColor = true;
            this.bAbort.Click += new System.EventHandler(this.bAbort_Click);
            // 
            // pbWait
            // 
            this.pbWait.AccessibleDescription = null;
            this.pbWait.AccessibleName = null;
            resources.ApplyResources(this.pbWait, "pbWait");
            this.pbWait.BackgroundImage = null;
            this.pbWait.Font = null;
            this.pbWait.Name = "pbWait";
            // 
            // timer1
            // 
            this.timer1.Interval = 300;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // SearchForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(210)))), ((int)(((byte)(240)))));
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.pbWait);
            this.Controls.Add(this.bAbort);
            this.Controls.Add(this.nlInfo);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SearchForm_Load);
            this.Shown += new System.EventHandler(this.SearchForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nlInfo)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
