using Xunit;
using Zennorio.Client.Enums;

namespace Zennorio.Tests.BottomLayer
{
    /// <summary>The id converters that read the server's numbers into the client's enums.</summary>
    public class ConverterRulesTests
    {
        [Fact]
        public void An_abuse_report_is_open_only_while_under_appeal()
        {
            Assert.Equal(AbuseOpenStatus.Open, MessageAbuseConverter.GetAbuseOpenStatus((int)MessageAbuseEnum.Hate_Appealed));
            Assert.Equal(AbuseOpenStatus.Closed, MessageAbuseConverter.GetAbuseOpenStatus((int)MessageAbuseEnum.Hate_Reported));
            Assert.Equal(AbuseOpenStatus.Closed, MessageAbuseConverter.GetAbuseOpenStatus(999));
            Assert.True(MessageAbuseConverter.IsAppealComplete(MessageAbuseEnum.Threat_Appeal_Denied));
            Assert.False(MessageAbuseConverter.IsAppealComplete(MessageAbuseEnum.Threat_Appealed));
        }

        [Fact]
        public void Unknown_ids_fall_back_to_the_neutral_value()
        {
            Assert.Equal(FactionEnum.Undetermined, FactionConverter.GetEnum(999));
            Assert.Equal(MessageAbuseEnum.None, MessageAbuseConverter.GetMessageAbuse(-1));
            Assert.Equal(MessageAbuseEnum.Threat_Confirmed, MessageAbuseConverter.GetMessageAbuse(9));
        }
    }
}
