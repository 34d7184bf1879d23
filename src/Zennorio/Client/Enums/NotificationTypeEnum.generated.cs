/*
 * General notification kinds use 1 to 5, and Atlantis kinds start at 50. The Atlantis values skip
 * 56 and 57, so AtlantisEndingSoon is 58.
 */
namespace Zennorio.Client.Enums
{
    public enum NotificationTypeEnum
    {
        Unknown = 0,
        MentionedInForums = 1,
        MentionedInChat = 2,
        ReceivedWireMessage = 3,
        SyncLockProtection = 4,
        ScopeNotices = 5,
        AtlantisStart = 50,
        AtlantisHint1 = 51,
        AtlantisHint2 = 52,
        AtlantisHint3 = 53,
        AtlantisPublic = 54,
        AtlantisBattleStart = 55,
        AtlantisEndingSoon = 58,
        AtlantisComplete = 59,
    }
}
