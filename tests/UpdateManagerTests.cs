using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VelnoRio.Lib2.Update;
using Xunit;

namespace VelnoRio.Tests
{
    // The version query of UpdateManager, as the update dialog runs it, against the stand-in update service.
    // Tests that use the servers or change process-wide settings (the service's URL, Mono's registry) share one collection, so they don't run at once.
    [Collection("Servers")]
    public class UpdateManagerTests : IDisposable
    {
        readonly HttpListener service;

        public UpdateManagerTests()
        {
            service = StartService();
        }

        // Starts the stand-in service on a free port with the sample versions file and points the setting at it.
        internal static HttpListener StartService()
        {
            int port = FreePort();
            HttpListener s = UpdateService.Program.Start(port, new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "versions.xml") });
            PointAt(port);
            return s;
        }

        public void Dispose() { service.Close(); }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static void PointAt(int port)
        {
            VelnoRio.Lib2.Update.Properties.Settings.Default["VelnoRio_Lib2_Update_ZENMETIX_WSSupport_UpdateManagerWS"] =
                "http://127.0.0.1:" + port + "/UpdateManagerWS.asmx";
        }

        // Returns the event arguments of the event that ended the query.
        static EventArgs Query(string version, bool abort = false)
        {
            EventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            UpdateManager um = new UpdateManager(new VelnoRio.Lib2.ProductInfo.ProductInfo("ZENMETIX.UpdateCenter", version), "en");
            EventHandler end = (s, e) => { result = e; done.Set(); };
            um.GetVersionCompleted += end;
            um.GetVersionOnError += end;
            um.GetVersionAborted += end;
            um.StartAsyncRequest();
            if (abort)
                um.AbortGetUpgrade();
            Assert.True(done.WaitOne(20000));
            return result;
        }

        [Fact]
        public void NewerVersionGivesLastAndVersionToUpgrade()
        {
            var v = Assert.IsType<GetVersionCompletedEventArgs>(Query("1.0.0.0")).Versions;
            Assert.Equal("2.1.0.0", v[0].TextVersion);
            Assert.Equal("2.0.0.0", v[1].TextVersion);
            Assert.Equal("ftp://user:pass@127.0.0.1/ZENMETIX.UpdateCenter-2.0.0.0.exe", v[1].LocalUrl("en").Url);
        }

        [Fact]
        public void SameVersionHasNothingToUpgrade()
        {
            var v = Assert.IsType<GetVersionCompletedEventArgs>(Query("2.1.0.0")).Versions;
            Assert.Equal("2.1.0.0", v[0].TextVersion);
            Assert.True(v[1].IsEmpty);
        }

        [Fact]
        public void ServiceDownRaisesOnErrorWithWebException()
        {
            service.Close();
            Assert.IsType<WebException>(Assert.IsType<GetVersionOnErrorEventArgs>(Query("2.1.0.0")).ExError);
        }

        [Fact]
        public void AbortRaisesAborted()
        {
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            PointAt(((IPEndPoint)silent.LocalEndpoint).Port);
            Assert.Equal(typeof(EventArgs), Query("2.1.0.0", true).GetType());
            silent.Stop();
        }
    }
}
