/*
 * Tracks the device location on Android and shares the latest accepted fix with the rest of the
 * app. Resume runs PlayAsync, which registers a listener with LocationManager and then reads the
 * cached last-known fixes. Every fix, live or cached, passes through OnLocationReceived, which
 * drops mock fixes, fixes that are too old and fixes older than the last one. An accepted fix is
 * stored, and Start may publish it as a MapLayerState on the message bus. Freshness is always
 * measured against server time within MaxFixAgeMinutes. A stale fix or a change of IsEnabled
 * restarts listening through DisconnectFromGPS, which dispatches Pause and then Resume.
 */
namespace App
{
    using global::Android.Locations;
    using global::Android.OS;
    using global::Zennorio.Client.Enums;
    using System;
    using System.Diagnostics;
    using Zennorio.Droid.Blue.Helpers;
    using System.Threading.Tasks;
    using AndroidX.Core.Content;
    using AndroidX.Core.App;
    using Android;
    using Android.Content.PM;

    class LocationTracker : ILocationTracker
    {
        /// <summary>
        /// Passed with the permission request; the activity's permission-result callback receives
        /// this code back to identify the request.
        /// </summary>
        readonly int permissionRequestCode = 60;

        #region Fields
        private bool isWaitingForFix;
        private global::Android.App.Activity activity;
        private LocationManager locationManager;
        private AndroidLocListener locationListener;

        /// <summary>
        /// Backing fields for MaxFixAgeMinutes and Count; both start at 1, and their setters never
        /// lower them.
        /// </summary>
        int index = 1;
        int count = 1;
        private bool isEnabled;
        /// <summary>
        /// Server time when PlayAsync last started listening; CheckForStaleLocation uses it to
        /// space out restarts.
        /// </summary>
        private DateTime lastRestartTime;
        #endregion

        public LocationTracker(LocationManager locationManager, global::Android.App.Activity activity)
        {
            this.locationManager = locationManager;
            this.activity = activity;
            locationListener = new AndroidLocListener(OnLocationReceived);
        }

        #region Properties

        public int MaxFixAgeMinutes
        {
            get
            {
                return index;
            }
            set
            {
                // Values of 1 or less are ignored, so MaxFixAgeMinutes and Count stay at least 1. MaxFixAgeMinutes is
                // the freshness window in minutes.
                if (value > 1)
                    index = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                if (value > 1)
                    count = value;
            }
        }

        public double Latitude
        {
            get;
            private set;
        }

        public double Longitude
        {
            get;
            private set;
        }

        public double AccuracyMeters
        {
            get;
            private set;
        }

        public DateTime LastFixUtc
        {
            get;
            private set;
        }

        public DateTime EndedAt
        {
            get;
            private set;
        }

        public bool IsComplete
        {
            get;
            private set;
        }

        public bool IsLoading
        {
            get;
            private set;
        }

        public string Provider
        {
            get;
            private set;
        }

        public bool AcceptOlderFixOnce
        {
            get;
            set;
        }

