/*
 * Holds an Atlantis event's schedule dates, faction leaderboards, zones and hints from a server
 * response, and turns them into bound display strings. The constructor sets up empty lists and
 * schedules an action that calls UpdateStatusDisplay. That method refreshes the clock strings,
 * sometimes rebuilds the status texts, and calls RefreshIfStale while the Atlantis page is active.
 * RefreshIfStale calls RequestData, whose API callback passes successful responses to
 * ApplyResponse. ApplyResponse must fill the schedule and tournament fields before it assigns
 * AtlantisStatus, because that setter immediately rebuilds the status texts from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class AtlantisViewModel : DateParser
    {
        /// <summary>
        /// Keeps the scheduled action created in the constructor referenced for the view model's
        /// lifetime.
        /// </summary>
        IScheduledAction refreshTimer;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first RefreshIfStale always requests. After a failed
        /// response it is set ten minutes back, which is past the two-minute threshold, so the next
        /// stale check requests again.
        /// </summary>
        DateTime lastRequestUtc;
        /// <summary>
        /// tournamentType, stackDays and battleDays are plain fields set only by ApplyResponse.
        /// They reach the UI only through the texts that UpdateAtlantisStatusViews builds, so
        /// changing them without rebuilding those texts shows nothing new.
        /// </summary>
        TournamentTypeEnum tournamentType;
        int stackDays;
        int battleDays;

        #region Properties
        #region LastCachedUtc
        public DateTime LastCachedUtc
        {
            get => lastCachedUtc;
            set => SetProperty(ref lastCachedUtc, value, nameof(LastCachedUtc));
        }
        DateTime lastCachedUtc;
        #endregion

        #region LastCachedUtcText
        public string LastCachedUtcText
        {
            // Computed with no backing field, so ApplyResponse raises its change notification by
            // hand. A Monday 14:05 value gives "Mon, 2:05Z", because "h" is a 12-hour hour with no
            // AM/PM marker.
            get => LastCachedUtc.ToString("ddd, h:mm", CultureInfo.InvariantCulture) + "Z";
        }
        #endregion

        #region NextAtlantisStackingStartDateUtc
        public DateTime? NextAtlantisStackingStartDateUtc
        {
            get => nextAtlantisStackingStartDateUtc;
            set => SetProperty(ref nextAtlantisStackingStartDateUtc, value, nameof(NextAtlantisStackingStartDateUtc));
        }
        DateTime? nextAtlantisStackingStartDateUtc;
        #endregion

        #region NextAtlantisTournamentType
        public TournamentTypeEnum NextAtlantisTournamentType
        {
            get => nextAtlantisTournamentType;
            set => SetProperty(ref nextAtlantisTournamentType, value, nameof(NextAtlantisTournamentType));
        }
        TournamentTypeEnum nextAtlantisTournamentType;
        #endregion

        #region DiscoveryDateUtc
        public DateTime? DiscoveryDateUtc
        {
            get => discoveryDateUtc;
            set => SetProperty(ref discoveryDateUtc, value, nameof(DiscoveryDateUtc));
        }
        DateTime? discoveryDateUtc;
        #endregion

        #region StackingStartDateUtc
        public DateTime? StackingStartDateUtc
        {
            get => stackingStartDateUtc;
            set => SetProperty(ref stackingStartDateUtc, value, nameof(StackingStartDateUtc));
        }
        DateTime? stackingStartDateUtc;
        #endregion

        #region BattleStartDateUtc
        public DateTime? BattleStartDateUtc
        {
            get => battleStartDateUtc;
            set => SetProperty(ref battleStartDateUtc, value, nameof(BattleStartDateUtc));
        }
        DateTime? battleStartDateUtc;
        #endregion
        #region BattleEndDateUtc
        public DateTime? BattleEndDateUtc
        {
            get => battleEndDateUtc;
            set => SetProperty(ref battleEndDateUtc, value, nameof(BattleEndDateUtc));
        }
        DateTime? battleEndDateUtc;
        #endregion

        #region WinningFactionId
        public int WinningFactionId
        {
            get => winningFactionId;
            set => SetProperty(ref winningFactionId, value, nameof(WinningFactionId));
        }
        int winningFactionId;
        #endregion

        #region FirstDiscoveredBy
        public PlayerProfile FirstDiscoveredBy
        {
            get => firstDiscoveredBy;
            set => SetProperty(ref firstDiscoveredBy, value, nameof(FirstDiscoveredBy));
        }
        PlayerProfile firstDiscoveredBy;
        #endregion

        #region ShowDiscoveredBy
        public bool ShowDiscoveredBy
        {
            // Derived from FirstDiscoveredBy, and ApplyResponse raises it right after assigning
            // that property.
            get => FirstDiscoveredBy != null;            
        }
        #endregion

        #region LegionTop3
        /// <summary>
        /// The private setter raises no notification. ApplyResponse sorts this list by LeaderValue,
        /// highest first, and notifies the Legion1–3 properties instead; SwarmTop3 and FacelessTop3
        /// work the same way.
        /// </summary>
        public List<Leaderboard> LegionTop3
        {
            get => legionTop3;
            private set => legionTop3 = value;
        }
        List<Leaderboard> legionTop3;
        #endregion
        #region SwarmTop3
        public List<Leaderboard> SwarmTop3
        {
            get => swarmTop3;
            private set => swarmTop3 = value;
        }
        List<Leaderboard> swarmTop3;
        #endregion
        #region FacelessTop3
        public List<Leaderboard> FacelessTop3
        {
            get => facelessTop3;
            private set => facelessTop3 = value;
        }
        List<Leaderboard> facelessTop3;
        #endregion
        #region AllLegion
        /// <summary>
        /// Made of two runs: the sorted top-3 entries first, then the response's full list sorted
        /// on its own. The whole list is therefore not one sorted sequence. Swarm and Faceless are
        /// built the same way.
        /// </summary>
        public List<Leaderboard> AllLegion
        {
            get => allLegion;
            private set => allLegion = value;
        }
        List<Leaderboard> allLegion;
        #endregion
        #region AllSwarm
        public List<Leaderboard> AllSwarm
        {
            get => allSwarm;
            private set => allSwarm = value;
        }
        List<Leaderboard> allSwarm;
        #endregion
        #region AllFaceless
        public List<Leaderboard> AllFaceless
        {
            get => allFaceless;
            private set => allFaceless = value;
        }
        List<Leaderboard> allFaceless;
        #endregion

        #region Zones
        /// <summary>
        /// Starts as an empty list, but ApplyResponse copies response.Zones as is, so this can become
        /// null. Readers here guard against that.
        /// </summary>
        public List<Zone> Zones
        {
            get => zones;
            private set => zones = value;
        }
        List<Zone> zones;
        #endregion

        #region PublicHint1
        /// <summary>
        /// These hint setters raise no notification, so ApplyResponse raises PublicHint1–3 and
        /// HasPublicHint1–3 itself after assigning them.
        /// </summary>
        public string PublicHint1
        {
            get => publicHint1;
            set => publicHint1 = value;
        }
        string publicHint1;
        #endregion
        #region PublicHint2
        public string PublicHint2
        {
            get => publicHint2;
            set => publicHint2 = value;
        }
        string publicHint2;
        #endregion
        #region PublicHint3
        public string PublicHint3
        {
            get => publicHint3;
            set => publicHint3 = value;
        }
        string publicHint3;
        #endregion

        #region HasPublicHint1
        /// <summary>
        /// True only when Zones is null or empty and the hint is non-empty. For example, three
        /// zones with hint "x" gives false, so hints are hidden once any zone data exists.
        /// </summary>
        public bool HasPublicHint1
        {
            get
            {
                if ((Zones?.Count ?? 0) == 0)
                    return !string.IsNullOrEmpty(PublicHint1);
                return false;
            }
        }
        #endregion
        #region HasPublicHint2
        public bool HasPublicHint2
        {
            get
            {
                if ((Zones?.Count ?? 0) == 0)
                    return !string.IsNullOrEmpty(PublicHint2);
                return false;
            }
        }
        #endregion
        #region HasPublicHint3
        public bool HasPublicHint3
        {
            get
            {
                if ((Zones?.Count ?? 0) == 0)
                    return !string.IsNullOrEmpty(PublicHint3);
                return false;
            }
        }
        #endregion

        #region CountDownToStackingStart
        string CountDownToStackingStart
        {
            // Interval from the current server time to the given nullable date. The next two
            // properties use the same pattern for battle start and battle end.
            get => DateDisplay.FormatInterval(AppContext.GameState.Hud.CurrentServerTimeUtc, StackingStartDateUtc);
        }
        #endregion

        #region CountDownToBattleStart
        string CountDownToBattleStart
        {
            get => DateDisplay.FormatInterval(AppContext.GameState.Hud.CurrentServerTimeUtc, BattleStartDateUtc);
        }
        #endregion
        #region CountDownToBattleEnd
        string CountDownToBattleEnd
        {
            get => DateDisplay.FormatInterval(AppContext.GameState.Hud.CurrentServerTimeUtc, BattleEndDateUtc);
        }
        #endregion

        #region UpdateStatusDisplay
        /// <summary>
        /// Driven by the scheduled action. Status texts are rebuilt in three cases: the status is
        /// found, stacking or battle; this month's stacking start is still ahead; or the next
        /// stacking start falls within one day of server time. For example, at server time 12:00
        /// with the next stacking start 20 hours away, 20 &lt; 24 hours, so the texts are rebuilt.
        /// </summary>
        public void UpdateStatusDisplay()
        {
            var qst = AppContext.GameState.Hud.CurrentServerTimeUtc;
            // "h:mm tt" yields a 12-hour time such as "2:05 PM". The next line gives a two-digit
            // day, abbreviated month and two-digit year followed by " QST".
            QstTimeString = qst.ToString("h:mm tt", CultureInfo.InvariantCulture);
            QstDateString = qst.ToString("dd MMM yy", CultureInfo.InvariantCulture) + " QST";

            if (AtlantisStatus == AtlantisStatusEnum.AtlantisFoundButNotPublic
                || AtlantisStatus == AtlantisStatusEnum.StackingPhase
                || AtlantisStatus == AtlantisStatusEnum.BattlePhase
                || ThisMonthAtlantisNotStartedYet)
            {
                UpdateAtlantisStatusViews();
            }
            else if (NextAtlantisStackingStartDateUtc.HasValue
                && NextAtlantisStackingStartDateUtc.Value < AppContext.GameState.Hud.CurrentServerTimeUtc.AddDays(1))
            {
                UpdateAtlantisStatusViews();
            }

            // Fetches from the server only while the Atlantis page is the active page, and even
            // then only when the last request is stale.
            if (AppContext.Services.Navigation.ActivePage == NavPages.Atlantis)
                RefreshIfStale();
        }
        #endregion

        #region QstTimeString
        public string QstTimeString
        {
            get => qstTimeString;
            set => SetProperty(ref qstTimeString, value, nameof(QstTimeString));
        }
        string qstTimeString;
        #endregion
        #region QstDateString
        public string QstDateString
        {
            get => qstDateString;
            set => SetProperty(ref qstDateString, value, nameof(QstDateString));
        }
        string qstDateString;
        #endregion

        #region AtlantisIsPublic
        public bool AtlantisIsPublic
        {
            // Depends on the converter's numeric ids: only statuses whose id is above 2 count as
            // public.
            get => AtlantisStatusConverter.GetId(AtlantisStatus) > 2;
        }
        #endregion

        #region AtlantisStatus
        public AtlantisStatusEnum AtlantisStatus
        {
            get => atlantisStatus;
            // UpdateAtlantisStatusViews runs on every assignment, whether or not SetProperty saw a
            // change. Every field those texts read must already hold its new value when this
            // setter is called.
            set
            {
                SetProperty(ref atlantisStatus, value, nameof(AtlantisStatus));
                UpdateAtlantisStatusViews();
            }
        }
        AtlantisStatusEnum atlantisStatus;
        #endregion

        #region ThisMonthAtlantisNotStartedYet
        /// <summary>
        /// False when StackingStartDateUtc is null. Otherwise it is true only while that start is
        /// later than the current server time.
        /// </summary>
        public bool ThisMonthAtlantisNotStartedYet
        {
            get
            {
                DateTime qst;
                if (StackingStartDateUtc.HasValue)
                {
                    qst = AppContext.GameState.Hud.CurrentServerTimeUtc;
                    return StackingStartDateUtc.Value > qst;
                }
                return false;
            }
        }
        #endregion

        #region UpdateAtlantisStatusViews
        /// <summary>
        /// Builds the current-status texts (1–4) and the next-event texts from the schedule fields,
        /// the tournament fields and server time.
        /// </summary>
        void UpdateAtlantisStatusViews()
        {
            var qst = AppContext.GameState.Hud.CurrentServerTimeUtc;
            // Shows the next-event block from day 23 of the month onward, and only when a next
            // stacking start exists. That start is compared with the machine's DateTime.UtcNow,
            // not server time; a null start becomes MinValue and so hides the block.
            ShowNextAtlantisStatus = qst.Day > 22 && (NextAtlantisStackingStartDateUtc.HasValue ? NextAtlantisStackingStartDateUtc.Value : DateTime.MinValue) > DateTime.UtcNow;

            switch (AtlantisStatus)
            {
                case AtlantisStatusEnum.AtlantisNotFound:
                    // Reading StackingStartDateUtc.Value here depends on this check, which already
                    // required HasValue.
                    if (ThisMonthAtlantisNotStartedYet)
                    {
                        AtlantisStatusText1 = SettingsStore.Instance.SettingText284
                            + " " + StackingStartDateUtc.Value.ToString("ddd d MMM yy", CultureInfo.InvariantCulture);
                        // The format ends with a space and " UTC" adds another, so the text ends
                        // in two spaces before "UTC".
                        AtlantisStatusText2 = StackingStartDateUtc.Value.ToString("MMMM (MMM), h:mm tt ", CultureInfo.InvariantCulture)
                        + " UTC";
                    }
                    else
                    {
                        AtlantisStatusText1 = SettingsStore.Instance.Text73;
                        AtlantisStatusText2 = string.Empty;
                    }
                    break;

                case AtlantisStatusEnum.AtlantisFoundButNotPublic:
                    AtlantisStatusText1 = SettingsStore.Instance.Text71;
                    // Before the battle is public and during stacking, the second line counts down
                    // to battle start.
                    AtlantisStatusText2 = string.Format(SettingsStore.Instance.Text77, CountDownToBattleStart);
                    break;
                case AtlantisStatusEnum.StackingPhase:
                    AtlantisStatusText1 = SettingsStore.Instance.Text75;
                    AtlantisStatusText2 = string.Format(SettingsStore.Instance.Text77, CountDownToBattleStart);
                    break;
                case AtlantisStatusEnum.BattlePhase:
                    // During battle the countdown runs to battle end instead.
                    AtlantisStatusText1 = string.Format(SettingsStore.Instance.Text67, CountDownToBattleEnd);
                    AtlantisStatusText2 = string.Empty;
                    break;
                case AtlantisStatusEnum.AtlantisEnded:
                    // The winner's label is looked up from WinningFactionId.
                    AtlantisStatusText1 = string.Format(SettingsStore.Instance.Text69, ResourceLabels.GetLabel(WinningFactionId));
                    AtlantisStatusText2 = string.Empty;
                    break;
                // Any status not listed above gets the generic text and an empty second line.
                default:
                    AtlantisStatusText1 = SettingsStore.Instance.SettingText324;
                    AtlantisStatusText2 = string.Empty;
                    break;
            }
            // Unknown and Traditional share one label here, whereas the next-event switch below
            // gives Unknown its own text.
            switch (tournamentType)
            {
                case TournamentTypeEnum.Unknown:
                case TournamentTypeEnum.AtlantisTraditional:
                    AtlantisStatusText3 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.SettingText354;
                    break;
                case TournamentTypeEnum.AtlantisFormationDuals:
                    AtlantisStatusText3 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.SettingText304;
                    break;
                default:
                    AtlantisStatusText3 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.Setting17Text3;
                    break;
            }
            // With stackDays 3 and battleDays 2, this reads "<stack label>: 3 | <battle label>:
            // 2".
            AtlantisStatusText4 = SettingsStore.Instance.SettingText334 + ": " + stackDays + " | " + SettingsStore.Instance.SettingText294 + ": " + battleDays;

            switch (NextAtlantisTournamentType)
            {
                case TournamentTypeEnum.Unknown:
                    NextAtlantisStatusText1 = SettingsStore.Instance.SettingText324;
                    break;
                case TournamentTypeEnum.AtlantisTraditional:
                    NextAtlantisStatusText1 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.SettingText354;
                    break;
                case TournamentTypeEnum.AtlantisFormationDuals:
                    NextAtlantisStatusText1 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.SettingText304;
                    break;
                default:
                    NextAtlantisStatusText1 = SettingsStore.Instance.SettingText344 + ": " + SettingsStore.Instance.Setting17Text3;
                    break;
            }

            // The next-event date and countdown appear only when both the type is known and a
            // start date exists; otherwise they are cleared.
            if (NextAtlantisTournamentType != TournamentTypeEnum.Unknown && NextAtlantisStackingStartDateUtc.HasValue)
            {
                // Combines the short date with the full and abbreviated month and the 12-hour
                // time, for example "... March (Mar), 8:00 AM  UTC".
                NextAtlantisStatusText2 = NextAtlantisStackingStartDateUtc.Value.ToString("ddd d MMM yy", CultureInfo.InvariantCulture)
                    + " " + NextAtlantisStackingStartDateUtc.Value.ToString("MMMM (MMM), h:mm tt ", CultureInfo.InvariantCulture) + " UTC";
                NextAtlantisStatusText3 = DateDisplay.FormatInterval(AppContext.GameState.Hud.CurrentServerTimeUtc, NextAtlantisStackingStartDateUtc);
            }
            else
            {
                NextAtlantisStatusText2 = string.Empty;
                NextAtlantisStatusText3 = string.Empty;
            }
        }
        #endregion

        #region NextAtlantisStatusText1
        public string NextAtlantisStatusText1
        {
            get => nextAtlantisStatusText1;
            set => SetProperty(ref nextAtlantisStatusText1, value, nameof(NextAtlantisStatusText1));
        }
        string nextAtlantisStatusText1;
        #endregion

        #region NextAtlantisStatusText2
        public string NextAtlantisStatusText2
        {
            get => nextAtlantisStatusText2;
            set => SetProperty(ref nextAtlantisStatusText2, value, nameof(NextAtlantisStatusText2));
        }
        string nextAtlantisStatusText2;
        #endregion

        #region NextAtlantisStatusText3
        public string NextAtlantisStatusText3
        {
            get => nextAtlantisStatusText3;
            set => SetProperty(ref nextAtlantisStatusText3, value, nameof(NextAtlantisStatusText3));
        }
        string nextAtlantisStatusText3;
        #endregion

        #region AtlantisStatusText1
        public string AtlantisStatusText1
        {
            get => atlantisStatusText1;
            set => SetProperty(ref atlantisStatusText1, value, nameof(AtlantisStatusText1));
        }
        string atlantisStatusText1;
        #endregion

        #region AtlantisStatusText2
        public string AtlantisStatusText2
        {
            get => atlantisStatusText2;
            set => SetProperty(ref atlantisStatusText2, value, nameof(AtlantisStatusText2));
        }
        string atlantisStatusText2;
        #endregion

        #region AtlantisStatusText3
        public string AtlantisStatusText3
        {
            get => atlantisStatusText3;
            set => SetProperty(ref atlantisStatusText3, value, nameof(AtlantisStatusText3));
        }
        string atlantisStatusText3;
        #endregion

        #region AtlantisStatusText4
        public string AtlantisStatusText4
        {
            get => atlantisStatusText4;
            set => SetProperty(ref atlantisStatusText4, value, nameof(AtlantisStatusText4));
        }
        string atlantisStatusText4;
        #endregion
        
        #region ShowNextAtlantisStatus
        public bool ShowNextAtlantisStatus
        {
            get => showNextAtlantisStatus;
            set => SetProperty(ref showNextAtlantisStatus, value, nameof(ShowNextAtlantisStatus));
        }
        bool showNextAtlantisStatus;
        #endregion

        #region NextAtlantisStatus1
        public string NextAtlantisStatus1
        {
            get => nextAtlantisStatus1;
            set => SetProperty(ref nextAtlantisStatus1, value, nameof(NextAtlantisStatus1));
        }
        string nextAtlantisStatus1;
        #endregion

        #region NextAtlantisStatus2
        public string NextAtlantisStatus2
        {
            get => nextAtlantisStatus2;
            set => SetProperty(ref nextAtlantisStatus2, value, nameof(NextAtlantisStatus2));
        }
        string nextAtlantisStatus2;
        #endregion

        #region LeadersLastCalculatedText
        public string LeadersLastCalculatedText
        {
            // Unlike the countdowns, this interval runs from the past cache time up to current
            // server time. It is computed, so ApplyResponse raises it.
            get => string.Format(SettingsStore.Instance.SettingValue58, DateDisplay.FormatInterval(LastCachedUtc, AppContext.GameState.Hud.CurrentServerTimeUtc));
        }
        #endregion

        #region LegionZoneCount
        public string LegionZoneCount
        {
            get
            {
                if (Zones != null)
                {
                    // ControlState 1 is counted for this property, 2 for SwarmZoneCount and 3 for
                    // FacelessZoneCount.
                    var count = Zones.Where(p => p.ControlState == 1).Count();
                    return count.ToString() + " " + SettingsStore.Instance.CacheEntry74Text;
                }
                // A null Zones list yields "0" directly followed by the label, with no space
                // between them.
                return "0" + SettingsStore.Instance.CacheEntry74Text;
            }
        }
        #endregion
        #region SwarmZoneCount
        public string SwarmZoneCount
        {
            get
            {
                if (Zones != null)
                {
                    var count = Zones.Where(p => p.ControlState == 2).Count();
                    return count.ToString() + " " + SettingsStore.Instance.CacheEntry74Text;
                }
                return "0" + SettingsStore.Instance.CacheEntry74Text;

            }
        }
        #endregion
        #region FacelessZoneCount
        public string FacelessZoneCount
        {
            get
            {
                if (Zones != null)
                {
                    var count = Zones.Where(p => p.ControlState == 3).Count();
                    return count.ToString() + " " + SettingsStore.Instance.CacheEntry74Text;
                }
                return "0" + SettingsStore.Instance.CacheEntry74Text;

            }
        }
        #endregion

        #region Legion1
        public Leaderboard Legion1
        {
            // LegionTop3 is never null here, because both the constructor and ApplyResponse assign
            // a list. Returns null when fewer than one entry exists; the other position properties
            // follow the same guard at their index.
            get => LegionTop3.Count > 0 ? LegionTop3[0] : null;
        }
        #endregion
        #region Legion2
        public Leaderboard Legion2
        {
            get => LegionTop3.Count > 1 ? LegionTop3[1] : null;
        }
        #endregion
        #region Legion3
        public Leaderboard Legion3
        {
            get => LegionTop3.Count > 2 ? LegionTop3[2] : null;
        }
        #endregion

        #region Swarm1
        public Leaderboard Swarm1
        {
            get => SwarmTop3.Count > 0 ? SwarmTop3[0] : null;
        }
        #endregion
        #region Swarm2
        public Leaderboard Swarm2
        {
            get => SwarmTop3.Count > 1 ? SwarmTop3[1] : null;
        }
        #endregion
        #region Swarm3
        public Leaderboard Swarm3
        {
            get => SwarmTop3.Count > 2 ? SwarmTop3[2] : null;
        }
        #endregion

        #region Faceless1
        public Leaderboard Faceless1
        {
            get => FacelessTop3.Count > 0 ? FacelessTop3[0] : null;
        }
        #endregion
        #region Faceless2
        public Leaderboard Faceless2
        {
            get => FacelessTop3.Count > 1 ? FacelessTop3[1] : null;
        }
        #endregion
        #region Faceless3
        public Leaderboard Faceless3
        {
            get => FacelessTop3.Count > 2 ? FacelessTop3[2] : null;
        }
        #endregion
        #endregion

        #region Server methods

        #region RefreshIfStale
        /// <summary>
        /// Requests only when the last request is more than two minutes old by machine UTC time.
        /// For example, a request at 12:00 is skipped at 12:01 but repeated at 12:03.
        /// </summary>
        public void RefreshIfStale()
        {
            if (lastRequestUtc < (DateTime.UtcNow.AddMinutes(-2)))
            {
                RequestData();
            }
        }
        #endregion

        #region RequestData
        /// <summary>
        /// The request time is stamped before the call, so timer ticks during the round trip do not
        /// send duplicate requests. IsLoading stays true until ApplyResponse clears it.
        /// </summary>
        public void RequestData()
        {
            lastRequestUtc = DateTime.UtcNow;
            IsLoading = true;
            AppContext.Api.ItemClient.RequestAtlantis(new ResultCallback<AtlantisResponse>(OnAtlantisResponse));
        }
        #endregion

        #region IsLoading
        public bool IsLoading
        {
            get => isLoading;
            set => SetProperty(ref isLoading, value, nameof(IsLoading));
        }
        bool isLoading;
        #endregion
        
        #region ModelLastUpdatedUtc
        public DateTime ModelLastUpdatedUtc
        {
            get => modelLastUpdatedUtc;
            set => SetProperty(ref modelLastUpdatedUtc, value, nameof(ModelLastUpdatedUtc));
        }
        DateTime modelLastUpdatedUtc;
        #endregion

        #region ApplyResponse
        /// <summary>
        /// Copies a successful response into the model and raises notifications for the computed
        /// properties that depend on it.
        /// </summary>
        public void ApplyResponse(AtlantisResponse response)
        {
            NextAtlantisStackingStartDateUtc = DateParser.ParseDateOrNull(response.NextStackStartDateUtc);
            NextAtlantisTournamentType = TournamentTypeConverter.GetTournamentType(response.NextTournamentTypeId);
            tournamentType = TournamentTypeConverter.GetTournamentType(response.TournamentTypeId);
            stackDays = response.StackDays;
            battleDays = response.BattleDays;

            // Falls back to the machine's current UTC time when the cache time is missing or
            // cannot be parsed.
            LastCachedUtc = DateParser.ParseDateOrNull(response.LastCachedUtc) ?? DateTime.UtcNow;
            RaisePropertyChanged(() => LastCachedUtcText);
            RaisePropertyChanged(() => LeadersLastCalculatedText);
            DiscoveryDateUtc = DateParser.ParseDateOrNull(response.DiscoveryDateUtc);
            StackingStartDateUtc = DateParser.ParseDateOrNull(response.StackStartDateUtc);
            BattleStartDateUtc = DateParser.ParseDateOrNull(response.BattleStartDateUtc);
            BattleEndDateUtc = DateParser.ParseDateOrNull(response.BattleEndDateUtc);
            WinningFactionId = response.WinningFactionId;
            // This comes after every schedule, tournament and winner field, because the setter
            // rebuilds the status texts immediately.
            AtlantisStatus = AtlantisStatusConverter.GetEnum(response.AtlantisStatus);
            FirstDiscoveredBy = response.FirstDiscoverdBy;
            RaisePropertyChanged(() => ShowDiscoveredBy);
            // Null top-3 lists are replaced in the response object itself, so the sorting and
            // Count checks below can run.
            if (response.LegionTop3 == null)
                response.LegionTop3 = new List<Leaderboard>();
            if (response.SwarmTop3 == null)
                response.SwarmTop3 = new List<Leaderboard>();
            if (response.FacelessTop3 == null)
                response.FacelessTop3 = new List<Leaderboard>();
            // New All* lists are created on every response rather than cleared, so earlier
            // references keep their old contents.
            AllLegion = new List<Leaderboard>();
            AllSwarm = new List<Leaderboard>();
            AllFaceless = new List<Leaderboard>();

            // Change notifications are raised only for the positions the new list fills; for
            // example, two entries raise Legion1 and Legion2.
            LegionTop3 = response.LegionTop3.OrderByDescending(p => p.LeaderValue).ToList();
            if (response.LegionTop3.Count > 0)
                RaisePropertyChanged(() => Legion1);
            if (response.LegionTop3.Count > 1)
                RaisePropertyChanged(() => Legion2);
            if (response.LegionTop3.Count > 2)
                RaisePropertyChanged(() => Legion3);

            SwarmTop3 = response.SwarmTop3.OrderByDescending(p => p.LeaderValue).ToList();
            if (response.SwarmTop3.Count > 0)
                RaisePropertyChanged(() => Swarm1);
            if (response.SwarmTop3.Count > 1)
                RaisePropertyChanged(() => Swarm2);
            if (response.SwarmTop3.Count > 2)
                RaisePropertyChanged(() => Swarm3);

            FacelessTop3 = response.FacelessTop3.OrderByDescending(p => p.LeaderValue).ToList();
            if (response.FacelessTop3.Count > 0)
                RaisePropertyChanged(() => Faceless1);
            if (response.FacelessTop3.Count > 1)
                RaisePropertyChanged(() => Faceless2);
            if (response.FacelessTop3.Count > 2)
                RaisePropertyChanged(() => Faceless3);

            // The top-3 entries are added first, so they lead each All* list ahead of the
            // separately sorted remainder.
            AllLegion.AddRange(LegionTop3);
            AllSwarm.AddRange(SwarmTop3);
            AllFaceless.AddRange(FacelessTop3);

            if (response.AllLegion != null)
                AllLegion.AddRange(response.AllLegion.OrderByDescending(p => p.LeaderValue).ToList());
            if (response.AllSwarm != null)
                AllSwarm.AddRange(response.AllSwarm.OrderByDescending(p => p.LeaderValue).ToList());
            if (response.AllFaceless != null)
                AllFaceless.AddRange(response.AllFaceless.OrderByDescending(p => p.LeaderValue).ToList());

            // Assigned as received, so Zones may become null. The zone counts and hint flags
            // handle that case.
            Zones = response.Zones;

            // The zone counts are computed from Zones, so they are raised after Zones is replaced.
            RaisePropertyChanged(() => LegionZoneCount);
            RaisePropertyChanged(() => SwarmZoneCount);
            RaisePropertyChanged(() => FacelessZoneCount);
            RaisePropertyChanged(() => Zones);
            PublicHint1 = response.PublicHint1;
            PublicHint2 = response.PublicHint2;
            PublicHint3 = response.PublicHint3;
            RaisePropertyChanged(() => PublicHint1);
            RaisePropertyChanged(() => PublicHint2);
            RaisePropertyChanged(() => PublicHint3);
            // Raised after both Zones and the hints are set, because each flag depends on both.
            RaisePropertyChanged(() => HasPublicHint1);
            RaisePropertyChanged(() => HasPublicHint2);
            RaisePropertyChanged(() => HasPublicHint3);

            IsLoading = false;
            // Stamped with machine time, not server time.
            ModelLastUpdatedUtc = DateTime.UtcNow;
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Registers with the logger (released in the finalizer) and starts the lists empty, so the
        /// position and count properties work before the first response.
        /// </summary>
        public AtlantisViewModel()
        {
            AppContext.Services.Logger.Track(this);
            Zones = new List<Zone>();
            LegionTop3 = new List<Leaderboard>();
            SwarmTop3 = new List<Leaderboard>();
            FacelessTop3 = new List<Leaderboard>();

            // Creates the named action with arguments 60 and 0 and schedules OnRefreshTimer on it.
            refreshTimer = AppContext.Services.PropertyNotifier.CreateAction(60, 0, "AtlantisRefresh");
            refreshTimer.Schedule(new Action(OnRefreshTimer));
        }

        ~AtlantisViewModel()
        {
            AppContext.Services.Logger.Release(this);
        }
        #endregion

        #region Event Handling Methods
        /// <summary>
        /// The scheduled callback: it updates the display and may trigger a server refresh.
        /// </summary>
        void OnRefreshTimer()
        {
            UpdateStatusDisplay();
        }

        /// <summary>
        /// On failure, lastRequestUtc is moved ten minutes back, so the next RefreshIfStale call
        /// exceeds the two-minute threshold and requests again. The response statuses go to the
        /// overlay in both cases.
        /// </summary>
        void OnAtlantisResponse(AtlantisResponse response)
        {
            if (response.Success)
                ApplyResponse(response);
            else
                lastRequestUtc = DateTime.UtcNow.AddMinutes(-10);
            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }
        #endregion
    }
}
