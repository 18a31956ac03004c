using System.IO;
using Xunit;

namespace VelnoRio.Tests
{
    public class ZipHelperTests
    {
        [Fact]
        public void Smoke() { Assert.True(true); }
    }
}
