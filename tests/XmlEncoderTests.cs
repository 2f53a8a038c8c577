/*
 * Tests XmlEncoder's replacement of characters that XML cannot carry.
 */
using BackupAgent.Logging.Encoding;
using Xunit;

namespace BackupAgent.Logging.Tests
{
    public class XmlEncoderTests
    {
        [Fact]
        public void CharactersXmlCannotCarryBecomeCodes()
        {
            // Replaced characters become "0x" plus uppercase hex without padding, while tab and
            // U+0085 pass through.
            Assert.Equal("a0x1b0x1Bc\td\u0085e0xFDD0f0xFFFE", XmlEncoder.Encode("a\u0001b\u001Bc\td\u0085e\uFDD0f\uFFFE"));
            Assert.Null(XmlEncoder.Encode(null));
            Assert.Equal(string.Empty, XmlEncoder.Encode(string.Empty));
        }
    }
}
