/*
 * Message categories explicitly numbered 0 to 16 with no gaps. None 0 is the default, and the
 * explicit values let members move without renumbering.
 */
namespace Zennorio.Client.Models.Svc
{
    public enum MessageCategoryEnum
    {
        None = 0,
        ChatRoomInvite = 1,
        RequestAssistance = 2,
        OfferAssistance = 3,
        Acknowlege = 4,
        ZoneChangeNotification = 5,
        LevelUpNotice = 6,
        AwardNotice = 7,
        SupportMessage = 8,
        WeaponsCacheInvite = 9,
        WeaponsCacheThankyou = 10,
        Atlantis = 11,
        TunnelNotification = 12,
        PlayerToPlayer = 13,
        AbuseNotice = 14,
        WeaponsCacheClaimed = 15,
        SyncLock = 16
    }
}
