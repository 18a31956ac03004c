/*
 * Runs a hidden tray monitor that reflects the current manager's product status through the notify
 * icon, its tooltip and a popup. The form starts minimized without a taskbar button and hides
 * itself on Load and Shown, so the tray icon and its context menu are the only way in. On load it
 * sets paths, prepares the popup, creates the Manager, sets the icon, and starts either a search
 * or a silent run. Other code reaches the form through ShowNotification and InitializeNotifyIcon,
 * which Invoke their work onto the form thread, and through window messages handled in WndProc
 * that make it reread state.
 */
using System;
using System.Windows.Forms;

using System.Reflection;
using Nevron.UI.WinForm.Controls;
using System.Resources;
using Nevron.UI;
using Nevron.GraphicsCore;

using log4net;
using VelnoRio.UpdateCenter.Library;

using System.Drawing.Drawing2D;
using VelnoRio.Lib2.Controls;

namespace VelnoRio.UpdateCenter.Monitor
{
    public partial class UpdateCenterMonitorForm : Form
    {

        private Manager m;

        /// <summary>
        /// The logger is named after the declaring type, found by reflection.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public UpdateCenterMonitorForm()
        {
            // When the setting is null or empty the culture is left alone; this runs before
            // InitializeComponent, which reads localized resources through ApplyResources.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.UserDefinedCulture))
            {
                Globalizer.SetCulture(Properties.Settings.Default.UserDefinedCulture);
            }
            InitializeComponent();
        }

        /// <summary>
        /// Only the icon and tooltip change here; the popup text and image are left as they were.
        /// </summary>
        internal void SetSearchIcon()
        {
            notifyIcon1.Icon = Properties.Resources.LSIsearch;
            notifyIcon1.Text= Properties.Resources.ToolTipSearching;
        }

        /// <summary>
        /// With TimeToShowNotification at its default of 15, VisibleSpan becomes 15 * 1000 = 15000
        /// and the popup slides and hides itself; zero or a negative value keeps the popup up until
        /// it is closed.
        /// </summary>
        private void SetNotifyIcon(UpdateCenterManager.ProductStatusValues status)
        {

            if (Properties.Settings.Default.TimeToShowNotification > 0)
            {
                nPopupNotify1.AutoHide = true;
                nPopupNotify1.VisibleSpan = Properties.Settings.Default.TimeToShowNotification * 1000;
                nPopupNotify1.Animation = PopupAnimation.Slide;
            }
            else
            {
                nPopupNotify1.AutoHide = false;
            }

            // Only UpdateOk and UpdateWarning have their own assets; every other status, SearchNow
            // included, gets the error icon, tooltip, text and image.
            switch (status)
            {
                case UpdateCenterManager.ProductStatusValues.UpdateOk:
                    notifyIcon1.Icon = Properties.Resources.LSIok;
                    notifyIcon1.Text = Properties.Resources.ToolTip;
                    nPopupNotify1.Content.Text = Properties.Resources.NotifyTextUpdated;
                    nPopupNotify1.Content.Image = Properties.Resources.PopupOk;
                    break;
                
                case UpdateCenterManager.ProductStatusValues.UpdateWarning:
                    notifyIcon1.Icon = Properties.Resources.LSIwarning;
                    notifyIcon1.Text = Properties.Resources.ToolTipWrn;
                    nPopupNotify1.Content.Text = Properties.Resources.NotifyText;
                    nPopupNotify1.Content.Image = Properties.Resources.PopupWarning;
                    break;
                
                default:
                    notifyIcon1.Icon = Properties.Resources.LSIerror;
                    notifyIcon1.Text = Properties.Resources.ToolTipError;
                    nPopupNotify1.Content.Text = Properties.Resources.NotifyTextError;
                    nPopupNotify1.Content.Image = Properties.Resources.PopupError;
                    break;
            }

        }


        /// <summary>
        /// Called once from Load; a second call would subscribe the hyperlink handler again, so
        /// each link click would open the UI twice.
        /// </summary>
        private void InitOffice2003Popup()
        {
            nPopupNotify1.Font = new System.Drawing.Font("Tahoma", 8);

            NImageAndTextItem content = nPopupNotify1.Content;
            content.TextMargins = new NPadding(0,4,0,0);
            content.Text = Properties.Resources.NotifyText;

            content.HyperLinkClick += new NHyperLinkEventHandler(this.content_HyperLinkClick);
        }

        /// <summary>
        /// Returns true only when the dialog ends with OK; cancelling or closing it keeps the
        /// application running.
        /// </summary>
        private bool AskToCLose()
        {
            bool yncloseApp = false;

            AskToCloseForm askForm=new AskToCloseForm();
            if (askForm.ShowDialog()==DialogResult.OK)
            {
                yncloseApp = true;   
            }
            askForm.Dispose();
            return yncloseApp;
        }


        #region ShowNotification

        //Delegate for ShowNotificationOnFormThread
        private delegate void GenericVoidAsyncFuncWithEventArgs(object sender, EventArgs e);

