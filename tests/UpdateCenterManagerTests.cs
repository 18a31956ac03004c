/*
 * Runs UpdateCenterManager searches, which end asynchronously and are awaited through events, over
 * two products registered fresh for each test. It checks statuses, event order, the saved result,
 * stopping and registry cleanup. Each test instance gets its own folder, its own service listener
 * and, under Mono, its own registry path; Dispose closes the service and removes the keys, files
 * and folders. The fields and OwnRegistry are internal so that the monitor and update-center tests
 * can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using VelnoRio.UpdateCenter.Library;
using Xunit;

namespace VelnoRio.Tests
{
    // UpdateCenterManager, as the update center and its monitor run it, over products that the installer stand-in
    // registers, against the stand-in update service.
    [Collection("Servers")]
    public class UpdateCenterManagerTests : IDisposable
    {
        const string Root = @"SOFTWARE\ZENMETIX-Renririx\";
        /// <summary>
        /// Tests close it early to make every service call fail.
        /// </summary>
        internal readonly HttpListener service;
        internal readonly string folder = Path.Combine(Path.GetTempPath(), "ucm-" + Guid.NewGuid().ToString("N"));
        readonly string reg;

        public UpdateCenterManagerTests()
        {
            reg = OwnRegistry(folder);
            File.Delete(PathHelper.Path.UpdateSearchResultFile);
            service = UpdateManagerTests.StartService();
            Installer.Program.Install("ZENMETIX.UpdateCenter", "1.0.0.0", Path.Combine(folder, "uc"), "TestUpdateCenter");
            Installer.Program.Install("ZENMETIX.Sample", "1.1.0.0", Path.Combine(folder, "sample"), "TestSample");
        }

        public void Dispose()
        {
            service.Close();
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(Root + "Products", true))
            {
                k.DeleteValue("TestUpdateCenter", false);
                k.DeleteValue("TestSample", false);
            }
            Registry.LocalMachine.DeleteSubKeyTree(Root + "ZENMETIX.UpdateCenter", false);
            Registry.LocalMachine.DeleteSubKeyTree(Root + "ZENMETIX.Sample", false);
            File.Delete(PathHelper.Path.UpdateSearchResultFile);
            Directory.Delete(folder, true);
            if (reg != null && Directory.Exists(reg)) Directory.Delete(reg, true);
        }

        // Mono's registry is file-backed; keeps the test's keys away from the machine's. Gives the
        // registry folder to remove if the test creates it (Mono keeps the first folder for the whole run).
        internal static string OwnRegistry(string folder)
        {
            // Set only once per process, so later calls keep the first folder.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder + "-registry");
            // Returns the path only while the folder does not exist yet, so only the instance that
            // creates it removes it.
            return Directory.Exists(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")) ? null : Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        }

        // Runs a search to its end; gives the events in the order they came.
        static List<string> Search(UpdateCenterManager ucm)
        {
            List<string> events = new List<string>();
            ManualResetEvent end = new ManualResetEvent(false);
            // Handlers are attached before the search starts so that no event is missed.
            ucm.SearchStarted += (s, e) => events.Add("started");
            ucm.FindProductsSearchCompleted += (s, e) => events.Add("found");
            ucm.SingleProductStartSearch += (s, e) => events.Add("+" + ((SingleProductSearchEventArgs)e).Product.Code);
            ucm.SingleProductSearchCompleted += (s, e) => events.Add("-" + ((SingleProductSearchEventArgs)e).Product.Code);
            ucm.SearchCompleted += (s, e) => { events.Add("completed"); end.Set(); };
            Assert.True(ucm.ManualSearchOfUpdates());
            // Fails after 30 seconds if SearchCompleted never comes.
            Assert.True(end.WaitOne(30000));
            return events;
        }

        static InstalledProduct Find(UpdateCenterManager ucm, string code)
        {
            // Single throws if the code is missing or appears twice.
            return ucm.Products.Single(p => p.Code == code);
        }

        [Fact]
        public void ManualSearchFindsProductsAndUpdatesAndSavesTheResult()
        {
            UpdateCenterManager ucm = new UpdateCenterManager();
            // The result file was deleted, so a search is due.
            Assert.True(ucm.IsTimeToFindUpdates());
            List<string> events = Search(ucm);
            // The events are started, found, then a start and an end for each product in list
            // order, then completed, so products are searched one after another.
            Assert.Equal(new[] { "started", "found" }.Concat(ucm.Products.SelectMany(p => new[] { "+" + p.Code, "-" + p.Code })).Concat(new[] { "completed" }), events);
            InstalledProduct uc = Find(ucm, "TestUpdateCenter"), sample = Find(ucm, "TestSample");
            Assert.Equal("1.0.0.0", uc.ZENMETIXProductInfo.Version);
            // The newer releases come newest first.
            Assert.Equal("2.1.0.0", uc.AvailableVersions[0].TextVersion);
            Assert.Equal("2.0.0.0", uc.AvailableVersions[1].TextVersion);
            Assert.Equal(UpdateStatuses.Updatable, uc.UpdateStatus);
            Assert.Equal("Sample", sample.Name);
            Assert.Equal(UpdateStatuses.Updated, sample.UpdateStatus);
            Assert.Equal(UpdateCenterManager.ProductStatusValues.NewUpdates, ucm.ProductStatus);

            // The other program reads the saved result, and it is not time to search again.
            UpdateCenterManager other = new UpdateCenterManager();
            // A second manager starts from the file the first one saved, with the same last-scan
            // time, so a scheduled search is not due.
            Assert.Equal(UpdateCenterManager.ProductStatusValues.NewUpdates, other.ProductStatus);
            Assert.Equal(ucm.LastScan, other.LastScan);
            Assert.Equal(UpdateStatuses.Updatable, Find(other, "TestUpdateCenter").UpdateStatus);
            Assert.Equal("2.0.0.0", Find(other, "TestUpdateCenter").AvailableVersions[1].TextVersion);
            Assert.False(other.ScheduledSearchOfUpdates());

            // a product known only by a helper program whose version has two parts
            InstalledProduct tool = new InstalledProduct();
            // The only link is a helper program with a two-part version string.
            tool.Processes.Add(new LinkedProcess("tool.exe", "bin", false, "1.2"));
            Assert.True(tool.Exists);
        }

        [Fact]
        public void AfterAnInstallTheProductIsFoundUpdated()
        {
            UpdateCenterManager ucm = new UpdateCenterManager();
            Search(ucm);
            InstalledProduct uc = Find(ucm, "TestUpdateCenter");
            Installer.Program.Install("ZENMETIX.UpdateCenter", "2.1.0.0", null, "TestUpdateCenter");
            ucm.RefreshSltnLibraryProcess(uc);
            ManualResetEvent done = new ManualResetEvent(false);
            // Attached after the full search, so only the single search sets it.
            ucm.SingleProductSearchCompleted += (s, e) => done.Set();
            Assert.True(ucm.ManualSingleSearchOfUpdate(uc));
            Assert.True(done.WaitOne(30000));
            Assert.Equal("2.1.0.0", uc.ZENMETIXProductInfo.Version);
            Assert.Equal(UpdateStatuses.Updated, uc.UpdateStatus);
        }

        [Fact]
        public void ServiceDownGivesErrors()
        {
            service.Close();
            UpdateCenterManager ucm = new UpdateCenterManager();
            Search(ucm);
            // Every product ends in Error with a message, and the overall status is AllInErrors.
            Assert.All(ucm.Products, p => { Assert.Equal(UpdateStatuses.Error, p.UpdateStatus); Assert.NotEmpty(p.ErrorMessage); });
            Assert.Equal(UpdateCenterManager.ProductStatusValues.AllInErrors, ucm.ProductStatus);
        }

        [Fact]
        public void StopDropsTheRunningSearch()
        {
            UpdateCenterManager ucm = new UpdateCenterManager();
            InstalledProduct stopped = null;
            ManualResetEvent ended = new ManualResetEvent(false), completed = new ManualResetEvent(false);
            // Stop is called from inside the first product's start event.
            ucm.SingleProductStartSearch += (s, e) => ucm.StopFindingUpdates();
            ucm.SingleProductSearchCompleted += (s, e) => { stopped = ((SingleProductSearchEventArgs)e).Product; ended.Set(); };
            ucm.SearchCompleted += (s, e) => completed.Set();
            Assert.True(ucm.ManualSearchOfUpdates());
            Assert.True(ended.WaitOne(30000));
            // That product ends Aborted and SearchCompleted does not follow within a second. The
            // product list is then emptied, the status goes back to SearchNow, and no result file
            // is written.
            Assert.Equal(UpdateStatuses.Aborted, stopped.UpdateStatus);
            Assert.False(completed.WaitOne(1000));
            Assert.Empty(ucm.Products);
            Assert.Equal(UpdateCenterManager.ProductStatusValues.SearchNow, ucm.ProductStatus);
            Assert.False(File.Exists(PathHelper.Path.UpdateSearchResultFile));
        }

        [Fact]
        public void CleanRegistryEntryRemovesTheProduct()
        {
            UpdateCenterManager ucm = new UpdateCenterManager();
            // KeyName names the registry key that is removed; Code is the product code that later
            // searches use.
            Assert.True(ucm.CleanRegistryEntry(new InstalledProduct { Code = "TestSample", KeyName = "ZENMETIX.Sample" }));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Root + "ZENMETIX.Sample"));
            Search(ucm);
            Assert.DoesNotContain(ucm.Products, p => p.Code == "TestSample");
            Assert.Contains(ucm.Products, p => p.Code == "TestUpdateCenter");
        }
    }
}
