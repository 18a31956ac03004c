using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using VelnoRio.Lib2.Controls;
using VelnoRio.LicenseCenter;
using VelnoRio.SupportCenter.Communication;
using Xunit;

namespace VelnoRio.Tests
{
    // The licence center's jobs, run as its menu runs them (NavigationService.NavigatesTo) on a shown
    // main window, with a product placed by the installer stand-in and the refusing licence service.
    [Collection("Licence center")]
    public class LicenseCenterTests : IDisposable
    {
        readonly string key = "ZENMETIX.T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string code = Guid.NewGuid().ToString("N");
        readonly string dir = Path.Combine(Path.GetTempPath(), "licences-" + Guid.NewGuid().ToString("N"));
        readonly HttpListener service;

        public LicenseCenterTests()
        {
            UpdateCenterManagerTests.OwnRegistry(dir);
            LicenceInstaller.Program.Install(code, key, key + "0.lic", key + "3ML0412.lic", key + "3ML0519.lic");
            Directory.CreateDirectory(dir);
            int port = UpdateManagerTests.FreePort();
            service = LicenceService.Program.Start(port);
            VelnoRio.LicenseCenter.Properties.Settings.Default["VelnoRio_LicenseCenter_ZENMETIX_LicenseWSSupport_WSuplfile"] = "http://127.0.0.1:" + port + "/WSuplfile.asmx";
        }

        public void Dispose()
        {
            service.Close();
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(LicenceInstaller.Program.ProductsKey, true))
                k.DeleteValue(code, false);
            Directory.Delete(Path.GetDirectoryName(LicenceInstaller.Program.LicenceFolder(key)), true);
            Directory.Delete(dir, true);
        }

        static string R(string name)
        {
            return new ResourceManager("VelnoRio.LicenseCenter.Properties.Resources", typeof(LicenseForm).Assembly).GetString(name);
        }

        // The main window as RunInstanceApplication creates it: its Load sets the program going, and
        // once shown it imports the archive given as first argument.
        static LicenseForm Start(List<string> texts, params string[] args)
        {
            LicenseForm lf = new LicenseForm(args);
            texts.AddRange(Modal.Run(() => { lf.Show(); Application.DoEvents(); }, args.Select(a => (Action<Form>)OkThenClose).ToArray()));
            return lf;
        }

        static LicenseForm Start()
        {
            List<string> texts = new List<string>();
            LicenseForm lf = Start(texts);
            Assert.Empty(texts);
            return lf;
        }

        static void OkThenClose(Form f)
        {
            Modal.Find<Button>(f, "bOk").PerformClick();
            Modal.Find<Button>(f, "bEsc").PerformClick();
        }

