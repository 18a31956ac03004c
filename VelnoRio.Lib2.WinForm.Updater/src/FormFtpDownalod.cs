/*
 * Runs one FTP download in a modal dialog and shows its progress, using either a direct FtpManager
 * or a proxy-based FtpProxyManager. On the first activation the form subscribes to the manager's
 * abort, completed, connected, data and error events, then starts the download. Each event arrives
 * through a wrapper that marshals it onto the UI thread with Invoke, and a handler there updates
 * the label, icons, text box and progress bar. The isAbortButton flag decides whether the single
 * button, and closing the window, asks to abort the run or simply closes. That flag turns false
 * once the run completes, fails or is aborted.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Drawing;

using VelnoRio.Lib2.Update;

namespace VelnoRio.Lib2.WinForm.Updater
{
  public class FormFtpDownalod : Form
  {
    //==============================================================
    private enum RunStatusEnum {
      Abort = 0,
      Error = 1,
      Connecting = 2,
      Connected = 3,
      Downloading = 4,
      Completed = 5
    }

    //==============================================================
    private enum IconIndexEnum {
      /// <summary>
      /// These values are cast to int and used as indexes into imageList1, so their order must
      /// match the order of the images in the resource stream.
      /// </summary>
      Connecting = 0,
      Done = 1,
      Error = 2,
      Abort = 3
    }

    //==============================================================
    private FtpConnection ftpConn;
    /// <summary>
    /// The form owns this manager: it is created in a constructor and disposed together with the
    /// form.
    /// </summary>
    private FtpManagerBase ftpMng;
    /// <summary>
    /// Set when the abort event arrives, so that any error raised after an abort is not shown.
    /// </summary>
    private bool isAborted;
    /// <summary>
    /// Only the two-argument constructor sets this; the proxy constructor leaves it false, so that
    /// dialog always waits for the user.
    /// </summary>
    private bool autoclose;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.TextBox tbData;
    private System.Windows.Forms.ProgressBar pbDwnl;
    private System.Windows.Forms.Label lConnecting;
    private System.Windows.Forms.Button bAbort;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.PictureBox pbRunStatus;
    private System.Windows.Forms.PictureBox pbCompleted;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.ComponentModel.IContainer components;

    //==============================================================
    public FormFtpDownalod(FtpConnection ftpConn) : this(ftpConn, false) {}
    //--------------------------------------------------------------
    //==============================================================
    private bool firstActivation = true;
    /// <summary>
    /// True while the run is active and the button means abort; the Closing handler cancels the
    /// close while it is true.
    /// </summary>
    private bool isAbortButton = true;
    //--------------------------------------------------------------
    public FormFtpDownalod(FtpConnection ftpConn, bool autoclose) {
      InitializeComponent();
      this.ftpConn = ftpConn;
      this.autoclose = autoclose;
      this.ftpMng = new FtpManager(ftpConn);
    }

    //--------------------------------------------------------------
    public FormFtpDownalod(FtpConnection ftpConn, WebProxy wProxy, long dimension) {
      InitializeComponent();
      this.ftpConn = ftpConn;
      // The proxy and the dimension value go only to FtpProxyManager; this form does not read
      // them.
      this.ftpMng = new FtpProxyManager(ftpConn, wProxy, dimension);
    }

    //--------------------------------------------------------------
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {

          this.components.Dispose();
        }
        // The manager is disposed only on an explicit dispose, after the designer components.
        if (this.ftpMng != null) {
          this.ftpMng.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    //==============================================================
    private delegate void AsyncEvent(object sender, EventArgs e);

    //==============================================================
    protected override void OnActivated(EventArgs e) {
      base.OnActivated(e);
      // OnActivated runs every time the window regains focus, so this flag starts the transfer
      // only once; by then the window handle exists, which the Invoke calls in the event wrappers
      // need.
      if (firstActivation) {
        firstActivation = false;
        RunFtpTransfer();
      }
    }

    //==============================================================
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = 
        new System.ComponentModel.ComponentResourceManager(
          typeof(FormFtpDownalod));
      components = new System.ComponentModel.Container();
      this.panel1 = new System.Windows.Forms.Panel();
      this.pbCompleted = new System.Windows.Forms.PictureBox();
      this.pbRunStatus = new System.Windows.Forms.PictureBox();
      this.tbData = new System.Windows.Forms.TextBox();
      this.pbDwnl = new System.Windows.Forms.ProgressBar();
      this.lConnecting = new System.Windows.Forms.Label();
      this.bAbort = new System.Windows.Forms.Button();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbCompleted)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbRunStatus)).BeginInit();
      this.SuspendLayout();
      // 
      // panel1
      // 
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.BackColor = System.Drawing.Color.White;
      this.panel1.Controls.Add(this.pbCompleted);
      this.panel1.Controls.Add(this.pbRunStatus);
      this.panel1.Controls.Add(this.tbData);
      this.panel1.Controls.Add(this.pbDwnl);
      this.panel1.Controls.Add(this.lConnecting);
      this.panel1.Name = "panel1";
      // 
      // pbCompleted
      // 
      resources.ApplyResources(this.pbCompleted, "pbCompleted");
      this.pbCompleted.Name = "pbCompleted";
      this.pbCompleted.TabStop = false;
      // 
      // pbRunStatus
      // 
      resources.ApplyResources(this.pbRunStatus, "pbRunStatus");
      this.pbRunStatus.Name = "pbRunStatus";
      this.pbRunStatus.TabStop = false;
      // 
      // tbData
      // 
      resources.ApplyResources(this.tbData, "tbData");
      this.tbData.BackColor = System.Drawing.Color.White;
      this.tbData.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbData.Name = "tbData";
      this.tbData.ReadOnly = true;
      // 
      // pbDwnl
      // 
      resources.ApplyResources(this.pbDwnl, "pbDwnl");
      this.pbDwnl.Name = "pbDwnl";
      this.pbDwnl.Step = 5;
      // 
      // lConnecting
      // 
      resources.ApplyResources(this.lConnecting, "lConnecting");
      this.lConnecting.Name = "lConnecting";
      // 
      // bAbort
      // 
      resources.ApplyResources(this.bAbort, "bAbort");
      this.bAbort.Name = "bAbort";
      this.bAbort.UseVisualStyleBackColor = true;
      this.bAbort.Click += new System.EventHandler(this.bAbort_Click);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "");
      this.imageList1.Images.SetKeyName(1, "");
      this.imageList1.Images.SetKeyName(2, "");
      this.imageList1.Images.SetKeyName(3, "");
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // FormFtpDownalod
      // 
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.FromArgb(197, 210, 240);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.bAbort);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormFtpDownalod";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormFtpDownalod_Closing);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbCompleted)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbRunStatus)).EndInit();
      this.ResumeLayout(false);
    }

    //==============================================================
    private void ShowInfo(RunStatusEnum status) {
      // Only Connecting, Connected, Downloading and Completed change anything here; any other
      // value falls through the switch.
      switch (status) {
        case RunStatusEnum.Connecting:
          lConnecting.Visible = true;
          break;
        case RunStatusEnum.Connected:
          lConnecting.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
            FTP_Connected;
          pbRunStatus.Image = imageList1.Images[(int)IconIndexEnum.Done];
          break;
        case RunStatusEnum.Downloading:
          // Once downloading starts, the second icon and the text box appear, and the icon shows
          // the connecting image until completion.
          pbCompleted.Visible = true;
          pbCompleted.Image = imageList1.Images[(int)IconIndexEnum.Connecting];
          tbData.Visible = true;
          break;
        case RunStatusEnum.Completed:
          tbData.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
            FTP_Complete;
          pbCompleted.Image = imageList1.Images[(int)IconIndexEnum.Done];
          pbDwnl.Visible = false;
          isAbortButton = false;
          // The button turns into Close and carries DialogResult.OK, so clicking it ends the modal
          // dialog with OK.
          SetAbortButton(false, DialogResult.OK);
          break;
      }
    }

    //==============================================================
    private void SetAbortButton(bool isAbort, DialogResult dr) {
      if (isAbort) {
        isAbortButton = true;
        this.bAbort.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
          FTP_BtnAbort;
      } else {
        isAbortButton = false;
        this.bAbort.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
          FTP_BtnClose;
        this.bAbort.Image = null;
      }
      // With None the button does not close a modal dialog by itself, so during the run a click
      // only reaches bAbort_Click; with OK or Cancel it also sets the form's DialogResult.
      this.bAbort.DialogResult = dr;
    }

    //==============================================================
    private void RunFtpTransfer() {
      this.Focus();
      ShowInfo(RunStatusEnum.Connecting);
      // All handlers are attached before StartDownload, so events raised as soon as the download
      // begins are not missed.
      ftpMng.FtpAbort += new EventHandler(ftpMng_FtpAbort);
      ftpMng.FtpCompleted += new EventHandler(ftpMng_FtpCompleted);
      ftpMng.FtpConnected += new EventHandler(ftpMng_FtpConnected);
      ftpMng.FtpDownloadingData += 
        new EventHandler<FtpDownloadingDataEventArgs>(ftpMng_FtpDownloadingData);
      ftpMng.FtpError += new EventHandler<FtpErrorEventArgs>(ftpMng_FtpError);
      SetAbortButton(true, System.Windows.Forms.DialogResult.None);
      ftpMng.StartDownload();
    }

    //==============================================================
    private void AbortDownload() {
      // The confirmation defaults to No (Button2); answering No leaves the run and the button
      // untouched.
      if (MessageBox.Show(VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
            FTP_ToAbort, VelnoRio.Lib2.WinForm.Updater.Properties.Resources.
            MSG_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
            MessageBoxDefaultButton.Button2) == DialogResult.No) 
      {
        return;
      }
      if (ftpMng != null) {
        // This only requests the abort; the form changes state only when the manager raises
        // FtpAbort.
        ftpMng.AbortOperation();
      }
    }

    //==============================================================
    private void FtpAbortEvent(object sender, EventArgs e) {
      isAborted = true;
      pbRunStatus.Image = imageList1.Images[(int)IconIndexEnum.Abort];
      lConnecting.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.FTP_Aborted;
      // After an abort the button becomes Close and the dialog returns Cancel.
      SetAbortButton(false, DialogResult.Cancel);
    }

    //==============================================================
    private void ftpMng_FtpAbort(object sender, EventArgs e) {
      AsyncEvent method = new AsyncEvent(FtpAbortEvent);
      // Invoke blocks the manager's calling thread until the handler has run on the UI thread.
      this.Invoke(method, new object[] { sender, e });
    }

    //==============================================================
    private void FtpCompletedEvent(object sender, EventArgs e) {
      ShowInfo(RunStatusEnum.Completed);
      // Completed has already cleared isAbortButton, so the Closing handler lets this close go
      // through with DialogResult OK.
      if (this.autoclose) {
        this.DialogResult = DialogResult.OK;
        Close();
      }
    }

    //==============================================================
    private void ftpMng_FtpCompleted(object sender, EventArgs e) {
      AsyncEvent method = new AsyncEvent(FtpCompletedEvent);
      this.Invoke(method, new object[] { sender, e });
    }

    //==============================================================
    private void FtpConnectedEvent(object sender, EventArgs e) {
      // Connected and Downloading are shown back to back because the manager raises no separate
      // event for the start of the data phase.
      ShowInfo(RunStatusEnum.Connected);
      ShowInfo(RunStatusEnum.Downloading);
    }

    //==============================================================
    private void ftpMng_FtpConnected(object sender, EventArgs e) {
      AsyncEvent method = new AsyncEvent(FtpConnectedEvent);
      this.Invoke(method, new object[] { sender, e });
    }

    //==============================================================
    private delegate void AsyncFtpDownloadingDataEvent(object sender,
      FtpDownloadingDataEventArgs e);

    //==============================================================
    private void FtpDownloadingDataEvent(object sender, FtpDownloadingDataEventArgs de)
    {
      if (de != null) {
        try {
          StringBuilder sb = new StringBuilder();
          // With a file named a.zip, 512 of 2048 bytes and 25 percent, the text reads the resource
          // prefix followed by "a.zip - 512 of 2048 bytes (25%)".
          sb.AppendFormat("{0} {1} - {2} of {3} bytes ({4}%)", 
                  VelnoRio.Lib2.WinForm.Updater.Properties.Resources.FTP_Text,
                  de.FileName,
                  de.BytesTransferred,
                  de.BytesToTransfer,
                  de.PercentageTransferred);
          tbData.Text = sb.ToString();
          // Convert.ToInt32 rounds the percentage; a value outside the bar's range throws, and the
          // empty catch drops that progress update while keeping the text already set.
          pbDwnl.Value = Convert.ToInt32(de.PercentageTransferred);
        } catch {}
      }
    }

    //==============================================================
    private void ftpMng_FtpDownloadingData(object sender, FtpDownloadingDataEventArgs de)
    {
      AsyncFtpDownloadingDataEvent method = 
        new AsyncFtpDownloadingDataEvent(FtpDownloadingDataEvent);
      this.Invoke(method, new object[] { sender, de });
    }

    //==============================================================
    private delegate void AsyncFtpErrorEvent(object sender, FtpErrorEventArgs e);

    //==============================================================
    private void FtpErrorEvent(object sender, EventArgs e) {
      // Errors that follow a user abort are ignored, so the aborted icon and text stay visible.
      if (this.isAborted) {
        return;
      }
      // The handler takes EventArgs, so it checks the type; other argument types change nothing.
      FtpErrorEventArgs fe = e as FtpErrorEventArgs;
      if (fe != null) {
        pbRunStatus.Image = imageList1.Images[(int)IconIndexEnum.Error];
        lConnecting.Text = VelnoRio.Lib2.WinForm.Updater.Properties.Resources.FTP_Error;
        tbData.Text = fe.Message;
        tbData.Visible = true;
        // After an error the button becomes Close and the dialog returns Cancel.
        SetAbortButton(false, DialogResult.Cancel);
      }
    }

    //==============================================================
    private void ftpMng_FtpError(object sender, EventArgs e) {
      AsyncFtpErrorEvent method = new AsyncFtpErrorEvent(FtpErrorEvent);
      this.Invoke(method, new object[] { sender, e });
    }

    //==============================================================
    private void bAbort_Click(object sender, EventArgs e) {
      // The same button aborts while the run is active and closes the form after it ends.
      if (this.isAbortButton) {
        AbortDownload();
      } else {
        Close();
      }
    }

    //==============================================================
    private void FormFtpDownalod_Closing(object sender,
      System.ComponentModel.CancelEventArgs e)
    {
      if (this.isAbortButton) {
        // If FtpAbort is raised before AbortOperation returns, the flag is already false and the
        // close goes ahead; answering No keeps the flag true, so the close is cancelled.
        AbortDownload();
        // The form stays open until the run has really ended.
        e.Cancel = this.isAbortButton;
      }
    }

  }

  //======================================================================
}
