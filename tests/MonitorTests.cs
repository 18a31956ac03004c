using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Nevron.UI.WinForm.Controls;
using VelnoRio.UpdateCenter.Library;
using VelnoRio.UpdateCenter.Monitor;
using Xunit;

namespace VelnoRio.Tests
{
    // The tray monitor as its Main starts it: its window searches at start, then on its menu and
    // schedule, over a product that the installer stand-in registers, against the stand-in service.
    [Collection("Process settings")]
    public class MonitorTests : IDisposable
    {
        /// <summary>
        /// Registry root under HKLM for the registered products; Dispose removes the keys made
        /// here.
        /// </summary>
        const string Root = @"SOFTWARE\ZENMETIX-Renririx\";
        readonly HttpListener service;
        /// <summary>
        /// A new folder for each test instance, so one test's product files never meet another's.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "monitor-" + Guid.NewGuid().ToString("N"));
        readonly string reg;
        readonly UpdateCenterMonitorForm form;

        public MonitorTests()
        {
            reg = UpdateCenterManagerTests.OwnRegistry(folder);
            // Removed before and after each test so that no earlier result reaches the form.
            File.Delete(PathHelper.Path.UpdateSearchResultFile);
            service = UpdateManagerTests.StartService();
            Installer.Program.Install("ZENMETIX.UpdateCenter", "1.0.0.0", folder, "TestMonitor");
            // With no result saved, Load searches at once.
            form = new UpdateCenterMonitorForm();
            form.Show();
            WaitForPopup();
        }

        public void Dispose()
        {
            // The manager and the pop-up are taken from private fields and disposed before the
            // form. The service is closed before the registry and files are removed.
            Get<Manager>("m").Dispose();
            Get<NPopupNotify>("nPopupNotify1").Dispose();
            form.Dispose();
            service.Close();
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(Root + "Products", true))
                k.DeleteValue("TestMonitor", false);
            Registry.LocalMachine.DeleteSubKeyTree(Root + "ZENMETIX.UpdateCenter", false);
            File.Delete(PathHelper.Path.UpdateSearchResultFile);
            Directory.Delete(folder, true);
            // reg is null when the registry folder already existed, so only the test that made it
            // deletes it.
            if (reg != null && Directory.Exists(reg)) Directory.Delete(reg, true);
        }

