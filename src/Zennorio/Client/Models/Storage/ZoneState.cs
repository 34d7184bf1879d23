/*
 * Stored snapshot of one zone, implementing IZone: ids and names for zone, region and country, a
 * position, control and capture details, leader details, per-faction counts and tunnel dates, with
 * every date kept as a string.
 */
using System;

using Newtonsoft.Json;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Enums;
using Zennorio.Client.Resources;
namespace Zennorio.Client.Models.Storage
{
    public class ZoneState : IZone
    {
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public int RegionId { get; set; }
        public string RegionName { get; set; }

        public int CountryId { get; set; }
        public string CountryName { get; set; }

        /// <summary>
        /// Coordinates are decimal here, so values from float fields such as those of
        /// BaseHeaderRequest need a conversion.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }

        public int DistanceOffsetMiles { get; set; }

        public string LastUpdateDateUtc { get; set; }

        public int ControlState { get; set; }

        /// <summary>
        /// CapturedByPlayerId and LeaderPlayerId are nullable, so a missing player stays
        /// distinguishable from id 0.
        /// </summary>
        public int? CapturedByPlayerId { get; set; }
        public string CapturedByCodename { get; set; }
        public string DateCapturedUTC { get; set; }

        public int? LeaderPlayerId { get; set; }
        public string LeaderCodename { get; set; }
        public string LeaderSinceDateUTC { get; set; }

        public int LegionCount { get; set; }
        public int SwarmCount { get; set; }
        public int FacelessCount { get; set; }

        public Int32 TunnelZoneId { get; set; }
        public string TunnelStartDateUtc { get; set; }
        public string TunnelEndDateUtc { get; set; }
    }
}
