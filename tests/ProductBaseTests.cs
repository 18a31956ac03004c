/*
 * Round-trips a product with three versions through an XML file. It checks which version is picked
 * as newest, which one is offered for an installed version, and the size text of a download link.
 * Versions are added out of order, so the picks cannot come from list position.
 */
using System;
using System.Globalization;
using System.IO;
using Vallerio.AppSettings;
using VelnoRio.Lib2.ProductBase;
using Xunit;

namespace VelnoRio.Tests
{
    public class ProductBaseTests
    {
        static VersionProperties Ver(string v, string from)
        {
            // Every version gets the same date, the same upgrade level and one English link of
            // 1024 bytes; only the version and the version it upgrades from differ.
            var vp = new VersionProperties(new Version(v), new DateTime(2020, 1, 1), new Version(from), UpgradeLevelEnum.Recommended);
            vp.Urls.Add(new VersionUrl("ftp://host/" + v, "d", "i", "en", 1024));
            return vp;
        }

        [Fact]
        public void PicksVersionsFromAVersionsFile()
        {
            var p = new Product { ProductKey = "DAS3", CurrentVersion = "3.0" };
            p.Versions.Add(Ver("3.0", "2.5"));
            p.Versions.Add(Ver("1.0", "0.0"));
            p.Versions.Add(Ver("2.4", "2.0"));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                ComplexSettings.Write(file, p);
                var read = new Product();
                read.Read(file);
                Assert.Equal("DAS3", read.ProductKey);
                VersionProperties last = read.GetLastVersion();
                Assert.Equal(new Version(3, 0), last.ReleaseVersion);
                Assert.Equal(new Version(2, 5), last.FreeUpgradeFromVersion);
                // Asking for Italian still gives the only link, the English one.
                Assert.Equal("ftp://host/3.0", last.LocalUrl("it").Url);
                // 2.1 is below 3.0's free-upgrade start of 2.5, so 2.4 (from 2.0) is offered. From
                // 2.5 the offer is 3.0, and from 3.0 nothing is offered.
                Assert.Equal(new Version(2, 4), read.GetVersionToUpgrade(new Version(2, 1)).ReleaseVersion);
                Assert.Equal(new Version(3, 0), read.GetVersionToUpgrade(new Version(2, 5)).ReleaseVersion);
                Assert.True(read.GetVersionToUpgrade(new Version(3, 0)).IsEmpty);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void FormatsDownloadSize()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Invariant culture fixes the decimal point, and the caller's culture is put back in
            // finally.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // 524288 = 512 × 1024 and 3670016 = 3.5 × 1024².
                Assert.Equal("512.00 KB", VersionUrl.GetDimension(524288));
                Assert.Equal("3.50 MB", VersionUrl.GetDimension(3670016));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    }
}
