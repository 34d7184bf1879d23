/*
 * Read-write player summary that shares several names with IHud. It adds agent-status flags, an
 * int ActiveStatus, a ScopeUpgradePercent, and an XP range given as CurrentXP, MinXP and MaxXP.
 */
namespace Zennorio.Client.Models.Interfaces
{
    public interface IPlayerProfile
    {
        int PlayerId { get; set; }
        string Codename { get; set; }
        string ImageUrl { get; set; }
        int FactionId { get; set; }
        int Level { get; set; }
        string RankName { get; set; }
        bool IsInfected { get; set; }
        int TotalZonesCaptured { get; set; }
        int ZonesCurrentlyLeading { get; set; }
        int ActiveStatus { get; set; }
        int ScopeUpgradePercent { get; set; }
        bool IsSpy { get; set; }
        bool IsDoubleAgent { get; set; }
        bool IsRougeAgent { get; set; }
        int NewPersonalMessageCount { get; set; }
        int RankPoints { get; set; }
        bool LastWeekIsGoldStatus { get; set; }
        bool ThisWeekIsGoldStatus { get; set; }
        bool AtlantisIsGoldStatus { get; set; }
        bool ShowElite { get; set; }
        /// <summary>
        /// CurrentXP, MinXP and MaxXP are independent settable ints; nothing here keeps CurrentXP
        /// inside the MinXP to MaxXP range.
        /// </summary>
        int CurrentXP { get; set; }
        int MinXP { get; set; }
        int MaxXP { get; set; }
    }
}
