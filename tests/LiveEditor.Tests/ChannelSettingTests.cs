/*
 * Writes a setting.xml beside the program with a MASTER1 section and an ISO1 section, then checks
 * that ChannelSetting.FunSetting("MASTER1") returns that section's three values, keyed by their
 * element names. ISO1 has its own VideoSource, Card B, yet Card A is expected.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace LiveEditor.Tests
{
    public class ChannelSettingTests
    {
        [Fact]
        public void FunSetting_ReadsTheChannelFromSettingXml()
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "setting.xml"),
                "<Setting><MASTER1><ChannelName>News</ChannelName><VideoSource>Card A</VideoSource><AudioSource>Line 1</AudioSource></MASTER1>" +
                "<ISO1><VideoSource>Card B</VideoSource></ISO1></Setting>");

            Hashtable channel = ChannelSetting.FunSetting("MASTER1");

            Assert.Equal("News", channel["ChannelName"]);
            Assert.Equal("Card A", channel["VideoSource"]);
            Assert.Equal("Line 1", channel["AudioSource"]);
        }
    }
}
