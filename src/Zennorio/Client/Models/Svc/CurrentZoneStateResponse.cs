/*
 * Zone snapshot giving a near-zone count, in total and split across three factions, plus a
 * recommended faction id and a suggested codename.
 */
namespace Zennorio.Client.Models.Svc
{
    public class CurrentZoneStateResponse : ResponseBase
    {
        public int NearZoneCount { get; set; }
        public int NearZoneFacelessCount { get; set; }
        public int NearZoneSwarmCount { get; set; }
        public int NearZoneLegionCount { get; set; }
        public int RecommendedFactionId { get; set; }
        public string SuggestedCodename { get; set; }
    }
}
