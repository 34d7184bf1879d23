/*
 * Models a zone for the client UI. It copies its data in from an IZone seed and back out to a
 * ZoneState for storage, and adds computed values on top. Tunnel state, the last-update time and
 * the faction bar ratios are re-derived from the base string and count fields on every read. The
 * distance to the device is computed on demand and cached in two private fields that SortDistance
 * and ZoneListDisplayName share; once set, that cache is never cleared. Pinned changes are
 * reported through NotifyPropertyChanged, which absorbs handler exceptions.
 */
using App;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Models.Storage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using AppContext = App.AppContext;

namespace Zennorio.Client.Models.Svc
{
    public class Zone : ZoneResponse, INotifyPropertyChanged
    {
        #region Constructors

        public Zone() : base() { }
        /// <summary>
        /// Copies the 23 zone fields one by one, and a null seed throws on the first read. A field
        /// added to the model must be added here and in GetState to survive a round trip.
        /// </summary>
        public Zone(IZone seed) : base()
        {
            ZoneId = seed.ZoneId;

            CountryId = seed.CountryId;
            CountryName = seed.CountryName;

            RegionId = seed.RegionId;
            RegionName = seed.RegionName;

            ZoneName = seed.ZoneName;
            Latitude = seed.Latitude;
            Longitude = seed.Longitude;
            LeaderSinceDateUTC = seed.LeaderSinceDateUTC;
            ControlState = seed.ControlState;

            CapturedByPlayerId = seed.CapturedByPlayerId;
            CapturedByCodename = seed.CapturedByCodename;
            DateCapturedUTC = seed.DateCapturedUTC;

            DistanceOffsetMiles = seed.DistanceOffsetMiles;

            LegionCount = seed.LegionCount;
            SwarmCount = seed.SwarmCount;
            FacelessCount = seed.FacelessCount;

            LeaderPlayerId = seed.LeaderPlayerId;
            LeaderCodename = seed.LeaderCodename;

            LastUpdateDateUtc = seed.LastUpdateDateUtc;

            TunnelZoneId = seed.TunnelZoneId;
            TunnelStartDateUtc = seed.TunnelStartDateUtc;
            TunnelEndDateUtc = seed.TunnelEndDateUtc;
        }

        #endregion  //  Constructors
        #region To / From Storage Zone Model

        /// <summary>
        /// Builds a storage snapshot from the same fields the seed constructor reads. IsCurrent,
        /// the sort flag, Pinned and the cached distance are not stored.
        /// </summary>
        public ZoneState GetState()
        {
            return new ZoneState
            {
                ZoneId = this.ZoneId,

                CountryId = this.CountryId,
                CountryName = this.CountryName,

                RegionId = this.RegionId,
                RegionName = this.RegionName,

                ZoneName = this.ZoneName,

                Latitude = this.Latitude,
                Longitude = this.Longitude,

                LastUpdateDateUtc = this.LastUpdateDateUtc,

                LeaderSinceDateUTC = this.LeaderSinceDateUTC,
                ControlState = this.ControlState,

                CapturedByPlayerId = this.CapturedByPlayerId,
                CapturedByCodename = this.CapturedByCodename,
                DateCapturedUTC = this.DateCapturedUTC,

                DistanceOffsetMiles = this.DistanceOffsetMiles,

                LegionCount = this.LegionCount,
                SwarmCount = this.SwarmCount,
                FacelessCount = this.FacelessCount,

                LeaderPlayerId = this.LeaderPlayerId,
                LeaderCodename = this.LeaderCodename,

                TunnelZoneId = this.TunnelZoneId,
                TunnelStartDateUtc = this.TunnelStartDateUtc,
                TunnelEndDateUtc = this.TunnelEndDateUtc
            };
        }

        #endregion  //  To / From Storage Zone Model
        public bool IsCurrent { get; set; }
        public bool ZoneListSortIsDistance { get; set; }
        public string ZoneListDisplayName
        {
            get
            {
                // Reads the cached distance field directly rather than SortDistance, so it shows 0
                // until a distance has been computed and cached.
                if (this.ZoneListSortIsDistance)
                {
                    return $"{DistanceDisplay.FormatDistance(this._sortDistanceMi, 0)} {Localize.GetString(AppResources.From)} {this.ZoneFullName}";
                }
                return this.ZoneFullName;
            }
        }
        public string ZoneFullName => $"{this.ZoneName} {Localize.GetString(AppResources.In)} {this.RegionName}";
        public string ZoneIdText => $"{SettingsStore.Instance.CacheEntry70Text}{Localize.GetString(AppResources.Colon)} {this.ZoneId.ToString()}";
        public DateTime LastUpdatedUtcDate
        {
            get
            {
                // Empty or unparsable text leaves MinValue, because TryParse writes MinValue on
                // failure. A parsed value is converted to UTC.
                var result = DateTime.MinValue;
                if (!string.IsNullOrEmpty(LastUpdateDateUtc))
                {
                    DateTime.TryParse(LastUpdateDateUtc,
                                       System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
                                       DateTimeStyles.AdjustToUniversal,
                                       out result);
                }

                return result;
            }
        }
        private bool _distanceSet;
        public int SortDistance
        {
            get
            {
                // Once a distance is cached, every later read returns it even if the device moves.
                // The 999999 results are not cached, so they are computed again on the next read.
                if (_distanceSet)
                {
                    return _sortDistanceMi;
                }
                else
                {
                    return GetDistance();
                }
            }
        }

