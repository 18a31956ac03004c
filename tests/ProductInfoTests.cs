/*
 * Checks product data read from an assembly attribute, from an assembly's name, and from an
 * explicit key and version. It also checks that asking for the common data path creates a folder
 * named after the product key.
 */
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
            // The attribute at the top of this source supplies all three values, AutoCheck
            // included as given.
            Assert.Equal(new[] { "TestProduct", "1.2.3.4", "check" }, new[] { fromAsm.ProductKey, fromAsm.Version, fromAsm.AutoCheck });

            var byAsm = new ProductInfo(typeof(ProductInfo).Assembly); // what new ProductInfo() does for a program without attributes
            // Without the attribute, the key is the assembly name, and AutoCheck matches one
            // computed from that key and version.
            Assert.Equal("VelnoRio.Lib2.ProductInfo", byAsm.ProductKey);
            Assert.Equal(new ProductInfo(byAsm.ProductKey, byAsm.Version).AutoCheck, byAsm.AutoCheck);

            // AutoCheck is the Base64 SHA-1 of "key.version"
            var given = new ProductInfo("Abc", "1.0");
            Assert.Equal("Rrrb2StuuU/Zlax6c6PJcNjrUuE=", given.AutoCheck);

            // A GUID in the key makes the folder new, so the test can remove it; Directory.Delete
            // without recursion only works while the folder is empty.
            var unique = new ProductInfo("Test" + Guid.NewGuid().ToString("N"), "1.0");
            string path = unique.CommonDataPath;
            try
            {
                string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                Assert.True(Directory.Exists(Path.Combine(common, "ZENMETIX-Renririx", unique.ProductKey)));
            }
            finally { Directory.Delete(path); }
        }
    }
}
