using System;
using System.IO;
using VelnoRio.Lib2.ProductInfo;
using Xunit;

[assembly: ProductInfo("TestProduct", "1.2.3.4", "check")]

namespace VelnoRio.Tests
{
    public class ProductInfoTests
    {
        [Fact]
        public void ReadsProductDataAndMakesItsDataFolder()
        {
            var fromAsm = new ProductInfo(typeof(ProductInfoTests));
            Assert.Equal(new[] { "TestProduct", "1.2.3.4", "check" }, new[] { fromAsm.ProductKey, fromAsm.Version, fromAsm.AutoCheck });

            // AutoCheck is the Base64 SHA-1 of "key.version"
            var given = new ProductInfo("Abc", "1.0");
            Assert.Equal("Rrrb2StuuU/Zlax6c6PJcNjrUuE=", given.AutoCheck);

            var unique = new ProductInfo("Test" + Guid.NewGuid().ToString("N"), "1.0");
            string path = unique.CommonDataPath;
            try
            {
                Assert.True(Directory.Exists(path));
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZENMETIX-Renririx"),
                    Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar)));
            }
            finally { Directory.Delete(path); }
        }
    }
}