        /// <summary>
        /// A change of value restarts listening, so PlayAsync re-registers with the 1 s interval
        /// when enabled and the 30 s / 400 m interval when not; setting the same value does
        /// nothing.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                DisconnectFromGPS();
            }
        }
        #endregion
        #region Permissions
        static readonly string[] locationPermissions = { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation, Manifest.Permission.AccessBackgroundLocation };

        public bool HasLocationPermissions()
        {
            //Check to see if any permission in our group is available, if one, then all are
            return ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, Manifest.Permission.AccessFineLocation) == Permission.Granted;
        }

        /// <summary>
        /// Returns true only when the permission is already held or the platform is older than API
        /// 23, where permissions are granted at install. Otherwise the system prompt is shown and
        /// false is returned at once, without waiting for the user's answer.
        /// </summary>
        public bool RequestLocationPermissions()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (HasLocationPermissions())
                    return true;
                else
                {
                    ActivityCompat.RequestPermissions(activity, locationPermissions, permissionRequestCode);
                }
                return false;
            }
            return true;
        }
        #endregion
        #region Methods
        public void Resume()
        {
            // Returns at once; PlayAsync runs in the background and its failures go to
            // SafeTaskRunner with Critical severity.
            SafeTaskRunner.FireAndForget(PlayAsync, StringTable.GetString(1164563), LogSeverityEnum.Critical);
        }

        /// <summary>
        /// Server time from the HUD, not the device clock, is the reference for every freshness
        /// check in this class.
        /// </summary>
        DateTime CurrentTime {
            get {
                return AppContext.GameState.Hud.CurrentServerTimeUtc;
            }
        }

        public async Task PlayAsync()
        {
            lastRestartTime = CurrentTime;
            // The profile must be loaded before UseRealGPS is read, because that setting picks
            // GPS-first or network-first lookups and the accuracy criterion.
            await AppContext.Services.Profile.LoadAsync();
            bool useRealGps = AppContext.Services.Profile.Settings.UseRealGPS;
            IsComplete = useRealGps;
            Criteria criteria = new Criteria { Accuracy = useRealGps ? Accuracy.Fine : Accuracy.Coarse };

            // Providers are checked first, so no permission prompt is shown when both GPS and
            // network are off.
            if (AreLocationProvidersOff || !RequestLocationPermissions())
            {
                IsLoading = false;
                return;
            }

            // Either IsEnabled or UseRealGPS gives updates every 1000 ms with no minimum distance;
            // otherwise updates come at most every 30000 ms and only after 400 m of movement.
            if (IsEnabled || IsComplete)
                locationManager.RequestLocationUpdates(1000, 0, criteria, locationListener, null);
            else
                locationManager.RequestLocationUpdates(30000, 400, criteria, locationListener, null);

            IsLoading = true;
            // Cached fixes are used right away, so a fresh one is accepted without waiting for the
            // listener's first update.
            CheckLastKnownLocation();
        }

        /// <summary>
        /// The preferred provider's last fix is used unless it is missing or older than MaxFixAgeMinutes
        /// minutes; then the other provider is tried. The result goes through the stale check even
        /// when it is null.
        /// </summary>
        void CheckLastKnownLocation()
        {
            Location location;
            if (IsComplete)
            {
                location = GetGpsLocation();
                if (location == null || CurrentTime.AddMinutes(-MaxFixAgeMinutes) > GetTime(location.Time))
                    location = GetNetworkLocation();
            }
            else
            {
                location = GetNetworkLocation();
                if (location == null || CurrentTime.AddMinutes(-MaxFixAgeMinutes) > GetTime(location.Time))
                    location = GetGpsLocation();
            }

            if (location != null)
                OnLocationReceived(location);
            CheckForStaleLocation(location);
        }

        /// <summary>
        /// A fix counts as fresh while it is no older than MaxFixAgeMinutes. When it is stale,
        /// listening is restarted if the last restart was over 10 minutes ago, or if a fix is
        /// awaited and 10 seconds have passed. Each restart resets lastRestartTime through
        /// PlayAsync.
        /// </summary>
        void CheckForStaleLocation(Location location)
        {
            if (location != null && CurrentTime.AddMinutes(-MaxFixAgeMinutes) <= GetTime(location.Time))
                return;

            // With lastRestartTime 12:00:00, a stale check at 12:10:01 restarts listening, while
            // one at 12:09:59 only goes on to the waiting check.
            if (lastRestartTime.AddMinutes(10) < CurrentTime)
            {
                DisconnectFromGPS();
                return;
            }

            if (isWaitingForFix && lastRestartTime.AddSeconds(10) < CurrentTime)
                DisconnectFromGPS();
        }

        void DisconnectFromGPS()
        {
            AppContext.Services.PropertyNotifier.Dispatch(DoTaskGpsDisconnected, StringTable.GetString(1164586));
        }

        Location GetNetworkLocation()
        {
            try
            {
                // The permission check comes first because GetLastKnownLocation throws without
                // location permission. Any failure is traced and returns null, so the caller falls
                // back to the other provider.
                if (HasLocationPermissions())
                    return locationManager.GetLastKnownLocation(StringTable.GetString(1164604));
                return null;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164596) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
                return null;
            }
        }

        Location GetGpsLocation()
        {
            try
            {
                if (HasLocationPermissions())
                    return locationManager.GetLastKnownLocation(StringTable.GetString(1164632));
                return null;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164636) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
                return null;
            }
        }

        public void Pause()
        {
            if (locationManager != null)
            {
                // Listening stops, but the stored fix and isWaitingForFix are kept, so a later
                // Resume carries on from them.
                locationManager.RemoveUpdates(locationListener);
            }
            IsLoading = false;
        }

        public bool AreLocationProvidersOff
        {
            get
            {
                // True only when GPS and network are both disabled; either one alone keeps
                // tracking possible.
                if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider) && !locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// If the stored fix is stale, the cached fixes are read again. CheckLastKnownLocation can
        /// update LastFixUtc through OnLocationReceived and can also trigger a restart, so reading
        /// this property has side effects.
        /// </summary>
        public bool HasFreshFix
        {
            get
            {
                if (LastFixUtc > CurrentTime.AddMinutes(-MaxFixAgeMinutes))
                {
                    return true;
                }

                CheckLastKnownLocation();
                return LastFixUtc > CurrentTime.AddMinutes(-MaxFixAgeMinutes);
            }
        }

        /// <summary>
        /// Only sets IsComplete; the next PlayAsync replaces it with the profile's UseRealGPS
        /// value.
        /// </summary>
        public void Stop(bool Use)
        {
            this.IsComplete = Use;
        }

        /// <summary>
        /// With a fresh fix, the latitude, longitude and accuracy are published and waiting ends.
        /// Otherwise it waits for a fix and checks the cached ones.
        /// </summary>
        public void Start()
        {
            if (LastFixUtc > CurrentTime.AddMinutes(-MaxFixAgeMinutes))
            {
                isWaitingForFix = false;
                // isWaitingForFix is already cleared at this point, so with no services or message
                // bus the fix is simply not published.
                if (AppContext.Services == null)
                    return;
                IMessageBus messageBus = AppContext.Services.Messages;
                if (messageBus == null)
                    return;
                messageBus.Publish(new MapLayerState
                {
                    IsVisible = true,
                    Latitude = Latitude,
                    Longitude = Longitude,
                    AccuracyMeters = AccuracyMeters
                });
                return;
            }

            // The flag is set before permissions are checked. If the prompt is shown instead, the
            // flag stays set and the next accepted fix calls Start again.
            isWaitingForFix = true;
            if (RequestLocationPermissions())
            {
                CheckLastKnownLocation();
            }
        }

        void OnLocationReceived(Location location)
        {
            bool isMockLocation = false;
            bool mockLocationDefault;
            try
            {
                // This fallback is used when the fix cannot report a mock provider itself; if the
                // session cannot be read, fixes are treated as real.
                mockLocationDefault = AppContext.Services.Session.IsMockLocationEnabled;
            }
            catch (Exception)
            {
                mockLocationDefault = false;
            }

            try
            {
                try
                {
                    // IsFromMockProvider exists from API 18. Any exception while reading it also
                    // falls back to the session value.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr2)
                        isMockLocation = location.IsFromMockProvider;
                    else
                        isMockLocation = mockLocationDefault;
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, ex.Message);
                    isMockLocation = mockLocationDefault;
                }

                if (location != null && !isMockLocation)
                {
                    // The position before this fix is captured for the movement check further
                    // down. It starts at 0,0, so the first accepted fix nearly always counts as
                    // moved.
                    Vector2D previousPosition = new Vector2D { X = this.Latitude, Y = this.Longitude };
                    Vector2D newPosition = new Vector2D { X = location.Latitude, Y = location.Longitude };

                    DateTime locationTime = GetTime(location.Time);

                    // Fixes from any provider other than the one named here are moved onto the
                    // server clock: with ServerIsBehindBySeconds at 30, a fix stamped 12:00:30
                    // becomes 12:00:00.
                    if (location.Provider != StringTable.GetString(1164668))
                        locationTime = locationTime.AddSeconds(-AppContext.GameState.Hud.ServerIsBehindBySeconds);

                    // Fixes older than MaxFixAgeMinutes are dropped. With MaxFixAgeMinutes at 1 and server time
                    // 12:00:00, a fix at 11:58:59 is rejected and one at 11:59:30 is kept.
                    if (locationTime < CurrentTime.AddMinutes(-MaxFixAgeMinutes))
                        return;

                    // A fix dated ahead of server time is clamped to now, so LastFixUtc never runs
                    // past CurrentTime. One older than the last accepted fix is dropped unless
                    // AcceptOlderFixOnce is set.
                    if (locationTime > CurrentTime)
                        locationTime = CurrentTime;
                    else if (locationTime < LastFixUtc && !AcceptOlderFixOnce)
                        return;

                    // AcceptOlderFixOnce lets exactly one older fix through and is cleared once it has been
                    // used.
                    AcceptOlderFixOnce = false;

                    Provider = location.Provider;
                    Latitude = location.Latitude;
                    Longitude = location.Longitude;
                    LastFixUtc = locationTime;
                    // Records the server time when the fix was accepted, unlike LastFixUtc, which
                    // holds the fix's own time.
                    EndedAt = AppContext.GameState.Hud.CurrentServerTimeUtc;
                    // A fix without accuracy is given 2000 m, so consumers always get a value.
                    if (location.HasAccuracy)
                        AccuracyMeters = location.Accuracy;
                    else
                        AccuracyMeters = 2000;

                    // Start publishes when a fix is awaited or the position moved more than 0.1 km
                    // (100 m); smaller moves update the fields silently.
                    if (isWaitingForFix || GeoDistance.GetDistance(previousPosition, newPosition, DistanceUnit.Kilometers) > 0.1)
                    {
                        Start();
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1164656) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            // Runs outside the try block, so the alert is scheduled for every mock fix that
            // arrives, even though that fix was not stored.
            if (isMockLocation)
            {
                AppContext.Services.PropertyNotifier.ScheduleAction(5, 0, async () =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(SettingsStore.Instance.Setting40Value3, SettingsStore.Instance.Setting39Value3, SettingsStore.Instance.CacheEntry03Text);
                }, StringTable.GetString(1164676), false);
            }
        }

        /// <summary>
        /// Android location times are milliseconds since the Unix epoch in UTC; 60000 gives
        /// 1970-01-01 00:01:00 UTC.
        /// </summary>
        static DateTime GetTime(long miliseconds)
        {
            return new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(miliseconds);
        }

        void OnLocationChanged(string provider)
        {

        }
        void OnProviderDisabled(string provider)
        {
            Debugger.Break();
        }
        void OnStatusChanged(string provider, Android.Locations.Availability status, Android.OS.Bundle extras)
        {
        }
        void OnGpsStatusChanged(Android.Locations.GpsEvent gpsEvent)
        {
        }

        /// <summary>
        /// Pause removes the listener and clears IsLoading first. Resume then runs PlayAsync, which
        /// re-registers with the current settings and resets lastRestartTime.
        /// </summary>
        void DoTaskGpsDisconnected()
        {
            Pause();
            Resume();
        }
        #endregion
    }
}
