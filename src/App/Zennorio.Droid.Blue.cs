/*
 * Holds map marker state for forts and zones, an application class that subscribes to its own
 * activity lifecycle callbacks, and the Android launcher activity. Each marker base class
 * recomputes an image enum whenever its model or highlight flag is set. It records whether that
 * image differed from the previous one, which callers can read as a flag or as a 1/0 return. The
 * activity's OnCreate installs the splash screen, initializes Xamarin.Forms and FFImageLoading,
 * builds the service containers and hands them to AppContext, then loads the Forms application and
 * starts AppCenter. Notification intents, at launch or via OnNewIntent, become a parameter
 * dictionary passed to navigation, and crash reports get the HUD codename and recent client
 * exceptions added.
 */
using App;

namespace App
{
    /// <summary>
    /// Display state for one fort pin. Setting Fort or Highlighted calls UpdateImage, which reads
    /// CurrentFort, so setting Highlighted before any fort is assigned throws a
    /// NullReferenceException.
    /// </summary>
    public abstract class FortMarkerBase
    {
        private string _label;
        private int _rank;

        /// <summary>
        /// Assigning this public field directly skips the Fort setter, so Label and Image keep
        /// their old values until UpdateImage is called.
        /// </summary>
        public Zennorio.Client.Models.Svc.Fort CurrentFort;

        private bool _highlighted;

        private Zennorio.Client.Enums.ImageEnum _image;

        private bool _changed;
        /// <summary>
        /// Every instance is passed to the logger's Track here and to Release in the finalizer, so
        /// the logger sees each marker's creation and its collection.
        /// </summary>
        public FortMarkerBase() {
            AppContext.Services.Logger.Track(this);
        }
        /// <summary>
        /// Runs on the finalizer thread at some point after the marker becomes unreachable, not
        /// when the caller stops using it.
        /// </summary>
        ~FortMarkerBase() {
            AppContext.Services.Logger.Release(this);
        }
        /// <summary>
        /// Appends the zone id in decimal to a string-table prefix; zone 42 yields the prefix
        /// followed by "42", and zone -3 the prefix followed by "-3".
        /// </summary>
        public static string FormatKey(int zoneId)
        {
            return StringTable.GetString(1175968) + zoneId.ToString();
        }

        public string Label {
            get {
                return _label;
            }
            private set {
                _label = value;
            }
        }

        public int Rank {
            get {
                return _rank;
            }
            set {
                _rank = value;
            }
        }

        public Zennorio.Client.Models.Svc.Fort Fort
        {
            get
            {
                return CurrentFort;
            }
            set
            {
                CurrentFort = value;
                // CurrentFort is already replaced when this line runs, so a null value leaves the
                // field null and throws here before the image is refreshed.
                Label = FormatKey(CurrentFort.ZoneId);
                UpdateImage();
            }
        }

        public bool Highlighted
        {
            get
            {
                return _highlighted;
            }
            set
            {
                _highlighted = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Returns 1 when the provider's image differs from the stored one and 0 otherwise. Changed
        /// keeps that result until the next call. On the first call the stored image is the enum
        /// field's default value.
        /// </summary>
        public int UpdateImage()
        {
            Zennorio.Client.Enums.ImageEnum newImage = IMarkerIconProvider.GetImageNumberForServer(CurrentFort.IsHQ, CurrentFort.ZoneControlState, _highlighted);
            // Must be evaluated before Image is overwritten. After the assignment the comparison
            // would always be false.
            Changed = (newImage != Image);
            Image = newImage;
            return Changed ? 1 : 0;
        }

        public Zennorio.Client.Enums.ImageEnum Image
        {
            get
            {
                return _image;
            }
            private set
            {
                _image = value;
            }
        }

        public bool Changed
        {
            get
            {
                return _changed;
            }
            private set
            {
                _changed = value;
            }
        }
    }
}

namespace App
{
    /// <summary>
    /// Display state for one zone pin. It mirrors FortMarkerBase, but the image also depends on the
    /// global map overlay and the profile's current zone. These are read only inside
    /// UpdateZoneImage, so toggling the overlay changes nothing until Zone, ZoneHighlighted or
    /// UpdateZoneImage is touched again.
    /// </summary>
    public abstract class ZoneMarkerBase
    {
        private string _zoneLabel;
        private int _zoneRank;

