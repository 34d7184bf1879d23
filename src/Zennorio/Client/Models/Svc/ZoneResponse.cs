/*
 * Holds one zone's data as plain settable properties for location, control, leadership, three
 * per-group counts and tunnel timing, and adds no logic of its own beyond ResponseBase while
 * serving as an IZone.
 */
namespace Zennorio.Client.Models.Svc
{
    using Zennorio.Client.Models.Interfaces;
    using System;

    public class ZoneResponse : ResponseBase, IZone
    {
        public int ZoneId {
            get; set;
        }

        public string ZoneName {
            get; set;
        }

        public int RegionId {
            get; set;
        }

        public string RegionName {
            get; set;
        }

        public int CountryId {
            get; set;
        }

        public string CountryName {
            get; set;
        }

        public decimal Latitude {
            get; set;
        }

        public decimal Longitude {
            get; set;
        }

        public int DistanceOffsetMiles {
            get; set;
        }

        /// <summary>
        /// Timestamps here and below are stored as strings, so this class does no date parsing or
        /// checking.
        /// </summary>
        public string LastUpdateDateUtc {
            get; set;
        }
        public int ControlState {
            get; set;
        }

        /// <summary>
        /// Nullable, so it can hold null when no player is set, unlike the plain int fields, which
        /// default to 0.
        /// </summary>
        public System.Nullable<int> CapturedByPlayerId {
            get; set;
        }

        public string CapturedByCodename {
            get; set;
        }

        public string DateCapturedUTC {
            get; set;
        }

        public Nullable<int> LeaderPlayerId
        {
            get; set;
        }

        public string LeaderCodename
        {
            get; set;
        }
        public string LeaderSinceDateUTC
        {
            get; set;
        }


        public int LegionCount { get; set; }
        public int SwarmCount { get; set; }
        public int FacelessCount { get; set; }

        /// <summary>
        /// A plain int, so an unset tunnel reads as 0, not null.
        /// </summary>
        public int TunnelZoneId { get; set; }
        public string TunnelStartDateUtc {  get; set; }
        public string TunnelEndDateUtc {  get; set; }
    }
}
