/*
 * Keeps one shared, static instance of each screen's view model behind instance properties, so
 * every AppServices object sees the same objects. Most are created on first read, and the matching
 * Is...Created properties let callers check for one without creating it. Each construction
 * replaces the shared Tutorials and player state. ResetSession tears down session-scoped state
 * (chat, profile lists, HUD, stored profile) and can apply a server target. The shooter HUD can
 * also be rebuilt or dropped on demand.
 */
using System;
using Android.App;
using Android.OS;
using Java.Lang;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
  public class AppServices
  {
    /// <summary>
    /// Every backing field is static, so a view model created through one AppServices instance is
    /// returned by all others until it is replaced or nulled.
    /// </summary>
    private static RegistrationViewModel registration;
    private static ZoneSearchViewModel zoneSearch;
    private static PlayerState hud;
    private static PlayerViewModel profile;
    private static ZoneListViewModel zoneList;
    private static MapViewModel mapOverlay;
    private static TacticalView tactical;
    private static HudViewModel overlay;
    private static MobileStore store;
    private static AtlantisViewModel atlantis;
    private static LaunchState newLaunch;
    private static SkinDownloadViewModel skin;
    private static NotificationSettingsViewModel notification;
    private static ShopViewModel newScope;
    private static MessagingViewModel commCenter;
    private static LoginViewModel login;
    private static MissionViewModel missions;
    private static ShooterGameHud shooter;

    /// <summary>
    /// Gives false instead of throwing when AppContext.Services has not been assigned yet.
    /// </summary>
    public static bool IsAppResume => AppContext.Services != null && AppContext.Services.IsResuming;

    public static NavigationOverlay Tutorials { get; private set; }

    public AppServices()
    {
      // Runs on every construction, so a Hud reference taken before a new AppServices was built is
      // no longer the one Hud returns.
      AppServices.Tutorials = new NavigationOverlay();
      AppServices.hud = new PlayerState();
    }

    /// <summary>
    /// Clears chat, profile lists and HUD before resetting the stored profile. A null errorText
    /// becomes empty, so this path never writes null into Login.ErrorText. A serverTarget of 0 or
    /// less leaves the override, formations and TlsLevel untouched; 3, for example, sets both the
    /// override and TlsLevel to 3 and clears formations.
    /// </summary>
    public void ResetSession(string errorText, int serverTarget)
    {
      // Reads the backing fields rather than the lazy properties, so no view model is created only
      // to be cleared.
      MessagingViewModel commCenter = AppServices.commCenter;
      if (commCenter != null)
        commCenter.clearChatState();
      if (AppServices.profile != null && AppServices.profile.Achievements != null)
        AppServices.profile.Achievements.Clear();
      if (AppServices.profile != null && AppServices.profile.PlayerRanks != null)
        AppServices.profile.PlayerRanks.Clear();
      this.ClearHud();
      if (errorText == null)
        errorText = string.Empty;
      AppContext.Services.Profile.Reset();
      if (serverTarget > 0)
      {
        AppContext.Services.Profile.Settings.ServerTargetOverride = serverTarget;
        AppContext.Services.Profile.ClearFormations();
        ApiClientBase.TlsLevel = serverTarget;
      }
      AppContext.GameState.Login.ErrorText = errorText;
    }

    public bool IsRegistrationCreated => AppServices.registration != null;

    /// <summary>
    /// Lazily creates the shared registration model, and IsRegistrationCreated reports whether that
    /// has happened.
    /// </summary>
    public RegistrationViewModel Registration2 => AppServices.registration ?? (AppServices.registration = new RegistrationViewModel());

    public ZoneSearchViewModel ZoneSearch
    {
      // Setting null drops the shared instance, and the next read creates a fresh one.
      get => AppServices.zoneSearch ?? (AppServices.zoneSearch = new ZoneSearchViewModel());
      set => AppServices.zoneSearch = value;
    }

    public PlayerState Hud => AppServices.hud;

    public void ClearHud()
    {
      // Does nothing until a player id above zero is set; otherwise it applies a newly constructed
      // HudResponse to the shared state.
      if (AppServices.hud == null || AppServices.hud.PlayerId <= 0)
        return;
      AppServices.hud.ApplyHud(new HudResponse());
    }

    public PlayerViewModel Profile => AppServices.profile ?? (AppServices.profile = new PlayerViewModel());

    public bool IsZoneListCreated => AppServices.zoneList != null;

    public ZoneListViewModel ZoneList => AppServices.zoneList ?? (AppServices.zoneList = new ZoneListViewModel());

    public bool IsMapOverlayCreated => AppServices.mapOverlay != null;

    public MapViewModel MapOverlay => AppServices.mapOverlay ?? (AppServices.mapOverlay = new MapViewModel());

    public bool IsTacticalCreated => AppServices.tactical != null;

    public TacticalView Tactical => AppServices.tactical ?? (AppServices.tactical = new TacticalView());

    /// <summary>
    /// Exposes the same PlayerState object as Hud, cast to the communication status interface.
    /// </summary>
    public Zennorio.Client.Interfaces.ICommunicationStatus Communication => (Zennorio.Client.Interfaces.ICommunicationStatus) this.Hud;

    public HudViewModel Overlay => AppServices.overlay ?? (AppServices.overlay = new HudViewModel());

    public bool IsStoreCreated => AppServices.store != null;

    public MobileStore Store => AppServices.store ?? (AppServices.store = new MobileStore());

    public AtlantisViewModel Atlantis => AppServices.atlantis ?? (AppServices.atlantis = new AtlantisViewModel());

    public bool IsNewLaunchCreated => AppServices.newLaunch != null;

    public LaunchState NewLaunch => AppServices.newLaunch ?? (AppServices.newLaunch = new LaunchState());

    /// <summary>
    /// A new SiteLinks is built on every read, unlike the cached view models.
    /// </summary>
    public SiteLinks LiveTiles => new SiteLinks();

    public void RefreshMapPosition()
    {
      // Map center and zoom are copied into the session only when a pin controller exists, but
      // ApplyChanges runs either way.
      MapPinControllerBase navigation = AppContext.Services.MapPins;
      if (navigation != null)
      {
        AppContext.Services.Profile.Session.MapLatLon = AppContext.Services.MapPins.MapCenter;
        AppContext.Services.Profile.Session.MapZoom = AppContext.Services.MapPins.MapZoom;
      }
      AppContext.Services.Profile.ApplyChanges();
    }

    public bool TryAutoLogin()
    {
      // Only when HasTips is true does it send the stored username and password and record a
      // deployment for the stored player id. It then returns true. A false result means neither
      // call was made.
      if (AppContext.Services.Profile.HasTips)
      {
        AppContext.Api.LogServiceRequest(AppContext.Services.Profile.Settings.Username, AppContext.Services.Profile.Settings.Password, (string) null, new DateTime?());
        AppContext.Services.Storage.RecordDeployment(AppContext.Services.Profile.Settings.PlayerId, AppContext.Services.Profile.Settings.Username, new DateTime?(), (string) null, (string) null);
        return true;
      }
      return false;
    }

    public SkinDownloadViewModel Skin => AppServices.skin ?? (AppServices.skin = new SkinDownloadViewModel());

    public NotificationSettingsViewModel Notification => AppServices.notification ?? (AppServices.notification = new NotificationSettingsViewModel());

    public bool IsNewScopeCreated => AppServices.newScope != null;

    public ShopViewModel NewScope => AppServices.newScope ?? (AppServices.newScope = new ShopViewModel());

    public bool IsCommCenterCreated => AppServices.commCenter != null;

    public MessagingViewModel CommCenter => AppServices.commCenter ?? (AppServices.commCenter = new MessagingViewModel());

    public LoginViewModel Login => AppServices.login ?? (AppServices.login = new LoginViewModel());

    public bool IsMissionsCreated => AppServices.missions != null;

    public MissionViewModel Missions => AppServices.missions ?? (AppServices.missions = new MissionViewModel());

    public bool IsShooterCreated => AppServices.shooter != null;

    public ShooterGameHud Shooter => AppServices.shooter ?? (AppServices.shooter = new ShooterGameHud());

    /// <summary>
    /// Always replaces any existing shooter HUD, while Shooter creates one only when none exists.
    /// </summary>
    public ShooterGameHud CreateShooter() => AppServices.shooter = new ShooterGameHud();

    /// <summary>
    /// After this, IsShooterCreated is false and the next Shooter read builds a new instance.
    /// </summary>
    public void ResetShooter() => AppServices.shooter = (ShooterGameHud) null;

    /// <summary>
    /// Static, so the message outlives any single AppServices instance.
    /// </summary>
    public static string LastFatalApplicationErrorMessage { get; set; }
  }
}