        private Zennorio.Client.Models.Svc.Zone _zone;

        private bool _highlighted;

        private Zennorio.Client.Enums.ImageEnum _image;

        private bool _changed;
        public ZoneMarkerBase() {
            AppContext.Services.Logger.Track(this);
        }
        ~ZoneMarkerBase() {
            AppContext.Services.Logger.Release(this);
        }
        /// <summary>
        /// Same shape as the fort key but with a different string-table prefix, so a fort label and
        /// a zone label for the same id do not collide.
        /// </summary>
        public static string FormatZoneKey(int zoneId)
        {
            return StringTable.GetString(1175970) + zoneId.ToString();
        }

        public string ZoneLabel {
            get {
                return _zoneLabel;
            }
            private set {
                _zoneLabel = value;
            }
        }

        public int ZoneRank {
            get {
                return _zoneRank;
            }
            set {
                _zoneRank = value;
            }
        }

        public Zennorio.Client.Models.Svc.Zone Zone
        {
            get
            {
                return _zone;
            }
            set
            {
                _zone = value;
                // Assigning null throws here, leaving _zone null and the label and image from the
                // previous zone.
                ZoneLabel = FormatZoneKey(_zone.ZoneId);
                UpdateZoneImage();
            }
        }

        public bool ZoneHighlighted
        {
            get
            {
                return _highlighted;
            }
            set
            {
                _highlighted = value;
                UpdateZoneImage();
            }
        }

        public int UpdateZoneImage()
        {
            // Small pins take priority: when they are on, the pin stays visible whatever
            // ShowingForts says.
            bool showingSmallPins = AppContext.GameState.MapOverlay.ShowingSmallPins;
            bool hidePin;
            if (showingSmallPins)
            {
                hidePin = false;
            }
            else
            {
                hidePin = AppContext.GameState.MapOverlay.ShowingForts;
            }
            // The pin is blanked to ImageEnum.None only when small pins are off and forts are
            // showing. Otherwise the image depends on control state, the three faction counts,
            // whether a tunnel zone id is positive, highlight, pin size, and whether this zone
            // matches the one held in Profile.CurrentZone. A null CurrentZone never matches.
            Zennorio.Client.Enums.ImageEnum newZoneImage = (hidePin ? Zennorio.Client.Enums.ImageEnum.None : PinImages2.GetImageForState(_zone.ControlState, _zone.LegionCount, _zone.SwarmCount, _zone.FacelessCount, _zone.TunnelZoneId > 0, _highlighted, showingSmallPins, _zone.ZoneId == AppContext.Services.Profile.CurrentZone?.ZoneId));
            // Example: with small pins off and forts showing, the new image is None. If the
            // previous image was also None, ZoneChanged becomes false and the method returns 0.
            ZoneChanged = (newZoneImage != ZoneImage);
            ZoneImage = newZoneImage;
            return ZoneChanged ? 1 : 0;
        }

        public Zennorio.Client.Enums.ImageEnum ZoneImage
        {
            get
            {
                return _image;
            }
            private set
            {
                _image = value;
            }
        }

        public bool ZoneChanged
        {
            get
            {
                return _changed;
            }
            private set
            {
                _changed = value;
            }
        }
    }
}

namespace App
{
    /// <summary>
    /// Pairs a fort list with a marker list. Nothing here keeps the two lists the same length, in
    /// the same order, or non-null.
    /// </summary>
    public class MapSnapshot
    {
        private System.Collections.Generic.List<Zennorio.Client.Models.Svc.Fort> _forts;

        private System.Collections.Generic.List<FortMarkerBase> _markers;

        public System.Collections.Generic.List<Zennorio.Client.Models.Svc.Fort> Forts
        {
            get
            {
                return _forts;
            }
            set
            {
                _forts = value;
            }
        }

