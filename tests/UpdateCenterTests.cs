/*
 * Opens the update center's main window in-process and works it through its private handlers and
 * controls: listing, error display, download and install by double-click or Enter, removing a
 * missing product, refresh and abort, and proxy settings. Each test gets a fresh
 * UpdateCenterManagerTests instance for its registry, products and update service, plus the shared
 * FTP servers fixture for installer files. Modal.Run opens a window's modal dialogs and answers
 * them with the given actions in turn. When and Download poll with a WinForms timer, so answers
 * run on the UI thread while the dialog keeps working.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using VelnoRio.SupportCenter.Communication;
using VelnoRio.UpdateCenter;
using VelnoRio.UpdateCenter.Library;
using Xunit;

namespace VelnoRio.Tests
{
    // The update center's jobs through its main window's own handlers, over the products of
    // UpdateCenterManagerTests (Sample put back to 1.0.0.0 here), the stand-in service and FTP on port 21.
    [Collection("Servers")]
    public class UpdateCenterTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the products and service exist
        /// before Sample is set back.
        /// </summary>
        readonly UpdateCenterManagerTests products = new UpdateCenterManagerTests();
        readonly FtpServers servers;

        public UpdateCenterTests(FtpServers servers)
        {
            this.servers = servers;
            Installer.Program.Install("ZENMETIX.Sample", "1.0.0.0", null, "TestSample");
        }

        public void Dispose()
        {
            // the downloaded installers register under their own codes
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZENMETIX-Renririx\Products", true))
                foreach (string key in new[] { "ZENMETIX.Sample", "ZENMETIX.UpdateCenter" })
                    k.DeleteValue(key, false);
            // products.Dispose runs after the extra values are removed; then the installers left
            // in the temp folder are deleted.
            products.Dispose();
            foreach (string file in new[] { "ZENMETIX.Sample-1.1.0.0.exe", "ZENMETIX.UpdateCenter-2.0.0.0.exe" })
                File.Delete(Path.Combine(VelnoRio.UpdateCenter.Library.PathHelper.Path.TempFolder, file));
        }

        // The FTP server offers the installer stand-in as the product's setup program, as the build's ftp/ does.
        void Offer(string name)
        {
            // Copied under the file name passed in, overwriting any earlier copy.
            File.Copy(typeof(Installer.Program).Assembly.Location, Path.Combine(servers.Root, name), true);
        }

        static string R(string name)
        {
            return new ResourceManager("VelnoRio.UpdateCenter.Properties.Resources", typeof(UpdatesForm).Assembly).GetString(name);
        }

        // The main window as Program.Main runs it: once shown, it searches (the search dialog closes at the end).
        static UpdatesForm Start(params string[] args)
        {
            UpdatesForm uf = new UpdatesForm(args);
            // Searching checks that the first modal dialog is the search form.
            Modal.Run(() => { uf.Show(); Application.DoEvents(); }, Searching);
            return uf;
        }

        static void Searching(Form f)
        {
            Assert.IsType<SearchForm>(f);
        }

        static ListViewItem Row(Form uf, string name)
        {
            // Gives null when no row has that text.
            return Modal.Find<ListView>(uf, "lvProducts").Items.Cast<ListViewItem>().SingleOrDefault(i => i.Text == name);
        }

        // Selects the row as a click does
        static void Select(Form uf, string name)
        {
            // Clearing first leaves exactly one row selected.
            Modal.Find<ListView>(uf, "lvProducts").SelectedItems.Clear();
            Row(uf, name).Selected = true;
        }

        static string Label(Form f, string name)
        {
            return Modal.Find<NRichTextLabel>(f, name).Text;
        }

        static void Call(object target, string method, params object[] args)
        {
            // Invokes a non-public instance method, such as a protected event raiser; a wrong name
            // fails here.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // Runs act once ready holds, polled while the form goes on with its work.
        static Action<Form> When(Func<Form, bool> ready, Action<Form> act)
        {
            return f =>
            {
                // A WinForms timer ticks on the UI thread, inside the dialog's modal loop.
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
                // Disposing the timer before act stops further ticks, so act runs once.
                t.Tick += delegate { if (ready(f)) { t.Dispose(); act(f); } };
                t.Start();
            };
        }

        /// <summary>
        /// While bAbort's DialogResult is Cancel the dialog is still working; once it changes,
        /// clicking bAbort closes the dialog.
        /// </summary>
        static readonly Action<Form> CloseWhenDone = When(f => Modal.Find<Button>(f, "bAbort").DialogResult != DialogResult.Cancel, f => Modal.Find<Button>(f, "bAbort").PerformClick());

        // The download dialog starts when activated (Xvfb has no window manager to do it); once it is
        // done, the user closes it.
        static void Download(Form f)
        {
            // Raising the activation handler by hand starts the download.
            Call(f, "OnActivated", EventArgs.Empty);
            // The download is done when bAbort gets a DialogResult.
            When(g => Modal.Find<Button>(g, "bAbort").DialogResult != DialogResult.None, g => Modal.Find<Button>(g, "bAbort").PerformClick())(f);
        }

        [Fact]
        public void ListsTheProductsWithTheirStatusAndDetailsAndSearchesWithU()
        {
            using (UpdatesForm uf = Start())
            {
                ListViewItem sample = Row(uf, "Sample");
                // The columns are name, installed version, available version, size and the
                // necessity text.
                Assert.Equal(new[] { "Sample", "1.0.0.0", "1.1.0.0", "1.50 KB", R("NecessaryEnum") }, sample.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // Image 0 marks an updatable product here; the tests below expect 1 for updated
                // and 2 for error.
                Assert.Equal(0, sample.ImageIndex);
                Select(uf, "Sample");
                Assert.Contains("release <b>1.1.0.0</b> is available (1.50 KB). " + R("Necessary"), Label(uf, "nrtlSingleInfo"));
                Assert.StartsWith(R("ToUpdate"), Label(uf, "nrtlInfo"));
            }
            // the last search is recent: only /U searches at start
            using (Start("/U")) { }
        }

        [Fact]
        public void AProductWhoseServiceCallFailsShowsTheError()
        {
            products.service.Close();
            using (UpdatesForm uf = Start())
            {
                Select(uf, "Sample");
                // Image 2 marks the error, and the detail label ends with the product's error
                // message, which holds the socket's refusal.
                Assert.Equal(2, Row(uf, "Sample").ImageIndex);
                Assert.EndsWith(((InstalledProduct)Row(uf, "Sample").Tag).ErrorMessage, Label(uf, "nrtlSingleInfo"));
                Assert.Contains("Connection refused", Label(uf, "nrtlSingleInfo"));
                Assert.StartsWith(R("AllInError"), Label(uf, "nrtlInfo"));
            }
        }

        [Fact]
        public void DoubleClickDownloadsAndRunsTheInstallerAndTheRowShowsUpdated()
        {
            Offer("ZENMETIX.Sample-1.1.0.0.exe");
            using (UpdatesForm uf = Start())
            {
                Select(uf, "Sample");
                // The double-click opens two dialogs in turn: the first closes when its work is
                // done, and the second is the download.
                Modal.Run(() => Call(Modal.Find<ListView>(uf, "lvProducts"), "OnDoubleClick", EventArgs.Empty), CloseWhenDone, Download);
                Assert.Equal(new[] { "Sample", "1.1.0.0" }, Row(uf, "Sample").SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(1, Row(uf, "Sample").ImageIndex);
            }
        }

        // The update center's own update: the window closes and then starts the installer.
        [Fact]
        public void EnterOnTheUpdateCenterClosesItAndStartsItsInstaller()
        {
            Offer("ZENMETIX.UpdateCenter-2.0.0.0.exe");
            UpdatesForm uf = Start();
            Select(uf, "UpdateCenter");
            // Enter opens the download. Modal.Run gives back only the self-update text, and the
            // window disposes itself, so no using block is needed.
            Assert.Equal(new[] { R("SlefUpdate") }, Modal.Run(() => Call(Modal.Find<ListView>(uf, "lvProducts"), "OnKeyUp", new KeyEventArgs(Keys.Return)), f => { }, Download));
            Assert.True(uf.IsDisposed);
            // the installer, another process, writes the new version's program
            string program = Path.Combine(products.folder, "uc", "bin", "ZENMETIX.UpdateCenter.exe");
            // Polls up to 100 × 100 ms, 10 seconds in all, until the other process has written
            // version 2.0.0.0.
            for (int i = 0; FileVersionInfo.GetVersionInfo(program).FileVersion != "2.0.0.0"; i++)
            {
                Assert.True(i < 100);
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void UninstLinkOfAMissingProductAsksAndRemovesItsRegistryEntry()
        {
            // With its folder gone, Sample is reported as uninstalled.
            Directory.Delete(Path.Combine(products.folder, "sample"), true);
            using (UpdatesForm uf = Start())
            {
                Select(uf, "Sample");
                Assert.Contains(R("Uninstalled"), Label(uf, "nrtlSingleInfo"));
                // The UNINST link asks first; once the question is answered, the row and the
                // registry key are gone.
                Assert.Equal(new[] { R("CleanRegistryEntries") }, Modal.Run(() => Call(uf, "SingleItem_HyperLinkClick", null, new NHyperLinkEventArgs("UNINST"))));
                Assert.Null(Row(uf, "Sample"));
            }
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZENMETIX-Renririx\ZENMETIX.Sample"));
        }

        [Fact]
        public void RefreshSearchesAgainAndAbortKeepsTheLastResult()
        {
            using (UpdatesForm uf = Start())
            {
                Installer.Program.Install("ZENMETIX.Sample", "1.1.0.0", null, "TestSample");
                Button refresh = Modal.Find<Button>(uf, "bRefresh");
                Modal.Run(refresh.PerformClick, Searching);
                Assert.Equal(1, Row(uf, "Sample").ImageIndex);

                // a service that never answers: Abort drops the running search
                object last = Row(uf, "Sample").Tag;
                // Port 0 takes a free port. The listener accepts connections but never replies, so
                // the search waits until it is aborted.
                TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                UpdateManagerTests.PointAt(((IPEndPoint)silent.LocalEndpoint).Port);
                // Abort is clicked once the dialog's label shows a product being searched.
                Modal.Run(refresh.PerformClick, When(f => Label(f, "nlInfo").StartsWith(R("SearchinProd")), f => Modal.Find<Button>(f, "bAbort").PerformClick()));
                silent.Stop();
                // The row keeps the same InstalledProduct object, so the aborted search replaced
                // nothing.
                Assert.Same(last, Row(uf, "Sample").Tag);
            }
        }

        [Fact]
        public void SettingsSavesTheProxyAndSearchesAgain()
        {
            Modal.Preserving(VelnoRio.SupportCenter.Communication.PathHelper.Path.CommunicationSettingsFile, () =>
            {
                using (UpdatesForm uf = Start())
                    Modal.Run(Modal.Find<Button>(uf, "bSettings").PerformClick, f =>
                    {
                        // The proxy edits are accepted, and then a new search runs.
                        Modal.Find<CheckBox>(f, "cbUseProxy").Checked = true;
                        Modal.Find<TextBox>(f, "tbAddress").Text = "127.0.0.1";
                        Modal.Find<NumericUpDown>(f, "nudPort").Value = 3128;
                        Modal.Find<Button>(f, "bOk").PerformClick();
                    }, Searching);
                // A fresh settings object reads the saved file and builds the proxy URI from it.
                CommunicationSettings cs = new CommunicationSettings();
                Assert.True(cs.Read());
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), cs.WebServiceProxy.Address);
            });
        }
    }
}
