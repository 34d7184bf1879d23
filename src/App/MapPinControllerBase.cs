/*
 * Keeps a map's zone and fort pins in step with the map view. A repeating timer tick (OnTimerTick)
 * watches the visible bounds, and when they leave a buffered viewport or the zoom rises it asks
 * the server for the zones in that viewport. Returned zones wait in the pendingZones queue,
 * ProcessZoneQueue drains them in batches of up to MaxPinsPerBatch, and AddZonePins turns them
 * into markers in the zonePins store, while SyncForts keeps the fortPins store aligned with a fort
 * list. Drawing is left to the abstract create, refresh and remove members of a platform subclass,
 * and redraws such as RebuildPins and ScheduleRefresh are posted through
 * AppContext.Services.PropertyNotifier rather than run inline. After pins are drawn or the centre
 * moves, SelectNearestPins picks the zone and fort nearest the map centre and highlights them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;

namespace App
{
    public abstract class MapPinControllerBase
    {
        public const int ZoneSearchCount = 10;
        public const double HalfDegreeStep = 0.5;
        public const double ZoneSearchRadius = 10d;
        /// <summary>
        /// Zoom used for a fresh GPS fix in RestoreFromSessionOrDefaults and for coordinates passed
        /// to SetPendingViewport; FitForts uses its own zoom of 10 for tight clusters.
        /// </summary>
        public const double DefaultZoomLevel = 12d;

        /// <summary>
        /// Cap on how many zones one ProcessZoneQueue call moves from the queue into pins, and the
        /// batch size for off-screen pin removal in RebuildFortPins. The constructor sets it to
        /// 200. It must stay positive, because SplitIntoBatches loops until index times the batch
        /// size passes the item count.
        /// </summary>
        protected int MaxPinsPerBatch;

        /// <summary>
        /// Time the last non-empty zone list was received. OnTimerTick prunes off-screen zone pins
        /// only once the queue is empty and this time is more than 5 seconds old.
        /// </summary>
        private DateTime lastZoneListUtc;
        /// <summary>
        /// View saved by CaptureViewState, or set by SetPendingViewport, and restored by
        /// ApplyPendingCenter. A zoom of 0 or less, as before anything is captured, means there is
        /// nothing to restore.
        /// </summary>
        private LatLong pendingCenter;
        private double pendingZoom;
        /// <summary>
        /// Becomes true once the map has been centred from the saved session or a GPS fix; until
        /// then every timer tick retries the restore.
        /// </summary>
        private bool sessionRestored;
        /// <summary>
        /// Makes the next HasViewChanged treat the bounds as moved and recompute the viewport even
        /// when nothing changed. It is cleared only when that recomputation reports a change, so it
        /// survives ticks where pins are hidden.
        /// </summary>
        private bool forceRefresh;
        /// <summary>
        /// Centre set through SetManualCenter; FitForts starts its longitude band search from it
        /// and skips the search while it is null.
        /// </summary>
        private LatLong manualCenter;
        /// <summary>
        /// Zone pins keyed by label. Lookups build the key with ZoneMarkerBase.FormatZoneKey while
        /// AddZonePins stores under newPin.ZoneLabel, so both must yield the same string for a zone
        /// to be found again.
        /// </summary>
        private IKeyValueStore<string, ZoneMarkerBase> zonePins;
        private IKeyValueStore<string, FortMarkerBase> fortPins;
        /// <summary>
        /// Zones from the last server response waiting to become pins. RequestZoneList refills it
        /// and ProcessZoneQueue drains it one batch per call.
        /// </summary>
        private IBatchQueue<Zone> pendingZones;
        /// <summary>
        /// Bounds and zoom seen on the previous change check, compared field by field in
        /// HasViewChanged to detect movement.
        /// </summary>
        private LatLong lastBoundsNorthWest;
        private LatLong lastBoundsSouthEast;
        private double lastBoundsZoom;
        /// <summary>
        /// MapCenter as read by the last CheckCenterChanged. SelectNearestPins runs later through
        /// the notifier and measures distances from this value, not from the live centre.
        /// </summary>
        private LatLong lastCenter;
        /// <summary>
        /// Repeating dispatcher action that drives OnTimerTick; it is null after StopZoneTimer so
        /// CreateZoneTimer can build a new one.
        /// </summary>
        private IScheduledAction zoneTimer;
        /// <summary>
        /// Time fort mode was last switched on or off. RefreshFortsOnTimer captures the view again
        /// only when this is over 3 seconds old, so a quick toggle keeps the view saved before it.
        /// </summary>
        private DateTime lastFortToggleUtc;
        /// <summary>
        /// Start of the last full tick; with it OnTimerTick does its main work at most once per
        /// second.
        /// </summary>
        private DateTime lastTickUtc;
        /// <summary>
        /// Set when a non-empty zone list arrives and cleared when the off-screen prune runs, so
        /// each response triggers at most one prune.
        /// </summary>
        private bool zonesReceived;
        private bool isProcessingQueue;
        /// <summary>
        /// Centre coordinates used by the last SelectNearestPins run; CheckCenterChanged compares
        /// MapCenter against them.
        /// </summary>
        private double lastCenterLatitude;
        private double lastCenterLongitude;
        /// <summary>
        /// Set after pins are drawn so the next CheckCenterChanged reselects the nearest pins even
        /// if the centre has not moved; SelectNearestPins clears it while pins are visible.
        /// </summary>
        private bool pinsRendered;
        /// <summary>
        /// Deadline after which UpdateLocationState turns location tracking off again;
        /// DateTime.MinValue means no deadline is pending.
        /// </summary>
        private DateTime energyResetUtc;
        /// <summary>
        /// Times of the last location checks that found a fix or found none. UpdateLocationState
        /// rechecks one hour after a known result and one minute after an unknown one.
        /// </summary>
        private DateTime lastLocationKnownUtc;
        private DateTime lastLocationUnknownUtc;
        /// <summary>
        /// locationKnown is the result of the last check; locationEverKnown stays true after the
        /// first fix and ends the quicker 10-second first-check retry.
        /// </summary>
        private bool locationKnown;
        private bool locationEverKnown;
        /// <summary>
        /// Latched true the first time the disabled-location notice is shown, so it appears at most
        /// once per controller.
        /// </summary>
        private bool locationWarningScheduled;

        public abstract void ResetViewport();
        public abstract void SetViewport(double minLatitude, double minLongitude, double maxLatitude, double maxLongitude);
        public abstract void CenterMap(LatLong center, double zoom);
        public abstract LatLong GetCurrentLocation();
        public abstract double GetCurrentZoom();
        public abstract void RedrawPins();
        public abstract void ShowLayer();
        public abstract void HideLayer();
        /// <summary>
        /// Drawing hooks for the platform subclass. This class decides which pins exist and when to
        /// create, refresh or remove them, and all marker work goes through these members.
        /// </summary>
        protected abstract ZoneMarkerBase CreateZonePin(Zone zone);
        protected abstract FortMarkerBase CreateFortPin(Fort fort);
        protected abstract void RefreshZonePin(ZoneMarkerBase pin);
        protected abstract void RemoveZonePin(ZoneMarkerBase pin);
        protected abstract void RefreshFortPin(FortMarkerBase pin);
        protected abstract void RemoveFortPin(FortMarkerBase pin);
        /// <summary>
        /// Called by RebuildFortPins once per removal batch, with delays of 0, 200, 400 and so on.
        /// </summary>
        protected abstract void ScheduleBatch(int delay);
        protected abstract void OnManualCenterChanged(LatLong center);
        protected abstract void ClearPins();

        /// <summary>
        /// Sets the timestamps so the first tick runs at once and creates the three stores, and
        /// only then starts the zone timer, because its tick reads the stores and viewport corners
        /// made before it.
        /// </summary>
        public MapPinControllerBase()
        {
            MaxPinsPerBatch = 200;
            lastZoneListUtc = DateTime.UtcNow;
            // Ten seconds in the past, so the first OnTimerTick passes its one-second throttle
            // straight away.
            lastTickUtc = DateTime.UtcNow.AddSeconds(-10d);
            energyResetUtc = DateTime.MinValue;
            AppContext.Services.Logger.BreakUnlessTracking();

            zonePins = AppContext.Services.Collections.CreateStore<string, ZoneMarkerBase>();
            fortPins = AppContext.Services.Collections.CreateStore<string, FortMarkerBase>();
            pendingZones = AppContext.Services.Collections.CreateCollection<Zone>();
            LastZoneRequestUtc = new DateTime(2010, 1, 1);
            ViewportSouthWest = new LatLong();
            ViewportNorthEast = new LatLong();
            lastBoundsNorthWest = new LatLong();
            lastBoundsSouthEast = new LatLong();
            // Starts at int.MaxValue, the same value UpdateSmallPinMode restores when pins are
            // switched back on.
            TicksSinceZoneRequest = int.MaxValue;
            CreateZoneTimer();
        }

        /// <summary>
        /// Counts throttled ticks without a zone request. OnTimerTick resets it to 0 after each
        /// request and only increments it while it is below int.MaxValue, so it never overflows.
        /// </summary>
        private int TicksSinceZoneRequest { get; set; }

        private DateTime LastZoneRequestUtc { get; set; }

        /// <summary>
        /// Shortcut for AppContext.GameState.MapOverlay; both spellings used in this class reach
        /// the same view model.
        /// </summary>
        protected MapViewModel OverlayView
        {
            get { return AppContext.GameState.MapOverlay; }
        }

        /// <summary>
        /// Set to true by OnTimerTick before each zone request and not cleared in this class, so
        /// after the first request a new one is sent only when HasViewChanged reports a change.
        /// </summary>
        public bool IsRefreshing { get; private set; }

        /// <summary>
        /// Buffered viewport corner written by UpdateViewport: its Latitude holds the upper
        /// latitude and its Longitude the western longitude. The zone request, ProcessZoneQueue and
        /// RebuildFortPins all read it in that sense.
        /// </summary>
        public LatLong ViewportSouthWest { get; set; }

        /// <summary>
        /// Other buffered corner: its Latitude holds the lower latitude and its Longitude the
        /// eastern longitude.
        /// </summary>
        public LatLong ViewportNorthEast { get; set; }

        /// <summary>
        /// Zoom at which the viewport was last computed; HasViewChanged recomputes the viewport
        /// whenever the zoom is 2 or more above this.
        /// </summary>
        public double LastViewZoom { get; set; }

        /// <summary>
        /// Visible map bounds packed in one TrackedLocation: Latitude and Longitude give one
        /// corner, while Altitude and Heading give the other corner's latitude and longitude. A
        /// null value skips change detection and viewport updates.
        /// </summary>
        public virtual TrackedLocation ViewBounds { get; set; }

        public virtual LatLong MapCenter { get; set; }

        public virtual double MapZoom { get; set; }

        /// <summary>
        /// Time the last zone request was sent; MarkStaleIfOld compares against it.
        /// </summary>
        public DateTime LastUpdateUtc { get; private set; }

        public bool AutoCentering { get; set; }

        /// <summary>
        /// Forces the next full tick to recompute the viewport and refetch zones when the last
        /// request is over 10 seconds old. For example, a request 11 seconds ago sets forceRefresh,
        /// while one 9 seconds ago leaves it alone.
        /// </summary>
        public void MarkStaleIfOld()
        {
            if (LastUpdateUtc.AddSeconds(10d) < DateTime.UtcNow)
            {
                forceRefresh = true;
            }
        }

        /// <summary>
        /// Saves the map's current location and zoom so ApplyPendingCenter can return to them, for
        /// example when SetPendingViewport leaves fort mode.
        /// </summary>
        protected void CaptureViewState()
        {
            DateTime start = DateTime.UtcNow;
            pendingCenter = GetCurrentLocation();
            pendingZoom = GetCurrentZoom();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179357));
        }

        protected void ApplyPendingCenter()
        {
            DateTime start = DateTime.UtcNow;
            // Skips centring until a view has been captured; pendingZoom stays 0 before that.
            if (pendingCenter != null && pendingZoom > 0d)
            {
                CenterMap(pendingCenter, pendingZoom);
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179365));
        }

        /// <summary>
        /// Handles the layer becoming visible or hidden. The first visible call centres on the
        /// saved session view or queues a restore, later visible calls set the manual centre, and
        /// hiding only turns AutoCentering off.
        /// </summary>
        public void RestoreSession(MapLayerState state)
        {
            DateTime start = DateTime.UtcNow;
            if (state.IsVisible)
            {
                // Backdating the last unknown check by a day makes the next UpdateLocationState
                // recheck the location at once instead of waiting out its 10-second or one-minute
                // interval.
                if (!locationEverKnown)
                {
                    lastLocationUnknownUtc = DateTime.UtcNow.AddDays(-1d);
                }

                // After the first restore, visibility uses the state's Latitude and Longitude as the
                // manual centre's latitude and longitude.
                if (sessionRestored)
                {
                    SetManualCenter(new LatLong { Latitude = state.Latitude, Longitude = state.Longitude });
                }
                else
                {
                    // Before the first restore the saved session view wins; if there is none, the
                    // choice between a GPS fix and the session is deferred to
                    // RestoreFromSessionOrDefaults through the notifier.
                    SessionState session = AppContext.Services.Profile.Session;
                    if (session != null && session.MapLatLon != null)
                    {
                        sessionRestored = true;
                        CenterMap(session.MapLatLon, session.MapZoom);
                    }
                    else
                    {
                        QueueRestore();
                    }
                }
            }
            else
            {
                AutoCentering = false;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179417));
        }

        /// <summary>
        /// Posts RestoreFromSessionOrDefaults through the property notifier instead of running it
        /// inline; RestoreSession, OnTimerTick and QueueRestoreOnce all use it.
        /// </summary>
        public void QueueRestore()
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(RestoreFromSessionOrDefaults), StringTable.GetString(1179433));
        }

        private void RestoreFromSessionOrDefaults()
        {
            DateTime start = DateTime.UtcNow;
            ILocationTracker defaults = AppContext.Services.Location;
            // When defaults have a fresh fix, their Latitude and Longitude are used as the centre at zoom 12
            // and win over the saved session.
            if (defaults.HasFreshFix)
            {
                sessionRestored = true;
                SetManualCenter(new LatLong { Latitude = defaults.Latitude, Longitude = defaults.Longitude });
                CenterMap(new LatLong { Latitude = defaults.Latitude, Longitude = defaults.Longitude }, DefaultZoomLevel);
            }
            else
            {
                // Without a fix it falls back to the saved session view; with neither,
                // sessionRestored stays false and the next tick tries again.
                SessionState session = AppContext.Services.Profile.Session;
                if (session != null && session.MapLatLon != null)
                {
                    sessionRestored = true;
                    CenterMap(session.MapLatLon, session.MapZoom);
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179452));
        }

        /// <summary>
        /// Only updates the overlay's latitude and longitude text; the map is not moved and the
        /// zoom argument is not used.
        /// </summary>
        protected void SetCenterCoordinates(double latitude, double longitude, double zoom)
        {
            DateTime start = DateTime.UtcNow;
            LatLong center = new LatLong { Latitude = latitude, Longitude = longitude };
            AppContext.GameState.MapOverlay.UpdateLatLonText(center);
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179485));
        }

        /// <summary>
        /// Keeps the timer running: CreateZoneTimer either builds a timer when none exists or
        /// reschedules the live one. A timer that has been cancelled but not cleared is left alone.
        /// </summary>
        public void RestartZoneTimer()
        {
            DateTime start = DateTime.UtcNow;
            if (zoneTimer == null || !zoneTimer.IsCancelled)
            {
                CreateZoneTimer();
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179489));
        }

        public void CreateZoneTimer()
        {
            DateTime start = DateTime.UtcNow;
            if (zoneTimer == null && AppContext.Services.PropertyNotifier != null)
            {
                // The values 0 and 200 go to the dispatcher unchanged; the action repeats until
                // StopZoneTimer cancels it.
                zoneTimer = AppContext.Services.PropertyNotifier.CreateAction(0, 200, StringTable.GetString(1179508));
                zoneTimer.IsRepeating = true;
            }

            // zoneTimer is still null here if the dispatcher was missing, so scheduling is then
            // skipped.
            if (zoneTimer != null && !zoneTimer.IsCancelled)
            {
                zoneTimer.Schedule(new Action(OnTimerTick));
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179534));
        }

        /// <summary>
        /// Cancels and drops the timer so a later CreateZoneTimer or RestartZoneTimer builds a
        /// fresh one.
        /// </summary>
        public void StopZoneTimer()
        {
            DateTime start = DateTime.UtcNow;
            if (zoneTimer != null)
            {
                zoneTimer.Cancel();
                zoneTimer = null;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179546));
        }

        /// <summary>
        /// Switches the overlay into fort mode and posts a full redraw. It does nothing when fort
        /// mode is already on, so the view captured on entry is not overwritten.
        /// </summary>
        public void RefreshFortsOnTimer()
        {
            if (AppContext.GameState.MapOverlay.ShowingForts)
            {
                return;
            }

            DateTime start = DateTime.UtcNow;
            AppContext.GameState.MapOverlay.ShowingForts = true;
            // The view is captured only if fort mode was last toggled over 3 seconds ago; a toggle
            // within 3 seconds keeps the earlier saved view.
            if (lastFortToggleUtc < DateTime.UtcNow.AddSeconds(-3d))
            {
                CaptureViewState();
            }
            lastFortToggleUtc = DateTime.UtcNow;
            RebuildPins();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179543));
        }

        /// <summary>
        /// Leaves fort mode and small-pin mode and returns the map to a view: the coordinates
        /// passed in at zoom 12, or otherwise the view CaptureViewState saved. With force true the
        /// zone pins are refreshed even when fort mode was already off.
        /// </summary>
        public void SetPendingViewport(double latitude = 0d, double longitude = 0d, bool force = false)
        {
            DateTime start = DateTime.UtcNow;
            AppContext.GameState.MapOverlay.ShowingSmallPins = false;
            if (AppContext.GameState.MapOverlay.ShowingForts | force)
            {
                AppContext.GameState.MapOverlay.ShowingForts = false;
                lastFortToggleUtc = DateTime.UtcNow;
                ScheduleRefresh();
            }

            // Both coordinates must be non-zero to count as given, so a point with latitude or
            // longitude exactly 0 falls back to the saved view.
            if (latitude != 0d && longitude != 0d)
            {
                pendingCenter = new LatLong { Latitude = latitude, Longitude = longitude };
                pendingZoom = DefaultZoomLevel;
            }

            ApplyPendingCenter();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179577));
        }

        /// <summary>
        /// Runs on each timer firing. It retries the session restore until that succeeds, then, at
        /// most once per second, checks the view, requests zones, and either drains the queue or
        /// prunes off-screen pins. On every firing it also checks whether the centre moved.
        /// </summary>
        protected virtual void OnTimerTick()
        {
            DateTime start = DateTime.UtcNow;
            string tickId = Guid.NewGuid().ToString();

            // The restore is tried only while a profile session is active; the centring itself is
            // posted through the notifier.
            if (!sessionRestored)
            {
                TraceWriter.WriteTrace(ProgramTraceType.MapTimer, tickId + StringTable.GetString(1179589));
                if (AppContext.Services.Profile.IsSessionActive)
                {
                    SessionState session = AppContext.Services.Profile.Session;
                    if (session != null && session.MapLatLon != null)
                    {
                        sessionRestored = true;
                        AppContext.Services.PropertyNotifier.Notify(() => CenterMap(session.MapLatLon, session.MapZoom), StringTable.GetString(1179592));
                    }
                    else
                    {
                        QueueRestore();
                    }
                }
            }

            // Throttle: the one-second gap is measured from the start of the last full tick,
            // however often the timer fires.
            if ((DateTime.UtcNow - lastTickUtc).TotalSeconds > 1d)
            {
                lastTickUtc = DateTime.UtcNow;
                // HasViewChanged runs on every full tick, even when offline, because it also
                // updates location state, pin visibility and the viewport.
                bool viewChanged = HasViewChanged(tickId);

                // A request goes out only while connected and with pins visible, and then only
                // when the view changed or no refresh has started yet.
                if (AppContext.Api.IsConnected && (viewChanged || !IsRefreshing))
                {
                    if (PinsVisible)
                    {
                        bool wasRefreshing = IsRefreshing;
                        IsRefreshing = true;
                        TraceWriter.WriteTrace(ProgramTraceType.MapTimer, tickId + StringTable.GetString(1179630) + wasRefreshing.ToString());
                        RequestZoneList();
                        TicksSinceZoneRequest = 0;
                    }
                }
                else if (TicksSinceZoneRequest < int.MaxValue)
                {
                    TicksSinceZoneRequest++;
                }

                // Queued zones take priority: pruning is considered only once the queue is empty.
                if (pendingZones.Count > 0)
                {
                    if (!isProcessingQueue)
                    {
                        ProcessZoneQueue();
                    }
                }
                else if (zonesReceived && lastZoneListUtc < DateTime.UtcNow.AddSeconds(-5d))
                {
                    zonesReceived = false;
                    RebuildFortPins();
                }
            }

            CheckCenterChanged();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178642));
        }

        /// <summary>
        /// Decides pin visibility: pins are hidden below zoom 10 or while the navigation stack is
        /// not empty, and shown otherwise. Turning pins back on forces a refresh, recomputes the
        /// viewport and resets the tick counter. Returns the resulting visibility.
        /// </summary>
        public bool UpdateSmallPinMode()
        {
            DateTime start = DateTime.UtcNow;
            if (MapZoom < 10d)
            {
                PinsVisible = false;
            }
            else if (!AppContext.Services.Navigation.IsStackEmpty)
            {
                PinsVisible = false;
            }
            else if (!PinsVisible)
            {
                PinsVisible = true;
                forceRefresh = true;
                UpdateViewport();
                TicksSinceZoneRequest = int.MaxValue;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178657));
            return PinsVisible;
        }

        /// <summary>
        /// Returns true when the zone viewport was recomputed with pins visible in zone mode, which
        /// tells OnTimerTick to send a new zone request. Identical bounds and zoom give false
        /// straight away unless forceRefresh is set.
        /// </summary>
        private bool HasViewChanged(string tickId)
        {
            DateTime start = DateTime.UtcNow;
            bool changed = false;
            UpdateLocationState();
            // Zone pins are in play outside fort mode, or in fort mode while small pins are shown.
            bool zonePinsShown = !AppContext.GameState.MapOverlay.ShowingForts || AppContext.GameState.MapOverlay.ShowingSmallPins;
            TrackedLocation bounds = ViewBounds;

            if (bounds != null)
            {
                // Exact double comparison: any movement at all, even a tiny pan, updates the
                // stored bounds and re-evaluates visibility.
                if (!forceRefresh
                    && lastBoundsNorthWest.Latitude == bounds.Latitude
                    && lastBoundsNorthWest.Longitude == bounds.Longitude
                    && lastBoundsSouthEast.Latitude == bounds.Altitude
                    && lastBoundsSouthEast.Longitude == bounds.Heading
                    && lastBoundsZoom == MapZoom)
                {
                    changed = false;
                }
                else
                {
                    lastBoundsNorthWest.Latitude = bounds.Latitude;
                    lastBoundsNorthWest.Longitude = bounds.Longitude;
                    lastBoundsSouthEast.Latitude = bounds.Altitude;
                    lastBoundsSouthEast.Longitude = bounds.Heading;
                    lastBoundsZoom = MapZoom;
                    UpdateSmallPinMode();

                    if (PinsVisible & zonePinsShown)
                    {
                        // Zooming in by two levels or more recomputes the viewport even if the
                        // view still lies inside it. For example, LastViewZoom 12 with zoom 14
                        // recomputes, while zoom 13.5 does not. Zooming out is caught by the edge
                        // test below instead.
                        if (lastBoundsZoom - 2d >= LastViewZoom)
                        {
                            UpdateViewport();
                            TraceWriter.WriteTrace(ProgramTraceType.MapTimer, tickId + StringTable.GetString(1178697));
                            changed = true;
                        }
                        else if (forceRefresh
                            || bounds.Latitude > ViewportSouthWest.Latitude
                            || bounds.Longitude < ViewportSouthWest.Longitude
                            || bounds.Altitude < ViewportNorthEast.Latitude
                            || bounds.Heading > ViewportNorthEast.Longitude)
                        {
                            TraceWriter.WriteTrace(ProgramTraceType.MapTimer, tickId + StringTable.GetString(1178725) + forceRefresh.ToString());
                            UpdateViewport();
                            // forceRefresh is cleared only here, after it has produced a
                            // recomputed viewport with pins visible.
                            changed = PinsVisible;
                            if (changed)
                            {
                                forceRefresh = false;
                            }
                        }
                        else
                        {
                            changed = false;
                        }
                    }
                }
            }

            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178772));
            return changed;
        }

        /// <summary>
        /// Asks the server for zones inside the buffered viewport and, in the callback, replaces
        /// the pending queue with the result. No pins are created here; OnTimerTick hands the queue
        /// to ProcessZoneQueue on later ticks.
        /// </summary>
        public void RequestZoneList()
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakIfTracking();
            OverlayView.MaxPinsReached = false;

            // Skips the request while all four viewport coordinates are 0.
            if (ViewportSouthWest.Latitude != 0d
                || ViewportSouthWest.Longitude != 0d
                || ViewportNorthEast.Latitude != 0d
                || ViewportNorthEast.Longitude != 0d)
            {
                DateTime requestTimeUtc = DateTime.UtcNow;
                LastUpdateUtc = requestTimeUtc;
                OverlayView.BeginPinDownload(requestTimeUtc);
                // Arguments go as upper latitude, lower latitude, western longitude and eastern
                // longitude, following how UpdateViewport fills the corners.
                AppContext.Api.SessionClient.FetchZonesInBounds(
                    ViewportSouthWest.Latitude,
                    ViewportNorthEast.Latitude,
                    ViewportSouthWest.Longitude,
                    ViewportNorthEast.Longitude,
                    new ResultCallback<ZoneListResponse>(response =>
                    {
                        AppContext.Services.Logger.BreakIfTracking();
                        OverlayView.EndPinDownload(requestTimeUtc);
                        // A null or empty result leaves the previous queue and zonesReceived
                        // untouched, so it triggers no prune.
                        if (response == null || response.Zones == null || response.Zones.Count <= 0)
                        {
                            return;
                        }

                        try
                        {
                            // The queue is cleared first, so zones from an older response that
                            // were not yet processed are dropped in favour of the new list.
                            pendingZones.Reset();
                            foreach (Zone zone in response.Zones)
                            {
                                // A zone that TryAppend refuses is skipped; with a debugger
                                // attached, execution stops there.
                                if (!pendingZones.TryAppend(zone, 50, 5) && Debugger.IsAttached)
                                {
                                    Debugger.Break();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1175858) + ex.Message);
                            if (Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                        }

                        // These are set even if filling the queue threw part way, so the prune
                        // timer and the pin count still advance.
                        zonesReceived = true;
                        lastZoneListUtc = DateTime.UtcNow;
                        OverlayView.SetAddingPinCount(response.Zones.Count);
                        OverlayView.LastZoneListModifiedUtc = DateTime.UtcNow;
                    }));
            }

            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178815));
        }

        /// <summary>
        /// Moves up to MaxPinsPerBatch zones that lie inside the buffered viewport from the queue
        /// into pins through AddZonePins. Zones taken from outside the viewport are discarded, not
        /// requeued. With pins hidden the whole queue is emptied.
        /// </summary>
        public void ProcessZoneQueue()
        {
            List<Zone> zones = null;
            DateTime start = DateTime.UtcNow;
            try
            {
                if (pendingZones.Count > 0)
                {
                    if (PinsVisible)
                    {
                        zones = new List<Zone>();
                        Zone zone = null;
                        while (pendingZones.TryTake(out zone, 50, 5))
                        {
                            // Inside test with ViewportSouthWest.Latitude as the upper latitude
                            // and ViewportNorthEast.Latitude as the lower one. For example, with
                            // corners 40.25/-74.375 and 39.95/-73.925, a zone at 40.1, -74.0 is
                            // kept and one at 40.3 is dropped.
                            if ((double)zone.Latitude <= ViewportSouthWest.Latitude
                                && (double)zone.Latitude >= ViewportNorthEast.Latitude
                                && (double)zone.Longitude >= ViewportSouthWest.Longitude
                                && (double)zone.Longitude <= ViewportNorthEast.Longitude)
                            {
                                zones.Add(zone);
                            }

                            // Stops after MaxPinsPerBatch kept zones and leaves the rest queued
                            // for later calls; for example, 500 in-view zones take three calls at
                            // 200 per batch.
                            if (zones.Count >= MaxPinsPerBatch)
                            {
                                break;
                            }
                        }

                        OverlayView.SetAddingPinCount(pendingZones.Count);
                        AddZonePins(zones);
                    }
                    else
                    {
                        pendingZones.Reset();
                    }
                }

                OverlayView.SetAddingPinCount(0);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1178828) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            finally
            {
                // Cleared in finally, so a failure here does not block later ticks from draining
                // the queue.
                isProcessingQueue = false;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178832));
        }

        /// <summary>
        /// Schedules SelectNearestPins when pins or forts are shown and either the centre has moved
        /// since the last selection or pins were just drawn.
        /// </summary>
        private void CheckCenterChanged()
        {
            lastCenter = MapCenter;
            if ((PinsVisible || OverlayView.ShowingForts) && lastCenter != null)
            {
                if (lastCenterLatitude != lastCenter.Latitude
                    || lastCenterLongitude != lastCenter.Longitude
                    || pinsRendered)
                {
                    AppContext.Services.PropertyNotifier.ScheduleAction(0, 10, new Action(SelectNearestPins), StringTable.GetString(1178852), true);
                }
            }
        }

        /// <summary>
        /// Finds the zone nearest the saved centre and the matching fort, marks them active on the
        /// overlay and highlights their pins; any exception is traced and leaves the selection as
        /// it was.
        /// </summary>
        private void SelectNearestPins()
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                Zone nearestZone = null;
                lastCenterLatitude = lastCenter.Latitude;
                lastCenterLongitude = lastCenter.Longitude;

                if (PinsVisible)
                {
                    pinsRendered = false;
                    // Zones are searched only when zone pins are shown; in plain fort mode
                    // nearestZone stays null and the fort is picked by distance instead.
                    if (!OverlayView.ShowingForts || OverlayView.ShowingSmallPins)
                    {
                        List<Zone> zones = GetAllZones();
                        if (zones.Count() > 0)
                        {
                            // The nearest zone is chosen by a distance from GeoDistance.GetDistance
                            // with latitude as X and longitude as Y. The result decides which zone
                            // and fort get highlighted.
                            var distances = zones.Select(zone => new
                            {
                                Zone = zone,
                                Distance = GeoDistance.GetDistance(
                                    new Vector2D { X = (double)zone.Latitude, Y = (double)zone.Longitude },
                                    new Vector2D { X = lastCenterLatitude, Y = lastCenterLongitude },
                                    DistanceUnit.Miles)
                            }).ToList();
                            // The list is non-empty here, so First cannot fail, and because
                            // OrderBy is stable, equal distances keep the earlier zone.
                            nearestZone = distances.OrderBy(item => item.Distance).First().Zone;
                        }
                    }
                }

                if (AppContext.GameState.MapOverlay.ShowingForts)
                {
                    List<Fort> forts = GetAllForts();
                    if (forts.Count() > 0)
                    {
                        // With a nearest zone, the chosen fort is the one in that zone, not the
                        // nearest fort; if that zone has no fort, the fort selection is cleared.
                        if (nearestZone != null)
                        {
                            Fort zoneFort = forts.Where(fort => fort.ZoneId == nearestZone.ZoneId).FirstOrDefault();
                            if (zoneFort != null)
                            {
                                OverlayView.SetActiveFort(zoneFort);
                                SelectFortPin(zoneFort.FortId);
                            }
                            else
                            {
                                OverlayView.ClearActiveFort();
                                // Passing 0 removes every fort highlight and then highlights only
                                // a fort whose FortId is 0.
                                SelectFortPin(0);
                            }
                        }
                        else
                        {
                            var fortDistances = forts.Select(fort => new
                            {
                                Fort = fort,
                                Distance = GeoDistance.GetDistance(
                                    new Vector2D { X = (double)fort.Latitude, Y = (double)fort.Longitude },
                                    new Vector2D { X = lastCenterLatitude, Y = lastCenterLongitude },
                                    DistanceUnit.Miles)
                            }).ToList();
                            var nearestFort = fortDistances.OrderBy(item => item.Distance).First();
                            OverlayView.SetActiveFort(nearestFort.Fort);
                            SelectFortPin(nearestFort.Fort.FortId);
                        }
                    }
                    else
                    {
                        OverlayView.ClearActiveFort();
                        SelectFortPin(0);
                    }
                }

                // nearestZone is null when pins are hidden, zone pins are not shown or no zones
                // exist, and then the active zone is cleared.
                if (nearestZone == null)
                {
                    OverlayView.ClearActiveZone();
                }
                else
                {
                    OverlayView.SetActiveZone(nearestZone);
                    SelectZonePin(nearestZone.ZoneId);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1178893) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178897));
        }

        /// <summary>
        /// Widens the visible bounds by a zoom-dependent fraction of their size to form the
        /// buffered viewport, then caps it at a 2-by-2-degree box when its latitude span exceeds 2.
        /// </summary>
        private void UpdateViewport()
        {
            DateTime start = DateTime.UtcNow;
            TrackedLocation bounds = ViewBounds;
            if (bounds != null)
            {
                // Buffer fraction: 0.25 between zooms 12.5 and 13.5, one sixth between 12 and
                // 12.5, and 0.125 below 12. Every other zoom gets 0.5, including zooms above 13.5
                // and exactly 12, 12.5 or 13.5.
                double factor = 0.5;
                if (MapZoom < 13.5 && MapZoom > 12.5)
                {
                    factor = 0.25;
                }
                else if (MapZoom < 12.5 && MapZoom > 12d)
                {
                    factor = 0.16666666666666666;
                }
                else if (MapZoom < 12d)
                {
                    factor = 0.125;
                }

                // Example at zoom 13 (fraction 0.25): bounds 40.2/-74.3 and 40.0/-74.0 give
                // buffers of 0.05 and 0.075, so the corners become 40.25/-74.375 and
                // 39.95/-73.925.
                double latitudeBuffer = Math.Abs(bounds.Latitude - bounds.Altitude) * factor;
                double longitudeBuffer = Math.Abs(bounds.Heading - bounds.Longitude) * factor;
                ViewportSouthWest.Latitude = bounds.Latitude + latitudeBuffer;
                ViewportSouthWest.Longitude = bounds.Longitude - longitudeBuffer;
                ViewportNorthEast.Latitude = bounds.Altitude - latitudeBuffer;
                ViewportNorthEast.Longitude = bounds.Heading + longitudeBuffer;
                LastViewZoom = MapZoom;

                // A latitude span over 2 degrees is replaced by a box 1 degree either side of the
                // centre in both axes; for example, latitudes 43 and 40 become 42.5 and 40.5.
                if (ViewportSouthWest.Latitude - ViewportNorthEast.Latitude > 2d)
                {
                    double centerLatitude = (ViewportSouthWest.Latitude + ViewportNorthEast.Latitude) / 2d;
                    double centerLongitude = (ViewportSouthWest.Longitude + ViewportNorthEast.Longitude) / 2d;
                    ViewportSouthWest.Latitude = centerLatitude + 1d;
                    ViewportNorthEast.Latitude = centerLatitude - 1d;
                    ViewportSouthWest.Longitude = centerLongitude - 1d;
                    ViewportNorthEast.Longitude = centerLongitude + 1d;
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178928));
        }

        /// <summary>
        /// Cuts items into consecutive lists of batchSize. The loop runs while index times
        /// batchSize does not exceed the count, so 5 items in batches of 2 give [0,1], [2,3] and
        /// [4]. 4 items give two full lists and a trailing empty one, and 0 items give one empty
        /// list. batchSize must be positive.
        /// </summary>
        protected List<List<T>> SplitIntoBatches<T>(List<T> items, int batchSize)
        {
            DateTime start = DateTime.UtcNow;
            int count = items.Count;
            List<List<T>> batches = new List<List<T>>();
            int index = 0;
            while (!(index * batchSize > count))
            {
                batches.Add(items.Skip(index * batchSize).Take(batchSize).ToList());
                index++;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178944));
            return batches;
        }

        /// <summary>
        /// Runs after a delay set by UpdateLocationState and shows the disabled-location notice
        /// only if location providers are still off at that moment.
        /// </summary>
        private void ShowLocationWarning()
        {
            if (!locationWarningScheduled)
            {
                if (!AppContext.Services.Location.AreLocationProvidersOff)
                {
                    return;
                }

                locationWarningScheduled = true;
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.LocationServicesDisabled, null);
            }
        }

        /// <summary>
        /// Turns location tracking on and sets a five-minute deadline; after that,
        /// UpdateLocationState turns tracking off again unless a shooter has been created.
        /// </summary>
        public void DelayReset()
        {
            AppContext.Services.Location.IsEnabled = true;
            energyResetUtc = DateTime.UtcNow.AddMinutes(5d);
        }

        /// <summary>
        /// Refreshes the overlay's location error and the known or unknown state on each full tick.
        /// It rechecks the location only when a check is due, and on other ticks it handles the
        /// tracking shutdown set up by DelayReset. Returns whether the last check found a fix.
        /// </summary>
        private bool UpdateLocationState()
        {
            AppContext.GameState.MapOverlay.Reset();
            ILocationTracker defaults = AppContext.Services.Location;
            // The warning is scheduled on each tick while providers are off and the notice has not
            // been shown; ShowLocationWarning's own flag check stops repeats.
            if (!locationWarningScheduled && defaults.AreLocationProvidersOff)
            {
                AppContext.Services.PropertyNotifier.ScheduleAction(15, 0, new Action(ShowLocationWarning), StringTable.GetString(1178950), true);
            }

            // The overlay error should be empty exactly when a fresh fix exists; when the two
            // disagree, for example because a fix arrived while the error is still shown, a
            // recheck is forced.
            bool stateMismatch = defaults.HasFreshFix != string.IsNullOrEmpty(AppContext.GameState.MapOverlay.CurrentLocationUnknownError);
            DateTime start = DateTime.UtcNow;
            // Recheck intervals: one hour after a known result, one minute after an unknown one,
            // and 10 seconds until a first fix has ever been seen.
            bool knownExpired = locationKnown && DateTime.UtcNow > lastLocationKnownUtc.AddHours(1d);
            bool unknownExpired = !locationKnown && DateTime.UtcNow > lastLocationUnknownUtc.AddMinutes(1d);
            bool firstCheckDue = !locationEverKnown && DateTime.UtcNow > lastLocationUnknownUtc.AddSeconds(10d);

            // Any one reason triggers a recheck; locationKnown is reset first and set again only
            // when a fresh fix exists.
            if (stateMismatch | knownExpired | unknownExpired | firstCheckDue)
            {
                locationKnown = false;
                if (defaults.HasFreshFix)
                {
                    locationEverKnown = true;
                    AppContext.GameState.MapOverlay.CurrentLocationUnknownError = null;
                    locationKnown = true;
                }
                else if (defaults.AreLocationProvidersOff)
                {
                    AppContext.GameState.MapOverlay.CurrentLocationUnknownError = SettingsStore.Strings.LocationPermissionDenied;
                }
                else
                {
                    AppContext.GameState.MapOverlay.CurrentLocationUnknownError = SettingsStore.Strings.LocationUnavailable;
                }

                if (locationKnown)
                {
                    lastLocationKnownUtc = DateTime.UtcNow;
                }
                else
                {
                    lastLocationUnknownUtc = DateTime.UtcNow;
                }
            }
            else if (energyResetUtc > DateTime.MinValue
                && energyResetUtc < DateTime.UtcNow
                && !AppContext.GameState.IsShooterCreated)
            {
                AppContext.Services.Location.IsEnabled = false;
                energyResetUtc = DateTime.MinValue;
            }

            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1178976));
            return locationKnown;
        }

        /// <summary>
        /// Handles a selection by key. Returns false for empty or unknown keys and on any
        /// exception, and otherwise the result of the zone or fort handler; a known key matching
        /// neither prefix also returns false.
        /// </summary>
        protected bool ProcessMapTarget(string key)
        {
            try
            {
                DateTime start = DateTime.UtcNow;
                bool result = false;
                if (!string.IsNullOrEmpty(key))
                {
                    // Keys are accepted only if they are already a zone or fort pin key. The key's
                    // prefix (ZoneMarkerBase.FormatZoneKey or FortMarkerBase.FormatKey) then
                    // decides which handler runs.
                    bool found = zonePins.Entries.ContainsKey(key) || fortPins.Entries.ContainsKey(key);
                    if (!found)
                    {
                        AppContext.Services.Animations.FadeIn();
                        return false;
                    }

                    AppContext.Services.Animations.ResetPose();
                    if (key.StartsWith(StringTable.GetString(1175970), StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = SelectZoneByKey(key);
                    }
                    else if (key.StartsWith(StringTable.GetString(1175968), StringComparison.CurrentCultureIgnoreCase))
                    {
                        result = SelectFortByKey(key);
                    }
                }
                AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179004));
                return result;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1179022) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return false;
            }
        }

        /// <summary>
        /// In fort mode zone keys are accepted without changing the selection. Otherwise it returns
        /// whether a pin exists for the key, applying that pin's zone to the overlay.
        /// </summary>
        private bool SelectZoneByKey(string key)
        {
            if (OverlayView.ShowingForts)
            {
                return true;
            }

            DateTime start = DateTime.UtcNow;
            ZoneMarkerBase pin = zonePins.Get(key);
            if (pin != null)
            {
                AppContext.GameState.MapOverlay.ApplyZoneSelection(pin.Zone);
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179026));
            return pin != null;
        }

        /// <summary>
        /// Looks up the zone through its pin key; returns null when the zone has no pin or the
        /// lookup throws.
        /// </summary>
        public Zone GetZoneById(int zoneId)
        {
            try
            {
                ZoneMarkerBase pin = zonePins.Get(ZoneMarkerBase.FormatZoneKey(zoneId));
                if (pin != null)
                {
                    return pin.Zone;
                }
                return null;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1179044) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return null;
            }
        }

        /// <summary>
        /// Snapshot of the zones behind all current zone pins; an exception yields an empty list
        /// instead.
        /// </summary>
        public List<Zone> GetAllZones()
        {
            try
            {
                DateTime start = DateTime.UtcNow;
                List<Zone> zones = zonePins.Entries.Values.Select(pin => pin.Zone).ToList();
                AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179080));
                return zones;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1179100) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return new List<Zone>();
            }
        }

        /// <summary>
        /// Snapshot of the forts behind all fort pins. Unlike GetAllZones, it does not catch
        /// exceptions.
        /// </summary>
        public List<Fort> GetAllForts()
        {
            DateTime start = DateTime.UtcNow;
            List<Fort> forts = fortPins.Entries.Values.Select(pin => pin.Fort).ToList();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1179104));
            return forts;
        }

        /// <summary>
        /// Merges one zone's new data into the pin already shown for it and keeps the zone's fort
        /// pin in step. A zone without a pin is not added.
        /// </summary>
        public void ApplyZoneUpdate(Zone zone)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                ZoneMarkerBase pin = zonePins.Get(ZoneMarkerBase.FormatZoneKey(zone.ZoneId));
                if (pin != null)
                {
                    Zone existing = pin.Zone;
                    bool controlChanged = false;
                    // Compared before the copy below overwrites ControlState, so the change is
                    // still detectable.
                    if (existing.ControlState != zone.ControlState)
                    {
                        controlChanged = true;
                    }

                    // Fields are copied into the existing Zone object, so the pin and anything
                    // else holding that object see the update without a new pin.
                    existing.CapturedByCodename = zone.CapturedByCodename;
                    existing.CapturedByPlayerId = zone.CapturedByPlayerId;
                    existing.ControlState = zone.ControlState;
                    existing.DateCapturedUTC = zone.DateCapturedUTC;
                    existing.DistanceOffsetMiles = zone.DistanceOffsetMiles;
                    existing.FacelessCount = zone.FacelessCount;
                    existing.LeaderCodename = zone.LeaderCodename;
                    existing.LeaderPlayerId = zone.LeaderPlayerId;
                    existing.LeaderSinceDateUTC = zone.LeaderSinceDateUTC;
                    existing.LegionCount = zone.LegionCount;
                    existing.SwarmCount = zone.SwarmCount;

                    // Only a change of control state reruns AddZonePins on the dispatcher, which
                    // gives the pin a chance to redraw through its ZoneChanged check.
                    if (controlChanged)
                    {
                        AppContext.Services.PropertyNotifier.Dispatch(() => AddZonePins(new List<Zone> { existing }), StringTable.GetString(1179124));
                    }
                }

                // The fort is found by zone id among all fort pins; a redraw of every pin follows
                // only when its recorded control state differs.
                FortMarkerBase fortPin = fortPins.Entries.Values.Where(p => p.Fort.ZoneId == zone.ZoneId).FirstOrDefault();
                if (fortPin != null && fortPin.Fort.ZoneControlState != zone.ControlState)
                {
                    fortPin.Fort.ZoneControlState = zone.ControlState;
                    RebuildPins();
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176088) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176108));
        }

        /// <summary>
        /// Turns a list of zones into pins. Known zones update their pin, new zones get a created
        /// pin stored by label, and the pins that need drawing are posted to RenderZonePins. The
        /// passed list is emptied in the process.
        /// </summary>
        public void AddZonePins(List<Zone> zones)
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakIfTracking();
            List<ZoneMarkerBase> pinsToRender = new List<ZoneMarkerBase>();
            // Reported before the loop, because the loop removes each zone from the list.
            AppContext.GameState.MapOverlay.UpdateMaxPinsReached(zones.Count);

            Zone zone = zones.FirstOrDefault();
            while (zone != null)
            {
                // Removing the zone before the try means a zone that throws is still consumed, so
                // the loop always reaches the end.
                zones.Remove(zone);
                try
                {
                    string key = ZoneMarkerBase.FormatZoneKey(zone.ZoneId);
                    ZoneMarkerBase existingPin = zonePins.Get(key);
                    // A known zone is queued for redraw only if ZoneChanged is true after the new
                    // zone is assigned.
                    if (existingPin != null)
                    {
                        existingPin.Zone = zone;
                        if (existingPin.ZoneChanged)
                        {
                            pinsToRender.Add(existingPin);
                        }
                        TraceWriter.WriteTrace(ProgramTraceType.Pins, existingPin.ZoneLabel + StringTable.GetString(1176114));
                    }
                    else
                    {
                        ZoneMarkerBase newPin = CreateZonePin(zone);
                        TraceWriter.WriteTrace(ProgramTraceType.Pins, newPin.ZoneLabel + StringTable.GetString(1176154));
                        // When an entry already exists under the label, the update function
                        // ResolvePin returns that existing pin, so the new one is not kept.
                        ZoneMarkerBase storedPin = zonePins.AddOrUpdate(newPin.ZoneLabel, newPin, (pinKey, current) => ResolvePin(current, newPin));
                        // Different hash codes mean the stored pin is not the new one, so it is
                        // not queued for drawing; only a pin that was actually stored is rendered.
                        if (storedPin.GetHashCode() != newPin.GetHashCode())
                        {
                            if (AppContext.Services.Session.RetryCount != 3 && Debugger.IsAttached)
                            {
                                Debugger.Break();
                            }
                        }
                        else
                        {
                            pinsToRender.Add(newPin);
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176186) + ex.Message);
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
                zone = zones.FirstOrDefault();
            }

            if (pinsToRender.Count > 0)
            {
                AppContext.Services.PropertyNotifier.Notify<List<ZoneMarkerBase>>(new Action<List<ZoneMarkerBase>>(RenderZonePins), pinsToRender, StringTable.GetString(1176206));
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176206));
        }

        /// <summary>
        /// Conflict rule for AddOrUpdate: the pin already in the store always wins. A trace is
        /// written unless Session.RetryCount is 3.
        /// </summary>
        private ZoneMarkerBase ResolvePin(ZoneMarkerBase existing, ZoneMarkerBase added)
        {
            if (AppContext.Services.Session.RetryCount != 3)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                TraceWriter.WriteTrace(ProgramTraceType.Pins, existing.ZoneLabel + StringTable.GetString(1176209) + added.ZoneLabel + StringTable.GetString(1176213));
            }
            return existing;
        }

        /// <summary>
        /// Draws or removes each pin, emptying the list, then sets pinsRendered so the next centre
        /// check reselects the nearest pins. It contains no await, so it runs to completion on the
        /// calling thread.
        /// </summary>
        private async Task RenderZonePinsAsync(List<ZoneMarkerBase> pins)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                DateTime batchStart = DateTime.UtcNow;
                for (ZoneMarkerBase pin = pins.FirstOrDefault(); pin != null; pin = pins.FirstOrDefault())
                {
                    pins.Remove(pin);
                    // A ZoneImage whose numeric value is 0 takes the marker off the map; any other
                    // value redraws it.
                    if ((int)pin.ZoneImage == 0)
                    {
                        RemoveZonePin(pin);
                    }
                    else
                    {
                        RefreshZonePin(pin);
                    }
                }

                pinsRendered = true;
                TraceWriter.WriteTrace(ProgramTraceType.Performance, ((int)(DateTime.UtcNow - batchStart).TotalMilliseconds).ToString() + StringTable.GetString(1175878) + pins.Count.ToString() + StringTable.GetString(1175905));
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1175910) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175946));
        }

        /// <summary>
        /// Finds zone pins outside the buffered viewport and removes their markers in batches of
        /// MaxPinsPerBatch. Each batch is posted through the notifier, with a ScheduleBatch delay
        /// that grows by 200 per batch.
        /// </summary>
        public void RebuildFortPins()
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakIfTracking();
            // Outside test mirroring ProcessZoneQueue: above the upper latitude, below the lower
            // latitude, west of the western longitude or east of the eastern longitude.
            List<ZoneMarkerBase> outsidePins = zonePins.Entries.Values.Where(pin =>
                (double)pin.Zone.Latitude > ViewportSouthWest.Latitude
                || (double)pin.Zone.Latitude < ViewportNorthEast.Latitude
                || (double)pin.Zone.Longitude < ViewportSouthWest.Longitude
                || (double)pin.Zone.Longitude > ViewportNorthEast.Longitude).ToList();

            if (outsidePins.Count > 0)
            {
                foreach (ZoneMarkerBase pin in outsidePins)
                {
                    zonePins.ContainsKey(pin.ZoneLabel);
                }

                try
                {
                    // When the count is a multiple of MaxPinsPerBatch, the last batch is empty and
                    // its post removes nothing.
                    List<List<ZoneMarkerBase>> batches = SplitIntoBatches<ZoneMarkerBase>(outsidePins, MaxPinsPerBatch);
                    int batchIndex = 0;
                    foreach (List<ZoneMarkerBase> batch in batches)
                    {
                        AppContext.Services.PropertyNotifier.Notify<List<ZoneMarkerBase>>(pins => RemoveZonePins(pins), batch, StringTable.GetString(1176281));
                        ScheduleBatch(200 * batchIndex++);
                    }
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176290) + ex.Message);
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176281));
        }

        /// <summary>
        /// Removes each pin's marker and empties the list; an exception stops the rest of the batch
        /// and is only traced.
        /// </summary>
        private void RemoveZonePins(List<ZoneMarkerBase> pins)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                for (ZoneMarkerBase pin = pins.FirstOrDefault(); pin != null; pin = pins.FirstOrDefault())
                {
                    pins.Remove(pin);
                    RemoveZonePin(pin);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176310) + ex.Message);
            }
            TraceWriter.WriteTrace(ProgramTraceType.Performance, ((int)(DateTime.UtcNow - start).TotalMilliseconds).ToString() + StringTable.GetString(1176346) + pins.Count.ToString() + StringTable.GetString(1176357));
        }

        /// <summary>
        /// Posts the highlight through the property notifier rather than doing it inline.
        /// </summary>
        protected void SelectZonePin(int zoneId)
        {
            AppContext.Services.PropertyNotifier.Notify<int>(id => HighlightZone(id), zoneId, StringTable.GetString(1176378));
        }

        /// <summary>
        /// Clears every highlighted zone pin, redrawing each, then highlights and redraws the pin
        /// whose zone has this id; an unknown id leaves nothing highlighted.
        /// </summary>
        private void HighlightZone(int zoneId)
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakUnlessTracking();
            try
            {
                List<ZoneMarkerBase> highlighted = zonePins.Entries.Values.Where(pin => pin.ZoneHighlighted).ToList();
                foreach (ZoneMarkerBase pin in highlighted.Where(pin => pin.ZoneHighlighted).ToList())
                {
                    pin.ZoneHighlighted = false;
                    RefreshZonePin(pin);
                }

                ZoneMarkerBase selected = zonePins.Entries.Values.Where(pin => pin.Zone.ZoneId == zoneId).FirstOrDefault();
                if (selected != null)
                {
                    selected.ZoneHighlighted = true;
                    RefreshZonePin(selected);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176397) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176401));
        }

        protected void SelectFortPin(int fortId)
        {
            AppContext.Services.PropertyNotifier.Notify<int>(id => HighlightFort(id), fortId, StringTable.GetString(1176442));
        }

        /// <summary>
        /// Same pattern for forts: every highlighted fort pin is cleared and redrawn, then the fort
        /// with this id, if any, is highlighted.
        /// </summary>
        private void HighlightFort(int fortId)
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakUnlessTracking();
            try
            {
                List<FortMarkerBase> highlighted = fortPins.Entries.Values.Where(pin => pin.Highlighted).ToList();
                foreach (FortMarkerBase pin in highlighted.Where(pin => pin.Highlighted).ToList())
                {
                    pin.Highlighted = false;
                    RefreshFortPin(pin);
                }

                FortMarkerBase selected = fortPins.Entries.Values.Where(pin => pin.Fort.FortId == fortId).FirstOrDefault();
                if (selected != null)
                {
                    selected.Highlighted = true;
                    RefreshFortPin(selected);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1176461) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176465));
        }

        public LatLong GetManualCenter()
        {
            return manualCenter;
        }

        /// <summary>
        /// Stores the centre and lets the subclass react through OnManualCenterChanged.
        /// </summary>
        public void SetManualCenter(LatLong center)
        {
            manualCenter = center;
            OnManualCenterChanged(center);
        }

        public void QueueRestoreOnce()
        {
            DateTime start = DateTime.UtcNow;
            QueueRestore();
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176506));
        }

        /// <summary>
        /// Moves the current location by a random amount in each axis and recentres the map on it
        /// at the current zoom.
        /// </summary>
        public void JitterCenter()
        {
            LatLong center = AppContext.Services.MapPins.GetCurrentLocation();
            DateTime now = DateTime.UtcNow;
            // Seeded with the current millisecond, so two calls made at the same millisecond value
            // produce the same offsets.
            Random random = new Random(now.Millisecond);
            // random.Next(100) is 0 to 99, which gives an offset from -0.2 to 0.196 degrees; for
            // example, 75 gives 0.75 × 0.4 − 0.2 = 0.1.
            center.Latitude = center.Latitude + random.Next(100) / 100d * 0.4 - 0.2;
            center.Longitude = center.Longitude + random.Next(100) / 100d * 0.4 - 0.2;

            // A coordinate pushed past the limit is pulled back by 1 degree. This changes the
            // location object that MapPins returned.
            if (center.Longitude > 180d)
            {
                center.Longitude = center.Longitude - 1d;
            }
            else if (center.Longitude < -180d)
            {
                center.Longitude = center.Longitude + 1d;
            }

            if (center.Latitude > 90d)
            {
                center.Latitude = center.Latitude - 1d;
            }
            else if (center.Latitude < -90d)
            {
                center.Latitude = center.Latitude + 1d;
            }

            CenterMap(center, MapZoom);
        }

        /// <summary>
        /// Pin visibility is stored on the overlay, and changing it redraws to match. In zone mode,
        /// showing pins refreshes or rebuilds them, and hiding them clears the markers outside fort
        /// mode or rebuilds them in fort mode with small pins. In plain fort mode only the flag
        /// changes.
        /// </summary>
        public bool PinsVisible
        {
            get
            {
                return OverlayView.IsPinLayerVisible;
            }
            set
            {
                // Setting the current value does nothing, so redraws run only on real changes.
                if (OverlayView.IsPinLayerVisible == value)
                {
                    return;
                }

                DateTime start = DateTime.UtcNow;
                if (!AppContext.GameState.MapOverlay.ShowingForts || AppContext.GameState.MapOverlay.ShowingSmallPins)
                {
                    if (value)
                    {
                        // Showing pins in fort mode with small pins redraws forts and zones
                        // together; outside fort mode only zone pins are refreshed.
                        if (AppContext.GameState.MapOverlay.ShowingForts)
                        {
                            RebuildPins();
                        }
                        else
                        {
                            ScheduleRefresh();
                        }
                    }
                    else if (!AppContext.GameState.MapOverlay.ShowingForts)
                    {
                        AppContext.Services.PropertyNotifier.Notify(() => ClearAllPins(), StringTable.GetString(1176526));
                    }
                    else
                    {
                        RebuildPins();
                    }
                }

                // The flag is written after the redraw requests have been posted.
                OverlayView.IsPinLayerVisible = value;
                AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176526));
            }
        }

        /// <summary>
        /// Flips small-pin mode. In fort mode every pin is redrawn, and turning small pins on also
        /// forces a viewport refresh on the next full tick; outside fort mode the zone pins are
        /// refreshed.
        /// </summary>
        public void ToggleSmallPins()
        {
            AppContext.GameState.MapOverlay.ShowingSmallPins = !AppContext.GameState.MapOverlay.ShowingSmallPins;
            if (AppContext.GameState.MapOverlay.ShowingForts)
            {
                RebuildPins();
                if (AppContext.GameState.MapOverlay.ShowingSmallPins)
                {
                    forceRefresh = true;
                }
            }
            else
            {
                ScheduleRefresh();
            }
        }

        /// <summary>
        /// Posts RefreshAllZonePins through the property notifier.
        /// </summary>
        protected void ScheduleRefresh()
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(RefreshAllZonePins), StringTable.GetString(1176528));
        }

        /// <summary>
        /// Clears all markers, zone and fort, then redraws each zone pin with a fresh image while
        /// pins are visible in zone mode. Fort markers are not redrawn here.
        /// </summary>
        private void RefreshAllZonePins()
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakUnlessTracking();
            ClearAllPins();
            if (PinsVisible)
            {
                foreach (ZoneMarkerBase pin in zonePins.Entries.Values)
                {
                    // Checked per pin, so a mode change during the loop stops later pins from
                    // being drawn.
                    if (!AppContext.GameState.MapOverlay.ShowingForts || AppContext.GameState.MapOverlay.ShowingSmallPins)
                    {
                        pin.UpdateZoneImage();
                        RefreshZonePin(pin);
                    }
                }
                pinsRendered = true;
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1176569));
        }

        /// <summary>
        /// Takes every zone and fort marker off the map through the subclass hooks.
        /// </summary>
        private void ClearAllPins()
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.Logger.BreakUnlessTracking();
            foreach (ZoneMarkerBase pin in zonePins.Entries.Values)
            {
                RemoveZonePin(pin);
            }
            foreach (FortMarkerBase pin in fortPins.Entries.Values)
            {
                RemoveFortPin(pin);
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175576));
        }

        /// <summary>
        /// Fort keys are accepted without any action.
        /// </summary>
        private bool SelectFortByKey(string key)
        {
            return true;
        }

        /// <summary>
        /// Aligns fort pins with a new fort list. New forts get a pin, known forts update theirs,
        /// and forts missing from the list are removed afterwards through the notifier, followed by
        /// a full redraw. A null list changes nothing.
        /// </summary>
        public void SyncForts(List<Fort> forts)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                if (forts == null)
                {
                    return;
                }

                // Starts as every stored label; each fort in the new list strikes its own label,
                // leaving only the forts that disappeared.
                List<string> staleKeys = fortPins.Entries.Values.Select(pin => pin.Label).ToList();
                List<FortMarkerBase> changedPins = new List<FortMarkerBase>();
                int index = 0;
                Fort fort = forts.FirstOrDefault();
                while (fort != null)
                {
                    index++;
                    // A pin is built for every fort just to get its label; for a fort that already
                    // has a pin, the new one is dropped and the existing pin is updated instead.
                    FortMarkerBase newPin = CreateFortPin(fort);
                    staleKeys.Remove(newPin.Label);
                    FortMarkerBase existingPin = fortPins.Get(newPin.Label);
                    if (existingPin == null)
                    {
                        changedPins.Add(newPin);
                        fortPins.Store(newPin.Label, newPin);
                    }
                    else
                    {
                        existingPin.Fort = fort;
                        if (existingPin.Changed)
                        {
                            changedPins.Add(existingPin);
                        }
                    }
                    // The walk ends at the first null element, so forts after a null entry are not
                    // synced; each step skips again from the start of the list.
                    fort = forts.Skip(index).FirstOrDefault();
                }

                AppContext.Services.PropertyNotifier.Notify<List<string>>(keys =>
                {
                    // fortPins.TryGetValue removes the entry it finds, so RemoveFortPins drops each
                    // stale fort from fortPins as well as taking its marker off the map; RedrawAllPins
                    // and GetAllForts then no longer include those forts.
                    RemoveFortPins(staleKeys);
                    RedrawAllPins();
                }, staleKeys, StringTable.GetString(1175640));
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1175672) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175640));
        }

        /// <summary>
        /// Posts a step that fits the map to all fort pins and then redraws, turning small-pin mode
        /// off if it was on, since ToggleSmallPins redraws by itself.
        /// </summary>
        public void ScheduleForts()
        {
            AppContext.Services.PropertyNotifier.Notify(() =>
            {
                FitForts(GetAllForts());
                if (AppContext.GameState.MapOverlay.ShowingSmallPins)
                {
                    ToggleSmallPins();
                }
                else
                {
                    RedrawAllPins();
                }
            }, StringTable.GetString(1175692));
        }

        /// <summary>
        /// Looks up each key in fortPins and removes the marker of each one found; keys with no
        /// entry are skipped, and an exception ends the loop.
        /// </summary>
        private void RemoveFortPins(List<string> keys)
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                FortMarkerBase pin = null;
                foreach (string key in keys)
                {
                    if (fortPins.TryGetValue(key, out pin))
                    {
                        RemoveFortPin(pin);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1175702) + ex.Message);
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175738));
        }

        /// <summary>
        /// In fort mode, fits the map to the forts' bounding box plus a 20% margin. A longitude
        /// spread wider than 40 degrees is narrowed to the 40-degree band holding the most forts,
        /// searched around the manual centre.
        /// </summary>
        private void FitForts(List<Fort> forts)
        {
            DateTime start = DateTime.UtcNow;
            if (AppContext.GameState.MapOverlay.ShowingForts && forts != null && forts.Count > 0)
            {
                double minLatitude = forts.Min(fort => fort.Latitude);
                double minLongitude = forts.Min(fort => fort.Longitude);
                double maxLatitude = forts.Max(fort => fort.Latitude);
                double maxLongitude = forts.Max(fort => fort.Longitude);

                int bandWidth = 40;
                LatLong center = GetManualCenter();
                // Latitude bounds still cover all forts; only the longitude is narrowed to a band.
                if (maxLongitude - minLongitude > bandWidth && center != null)
                {
                    int bestCount = 0;
                    double bandCenter = center.Longitude;
                    double bestCenter = bandCenter;

                    // bandWidth / 20 + 1 is 3, so this loop tries band centres at offsets 0, -10
                    // and -20 degrees, and the next loop tries 0, +10 and +20, with a half-width
                    // of 20. Strict > keeps the first best, so ties favour the centre, then the
                    // west. Example: with centre 0 and forts at -100, 5, 10 and 15, the band at 0
                    // holds 3 and later bands only tie, so the range becomes -20 to 20.
                    for (int step = 0; step < bandWidth / 20 + 1; step++)
                    {
                        int count = forts.Where(fort => fort.Longitude > bandCenter - bandWidth / 2 && fort.Longitude < bandCenter + bandWidth / 2).Count();
                        if (count > bestCount)
                        {
                            bestCount = count;
                            bestCenter = bandCenter;
                        }
                        bandCenter = bandCenter - 10d;
                    }

                    bandCenter = center.Longitude;
                    for (int step = 0; step < bandWidth / 20 + 1; step++)
                    {
                        int count = forts.Where(fort => fort.Longitude > bandCenter - bandWidth / 2 && fort.Longitude < bandCenter + bandWidth / 2).Count();
                        if (count > bestCount)
                        {
                            bestCount = count;
                            bestCenter = bandCenter;
                        }
                        bandCenter = bandCenter + 10d;
                    }

                    maxLongitude = bestCenter + bandWidth / 2;
                    minLongitude = bestCenter - bandWidth / 2;
                }

                // 20% margin on each side: a 40-degree band gains 8 degrees per side, so the
                // example range becomes -28 to 28.
                double latitudeMargin = (maxLatitude - minLatitude) * 0.2;
                double longitudeMargin = (maxLongitude - minLongitude) * 0.2;
                minLatitude -= latitudeMargin;
                maxLatitude += latitudeMargin;
                minLongitude -= longitudeMargin;
                maxLongitude += longitudeMargin;

                // Out-of-range bounds are set to just inside the limits, at 89.9 and 179.9.
                if (minLatitude < -90d)
                {
                    minLatitude = -89.9;
                }
                if (maxLatitude > 90d)
                {
                    maxLatitude = 89.9;
                }
                if (minLongitude < -180d)
                {
                    minLongitude = -179.9;
                }
                if (maxLongitude > 180d)
                {
                    maxLongitude = 179.9;
                }

                // Clusters under 1 degree in both axes, such as a single fort, are centred at zoom
                // 10 instead of fitted.
                if (maxLatitude - minLatitude < 1d && maxLongitude - minLongitude < 1d)
                {
                    CenterMap(new LatLong { Latitude = (maxLatitude + minLatitude) / 2d, Longitude = (maxLongitude + minLongitude) / 2d }, 10d);
                }
                else
                {
                    SetViewport(minLatitude, minLongitude, maxLatitude, maxLongitude);
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175771));
        }

        /// <summary>
        /// Posts RedrawAllPins through the property notifier.
        /// </summary>
        protected void RebuildPins()
        {
            DateTime start = DateTime.UtcNow;
            AppContext.Services.PropertyNotifier.Notify(() => RedrawAllPins(), StringTable.GetString(1175782));
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175782));
        }

        /// <summary>
        /// Redraws from the stores in fort mode. It clears all markers, draws zone pins only when
        /// pins are visible with small pins shown, and then draws every fort pin.
        /// </summary>
        protected void RedrawAllPins()
        {
            DateTime start = DateTime.UtcNow;
            try
            {
                ClearAllPins();
                if (PinsVisible && AppContext.GameState.MapOverlay.ShowingSmallPins)
                {
                    foreach (ZoneMarkerBase pin in zonePins.Entries.Values)
                    {
                        // Fort mode is rechecked per pin; if it is off, the method returns at
                        // once, leaving later pins undrawn and pinsRendered unchanged.
                        if (!AppContext.GameState.MapOverlay.ShowingForts)
                        {
                            return;
                        }
                        pin.UpdateZoneImage();
                        RefreshZonePin(pin);
                    }
                }
                else
                {
                    // Without small pins, the subclass ClearPins hook runs instead of zone
                    // drawing.
                    ClearPins();
                }

                foreach (FortMarkerBase pin in fortPins.Entries.Values)
                {
                    if (!AppContext.GameState.MapOverlay.ShowingForts)
                    {
                        return;
                    }
                    RefreshFortPin(pin);
                }
                // Reached only when fort mode stayed on throughout, so the next centre check
                // reselects the nearest pins.
                pinsRendered = true;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1175823) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            AppContext.Services.Logger.RecordMethodTiming(start, StringTable.GetString(1175827));
        }

        /// <summary>
        /// async void wrapper that fits the notifier's Action signature; RenderZonePinsAsync
        /// catches its own exceptions.
        /// </summary>
        private async void RenderZonePins(List<ZoneMarkerBase> pins)
        {
            await RenderZonePinsAsync(pins);
        }
    }
}