        public System.Collections.Generic.List<FortMarkerBase> Markers
        {
            get
            {
                return _markers;
            }
            set
            {
                _markers = value;
            }
        }
    }
}

namespace App
{
    /// <summary>
    /// Debuggable = false sets the manifest's debuggable flag for the application.
    /// </summary>
    [Android.App.Application(Debuggable = false)]
    public class MainApplication : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Xamarin.Android calls this handle-and-ownership constructor when it creates the managed
        /// peer for the Java application object.
        /// </summary>
        public MainApplication(System.IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : 
                base(handle, ownership)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registers this object as the listener for every activity in the process. Each
            // callback method below is empty, so activity lifecycle events currently cause no
            // action.
            RegisterActivityLifecycleCallbacks(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Android.App.Activity activity, Android.OS.Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Android.App.Activity activity)
        {
        }

        public void OnActivityPaused(Android.App.Activity activity)
        {
        }

        public void OnActivityResumed(Android.App.Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Android.App.Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Android.App.Activity activity)
        {
        }

        public void OnActivityStopped(Android.App.Activity activity)
        {
        }
    }
}

namespace Zennorio.Droid.Blue
{
    /// <summary>
    /// SingleTask means a later launch intent for a running task reaches OnNewIntent instead of
    /// creating a second activity. Listing ScreenSize and Orientation keeps the activity from being
    /// recreated on those changes, although the attribute also locks it to portrait.
    /// </summary>
    [Android.App.Activity(Theme = "@style/Theme.App.Starting", MainLauncher = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Icon = "@mipmap/ic_launcher", Name = "zennorio.droid.blue.main", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity, AndroidX.Core.App.ActivityCompat.IOnRequestPermissionsResultCallback, Android.Gms.Tasks.IOnCompleteListener
    {
        private Android.Locations.LocationManager _locationManager;

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Ignores requestCode and grantResults and checks the one permission directly. Location
        /// resumes only if it is granted now, and a denial does nothing.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(Android.App.Application.Context, StringTable.GetString(1175972)) == Android.Content.PM.Permission.Granted)
            {
                AppContext.Services.Location.Resume();
            }
        }

        /// <summary>
        /// Finishing every activity in the task and then killing the process ties the whole app's
        /// lifetime to this activity, so no in-memory state survives its destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            FinishAffinity();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            try
            {
                // The splash screen must be installed before base.OnCreate so the starting theme
                // can hand over to the normal theme.
                var splashScreen = AndroidX.Core.SplashScreen.SplashScreen.InstallSplashScreen(this);

                base.OnCreate(bundle);

                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

                // A UTC timestamp, not a Stopwatch. The span covers Forms and image-loader setup,
                // window mode, and service and AppContext initialization.
                var launchDurationStopwatch = System.DateTime.UtcNow;

                Xamarin.Forms.Forms.Init(this, bundle);

                FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

                Android.Views.SoftInput mode = Android.Views.SoftInput.AdjustPan;

                Window.SetSoftInputMode(mode);

                _locationManager = (GetSystemService(StringTable.GetString(1177098)) as Android.Locations.LocationManager);

                ServiceContainer3 services = new ServiceContainer3(this);

                WebRequestFactory webRequestFactory = new WebRequestFactory();

                // AppContext.Initialize must come before every AppContext.Services call below,
                // including the logger sample on the next lines.
                services.Initialize(Android.App.Application.Context, _locationManager, 2);

                AppContext.Initialize(services, new ServiceContainer(), webRequestFactory, false);

                var launchDuration = System.DateTime.UtcNow - launchDurationStopwatch;
                // Convert.ToInt32 rounds to the nearest integer, so 123.6 ms is recorded as 124.
                int convertedInt = System.Convert.ToInt32(launchDuration.TotalMilliseconds);

                AppContext.Services.Logger.RecordSample(convertedInt, StringTable.GetString(1176028));

                SetupScreenDimensions();

                // These samples record the fixed numbers 8 to 11 under the same key as the launch
                // duration, marking how far startup got rather than timing it.
                AppContext.Services.Logger.RecordSample(8, StringTable.GetString(1176028));

                LoadApplication(new App2());

                AppContext.Services.Logger.RecordSample(9, StringTable.GetString(1176028));

                Microsoft.AppCenter.AppCenter.Start(StringTable.GetString(1176023), typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

                AppContext.Services.Logger.RecordSample(10, StringTable.GetString(1176028));

                // The callback runs when a crash report is built, so the attachments reflect state
                // at report time, not at startup.
                Microsoft.AppCenter.Crashes.Crashes.GetErrorAttachments = (Microsoft.AppCenter.Crashes.ErrorReport report) => GetCrashErrorAttachments(report);

                AppContext.Services.Logger.RecordSample(11, StringTable.GetString(1176028));

                CreateNotificationFromIntent(Intent);

                ProcessNotificationActions(Intent);
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error(StringTable.GetString(1177093), ex.Message ?? StringTable.GetString(1177127) + ex.StackTrace);

                // Rethrowing keeps the original stack and still fails the launch. The Log.Error
                // call only adds an entry to the Android log first.
                throw;
            }
        }

        /// <summary>
        /// Because of SingleTask, notification taps on a running app arrive here. Only
        /// ProcessNotificationActions runs, and the activity's Intent property still holds the
        /// launch intent.
        /// </summary>
        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            ProcessNotificationActions(intent);
        }

        /// <summary>
        /// Acts only when the intent has extras. Only the title is shown through the overlay; a
        /// missing title extra gives a null title.
        /// </summary>
        private void CreateNotificationFromIntent(Android.Content.Intent intent)
        {
            if (intent != null && intent.Extras != null)
            {
                string message = intent.GetStringExtra(StringTable.GetString(1177139));
                string title = intent.GetStringExtra(StringTable.GetString(1177161));

                AppContext.GameState.Overlay.ShowInfo(title, null);
            }
        }

        /// <summary>
        /// Builds and shows a platform AlertDialog. Android requires this to run on the UI thread.
        /// </summary>
        private void CreateAndShowDialog(string message, string title)
        {
            var builder = new Android.App.AlertDialog.Builder(this);
            builder.SetMessage(message);
            builder.SetTitle(title);
            Android.App.AlertDialog dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Converts pixel sizes to density-independent units. Example: 1080 by 2340 px at density
        /// 2.625 gives (1080 - 0.5) / 2.625 ≈ 411.24 and (2340 - 0.5) / 2.625 ≈ 891.24. After the
        /// swap check, LayoutScale always holds the smaller value and ReferenceWidth the larger.
        /// </summary>
        private void SetupScreenDimensions()
        {
            int actionbarSize = Resources.DisplayMetrics.WidthPixels;

            float density = Resources.DisplayMetrics.Density;
            double horizontal = (actionbarSize - 0.5f) / density;
            App2.LayoutScale = horizontal;

            actionbarSize = Resources.DisplayMetrics.HeightPixels;
            double vertical = (actionbarSize - 0.5f) / density;
            App2.ReferenceWidth = vertical;

            //This means we are in landscape, so when calculating width and height we need to flip it to get the proper values
            if (App2.LayoutScale > App2.ReferenceWidth)
            {
                double previousHeight = App2.ReferenceWidth;
                App2.ReferenceWidth = App2.LayoutScale;
                App2.LayoutScale = previousHeight;
            }

            App2.ReferenceDensity = density;
        }

        /// <summary>
        /// Each enrichment step has its own catch, so the handler always reaches TrackError even
        /// when logging or state lookups fail. Attached debuggers break on those failures.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                Android.Util.Log.Error(StringTable.GetString(1177153), e.Exception.Message + StringTable.GetString(1177241) + e.Exception.StackTrace);
            }
            catch (System.Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
                //ignore if this fails
            }

            string rid = string.Empty;

            string codename = string.Empty;

            var properties = new System.Collections.Generic.Dictionary<string, string>()
            {
                { StringTable.GetString(1177247), StringTable.GetString(1177238) }
            };

            try
            {
                if (AppContext.GameState != null && AppContext.GameState.Hud != null)
                {
                    // If GameState or Hud is null, the codename stays an empty string but is still
                    // added.
                    codename = AppContext.GameState.Hud.Codename ?? StringTable.GetString(1177277);
                }
                properties.Add(StringTable.GetString(1177266), codename);

                // If this call throws, the codename entry is already in properties but the
                // exceptions entry is not, so the report carries only part of the extra data.
                rid = RouteService.GetRecentClientExceptions();
                properties.Add(StringTable.GetString(1177293), rid);
            }
            catch (System.Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
                //ignore if this fails	
            }

            Microsoft.AppCenter.Crashes.Crashes.TrackError(e.Exception, properties);
        }