        /// <summary>
        /// The popup is shown for every status except SearchNow, while the icon is updated in all
        /// cases; errors are logged and shown in a message box instead of reaching the Invoke
        /// caller.
        /// </summary>
        internal void ShowNotificationOnFormThread(object sender, EventArgs e)
        {
            try
            {
                SetNotifyIcon(m.UpdateCenterCurrentManager.ProductStatus);

                if (m.UpdateCenterCurrentManager.ProductStatus != UpdateCenterManager.ProductStatusValues.SearchNow)
                {
                    nPopupNotify1.Show();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error on ShowNotificationOnFormThread", ex);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the handler has run on the form thread, and needs
        /// the form's window handle to exist.
        /// </summary>
        internal void ShowNotification()
        {


            UpdateCenterMonitorForm.GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(ShowNotificationOnFormThread);
            this.Invoke(d, this, EventArgs.Empty);
        }
        #endregion

        #region InitializeNotifyIcon

        /// <summary>
        /// Same status-to-icon update as ShowNotificationOnFormThread but without showing the
        /// popup.
        /// </summary>
        internal void InitializeNotifyIconOnFormThread(object sender, EventArgs e)
        {
            try
            {
                SetNotifyIcon(m.UpdateCenterCurrentManager.ProductStatus);
            }
            catch (Exception ex)
            {
                log.Error("Error on ShowNotificationOnFormThread", ex);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        internal void InitializeNotifyIcon()
        {
            UpdateCenterMonitorForm.GenericVoidAsyncFuncWithEventArgs d = new GenericVoidAsyncFuncWithEventArgs(InitializeNotifyIconOnFormThread);
            this.Invoke(d, this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Any exception from the manager is logged and shown with the UnableToOpen text as prefix
        /// and the UI process name as caption.
        /// </summary>
        private void ShowUI()
        {
            log.Info("Showing UpdateCenter UI...");

            try
            {

                m.ShowUI();
            }
            catch (Exception ex)
            {
                log.Error(Properties.Resources.UnableToOpen, ex);
                MessageBox.Show(Properties.Resources.UnableToOpen + ex.Message, ApplicationPathHelper.UIProcessName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SearchNow()
        {

            m.SearchNow();
        }

        /// <summary>
        /// The [P] and [V] placeholders in the description are replaced by product name and
        /// version, then InfoWarning is appended between break tags.
        /// </summary>
        private void aboutZENMETIXUpdateCenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(Properties.Resources.ProductDescription);

            buffer.Replace("[P]", Application.ProductName);
            buffer.Replace("[V]", Application.ProductVersion);

            buffer.Append("<br><br><br><br>");
            buffer.Append(Properties.Resources.InfoWarning);
            buffer.Append("</br></br></br></br>");

            nInfo.Content.Image = Properties.Resources.LSIlogo;
            nInfo.Content.Text = buffer.ToString();
            nInfo.Title = Application.ProductName;
            nInfo.Show();

        }

        /// <summary>
        /// Order matters: the path is set before the Manager is built, and m must be assigned
        /// before InitializeNotifyIcon, which reads its status; the handle already exists at Load,
        /// so Invoke works here.
        /// </summary>
        private void UpdateCenterMonitorForm_Load(object sender, EventArgs e)
        {
            
            log.Info("Loading UpdateCenterMonitor...");

            ApplicationPathHelper.SetPath();

            InitOffice2003Popup();
            

            m = new Manager(this);

            


            InitializeNotifyIcon();
            // A stored SearchNow status starts a search right away; any other status leads to a
            // silent run.
            if (m.UpdateCenterCurrentManager.ProductStatus == UpdateCenterManager.ProductStatusValues.SearchNow)
            {
                m.SearchNow();
            }else
            {
                m.SilentRun();
            }

            this.Hide();
        }

        /// <summary>
        /// Disposing the notify icon removes it from the tray at once; any error is swallowed so
        /// closing goes ahead.
        /// </summary>
        private void UpdatesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            log.Info("Closing UpdateCenterMonitor...");

            //Try to dispose the notify icon to clean out it from the task bar
            try
            {
                if (notifyIcon1 != null)
                {
                    notifyIcon1.Dispose();
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Base handling runs first so normal messages behave as usual; the null checks cover
        /// messages that arrive before Load assigns m.
        /// </summary>
        protected override void WndProc(ref Message mes)
        {
            
            base.WndProc(ref mes);


            if (m != null && m.UpdateCenterCurrentManager!=null)
            {

                // A reload message shows the notification only when Read returns true; a settings
                // reload rereads without notifying and ignores the result.
                if (mes.Msg == m.UpdateCenterCurrentManager.RELOAD_MESSAGE)
                {
                    //Forced to be reloaded because it was changed in other process (for example in UI)
                    if (m.UpdateCenterCurrentManager.Read())
                    {
                        ShowNotification();

                    }


                }
                else if (mes.Msg == m.UpdateCenterCurrentManager.RELOADSETTINGS_MESSAGE) {
                    //Update setting and probably they were changed
                    m.UpdateCenterCurrentManager.Read();
                
                }
            
            }

        }



        /// <summary>
        /// Close raises FormClosing, which disposes the tray icon.
        /// </summary>
        private void mClose_Click(object sender, EventArgs e)
        {
            //Ask if the application is allowed to be closed;
            if (AskToCLose() == true)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The popup is hidden first so it does not stay on screen over the opened UI.
        /// </summary>
        private void content_HyperLinkClick(object sender, NHyperLinkEventArgs e)
        {

            if (nPopupNotify1.IsDisplayed)
            {
                nPopupNotify1.Hide();
            }
            ShowUI();
        }

        private void mShow_Click(object sender, EventArgs e)
        {
            ShowUI();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {


            ShowUI();
        }
        
        /// <summary>
        /// Hidden again here because showing the form can make it visible after Load has already
        /// hidden it.
        /// </summary>
        private void UpdateCenterMonitorForm_Shown(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void searchNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchNow();
        }

        private void nPopupNotify1_Displayed(object sender, EventArgs e)
        {
        }
    }
}