        private int _sortDistanceMi;
        private string _sortDistanceText;
        /// <summary>
        /// ControlState values 1, 2 and 3 each map to one faction; any other value makes all three
        /// false.
        /// </summary>
        public bool IsSwarm => ControlState == 2;
        public bool IsLegion => ControlState == 1;
        public bool IsFaceless => ControlState == 3;
        public bool IsTunnelActive
        {
            get
            {
                // Active needs a tunnel id, a start already past and an end still ahead. A missing
                // start becomes MaxValue and a missing end becomes MinValue, so either one makes
                // the tunnel inactive. For example, a start an hour ago and an end in an hour
                // gives true, while an end an hour ago gives false.
                if (this.TunnelZoneId > 0)
                {
                    if ((this.TunnelStartUtc ?? DateTime.MaxValue) < DateTime.UtcNow)
                    {
                        return (this.TunnelEndUtc ?? DateTime.MinValue) > DateTime.UtcNow;
                    }
                }
                return false;
            }
        }
        public bool IsTunnelPending
        {
            get
            {
                if (this.TunnelZoneId > 0)
                {
                    // Only the start is checked, so a future start is pending whatever the end
                    // says. A missing start becomes MinValue, which is never in the future.
                    return (this.TunnelStartUtc ?? DateTime.MinValue) > DateTime.UtcNow;
                }
                return false;
            }
        }
        public DateTime? TunnelStartUtc
        {
            get
            {
                return GetTunnelDateFromString(this.TunnelStartDateUtc);
            }
        }
        /// <summary>
        /// Returns null for null, empty or unparsable text, and adjusts a parsed value to UTC. Both
        /// tunnel properties call this on every read.
        /// </summary>
        internal static DateTime? GetTunnelDateFromString(string dateUtc)
        {
            if (!string.IsNullOrEmpty(dateUtc))
            {
                if (DateTime.TryParse(dateUtc,
                                        CultureInfo.InvariantCulture.DateTimeFormat,
                                        DateTimeStyles.AdjustToUniversal,
                                        out DateTime result))
                {
                    return result;
                }
                return null;
            }
            return null;
        }
        public DateTime? TunnelEndUtc
        {
            get
            {
                return GetTunnelDateFromString(this.TunnelEndDateUtc);
            }
        }
        public string LegionCountString => NumberFormatter.FormatOrDefault(this.LegionCount, 0, Localize.GetString(AppResources.AndLegion));
        public string SwarmCountString => NumberFormatter.FormatOrDefault(this.SwarmCount, 0, Localize.GetString(AppResources.AndSwarm));
        public string FacelessCountString => NumberFormatter.FormatOrDefault(this.FacelessCount, 0, Localize.GetString(AppResources.AndFaceless));
        /// <summary>
        /// The list always includes 1, so the maximum is at least 1 and the bar ratios below never
        /// divide by zero. For example, Legion 40, Swarm 10 and Faceless 0 give a maximum of 40 and
        /// bars of 1.0, 0.25 and 0. When all counts are 0, every bar is 0.
        /// </summary>
        public int MaxFactionCount => (new List<int>() {
            1,
            LegionCount,
            SwarmCount,
            FacelessCount
        }).Max();
        public double LegionBarPercent => MaxFactionCount > 0 ? LegionCount / Convert.ToDouble(MaxFactionCount) : 0;
        public double SwarmBarPercent => MaxFactionCount > 0 ? SwarmCount / Convert.ToDouble(MaxFactionCount) : 0;
        public double FacelessBarPercent => MaxFactionCount > 0 ? FacelessCount / Convert.ToDouble(MaxFactionCount) : 0;
        /// <summary>
        /// Returns 999999 when the device position is 0,0 or there is no recent location fix, so
        /// those zones sort last. Both of these exits leave the cache unset.
        /// </summary>
        private int GetDistance()
        {
            var deviceLatitude = AppContext.Services.Location.Latitude;
            var deviceLongitude = AppContext.Services.Location.Longitude;
            if (deviceLatitude == 0 && deviceLongitude == 0)
            {
                return 999999;
            }
            if (!AppContext.Services.Location.HasFreshFix)
            {
                return 999999;
            }
            // The zone coordinates form the from point and the device position forms the to point,
            // with latitude as X and longitude as Y.
            var from = new Vector2D
            {
                X = (double)this.Latitude,
                Y = (double)this.Longitude
            };
            var to = new Vector2D
            {
                X = deviceLatitude,
                Y = deviceLongitude
            };
            // Convert.ToInt32 rounds to the nearest whole mile and sends halves to the even
            // number, so 12.5 becomes 12.
            var miles = Convert.ToInt32(GeoDistance.GetDistance(from, to, DistanceUnit.Miles));
            // A negative result is clamped to 0 before it is cached.
            if (miles < 0)
            {
                miles = 0;
            }
            // Only this path fills the cache that SortDistance and ZoneListDisplayName read.
            this._sortDistanceMi = miles;
            this._distanceSet = true;
            return miles;
        }
        public bool Pinned
        {
            get { return _pinned; }
            // Raises a change on every assignment, even when the value is the same.
            set
            {
                _pinned = value;
                NotifyPropertyChanged($"{nameof(Pinned)}");
            }
        }

        private bool _pinned;
        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            if (this.PropertyChanged == null)
                return;
            // A throwing handler is traced instead of propagating, and the handlers after it in
            // the invocation list miss this change.
            try
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, $"{nameof(Zone)}::{nameof(NotifyPropertyChanged)} error [{ex.Message}]");
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        #endregion  //  INotifyPropertyChanged Implementation
    }
}
