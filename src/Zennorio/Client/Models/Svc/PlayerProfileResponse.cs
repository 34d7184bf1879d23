/*
 * Plain profile data for a player, as returned by the service, which PlayerProfile extends with
 * display helpers. ActiveStatus, ScopeUpgradePercent and the three XP values are the raw inputs
 * for its status label, its upgrade fraction and its XP bar.
 */
using Zennorio.Client.Models.Interfaces;

namespace Zennorio.Client.Models.Svc
{
    public class PlayerProfileResponse : ResponseBase, IPlayerProfile
    {
        public int PlayerId { get; set; }
        public string Codename { get; set; }

        public string ImageUrl { get; set; }

        public int FactionId { get; set; }

        public int Level { get; set; }
        public string RankName { get; set; }

        public bool IsInfected { get; set; }

        public int TotalZonesCaptured { get; set; }
        public int ZonesCurrentlyLeading { get; set; }
        /// <summary>
        /// See enums.PlayerActivityStatusEnum
        /// </summary>
        public int ActiveStatus { get; set; }

        public bool IsNew { get; set; }
        public int ScopeUpgradePercent { get; set; }

        public bool IsSpy { get; set; }
        public bool IsDoubleAgent { get; set; }

        public bool IsRougeAgent { get; set; }

        public int NewPersonalMessageCount { get; set; }

        public int RankPoints { get; set; }

        public bool ShowElite { get; set; }

        public bool LastWeekIsGoldStatus { get; set; }
        public bool ThisWeekIsGoldStatus { get; set; }
        public bool AtlantisIsGoldStatus { get; set; }

        /// <summary>
        /// XPBarWidth places CurrentXP between MinXP and MaxXP, so these three are read together.
        /// </summary>
        public int CurrentXP { get; set; }
        public int MinXP { get; set; }
        public int MaxXP { get; set; }
    }
}