        T Get<T>(string field)
        {
            // Reads a private instance field of the form by name; a wrong name makes GetField
            // return null and fails here.
            return (T)typeof(UpdateCenterMonitorForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static string Res(string name)
        {
            // Texts come from the monitor's own resources, so the assertions follow whatever the
            // resource file holds.
            return new ResourceManager("VelnoRio.UpdateCenter.Monitor.Properties.Resources", typeof(Manager).Assembly).GetString(name);
        }

        void Click(string item)
        {
            // PerformClick raises the item's Click handler on this thread, as a user's click
            // would.
            Get<ToolStripMenuItem>(item).PerformClick();
        }

        // Pumps the window's messages (the search's worker Invokes it) until cond holds.
        static void Until(Func<bool> cond, int seconds = 30)
        {
            // On timeout the loop just ends, and callers check the condition again themselves.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!cond() && DateTime.Now < end)
            {
                // DoEvents lets Invoke calls queued by the search worker run while this thread
                // waits.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        void WaitForPopup()
        {
            NPopupNotify popup = Get<NPopupNotify>("nPopupNotify1");
            Until(() => popup.IsDisplayed);
            Assert.True(popup.IsDisplayed);
        }

        // The tooltip and the pop-up's text after a search; the pop-up is hidden for the next one.
        string[] Result()
        {
            NPopupNotify popup = Get<NPopupNotify>("nPopupNotify1");
            // Hiding it makes IsDisplayed false, so the next WaitForPopup waits for a new display
            // instead of returning at once.
            popup.Hide();
            return new[] { Get<NotifyIcon>("notifyIcon1").Text, popup.Content.Text };
        }

        // Runs act, which opens a modal window on this thread, and answers that window with answer.
        static Form Answer(Action act, Action<Form> answer)
        {
            Form dialog = null;
            // A WinForms timer ticks on this thread, so it still fires while act sits in the
            // dialog's modal loop.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    // The newest open modal form owned by this thread is taken as the dialog.
                    dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !f.InvokeRequired);
                    if (dialog == null) return;
                    // Stopping before answering keeps the answer from running twice if the dialog
                    // stays open for a moment.
                    t.Stop();
                    answer(dialog);
                };
                t.Start();
                act();
            }
            // dialog stays null if no modal form opened during act.
            Assert.NotNull(dialog);
            return dialog;
        }

        [Fact]
        public void StartSearchesAndShowsTheUpdates()
        {
            // The title is fixed, and after Show the form itself stays hidden; only the tray icon
            // and pop-up show the outcome.
            Assert.Equal("ZENMETIX.UpdateCenterMonitorForm", form.Text);
            Assert.False(form.Visible);
            Assert.Equal(new[] { Res("ToolTipWrn"), Res("NotifyText") }, Result());
            Assert.True(File.Exists(PathHelper.Path.UpdateSearchResultFile));
        }

        [Fact]
        public void SearchNowSearchesAgain()
        {
            // Clears the pop-up left by the search at start.
            Result();
            Installer.Program.Install("ZENMETIX.UpdateCenter", "2.1.0.0", null, "TestMonitor");
            Click("searchNowToolStripMenuItem");
            WaitForPopup();
            Assert.Equal(new[] { Res("ToolTip"), Res("NotifyTextUpdated") }, Result());

            // With the service closed, the same menu item gives the error texts.
            service.Close();
            Click("searchNowToolStripMenuItem");
            WaitForPopup();
            Assert.Equal(new[] { Res("ToolTipError"), Res("NotifyTextError") }, Result());
        }

        [Fact]
        public void ScheduleSearchesWhenDue()
        {
            // The schedule fires on the hour; each tick searches only when the days to wait have passed.
            Assert.True(ApplicationSettings.Instance.TimeSchedulerWrapper.IsTimeToSchedule(DateTime.Today.AddHours(10)));
            // One minute past the hour is not a schedule time.
            Assert.False(ApplicationSettings.Instance.TimeSchedulerWrapper.IsTimeToSchedule(DateTime.Today.AddHours(10).AddMinutes(1)));
            Manager m = Get<Manager>("m");
            // The handler is private, so it is called by reflection with a null sender and null
            // arguments.
            MethodInfo tick = typeof(Manager).GetMethod("ts_ScheduledEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            int searches = 0;
            m.UpdateCenterCurrentManager.SearchStarted += (s, e) => searches++;
            Result();
            // The constructor's search has just set the last scan, so this tick must not search,
            // and the counter stays 0 after a two-second wait.
            tick.Invoke(m, new object[] { null, null });
            Until(() => searches > 0, 2);
            Assert.Equal(0, searches);

            // Moving the last scan three days back makes the next tick search.
            m.UpdateCenterCurrentManager.LastScan = DateTime.Now.AddDays(-3);
            tick.Invoke(m, new object[] { null, null });
            WaitForPopup();
            Assert.Equal(1, searches);
            Assert.Equal(new[] { Res("ToolTipWrn"), Res("NotifyText") }, Result());
        }

        [Fact]
        public void ShowStartsTheUpdateCenter()
        {
            // A stand-in for the update center beside the monitor; CreateNew never overwrites a real one.
            string ui = ApplicationPathHelper.Path.UIProcess, started = Path.Combine(folder, "started");
            // The script writes a marker file into the test folder, and the test waits up to 10
            // seconds for it.
            using (StreamWriter w = new StreamWriter(new FileStream(ui, FileMode.CreateNew)))
                w.Write("#!/bin/sh\necho started > '" + started + "'\nsleep 2\n");
            try
            {
                // chmod makes the script executable so that it can be started as a program.
                Process.Start("chmod", "+x '" + ui + "'").WaitForExit();
                Click("mShow");
                Until(() => File.Exists(started), 10);
                Assert.True(File.Exists(started));
            }
            finally
            {
                // Deleted in finally, so a failing test leaves no script in the program's place.
                File.Delete(ui);
            }
        }

        [Fact]
        public void AboutShowsTheProductDescription()
        {
            // Answer closes the About dialog at once; its text stays readable afterwards through
            // the private task dialog field.
            Form about = Answer(() => Click("aboutZENMETIXUpdateCenterToolStripMenuItem"), d => d.Close());
            string text = Get<NTaskDialog>("nInfo").Content.Text;
            // The dialog's title is the product name, which stands in the description for [P].
            Assert.NotEmpty(about.Text);
            // The description is compared up to its first placeholder and must be followed by the
            // title; [V] must have been replaced.
            Assert.StartsWith(Res("ProductDescription").Split('[')[0] + about.Text, text);
            Assert.DoesNotContain("[V]", text);
            Assert.Contains(Res("InfoWarning"), text);
        }

        [Fact]
        public void CloseAsksAndClosesOnlyOnOk()
        {
            // The dialog that mClose opens must be an AskToCloseForm. Its cancel button leaves the
            // form open, and its accept button disposes it.
            Assert.IsType<AskToCloseForm>(Answer(() => Click("mClose"), d => d.CancelButton.PerformClick()));
            Assert.False(form.IsDisposed);
            Answer(() => Click("mClose"), d => d.AcceptButton.PerformClick());
            Assert.True(form.IsDisposed);
        }
    }
}