        /// <summary>
        /// Collects the same codename and recent-exception data as the unobserved-task handler, but
        /// as three text attachments. Failed lookups leave empty strings.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Microsoft.AppCenter.Crashes.ErrorAttachmentLog> GetCrashErrorAttachments(Microsoft.AppCenter.Crashes.ErrorReport report)
        {
            string rid = string.Empty;
            string codename = string.Empty;

            try
            {
                if (AppContext.GameState != null && AppContext.GameState.Hud != null)
                {
                    codename = AppContext.GameState.Hud.Codename ?? StringTable.GetString(1177282);
                }

                rid = RouteService.GetRecentClientExceptions();
            }
            catch (System.Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
                //ignore if this fails
            }

            return new Microsoft.AppCenter.Crashes.ErrorAttachmentLog[]
            {
                Microsoft.AppCenter.Crashes.ErrorAttachmentLog.AttachmentWithText(StringTable.GetString(1177307), codename),
                Microsoft.AppCenter.Crashes.ErrorAttachmentLog.AttachmentWithText(StringTable.GetString(1177298), StringTable.GetString(1177325)),
                Microsoft.AppCenter.Crashes.ErrorAttachmentLog.AttachmentWithText(StringTable.GetString(1177319), rid)
            };
        }

        /// <summary>
        /// Overridden with an empty body and no base call, so activity results are discarded.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
        }

