using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using ComponentSpace.Ftp;
using ComponentSpace.Ftp.Proxy;
using VelnoRio.Lib2.Update;
using Xunit;

namespace VelnoRio.Tests
{
    /// <summary>Real servers on loopback: pyftpdlib (a test port, and 21 for FtpManager), tinyproxy, microsocks, dante.</summary>
    public sealed class FtpServers : IDisposable
    {
        public const int Port = 21210, HttpProxyPort = 21211, SocksPort = 21212, Socks4Port = 21213;
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> processes = new List<Process>();

        public FtpServers()
        {
            Directory.CreateDirectory(Root);
            File.WriteAllText(Root + ".conf", "Port " + HttpProxyPort + "\nListen 127.0.0.1\n");
            File.WriteAllText(Root + ".dante", "internal: 127.0.0.1 port = " + Socks4Port + "\nexternal: 127.0.0.1\nsocksmethod: none\nclientmethod: none\n"
                + "user.unprivileged: nobody\nclient pass { from: 127.0.0.0/8 to: 0.0.0.0/0 }\nsocks pass { from: 127.0.0.0/8 to: 0.0.0.0/0 }\n");
            foreach (int port in new[] { Port, 21 })
                Start("/usr/bin/python3", "-c \"from pyftpdlib import servers, handlers, authorizers; h = handlers.FTPHandler; h.auth_failed_timeout = 0; "
                    + "h.authorizer = authorizers.DummyAuthorizer(); h.authorizer.add_user('user', 'pass', '" + Root + "', perm='elradfmwMT'); "
                    + "servers.FTPServer(('127.0.0.1', " + port + "), h).serve_forever()\"", port);
            Start("tinyproxy", "-d -c " + Root + ".conf", HttpProxyPort);
            Start("microsocks", "-i 127.0.0.1 -p " + SocksPort, SocksPort);
            Start("/usr/sbin/danted", "-N 1 -f " + Root + ".dante", Socks4Port);
        }

        void Start(string file, string arguments, int port)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            processes.Add(process);
            for (int i = 0; ; i++)
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { if (i > 100) throw; Thread.Sleep(100); }
        }

