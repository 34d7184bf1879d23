/*
 * Models a leaderboard: LeaderboardResponse holds the ranked Leaderboard entries plus the zone,
 * region and country they belong to. Each Leaderboard entry extends the plain
 * LeaderboardItemResponse data with display helpers. These format LeaderValue, test FactionId
 * against the faction codes and look up a faction label.
 */
using App;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Resources;
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class Leaderboard : LeaderboardItemResponse, IProfilePicture
    {
        public string PlayerBotCountFormatted => NumberFormatter.FormatOrDefault(LeaderValue, 1);

        /// <summary>
        /// Faction codes are 1 for Legion, 2 for Swarm and 3 for Faceless; any other value, such as
        /// 0, counts as no faction.
        /// </summary>
        public bool IsFaceless => FactionId == 3;
        public bool IsLegion => FactionId == 1;
        public bool IsSwarm => FactionId == 2;
        public bool IsNoFaction => !(IsFaceless || IsLegion || IsSwarm);
        public bool HasPlayerImage => !string.IsNullOrEmpty(ImageUrl);

        public string FactionName => ResourceLabels.GetLabel(FactionId);
    }

    public class LeaderboardResponse : ResponseBase
    {
        public List<Leaderboard> LeaderboardItems { get; set; }
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public int RegionId { get; set; }
        public string RegionName { get; set; }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        /// <summary>
        /// Leaderboard will update a maximum of once every 60 minutes.
        /// </summary>
        public int MinutesSinceLastUpdate { get; set; }
    }

    public class LeaderboardItemResponse
    {
        public int PlayerId { get; set; }
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// The value the board is ranked on, shown through PlayerBotCountFormatted.
        /// </summary>
        public int LeaderValue { get; set; }
        public int FactionId { get; set; }
        public int RankNumber { get; set; }
        public bool LastWeekIsGoldStatus { get; set; }
        public bool ThisWeekIsGoldStatus { get; set; }
        public bool AtlantisIsGoldStatus { get; set; }
        public bool IsNew { get; set; }
    }
}
