using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VelnoRio.Lib2.Update;
using VelnoRio.Lib2.WinForm.Updater;
using Xunit;
using RunExit = VelnoRio.Lib2.WinForm.Updater.UpdateSingleProduct.RunExit;

namespace VelnoRio.Tests
{
    // The update dialog's verdict, the download dialog, TimerManager and FtpProxyManager (needs a DISPLAY and root for port 21).
    [Collection("Servers")]
    public class UpdaterTests : IDisposable
    {
        readonly FtpServers servers;
        readonly string local = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
        static readonly byte[] data = Enumerable.Range(0, 150000).Select(i => (byte)(i * 3 % 253)).ToArray();

        public UpdaterTests(FtpServers servers)
        {
            this.servers = servers;
            Directory.CreateDirectory(local);
        }

        public void Dispose() { Directory.Delete(local, true); }

        static UpdateSingleProductEventArgs Verdict(string version)
        {
            UpdateSingleProductEventArgs result = null;
            var done = new ManualResetEvent(false);
            var update = new UpdateSingleProduct(new VelnoRio.Lib2.ProductInfo.ProductInfo("ZENMETIX.UpdateCenter", version));
            update.UpdateCompleted += (s, e) => { result = e; done.Set(); };
            update.StartRequest();
            Assert.True(done.WaitOne(20000));
            return result;
        }

        [Fact]
        public void UpdateSingleProductGivesTheVerdict()
        {
            using (UpdateManagerTests.StartService())
            {
                Assert.Equal(RunExit.Updated, Verdict("2.1.0.0").Result);
                UpdateSingleProductEventArgs free = Verdict("1.0.0.0");
                Assert.Equal(RunExit.ToUpdate, free.Result);
                Assert.Equal("ftp://user:pass@127.0.0.1/ZENMETIX.UpdateCenter-2.0.0.0.exe", free.VerLink);
                Assert.Equal(RunExit.ToUpdateForPayment, Verdict("0.5.0.0").Result);
            }
            Assert.Equal(RunExit.Error, Verdict("2.1.0.0").Result);
        }

        [Fact]
        public void TimerManagerWaitsTheGivenDays()
        {
            var pi = new VelnoRio.Lib2.ProductInfo.ProductInfo("UpdaterTests" + Guid.NewGuid().ToString("N"), "1.0.0.0");
            try
            {
                var tm = new TimerManager(pi);
                Assert.True(tm.ReadInfo());
                tm.DaysToWait = 3;
                tm.LastCheckData = DateTime.Now.AddDays(-2);
                tm.WriteInfo();
                tm = new TimerManager(pi);
                Assert.False(tm.ReadInfo());
                Assert.Equal(3, tm.DaysToWait);
                tm.LastCheckData = DateTime.Now.AddDays(-4);
                tm.WriteInfo();
                Assert.True(new TimerManager(pi).ReadInfo());
            }
            finally
            {
                Directory.Delete(pi.CommonDataPath, true);
            }
        }

        FtpConnection Link(string remote, string file)
        {
            FtpConnection connection = FtpConnection.ParseLink("ftp://user:pass@127.0.0.1/" + remote);
            connection.FileToSave = Path.Combine(local, file);
            return connection;
        }

        static void Pump(Func<bool> until)
        {
            for (int i = 0; !until(); i++)
            {
                Assert.True(i < 3000);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static FormFtpDownalod Show(FtpConnection connection, bool autoclose)
        {
            var form = new FormFtpDownalod(connection, autoclose);
            form.Show();
            // Xvfb has no window manager to activate the window, which starts the download.
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
            return form;
        }

        static string Text(Form form, string name) { return form.Controls.Find(name, true)[0].Text; }

        // Gives the answer to the message box that the action opens.
        static void Answer(DialogResult answer, Action action)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.DialogResult = answer; };
            timer.Start();
            action();
            timer.Dispose();
        }

        [Fact]
        public void DownloadDialogFinishesAndAborts()
        {
            File.WriteAllBytes(Path.Combine(servers.Root, "dialog.bin"), data);
            FormFtpDownalod form = Show(Link("dialog.bin", "dialog.bin"), true);
            Pump(() => form.IsDisposed);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(local, "dialog.bin")));

            using (FileStream big = File.Create(Path.Combine(servers.Root, "big.bin")))
                big.SetLength(200000000);
            form = Show(Link("big.bin", "big.bin"), false);
            Pump(() => Text(form, "tbData").StartsWith("Downloading"));
            // closing the window asks whether to abort: No keeps it open; then the button, and Yes
            Answer(DialogResult.No, form.Close);
            Assert.False(form.IsDisposed);
            Answer(DialogResult.Yes, ((Button)form.Controls.Find("bAbort", true)[0]).PerformClick);
            Pump(() => Text(form, "lConnecting") == "Download aborted.");
            Assert.Equal("Close", Text(form, "bAbort"));
            Assert.True(new FileInfo(Path.Combine(local, "big.bin")).Length < 200000000);
            form.Close();
        }

        string ProxyDownload(int proxyPort)
        {
            string result = null;
            var done = new ManualResetEvent(false);
            var manager = new FtpProxyManager(Link("proxied.bin", "proxied.bin"), new WebProxy("127.0.0.1", proxyPort), data.Length);
            manager.FtpCompleted += (s, e) => { result = "completed"; done.Set(); };
            manager.FtpError += (s, e) => { result = e.Message; done.Set(); };
            manager.StartDownload();
            Assert.True(done.WaitOne(20000));
            // the manager closes the file after it reports the end
            ((Thread)typeof(FtpProxyManager).GetField("thrDownload", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).Join();
            return result;
        }

        [Fact]
        public void ProxyManagerDownloadsThroughTheHttpProxy()
        {
            File.WriteAllBytes(Path.Combine(servers.Root, "proxied.bin"), data);
            Assert.Equal("completed", ProxyDownload(FtpServers.HttpProxyPort));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(local, "proxied.bin")));
            Assert.StartsWith("Failed to download file", ProxyDownload(1));
        }
    }
}
