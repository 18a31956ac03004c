using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using VelnoRio.Lib2.Utilities;
using Xunit;

namespace VelnoRio.Tests
{
    [Collection("Servers")]
    public class UtilitiesTests
    {
        public abstract class Shape { public double Size { get; set; } }
        public class Square : Shape { public string Label { get; set; } = string.Empty; }

        public class Doc
        {
            public int Count;
            public string Title { get; set; } = string.Empty;
            public TimeSpan Every { get; set; }
            public DayOfWeek Day { get; set; }
            public double[] Values { get; set; } = new double[0];
            [IListObjectTypeAttributes(typeof(Square))]
            public List<Square> Squares { get; set; } = new List<Square>();
            [IListObjectTypeAttributes(typeof(Square))]
            public Dictionary<int, Square> ById { get; set; } = new Dictionary<int, Square>();
            public Shape[] Shapes { get; set; }
            public Shape Main { get; set; }
            [NotSaveableAttributes]
            public string Transient { get; set; } = "default";
        }

        [Fact]
        public void SerializerRoundTrip()
        {
            var src = new Doc { Count = 3, Title = "a,b", Every = TimeSpan.FromMinutes(90), Day = DayOfWeek.Monday, Values = new[] { 1.5, -2 },
                Shapes = new Shape[] { null, new Square { Size = 2, Label = "s" } }, Main = new Square { Size = 4 }, Transient = "changed" };
            src.Squares.Add(null); // an empty slot of the list is left out
            src.Squares.Add(new Square { Label = "q", Size = 1 });
            src.ById[7] = new Square { Label = "seven" };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                Assert.True(LSIXMLSerializer.Serializer.Serialize(file, src), LSIXMLSerializer.Serializer.FirstWorstMessageText);
                var dst = new Doc();
                Assert.True(LSIXMLSerializer.Serializer.Deserialize(file, dst), LSIXMLSerializer.Serializer.FirstWorstMessageText);
                Assert.Equal(new object[] { 3, "a,b", TimeSpan.FromMinutes(90), DayOfWeek.Monday, "default" }, new object[] { dst.Count, dst.Title, dst.Every, dst.Day, dst.Transient });
                Assert.Equal(new[] { 1.5, -2 }, dst.Values);
                Assert.Equal("q", Assert.Single(dst.Squares).Label);
                Assert.Equal("seven", dst.ById[7].Label);
                Assert.Null(dst.Shapes[0]);
                Assert.Equal("s", ((Square)dst.Shapes[1]).Label);
                Assert.Equal(4, Assert.IsType<Square>(dst.Main).Size);

                var fromXml = new Doc();
                Assert.True(LSIXMLSerializer.Serializer.DeserializeFromXML(LSIXMLSerializer.Serializer.Serialize(src).ToString(), fromXml));
                Assert.Equal("a,b", fromXml.Title);
                Assert.False(LSIXMLSerializer.Serializer.Deserialize(file + ".missing", new Doc()));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void DecryptGivesBackTheTextOnly()
        {
            byte[] text = Encoding.ASCII.GetBytes("licence DAS3 0001");
            Assert.Equal(text, CryptoHelper.DecryptBytes(CryptoHelper.EncryptBytes(text, "pass", "salt value"), "pass", "salt value"));
        }

        [Fact]
        public void CountOnBitsAndBaseOfANegativeValue()
        {
            Assert.Equal("-1A", Conversion.DecBase2AnyBase(-26, 16));
            int count = 0;
            var counting = new Thread(() => count = Conversion.CountOnBits(-1)) { IsBackground = true };
            counting.Start();
            Assert.True(counting.Join(5000));
            Assert.Equal(32, count);
        }

        [Fact]
        public void QueueOverrunKeepsTheNewestBytes()
        {
            var q = new ByteCircularQueue(8);
            q.Enqueue(new byte[] { 1, 2, 3, 4, 5, 6 });
            q.Dequeue(5);
            q.Enqueue(new byte[] { 7, 8, 9, 10, 11 });
            q.Enqueue(new byte[] { 12, 13, 14 }); // passes the read index without crossing the end
            Assert.Equal(new byte[] { 8, 9, 10, 11, 12, 13, 14 }, q.Dequeue(100));
            q.Enqueue(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }); // as long as the buffer: back at its start
            Assert.Equal(new byte[] { 2, 3, 4, 5, 6, 7, 8 }, q.Dequeue(100));
        }