        static string[] Cells(LicenseForm lf, string list, string row)
        {
            ListViewItem item = Modal.Find<ListView>(lf, list).Items.Cast<ListViewItem>().Single(i => i.Text == row);
            return item.SubItems[1].Text.Split(new[] { ", " }, StringSplitOptions.None).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void ListsProductsAndDataLoggersWithTheirLicences()
        {
            using (LicenseForm lf = Start())
            {
                Assert.Equal(new[] { "ML0412", "ML0519" }, Cells(lf, "lvProducts", key.Substring("ZENMETIX.".Length)));
                Assert.Contains(key, Cells(lf, "lvLoggers", "ML0519"));
            }
        }

        [Fact]
        public void ExportWritesTickedLicencesAndCommandLineArchiveImportsThem()
        {
            string archive = Path.Combine(dir, "export.lsilic");
            using (Start())
            {
                List<string> texts = Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Export), f =>
                {
                    foreach (ListViewItem i in Modal.Find<ListView>(f, "lvLic").Items)
                        i.Checked = ((License)i.Tag).ProductKey == key && i.Text == "ML0412";
                    // sorts by the status column, which the rows fill only as they are exported
                    typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Modal.Find<ListView>(f, "lvLic"), new object[] { new ColumnClickEventArgs(2) });
                    OkThenClose(f);
                }, Modal.File(archive));
                Assert.Equal(new[] { R("FormExport_ExportOK") + archive }, texts);
            }
            using (ZipFile zip = new ZipFile(archive))
                Assert.Equal(new[] { "MANIFEST.TXT", key + "/" + key + "3ML0412.lic" }, zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));

            string lic = Path.Combine(LicenceInstaller.Program.LicenceFolder(key), key + "3ML0412.lic");
            File.Delete(lic);
            List<string> imported = new List<string>();
            using (LicenseForm lf = Start(imported, archive))
                Assert.Equal(new[] { "ML0412", "ML0519" }, Cells(lf, "lvProducts", key.Substring("ZENMETIX.".Length)));
            Assert.Equal(new[] { R("FormImprot_ImportOK") }, imported);
            Assert.True(File.Exists(lic));
        }

        [Fact]
        public void ImportRefusesArchiveWithoutManifest()
        {
            string archive = Path.Combine(dir, "plain.zip");
            new FastZip().CreateZip(archive, LicenceInstaller.Program.LicenceFolder(key), false, null);
            using (Start())
                Assert.Equal(new[] { R("Import_NoManifest") }, Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Import), Modal.File(archive)));
        }

        [Fact]
        public void DownloadAsksForACodeAndShowsTheServiceRefusal()
        {
            using (Start())
            {
                List<string> texts = Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Download), f =>
                {
                    Modal.Find<Button>(f, "bOk").PerformClick();
                    Modal.Find<ComboBox>(f, "cbLicenses").Text = "C0DE";
                    Modal.Find<Button>(f, "bOk").PerformClick();
                    Modal.Find<Button>(f, "bEsc").PerformClick();
                });
                Assert.Equal(new[] { R("NoLicenseCode"), R("DwnlError") + "Licence refused for code C0DE.lsilic" }, texts);
            }
        }

        [Fact]
        public void ReportListsEachDataLoggerWithItsProducts()
        {
            string report = Path.Combine(dir, "report.txt");
            using (Start())
                Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Report), Modal.File(report));
            string[] lines = File.ReadAllLines(report);
            Assert.Equal(R("RepTitle"), lines[0]);
            int at = Array.IndexOf(lines, "ML0519");
            Assert.Equal(R("RepSingleLine"), lines[at + 1]);
            Assert.Contains("-" + key, lines.Skip(at + 2).TakeWhile(l => l != ""));
        }

        // OK saves the proxy to CommunicationSettings.Config.xml; the next opening shows it, and Cancel keeps it.
        [Fact]
        public void SettingsSavesTheProxy()
        {
            Modal.Preserving(PathHelper.Path.CommunicationSettingsFile, () =>
            {
                using (Start())
                {
                    Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Settings), f =>
                    {
                        Modal.Find<CheckBox>(f, "cbUseProxy").Checked = true;
                        Modal.Find<TextBox>(f, "tbAddress").Text = "127.0.0.1";
                        Modal.Find<NumericUpDown>(f, "nudPort").Value = 3128;
                        Modal.Find<Button>(f, "bOk").PerformClick();
                    });
                    string saved = File.ReadAllText(PathHelper.Path.CommunicationSettingsFile);
                    Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.Settings), f =>
                    {
                        Assert.Equal("127.0.0.1", Modal.Find<TextBox>(f, "tbAddress").Text);
                        Modal.Find<TextBox>(f, "tbAddress").Text = "10.0.0.1";
                        Modal.Find<Button>(f, "bEsc").PerformClick();
                    });
                    Assert.Equal(saved, File.ReadAllText(PathHelper.Path.CommunicationSettingsFile));
                }
                CommunicationSettings cs = new CommunicationSettings();
                Assert.True(cs.Read());
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), cs.WebServiceProxy.Address);
            });
        }

        [Fact]
        public void AboutOpensWithTheProductDescription()
        {
            using (Start())
                Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.HelpAbout), f =>
                {
                    Assert.Contains(f.Controls.Cast<Control>(), c => c.Text == R("ProductDescription"));
                    Assert.IsType<FrmInfo>(f).Close();
                });
        }

        [Fact]
        public void HelpWithoutTheHelpFileSaysWhereItWasExpected()
        {
            using (Start())
                Assert.Equal(new[] { R("NoFileHelp") + ApplicationPathHelper.Path.ApplicationHelpFile },
                    Modal.Run(() => NavigationService.NavigatesTo(NavigatorAction.HelpContents)));
        }
    }

    // Runs alone: its modal windows and the other tests' forms would share Mono's one X11 connection,
    // and both classes write CommunicationSettings.Config.xml.
    [CollectionDefinition("Licence center", DisableParallelization = true)]
    public class LicenceCenterCollection { }

    // Drives the modal windows a job opens on this thread (Mono's dialogs and message boxes are forms).
    static class Modal
    {
        // Runs job: each message box it opens is closed and its text returned; each other modal window
        // is handed, once shown, to the next step (windows that a step opens are handled the same way).
        public static List<string> Run(Action job, params Action<Form>[] steps)
        {
            List<string> texts = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Exception failure = null;
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form[] open;
                try { open = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { return; }
                foreach (Form f in open.Where(f => f.Modal && f.Visible && !f.InvokeRequired && seen.Add(f)))
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                        texts.Add((string)text.GetValue(f));
                    Action<Form> step = text == null && next < steps.Length ? steps[next++] : null;
                    f.BeginInvoke(new Action(() =>
                    {
                        try { if (step == null) f.Close(); else step(f); }
                        catch (Exception ex) { failure = failure ?? ex; f.Close(); }
                    }));
                }
            };
            timer.Start();
            try { job(); }
            finally { timer.Dispose(); }
            if (failure != null)
                throw new Exception("A step failed", failure);
            Assert.Equal(steps.Length, next);
            return texts;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // Answers a file dialog as a user typing the file name and pressing Open or Save. Mono's dialog
        // falls back to the desktop folder when its last folder is gone (a test's removed temporary
        // folder) and then refuses every name while that folder is missing, as on a machine without a
        // desktop: a desktop folder is there, as on a user's machine.
        public static Action<Form> File(string name)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            return f =>
            {
                object dialog = Field(f, "owner");
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = name;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            };
        }

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (fi != null)
                    return fi.GetValue(o);
            }
        }

        // Runs action and puts the file back as it was.
        public static void Preserving(string file, Action action)
        {
            byte[] old = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            try { action(); }
            finally
            {
                if (old != null) System.IO.File.WriteAllBytes(file, old);
                else System.IO.File.Delete(file);
            }
        }
    }
}
