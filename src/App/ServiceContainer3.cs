/*
 * Creates the app's platform services lazily, each on the first read of its property, and keeps
 * each one so later reads return the same object. Initialize(Context, LocationManager, int) has to
 * run before most getters, because it stores the context, location manager, zone and storage
 * provider that those getters pass to constructors. The location tracker lives in a static field,
 * so it is shared by every container in the process and outlives this one. The parameterless
 * Initialize, Shutdown and ShutdownServices resume or pause that tracker.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Views.InputMethods;
using Zennorio.Droid.Blue;

namespace App;

/// <summary>
///     Provides the platform-specific services.
/// </summary>
internal class ServiceContainer3 : IAppServices
{
    private readonly MainActivity _mainActivity;
    private Context _context;
    private LocationManager _locationManager;
    private bool _isOnline;
    private readonly bool _isResuming;
    /// <summary>
    /// Shared by all containers. The Location getter creates it, and the Initialize and shutdown
    /// methods resume or pause whatever instance is already here.
    /// </summary>
    private static ILocationTracker _location;
    private ITelemetrySink _storage;
    private IPlayerProfile2 _profile;
    private ILogger _logger;
    private IErrorReporter _errors;
    private INavigationService _navigation;
    private IUserSession _session;
    private IAnimationController _animations;
    /// <summary>
    /// Set only by Initialize(Context, ...) and never created lazily, so Persistence, Profile and
    /// Errors get null until that call has run.
    /// </summary>
    private IStorageProvider _persistence;
    private IPropertyRaiser _propertyNotifier;
    private IZoneLoaderFactory _zoneLoaders;
    private ILocalNotifications _notifications;
    private ITelemetrySink _analytics;
    private IMessageBus _messages;
    private IDeviceInfo _deviceInfo;
    private SkinManager _skins;
    private MapPinControllerBase _mapPins;
    private ChatServiceBase _chat;
    private ShooterGameHandler _syncLock;
    private PlatformUserStateProvider _platformUser;
    private BillingManager _catalog;
    private IRepositoryFactory _collections;
    /// <summary>
    /// This defaults to 2 until Initialize overrides it. It is read only when Session is first
    /// built, so a later Initialize does not change an existing session.
    /// </summary>
    private int _myZone = 2;

    public ServiceContainer3(MainActivity mainActivity)
    {
        _mainActivity = mainActivity;
        // The tracker is static, so one left by an earlier container means the activity was
        // recreated in a running process rather than started fresh.
        _isResuming = _location != null;
    }

    /// <summary>
    /// Call this before the first read of Location, Session, Profile, Errors or Animations. Those
    /// getters copy the stored values into their services once and keep them. Each call builds a
    /// new AppStorage from Application.Context, not from the context argument.
    /// </summary>
    public void Initialize(Context context,
        LocationManager locationManager,
        int myZone)
    {
        _context = context;
        _locationManager = locationManager;
        _myZone = myZone;
        _persistence = new AppStorage(Application.Context);
    }

    /// <summary>
    /// The tracker is paused only if one already exists. A missing tracker is not created here.
    /// </summary>
    public void ShutdownServices()
    {
        if (_location != null)
        {
            _location.Pause();
        }

        // Storage is read through its getter, so flushing can first create the reporter and its
        // dependencies.
        Storage.Flush();
    }

    public bool IsOnline
    {
        get => _isOnline;
        set => _isOnline = value;
    }

    public bool IsResuming => _isResuming;

    /// <summary>
    /// Resumes an existing tracker; otherwise the Location getter creates and resumes one, so
    /// Resume is never called twice on a new tracker.
    /// </summary>
    public void Initialize()
    {
        if (_location != null)
        {
            _location.Resume();
            return;
        }

        _ = Location;
    }

    /// <summary>
    /// This goes through the getter. With no tracker yet, it first creates and resumes one, then
    /// pauses it.
    /// </summary>
    public void Shutdown()
    {
        Location.Pause();
    }

    /// <summary>
    /// Lazy getters call one another, so creation order follows dependencies; for example, Storage
    /// builds Session, then DeviceInfo, then Logger, then Collections.
    /// </summary>
    public ILocationTracker Location
    {
        get
        {
            if (_location == null)
            {
                // Built with the location manager stored by Initialize. It is resumed once here at
                // creation, and later resumes come from the parameterless Initialize.
                _location = new LocationTracker(_locationManager, _mainActivity);
                _location.Resume();
            }

            return _location;
        }
    }

    public ITelemetrySink Storage
    {
        get
        {
            if (_storage == null)
            {
                _storage = new AnalyticsReporter(Session, DeviceInfo, _mainActivity);
            }

            return _storage;
        }
    }

    public IPlayerProfile2 Profile
    {
        get
        {
            if (_profile == null)
            {
                // The profile takes Persistence as it is at first read; if Initialize has not run,
                // that value is null.
                _profile = new GameSession(Persistence);
            }

            return _profile;
        }
    }

    public ILogger Logger
    {
        get
        {
            if (_logger == null)
            {
                _logger = new MainThreadChecker(Collections);
            }

            return _logger;
        }
    }

    public IErrorReporter Errors
    {
        get
        {
            if (_errors == null)
            {
                // Reading Errors builds the whole Storage chain as well as Collections.
                _errors = new RouteService(Storage, Persistence, Collections);
            }

            return _errors;
        }
    }

    public INavigationService Navigation
    {
        get
        {
            if (_navigation == null)
            {
                // The current API host is read once here, so a host change after the first read
                // does not reach this navigation manager.
                var navigationManager = new NavigationManager();
                navigationManager.Initialize(Storage, ApiClientBase.CurrentHost);
                _navigation = navigationManager;
            }

            return _navigation;
        }
    }

    public IUserSession Session
    {
        get
        {
            if (_session == null)
            {
                // Captures _myZone and the activity at first read; Chat, SyncLock, Storage and
                // Analytics all share this instance.
                _session = new DeviceInfoProvider(_myZone, _mainActivity);
            }

            return _session;
        }
    }

    public IAnimationController Animations
    {
        get
        {
            if (_animations == null)
            {
                // Music and sound volumes are read from the profile settings once, at creation,
                // and _context must already be set by Initialize.
                var audioPlayer = new AudioPlayer();
                audioPlayer.Initialize(_context, Profile.Settings.MusicVolume, Profile.Settings.SoundVolume);
                _animations = audioPlayer;
            }

            return _animations;
        }
    }

    public IStorageProvider Persistence => _persistence;

    public IPropertyRaiser PropertyNotifier
    {
        get
        {
            if (_propertyNotifier == null)
            {
                _propertyNotifier = new MainThreadInvoker();
            }

            return _propertyNotifier;
        }
    }

    public IZoneLoaderFactory ZoneLoaders
    {
        get
        {
            if (_zoneLoaders == null)
            {
                _zoneLoaders = new ZoneNotifierFactory();
            }

            return _zoneLoaders;
        }
    }

    public ILocalNotifications Notifications
    {
        get
        {
            if (_notifications == null)
            {
                _notifications = new PushService(_mainActivity);
            }

            return _notifications;
        }
    }

    /// <summary>
    /// A reporter of its own for spend events, created on first use like Storage.
    /// </summary>
    public ITelemetrySink Analytics
    {
        get
        {
            if (_analytics == null)
            {
                // A second AnalyticsReporter separate from Storage. It is built with the same
                // Session and DeviceInfo instances.
                _analytics = new AnalyticsReporter(Session, DeviceInfo, _mainActivity);
            }

            return _analytics;
        }
    }

    public IMessageBus Messages
    {
        get
        {
            if (_messages == null)
            {
                _messages = new ServerResponseHandler();
            }

            return _messages;
        }
    }

    public IDeviceInfo DeviceInfo
    {
        get
        {
            if (_deviceInfo == null)
            {
                // Reading DeviceInfo builds Logger first, which in turn builds Collections.
                _deviceInfo = new MemoryReporter(Logger);
            }

            return _deviceInfo;
        }
    }

    public SkinManager Skins
    {
        get
        {
            if (_skins == null)
            {
                _skins = new SkinManager();
            }

            return _skins;
        }
    }

    public MapPinControllerBase MapPins
    {
        get => _mapPins;
        set => _mapPins = value;
    }

    /// <summary>
    /// Ready only after MapPins has been assigned from outside.
    /// </summary>
    public bool IsReady => MapPins != null;

    public ChatServiceBase Chat
    {
        get
        {
            if (_chat == null)
            {
                _chat = new ChatHubClient(Session);
            }

            return _chat;
        }
    }

    public ShooterGameHandler SyncLock
    {
        get
        {
            if (_syncLock == null)
            {
                // This reads Location, so the tracker is created and resumed here if no container
                // has made one yet.
                _syncLock = new ShooterGameClient(Session, Location);
            }

            return _syncLock;
        }
    }

    public IPlatformUserProvider PlatformUser
    {
        get
        {
            if (_platformUser == null)
            {
                _platformUser = new PlatformUserStateProvider();
            }

            return _platformUser;
        }
    }

    public ISkuCatalog Catalog
    {
        get
        {
            if (_catalog == null)
            {
                _catalog = new BillingManager(_mainActivity);
            }

            return _catalog;
        }
    }

    /// <summary>
    /// True once Catalog has been read at least once in this container.
    /// </summary>
    public bool IsDebug => _catalog != null;

    public IRepositoryFactory Collections
    {
        get
        {
            if (_collections == null)
            {
                _collections = new CacheFactory();
            }

            return _collections;
        }
    }

    public void Restart()
    {
        // Hides the soft keyboard for the focused view's window and does nothing when no
        // InputMethodManager is returned. With no focused view, a null token is passed.
        var inputManager =
                _mainActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;

        if (inputManager != null)
        {
            inputManager.HideSoftInputFromWindow(_mainActivity.CurrentFocus?.WindowToken,
                HideSoftInputFlags.None);
        }
    }
}
