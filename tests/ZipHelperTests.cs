using System;
using System.IO;
using VelnoRio.Lib2.ZipHelper;
using Xunit;

namespace VelnoRio.Tests
{
    public class ZipHelperTests
    {
        [Fact]
        public void AddsListsAndExtractsFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string a = Path.Combine(dir, "MANIFEST.TXT"), b = Path.Combine(dir, "b.lic"), zip = Path.Combine(dir, "x.zip");
                File.WriteAllText(a, "manifest");
                File.WriteAllText(b, new string('b', 5000));
                var add = new ZipHelper(ZipHelper.ZipActionEnum.Add, File.Create(zip));
                add.AddFile(b, "KEY");
                add.AddFile(a, string.Empty);
                add.Close();
                File.Delete(a);

                var get = new ZipHelper(ZipHelper.ZipActionEnum.Get, File.OpenRead(zip));
                Assert.Equal(new[] { "KEY/b.lic", "MANIFEST.TXT" }, get.GetFilesList());
                Assert.Equal(5000, get.GetZipHelperFileList()[0].Size);
                Assert.True(get.GetFile(a));
                Assert.Equal("manifest", File.ReadAllText(a));
                Assert.False(get.GetFile(Path.Combine(dir, "missing.txt")));
                get.Close();
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
