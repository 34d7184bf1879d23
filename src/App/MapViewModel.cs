/*
 * Holds the map screen's bindable state: the active zone and fort, pin drawing and download flags,
 * mission slots, button trigger timestamps, and a cached fort list with the counts and texts
 * derived from it. Fort data enters through ApplyPlayerForts, reached via LoadPlayerForts from the
 * fort-list, harvest, create and delete replies; it refills the cache and several auto-properties,
 * then calls NotifyFortStats. NotifyFortStats raises change events for those auto-properties and
 * chains into NotifyZoneStatus and UpdateCreateBaseState, which rebuild the create/upgrade texts
 * and button flags. The IsCreatingBase, IsCheckingCurrentZone and ActiveFort setters also end in
 * UpdateCreateBaseState, so changing any of them refreshes that panel. Requests go through
 * AppContext.Api clients, with callbacks that clear busy flags and stamp the matching Utc
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// SetProperty and RaisePropertyChanged come from the base type chain; many setters below also
    /// raise derived getters by hand, because those getters have no field of their own to trigger a
    /// change.
    /// </summary>
    public class MapViewModel : DateParser
    {
        /// <summary>
        /// Starts with a blank ZoneViewModel, so ActiveZone is set from construction on; the empty
        /// name keeps ShowActiveZoneButton false until SetActiveZone fills it.
        /// </summary>
        public MapViewModel()
        {
            activeZone = new ZoneViewModel()
            {
                ZoneName = "",
                RegionName = "",
            };

            // Starts all four counts passed to ApplyFactionCounts at zero.
            ActiveZone.ApplyFactionCounts(0, 0, 0, 0);
        }

        public void Reset()
        {
        }

        private string debugMessage;
        public string DebugMessage
        {
            get
            {
                return debugMessage;
            }
            set
            {
                debugMessage = value;
            }
        }

        /// <summary>
        /// The getter appends DebugMessage to the stored text, so bindings show both;
        /// DebugMessage's own setter raises no event, so a new debug text appears when this
        /// property is next raised or re-read.
        /// </summary>
        private string memoryUsageMB;
        public string MemoryUsageMB
        {
            get
            {
                return memoryUsageMB + DebugMessage;
            }
            set
            {
                SetProperty(ref memoryUsageMB, value);
            }
        }

        /// <summary>
        /// A timestamp rather than a bool: each new time differs from the previous one, so repeated
        /// presses still produce a distinct value.
        /// </summary>
        private DateTime triggerActiveMapSwapButtonUtc;
        public DateTime TriggerActiveMapSwapButtonUtc
        {
            get
            {
                return triggerActiveMapSwapButtonUtc;
            }
            set
            {
                SetProperty(ref triggerActiveMapSwapButtonUtc, value);
            }
        }

        /// <summary>
        /// Cleared by TryClearLocationError once the location service has a fresh fix.
        /// </summary>
        private string currentLocationUnknownError;
        public string CurrentLocationUnknownError
        {
            get
            {
                return currentLocationUnknownError;
            }
            set
            {
                SetProperty(ref currentLocationUnknownError, value);
            }
        }

        private bool showingForts;
        public bool ShowingForts
        {
            get
            {
                return showingForts;
            }
            set
            {
                SetProperty(ref showingForts, value);
            }
        }

        private bool showingSmallPins;
        public bool ShowingSmallPins
        {
            get
            {
                return showingSmallPins;
            }
            set
            {
                SetProperty(ref showingSmallPins, value);
            }
        }

        /// <summary>
        /// Assigned only in the constructor and exposed without a setter, so the same instance is
        /// changed in place; methods that change it raise ActiveZone themselves.
        /// </summary>
        private ZoneViewModel activeZone;
        public ZoneViewModel ActiveZone
        {
            get
            {
                return activeZone;
            }
        }

        /// <summary>
        /// True only when all three hold: the zone model exists, has a non-empty ZoneName and a
        /// non-zero ZoneId.
        /// </summary>
        public bool ShowActiveZoneButton
        {
            get
            {
                if (ActiveZone != null)
                {
                    if (!string.IsNullOrEmpty(ActiveZone.ZoneName))
                    {
                        if (ActiveZone.ZoneId != 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// ApplyZone changes the existing model, so the explicit raise is what tells bindings that
        /// ActiveZone changed.
        /// </summary>
        public void SetActiveZone(Zone zone)
        {
            ActiveZone.ApplyZone(zone);
            RaisePropertyChanged(() => ActiveZone);
        }

        public void ClearActiveZone()
        {
            // Skips the reset and its notification when no zone is set, that is, when ZoneId is 0.
            if (ActiveZone.ZoneId != 0)
            {
                ActiveZone.ApplyZone(new Zone());
                RaisePropertyChanged(() => ActiveZone);
            }
        }

        public void SetActiveFort(Fort fort)
        {
            // Assigning through the property also runs UpdateCreateBaseState, so the
            // create/upgrade panel follows the new fort.
            ActiveFort = fort;
            RaisePropertyChanged(() => ActiveFort);
        }

        public void ClearActiveFort()
        {
            // Goes through the same setter, so HasBaseInActiveZone and the summary text return to
            // their no-fort values.
            ActiveFort = null;
            RaisePropertyChanged(() => ActiveFort);
        }

        private DateTime triggerSettingsUpdatedUtc;
        public DateTime TriggerSettingsUpdatedUtc
        {
            get
            {
                return triggerSettingsUpdatedUtc;
            }
            set
            {
                SetProperty(ref triggerSettingsUpdatedUtc, value);
            }
        }

        private bool triggerShowLaunchScreen;
        public bool TriggerShowLaunchScreen
        {
            get
            {
                return triggerShowLaunchScreen;
            }
            set
            {
                // Raises on every assignment, even with an unchanged value, because it does not go
                // through SetProperty; ApplyZoneSelection sets it to true each time.
                triggerShowLaunchScreen = value;
                RaisePropertyChanged(() => TriggerShowLaunchScreen);
            }
        }

        /// <summary>
        /// Records the zone in history, puts it on the pending launch, raises the launch-screen
        /// trigger, then logs the time elapsed since the timestamp taken at entry.
        /// </summary>
        public void ApplyZoneSelection(Zone zone)
        {
            var datetime = DateTime.UtcNow;

            AppContext.GameState.ZoneList.RecordZoneHistory(zone);
            AppContext.GameState.NewLaunch.SetZone(zone);
            TriggerShowLaunchScreen = true;
            AppContext.Services.Logger.RecordMethodTiming(datetime, StringTable.GetString(14788));
        }

        private DateTime lastZoneListModifiedUtc;
        public DateTime LastZoneListModifiedUtc
        {
            get
            {
                return lastZoneListModifiedUtc;
            }
            set
            {
                SetProperty(ref lastZoneListModifiedUtc, value);
            }
        }

        /// <summary>
        /// Starts visible. The setter also raises IsNotPinLayerVisible, which is derived from this
        /// flag, and ActiveZone.
        /// </summary>
        private bool isPinLayerVisible = true;
        public bool IsPinLayerVisible
        {
            get
            {
                return isPinLayerVisible;
            }
            set
            {
                SetProperty(ref isPinLayerVisible, value);
                RaisePropertyChanged(() => IsNotPinLayerVisible);
                RaisePropertyChanged(() => ActiveZone);
            }
        }

        public bool IsNotPinLayerVisible
        {
            get
            {
                return !IsPinLayerVisible;
            }
        }

        private string mapStatusMessage;
        public string MapStatusMessage
        {
            get
            {
                return mapStatusMessage;
            }
            set
            {
                // ShowMapStatusMessage is re-raised only when SetProperty reports a change; it is
                // true for any non-empty text.
                if (SetProperty(ref mapStatusMessage, value))
                {
                    RaisePropertyChanged(() => ShowMapStatusMessage);
                }
            }
        }

        public bool ShowMapStatusMessage
        {
            get
            {
                return !string.IsNullOrEmpty(MapStatusMessage);
            }
        }

        /// <summary>
        /// Clears the error only while the location service reports a fresh fix, and returns
        /// whether it did, so callers can tell if the error still stands.
        /// </summary>
        public bool TryClearLocationError()
        {
            if (AppContext.Services.Location.HasFreshFix)
            {
                CurrentLocationUnknownError = null;
                RaisePropertyChanged(() => CurrentLocationUnknownError);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each axis starts with one string-table entry and switches to another when negative, with
        /// the value sign-flipped: latitude -33.5 is written as 33.5 with the alternate latitude
        /// entry. MaxPinsReached is reset first, so a new position clears the limit flag until
        /// UpdateMaxPinsReached sets it again.
        /// </summary>
        public void UpdateLatLonText(LatLong coords)
        {
            MaxPinsReached = false;

            string n = StringTable.GetString(15905);
            string e = StringTable.GetString(15919);
            double latitude = coords.Latitude;
            double longitude = coords.Longitude;

            if (coords.Latitude < 0)
            {
                n = StringTable.GetString(15917);
                latitude = coords.Latitude * -1;
            }

            if (coords.Longitude < 0)
            {
                e = StringTable.GetString(15907);
                longitude = coords.Longitude * -1;
            }

            // Interleaves fixed string-table pieces with both absolute values, each passed through
            // FormatPadded with the arguments 0 and 3.
            LatLonText = StringTable.GetString(15909) + NumberFormatter.FormatPadded(latitude, 0, 3) + StringTable.GetString(15910) + n + StringTable.GetString(15928) + NumberFormatter.FormatPadded(longitude, 0, 3) + StringTable.GetString(15910) + e + StringTable.GetString(15933);
        }

        private string latLonText;
        public string LatLonText
        {
            get
            {
                return latLonText;
            }
            set
            {
                SetProperty(ref latLonText, value);
            }
        }

        /// <summary>
        /// Formats the pending count into a settings template; it reads _addingPinCount, so
        /// SetAddingPinCount raises it after each update.
        /// </summary>
        public string AddingPinCountText
        {
            get
            {
                return string.Format(SettingsStore.Instance.Text49, _addingPinCount);
            }
        }

        private int _addingPinCount;
        /// <summary>
        /// Stores the count, refreshes its text and turns DrawingPins on for any count above zero;
        /// zero or a negative count turns it off.
        /// </summary>
        public void SetAddingPinCount(int color)
        {
            _addingPinCount = color;
            RaisePropertyChanged(() => AddingPinCountText);
            DrawingPins = color > 0;
        }

        /// <summary>
        /// Threshold of 200: a count of 199 leaves the flag false, 200 or more sets it true. The
        /// setter also re-raises DisplayMaxPinsReached.
        /// </summary>
        public void UpdateMaxPinsReached(int color)
        {
            if (color >= 200)
                MaxPinsReached = true;
            else
                MaxPinsReached = false;
        }

        /// <summary>
        /// Identifies the latest BeginPinDownload call; DateTime.MinValue means no download is
        /// being tracked.
        /// </summary>
        private DateTime downloadingPinsStartUtc = DateTime.MinValue;
        public void BeginPinDownload(DateTime startUtc)
        {
            downloadingPinsStartUtc = startUtc;
            DownloadingPins = true;
        }

        /// <summary>
        /// Only the call whose start time matches the latest BeginPinDownload ends the download.
        /// Example: Begin(t1), Begin(t2), End(t1) returns early and DownloadingPins stays true;
        /// End(t2) then resets the marker and clears the flag.
        /// </summary>
        public void EndPinDownload(DateTime startUtc)
        {
            if (startUtc == downloadingPinsStartUtc)
                downloadingPinsStartUtc = DateTime.MinValue;
            else
                return;

            DownloadingPins = false;
        }

        private bool downloadingPins;
        public bool DownloadingPins
        {
            get
            {
                return downloadingPins;
            }
            set
            {
                SetProperty(ref downloadingPins, value);
            }
        }

        private bool drawingPins;
        /// <summary>
        /// The getter combines the stored flag with IsPinLayerVisible, so hiding the layer reports
        /// false without touching drawingPins.
        /// </summary>
        public bool DrawingPins
        {
            get
            {
                return drawingPins && IsPinLayerVisible;
            }
            set
            {
                SetProperty(ref drawingPins, value);
            }
        }

        /// <summary>
        /// Same gating as DrawingPins: the max-pins notice counts only while the pin layer is
        /// visible.
        /// </summary>
        public bool DisplayMaxPinsReached
        {
            get
            {
                return MaxPinsReached && IsPinLayerVisible;
            }
        }

        private bool maxPinsReached;
        public bool MaxPinsReached
        {
            get
            {
                return maxPinsReached;
            }
            set
            {
                SetProperty(ref maxPinsReached, value);
                RaisePropertyChanged(() => DisplayMaxPinsReached);
            }
        }

        private DateTime triggerComButtonUtc;
        public DateTime TriggerComButtonUtc
        {
            get
            {
                return triggerComButtonUtc;
            }
            set
            {
                SetProperty(ref triggerComButtonUtc, value);
            }
        }

        private DateTime triggerScopeButtonUtc;
        public DateTime TriggerScopeButtonUtc
        {
            get
            {
                return triggerScopeButtonUtc;
            }
            set
            {
                SetProperty(ref triggerScopeButtonUtc, value);
            }
        }

        private DateTime triggerMenuButtonUtc;
        public DateTime TriggerMenuButtonUtc
        {
            get
            {
                return triggerMenuButtonUtc;
            }
            set
            {
                SetProperty(ref triggerMenuButtonUtc, value);
            }
        }

        private DateTime triggerMenuGetStartedUtc;
        public DateTime TriggerMenuGetStartedUtc
        {
            get
            {
                return triggerMenuGetStartedUtc;
            }
            set
            {
                SetProperty(ref triggerMenuGetStartedUtc, value);
            }
        }

        private DateTime triggerJumpToZoneUtc;
        public DateTime TriggerJumpToZoneUtc
        {
            get
            {
                return triggerJumpToZoneUtc;
            }
            set
            {
                SetProperty(ref triggerJumpToZoneUtc, value);
            }
        }

        /// <summary>
        /// The daily, primary and secondary slots each pair an action value here with a completion
        /// flag further down.
        /// </summary>
        private MissionActionEnum dailyMissionEnum;
        public MissionActionEnum DailyMissionEnum
        {
            get
            {
                return dailyMissionEnum;
            }
            set
            {
                SetProperty(ref dailyMissionEnum, value);
            }
        }

        private MissionActionEnum primaryMissionEnum;
        public MissionActionEnum PrimaryMissionEnum
        {
            get
            {
                return primaryMissionEnum;
            }
            set
            {
                SetProperty(ref primaryMissionEnum, value);
            }
        }

        private MissionActionEnum secondaryMissionEnum;
        public MissionActionEnum SecondaryMissionEnum
        {
            get
            {
                return secondaryMissionEnum;
            }
            set
            {
                SetProperty(ref secondaryMissionEnum, value);
            }
        }

        private bool dailyMissionComplete;
        public bool DailyMissionComplete
        {
            get
            {
                return dailyMissionComplete;
            }
            set
            {
                SetProperty(ref dailyMissionComplete, value);
            }
        }

        private bool primaryMissionComplete;
        public bool PrimaryMissionComplete
        {
            get
            {
                return primaryMissionComplete;
            }
            set
            {
                SetProperty(ref primaryMissionComplete, value);
            }
        }

        private bool secondaryMissionComplete;
        public bool SecondaryMissionComplete
        {
            get
            {
                return secondaryMissionComplete;
            }
            set
            {
                SetProperty(ref secondaryMissionComplete, value);
            }
        }

        private bool fortTargeted;
        public bool FortTargeted
        {
            get
            {
                return fortTargeted;
            }
            set
            {
                SetProperty(ref fortTargeted, value);
            }
        }

        /// <summary>
        /// Every assignment reruns UpdateCreateBaseState, which reads ActiveFort for the summary
        /// text and raises HasBaseInActiveZone.
        /// </summary>
        private Fort activeFort;
        public Fort ActiveFort
        {
            get
            {
                return activeFort;
            }
            set
            {
                SetProperty(ref activeFort, value);
                UpdateCreateBaseState();
            }
        }

        /// <summary>
        /// Prefers the fort's zone, then the active zone, and returns 0 when neither is set.
        /// </summary>
        public int ActiveFortZoneId
        {
            get
            {
                if (ActiveFort != null)
                    return ActiveFort.ZoneId;

                if (ActiveZone != null)
                    return ActiveZone.ZoneId;

                return 0;
            }
        }

        private DateTime triggerActiveCreateFortButtonUtc;
        public DateTime TriggerActiveCreateFortButtonUtc
        {
            get
            {
                return triggerActiveCreateFortButtonUtc;
            }
            set
            {
                SetProperty(ref triggerActiveCreateFortButtonUtc, value);
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue; OnHarvestResponse stamps it after each harvest reply,
        /// successful or not.
        /// </summary>
        private DateTime lastHarvestUtc = DateTime.MinValue;
        public DateTime LastHarvestUtc
        {
            get
            {
                return lastHarvestUtc;
            }
            set
            {
                SetProperty(ref lastHarvestUtc, value);
            }
        }

        private string harvestMessage;
        /// <summary>
        /// The private setter limits writes to this class; OnHarvestResponse is the one place that
        /// sets it.
        /// </summary>
        public string HarvestMessage
        {
            get
            {
                return harvestMessage;
            }
            private set
            {
                SetProperty(ref harvestMessage, value);
            }
        }

        /// <summary>
        /// Stamped by OnFortDeleted after every reply, whatever the outcome.
        /// </summary>
        private DateTime lastDeleteFortUtc = DateTime.MinValue;
        public DateTime LastDeleteFortUtc
        {
            get
            {
                return lastDeleteFortUtc;
            }
            set
            {
                SetProperty(ref lastDeleteFortUtc, value);
            }
        }

        private bool deleteFortSuccess;
        public bool DeleteFortSuccess
        {
            get
            {
                return deleteFortSuccess;
            }
            set
            {
                SetProperty(ref deleteFortSuccess, value);
            }
        }

        private string deleteFortMessage;
        /// <summary>
        /// Written only by OnFortDeleted; after a failure that carries no statuses it keeps its
        /// previous text.
        /// </summary>
        public string DeleteFortMessage
        {
            get
            {
                return deleteFortMessage;
            }
            private set
            {
                SetProperty(ref deleteFortMessage, value);
            }
        }

        /// <summary>
        /// Re-raises the zone getters, which read the profile's CurrentZone and the fort cache and
        /// hold no field of their own, then rebuilds the create/upgrade state.
        /// </summary>
        public void NotifyZoneStatus()
        {
            if (ActiveZone != null)
            {
                ActiveZone.RaiseIsCurrentZoneChanged();
            }

            RaisePropertyChanged(() => CurrentZoneName);
            RaisePropertyChanged(() => CurrentZoneIsKnown);
            RaisePropertyChanged(() => CanCreateBaseInCurrentZone);
            UpdateCreateBaseState();
        }

        /// <summary>
        /// Chooses the panel state in priority order: a create request in flight, then a zone check
        /// in flight, then the idle case. Only the idle case recomputes the availability texts and
        /// the summary; the two busy cases just swap the status text and hide both button groups.
        /// </summary>
        public void UpdateCreateBaseState()
        {
            if (IsCreatingBase)
            {
                CreateBaseStatusText = SettingsStore.Instance.SettingText72;
                ShowCreateBaseButtonsPanel = false;
                ShowUpgradeBaseButtons = false;
            }
            else if (IsCheckingCurrentZone)
            {
                CreateBaseStatusText = SettingsStore.Instance.Setting21Text;
                ShowCreateBaseButtonsPanel = false;
                ShowUpgradeBaseButtons = false;
            }
            else
            {
                // Cleared first, so it stays empty unless forts are available to create.
                BasesAvailableCountText = string.Empty;

                if (HasFortAvailableToCreate)
                {
                    BasesAvailableText = string.Format(SettingsStore.Instance.Setting37Value3, TotalFortsUnused);
                    // Established over established plus unused, joined by a string-table
                    // separator: 3 established and 2 unused give 3, the separator, then 5.
                    BasesAvailableCountText = (TotalFortsEstablished).ToString() + StringTable.GetString(16364) + (TotalFortsEstablished + TotalFortsUnused).ToString();
                }
                else if (!HasHQ)
                {
                    BasesAvailableText = SettingsStore.Instance.Setting38Value3;
                }
                else
                {
                    BasesAvailableText = string.Empty;
                }

                // Both texts are auto-properties that raise nothing themselves, so they are raised
                // here.
                RaisePropertyChanged(() => BasesAvailableText);
                RaisePropertyChanged(() => BasesAvailableCountText);

                // Upgrade needs an existing fort in the current zone and create needs none there,
                // so for a given zone at most one of these first two branches can match.
                if (CanUpgradeBaseInCurrentZone)
                {
                    CreateBaseStatusText = SettingsStore.Instance.Setting36Value3;
                    ShowCreateBaseButtonsPanel = false;
                    ShowUpgradeBaseButtons = true;
                }
                else if (CanCreateBaseInCurrentZone && HasFortAvailableToCreate)
                {
                    CreateBaseStatusText = SettingsStore.Instance.Setting19Value3;
                    ShowCreateBaseButtonsPanel = true;
                    ShowUpgradeBaseButtons = false;
                }
                else
                {
                    // Neither action is possible; the message depends only on whether an HQ fort
                    // exists.
                    if (HasHQ)
                    {
                        CreateBaseStatusText = SettingsStore.Instance.Text55;
                    }
                    else
                    {
                        CreateBaseStatusText = SettingsStore.Instance.Setting35Value3;
                    }

                    ShowCreateBaseButtonsPanel = false;
                    ShowUpgradeBaseButtons = false;
                }

                // The summary comes from the active fort when one is set, otherwise from a fixed
                // settings text.
                if (ActiveFort != null)
                {
                    CreateBaseSummaryText = ActiveFort.PercentFullSummaryText;
                }
                else
                {
                    CreateBaseSummaryText = SettingsStore.Instance.Setting23Value3;
                }
            }

            // Raised on every path, including both busy ones.
            RaisePropertyChanged(() => HasBaseInActiveZone);
        }

        /// <summary>
        /// True whenever the profile has a current zone; the zone checks below all start from this.
        /// </summary>
        public bool CurrentZoneIsKnown
        {
            get
            {
                if (AppContext.Services.Profile.CurrentZone != null)
                    return true;

                return false;
            }
        }

        public string CurrentZoneName
        {
            get
            {
                // Falls back to a settings text when no current zone is known.
                return AppContext.Services.Profile.CurrentZone?.ZoneFullName ?? SettingsStore.Instance.CacheEntry77Text;
            }
        }

        /// <summary>
        /// True when the zone is known and no cached fort has its ZoneId; the local holds true when
        /// that count is 0.
        /// </summary>
        public bool CanCreateBaseInCurrentZone
        {
            get
            {
                if (CurrentZoneIsKnown)
                {
                    var exists = forcCreated.Count(x => x.ZoneId == AppContext.Services.Profile.CurrentZone.ZoneId) <= 0;

                    return exists;
                }

                return false;
            }
        }

        /// <summary>
        /// False when the zone is unknown or any cached fort is an HQ; otherwise true only if a
        /// cached fort already sits in the current zone.
        /// </summary>
        public bool CanUpgradeBaseInCurrentZone
        {
            get
            {
                if (!CurrentZoneIsKnown)
                    return false;

                if (forcCreated.Count(x => x.IsHQ) > 0)
                    return false;

                var checkForExistingBase = forcCreated.Count(x => x.ZoneId == AppContext.Services.Profile.CurrentZone.ZoneId) > 0;

                return checkForExistingBase;
            }
        }

        private bool showCreateBaseButtonsPanel;
        public bool ShowCreateBaseButtonsPanel
        {
            get
            {
                return showCreateBaseButtonsPanel;
            }
            set
            {
                SetProperty(ref showCreateBaseButtonsPanel, value);
            }
        }

        private bool showUpgradeBaseButtons;
        public bool ShowUpgradeBaseButtons
        {
            get
            {
                return showUpgradeBaseButtons;
            }
            set
            {
                SetProperty(ref showUpgradeBaseButtons, value);
            }
        }

        private string createBaseStatusText;
        public string CreateBaseStatusText
        {
            get
            {
                return createBaseStatusText;
            }
            set
            {
                SetProperty(ref createBaseStatusText, value);
            }
        }

        private string createBaseCostText;
        public string CreateBaseCostText
        {
            get
            {
                return createBaseCostText;
            }
            set
            {
                SetProperty(ref createBaseCostText, value);
            }
        }

        private string createBaseSummaryText;
        public string CreateBaseSummaryText
        {
            get
            {
                return createBaseSummaryText;
            }
            set
            {
                SetProperty(ref createBaseSummaryText, value);
            }
        }

        public bool HasBaseInActiveZone
        {
            get
            {
                return ActiveFort != null;
            }
        }

        private bool isCreatingBase;
        public bool IsCreatingBase
        {
            get
            {
                return isCreatingBase;
            }
            set
            {
                // A real change re-raises CanRefresh. NotifyFortStats runs on every assignment,
                // refreshing the fort getters, the button flags and, through NotifyZoneStatus, the
                // panel state.
                if (SetProperty(ref isCreatingBase, value))
                    RaisePropertyChanged(() => CanRefresh);

                NotifyFortStats();
            }
        }

        /// <summary>
        /// These auto-properties are filled by ApplyPlayerForts and announced together by
        /// NotifyFortStats, not by their own setters.
        /// </summary>
        public DateTime LastFortRefreshUtc { get; set; }

        public string HarvestFortsText { get; set; }
        public string TotalFortsPercentFullText { get; set; }
        public bool FortsAreFull { get; set; }

        public int TotalFortsEstablished { get; set; }

        public bool HasHQ { get; set; }

        public bool HasFortEstablished
        {
            get
            {
                return TotalFortsEstablished > 0;
            }
        }

        public bool IsFortReadyToCreate
        {
            get
            {
                return TotalFortsUnused > 0;
            }
        }

        public bool HasFortAvailableToCreate
        {
            get
            {
                return TotalFortsUnused > 0;
            }
        }

        /// <summary>
        /// True while unused forts remain or no HQ exists yet; it decides between the create button
        /// and the zoom-to-all button.
        /// </summary>
        public bool HasFortAvailableOrHqToCreate
        {
            get
            {
                return HasFortAvailableToCreate || !HasHQ;
            }
        }

        public int TotalFortsUnused { get; set; }

        public string BasesAvailableText { get; set; }
        public string BasesAvailableCountText { get; set; }

        /// <summary>
        /// Cache of the last fort list applied; ApplyPlayerForts replaces its contents, and the
        /// zone and HQ checks read it.
        /// </summary>
        private List<Fort> forcCreated = new List<Fort>();

        /// <summary>
        /// Set by RequestPlayerForts and cleared by ProcessForcGetList; while set it blocks a
        /// second request and hides both the create and zoom buttons.
        /// </summary>
        private bool hasBasesLoading;

        /// <summary>
        /// Hidden while a base is being created or forts are loading; otherwise shown exactly when
        /// ShowZoomToAllBasesButton is hidden, since both test HasFortAvailableOrHqToCreate with
        /// opposite results.
        /// </summary>
        public bool ShowCreateBaseButton
        {
            get
            {
                if (IsCreatingBase)
                    return false;

                if (hasBasesLoading)
                    return false;

                if (!HasFortAvailableOrHqToCreate)
                    return false;

                return true;
            }
        }

        public bool ShowZoomToAllBasesButton
        {
            get
            {
                if (IsCreatingBase)
                    return false;

                if (hasBasesLoading)
                    return false;

                if (HasFortAvailableOrHqToCreate)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Raises every fort-derived property in one pass, then runs NotifyZoneStatus, which ends
        /// in UpdateCreateBaseState.
        /// </summary>
        public void NotifyFortStats()
        {
            RaisePropertyChanged(() => LastFortRefreshUtc);
            RaisePropertyChanged(() => HarvestFortsText);
            RaisePropertyChanged(() => TotalFortsPercentFullText);
            RaisePropertyChanged(() => TotalFortsUnused);
            RaisePropertyChanged(() => HasFortEstablished);
            RaisePropertyChanged(() => TotalFortsEstablished);
            RaisePropertyChanged(() => IsFortReadyToCreate);
            RaisePropertyChanged(() => HasHQ);
            RaisePropertyChanged(() => HasFortAvailableToCreate);
            RaisePropertyChanged(() => HasFortAvailableOrHqToCreate);
            RaisePropertyChanged(() => ShowCreateBaseButton);
            RaisePropertyChanged(() => ShowZoomToAllBasesButton);

            NotifyZoneStatus();
        }

        /// <summary>
        /// Replaces the cache, treating a null Forts list as empty, then derives the counts and
        /// texts from it.
        /// </summary>
        public void ApplyPlayerForts(PlayerFortsResponse playerFortsResponse)
        {
            forcCreated.Clear();

            if (playerFortsResponse.Forts != null)
                forcCreated.AddRange(playerFortsResponse.Forts);

            var totalRedCount = forcCreated.Count;

            // Average fill: the summed CurrentAmountInTank divided by the fort count. Tanks of 40
            // and 80 give 120 / 2 = 60.
            var totalPower = forcCreated.Select(x => x.CurrentAmountInTank).Sum();

            double percentFull;

            // Zero forts give 0 instead of dividing 0.0 by 0.0, which would produce NaN.
            if (totalRedCount > 0)
            {
                percentFull = (double)totalPower / (double)totalRedCount;
            }
            else
            {
                percentFull = 0;
            }

            // Exactly one fort uses a fixed text; any other count, zero included, is formatted
            // into a template.
            if (totalRedCount == 1)
                HarvestFortsText = SettingsStore.Instance.Setting18Value3;
            else
                HarvestFortsText = string.Format(SettingsStore.Instance.Setting17Value3, totalRedCount);

            HasHQ = forcCreated.Where(x => x.IsHQ).Count() > 0;

            TotalFortsEstablished = totalRedCount;
            // Formats the average with a format string from the string table and appends a suffix
            // from it.
            TotalFortsPercentFullText = percentFull.ToString(StringTable.GetString(15457)) + StringTable.GetString(15459);
            // The unused count is taken from the response, not derived from the list.
            TotalFortsUnused = playerFortsResponse.TotalFortsUnused;
            LastFortRefreshUtc = DateTime.UtcNow;

            // Needed because the values above are auto-properties that raise nothing on their own.
            NotifyFortStats();
        }

        /// <summary>
        /// Applies the data, then syncs map pins only when the response carries a non-null Forts
        /// list; with a null list the cache is emptied but the pins are left as they were.
        /// </summary>
        public void LoadPlayerForts(PlayerFortsResponse response)
        {
            ApplyPlayerForts(response);

            if (response.Forts is object)
            {
                AppContext.Services.MapPins.SyncForts(response.Forts.ToList());
            }
        }

        /// <summary>
        /// Sets the animation flag around the Harvest call, then records the harvest time from
        /// DateTime.Now in ISO form, clears formations and notifies the HUD. These later steps run
        /// once Harvest returns, whatever the reply; the reply itself goes to OnHarvestResponse.
        /// </summary>
        public void RunHarvest()
        {
            AppContext.GameState.Hud.QreditsWillBeAnimated = true;

            AppContext.Api.DepotClient.Harvest(OnHarvestResponse);

            AppContext.GameState.Hud.QreditsWillBeAnimated = false;
            AppContext.Services.Profile.Settings.LastHarvestUtcStructured = DateTimeHelper.ToIsoString(DateTime.Now);
            AppContext.Services.Profile.ClearFormations();
            AppContext.GameState.Hud.NotifyReadyToHarvest();
        }

        private DateTime lastCreateFortRequestUtc;
        public DateTime LastCreateFortRequestUtc
        {
            get
            {
                return lastCreateFortRequestUtc;
            }
            set
            {
                SetProperty(ref lastCreateFortRequestUtc, value);
            }
        }

        public void CreateBase(Action additionalCallback)
        {
            // Marked busy before sending, so the panel and CanRefresh update at once; the callback
            // clears it on both outcomes.
            IsCreatingBase = true;

            AppContext.Api.DepotClient.CreateFort((result) =>
            {
                IsCreatingBase = false;

                if (result.Success)
                {
                    // The walkthrough step is marked done through a scheduled action rather than
                    // at once; then the caller's callback runs, then any returned fort list is
                    // loaded.
                    AppContext.Services.PropertyNotifier.ScheduleAction(2, 0, () => AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.CreateBaseTapCreate), StringTable.GetString(15565), false);

                    additionalCallback?.Invoke();

                    if (result.PlayerForts != null)
                        LoadPlayerForts(result.PlayerForts);
                }
                else
                {
                    // A failure shows its statuses only when at least one is present.
                    if (result.ResponseStatuses.Count() > 0)
                    {
                        AppContext.GameState.Overlay.DisplayResults(result.ResponseStatuses);
                    }
                }

                // Stamped on both outcomes, so watchers of this property learn the request
                // finished.
                LastCreateFortRequestUtc = DateTime.UtcNow;
            });
        }

        /// <summary>
        /// Same flow as CreateBase but through CreateFortWithRetry, and it refuses up front when
        /// any cached fort is an HQ: an info overlay is shown and no request is sent.
        /// </summary>
        public void CreateBaseAtZone(Action additionalCallback)
        {
            if (forcCreated != null && forcCreated.Count(x => x.IsHQ) > 0)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting32Value3, null);
                return;
            }

            IsCreatingBase = true;

            AppContext.Api.DepotClient.CreateFortWithRetry((result) =>
            {
                IsCreatingBase = false;

                if (result.Success)
                {
                    AppContext.Services.PropertyNotifier.ScheduleAction(2, 0, () => AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.CreateBaseTapCreate), StringTable.GetString(15596), false);

                    additionalCallback?.Invoke();

                    if (result.PlayerForts != null)
                        LoadPlayerForts(result.PlayerForts);
                }
                else
                {
                    if (result.ResponseStatuses.Count() > 0)
                    {
                        AppContext.GameState.Overlay.DisplayResults(result.ResponseStatuses);
                    }
                }

                LastCreateFortRequestUtc = DateTime.UtcNow;
            });
        }

        /// <summary>
        /// Does nothing while a load is pending or the API is disconnected. Otherwise marks
        /// loading, calls NotifyFortStats so the create and zoom buttons hide, shows an upper-cased
        /// status on the map overlay and sends the request, whose reply goes to ProcessForcGetList.
        /// </summary>
        public void RequestPlayerForts()
        {
            if (!hasBasesLoading && AppContext.Api.IsConnected)
            {
                hasBasesLoading = true;

                NotifyFortStats();

                AppContext.GameState.MapOverlay.MapStatusMessage = SettingsStore.Instance.SettingText493.ToUpper();

                AppContext.Api.DepotClient.GetPlayerForts(ProcessForcGetList);
            }
        }

        public void RefreshFortsIfStale()
        {
            // Stale means older than one minute: a refresh 45 seconds ago skips both calls, one 90
            // seconds ago triggers the fort request and a non-forced zone check.
            if (LastFortRefreshUtc < DateTime.UtcNow.AddMinutes(-1))
            {
                RequestPlayerForts();
                RefreshZone(false);
            }
        }

        private bool isCheckingCurrentZone;
        public bool IsCheckingCurrentZone
        {
            get
            {
                return isCheckingCurrentZone;
            }
            set
            {
                // Refreshes CanRefresh only on a real change, but rebuilds the create panel on
                // every assignment.
                if (SetProperty(ref isCheckingCurrentZone, value))
                    RaisePropertyChanged(() => CanRefresh);

                UpdateCreateBaseState();
            }
        }

        /// <summary>
        /// False while either a zone check or a base creation is running.
        /// </summary>
        public bool CanRefresh
        {
            get
            {
                return !IsCheckingCurrentZone && !IsCreatingBase;
            }
        }

        /// <summary>
        /// Acts only when connected. A non-forced call returns early when CheckLocationDuplicated
        /// reports the position unchanged; otherwise the checking flag is set and CheckZonePassedUp
        /// is scheduled, with delayMs 1000 when forced and 1 otherwise.
        /// </summary>
        public void RefreshZone(bool forceCheck = false)
        {
            if (AppContext.Api.IsConnected)
            {
                if (!forceCheck && !CheckLocationDuplicated(AppContext.Services.Location.Latitude, AppContext.Services.Location.Longitude))
                {
                    return;
                }

                IsCheckingCurrentZone = true;

                var delayMs = forceCheck ? 1000 : 1;

                AppContext.Services.PropertyNotifier.ScheduleAction(0, delayMs, CheckZonePassedUp, StringTable.GetString(15506), false);
            }
        }

        private string lastLocation;
        /// <summary>
        /// Returns true when a check should run. An unknown current zone always returns true
        /// without storing the position. Otherwise both coordinates are formatted with one
        /// string-table format and joined; a match with the stored string returns false, a
        /// different string is stored and returns true. Positions that format identically count as
        /// the same, so the format's precision sets how far the device must move.
        /// </summary>
        private bool CheckLocationDuplicated(double currentLatitude, double currentLongitude)
        {
            if (!CurrentZoneIsKnown)
            {
                return true;
            }

            var currentLatLon = currentLatitude.ToString(StringTable.GetString(15527)) + StringTable.GetString(15544) + currentLongitude.ToString(StringTable.GetString(15527));

            if (currentLatLon.Equals(lastLocation))
            {
                return false;
            }

            lastLocation = currentLatLon;

            return true;
        }

        /// <summary>
        /// Back-dates the last refresh by ten minutes so the next RefreshFortsIfStale passes its
        /// one-minute check; it sends no request itself.
        /// </summary>
        public void ForceFortRefresh()
        {
            LastFortRefreshUtc = DateTime.UtcNow.AddMinutes(-10);
        }

        /// <summary>
        /// When a fort is active, sends a delete request for its FortId, with OnFortDeleted
        /// handling the reply; with no active fort it does nothing.
        /// </summary>
        public void Refresh()
        {
            if (ActiveFort != null)
            {
                AppContext.Api.DepotClient.DeleteFort(ActiveFort.FortId, OnFortDeleted);
            }
        }

        /// <summary>
        /// On success, formats the earned amount into HarvestMessage, spins the animation, shows an
        /// info notice when the returned list is null or empty, and schedules LoadPlayerForts
        /// instead of loading at once. On failure the first status message is used if any exists;
        /// with none, HarvestMessage keeps its old text.
        /// </summary>
        private void OnHarvestResponse(HarvestResponse result)
        {
            if (result.Success)
            {
                HarvestMessage = string.Format(SettingsStore.Instance.Text121, result.QreditsEarned);

                AppContext.Services.Animations.Spin();

                if (result.PlayerForts != null)
                {
                    var forts = result.PlayerForts.Forts;

                    if ((forts != null ? forts.Count : 0) == 0)
                        AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.SettingText413, null);

                    AppContext.Services.PropertyNotifier.ScheduleAction(1, 0, () => LoadPlayerForts(result.PlayerForts), StringTable.GetString(15551), false);
                }
            }
            else if (result.ResponseStatuses.Count() > 0)
            {
                HarvestMessage = result.ResponseStatuses.First().Message;
            }

            // Stamped on every reply.
            LastHarvestUtc = DateTime.UtcNow;
        }

        private void ProcessForcGetList(PlayerFortsRootResponse response)
        {
            // Cleared before anything else, so even a failed reply lets RequestPlayerForts send
            // the next attempt.
            hasBasesLoading = false;

            AppContext.GameState.MapOverlay.MapStatusMessage = string.Empty;

            if (response.Success)
            {
                if (response.PlayerForts != null)
                {
                    LoadPlayerForts(response.PlayerForts);

                    var forts = response.PlayerForts.Forts;

                    // Any returned fort at all skips the walkthrough.
                    if ((forts != null ? forts.Count : 0) > 0)
                        AppContext.Tutorial.Walkthrough.Skip();
                }
            }
            else
            {
                DateTime datetime = DateTime.UtcNow;

                // Back-dated ten minutes so the next RefreshFortsIfStale retries.
                LastFortRefreshUtc = datetime.AddMinutes(-10);
            }

            // Runs on both outcomes, so the buttons hidden during loading come back.
            NotifyFortStats();
        }

        /// <summary>
        /// Runs from the action scheduled by RefreshZone; the connection check's reply goes to
        /// CheckZonePassedUp2.
        /// </summary>
        private void CheckZonePassedUp()
        {
            AppContext.Api.SessionClient.CheckConnection(CheckZonePassedUp2);
        }

        /// <summary>
        /// Ends the zone check whatever the reply holds, which reruns UpdateCreateBaseState through
        /// the setter.
        /// </summary>
        private void CheckZonePassedUp2(IResponseBase responseBase)
        {
            IsCheckingCurrentZone = false;
        }

        /// <summary>
        /// On success a null fort list is replaced with an empty one before loading. This way the
        /// cache, the counts and the pins are cleared rather than left stale. On failure the first
        /// status message is read, only when at least one status is present.
        /// </summary>
        private void OnFortDeleted(DeleteFortResponse response)
        {
            if (response.Success)
            {
                DeleteFortSuccess = true;
                DeleteFortMessage = SettingsStore.Instance.Setting63Text;

                if (response.PlayerForts != null)
                {
                    if (response.PlayerForts.Forts == null)
                        response.PlayerForts.Forts = new List<Fort>();

                    LoadPlayerForts(response.PlayerForts);
                }
            }
            else
            {
                DeleteFortSuccess = false;

                if (response.ResponseStatuses.Count() > 0)
                    DeleteFortMessage = response.ResponseStatuses.First().Message;
            }

            // Stamped on both outcomes, so watchers of this property learn the delete request
            // finished.
            LastDeleteFortUtc = DateTime.UtcNow;
        }
    }
}