        public void Dispose()
        {
            foreach (Process process in processes) { process.Kill(); process.WaitForExit(); }
            Directory.Delete(Root, true);
            File.Delete(Root + ".conf");
            File.Delete(Root + ".dante");
        }
    }

    // The tests that use these servers or the update service's address setting run one at a time.
    [CollectionDefinition("Servers")]
    public class ServersCollection : ICollectionFixture<FtpServers> { }

    [Collection("Servers")]
    public class FtpTests : IDisposable
    {
        readonly FtpServers servers;
        readonly string local = Path.Combine(Path.GetTempPath(), "ftpl-" + Guid.NewGuid().ToString("N"));
        static readonly byte[] data = Enumerable.Range(0, 150000).Select(i => (byte)(i * 7 % 251)).ToArray();

        public FtpTests(FtpServers servers)
        {
            this.servers = servers;
            Directory.CreateDirectory(local);
        }

        public void Dispose() { Directory.Delete(local, true); }

        string Remote(string name)
        {
            string path = Path.Combine(servers.Root, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        FtpClient Login(ProxySettings proxy = null)
        {
            var client = new FtpClient { ProxySettings = proxy };
            client.Connect("127.0.0.1", FtpServers.Port, "user", "pass");
            client.RemoteFile.TransferMode = TransferMode.Binary;
            return client;
        }

        [Fact]
        public void LogInAndRefuseWrongPassword()
        {
            using (FtpClient client = Login())
                Assert.True(client.Connected);
            var refused = new FtpClient();
            Assert.Throws<FtpException>(() => refused.Connect("127.0.0.1", FtpServers.Port, "user", "wrong"));
            Assert.False(refused.Connected);
        }

        [Fact]
        public void QuoteCommandGetsItsReply()
        {
            using (FtpClient client = Login())
            {
                client.CommandReceiveTimeout = 5000;
                Assert.StartsWith("200", client.SendQuoteCommand("NOOP"));
            }
        }

        [Fact]
        public void MakeChangeAndRemoveDirectories()
        {
            using (FtpClient client = Login())
            {
                client.RemoteDirectory.Make("made");
                client.RemoteDirectory.Change("made");
                Assert.Equal("/made", client.RemoteDirectory.GetCurrent());
                client.RemoteDirectory.ChangeToParent();
                client.RemoteDirectory.Remove("made");
                Assert.False(Directory.Exists(Path.Combine(servers.Root, "made")));
                Assert.Throws<FtpException>(() => client.RemoteDirectory.Change("made"));
            }
        }

        [Fact]
        public void ListParsesUnixListing()
        {
            File.WriteAllText(Remote("list/a.txt"), "abc");
            File.SetLastWriteTimeUtc(Remote("list/a.txt"), new DateTime(2001, 2, 3, 4, 5, 0, DateTimeKind.Utc));
            Directory.CreateDirectory(Remote("list/sub"));
            Process.Start("ln", "-s a.txt " + Remote("list/link")).WaitForExit();
            using (FtpClient client = Login())
            {
                DirectoryListItem[] items = DirectoryListParser.ParseDirectoryList(client.RemoteDirectory.List("list"));
                DirectoryListItem.Sort(items);
                Assert.Equal("sub Directory |link SoftLink a.txt|a.txt File ", string.Join("|", items.Select(i => i.Name + " " + i.ItemType + " " + i.SoftLink)));
                Assert.Equal(3, items[2].Size);
                Assert.Equal(new DateTime(2001, 2, 3), items[2].DateTime);
                Assert.True(client.RemoteFile.Exists("list/a.txt"));
                Assert.EndsWith("a.txt", client.RemoteFile.EndList(client.RemoteFile.BeginList("list/a.txt")).Trim());
            }
            // a Windows server's listing, read in Turkish, with a date that has its year and lies just ahead
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                DateTime tomorrow = DateTime.Today.AddDays(1);
                DirectoryListItem dos = DirectoryListParser.ParseDirectoryListItem(tomorrow.ToString("MM-dd-yy", CultureInfo.InvariantCulture) + "  10:00AM  <DIR>  sub");
                Assert.Equal(DirectoryListItemType.Directory, dos.ItemType);
                Assert.Equal(tomorrow.AddHours(10), dos.DateTime);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void UploadAndDownloadOverALongerFile()
        {
            File.WriteAllBytes(local + "/up.bin", data);
            File.WriteAllBytes(local + "/down.bin", new byte[data.Length + 1000]);
            using (FtpClient client = Login())
            {
                client.RemoteFile.Upload(local + "/up.bin", "up.bin");
                Assert.Equal(data, File.ReadAllBytes(Remote("up.bin")));
                client.RemoteFile.Download("up.bin", local + "/down.bin");
                Assert.Equal(data, File.ReadAllBytes(local + "/down.bin"));
            }
            // the web request download
            WebRequest request = new FtpWebRequestCreator().Create(new Uri("ftp://127.0.0.1:" + FtpServers.Port + "/up.bin"));
            request.Credentials = new NetworkCredential("user", "pass");
            using (WebResponse response = request.GetResponse())
            using (var copy = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(copy);
                Assert.Equal(data, copy.ToArray());
            }
        }

        [Fact]
        public void RenameModificationTimeAndDelete()
        {
            File.WriteAllText(Remote("old.txt"), "x");
            File.SetLastWriteTimeUtc(Remote("old.txt"), new DateTime(2010, 5, 6, 7, 8, 9));
            using (FtpClient client = Login())
            {
                client.RemoteFile.Rename("old.txt", "new.txt");
                Assert.True(File.Exists(Remote("new.txt")) && !File.Exists(Remote("old.txt")));
                Assert.Equal(new DateTime(2010, 5, 6, 7, 8, 9), client.RemoteFile.GetModificationTime("new.txt"));
                client.RemoteFile.Delete("new.txt");
                Assert.False(File.Exists(Remote("new.txt")));
                Assert.Throws<FtpException>(() => client.RemoteFile.Delete("new.txt"));
            }
        }

        [Fact]
        public void ResumeDownloadAndUpload()
        {
            // the bytes before the marker stay as they are on the receiving side
            byte[] expected = new byte[40000].Concat(data.Skip(40000)).ToArray();
            File.WriteAllBytes(Remote("whole.bin"), data);
            File.WriteAllBytes(local + "/part.bin", new byte[40000]);
            File.WriteAllBytes(local + "/whole.bin", data);
            File.WriteAllBytes(Remote("part.bin"), new byte[40000]);
            using (FtpClient client = Login())
            {
                client.RemoteFile.RestartDownload("whole.bin", local + "/part.bin", 40000);
                client.RemoteFile.RestartUpload(local + "/whole.bin", "part.bin", 40000);
            }
            Assert.Equal(expected, File.ReadAllBytes(local + "/part.bin"));
            Assert.Equal(expected, File.ReadAllBytes(Remote("part.bin")));
        }

        [Fact]
        public void MultiFileDownloadFollowsSubdirectoriesAndPattern()
        {
            File.WriteAllText(Remote("multi/a.txt"), "a");
            File.WriteAllText(Remote("multi/skip.dat"), "s");
            File.WriteAllText(Remote("multi/sub/c.txt"), "c");
            using (FtpClient client = Login())
                client.MultiFile.Download("multi", local + "/multi", true, new Regex(@"\.txt$"), null);
            Assert.Equal("a", File.ReadAllText(local + "/multi/a.txt"));
            Assert.Equal("c", File.ReadAllText(local + "/multi/sub/c.txt"));
            Assert.False(File.Exists(local + "/multi/skip.dat"));
        }

        [Fact]
        public void FailSafeTransferResumesAndGivesUp()
        {
            File.WriteAllBytes(Remote("safe.bin"), data);
            File.WriteAllBytes(local + "/safe.bin", data.Take(50000).ToArray());
            var transfer = new FailSafeTransfer("127.0.0.1", FtpServers.Port, "user", "pass") { TransferMode = TransferMode.Binary, RetryCount = 2, RetryInterval = TimeSpan.FromMilliseconds(10) };
            long firstReceived = -1;
            transfer.DataTransferred += (s, e) => { if (firstReceived < 0 && e.BytesTransferred > 0) firstReceived = e.BytesTransferred; };
            transfer.Download("safe.bin", local + "/safe.bin");
            Assert.Equal(data, File.ReadAllBytes(local + "/safe.bin"));
            Assert.True(firstReceived <= data.Length - 50000);
            int errors = 0;
            transfer.TransferError += (s, e) => errors++;
            Assert.Throws<FtpException>(() => transfer.Download("missing.bin", local + "/missing.bin"));
            Assert.Equal(2, errors);
        }

        [Theory]
        [InlineData(ProxyType.Http, FtpServers.HttpProxyPort)]
        [InlineData(ProxyType.Socks5, FtpServers.SocksPort)]
        [InlineData(ProxyType.Socks4, FtpServers.Socks4Port)]
        public void DownloadThroughProxy(ProxyType type, int port)
        {
            File.WriteAllBytes(Remote("proxied.bin"), data);
            var proxy = new ProxySettings { ProxyType = type, ProxyAddress = "127.0.0.1", ProxyPort = port };
            using (FtpClient client = Login(proxy))
                client.RemoteFile.Download("proxied.bin", local + "/proxied-" + type);
            Assert.Equal(data, File.ReadAllBytes(local + "/proxied-" + type));
            proxy.ProxyPort = 1;
            Assert.Throws<FtpException>(() => Login(proxy));
        }

        [Theory]
        [InlineData("ftp://user:pass@127.0.0.1/mgr/setup.bin", null)]
        [InlineData("ftp://user:pass@127.0.0.1/mgr/none.bin", "No file to download")]
        [InlineData("ftp://user:wrong@127.0.0.1/mgr/setup.bin", "The connection failed.")]
        public void FtpManagerDownloadsALink(string link, string error)
        {
            Assert.Null(FtpConnection.ParseLink("http://127.0.0.1/mgr/setup.bin"));
            Assert.Null(FtpConnection.ParseLink("ftp://127.0.0.1/mgr/"));
            File.WriteAllBytes(Remote("mgr/setup.bin"), data);
            FtpConnection connection = FtpConnection.ParseLink(link);
            connection.FileToSave = local + "/setup.bin";
            var percentages = new List<long>();
            string result = null;
            var done = new ManualResetEvent(false);
            using (var manager = new FtpManager(connection))
            {
                manager.FtpDownloadingData += (s, e) => { lock (percentages) percentages.Add(e.PercentageTransferred); };
                manager.FtpCompleted += (s, e) => { result = "completed"; done.Set(); };
                manager.FtpError += (s, e) => { result = result ?? e.Message; done.Set(); };
                manager.StartDownload();
                Assert.True(done.WaitOne(20000));
                manager.Disconnect();
            }
            Assert.Equal(error ?? "completed", result);
            if (error == null)
            {
                Assert.Equal(data, File.ReadAllBytes(local + "/setup.bin"));
                Assert.Equal(100, percentages.Last());
            }
        }
    }
}
