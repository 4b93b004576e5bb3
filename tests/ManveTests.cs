/*
 * Checks that Manve.CMC renders a machine string as eight hyphen-separated uppercase hex bytes
 * taken from its MD5.
 */
using Teltatec;
using Xunit;

namespace TorleTec.Tests
{
    public class ManveTests
    {
        [Fact]
        public void CodeIsMd5BytesFourToEleven()
        {
            // MD5("MACHINE-01") = 1ec0ecd4 ea263b6d4063d3b6 f591325b
            Assert.Equal("EA-26-3B-6D-40-63-D3-B6", new Manve("MACHINE-01").CMC());
        }
    }
}
