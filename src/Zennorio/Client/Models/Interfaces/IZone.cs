/*
 * Read-write zone record holding ids and names for the zone, region and country, plus coordinates,
 * capture and leader details, three faction counts and a tunnel link.
 */
namespace Zennorio.Client.Models.Interfaces
{
    public interface IZone
    {
        int ZoneId { get; set; }
        string ZoneName { get; set; }
        int RegionId { get; set; }
        string RegionName { get; set; }
        int CountryId { get; set; }
        string CountryName { get; set; }
        decimal Latitude { get; set; }
        decimal Longitude { get; set; }
        string LastUpdateDateUtc { get; set; }
        int DistanceOffsetMiles { get; set; }
        int ControlState { get; set; }
        /// <summary>
        /// CapturedByPlayerId and LeaderPlayerId may hold null, unlike TunnelZoneId, which is a
        /// plain int; the dates are all kept as strings.
        /// </summary>
        int? CapturedByPlayerId { get; set; }
        string CapturedByCodename { get; set; }
        string DateCapturedUTC { get; set; }
        int? LeaderPlayerId { get; set; }
        string LeaderCodename { get; set; }
        string LeaderSinceDateUTC { get; set; }
        int LegionCount { get; set; }
        int SwarmCount { get; set; }
        int FacelessCount { get; set; }
        int TunnelZoneId { get; set; }
        string TunnelStartDateUtc { get; set; }
        string TunnelEndDateUtc { get; set; }
    }
}