        [Fact]
        public void NetworkDeviceWithoutIPv4HasNoAddress()
        {
            List<NetworkDevice> devices = new NetworkDeviceManager().GetNetworkDeviceList();
            Assert.Contains(devices, d => IPAddress.IsLoopback(d.Address));
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                if (!nic.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                    Assert.All(devices.Where(d => d.SettingId == nic.Id), d => Assert.Equal(IPAddress.Any, d.Address));
        }

        [Fact]
        public void XmlHelperReadsElements()
        {
            var xr = XmlReader.Create(new StringReader("<r><i>42</i><d>1.5</d><b>True</b><c>Red</c><p>{X=10,Y=-20}</p><s>{Width=5, Height=7}</s><t>01:02:03</t><bad>x</bad></r>"));
            xr.ReadToFollowing("i");
            Assert.Equal(42, XmlHelper.GetIntElement(xr));
            xr.ReadToFollowing("d");
            Assert.Equal(1.5, XmlHelper.GetDoubleElement(xr));
            xr.ReadToFollowing("b");
            Assert.True(XmlHelper.GetBoolElement(xr));
            xr.ReadToFollowing("c");
            Assert.Equal(System.Drawing.Color.Red, XmlHelper.GetColorElement(xr));
            xr.ReadToFollowing("p");
            Assert.Equal(new System.Drawing.Point(10, -20), XmlHelper.GetPointElement(xr));
            xr.ReadToFollowing("s");
            Assert.Equal(new System.Drawing.Size(5, 7), XmlHelper.GetSizeElement(xr));
            xr.ReadToFollowing("t");
            Assert.Equal(new TimeSpan(1, 2, 3), XmlHelper.GetTimeSpanElement(xr));
            xr.ReadToFollowing("bad");
            Assert.Throws<XmlHelper.XmlHelperException>(() => XmlHelper.GetIntElement(xr));
        }

        [Fact]
        public void SchedulerFiresEverySecond()
        {
            // as the monitor sets it up: every day, a period, start and stop times
            var sp = new TimeScheduler.ScheduleParams("AUTO") { StartTime = TimeSpan.Zero, StopTime = new TimeSpan(23, 59, 59),
                EveryTime = TimeSpan.FromSeconds(1), EnabledDays = TimeScheduler.ScheduleParams.AllDaysValue };
            Assert.True(sp.IsTimeToSchedule(new DateTime(2024, 1, 1, 10, 0, 0)));
            sp.EveryTime = TimeSpan.FromHours(1);
            Assert.False(sp.IsTimeToSchedule(new DateTime(2024, 1, 1, 10, 0, 1)));
            sp.SecondsOffset = 1;
            Assert.True(sp.IsTimeToSchedule(new DateTime(2024, 1, 1, 10, 0, 1)));
            sp.StartTime = new TimeSpan(8, 20, 0); // periods count from the start time
            sp.EveryTime = TimeSpan.FromMinutes(30);
            Assert.True(sp.IsTimeToSchedule(new DateTime(2024, 1, 1, 8, 50, 1)));
            sp.EnabledDays = TimeScheduler.ScheduleParams.DayOfWeekValue(DayOfWeek.Tuesday); // 2024-01-01 is a Monday
            Assert.False(sp.IsTimeToSchedule(new DateTime(2024, 1, 1, 10, 0, 1)));

            var fired = new ManualResetEventSlim();
            string name = null;
            using (var ts = new TimeScheduler())
            {
                ts.AddSchedule(new TimeScheduler.ScheduleParams("AUTO") { StopTime = new TimeSpan(23, 59, 59), EveryTime = TimeSpan.FromSeconds(1),
                    EnabledDays = TimeScheduler.ScheduleParams.AllDaysValue });
                Assert.Throws<TimeScheduler.TimeSchedulerException>(() => ts.AddSchedule(new TimeScheduler.ScheduleParams("AUTO") { EveryTime = TimeSpan.FromSeconds(1), EnabledDays = 1 }));
                ts.ScheduledEvent += (s, e) => { name = e.Name; fired.Set(); };
                ts.Start();
                Assert.True(fired.Wait(5000));
            }
            Assert.Equal("AUTO", name);
        }

        [Fact]
        public void ProductFinderReadsInstallKeys()
        {
            // Mono's registry is file-backed; keep these keys away from the machine's
            // (Mono keeps the first folder for the whole run: remove it if this test creates it)
            string reg = UpdateCenterManagerTests.OwnRegistry(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            string native = "test" + Guid.NewGuid().ToString("N"), wow = "test" + Guid.NewGuid().ToString("N"); // Mono lists key names in lower case
            string nativeKey = @"SOFTWARE\ZENMETIX-Renririx\" + native, wowKey = @"SOFTWARE\Wow6432Node\ZENMETIX-Renririx\" + wow;
            try
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(nativeKey))
                {
                    k.SetValue("InstPath", "/opt/prod");
                    k.SetValue("MainProcessSubPath", "bin");
                }
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(wowKey))
                    k.SetValue("InstPath", "/opt/wow");
                Assert.Equal(Path.Combine("/opt/prod", "bin"), ProductFinder.GetMainProcessPath(native));
                Assert.Equal("/opt/wow", ProductFinder.GetMainProcessPath(wow));
                Assert.Equal(string.Empty, ProductFinder.GetMainProcessPath("Missing" + native));
                Assert.NotEmpty(ProductFinder.ErrorMessage);
                Assert.Contains(native, ProductFinder.GetProducts());
                Assert.Contains(wow, ProductFinder.GetProducts());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(nativeKey, false);
                Registry.LocalMachine.DeleteSubKeyTree(wowKey, false);
                if (reg != null && Directory.Exists(reg)) Directory.Delete(reg, true);
            }
        }
    }
}