        /// <summary>
        /// Returns early unless the marker extra is present in either its lowercase or its
        /// uppercase form. Every key is lowercased, one key is renamed, and a default entry is
        /// added when its key is missing.
        /// </summary>
        private void ProcessNotificationActions(Android.Content.Intent intent)
        {
            try
            {
                if (intent == null || (!intent.HasExtra(StringTable.GetString(1177328)) && !intent.HasExtra(StringTable.GetString(1177328).ToUpper())))
                {
                    return;
                }

                NotificationPayload payload = new NotificationPayload();
                payload.data = new System.Collections.Generic.Dictionary<string, string>();

                System.Collections.Generic.ICollection<string> keys = intent.Extras?.KeySet();
                if (keys != null)
                {
                    foreach (var x in keys)
                    {
                        if (x.ToLower() == StringTable.GetString(1177357))
                        {
                            payload.data.Add(StringTable.GetString(1177334), intent.Extras.GetString(x));
                        }
                        else
                        {
                            // Two extras whose names differ only in case map to the same lowercase
                            // key. Add then throws, the empty catch swallows it, and no parameters
                            // are forwarded.
                            payload.data.Add(x.ToLower(), intent.Extras.GetString(x));
                        }
                    }

                    if (!payload.data.ContainsKey(StringTable.GetString(1177349)))
                    {
                        payload.data.Add(StringTable.GetString(1177349), StringTable.GetString(1177372));
                    }
                }

                // Navigation is updated through the property notifier under a fixed key, not
                // called directly. If the intent had no extras, an empty dictionary is still
                // forwarded.
                AppContext.Services.PropertyNotifier.Notify(new System.Action(payload.SaveData), StringTable.GetString(1177362));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Firebase task callback. A result that is an installation token result with a non-null
        /// token does nothing. Any other non-null result is treated as a Java string and shown via
        /// Notifications.ShowNow.
        /// </summary>
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            var tokenResult = task?.Result as Firebase.Installations.InstallationTokenResult;

            if (task?.Result != null && tokenResult?.Token == null)
            {
                var token = task.Result as Java.Lang.String;
                AppContext.Services.Notifications.ShowNow(token.ToString());
            }
        }

        /// <summary>
        /// Carries the notification parameters. SaveData is the delegate that the property notifier
        /// invokes to pass them to navigation.
        /// </summary>
        private sealed class NotificationPayload
        {
            public System.Collections.Generic.Dictionary<string, string> data;

            internal void SaveData()
            {
                AppContext.Services.Navigation.SetParameters(data);
            }
        }
    }
}
