using Dratarex.Utils;
using Xunit;

namespace TorleTec.Tests
{
    public class DratarexUtilsTests
    {
        [Fact]
        public void BcdRoundTrip()
        {
            Assert.Equal(0x42, 42.ToBCD());
            Assert.Equal(42, ByteUtils.ToBCDInt(0x42));
        }
    }
}
