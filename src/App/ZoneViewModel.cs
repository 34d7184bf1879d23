/*
 * Holds one zone's display state for data binding: ApplyZone copies a zone record into properties
 * whose setters raise change notifications for the text and flags derived from them. Distance,
 * tunnel state, faction bars and capture text are recomputed on every read from these fields plus
 * shared app services such as the location fix, the player profile and server time. The zone,
 * region and country leaderboards load lazily: reading ZoneLeaders, RegionLeaders or
 * CountryLeaders checks whether the cached list is stale, clears it and starts an asynchronous
 * request. That request's callback stores the result only if its id still matches the current one.
 * LoadZone fetches the zone by ZoneId and passes a matching successful reply back through
 * ApplyZone.
 */
namespace App
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel;
	using global::System.Globalization;
	using global::System.Linq;
	using global::System.Linq.Expressions;
	using global::Zennorio.Client.Models;
	using global::Zennorio.Client.Models.Interfaces;
	using global::Zennorio.Client.Models.Svc;
	using global::Zennorio.Client.Enums;

	/// <summary>
	/// A zone.
	/// </summary>
	public partial class ZoneViewModel : DateParser, IComparable<ZoneViewModel>
	{
		private int _zoneId;
		private int _regionId;
		private int _countryId;
		private string _regionCode;
		private string _countryCode;
		private string _zoneName;
		private string _regionName;
		private string _countryName;
		private int _controlState;
		private int _legionBotCount;
		private int _swarmBotCount;
		private int _facelessBotCount;
		private int _tunnelZoneId;
		private DateTime? _tunnelStartUtc;
		private DateTime? _tunnelEndUtc;
		private string _capturedBy;
		private string _leaderCodename;
		private int _capturedByPlayerId;
		private int _leaderPlayerId;
		private DateTime _captureDateUtc;
		private DateTime _leaderSinceDateUtc;
		private bool _isActive;
		private double _latitude;
		private double _longitude;
		/// <summary>
		/// Extra miles added to the geographic distance; GetDistance converts it to kilometres when
		/// metric output is requested.
		/// </summary>
		private int _distanceOffsetMiles;
		private int _zoneMinutesSinceLastUpdate;
		private List<Leaderboard> _zoneLeaders = new List<Leaderboard>();
		private System.DateTime _lastZoneLeaderboardRefreshUtc;
		/// <summary>
		/// Id the last zone leaderboard request was sent for; when it differs from ZoneId, the
		/// cached list belongs to another zone and ZoneLeadersNeedRefresh reports true.
		/// </summary>
		private int _zoneLeaderIdLastLoad;
		private bool _loadingZoneLeaders;

		private int _regionMinutesSinceLastUpdate;
		private List<Leaderboard> _regionLeaders = new List<Leaderboard>();
		private bool _loadingRegionLeaders;
		private System.DateTime _lastRegionLeaderboardRefreshUtc;
		private int _regionLeaderIdLastLoad;

		private int _countryMinutesSinceLastUpdate;
		private List<Leaderboard> _countryLeaders = new List<Leaderboard>();
		private bool _loadingCountryLeaders;
		private System.DateTime _lastCountryLeaderboardRefreshUtc;
		private int _countryLeaderIdLastLoad;
		/// <summary>
		/// The record last passed to ApplyZone, kept as given; the scalar properties are copies
		/// taken at that moment.
		/// </summary>
		private IZone _zone;
		private bool _suppressCaptureLeaderText;
		private bool _isLoading;
		
		/// <summary>
		/// Runs when the garbage collector finalizes the instance, so the logger call happens on
		/// the finalizer thread at an unpredictable time, not when the view stops using the object.
		/// </summary>
		~ZoneViewModel()
		{
			AppContext.Services.Logger.Release(this);
		}
		
		/// <summary>
		/// IsCurrentZone reads the shared profile and has no backing field, so callers must invoke
		/// this when the profile's current zone changes for bindings to update.
		/// </summary>
		public void RaiseIsCurrentZoneChanged()
		{
			this.RaisePropertyChanged(() => this.IsCurrentZone);
		}

		/// <summary>
		/// Distance depends on the device location and the metric setting, neither of which is
		/// stored here, so callers raise this when either changes.
		/// </summary>
		public void RaiseDistanceChanged()
		{
			this.RaisePropertyChanged(() => this.Distance);
			this.RaisePropertyChanged(() => this.DistanceUOM);
			this.RaisePropertyChanged(() => this.DistanceAndUom);
		}
		
		/// <summary>
		/// The unit of measure - miles or kilometers.
		/// </summary>
		public string DistanceUOM => DistanceDisplay.DistanceUnit;
		
		/// <summary>
		/// Always in miles, whatever the metric display setting says.
		/// </summary>
		public int DistanceMi => this.GetDistance(false);

		public int Distance => this.GetDistance(DistanceDisplay.UseMetric);
		
		/// <summary>
		/// Joins the display distance, a string-table separator and the unit label from
		/// DistanceDisplay; all three parts follow the same metric setting.
		/// </summary>
		public string DistanceAndUom 
		{ 
			get 
			{ 
				return Distance.ToString() + StringTable.GetString(1067) + DistanceUOM;
			}
		}
		
		/// <summary>
		/// Returns whole miles or kilometres between the device fix and this zone plus the offset,
		/// 0 for negative zone ids, and 999999 when no usable fix exists; that large value puts
		/// such zones last when sorted by distance.
		/// </summary>
		public int GetDistance(bool useMetric)
		{
			DistanceUnit unit = DistanceUnit.Miles;
			if (useMetric)
			{
				unit = DistanceUnit.Kilometers;
			}
			double latitude = AppContext.Services.Location.Latitude;
			double longitude = AppContext.Services.Location.Longitude;
			// Negative ids return 0 before any location check, so they never get the 999999 value.
			if (ZoneId < 0)
				return 0;
			// A fix at exactly latitude 0 and longitude 0 is treated as no location at all.
			if (latitude == 0.0)
			{
				if (longitude == 0.0)
				{
					return 999999;
				}
			}
			// A stale fix is treated the same as no fix.
			if (!AppContext.Services.Location.HasFreshFix)
			{
				return 999999;
			}
			int offset = this.DistanceOffsetMiles;
			if (useMetric)
			{
				// Converts the mile offset to kilometres and rounds up, for example 3 miles times
				// 1.609344 is 4.828, which becomes 5 km.
				offset = global::System.Convert.ToInt32(global::System.Math.Ceiling(1.609344 * this.DistanceOffsetMiles));
			}
			var zoneLocation = new Vector2D();
			{
				zoneLocation.X = this.Latitude;
				zoneLocation.Y = this.Longitude;
			}
			var playerLocation = new Vector2D();
			{
				playerLocation.X = latitude;
				playerLocation.Y = longitude;
			}
			// Convert.ToInt32 rounds the double to the nearest integer, with ties going to the
			// even value, so 12.5 becomes 12 and 13.5 becomes 14, before the offset is added.
			int distance = offset + global::System.Convert.ToInt32(GeoDistance.GetDistance(zoneLocation, playerLocation, unit));
			// A negative offset can push the sum below zero, for example -10 plus 4 gives -6; such
			// results are clamped to 0.
			if (distance < 0)
				distance = 0;
			return distance;
		}

		public int ZoneId
		{
			get
			{
				return _zoneId;
			}
			set
			{
				// Only a real change raises the dependent notifications, because ZoneIdText,
				// IsCurrentZone, IsUnknown and IsUnknownAndCanRefresh are all computed from
				// ZoneId.
				if (this.SetProperty(ref _zoneId, value))
				{
					this.RaisePropertyChanged(() => this.ZoneIdText);
					this.RaisePropertyChanged(() => this.IsCurrentZone);
					this.RaisePropertyChanged(() => this.IsUnknown);
					this.RaisePropertyChanged(() => this.IsUnknownAndCanRefresh);
				}
			}
		}

		public int RegionId
		{
			get
			{
				return _regionId;
			}
			set
			{
				this.SetProperty(ref _regionId, value);
			}
		}

		/// <summary>
		/// Gets or sets the country identifier.
		/// </summary>
		/// <value>The country identifier.</value>
		public int CountryId
		{
			get
			{
				return _countryId;
			}
			set
			{
				this.SetProperty(ref _countryId, value);
			}
		}

		public string RegionCode
		{
			get
			{
				return _regionCode;
			}
			set
			{
				this.SetProperty(ref _regionCode, value);
			}
		}

		public string CountryCode
		{
			get
			{
				return _countryCode;
			}
			set
			{
				this.SetProperty(ref _countryCode, value);
			}
		}

		/// <summary>
		/// Prefixes the numeric id with a text read from SettingsStore each time.
		/// </summary>
		public string ZoneIdText => string.Concat(SettingsStore.Instance.CacheEntry73Text, this.ZoneId.ToString());
		
		public string ZoneName
		{
			get
			{
				return _zoneName;
			}
			set
			{
				if (this.SetProperty(ref _zoneName, value))
				{
					// ZoneRegionName has no setter of its own, so both name setters raise it.
					this.RaisePropertyChanged(() => this.ZoneRegionName);
				}
			}
		}

		public string RegionName
		{
			get
			{
				return _regionName;
			}
			set
			{
				if (this.SetProperty(ref _regionName, value))
				{
					this.RaisePropertyChanged(() => this.ZoneRegionName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the country.
		/// </summary>
		/// <value>
		/// The name of the country.
		/// </value>
		public string CountryName
		{
			get
			{
				return _countryName;
			}
			set
			{
				this.SetProperty(ref _countryName, value);
			}
		}

		/// <summary>
		/// Joined with a string-table separator; FactionLeaderZoneCaptureMemo and AllowsRefreshes
		/// both build on this value.
		/// </summary>
		public string ZoneRegionName
		{
			get
			{
				return this.ZoneName + StringTable.GetString(1148) + this.RegionName;
			}
		}

		public string ZoneRegionCountryName
		{
			get
			{
				return this.ZoneName + StringTable.GetString(1139) + this.RegionName + StringTable.GetString(1139) + this.CountryName;
			}
		}

		public string RegionFullName
		{
			get
			{
				return RegionName + StringTable.GetString(1142) + CountryName;
			}
		}
		
		public bool IsCurrentZone
		{
			get
			{
				// False when the profile has no current zone, so a view model is never current in
				// that state.
				return AppContext.Services.Profile.CurrentZone != null && this.ZoneId == AppContext.Services.Profile.CurrentZone.ZoneId;
			}
		}

		public int ControlState
		{
			get
			{
				return _controlState;
			}
			set
			{
				// FactionId, the faction flags, the faction name and the memo are all derived from
				// ControlState, so a change must refresh all of them.
				if (this.SetProperty(ref _controlState, value))
				{
					this.RaisePropertyChanged(() => this.FactionId);
					this.RaisePropertyChanged(() => this.FactionName);
					this.RaisePropertyChanged(() => this.FactionLeaderZoneCaptureMemo);
					this.RaisePropertyChanged(() => this.IsFaceless);
					this.RaisePropertyChanged(() => this.IsSwarm);
					this.RaisePropertyChanged(() => this.IsLegion);
					this.RaisePropertyChanged(() => this.IsUncontested);
				}
			}
		}
		
		public int LegionBotCount
		{
			get
			{
				return _legionBotCount;
			}
			set
			{
				if (this.SetProperty(ref _legionBotCount, value))
				{
					this.RaisePropertyChanged(() => this.LegionBotCountText);
				}
			}
		}
		
		public int SwarmBotCount
		{
			get
			{
				return _swarmBotCount;
			}
			set
			{
				if (this.SetProperty(ref _swarmBotCount, value))
				{
					this.RaisePropertyChanged(() => this.SwarmBotCountText);
				}
			}
		}
		
		public int FacelessBotCount
		{
			get
			{
				return _facelessBotCount;
			}
			set
			{
				if (this.SetProperty(ref _facelessBotCount, value))
				{
					this.RaisePropertyChanged(() => this.FacelessBotCountText);
				}
			}
		}

		public string LegionBotCountText => NumberFormatter.FormatOrDefault(this.LegionBotCount, 0, StringTable.GetString(1206));
		
		public string SwarmBotCountText => NumberFormatter.FormatOrDefault(this.SwarmBotCount, 0, StringTable.GetString(1224));
		
		public string FacelessBotCountText => NumberFormatter.FormatOrDefault(this.FacelessBotCount, 0, StringTable.GetString(1226));
		
		/// <summary>
		/// The literal 1 keeps the maximum at least 1, so the bar percentages below never divide by
		/// zero.
		/// </summary>
		public int MaxFactionCount => global::System.Linq.Enumerable.Max(new int[]{1, this.LegionBotCount, this.SwarmBotCount, this.FacelessBotCount});
		
		public string MaxFactionCountText => string.Format(StringTable.GetString(1228), this.MaxFactionCount);
		
		/// <summary>
		/// Each bar is its count relative to the largest count, for example counts 5, 10 and 0 give
		/// a maximum of 10 and bars of 0.5, 1.0 and 0.0; when all counts are 0 the maximum is 1 and
		/// every bar is 0.0.
		/// </summary>
		public double LegionBarPercent
		{
			get
			{
				if (this.MaxFactionCount > 0)
				{
					return this.LegionBotCount / global::System.Convert.ToDouble(this.MaxFactionCount);
				}
				return 0.0;
			}
		}

		public double SwarmBarPercent
		{
			get
			{
				if (this.MaxFactionCount > 0)
				{
					return this.SwarmBotCount / global::System.Convert.ToDouble(this.MaxFactionCount);
				}

				return 0.0;
			}
		}

		public double FacelessBarPercent
		{
			get
			{
				if (this.MaxFactionCount > 0)
				{
					return this.FacelessBotCount / global::System.Convert.ToDouble(this.MaxFactionCount);
				}

				return 0.0;
			}
		}

		public int TunnelZoneId
		{
			get
			{
				return _tunnelZoneId;
			}
			set
			{
				if (this.SetProperty(ref _tunnelZoneId, value))
				{
					this.RaisePropertyChanged(() => this.IsTunnelActive);
					this.RaisePropertyChanged(() => this.IsTunnelPending);
				}
			}
		}

		public DateTime? TunnelStartUtc
		{
			get
			{
				return _tunnelStartUtc;
			}
			set
			{
				if (this.SetProperty(ref _tunnelStartUtc, value))
				{
					this.RaisePropertyChanged(() => this.IsTunnelActive);
					this.RaisePropertyChanged(() => this.IsTunnelPending);
				}
			}
		}
		
		/// <summary>
		/// Formats with the invariant culture so the text does not vary by device locale, removes
		/// one string-table fragment, and appends a suffix; returns empty when no start time is
		/// set.
		/// </summary>
		public string TunnelStartUtcText
		{
			get
			{
				DateTime? tunnelStart = TunnelStartUtc;
				if (tunnelStart.HasValue)
				{
					return tunnelStart.GetValueOrDefault().ToString(StringTable.GetString(1249), CultureInfo.InvariantCulture).Replace(StringTable.GetString(1251), string.Empty) + StringTable.GetString(1253);
				}
				return string.Empty;
			}
		}

		public string CountDownToTunnelStart
		{
			get
			{
				DateTime? tunnelStart = TunnelStartUtc;
				if (tunnelStart.HasValue)
				{
					// Measures from the HUD's server time, not the device clock, so the countdown
					// follows the server.
					return DateDisplay.FormatInterval(new DateTime?(AppContext.GameState.Hud.CurrentServerTimeUtc), new DateTime?(tunnelStart.GetValueOrDefault()));
				}

				return string.Empty;
			}
		}
		
		public DateTime? TunnelEndUtc
		{
			get
			{
				return _tunnelEndUtc;
			}
			set
			{
				if (this.SetProperty(ref _tunnelEndUtc, value))
				{
					this.RaisePropertyChanged(() => this.IsTunnelActive);
					this.RaisePropertyChanged(() => this.IsTunnelPending);
				}
			}
		}
		
		public string TunnelEndUtcText
		{
			get
			{
				DateTime? tunnelEnd = this.TunnelEndUtc;
				if (tunnelEnd.HasValue)
				{
					return tunnelEnd.GetValueOrDefault().ToString(StringTable.GetString(1271), CultureInfo.InvariantCulture).Replace(StringTable.GetString(1289), string.Empty) + StringTable.GetString(1291);
				}
				return string.Empty;
			}
		}

		public string CountDownToTunnelEnd
		{
			get
			{
				DateTime? tunnelEnd = TunnelEndUtc;
				if (tunnelEnd.HasValue)
				{
					return DateDisplay.FormatInterval(new DateTime?(AppContext.GameState.Hud.CurrentServerTimeUtc), new DateTime?(tunnelEnd.GetValueOrDefault()));
				}
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Active means a tunnel target is set, the start is in the past and the end is in the
		/// future; a missing start counts as MaxValue and a missing end as MinValue, so either one
		/// missing makes this false.
		/// </summary>
		public bool IsTunnelActive
		{
			get
			{
				if (this.TunnelZoneId > 0)
				{
					DateTime? tunnelDate;
					tunnelDate = !this.TunnelStartUtc.HasValue ? DateTime.MaxValue : this.TunnelStartUtc.GetValueOrDefault();
					if (tunnelDate < DateTime.UtcNow)
					{
						tunnelDate = TunnelEndUtc;
						return (!tunnelDate.HasValue ? DateTime.MinValue : tunnelDate.GetValueOrDefault()) > DateTime.UtcNow;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Pending means a tunnel target is set and the start is still ahead of the device's UTC
		/// clock; a missing start counts as MinValue and gives false.
		/// </summary>
		public bool IsTunnelPending
		{
			get
			{
				if (this.TunnelZoneId > 0)
				{
					DateTime? tunnelStart = this.TunnelStartUtc;
					return (tunnelStart.HasValue ? tunnelStart.GetValueOrDefault() : DateTime.MinValue) > DateTime.UtcNow;
				}
				return false;
			}
		}

		public string CapturedBy
		{
			get
			{
				return _capturedBy;
			}
			set
			{
				if (this.SetProperty(ref _capturedBy, value))
				{
					this.RaisePropertyChanged(() => this.CapturedByCodenameText);
				}
			}
		}

		public string CapturedByCodenameText
		{
			get
			{
				// A null or empty codename falls back to a settings text so the binding never
				// shows a blank.
				return string.IsNullOrEmpty(CapturedBy) ? SettingsStore.Instance.SettingValue00 : CapturedBy;
			}
		}

		public string LeaderCodename
		{
			get
			{
				return _leaderCodename;
			}
			set
			{
				if (this.SetProperty(ref _leaderCodename, value))
				{
					this.RaisePropertyChanged(() => this.LeaderCodenameText);
				}
			}
		}

		public string LeaderCodenameText
		{
			get
			{
				return string.IsNullOrEmpty(LeaderCodename) ? SettingsStore.Instance.SettingValue00 : LeaderCodename;
			}
		}

		public int CapturedByPlayerId
		{
			get
			{
				return _capturedByPlayerId;
			}
			set
			{
				this.SetProperty(ref _capturedByPlayerId, value);
			}
		}

		public int LeaderPlayerId
		{
			get
			{
				return _leaderPlayerId;
			}
			set
			{
				this.SetProperty(ref _leaderPlayerId, value);
			}
		}

		public DateTime CaptureDateUTC
		{
			get
			{
				return _captureDateUtc;
			}
			set
			{
				if (this.SetProperty(ref _captureDateUtc, value))
				{
					this.RaisePropertyChanged(() => this.CaptureDateFullText);
					this.RaisePropertyChanged(() => this.CaptureDateFullText);
				}
			}
		}
		
		public DateTime LeaderSinceDateUTC
		{
			get
			{
				return _leaderSinceDateUtc;
			}
			set
			{
				if (this.SetProperty(ref _leaderSinceDateUtc, value))
				{
					this.RaisePropertyChanged(() => this.LeaderSinceFullText);
				}
			}
		}

		public bool IsActive
		{
			get
			{
				return _isActive;
			}

			set
			{
				if (this.SetProperty(ref _isActive, value))
				{
					this.RaisePropertyChanged(() => this.ZonePinBackgroundState);
				}
			}
		}

		/// <summary>
		/// -1 marks an active zone; otherwise the value is the faction id from 0 to 3, so an active
		/// zone's pin ignores its faction.
		/// </summary>
		public int ZonePinBackgroundState
		{
			get
			{
				return this.IsActive ? -1 : this.FactionId;
			}
		}
		
		public int FactionId
		{
			get
			{
				// Only control states 1, 2 and 3 map to a faction; any other value, for example 7
				// or -1, gives 0, which IsUncontested treats as no faction.
				switch (this.ControlState)
				{
					case 1:
						return 1;
					case 2:
						return 2;
					case 3:
						return 3;
					default:
						return 0;
				}
			}
		}

		public string FactionName
		{
			get
			{
				// Falls back to a settings text when the label lookup gives null, which includes
				// faction 0 if no label exists for it.
				return ResourceLabels.GetLabel(this.FactionId) ?? SettingsStore.Instance.CacheEntry57Text;
			}
		}

		public string CaptureDateFullText
		{
			get
			{
				// With no faction, the text is just the uppercased fallback name; otherwise it
				// joins the capture phrase, the uppercased faction name and the capture date
				// formatted with the invariant culture.
				if (this.FactionId > 0)
				{
					return SettingsStore.Instance.SettingValue39 + StringTable.GetString(1383) + this.FactionName.ToUpper() + StringTable.GetString(1383) + SettingsStore.Instance.CacheEntry40Text + StringTable.GetString(1383) + this.CaptureDateUTC.ToString(StringTable.GetString(1401), CultureInfo.InvariantCulture).Replace(StringTable.GetString(1403), string.Empty) + StringTable.GetString(1405);
				}
				return SettingsStore.Instance.CacheEntry57Text.ToUpper();
			}
		}
		
		/// <summary>
		/// Null for an uncontested zone, so a binding receives no leader text in that case.
		/// </summary>
		public string LeaderSinceFullText => (this.FactionId > 0) ? (this.LeaderSinceDateUTC.ToString(StringTable.GetString(1396), CultureInfo.InvariantCulture).Replace(StringTable.GetString(1398), string.Empty) + StringTable.GetString(1416) + SettingsStore.Instance.Value02) : null;
		
		public bool IsSwarm
		{
			get
			{
				return this.FactionId == 2;
			}
		}
		
		public bool IsLegion
		{
			get
			{
				return this.FactionId == 1;
			}
		}
		
		public bool IsFaceless
		{
			get
			{
				return this.FactionId == 3;
			}
		}
		
		public bool IsUncontested
		{
			get
			{
				// True for faction 0, which covers every control state other than 1, 2 or 3.
				return !this.IsFaceless && !this.IsSwarm && !this.IsLegion;
			}
		}
		
		public bool IsUnknownAndCanRefresh
		{
			get
			{
				// An unknown zone, with ZoneId 0, can only be refreshed when a fresh location fix
				// exists.
				return this.ZoneId == 0 && AppContext.Services.Location.HasFreshFix;
			}
		}
		
		public bool IsUnknown
		{
			get
			{
				return this.ZoneId == 0;
			}
		}

		public double Latitude
		{
			get
			{
				return _latitude;
			}
			set
			{
				this.SetProperty(ref _latitude, value);
			}
		}

		public double Longitude
		{
			get
			{
				return _longitude;
			}
			set
			{
				this.SetProperty(ref _longitude, value);
			}
		}

		public int DistanceOffsetMiles
		{
			get
			{
				return _distanceOffsetMiles;
			}
			set
			{
				this.SetProperty(ref _distanceOffsetMiles, value);
			}
		}

		public LatLong Location
		{
			get
			{
				// Builds a new LatLong on each read, so changes to the returned object do not
				// reach this view model.
				var location = new LatLong();
				{
					location.Latitude = this.Latitude;
					location.Longitude = this.Longitude;
				}
				return location;
			}
		}

		public void Reset()
		{

		}

		#region Zone Leaderboard

		/// <summary>
		/// These read the leader list getters, so evaluating them can start a leaderboard request
		/// as a side effect.
		/// </summary>
		public bool ShowZoneLeaderboard
		{
		    get { return !LoadingZoneLeaders && ZoneLeaders.Count > 0; }
		}

		public bool ShowRegionLeaderboard
		{
		    get { return !LoadingRegionLeaders && RegionLeaders.Count > 0; }
		}

		public bool ShowCountryLeaderboard
		{
		    get { return !LoadingCountryLeaders && CountryLeaders.Count > 0; }
		}

		public bool ShowLoading
		{
		    get { return LoadingZoneLeaders || LoadingRegionLeaders || LoadingCountryLeaders; }
		}
		
		public int ZoneMinutesSinceLastUpdate
		{
			get
			{
				return _zoneMinutesSinceLastUpdate;
			}
			set
			{
				this.SetProperty(ref _zoneMinutesSinceLastUpdate, value);
			}
		}

		/// <summary>
		/// Checked in this order: a changed id always refreshes; an empty list refreshes for a
		/// known, contested zone that is not loading; an in-flight load blocks a refresh; otherwise
		/// the list refreshes once it is over 10 minutes old.
		/// </summary>
		public bool ZoneLeadersNeedRefresh
		{
			get
			{
				if (ZoneId != _zoneLeaderIdLastLoad)
				{
					return true;
				}

				// An unknown or uncontested zone is expected to have no leaders, so an empty list
				// alone does not trigger a request for it.
				if (_zoneLeaders.Count == 0 && !LoadingZoneLeaders && !IsUnknown && !IsUncontested)
				{
					return true;
				}

				if (LoadingZoneLeaders)
				{
					return false;
				}

				// For a fresh instance the refresh time is MinValue, so this is true and the first
				// read still triggers a fetch.
				return LastZoneLeaderboardRefreshUtc.AddMinutes(10) < DateTime.UtcNow;
			}
		}

		public List<Leaderboard> ZoneLeaders
		{
			get
			{
				// Reading the list can clear it in place and send a request, so callers briefly
				// see an empty list until the callback assigns the new one.
				if (this.ZoneLeadersNeedRefresh)
				{
					_zoneLeaders.Clear();
					this.RequestZoneLeaders();
				}

				return _zoneLeaders;
			}

			set
			{
				this.SetProperty(ref _zoneLeaders, value);
			}
		}
		
		public DateTime LastZoneLeaderboardRefreshUtc
		{
			get
			{
				return _lastZoneLeaderboardRefreshUtc;
			}
			set
			{
				this.SetProperty(ref _lastZoneLeaderboardRefreshUtc, value);
			}
		}
		
		public bool LoadingZoneLeaders
		{
			get
			{
				return _loadingZoneLeaders;
			}
			set
			{
				if (this.SetProperty(ref _loadingZoneLeaders, value))
				{
					this.RaisePropertyChanged(() => this.ShowLoading);
				}
			}
		}

		/// <summary>
		/// Time of the last zone leaderboard request, used as a 30 second throttle; the response
		/// handler resets it to MinValue so the next request is not blocked.
		/// </summary>
		private DateTime _latestZLReq = DateTime.MinValue;
		public void RequestZoneLeaders()
		{
			// The throttle applies only when the id is unchanged; switching zones always sends a
			// request at once.
			if (ZoneId == _zoneLeaderIdLastLoad)
				if (_latestZLReq.AddSeconds(30) > DateTime.UtcNow)
					return;
			_latestZLReq = DateTime.UtcNow;
			// The id and loading flag are set before the call, so reads during the wait see a
			// matching id and an active load, and ZoneLeadersNeedRefresh returns false instead of
			// sending duplicate requests.
			_zoneLeaderIdLastLoad = ZoneId;
			LoadingZoneLeaders = true;
			AppContext.Api.SessionClient.FetchLeaderboard(ZoneId, new ResultCallback<LeaderboardResponse>(this.OnZoneLeadersResponse));
		}

		#endregion

		#region Region Leaderboard

		public int RegionMinutesSinceLastUpdate
		{
			get
			{
				return _regionMinutesSinceLastUpdate;
			}
			set
			{
				this.SetProperty(ref _regionMinutesSinceLastUpdate, value);
			}
		}

		public bool RegionLeadersNeedRefresh
		{
			get
			{
				// Same decision order as ZoneLeadersNeedRefresh, applied to the region id and
				// region list.
				if (RegionId != _regionLeaderIdLastLoad)
				{
					return true;
				}

				if (_regionLeaders.Count == 0 && !LoadingRegionLeaders && !IsUnknown && !IsUncontested)
				{
					return true;
				}

				if (LoadingRegionLeaders)
				{
					return false;
				}

				return LastRegionLeaderboardRefreshUtc.AddMinutes(10) < DateTime.UtcNow;
			}
		}

		public List<Leaderboard> RegionLeaders
		{
			get
			{
				// Clears the list in place and requests, so readers see an empty list until the
				// response arrives.
				if (this.RegionLeadersNeedRefresh)
				{
					_regionLeaders.Clear();
					this.RequestRegionLeaders();
				}

				return _regionLeaders;
			}

			set
			{
				this.SetProperty(ref _regionLeaders, value);
			}
		}

		/// <summary>
		/// Is the leaderboard loading?
		/// </summary>
		public bool LoadingRegionLeaders
		{
			get
			{
				return _loadingRegionLeaders;
			}
			set
			{
				if (this.SetProperty(ref _loadingRegionLeaders, value))
				{
					this.RaisePropertyChanged(() => this.ShowLoading);
				}
			}
		}

		/// <summary>
		/// When did we last refresh the region leaderboard from the server?
		/// </summary>
		public System.DateTime LastRegionLeaderboardRefreshUtc
		{
			get
			{
				return _lastRegionLeaderboardRefreshUtc;
			}
			set
			{
				this.SetProperty(ref _lastRegionLeaderboardRefreshUtc, value);
			}
		}

		private DateTime _latestRLReq = DateTime.MinValue;
		/// <summary>
		/// Time of the last failed or mismatched region response; it adds a 5 second backoff that
		/// the 30 second throttle does not cover, because that throttle is reset when any response
		/// arrives.
		/// </summary>
		private DateTime _latestALLReq = DateTime.MinValue;
		public void RequestRegionLeaders()
		{
			// For example, a request sent at t that fails at t+2 sets the backoff time to t+2, so
			// a read at t+4 sends nothing and a read at t+8 sends a new request.
			if (RegionId == _regionLeaderIdLastLoad)
			{
				if (_latestRLReq.AddSeconds(30) > DateTime.UtcNow)
				{
					return;
				}
				if (_latestALLReq.AddSeconds(5) > DateTime.UtcNow)
				{
					return;
				}
			}
			_latestRLReq = DateTime.UtcNow;
			// Recorded before the call for the same reason as in RequestZoneLeaders: waiting reads
			// then see a matching id and an active load.
			_regionLeaderIdLastLoad = RegionId;
			LoadingRegionLeaders = true;
			AppContext.Api.SessionClient.FetchLeaderboardRank(RegionId, new ResultCallback<LeaderboardResponse>(this.OnRegionLeadersResponse));
		}

		#endregion

		#region Country Leaderboard

		public int CountryMinutesSinceLastUpdate
		{
			get
			{
				return _countryMinutesSinceLastUpdate;
			}
			set
			{
				this.SetProperty(ref _countryMinutesSinceLastUpdate, value);
			}
		}

		public bool CountryLeadersNeedRefresh
		{
			get
			{
				// Same decision order as the zone and region checks, keyed on the country id.
				if (CountryId != _countryLeaderIdLastLoad)
				{
					return true;
				}

				if (_countryLeaders.Count == 0 && !LoadingCountryLeaders && !IsUnknown && !IsUncontested)
				{
					return true;
				}

				if (LoadingCountryLeaders)
				{
					return false;
				}

				return LastCountryLeaderboardRefreshUtc.AddMinutes(10) < DateTime.UtcNow;
			}
		}

		public List<Leaderboard> CountryLeaders
		{
			get
			{
				// Clears the list in place and requests; readers see it empty until the callback
				// assigns the reply.
				if (this.CountryLeadersNeedRefresh)
				{
					_countryLeaders.Clear();
					this.RequestCountryLeaders();
				}

				return _countryLeaders;
			}

			set
			{
				this.SetProperty(ref _countryLeaders, value);
			}
		}

		/// <summary>
		/// Is the leaderboard loading?
		/// </summary>
		public bool LoadingCountryLeaders
		{
			get
			{
				return _loadingCountryLeaders;
			}
			set
			{
				if (this.SetProperty(ref _loadingCountryLeaders, value))
				{
					this.RaisePropertyChanged(() => this.ShowLoading);
				}
			}
		}

		/// <summary>
		/// When did we last refresh the country leaderboard from the server?
		/// </summary>
		public System.DateTime LastCountryLeaderboardRefreshUtc
		{
			get
			{
				return _lastCountryLeaderboardRefreshUtc;
			}
			set
			{
				this.SetProperty(ref _lastCountryLeaderboardRefreshUtc, value);
			}
		}
		
		private DateTime _latestCLReq = DateTime.MinValue;
		/// <summary>
		/// Backoff time set by failed or mismatched country responses, giving the same 5 second
		/// pause as the region backoff.
		/// </summary>
		private DateTime _latestCountryALLReq = DateTime.MinValue;
		
		public void RequestCountryLeaders()
		{
			// Both throttles are skipped when the country id has changed, so switching countries
			// requests at once.
			if (CountryId == _countryLeaderIdLastLoad)
			{
				if (_latestCLReq.AddSeconds(30) > DateTime.UtcNow)
					return;
				if (_latestCountryALLReq.AddSeconds(5) > DateTime.UtcNow)
					return;
			}
			_latestCLReq = DateTime.UtcNow;
			_countryLeaderIdLastLoad = CountryId;
			LoadingCountryLeaders = true;
			// The reply arrives through OnCountryLeadersResponse, which clears the loading flag
			// and the 30 second throttle.
			AppContext.Api.SessionClient.InvokeCallback(CountryId, new ResultCallback<LeaderboardResponse>(this.OnCountryLeadersResponse));
		}

		#endregion
		
		public IZone Zone
		{
			get { return _zone; }
			private set { _zone = value; }
		}

		/// <summary>
		/// Copies a zone record into the bound properties, each setter raising its own
		/// notifications, then raises the distance properties whose inputs have no notifying path,
		/// and records how long the copy took.
		/// </summary>
		public void ApplyZone(IZone zone)
		{
			this.Zone = zone;
			var start = DateTime.UtcNow;
			this.Latitude = Convert.ToDouble(zone.Latitude);
			this.Longitude = Convert.ToDouble(zone.Longitude);
			this.DistanceOffsetMiles = zone.DistanceOffsetMiles;

			DateTime parsedDate;
			// Dates are parsed with the invariant culture and converted to UTC; a null or
			// unparsable string leaves the previous value in place.
			if (zone.DateCapturedUTC != null && DateTime.TryParse(zone.DateCapturedUTC, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out parsedDate))
			{
				this.CaptureDateUTC = parsedDate;
			}

			if (zone.LeaderSinceDateUTC != null && DateTime.TryParse(zone.LeaderSinceDateUTC, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out parsedDate))
			{
				this.LeaderSinceDateUTC = parsedDate;
			}

			this.CapturedBy = zone.CapturedByCodename;
			this.LeaderCodename = zone.LeaderCodename;
			// Faction data is applied before ZoneId, so notifications for the faction-based text
			// fire while the old id is still set.
			this.ApplyFactionCounts(zone.ControlState, zone.FacelessCount, zone.LegionCount, zone.SwarmCount);
			this.ZoneId = zone.ZoneId;
			this.ZoneName = zone.ZoneName;
			this.RegionName = zone.RegionName;
			this.CountryName = zone.CountryName;
			this.LeaderPlayerId = zone.LeaderPlayerId ?? 0;
			this.CapturedByPlayerId = zone.CapturedByPlayerId ?? 0;
			this.RegionId = zone.RegionId;
			this.CountryId = zone.CountryId;
			// The end is set before the start, and TunnelZoneId is set last; each setter raises
			// IsTunnelActive and IsTunnelPending, so bindings may see mixed old and new tunnel
			// values until the last one is set.
			this.TunnelEndUtc = global::Zennorio.Client.Models.Svc.Zone.GetTunnelDateFromString(zone.TunnelEndDateUtc);
			this.TunnelStartUtc = global::Zennorio.Client.Models.Svc.Zone.GetTunnelDateFromString(zone.TunnelStartDateUtc);
			this.TunnelZoneId = zone.TunnelZoneId;
			// Latitude, Longitude and DistanceOffsetMiles do not raise the distance properties, so
			// they are raised here once all inputs are set.
			this.RaisePropertyChanged(() => this.Distance);
			this.RaisePropertyChanged(() => this.DistanceMi);
			this.RaisePropertyChanged(() => this.DistanceAndUom);
			AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(6863));
		}
		
		/// <summary>
		/// The count setters raise only their own text, so MaxFactionCountText is raised here once
		/// all three counts are set.
		/// </summary>
		public void ApplyFactionCounts(int controlState, int facelessCount, int legionCount, int swarmCount)
		{
			this.ControlState = controlState;
			this.FacelessBotCount = facelessCount;
			this.LegionBotCount = legionCount;
			this.SwarmBotCount = swarmCount;
			this.RaisePropertyChanged(() => this.MaxFactionCountText);
		}

		public bool SuppressCaptureLeaderText
		{
			get
			{
				return _suppressCaptureLeaderText;
			}
			set
			{
				this.SetProperty(ref _suppressCaptureLeaderText, value);
			}
		}

		/// <summary>
		/// Gets the faction leader zone capture memo.
		/// </summary>
		public string FactionLeaderZoneCaptureMemo
		{
			get
			{
				// Seeds Random with the current millisecond, so reads within the same millisecond
				// pick the same variant and later reads may pick another one.
				Random random = default(Random);
				int messageIndex = default(int);
				DateTime now = DateTime.Now;
				random = new Random(now.Millisecond);
				// The index lies from 0 to 3; 0 selects the default variant in each switch below.
				messageIndex = random.Next(0, 4);

				// A capturer codename is needed for the named variants; with a null CapturedBy,
				// each faction falls through to a single generic sentence about the zone.
				if (this.FactionId == 3 && this.CapturedBy != null)
				{
					switch (messageIndex)
					{
						case 1:
							return StringTable.GetString(6909) + this.CapturedBy + StringTable.GetString(6926) + this.ZoneRegionName + StringTable.GetString(6943);

						case 2:
							return StringTable.GetString(7007) + this.CapturedBy + StringTable.GetString(7034) + this.ZoneRegionName + StringTable.GetString(7030);

						case 3:
							return this.ZoneRegionName + StringTable.GetString(7061) + this.CapturedBy + StringTable.GetString(7150);

						case 4:
							return StringTable.GetString(7166) + this.ZoneRegionName + StringTable.GetString(6144) + this.CapturedBy + StringTable.GetString(6192);

						default:
							return StringTable.GetString(6194) + this.CapturedBy + StringTable.GetString(6233) + this.ZoneRegionName + StringTable.GetString(6231);
					}
				}

				if (this.FactionId == 3)
				{
					return StringTable.GetString(6273) + this.ZoneRegionName;
				}

				if (this.FactionId == 1 && this.CapturedBy != null)
				{
					switch (messageIndex)
					{
					    case 1:
					        return StringTable.GetString(6326) + this.CapturedBy + StringTable.GetString(6342) + this.ZoneRegionName + StringTable.GetString(6192);

					    case 2:
					        return this.ZoneRegionName + StringTable.GetString(6406) + this.CapturedBy + StringTable.GetString(6507);

					    case 3:
					        return StringTable.GetString(6522) + this.CapturedBy + StringTable.GetString(6554) + this.ZoneRegionName + StringTable.GetString(6559);

					    case 4:
					        return StringTable.GetString(6580) + this.ZoneRegionName + StringTable.GetString(6636) + this.CapturedBy + StringTable.GetString(6192);

					    default:
					        return StringTable.GetString(7690) + this.CapturedBy + StringTable.GetString(7708) + this.ZoneRegionName + StringTable.GetString(7741);
					}
				}

				if (this.FactionId == 1)
				{
					return StringTable.GetString(7804) + this.ZoneRegionName + StringTable.GetString(7835);
				}

				if (this.FactionId == 2 && this.CapturedBy != null)
				{
					switch (messageIndex)
					{
					    case 1:
					        return StringTable.GetString(7846) + this.CapturedBy + StringTable.GetString(7879) + this.ZoneRegionName + StringTable.GetString(7929);

					    case 2:
					        return StringTable.GetString(7925) + this.ZoneRegionName + StringTable.GetString(7966) + this.CapturedBy + StringTable.GetString(6192);

					    case 3:
					        return StringTable.GetString(7978) + this.CapturedBy + StringTable.GetString(7997) + this.ZoneRegionName + StringTable.GetString(7990);

					    case 4:
					        return StringTable.GetString(8021) + this.CapturedBy + StringTable.GetString(8038) + this.ZoneRegionName + StringTable.GetString(8067);

					    default:
					        return StringTable.GetString(8126) + this.CapturedBy + StringTable.GetString(8133) + this.ZoneRegionName + StringTable.GetString(8159);
					}
				}

				if (this.FactionId == 2)
				{
					return this.ZoneRegionName + StringTable.GetString(7194);
				}

				// Uncontested zones, faction 0, get no memo at all.
				return null;
			}
		}

		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				this.SetProperty(ref _isLoading, value);
			}
		}

		/// <summary>
		/// True only while a load is running and no country id has been applied yet, which
		/// separates the first load from later reloads.
		/// </summary>
		public bool IsLoadingInitialLoad
		{
			get
			{
				return _isLoading && _countryId == 0;
			}
		}

		/// <summary>
		/// Sends the fetch for the current ZoneId; OnZoneLoaded clears IsLoading whatever the
		/// outcome.
		/// </summary>
		public void LoadZone()
		{
			IsLoading = true;
			AppContext.Api.SessionClient.FetchZone(this.ZoneId, new ResultCallback<global::Zennorio.Client.Models.Svc.Zone>(this.OnZoneLoaded));
		}

		/// <summary>
		/// Compares to.
		/// </summary>
		/// <param name="other">The other.</param>
		public int CompareTo(ZoneViewModel other)
		{
			// The sort mode is read from the shared zone list on each comparison, so changing it
			// changes the order of the next sort.
			switch (AppContext.GameState.ZoneList.ListSort)
			{
			    case ZoneListSort.Dist:
			        // Ascending by distance, so zones with the 999999 value sort after all located
			        // zones.
			        return Distance - other.Distance;

			    case ZoneListSort.Faction:
			        // Orders by raw ControlState, not by FactionId, so unmapped states sort by
			        // their own number.
			        return ControlState - other.ControlState;

			    default:
			        // Culture-sensitive comparison of names, with a null name sorting before any
			        // non-null one.
			        return string.Compare(this.ZoneName, other.ZoneName);
			}
		}

		public bool AllowsRefreshes
		{
			get
			{
				// Lowercases the combined zone and region name, then refuses refreshes if it
				// contains any of three string-table markers.
				var zoneRegionName = ZoneRegionName.ToLower();
				
				var hasFirstMarker = zoneRegionName.Contains(StringTable.GetString(7253));
				var hasSecondMarker = zoneRegionName.Contains(StringTable.GetString(7265));
				var hasThirdMarker = zoneRegionName.Contains(StringTable.GetString(7275));

				return !(hasFirstMarker || hasSecondMarker || hasThirdMarker);
			}
		}

		#region Loaders

		/// <summary>
		/// Stamps the refresh time even when the response fails, so a failure also starts the 10
		/// minute freshness window.
		/// </summary>
		private void OnZoneLeadersResponse(LeaderboardResponse response)
		{
			LastZoneLeaderboardRefreshUtc = DateTime.UtcNow;
			// Drops a reply that failed or that belongs to a zone this view model no longer shows.
			if (response.Success && response.ZoneId == ZoneId)
			{
				ZoneLeaders = response.LeaderboardItems;
				ZoneMinutesSinceLastUpdate = response.MinutesSinceLastUpdate;
			}

			// Clearing the loading flag and the throttle lets ZoneLeadersNeedRefresh and
			// RequestZoneLeaders send a new request at once when one is needed.
			LoadingZoneLeaders = false;
			_latestZLReq = DateTime.MinValue;
		}

		private void OnRegionLeadersResponse(LeaderboardResponse response)
		{
			LastRegionLeaderboardRefreshUtc = DateTime.UtcNow;
			// A reply for an earlier region is ignored, which prevents an older request from
			// overwriting the current list.
			if (response.Success && response.RegionId == RegionId)
			{
				RegionLeaders = response.LeaderboardItems;
				RegionMinutesSinceLastUpdate = response.MinutesSinceLastUpdate;
			}
			else
			{
				// Starts the 5 second backoff, so an empty list after a failure does not send a
				// new request on every read.
				_latestALLReq = DateTime.UtcNow;
			}

			LoadingRegionLeaders = false;
			_latestRLReq = DateTime.MinValue;
		}

		private void OnCountryLeadersResponse(LeaderboardResponse response)
		{
			LastCountryLeaderboardRefreshUtc = DateTime.UtcNow;
			// Applies only a successful reply whose country matches the current CountryId.
			if (response.Success && response.CountryId == CountryId)
			{
				CountryLeaders = response.LeaderboardItems;
				CountryMinutesSinceLastUpdate = response.MinutesSinceLastUpdate;
			}
			else
			{
				// A failed or mismatched reply starts the 5 second backoff in
				// RequestCountryLeaders.
				_latestCountryALLReq = DateTime.UtcNow;
			}

			LoadingCountryLeaders = false;
			_latestCLReq = DateTime.MinValue;
		}
		
		/// <summary>
		/// Ignores failed responses and responses for a zone other than the current one. In both
		/// cases IsLoading is still set back to false.
		/// </summary>
		private void OnZoneLoaded(global::Zennorio.Client.Models.Svc.Zone zone)
		{
			// Only a successful reply for the zone still shown is applied, so a late reply after a
			// zone switch cannot overwrite newer data.
			if (zone.Success)
			{
				if (this.ZoneId == zone.ZoneId)
				{
					this.ApplyZone(zone);
				}
			}
			this.IsLoading = false;
		}

		#endregion
	}

}
