/*
 * Builds a map screen in two phases. The constructor shows an empty black placeholder layout and
 * starts loading the profile in the background, and a size change while the page is inactive marks
 * it active and launches ShowErrorPanelState. BindViewModels takes the map overlay, login, comm
 * center, zone list and HUD models from the shared game state and wraps each in a PropertyBinder.
 * It then builds the panels into a second root layout in a fixed order, swaps that layout in as
 * the page content and drops the placeholder. UpdateLayoutPadding stores the page's measured size
 * in App2, and RefreshData reinitializes services at most once per two seconds.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        #region FIELDS

        private const double bottomNavButtonSize = 100;
        private const double bottomButtonBottomMargin = 12;
        private const int bottomNavBarHeight = 20;
        internal const double tabletNavbarIconVerticalSpacingPercentage = 0.29;
        internal const int tabletBottomNavButtonSize = 15;

        internal static double BaseUnit;
        /// <summary>
        /// Static, so shared by every MapPage. The instance initializers for detailRow6Height and
        /// bottomRowHeight read FooterOffset when each page is constructed, so a later change
        /// reaches only pages created afterwards.
        /// </summary>
        internal static double FooterOffset;

        private MapViewModel viewModel;
        private PropertyBinder mapOverlayView;
        private LoginViewModel authState;
        private PropertyBinder authBinder;
        private MessagingViewModel commCenter;
        private PropertyBinder inboxBinder;
        private ZoneListViewModel favoriteZones;
        private PropertyBinder favoriteZonesBinder;
        private PlayerState hud;
        private PropertyBinder playerBinder;
        private Xamarin.Forms.Grid LeftColumn;
        private Xamarin.Forms.Grid RightColumn;
        private Xamarin.Forms.AbsoluteLayout rootLayout;
        private Xamarin.Forms.AbsoluteLayout rootLayout2;
        private PlayerHudView MiniMap;
        private Xamarin.Forms.View mapView;
        private ActionButton MenuButton;
        private CachedImageView InfectedIcon;
        private Xamarin.Forms.Grid mapGrid;
        private OverlayHost fortInfo;
        private CachedImageView innerButtonImage;
        private Xamarin.Forms.Grid buttonGrid;
        private ActionButton dailyMissionView;
        private ActionButton filterButton;
        private ActionButton secondaryMissionView;
        private CachedImageView dailyMissionItem;
        private CachedImageView secondaryMissionItem;
        private ThemedLabel addPinButton;
        private Xamarin.Forms.Label addPinLabel;
        private Xamarin.Forms.Grid overlayGrid;
        private Xamarin.Forms.Label maxPinsLabel;
        private Xamarin.Forms.Label notPinLayerLabel;
        private Xamarin.Forms.Label downloadingLabel;
        private Xamarin.Forms.Label drawingPinsLabel;
        private Xamarin.Forms.Label statusLabel;
        private Xamarin.Forms.Label latLonLabel;
        private Xamarin.Forms.Label infoLabel;
        private ActionButton locationErrorView;
        private ActionButton infoButton;
        private ActionButton baseMapButton;
        private CachedImageView baseMapIcon;
        private CachedImageView mapPinButton;
        private ActionButton sparseMapButton;
        private Xamarin.Forms.Grid basesGrid;
        private CachedImageView favoriteIcon;
        private CachedImageView distanceView;
        private ActionButton fortsItem;
        private double slideOffset;
        private ThemedLabel fortsPercentLabel;
        private CachedImageView baseIcon;
        private ActionButton createBaseButton;
        private ActionButton checkmarkButton;
        private Xamarin.Forms.AbsoluteLayout ScopeLayout;
        private ActionButton ScopeButton;
        private ActionButton CommsButton;
        private ActionButton ZoneButton;
        private ActionButton TacticalButton;
        private ActionButton LeaderboardButton;
        private CachedImageView CommsIcon;
        private CachedImageView StatusIcon;
        private CachedImageView TopIcon;
        private CachedImageView BottomIcon;
        private CachedImageView ProgressIcon;
        private CachedImageView AlertIcon;
        private UpgradeHudView HeaderPanelView;
        private ChatHubLayout SidebarView;
        private Xamarin.Forms.AbsoluteLayout FooterLayout;
        private ZonePanel tacticalPanel;
        private ZoneOverlayView ToolbarView;
        private LeaderboardView InfoOverlay;
        private HudPanel contentView;
        private Xamarin.Forms.AbsoluteLayout modalLayer;
        private LoginPage overlayPanel;
        private ProfileView MenuView;
        private MissionPanel ScopeView;
        private ProfileSearchPanel TacticalView;
        private GettingStartedPage LeaderboardView;
        private LaunchPanel OverlayView;
        private OverlayLayer actionPanel;
        private Xamarin.Forms.Grid HeaderGrid;
        private Xamarin.Forms.Label TitleLabel;
        private bool isMenuOpen = true;
        private double row1Height = 5;
        private double row2Height = 28;
        private double row3Height = 20;
        private double row4Height = 20;
        private double row5Height = 20;
        private double panelOffset = 20;
        private double detailRow1Height = 52;
        private double detailRow2Height = 20;
        private double detailRow3Height = 20;
        private double detailRow4Height = 20;
        private double detailRow5Height = 10;
        /// <summary>
        /// Computed once per instance from the static FooterOffset. If FooterOffset is 13 when the
        /// page is created, this is 20 and stays 20.
        /// </summary>
        private double detailRow6Height = FooterOffset + 7;
        private double sideBarWidth = 10;
        private double panelWidth = 100;
        private double bottomTranslation;
        private double collapsedHeight;
        private double expandedHeight;
        private double ButtonSpacing;
        private double ButtonHeight;
        private double TallButtonHeight;
        private double ButtonWidth;
        private Xamarin.Forms.Grid actionGrid;
        private Xamarin.Forms.Grid fadePanel;
        private Xamarin.Forms.AbsoluteLayout overlayLayout;
        private Xamarin.Forms.Grid infoGrid;
        private CachedImageView leaderboardIcon;
        private CachedImageView bottomIcon;
        private ActionButton highlightButton;
        private ActionButton closeButton;
        private Xamarin.Forms.Label titleLabel;
        private Xamarin.Forms.Label subtitleLabel;
        private Xamarin.Forms.Label countLabel;
        private Xamarin.Forms.Label zoneNameLabel;
        private Xamarin.Forms.Label distanceLabel;
        private SplitProgressBar primaryBar;
        private SplitProgressBar legionBar;
        private SplitProgressBar facelessBar;
        private ActionButton arrowButton;
        private bool isExpanded = true;
        private double headerOffset;
        private double overlayHeight;
        private double baseHeight;
        private double titleRowHeight = 5;
        private double detailRowHeight = 28;
        private double actionRowHeight = 20;
        private double footerRowHeight = 20;
        private double collapsedRowHeight = 52;
        private double expandedRowHeight = 10;
        private double bottomRowHeight = FooterOffset + 7;
        private Xamarin.Forms.Grid bottomLeftPanel;
        private Xamarin.Forms.AbsoluteLayout detailLayout;
        private Xamarin.Forms.Grid bottomRightPanel;
        private Xamarin.Forms.Grid detailGrid;
        private Xamarin.Forms.Label detailLabel;
        private Xamarin.Forms.Label fortPercentLabel;
        private Xamarin.Forms.Label fortCollectionRateLabel;
        private CachedImageView createIcon;
        private CachedImageView trashIcon;
        private CachedImageView zoneListIcon;
        private ActionButton createButton;
        private ActionButton expandToggle;
        private ActionButton expandButton;
        private ActionButton arrowButton2;

        /// <summary>
        /// Keeps the task returned by Task.Run for the profile load started in the constructor.
        /// </summary>
        private Task startupTask;

        private bool isActive;
        private bool isRefreshing;
        private bool layoutUpdated;
        /// <summary>
        /// MinValue makes the first RefreshData call pass the two-second throttle, because MinValue
        /// is never at or after UtcNow minus two seconds.
        /// </summary>
        private DateTime lastRefreshTime = DateTime.MinValue;

        private bool isPanelOpen;
        private bool isAlternate;
        private bool safeAreaApplied;
        private bool pendingUpdate;
        private bool favoritesLoaded;

        #endregion

        #region METHODS

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
        }

        protected override void OnChildRemoved(Element child)
        {
            base.OnChildRemoved(child);
        }

        //Constructor
        public MapPage()
        {
            // Each progress sample in the constructor uses the same string key. The number records
            // which step was reached, so the last sample logged shows where construction stopped.
            AppContext.Services.Logger.RecordSample(99, StringTable.GetString(28846));

            // The iOS platform configuration pads the page to the device's safe area insets. The
            // setting has no effect on other platforms.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            App2.RunSavePropertiesInBackground();

            AppContext.Services.Logger.RecordSample(100, StringTable.GetString(28846));
            // With a Func<Task>, Task.Run returns a task that completes when the async load
            // finishes, not when it merely starts. The constructor does not wait for it.
            this.startupTask = Task.Run(new Func<Task>(AppContext.Services.Profile.LoadAsync));

            AppContext.Services.Logger.RecordSample(1, StringTable.GetString(28846));
            this.BackgroundColor = Color.Black;

            AppContext.Services.Logger.RecordSample(2, StringTable.GetString(28846));
            // Starting inactive makes the first SizeChanged event run the startup launch in
            // OnSizeChanged.
            this.IsActive = false;
            // rootLayout is the temporary content shown until BindViewModels runs. rootLayout2
            // receives the full UI and later replaces it.
            this.rootLayout = new Xamarin.Forms.AbsoluteLayout();
            this.rootLayout2 = new Xamarin.Forms.AbsoluteLayout();

            AppContext.Services.Logger.RecordSample(3, StringTable.GetString(28846));
            this.Content = this.rootLayout;

            AppContext.Services.Logger.RecordSample(4, StringTable.GetString(28846));
            // SizeChanged fires once the page has been measured, and again on later resizes such
            // as a rotation.
            this.SizeChanged += this.OnSizeChanged;

            AppContext.Services.Logger.RecordSample(5, StringTable.GetString(28846));
        }

        /// <summary>
        /// The only flag OnSizeChanged checks. Once it is true, further size changes do nothing
        /// until something sets it back to false.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                this.isActive = value;
            }
        }

        public bool IsRefreshing
        {
            get
            {
                return this.isRefreshing;
            }
            set
            {
                this.isRefreshing = value;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            AppContext.Services.Logger.RecordSample(1, StringTable.GetString(28836));
            // Setting the flag before launching means repeated size events do not start
            // ShowErrorPanelState a second time.
            if (this.IsActive == false)
            {
                this.IsActive = true;
                // Runs ShowErrorPanelState without blocking the layout callback, so this handler
                // returns before that task completes.
                SafeTaskRunner.FireAndForget(new Func<Task>(this.ShowErrorPanelState), null, LogSeverityEnum.Verbose);
            }
            AppContext.Services.Logger.RecordSample(2, StringTable.GetString(28836));
        }

        private double GetAvailableHeight()
        {
            // App2.ReferenceWidth is assigned the root layout's height minus the top offset in
            // UpdateLayoutPadding, so this subtracts LayoutBaseSize from a height. For a height of
            // 800 and an offset of 20, it starts from 780.
            return App2.ReferenceWidth - LayoutBaseSize;
        }

        private void UpdateLayoutPadding()
        {
            // A one-shot guard. The flag is set before any work, so a failure below is never
            // retried on a later call.
            if (this.layoutUpdated)
                return;

            this.layoutUpdated = true;

            int topOffset = 0;
            try
            {
                // IndexOf equal to 0 means the device model string starts with the table entry.
                // Only that model prefix on that platform reserves 20 units at the top.
                if (Device.RuntimePlatform == StringTable.GetString(28873) && AppContext.Services.DeviceInfo.Model().IndexOf(StringTable.GetString(28877)) == 0)
                {
                    topOffset = 20;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the platform or model is swallowed and leaves
                // topOffset at 0. Execution breaks into the debugger only when one is attached.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }

            // Reads rootLayout, so this must run before BindViewModels sets rootLayout to null.
            // For a 400×800 layout with a 20 offset, ReferenceWidth becomes 780 and LayoutScale
            // becomes 400.
            App2.ReferenceWidth = this.rootLayout.Height - topOffset;
            App2.LayoutScale = this.rootLayout.Width;

            // Shifts the real UI down by the same amount that was removed from the stored height,
            // keeping the two consistent.
            this.rootLayout2.Padding = new Thickness(0, topOffset, 0, 0);
        }

        public void RefreshData()
        {
            // Throttles calls to one per two seconds. If the last refresh ran at t=10s, a call at
            // t=11.5 sees a threshold of 9.5 and returns, while a call at t=12.5 sees 10.5 and
            // proceeds. The timestamp is updated before any work, so a refresh that bails out
            // still throttles the next call.
            if (this.lastRefreshTime >= DateTime.UtcNow.AddSeconds(-2))
                return;

            this.lastRefreshTime = DateTime.UtcNow;

            IAppServices services = AppContext.Services;
            if (services == null)
            {
                // Without services nothing below can run, so the method stops here. The debugger
                // break happens only when a debugger is attached.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                return;
            }

            AppContext.Services.Initialize();
            try
            {
                // A failed auto-login is swallowed so that the viewport reset, startup checks,
                // storage open and notification cancel still run.
                AppContext.GameState.TryAutoLogin();
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }

            // The viewport is reset only when services report ready. Otherwise this step is
            // skipped and the rest still runs.
            if (AppContext.Services.IsReady)
                AppContext.Services.MapPins.ResetViewport();

            // The order is startup checks, then opening storage against the current App2, then
            // cancelling all pending notifications.
            this.RunStartupChecks();
            AppContext.Services.Storage.Open(App2.Current, true);
            AppContext.Services.Notifications.CancelAll();
        }

        private void BindViewModels()
        {
            AppContext.Services.Logger.RecordSample(1, StringTable.GetString(28878));

            // Registers this page as the current session before any panel is built.
            NavigationManager.CurrentSession = this;

            this.viewModel = AppContext.GameState.MapOverlay;
            this.mapOverlayView = new PropertyBinder(this.viewModel);

            this.authState = AppContext.GameState.Login;
            this.authBinder = new PropertyBinder(this.authState);

            this.commCenter = AppContext.GameState.CommCenter;
            this.inboxBinder = new PropertyBinder(this.commCenter);

            // Child views that have no binding context of their own inherit this one, so their
            // bindings resolve against the map overlay model.
            this.BindingContext = this.viewModel;

            this.favoriteZones = AppContext.GameState.ZoneList;
            this.favoriteZonesBinder = new PropertyBinder(this.favoriteZones);

            this.hud = AppContext.GameState.Hud;
            this.playerBinder = new PropertyBinder(this.hud);

            AppContext.Services.Logger.RecordSample(2, StringTable.GetString(28878));
            // All five models and their binders are assigned before panels are built and bound, so
            // builders that use them see set values.
            this.BuildPanels2();

            AppContext.Services.Logger.RecordSample(3, StringTable.GetString(28878));
            this.BindViewModel();

            AppContext.Services.Logger.RecordSample(4, StringTable.GetString(28878));
            // Swapping content first and then nulling rootLayout releases the placeholder. After
            // this point UpdateLayoutPadding would have no layout to measure.
            this.Content = this.rootLayout2;

            AppContext.Services.Logger.RecordSample(5, StringTable.GetString(28878));
            this.rootLayout = null;

            AppContext.Services.Logger.RecordSample(6, StringTable.GetString(28878));
            // RunStartupChecks runs here after binding, and also on each RefreshData call that
            // passes the throttle.
            this.RunStartupChecks();

            AppContext.Services.Logger.RecordSample(7, StringTable.GetString(28878));
        }

        private void BuildPanels2()
        {
            // The builders run in a fixed sequence, each preceded by a numbered sample, so a log
            // that stops at sample N identifies the builder that was running.
            AppContext.Services.Logger.RecordSample(1, StringTable.GetString(28893));
            this.AddMapChildren();
            AppContext.Services.Logger.RecordSample(2, StringTable.GetString(28893));
            this.BuildLayout();
            AppContext.Services.Logger.RecordSample(3, StringTable.GetString(28893));
            this.BuildLayout5();
            AppContext.Services.Logger.RecordSample(4, StringTable.GetString(28893));
            this.BuildHeader();
            AppContext.Services.Logger.RecordSample(5, StringTable.GetString(28893));
            this.BuildMenuButton();
            AppContext.Services.Logger.RecordSample(6, StringTable.GetString(28893));
            this.BuildLayout4();
            AppContext.Services.Logger.RecordSample(7, StringTable.GetString(28893));
            this.BuildSideButtons();
            AppContext.Services.Logger.RecordSample(8, StringTable.GetString(28893));
            this.BuildMiniMap();
            AppContext.Services.Logger.RecordSample(9, StringTable.GetString(28893));
            this.BuildPanels();
            AppContext.Services.Logger.RecordSample(10, StringTable.GetString(28893));
            this.BuildOverlay();
            AppContext.Services.Logger.RecordSample(11, StringTable.GetString(28893));
            this.AddContentView();
            AppContext.Services.Logger.RecordSample(12, StringTable.GetString(28893));
            this.AddHiddenPanel();
            AppContext.Services.Logger.RecordSample(13, StringTable.GetString(28893));
            this.InitializeModalLayer();
            AppContext.Services.Logger.RecordSample(14, StringTable.GetString(28893));
            this.InitializePopupContainer();
            AppContext.Services.Logger.RecordSample(15, StringTable.GetString(28893));
        }

        private void AddMapChildren()
        {
            // The platform entry together with the profile setting chooses a BlankView. Every
            // other combination gets a SpacerView.
            if (Device.RuntimePlatform == StringTable.GetString(28887) && AppContext.Services.Profile.Settings.DisableCustomMapServerOverride)
            {
                this.mapView = new BlankView();
            }
            else
            {
                this.mapView = new SpacerView();
            }
            // Proportional bounds of (0, 0, 1, 1) with all flags make the view fill the layout.
            // Adding it first places it beneath every later child.
            this.rootLayout2.Children.Add(this.mapView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // Input transparency lets taps pass through the halo to the map underneath. AspectFill
            // crops the image to cover the full-size centered bounds.
            var radialHalo = new CachedImageView(false)
            {
                InputTransparent = true,
                Aspect = Aspect.AspectFill
            };
            radialHalo.ImageKind = ImageEnum.ICN_SCOPE_RADIAL_HALO;
            this.rootLayout2.Children.Add(radialHalo, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);

            // A scale of 0 keeps the image invisible until its scale is raised. Input transparency
            // means it never intercepts taps.
            this.innerButtonImage = new CachedImageView(false)
            {
                InputTransparent = true,
                Scale = 0,
                ImageKind = ImageEnum.BTN_INNER2
            };

            // The size is absolute, 0.52 of App2.LayoutScale, which UpdateLayoutPadding sets to
            // the page width. A width of 400 gives a 208×208 image, so LayoutScale must be set
            // before this runs.
            double buttonSize = App2.LayoutScale * 0.52;
            // With proportional positioning, Y equals (parent height minus child height) ×
            // centerY. For a 780-high layout and a 208 image, 0.5 gives 286, while the default of
            // 0.47875 gives about 273.8, slightly above center.
            double centerY = 0.47875;
            if (Device.RuntimePlatform == StringTable.GetString(28907))
            {
                centerY = 0.5;
            }
            else if (Device.RuntimePlatform == StringTable.GetString(28899))
            {
                centerY = 0.47;
            }

            // PositionProportional makes only X and Y proportional, so buttonSize is used in
            // device-independent units rather than as a fraction.
            this.rootLayout2.Children.Add(this.innerButtonImage, new Rectangle(0.5, centerY, buttonSize, buttonSize), AbsoluteLayoutFlags.PositionProportional);
        }

        #endregion
    }
}
