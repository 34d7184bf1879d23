namespace App
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Zennorio.Client.Enums;
    using FFImageLoading.Forms;
    using Zennorio.Client.Events;
    using Xamarin.Forms;

    /// <summary>
    /// Launch page content.
    /// </summary>
    internal class LaunchPanel : AbsoluteLayout
    {
        /// <summary>
        /// Shop view model from AppContext.GameState.NewScope; it is the binding context of both
        /// swipe sliders, so their text follows the shop's formatted recharge and refresh
        /// quantities.
        /// </summary>
        private ShopViewModel shop;
        /// <summary>
        /// Launch view model from AppContext.GameState.NewLaunch; it is the panel's BindingContext
        /// and the source of every PropertyBinder subscription made in BindViewModel.
        /// </summary>
        private LaunchState launch;
        /// <summary>
        /// Routes LaunchState property changes to this panel's handlers; ReleaseResources unbinds
        /// it.
        /// </summary>
        private PropertyBinder binder;
        /// <summary>
        /// Shares the launch slot at launchButtonTop with messageGrid, gpsErrorGrid and both
        /// sliders; UpdateReadyState and the Show methods hide the other occupants before showing
        /// one.
        /// </summary>
        private ActionButton launchButton;
        /// <summary>
        /// Holds summaryLabel and messageLabel in the same cell, with closeMessageButton in an
        /// auto-width column beside them; only one label is visible at a time.
        /// </summary>
        private Grid messageGrid;
        /// <summary>
        /// Shown only for the GpsTooOld ready state; it splits its width evenly between the error
        /// text and tryAgainButton.
        /// </summary>
        private Grid gpsErrorGrid;
        private ActionButton tryAgainButton;
        private ThemedLabel summaryLabel;
        private Label messageLabel;
        private ActionButton closeMessageButton;
        private Label zoneIdLabel;
        private Label zoneNameLabel;
        private Label regionNameLabel;
        /// <summary>
        /// The three faction bars are filled from LaunchState.TargetZone in UpdateTargetZone, and
        /// again from LaunchResult.Zone after a successful launch.
        /// </summary>
        private SplitProgressBar swarmBar;
        private SplitProgressBar legionBar;
        private SplitProgressBar facelessBar;
        private Label distanceLabel;
        /// <summary>
        /// Both sliders start hidden and appear only when the selected formation needs a bot
        /// refresh or an energy recharge.
        /// </summary>
        private SwipeSlider botRefreshSlider;
        private SwipeSlider energyRechargeSlider;
        /// <summary>
        /// True while the formation board sits at TranslationY 0; ToggleBoard reads it to pick the
        /// direction of the next slide.
        /// </summary>
        private bool isBoardOpen;
        private CloseButtonView closeButton;
        private CachedImageView zonePinImage;
        /// <summary>
        /// Exists only in the full layout; it is parked one LayoutScale to the right, off screen,
        /// until ShowTactical or ShowLeaderboard slides it to 0.
        /// </summary>
        private AbsoluteLayout sidePanel;
        /// <summary>
        /// Stays null unless CurrentXP was below 550 when BuildContent ran, so every user of the
        /// tutorial checks for null first.
        /// </summary>
        private Grid tutorialGrid;
        private Label tutorialLabel;
        private CachedImageView tacticalIcon;
        private CachedImageView leaderboardIcon;
        /// <summary>
        /// Board view that receives ToggleBoard plus whichever of formationWheel or formationGrid
        /// exists.
        /// </summary>
        private FormationLaunchView formationLaunchView;
        /// <summary>
        /// Built only in the full layout; it stays null in the simplified layout and is cleared by
        /// ReleaseResources.
        /// </summary>
        private FormationWheel formationWheel;
        /// <summary>
        /// Built only in the simplified layout; OnFormationModelsChanged rebuilds its tiles when
        /// the formation list changes.
        /// </summary>
        private FormationGrid2 formationGrid;
        private Grid simplifiedGrid;
        private LaunchResultView launchResultView;
        private Grid zoneInfoGrid;
        private ZoneOverlayView zoneOverlayView;
        private LeaderboardView leaderboardView;
        /// <summary>
        /// The layout values below are all written by CalculateLayout; ApplyHeight and BuildContent
        /// read them.
        /// </summary>
        private double screenHeight;
        private double wheelSize;
        private double extraTabletOffset;
        private double buttonHeight;
        private double launchButtonTop;
        private double zoneInfoTop;
        private double boardTranslationY;
        private double bottomPadding;
        /// <summary>
        /// Zero until the first CalculateLayout call; later heights are measured against it, so a
        /// height change shifts elements instead of resizing the wheel.
        /// </summary>
        private double initialHeight;
        /// <summary>
        /// Height of the simplified grid: the wheel size plus extraHeight and extraTabletOffset.
        /// </summary>
        private double simplifiedHeight;
        private double wheelTop;
        /// <summary>
        /// Height of the collapsed board, fixed at 111 on each CalculateLayout call.
        /// </summary>
        private double boardHeight;
        private bool isSimplifiedLaunch;
        /// <summary>
        /// Guards the one-time build in InitializeAfterLoad; the IsSimplifiedLaunch setter clears
        /// it so the next entry rebuilds.
        /// </summary>
        private bool isInitialized;
        private string tutorialText;
        /// <summary>
        /// Number of characters shown so far, shared by the typing loop and CompleteTutorialText,
        /// so a tap can end the typing early.
        /// </summary>
        private int tutorialCharCount;
        /// <summary>
        /// Popup wrappers are created on first use and then reused; the IsSimplifiedLaunch setter
        /// drops them because they hold views from the old build.
        /// </summary>
        private AbsoluteLayout leaderboardPopup;
        private AbsoluteLayout zoneOverlayPopup;

        /// <summary>
        /// Initializes a new instance of the <see cref="LaunchPanel"/> class.
        /// </summary>
        /// <param name="heightPortrait">Screen's Height in portrait.</param>
        internal LaunchPanel(
            double heightPortrait)
        {
            // The height is truncated to a whole number and stored before any layout exists, so
            // the first CalculateLayout call with this same value reports no change; for example
            // 812.6 is stored as 812.
            this.screenHeight = (int)heightPortrait;
            // The layout is chosen once here from the profile settings; later switches go through
            // the IsSimplifiedLaunch setter.
            this.isSimplifiedLaunch = AppContext.Services.Profile.Settings.UseSimplifiedLaunch;
            // Only the background and the tap handling are set up here; the content is built
            // later, from InitializeAfterLoad.
            this.InitializeBase();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the simplified launch layout is used.
        /// </summary>
        public bool IsSimplifiedLaunch
        {
            get
            {
                return this.isSimplifiedLaunch;
            }

            set
            {
                // Assigning the current value does nothing, so existing content is torn down only
                // on a real switch.
                if (this.isSimplifiedLaunch != value)
                {
                    this.isSimplifiedLaunch = value;
                    // Removing every child and releasing resources drops the old layout; clearing
                    // isInitialized makes the next InitializeAfterLoad call rebuild with the new
                    // value.
                    this.Children.Clear();
                    this.ReleaseResources();
                    this.leaderboardPopup = null;
                    this.zoneOverlayPopup = null;
                    this.isInitialized = false;
                    // Device info is refreshed after the teardown.
                    AppContext.Services.DeviceInfo.Refresh();
                }
            }
        }

        /// <summary>
        /// Create content.
        /// </summary>
        internal async Task StartAsync()
        {
            // A zero delay returns a task that has already completed, so the rest of the method
            // runs synchronously within the caller.
            await Task.Delay(0);

            // The stored height is passed again. On the first call this computes the layout
            // fields, but CalculateLayout reports no change, so the method returns before touching
            // any margins; BuildContent then reads the computed fields.
            this.ApplyHeight(this.screenHeight);

            // The panel is made visible but fully transparent, so that FadeInPanelAsync can raise
            // the opacity to 1 over one second; ShowPanel sets that final opacity as the second
            // delegate.
            this.Opacity = 0;
            this.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeInPanelAsync(), () => this.ShowPanel());
            // The build is not held back until the fade finishes; controls are created and bound
            // while the panel is still fading in.
            this.InitializeAfterLoad();
        }

        /// <summary>
        /// Initializes the content and its bindings after the panel is shown.
        /// </summary>
        private void InitializeAfterLoad()
        {
            // Runs on every entry, including after content exists; it registers the Launch page
            // and hands Dismiss over as its result callback.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.Launch, this, this.Dismiss);

            // Start time for the timing that is recorded when the method ends.
            DateTime now = DateTime.UtcNow;

            // The content and bindings are built once per layout; later entries skip straight to
            // the ready-state refresh and the default formation choice.
            if (!this.isInitialized)
            {
                try
                {
                    // Set before building, so a failure partway through is not retried on the next
                    // entry; BuildContent sets it again when it finishes.
                    this.isInitialized = true;

                    this.shop = AppContext.GameState.NewScope;
                    this.launch = AppContext.GameState.NewLaunch;

                    // Set before the controls exist, so child bindings that have no context of
                    // their own resolve against the launch model.
                    this.BindingContext = this.launch;

                    // The order is required: the binder is created first, BuildContent creates the
                    // controls, BindViewModel wires handlers that touch those controls, and
                    // ShowTutorialIfNeeded fills in zone and ready-state data.
                    this.binder = new PropertyBinder(this.launch);
                    this.BuildContent();
                    this.BindViewModel();

                    this.ShowTutorialIfNeeded();
                }
                catch (Exception ex)
                {
                    // The error report includes the layout flag, and the user sees an info overlay
                    // built from a settings text.
                    AppContext.Services.Errors.ReportError(StringTable.GetString(26731) + this.IsSimplifiedLaunch.ToString(), ex);
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting73Value, null);
                }
            }

            // The ready state is recomputed on every entry, not only on the first build.
            this.launch.RefreshReadyState();

            // When the bot refresh slider is already showing, the walkthrough is queried for
            // pending steps; the result is not used here.
            if (this.botRefreshSlider.IsVisible)
            {
                AppContext.Tutorial.Walkthrough.HasPending();
            }

            // For CurrentXP of at most 2551, a default formation is selected. The simplified
            // layout does this at once; the full layout waits until the wheel reports
            // IsLayoutReady, and a null wheel counts as not ready.
            if (AppContext.GameState.Hud.CurrentXP <= 2551)
            {
                if (this.IsSimplifiedLaunch)
                {
                    this.launch.SelectDefaultFormation();
                }
                else if (this.formationWheel?.IsLayoutReady ?? false)
                {
                    this.launch.SelectDefaultFormation();
                }
            }

            // Records the time elapsed since now under a StringTable label.
            AppContext.Services.Logger.RecordMethodTiming(now, StringTable.GetString(26777));
        }

        /// <summary>
        /// Resizes screen after parent size is known.
        /// </summary>
        /// <param name="heightPortrait">Height in portrait mode.</param>
        public void ApplyHeight(
            double heightPortrait)
        {
            // This happens in the first sizing, when Xamarin.Android still doesn't know the final size the view
            // will have, creating a very small screen.
            if (heightPortrait <= 0)
            {
                return;
            }

            // HeightRequest is updated even when the layout values do not change.
            this.HeightRequest = heightPortrait;

            // Returns when the height equals the previous one, so margins are rewritten only on a
            // real change. For example, going from 800 to 850 gives an extraHeight of 50, and
            // every top offset moves 50 down.
            if (!this.CalculateLayout(heightPortrait, this.Width))
            {
                return;
            }

            // Only the container of the active layout is moved: the simplified grid grows by the
            // height difference, while the wheel and the zone info get new top margins.
            if (this.IsSimplifiedLaunch)
            {
                if (this.simplifiedGrid != null)
                {
                    this.simplifiedGrid.HeightRequest = this.simplifiedHeight;
                }
            }
            else if (this.formationWheel != null)
            {
                this.formationWheel.Margin = new Thickness(0, this.wheelTop, 0, 0);
                this.zoneInfoGrid.Margin = new Thickness(0, this.zoneInfoTop, 0, 0);
            }

            // Before BuildContent has run, the launch slot controls do not exist, so there is
            // nothing more to move.
            if (this.launchButton == null)
            {
                return;
            }

            // The launch button and the two message grids share the same top so that they occupy
            // one slot.
            this.launchButton.Margin = new Thickness(0, this.launchButtonTop, 0, 0);
            this.messageGrid.Margin = new Thickness(0, this.launchButtonTop, 0, 0);
            this.gpsErrorGrid.Margin = new Thickness(0, this.launchButtonTop, 0, 0);

            // Places the board at the collapsed offset computed for the new height.
            this.formationLaunchView.TranslationY = this.boardTranslationY;
        }

        /// <summary>
        /// Calculate resize elements values.
        /// </summary>
        /// <param name="portraitHeight">New Height in portrait.</param>
        /// <param name="portraitWidth">New Width in portrait.</param>
        /// <returns>If the height differs from the previous one.</returns>
        private bool CalculateLayout(
            double portraitHeight,
            double portraitWidth)
        {
            // Sizes are fixed from the first height seen; later calls only add extraHeight, the
            // difference from that first height, to each offset. Example with height 800, width
            // 400 and ReferenceHeight 0: buttonHeight is 80, wheelSize is
            // (int)(800-111-20-80-10)=579, which is capped to 440 because 579 > 400*1.1, and
            // extraTabletOffset is (579-440)*0.65=90.35. This gives wheelTop 100.35, zoneInfoTop
            // 200.35, launchButtonTop 540.35, simplifiedHeight 530.35 and boardTranslationY 689.
            double extraHeight = 0;
            // Compared before screenHeight is overwritten; this is the value the method returns.
            bool heightChanged = this.screenHeight != portraitHeight;

            this.screenHeight = portraitHeight;
            this.boardHeight = 111;

            if (this.initialHeight == 0)
            {
                this.initialHeight = portraitHeight;
                this.extraTabletOffset = 0;
                this.bottomPadding = 20;
                this.buttonHeight = this.screenHeight * 0.1;

                // The wheel gets whatever height remains after the board, the bottom padding, the
                // launch button and a 10-unit gap; the cast truncates it.
                this.wheelSize = (int)(this.screenHeight - this.boardHeight - this.bottomPadding - this.buttonHeight - 10);

                // On tall, narrow screens the wheel is capped at 110% of the width, and 65% of the
                // leftover height beyond ReferenceHeight becomes extraTabletOffset, which pushes
                // the content down. The offset is negative when the leftover height is smaller
                // than ReferenceHeight.
                if (this.wheelSize > portraitWidth * 1.1)
                {
                    double width = this.wheelSize;

                    this.wheelSize = portraitWidth * 1.1;
                    this.extraTabletOffset = (width - this.wheelSize - App2.ReferenceHeight) * .65;
                }

                // Both values are recomputed below with the shared formulas, where extraHeight is
                // still 0 on this first call.
                this.launchButtonTop = 10 + this.wheelSize;
                this.zoneInfoTop = this.wheelSize * 0.25;
            }
            else
            {
                // Later calls keep wheelSize and only shift positions; for example, a first height
                // of 800 followed by 760 gives an extraHeight of -40, and everything moves up by
                // 40.
                extraHeight = this.screenHeight - this.initialHeight;
            }

            this.simplifiedHeight = this.wheelSize + extraHeight + this.extraTabletOffset;
            this.wheelTop = 10 + extraHeight + this.extraTabletOffset;
            this.zoneInfoTop = (this.wheelSize * 0.25) + extraHeight + this.extraTabletOffset;
            this.launchButtonTop = 10 + this.wheelSize + extraHeight + this.extraTabletOffset;

            // With a positive ReferenceHeight, the collapsed board sits ReferenceHeight+10 higher;
            // for example 34 gives 800-(111+44)=645.
            double bottomInset = App2.ReferenceHeight > 0 ?
                App2.ReferenceHeight + 10 :
                0;

            this.boardTranslationY = this.screenHeight - (this.boardHeight + bottomInset);

            return heightChanged;
        }

        /// <summary>
        /// Initializes base graphic controls.
        /// </summary>
        private void InitializeBase()
        {
            // Sets only the background colour and a tap recognizer, whose command sends background
            // taps to OnBackgroundTapped.
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(26768), () => this.OnBackgroundTapped()),
            });
        }

        /// <summary>
        /// Background tap handler.
        /// </summary>
        private void OnBackgroundTapped()
        {
        }

        /// <summary>
        /// Creates the main screen's graphic content.
        /// </summary>
        private void BuildContent()
        {
            // Computes the layout from the current size if no height has been applied yet, for
            // example when ApplyHeight returned early because the height was not positive.
            if (this.initialHeight == 0)
            {
                this.CalculateLayout(this.Height, this.Width);
            }

            // Launch button content.
            var launchContent = new AbsoluteLayout();
            // The button image and the uppercase caption are both stretched over the whole of
            // launchContent, so the text is drawn on top of the image.
            launchContent.Children.Add(
                new CachedImageView(false) { ImageKind = ImageEnum.BTN_LAUNCH },
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All);
            launchContent.Children.Add(
                new ThemedLabel
                {
                    Text = SettingsStore.Instance.SettingValue54.ToUpper(),
                    TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    NamedFontSize = NamedSize.Large,
                },
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All);

            // ClickCommand and DisabledCommand both call OnLaunchClicked, so a tap on an inactive
            // button still goes through its checks, such as the forced-formation dialog.
            this.launchButton = new ActionButton
            {
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                BordersVisible = false,
                ClickCommand = new RelayCommand(StringTable.GetString(26798), () => this.OnLaunchClicked()),
                DisabledCommand = new RelayCommand(StringTable.GetString(26798), () => this.OnLaunchClicked()),
                HeightRequest = this.buttonHeight,
                WidthRequest = App2.LayoutScale * .75,
                Margin = new Thickness(0, this.launchButtonTop, 0, 0),
                OverlayColor = Color.Transparent,
                ContentView = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_LAUNCH_HIGHLIGHT,
                },
                Content = launchContent,
                DisabledBackgroundColor = Color.Transparent,
            };
            // XProportional 0.5 centres the button horizontally; its vertical place comes from the
            // launchButtonTop margin.
            this.Children.Add(this.launchButton, new Rectangle(.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional);

            // Messages section.
            double labelHeight = this.boardTranslationY - this.launchButtonTop;
            // The message area is as tall as the gap between the launch slot and the collapsed
            // board; in the 800-high example that is 689-540.35=148.65.
            this.messageGrid = new Grid()
            {
                Padding = 0,
                HeightRequest = labelHeight,
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto } },
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                Margin = new Thickness(0, this.launchButtonTop, 0, 0),
                IsVisible = false,
            };

            // Launch summary.
            this.summaryLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Alert1,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = labelHeight,
                WidthRequest = App2.LayoutScale * .9,
            };
            // summaryLabel and messageLabel are placed in the same cell (0,0); the code switches
            // their visibility rather than their position.
            this.messageGrid.Children.Add(this.summaryLabel, 0, 0);

            // GPS error section with the try again option.
            this.gpsErrorGrid = new Grid { Padding = 0, HeightRequest = labelHeight, ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) } }, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star), }, }, Margin = new Thickness(0, this.launchButtonTop, 0, 0), IsVisible = false, };
            // Fixed error text on the left half of gpsErrorGrid, with the same height and alert
            // colour as the summary.
            var gpsErrorLabel = new ThemedLabel()
            {
                Text = SettingsStore.Instance.Setting45Value,
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Alert1,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = labelHeight,
                WidthRequest = App2.LayoutScale * .9,
            };
            this.gpsErrorGrid.Children.Add(gpsErrorLabel, 0, 0);
            // The try-again button sits in the right half and calls OnTryAgain, which restarts
            // location updates.
            this.tryAgainButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingText076,
                ClickCommand = new RelayCommand(StringTable.GetString(26800), () => this.OnTryAgain()),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 15),
            };
            this.gpsErrorGrid.Children.Add(this.tryAgainButton, 1, 0);
            this.Children.Add(this.gpsErrorGrid, new Rectangle(.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional);

            // Shares the summary's cell; it starts hidden and is shown for refresh messages and
            // after a GPS retry.
            this.messageLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                HeightRequest = this.buttonHeight,
            };
            this.messageGrid.Children.Add(this.messageLabel, 0, 0);
            this.messageLabel.IsVisible = false;

            // Tapping this button opens the formation board through OnCloseMessage.
            this.closeMessageButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_BTN_LG },
                ClickCommand = new RelayCommand(StringTable.GetString(26809), () => this.OnCloseMessage()),
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
            };
            this.messageGrid.Children.Add(this.closeMessageButton, 1, 0);
            this.Children.Add(this.messageGrid, new Rectangle(.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional);

            // Energy recharge slider.
            this.energyRechargeSlider = new SwipeSlider(StringTable.GetString(26827))
            {
                IsVisible = false,
                Image = OrderIcons.GetOrderIcon(20, false),
                Completed = () => this.RechargeEnergy(),
                BindingContext = this.shop,
            };

            // The slider text follows the shop's formatted energy recharge quantity; finishing the
            // swipe calls RechargeEnergy.
            this.energyRechargeSlider.SetBinding(
                SwipeSlider.TextProperty,
                PropertyNames.NameOf<ShopViewModel>(shopModel => shopModel.EnergyRechargeQtyFormatted));
            // The bounds use launchButtonTop as an absolute Y with the launch button's height;
            // ApplyHeight changes margins only, so these bounds stay as they were built.
            this.Children.Add(
                this.energyRechargeSlider,
                new Rectangle(.5, this.launchButtonTop, App2.LayoutScale * .75, this.buttonHeight),
                AbsoluteLayoutFlags.XProportional);

            // Bot refresh slider.
            this.botRefreshSlider = new SwipeSlider(StringTable.GetString(26775))
            {
                IsVisible = false,
                Image = OrderIcons.GetOrderIcon(10, false),
                Completed = () => this.RefreshBots(),
                BindingContext = this.shop,
            };

            // The slider text follows the shop's formatted bot refresh quantity; finishing the
            // swipe calls RefreshBots.
            this.botRefreshSlider.SetBinding(
                SwipeSlider.TextProperty,
                PropertyNames.NameOf<ShopViewModel>(shopModel => shopModel.BotRefreshQtyFormatted));
            this.Children.Add(
                this.botRefreshSlider,
                new Rectangle(.5, this.launchButtonTop, App2.LayoutScale * .75, this.buttonHeight),
                AbsoluteLayoutFlags.XProportional);

            // Target zone information.
            this.zoneInfoGrid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), }, },
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto, }, new RowDefinition { Height = GridLength.Auto, }, new RowDefinition { Height = GridLength.Auto, }, new RowDefinition { Height = GridLength.Auto, }, new RowDefinition { Height = GridLength.Auto, }, },
                Margin = new Thickness(0, this.zoneInfoTop, 0, 0),
            };

            // UpdateTargetZone later rewrites this text with the zone id appended.
            this.zoneIdLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.CacheEntry70Text.ToUpper() + StringTable.GetString(26788),
                NamedFontSize = NamedSize.Micro,
                HorizontalOptions = LayoutOptions.Center,
            };

            this.regionNameLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Default,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            this.distanceLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Small,
            };

            // In the full layout, name, region and distance are centred on rows 0 to 2. In the
            // simplified layout, a 40-wide pin spans rows 0 and 1, name and region share one
            // label, and distance goes below it; both are indented 55 to clear the pin.
            if (!this.IsSimplifiedLaunch)
            {
                this.zoneNameLabel = new ThemedLabel
                {
                    NamedFontSize = NamedSize.Default,
                    HorizontalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                this.distanceLabel.HorizontalOptions = LayoutOptions.Center;

                this.zoneInfoGrid.Children.Add(this.zoneNameLabel, 0, 0);
                this.zoneInfoGrid.Children.Add(this.regionNameLabel, 0, 1);
                this.zoneInfoGrid.Children.Add(this.distanceLabel, 0, 2);
            }
            else
            {
                this.zonePinImage = new CachedImageView(false)
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    ImageKind = PinImages.PinImageForTile(this.launch.TargetZone, true),
                    WidthRequest = 40,
                };

                // Grid.Children.Add with left, right, top and bottom uses exclusive ends, so this
                // is column 0 spanning rows 0 and 1.
                this.zoneInfoGrid.Children.Add(this.zonePinImage, 0, 1, 0, 2);

                this.zoneNameLabel = new ThemedLabel
                {
                    NamedFontSize = NamedSize.Medium,
                    Margin = new Thickness(55, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                this.distanceLabel.Margin = new Thickness(55, 0, 0, 0);
                this.distanceLabel.HorizontalOptions = LayoutOptions.Start;
                this.distanceLabel.VerticalTextAlignment = TextAlignment.Center;

                this.zoneInfoGrid.Children.Add(this.zoneNameLabel, 0, 0);
                this.zoneInfoGrid.Children.Add(this.distanceLabel, 0, 1);
            }

            // Faction bars.
            var factionBars = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 5),
                RowSpacing = 2,
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(15, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), }, },
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute), }, new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute), }, new RowDefinition { Height = new GridLength(15, GridUnitType.Absolute), }, },
            };

            // Faction icons go in a 15-wide column with the bars in the star column; the three
            // 15-high rows hold legion, swarm and faceless, in that order.
            factionBars.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_L_SM, HeightRequest = 12, VerticalOptions = LayoutOptions.Center }, 0, 0);
            factionBars.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_S_SM, HeightRequest = 12, VerticalOptions = LayoutOptions.Center }, 0, 1);
            factionBars.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_F_SM, HeightRequest = 12, VerticalOptions = LayoutOptions.Center }, 0, 2);

            this.legionBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1),
            };
            factionBars.Children.Add(this.legionBar, 1, 0);

            this.swarmBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1),
            };
            factionBars.Children.Add(this.swarmBar, 1, 1);

            this.facelessBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1),
            };
            factionBars.Children.Add(this.facelessBar, 1, 2);

            // In both layouts the faction bars take row 3 of the zone info grid.
            this.zoneInfoGrid.Children.Add(factionBars, 0, 3);

            if (!this.IsSimplifiedLaunch)
            {
                // The wheel is a wheelSize square placed wheelTop down; the zone info grid
                // overlays it at zoneInfoTop with half the panel's width.
                this.formationWheel = new FormationWheel
                {
                    Margin = new Thickness(0, this.wheelTop, 0, 0),
                    HeightRequest = this.wheelSize,
                    WidthRequest = this.wheelSize,
                };
                this.Children.Add(this.formationWheel, new Rectangle(.5, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional);
                this.Children.Add(this.zoneInfoGrid, new Rectangle(.5, 0, .5, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            }
            else
            {
                // Column widths 1, LayoutScale-102, 40, 40 and 1 add up to LayoutScale-20; for 400
                // that is 1+298+40+40+1=380. The 1-unit edge rows and columns hold the border
                // lines, and the star row holds the formations.
                this.simplifiedGrid = new Grid()
                {
                    WidthRequest = App2.LayoutScale - 20,
                    Margin = new Thickness(10, 0, 10, 0),
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(App2.LayoutScale - 102, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute), }, },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto, }, new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute), }, new RowDefinition { Height = new GridLength(1, GridUnitType.Star), }, new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute), }, },
                };

                this.zoneInfoGrid.Margin = new Thickness(10, 5, 10, 5);
                this.simplifiedGrid.Children.Add(this.zoneInfoGrid, 1, 0);

                var tacticalButton = new ActionButton
                {
                    BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_TACTICAL, Margin = new Thickness(0, 6) },
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.End,
                    ClickCommand = new RelayCommand(StringTable.GetString(26841), () => this.ShowZoneOverlayPopup()),
                };
                // In this layout the tactical and leaderboard buttons open popups through
                // navigation instead of sliding the side panel.
                this.simplifiedGrid.Children.Add(tacticalButton, 2, 0);

                var leaderboardButton = new ActionButton
                {
                    BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_LEADERBOARD, Margin = new Thickness(0, 6) },
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.End,
                    ClickCommand = new RelayCommand(StringTable.GetString(26816), () => this.ShowLeaderboardPopup()),
                };
                this.simplifiedGrid.Children.Add(leaderboardButton, 3, 0);

                // The tiles are built here first; OnFormationModelsChanged rebuilds them when the
                // formation list changes.
                this.formationGrid = new FormationGrid2();
                this.formationGrid.BuildLayout();

                var formationScroll = new ScrollView
                {
                    Orientation = ScrollOrientation.Vertical,
                    Content = this.formationGrid,
                };

                // Formations.
                this.simplifiedGrid.Children.Add(formationScroll, 1, 4, 2, 3);

                // Left line.
                this.simplifiedGrid.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    },
                    0,
                    1,
                    1,
                    4);

                // Right line.
                this.simplifiedGrid.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    },
                    4,
                    5,
                    1,
                    4);

                // Top line.
                this.simplifiedGrid.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    },
                    0,
                    5,
                    1,
                    2);

                // Bottom line.
                this.simplifiedGrid.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    },
                    0,
                    5,
                    3,
                    4);

                // Width and margin overwrite the values set in the initializer, giving a final
                // width of LayoutScale and a 10-unit top margin; ApplyHeight keeps HeightRequest
                // equal to simplifiedHeight.
                this.simplifiedGrid.HeightRequest = this.simplifiedHeight;
                this.simplifiedGrid.WidthRequest = App2.LayoutScale;
                this.simplifiedGrid.Margin = new Thickness(0, 10, 0, 0);
                this.Children.Add(this.simplifiedGrid, new Rectangle(0, 0, App2.LayoutScale, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.None);

                // Scrolls to the end of the tiles without animation; the returned task is not
                // awaited.
                formationScroll.ScrollToAsync(this.formationGrid, ScrollToPosition.End, false);
            }

            // Close button.
            this.closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(26844), () => this.OnCloseClicked()),
            };
            // Position (1,0) with PositionProportional puts the close button in the top-right
            // corner.
            this.Children.Add(this.closeButton, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            // Tutorial message for new players.
            if (AppContext.GameState.Hud.CurrentXP < 550)
            {
                // A 60-high header row for the speaker sits above an auto-height text row; tapping
                // anywhere on the grid shows the whole text at once.
                this.tutorialGrid = new Grid
                {
                    IsVisible = false,
                    RowSpacing = 0,
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute), }, new RowDefinition { Height = GridLength.Auto, }, },
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), }, },
                };
                this.tutorialGrid.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new RelayCommand(StringTable.GetString(26835), () => this.CompleteTutorialText()),
                });

                var tutorialBackground = new CachedImageView(true) { Aspect = Aspect.Fill };
                // The background image spans both rows, behind the header and the text.
                this.tutorialGrid.Children.Add(tutorialBackground, 0, 1, 0, 2);

                var tutorialHeader = new Grid
                {
                    Padding = new Thickness(10),
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute), }, },
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute), }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), }, },
                };
                var speakerImage = new CachedImageView(false);
                tutorialHeader.Children.Add(speakerImage, 0, 0);
                var speakerLabel = new ThemedLabel
                {
                    NamedFontSize = NamedSize.Medium,
                    VerticalOptions = LayoutOptions.Center,
                };
                tutorialHeader.Children.Add(speakerLabel, 1, 0);
                this.tutorialGrid.Children.Add(tutorialHeader, 0, 0);

                this.tutorialLabel = new ThemedLabel
                {
                    NamedFontSize = NamedSize.Medium,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                var tutorialContent = new ContentView
                {
                    Padding = new Thickness(10, 0, 10, 10),
                    Content = this.tutorialLabel,
                };
                this.tutorialGrid.Children.Add(tutorialContent, 0, 1);

                // The speaker name, colour, portrait and background follow FactionId 1, 2 or 3;
                // any other id leaves them unset.
                if (AppContext.GameState.Hud.FactionId == 2)
                {
                    speakerLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
                    speakerLabel.Text = SettingsStore.Instance.Setting28Text + StringTable.GetString(26858);
                    speakerImage.ImageKind = ImageEnum.IMG_ART_KIMYO_PROFILE;
                    tutorialBackground.ImageKind = ImageEnum.BG_SWARM_LG;
                }
                else if (AppContext.GameState.Hud.FactionId == 1)
                {
                    speakerLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
                    speakerLabel.Text = SettingsStore.Instance.Setting29Text + StringTable.GetString(26858);
                    speakerImage.ImageKind = ImageEnum.IMG_ART_SUNDAY_PROFILE;
                    tutorialBackground.ImageKind = ImageEnum.BG_LEGION_LG;
                }
                else if (AppContext.GameState.Hud.FactionId == 3)
                {
                    speakerLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
                    speakerLabel.Text = SettingsStore.Instance.CacheEntry16Text + StringTable.GetString(26858);
                    speakerImage.ImageKind = ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                    tutorialBackground.ImageKind = ImageEnum.BG_FACELESS_LG;
                }

                var tutorialCloseButton = new CloseButtonView
                {
                    ClickCommand = new RelayCommand(StringTable.GetString(26860), () => this.CloseTutorial()),
                };
                // The close button spans both rows and is added last, so it lies above the rest of
                // the tutorial.
                this.tutorialGrid.Children.Add(tutorialCloseButton, 0, 1, 0, 2);
                this.Children.Add(this.tutorialGrid, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.WidthProportional);
            }

            // For a LayoutScale of 400, the side buttons are 31.28 wide and 90.71 high, and the
            // first row is 145.14 high.
            double sideButtonWidth = App2.LayoutScale * 0.0782;
            double sideButtonHeight = sideButtonWidth * 2.9;

            if (!this.IsSimplifiedLaunch)
            {
                var tacticalButton = new ActionButton
                {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                    Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_TACTICAL },
                    WidthRequest = sideButtonWidth,
                    HeightRequest = sideButtonHeight,
                    VerticalOptions = LayoutOptions.Start,
                    ClickCommand = new RelayCommand(StringTable.GetString(26853), () => this.ShowTactical()),
                };
                var leaderboardButton = new ActionButton
                {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                    Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_LEADERBOARD },
                    WidthRequest = sideButtonWidth,
                    HeightRequest = sideButtonHeight,
                    VerticalOptions = LayoutOptions.End,
                    ClickCommand = new RelayCommand(StringTable.GetString(26875), () => this.ShowLeaderboard()),
                };
                var sideButtons = new Grid
                {
                    RowSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(sideButtonWidth, GridUnitType.Absolute), }, },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(sideButtonHeight * 1.6), }, new RowDefinition { Height = new GridLength(this.boardHeight + 5 + (App2.ReferenceHeight / 2), GridUnitType.Absolute), }, },
                };
                // Both buttons share row 0: tactical is pinned to the top and leaderboard to the
                // bottom. The second row reserves the board height plus 5 plus half of
                // ReferenceHeight, so the pair sits above the collapsed board at the bottom right.
                sideButtons.Children.Add(tacticalButton, 0, 0);
                sideButtons.Children.Add(leaderboardButton, 0, 0);
                this.Children.Add(sideButtons, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
            }

            // Formation board.
            this.formationLaunchView = new FormationLaunchView(() => this.ToggleBoard(), this.formationWheel, this.formationGrid)
            {
                TranslationY = this.boardTranslationY,
            };
            // The board covers the full screen height but is pushed down by boardTranslationY, so
            // only its collapsed strip shows until OpenBoard slides it to 0.
            this.formationLaunchView.TranslationY = this.boardTranslationY;

            // Absolute bounds set to screenHeight at build time; ApplyHeight later changes only
            // the translation.
            this.Children.Add(
                this.formationLaunchView,
                new Rectangle(0, 0, App2.LayoutScale, this.screenHeight),
                AbsoluteLayoutFlags.None);

            // Both views get a first flag of true; the second flag is true in the simplified
            // layout, where the views appear in popups, and false in the full layout, where they
            // live in the side panel.
            if (this.IsSimplifiedLaunch)
            {
                this.leaderboardView = new LeaderboardView(true, true);
                this.zoneOverlayView = new ZoneOverlayView(true, true);
            }
            else
            {
                this.leaderboardView = new LeaderboardView(true, false);
                this.zoneOverlayView = new ZoneOverlayView(true, false);

                // Side panel.
                this.sidePanel = new AbsoluteLayout();

                // The side panel's own icons mirror the side buttons; ShowTactical and
                // ShowLeaderboard show only the icon of the open view.
                this.tacticalIcon = ImageFactory.CreateImage(ImageEnum.BTN_TACTICAL, false);
                this.tacticalIcon.VerticalOptions = LayoutOptions.Start;

                this.leaderboardIcon = ImageFactory.CreateImage(ImageEnum.BTN_LEADERBOARD, false);
                this.leaderboardIcon.VerticalOptions = LayoutOptions.End;

                var sideIcons = new Grid
                {
                    RowSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(sideButtonWidth, GridUnitType.Absolute), }, },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(sideButtonHeight * 1.6), }, new RowDefinition { Height = new GridLength(this.boardHeight + 5, GridUnitType.Absolute), }, },
                };
                sideIcons.Children.Add(this.tacticalIcon, 0, 0);
                sideIcons.Children.Add(this.leaderboardIcon, 0, 0);
                // The icons sit at the bottom left of the panel in the same grid shape as the side
                // buttons, except that the spacer row has no ReferenceHeight term.
                this.sidePanel.Children.Add(sideIcons, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

                // Panel title.
                var panelTitle = new ThemedLabel
                {
                    Text = SettingsStore.Instance.SettingValue62.ToUpper(),
                    NamedFontSize = NamedSize.Medium,
                };
                var panelTitleCell = new ContentView
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                    Padding = new Thickness(20, 10),
                    Content = panelTitle,
                };
                // The title, and both views below, fill the width to the right of the strip: x =
                // sideButtonWidth+5, width = LayoutScale minus that.
                this.sidePanel.Children.Add(
                    panelTitleCell,
                    new Rectangle(sideButtonWidth + 5, 0, App2.LayoutScale - sideButtonWidth - 5, 1),
                    AbsoluteLayoutFlags.HeightProportional);

                // Left bar.
                this.sidePanel.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                    },
                    new Rectangle(sideButtonWidth, 0, 5, 1),
                    AbsoluteLayoutFlags.HeightProportional);

                // Lines.
                this.sidePanel.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    },
                    new Rectangle(sideButtonWidth, 0, 1, 1),
                    AbsoluteLayoutFlags.HeightProportional);
                this.sidePanel.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    },
                    new Rectangle(sideButtonWidth + 4, 0, 1, 1),
                    AbsoluteLayoutFlags.HeightProportional);

                // Both views occupy the same bounds, and ShowTactical or ShowLeaderboard switches
                // which one is visible.
                this.sidePanel.Children.Add(this.zoneOverlayView, new Rectangle(sideButtonWidth + 5, 0, App2.LayoutScale - sideButtonWidth - 5, 1), AbsoluteLayoutFlags.HeightProportional);
                this.sidePanel.Children.Add(this.leaderboardView, new Rectangle(sideButtonWidth + 5, 0, App2.LayoutScale - sideButtonWidth - 5, 1), AbsoluteLayoutFlags.HeightProportional);

                // Touch closes the panel.
                var closeArea = new ContentView
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask),
                };
                closeArea.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new RelayCommand(StringTable.GetString(26867), () => this.CloseSidePanel()),
                });

                // The tap-to-close area covers the left strip and is added after the icons, so
                // taps there reach CloseSidePanel.
                this.sidePanel.Children.Add(
                    closeArea,
                    new Rectangle(0, 0, sideButtonWidth, 1),
                    AbsoluteLayoutFlags.HeightProportional);

                // The panel starts one LayoutScale to the right, fully off screen.
                this.sidePanel.TranslationX = App2.LayoutScale;
                this.Children.Add(
                    this.sidePanel,
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.All);
            }

            // Launch result.
            this.launchResultView = new LaunchResultView
            {
                IsVisible = false,
            };

            // With a known size, the result view gets absolute bounds of that size, one unit
            // larger in each direction on the platform matched by the StringTable entry; with no
            // size yet, it gets proportional full-panel bounds.
            if ((this.Width > 0) && (this.Height > 0))
            {
                if (Device.RuntimePlatform == StringTable.GetString(26888))
                {
                    this.Children.Add(
                        this.launchResultView,
                        new Rectangle(0, 0, this.Width + 1, this.Height + 1),
                        AbsoluteLayoutFlags.None);
                }
                else
                {
                    this.Children.Add(
                        this.launchResultView,
                        new Rectangle(0, 0, this.Width, this.Height),
                        AbsoluteLayoutFlags.None);
                }
            }
            else
            {
                this.Children.Add(
                    this.launchResultView,
                    new Rectangle(.5, .5, 1, 1),
                    AbsoluteLayoutFlags.All);
            }

            // Marks the build as complete; InitializeAfterLoad has already set the flag before
            // calling this method.
            this.isInitialized = true;
        }

        /// <summary>
        /// Binds the page with its viewmodel properties.
        /// </summary>
        private void BindViewModel()
        {
            // Each handler is subscribed to a LaunchState property name taken from an expression;
            // the handlers touch controls from BuildContent, so this must run after it.
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.FormationModels), () => this.OnFormationModelsChanged(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.TargetZone), () => this.OnTargetZoneChanged(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.LaunchEnabled), () => this.OnLaunchEnabledChanged(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.LastLaunchTutorialUpdateUtc), () => this.OnLaunchTutorialUpdated(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.TriggerActivateLaunchButtonUtc), () => this.OnActivateLaunchButton(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.TriggerLaunchInfoButtonUtc), () => this.OnLaunchInfoButton(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.SelectedFormationReadyState), () => this.OnReadyStateChanged(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.LaunchSuccess), () => this.OnLaunchSuccessChanged(), true);
            this.binder.BindProperty(PropertyNames.NameOf<LaunchState>(model => model.IsRefreshing), () => this.OnRefreshingChanged(), true);
        }

        /// <summary>
        /// Shows the target zone and, when enabled, the launch tutorial.
        /// </summary>
        private void ShowTutorialIfNeeded()
        {
            // The zone data is filled before the tutorial and the ready state are shown.
            this.UpdateTargetZone();

            AppContext.GameState.Hud.UpdateBots();

            // The tutorial appears only when the model asks for it, launch is enabled, the
            // tutorial grid was built and the text is not empty.
            if (this.launch.ShowLaunchTutorial &&
                this.launch.LaunchEnabled &&
                (this.tutorialGrid != null))
            {
                this.tutorialText = this.launch.LaunchTutorialText;

                if (!string.IsNullOrEmpty(this.tutorialText))
                {
                    this.tutorialGrid.IsVisible = true;

                    this.StartTutorialTyping();
                }
            }

            // Puts the correct control in the launch slot once the first build is done.
            this.UpdateReadyState();
        }

        /// <summary>
        /// Shows the controls that match the ready state of the selected formation.
        /// </summary>
        private void UpdateReadyState()
        {
            // Order matters. The two slider states return before the sliders are hidden; every
            // other state fades out any visible slider, then shows the launch button for Ready,
            // the GPS grid for GpsTooOld, or the summary text otherwise. With no selected
            // formation, only messageLabel is hidden.
            this.messageLabel.IsVisible = false;

            var selected = this.launch.SelectedToLaunch;
            if (selected == null)
            {
                return;
            }

            if (selected.ReadyState == FormationReadyStatusEnum.NeedBotsUseRefresh)
            {
                // Shows the refresh slider only if it is not already visible;
                // PropertyNotifier.Notify queues the ShowBotRefresh call under a label.
                if (!this.botRefreshSlider.IsVisible)
                {
                    AppContext.Tutorial.Walkthrough.HasPending();
                    AppContext.Services.PropertyNotifier.Notify(() => this.ShowBotRefresh(), StringTable.GetString(26882));
                }

                return;
            }

            if (selected.ReadyState == FormationReadyStatusEnum.NeedEnergyUseRecharge)
            {
                // An energy slider that is already visible is left as it is.
                if (this.energyRechargeSlider.IsVisible)
                {
                    return;
                }

                AppContext.Services.PropertyNotifier.Notify(() => this.ShowEnergyRecharge(), StringTable.GetString(26902));
                return;
            }

            // Slider fade-outs are queued and not awaited, so a slider may still be fading while
            // the next control appears.
            if (this.botRefreshSlider.IsVisible)
            {
                AppContext.Services.PropertyNotifier.Notify(() => this.HideBotRefresh(), StringTable.GetString(26943));
            }

            if (this.energyRechargeSlider.IsVisible)
            {
                AppContext.Services.PropertyNotifier.Notify(() => this.HideEnergyRecharge(), StringTable.GetString(26946));
            }

            if (selected.ReadyState == FormationReadyStatusEnum.Ready)
            {
                this.ShowLaunchButton();
                return;
            }

            // GPS data that is too old replaces both the launch button and the messages with the
            // retry section.
            if (selected.ReadyState == FormationReadyStatusEnum.GpsTooOld)
            {
                this.launchButton.IsVisible = false;
                this.messageGrid.IsVisible = false;
                this.gpsErrorGrid.IsVisible = true;
                return;
            }

            // Any remaining state shows the model's LaunchSummary text in the message area.
            this.gpsErrorGrid.IsVisible = false;
            this.launchButton.IsVisible = false;
            this.messageGrid.IsVisible = true;
            this.summaryLabel.IsVisible = true;
            this.messageLabel.IsVisible = false;
            this.summaryLabel.Text = this.launch.LaunchSummary;
        }

        /// <summary>
        /// Shows the bot refresh slider.
        /// </summary>
        private void ShowBotRefresh()
        {
            // Repeated calls do nothing while the slider is showing, so a second queued call does
            // not restart the fade.
            if (this.botRefreshSlider.IsVisible)
            {
                return;
            }

            // Hides every other occupant of the launch slot, resets the slider's swipe overlay,
            // and fades the slider in from opacity 0 over 250 ms.
            this.launchButton.IsVisible = false;
            this.messageLabel.IsVisible = false;
            this.messageGrid.IsVisible = false;
            this.energyRechargeSlider.IsVisible = false;
            this.gpsErrorGrid.IsVisible = false;
            this.botRefreshSlider.ResetOverlay();
            this.botRefreshSlider.Opacity = 0;
            this.botRefreshSlider.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeInBotRefreshAsync(), () => this.CompleteBotRefreshFadeIn());
        }

        /// <summary>
        /// Hides the bot refresh slider.
        /// </summary>
        private void HideBotRefresh()
        {
            // FadeOutBotRefreshAsync hides the slider after the fade, and the second delegate
            // writes opacity 0 and hidden.
            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeOutBotRefreshAsync(), () => this.CompleteBotRefreshFadeOut());
        }

        /// <summary>
        /// Shows the energy recharge slider.
        /// </summary>
        private void ShowEnergyRecharge()
        {
            // Same guard as ShowBotRefresh, applied to the energy slider.
            if (this.energyRechargeSlider.IsVisible)
            {
                return;
            }

            // Hides the other slot occupants, including the bot slider, at once and without a
            // fade.
            this.launchButton.IsVisible = false;
            this.messageLabel.IsVisible = false;
            this.messageGrid.IsVisible = false;
            this.botRefreshSlider.IsVisible = false;
            this.gpsErrorGrid.IsVisible = false;
            this.energyRechargeSlider.ResetOverlay();
            this.energyRechargeSlider.Opacity = 0;
            this.energyRechargeSlider.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeInEnergyAsync(), () => this.CompleteEnergyFadeIn());
        }

        /// <summary>
        /// Hides the energy recharge slider.
        /// </summary>
        private void HideEnergyRecharge()
        {
            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeOutEnergyAsync(), () => this.CompleteEnergyFadeOut());
        }

        /// <summary>
        /// Shows the launch button.
        /// </summary>
        private void ShowLaunchButton()
        {
            // A button that is already visible keeps its opacity, so repeated Ready states do not
            // make it flicker.
            if (this.launchButton.IsVisible)
            {
                return;
            }

            // Both sliders are hidden at once here, even if their queued fade-outs have not
            // finished yet.
            this.gpsErrorGrid.IsVisible = false;
            this.messageLabel.IsVisible = false;
            this.messageGrid.IsVisible = false;
            this.botRefreshSlider.IsVisible = false;
            this.energyRechargeSlider.IsVisible = false;
            this.launchButton.Opacity = 0;
            this.launchButton.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeInLaunchButtonAsync(), () => this.CompleteLaunchButtonFadeIn());
        }

        /// <summary>
        /// Shows the target zone data.
        /// </summary>
        private void UpdateTargetZone()
        {
            // With a null TargetZone, only the timing is recorded and the labels keep their
            // earlier text.
            var timeStart = DateTime.UtcNow;

            if (this.launch.TargetZone != null)
            {
                this.zoneIdLabel.Text =
                    SettingsStore.Instance.CacheEntry70Text.ToUpper() +
                    StringTable.GetString(26986) +
                    this.launch.TargetZone.ZoneId.ToString();

                // The full layout has separate name and region labels; the simplified one joins
                // them with a StringTable separator and also updates the pin image.
                if (!this.IsSimplifiedLaunch)
                {
                    this.zoneNameLabel.Text = this.launch.TargetZone.ZoneName;
                    this.regionNameLabel.Text = this.launch.TargetZone.RegionName;
                }
                else
                {
                    this.zoneNameLabel.Text =
                        this.launch.TargetZone.ZoneName + StringTable.GetString(26991) +
                        this.launch.TargetZone.RegionName;

                    this.zonePinImage.ImageKind =
                        PinImages.PinImageForTile(this.launch.TargetZone, true);
                }

                // Bar progress and counts come from the zone's percent and bot-count text
                // properties.
                this.swarmBar.Progress = this.launch.TargetZone.SwarmBarPercent;
                this.swarmBar.PrimaryText = this.launch.TargetZone.SwarmBotCountText;
                this.legionBar.Progress = this.launch.TargetZone.LegionBarPercent;
                this.legionBar.PrimaryText = this.launch.TargetZone.LegionBotCountText;
                this.facelessBar.Progress = this.launch.TargetZone.FacelessBarPercent;
                this.facelessBar.PrimaryText = this.launch.TargetZone.FacelessBotCountText;
                // Distance is bound, not copied, so it follows DistanceAndUom changes; rebinding
                // on each call moves the binding to a newly assigned zone.
                this.distanceLabel.BindingContext = this.launch.TargetZone;

                this.distanceLabel.SetBinding(
                    Label.TextProperty,
                    PropertyNames.NameOf<ZoneViewModel>(zoneModel => zoneModel.DistanceAndUom));
            }

            AppContext.Services.Logger.RecordMethodTiming(timeStart, StringTable.GetString(26980));
        }

        /// <summary>
        /// Starts typing the tutorial text.
        /// </summary>
        private void StartTutorialTyping()
        {
            // The typing run is queued through PropertyNotifier.Notify rather than started
            // directly.
            AppContext.Services.PropertyNotifier.Notify(() => this.RunTutorialTyping(), StringTable.GetString(26996));
        }

        /// <summary>
        /// Shows the whole tutorial text at once.
        /// </summary>
        private void CompleteTutorialText()
        {
            // Setting the count to the full length makes the typing loop show the whole text on
            // its next step and then stop. For example, a tap during a 120-character text at
            // character 30 gives one more update with all 120 characters, the count reaches 121,
            // and the loop ends.
            if (this.tutorialText != null)
            {
                this.tutorialCharCount = this.tutorialText.Length;
                this.tutorialLabel.Text = this.tutorialText;
            }
        }

        /// <summary>
        /// Change the board state.
        /// </summary>
        private void ToggleBoard()
        {
            if (this.isBoardOpen)
            {
                this.CloseBoard();
                return;
            }

            this.OpenBoard();
        }

        /// <summary>
        /// Expand the board.
        /// </summary>
        private void OpenBoard()
        {
            // The flag is set before the slide starts, so a second tap during the animation closes
            // the board again.
            this.isBoardOpen = true;

            AppContext.Services.Animations.Fall();
            // The chevron turns to 90 when open and -90 when closed; the info tab animation stops
            // once the board opens.
            this.formationLaunchView.ChevronIcon.Rotation = 90;
            this.formationLaunchView.SetDetailsVisible(true);
            this.formationLaunchView.InfoTabIcon.StopAnimation();

            SafeTaskRunner.RunSafelyWithCallback(() => this.SlideBoardInAsync(), () => this.CompleteBoardSlideIn());
            // Opening the board completes the PurchaseRefreshTapOpenDetail walkthrough step.
            AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.PurchaseRefreshTapOpenDetail);
        }

        /// <summary>
        /// Close the board.
        /// </summary>
        private void CloseBoard()
        {
            this.isBoardOpen = false;

            AppContext.Services.Animations.Fall();
            this.formationLaunchView.ChevronIcon.Rotation = -90;
            this.formationLaunchView.SetDetailsVisible(false);

            // Slides back to boardTranslationY; the second delegate places the board there
            // directly.
            SafeTaskRunner.RunSafelyWithCallback(() => this.SlideBoardOutAsync(), () => this.CompleteBoardSlideOut());
        }

        /// <summary>
        /// Refresh event.
        /// </summary>
        private void RefreshBots()
        {
            // Called when the bot refresh swipe completes; the work is done by the launch model.
            this.launch.RefreshBots();
        }

        /// <summary>
        /// Recharge event.
        /// </summary>
        private void RechargeEnergy()
        {
            // Called when the energy recharge swipe completes.
            this.launch.RechargeEnergy();
        }

        /// <summary>
        /// Fades in the message label.
        /// </summary>
        private void ShowMessage()
        {
            // Starts from opacity 0 and fades to 1 over 250 ms, with the second delegate setting
            // opacity 1.
            this.messageLabel.Opacity = 0;
            this.messageLabel.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeInMessageAsync(), () => this.CompleteMessageFadeIn());
        }

        /// <summary>
        /// Fades out the message label.
        /// </summary>
        private void HideMessage()
        {
            // The label is hidden only after its fade-out finishes.
            SafeTaskRunner.RunSafelyWithCallback(() => this.FadeOutMessageAsync(), () => this.CompleteMessageFadeOut());
        }

        /// <summary>
        /// Close message button click event.
        /// </summary>
        private void OnCloseMessage()
        {
            // Tapping the message close button opens the formation board instead of hiding the
            // message.
            this.OpenBoard();
        }

        /// <summary>
        /// Launch button click event.
        /// </summary>
        private void OnLaunchClicked()
        {
            // The checks run in order, and each failed one returns before any launch. If the
            // forced formation is not the one selected, the ready state is refreshed and a dialog
            // names the forced formation's family. A required password change opens
            // PasswordResetView, and an impossible launch refreshes the ready state and plays the
            // SlideOut animation.
            if (!this.launch.ForcedToLaunchSelected)
            {
                this.launch.RefreshReadyState();

                string message =
                    string.Format(
                        SettingsStore.Instance.Setting54Text3,
                        FormationConverter.GetFormationFamilyName(this.launch.ForcedToLaunch.FormationFamily));

                AppContext.Services.Navigation.ShowDialog(
                    message,
                    FormationIcons2.GetIcon(AppContext.GameState.NewLaunch.ForcedToLaunch.FormationFamily, FormationIconStatusEnum.Ready),
                    true,
                    null);
                return;
            }

            if (this.launch.MustChangePasswordBeforeLaunch)
            {
                var passwordReset = new PasswordResetView();
                AppContext.Services.Navigation.SetContext(passwordReset);
                return;
            }

            if (!this.launch.IsLaunchPossible)
            {
                this.launch.RefreshReadyState();

                AppContext.Services.Animations.SlideOut();

                return;
            }

            // A successful launch hides the tutorial for good on this page and plays the Glow
            // animation.
            if (this.tutorialGrid != null)
            {
                this.tutorialGrid.IsVisible = false;
                AppContext.Services.Animations.Glow();
            }

            // Below level 6, wheel or tile images are refreshed before the launch; whichever view
            // is absent is skipped by the null-conditional call.
            if (AppContext.GameState.Hud.CurrentLevel < 6)
            {
                this.formationWheel?.RefreshItemImages();
                this.formationGrid?.RefreshTiles();
            }

            AppContext.Services.Animations.Shake();

            // The result view is prepared before Launch is called on the model.
            this.launchResultView.Initialize();

            this.launch.Launch();
        }

        /// <summary>
        /// Try again click event.
        /// </summary>
        private void OnTryAgain()
        {
            // Swaps the GPS grid for the message area with a settings text, hides the energy
            // slider, and restarts location updates.
            this.gpsErrorGrid.IsVisible = false;
            this.messageGrid.IsVisible = true;
            this.messageLabel.IsVisible = true;
            this.summaryLabel.IsVisible = false;
            this.energyRechargeSlider.IsVisible = false;
            this.messageLabel.Text = SettingsStore.Instance.SettingText077;

            AppContext.Services.Location.Start();
        }

        /// <summary>
        /// Closes the tutorial message.
        /// </summary>
        private void CloseTutorial()
        {
            // Only hides the grid; the text and the count are kept.
            if (this.tutorialGrid != null)
            {
                this.tutorialGrid.IsVisible = false;
            }
        }

        /// <summary>
        /// Close button click event.
        /// </summary>
        private void OnCloseClicked()
        {
            // The argument 0 is not read by Dismiss.
            this.Dismiss(0);
        }

        /// <summary>
        /// Closes the launch page.
        /// </summary>
        /// <param name="sender">Sender.</param>
        internal void Dismiss(
            int sender)
        {
            // Also serves as the navigation result callback registered in InitializeAfterLoad; it
            // hides the panel and opens the navigation panel identified by this panel's hash code.
            this.IsVisible = false;

            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            AppContext.Services.Animations.Glow();

            NavigationManager.CurrentSession.RunVerboseTask();
        }

        /// <summary>
        /// Shows the leaderboard popup.
        /// </summary>
        private void ShowLeaderboardPopup()
        {
            // The wrapper is built once: the leaderboard view with dividers, centred at 90% by
            // 95%. The view is initialized again on each show.
            if (this.leaderboardPopup == null)
            {
                this.leaderboardPopup = new AbsoluteLayout();
                this.leaderboardPopup.Children.Add(
                    DividerDecorator.AddDividers(SkinColors.Primary1, this.leaderboardView),
                    new Rectangle(.5, .5, .9, .95),
                    AbsoluteLayoutFlags.All);
            }

            this.leaderboardView.Initialize();

            AppContext.Services.Navigation.SetContext(this.leaderboardPopup);
        }

        /// <summary>
        /// Shows the leaderboard in the side panel.
        /// </summary>
        private void ShowLeaderboard()
        {
            // Only the leaderboard view and its icon stay visible; the side panel is registered
            // for navigation with NavigateAndReturn as its result callback, then slides in.
            this.zoneOverlayView.IsVisible = false;
            this.leaderboardView.IsVisible = true;
            this.tacticalIcon.IsVisible = false;
            this.leaderboardIcon.IsVisible = true;
            AppContext.Services.Animations.Fall();
            AppContext.Services.Navigation.NavigateWithResult(NavPages.Leaderboard, this.sidePanel, this.NavigateAndReturn);
            SafeTaskRunner.RunSafelyWithCallback(() => this.SlideLeaderboardInAsync(), () => this.CompleteLeaderboardSlideIn());
        }

        /// <summary>
        /// Shows the zone overlay popup.
        /// </summary>
        private void ShowZoneOverlayPopup()
        {
            // The same lazy, reused wrapper as the leaderboard popup, built around the zone
            // overlay view.
            if (this.zoneOverlayPopup == null)
            {
                this.zoneOverlayPopup = new AbsoluteLayout();
                this.zoneOverlayPopup.Children.Add(
                    DividerDecorator.AddDividers(SkinColors.Primary1, this.zoneOverlayView),
                    new Rectangle(.5, .5, .9, .95),
                    AbsoluteLayoutFlags.All);
            }

            this.zoneOverlayView.Initialize();

            AppContext.Services.Navigation.SetContext(this.zoneOverlayPopup);
        }

        /// <summary>
        /// Shows the tactical view in the side panel.
        /// </summary>
        private void ShowTactical()
        {
            // The mirror of ShowLeaderboard: only the zone overlay and the tactical icon stay
            // visible.
            this.zoneOverlayView.IsVisible = true;
            this.leaderboardView.IsVisible = false;
            this.tacticalIcon.IsVisible = true;
            this.leaderboardIcon.IsVisible = false;
            AppContext.Services.Animations.Fall();
            AppContext.Services.Navigation.NavigateWithResult(NavPages.Tactical, this.sidePanel, this.NavigateAndReturn);
            SafeTaskRunner.RunSafelyWithCallback(() => this.SlideTacticalInAsync(), () => this.CompleteTacticalSlideIn());
        }

        /// <summary>
        /// Closes the side panel.
        /// </summary>
        private void CloseSidePanel()
        {
            // Passes the side panel's hash code as the sender that NavigateAndReturn hands to
            // OpenPanel.
            this.NavigateAndReturn(this.sidePanel.GetHashCode());
        }

        /// <summary>
        /// Closes the side panel and returns to the launch page.
        /// </summary>
        /// <param name="sender">Sender.</param>
        internal void NavigateAndReturn(
            int sender)
        {
            // Restarts services, closes any formation or tunnel panels open in the zone overlay,
            // and slides the side panel back to LayoutScale.
            AppContext.Services.Animations.Fall();
            AppContext.Services.Navigation.OpenPanel(sender);
            AppContext.Services.Restart();

            if (this.zoneOverlayView != null)
            {
                this.zoneOverlayView.HideFormationsPanel();
                this.zoneOverlayView.HideTunnelPanel();
            }

            SafeTaskRunner.RunSafelyWithCallback(() => this.SlideSidePanelAwayAsync(), () => this.CompleteSidePanelSlideAway());
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void ReleaseResources()
        {
            // Null-conditional calls let this run before BuildContent has created the controls.
            // The wheel and grid references are cleared, the bindings are removed, click handlers
            // are cleared, and the sliders and result view are disposed.
            try
            {
                this.formationWheel = null;
                this.formationGrid = null;

                this.binder?.Unbind();

                this.launchButton?.ClearClickHandlers();
                this.closeMessageButton?.ClearClickHandlers();
                this.botRefreshSlider?.Dispose();
                this.energyRechargeSlider?.Dispose();
                this.closeButton?.ClearClickHandlers();
                this.launchResultView?.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are logged as OkToIgnore, and the code stops in the debugger only when
                // one is attached.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(27030) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Fades in the whole panel.
        /// </summary>
        private async Task FadeInPanelAsync()
        {
            // One-second fade from the opacity of 0 set in StartAsync.
            await this.FadeTo(1, 1000);
        }

        /// <summary>
        /// Makes the panel fully visible.
        /// </summary>
        private void ShowPanel()
        {
            this.Opacity = 1;
        }

        /// <summary>
        /// Fades the whole panel out, then hides it.
        /// </summary>
        internal async Task HideAsync()
        {
            // A 250 ms fade out followed by hiding; the opacity stays at 0 until StartAsync resets
            // it and fades in again.
            await this.FadeTo(0, 250);

            this.IsVisible = false;
        }

        /// <summary>
        /// Refresh formation data.
        /// </summary>
        private void OnFormationModelsChanged()
        {
            // Only the simplified layout has a formation grid to rebuild; the full layout ignores
            // this change.
            if (this.formationGrid != null)
            {
                this.formationGrid.BuildLayout();
            }
        }

        /// <summary>
        /// Redraws the target zone when it is assigned.
        /// </summary>
        private void OnTargetZoneChanged()
        {
            this.UpdateTargetZone();
        }

        /// <summary>
        /// Activates the launch button when the launch is enabled.
        /// </summary>
        private void OnLaunchEnabledChanged()
        {
            // The button's active state follows LaunchEnabled; taps on an inactive button still
            // reach OnLaunchClicked.
            this.launchButton.IsActive = this.launch.LaunchEnabled;
        }

        /// <summary>
        /// Shows the launch tutorial when it is updated.
        /// </summary>
        private void OnLaunchTutorialUpdated()
        {
            // Ignored unless Launch is the active navigation page.
            if (AppContext.Services.Navigation.ActivePage != NavPages.Launch)
            {
                return;
            }

            // With launch disabled, the tutorial text is shown in a dialog with the forced
            // formation's icon instead of being typed into the tutorial grid.
            if (!this.launch.LaunchEnabled)
            {
                AppContext.Services.Navigation.ShowDialog(
                    AppContext.GameState.NewLaunch.LaunchTutorialText,
                    FormationIcons2.GetIcon(AppContext.GameState.NewLaunch.ForcedToLaunch.FormationFamily, FormationIconStatusEnum.Ready),
                    true,
                    null);
                return;
            }

            if (!this.launch.ShowLaunchTutorial ||
                (this.tutorialGrid == null))
            {
                return;
            }

            this.tutorialText = this.launch.LaunchTutorialText;
            if (string.IsNullOrEmpty(this.tutorialText))
            {
                return;
            }

            this.tutorialGrid.IsVisible = true;
            this.StartTutorialTyping();
        }

        /// <summary>
        /// Refreshes the launch button when triggered by the viewmodel.
        /// </summary>
        private void OnActivateLaunchButton()
        {
            // Schedules a refresh of the launch button each time the model's trigger timestamp
            // changes.
            this.launchButton.ScheduleRefresh();
        }

        /// <summary>
        /// Reloads the info tab icon when triggered by the viewmodel.
        /// </summary>
        private void OnLaunchInfoButton()
        {
            // Reloads the board's info tab icon each time the model's trigger timestamp changes.
            this.formationLaunchView.InfoTabIcon.ReloadImage();
        }

        /// <summary>
        /// Refresh screen on ready state change.
        /// </summary>
        private void OnReadyStateChanged()
        {
            // Method stats are cleared before the launch slot is recomputed.
            AppContext.Services.Logger.ClearMethodStats();

            this.UpdateReadyState();
        }

        /// <summary>
        /// Refresh launch results data.
        /// </summary>
        private void OnLaunchSuccessChanged()
        {
            // Only a successful launch updates the bars, using the result zone's count strings; a
            // false value leaves the bars as they were.
            if (this.launch.LaunchSuccess)
            {
                this.swarmBar.Progress = this.launch.LaunchResult.Zone.SwarmBarPercent;
                this.swarmBar.PrimaryText = this.launch.LaunchResult.Zone.SwarmCountString;
                this.legionBar.Progress = this.launch.LaunchResult.Zone.LegionBarPercent;
                this.legionBar.PrimaryText = this.launch.LaunchResult.Zone.LegionCountString;
                this.facelessBar.Progress = this.launch.LaunchResult.Zone.FacelessBarPercent;
                this.facelessBar.PrimaryText = this.launch.LaunchResult.Zone.FacelessCountString;
            }
        }

        /// <summary>
        /// Change refreshing state.
        /// </summary>
        private void OnRefreshingChanged()
        {
            // While refreshing, the sliders are hidden at once and the refresh message fades in;
            // when refreshing ends, the message fades out and the summary stays hidden until
            // UpdateReadyState shows it.
            if (this.launch.IsRefreshing)
            {
                this.botRefreshSlider.IsVisible = false;
                this.energyRechargeSlider.IsVisible = false;
                this.messageGrid.IsVisible = true;
                this.summaryLabel.IsVisible = false;

                this.messageLabel.Text = this.launch.RefreshMessage;

                AppContext.Services.PropertyNotifier.Notify(() => this.ShowMessage(), StringTable.GetString(27066));
                return;
            }

            AppContext.Services.PropertyNotifier.Notify(() => this.HideMessage(), StringTable.GetString(27066));
        }

        /// <summary>
        /// Fades in the bot refresh slider.
        /// </summary>
        private async Task FadeInBotRefreshAsync()
        {
            // A 250 ms CubicInOut fade, paired with CompleteBotRefreshFadeIn.
            await this.botRefreshSlider.FadeTo(1, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Makes the bot refresh slider fully visible.
        /// </summary>
        private void CompleteBotRefreshFadeIn()
        {
            this.botRefreshSlider.Opacity = 1;
        }

        /// <summary>
        /// Fades out the bot refresh slider.
        /// </summary>
        private async Task FadeOutBotRefreshAsync()
        {
            // The slider is hidden only after the fade finishes; the completion delegate writes
            // the same end state.
            await this.botRefreshSlider.FadeTo(0, 250);

            this.botRefreshSlider.IsVisible = false;
        }

        /// <summary>
        /// Hides the bot refresh slider.
        /// </summary>
        private void CompleteBotRefreshFadeOut()
        {
            this.botRefreshSlider.Opacity = 0;
            this.botRefreshSlider.IsVisible = false;
        }

        /// <summary>
        /// Fades in the energy recharge slider.
        /// </summary>
        private async Task FadeInEnergyAsync()
        {
            // A 250 ms CubicInOut fade, paired with CompleteEnergyFadeIn.
            await this.energyRechargeSlider.FadeTo(1, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Makes the energy recharge slider fully visible.
        /// </summary>
        private void CompleteEnergyFadeIn()
        {
            this.energyRechargeSlider.Opacity = 1;
        }

        /// <summary>
        /// Fades out the energy recharge slider.
        /// </summary>
        private async Task FadeOutEnergyAsync()
        {
            // Hidden after the fade, in the same way as the bot refresh slider.
            await this.energyRechargeSlider.FadeTo(0, 250);

            this.energyRechargeSlider.IsVisible = false;
        }

        /// <summary>
        /// Hides the energy recharge slider.
        /// </summary>
        private void CompleteEnergyFadeOut()
        {
            this.energyRechargeSlider.Opacity = 0;
            this.energyRechargeSlider.IsVisible = false;
        }

        /// <summary>
        /// Fades in the launch button.
        /// </summary>
        private async Task FadeInLaunchButtonAsync()
        {
            // A 250 ms fade from the opacity of 0 set in ShowLaunchButton.
            await this.launchButton.FadeTo(1, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Makes the launch button fully visible.
        /// </summary>
        private void CompleteLaunchButtonFadeIn()
        {
            this.launchButton.Opacity = 1;
        }

        /// <summary>
        /// Runs the tutorial typing animation.
        /// </summary>
        private void RunTutorialTyping()
        {
            // The completion delegate writes the full text even if the typing loop stopped early.
            SafeTaskRunner.RunSafelyWithCallback(() => this.TypeTutorialAsync(), () => this.CompleteTutorialTyping());
        }

        /// <summary>
        /// Types the tutorial text character by character.
        /// </summary>
        private async Task TypeTutorialAsync()
        {
            AppContext.Services.Animations.Rise();

            // Starts at one character and adds one every 15 ms, so a 200-character text takes
            // about 3 seconds; CompleteTutorialText can raise the count to end the loop sooner.
            this.tutorialCharCount = 1;
            while (this.tutorialCharCount <= this.tutorialText.Length)
            {
                // Show text.
                this.tutorialLabel.Text = this.tutorialText.Substring(0, this.tutorialCharCount);

                this.tutorialCharCount++;
                await Task.Delay(15);
            }

            // Glow plays when the loop ends, and CompleteTutorialTyping plays it again.
            AppContext.Services.Animations.Glow();
        }

        /// <summary>
        /// Shows the whole tutorial text.
        /// </summary>
        private void CompleteTutorialTyping()
        {
            AppContext.Services.Animations.Glow();

            this.tutorialLabel.Text = this.tutorialText;
        }

        /// <summary>
        /// Slides the board up.
        /// </summary>
        private async Task SlideBoardInAsync()
        {
            // Slides the board up to TranslationY 0 over 250 ms.
            await this.formationLaunchView.TranslateTo(0, 0, 250);
        }

        /// <summary>
        /// Places the board at the top.
        /// </summary>
        private void CompleteBoardSlideIn()
        {
            this.formationLaunchView.TranslationY = 0;
        }

        /// <summary>
        /// Slides the board down.
        /// </summary>
        private async Task SlideBoardOutAsync()
        {
            // Slides the board back to the collapsed offset computed by CalculateLayout.
            await this.formationLaunchView.TranslateTo(0, this.boardTranslationY, 250);
        }

        /// <summary>
        /// Places the board at the bottom.
        /// </summary>
        private void CompleteBoardSlideOut()
        {
            this.formationLaunchView.TranslationY = this.boardTranslationY;
        }

        /// <summary>
        /// Fades in the message label.
        /// </summary>
        private async Task FadeInMessageAsync()
        {
            // A 250 ms CubicInOut fade of the message label up to full opacity.
            await this.messageLabel.FadeTo(1, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Makes the message label fully visible.
        /// </summary>
        private void CompleteMessageFadeIn()
        {
            this.messageLabel.Opacity = 1;
        }

        /// <summary>
        /// Fades out the message label.
        /// </summary>
        private async Task FadeOutMessageAsync()
        {
            // The label is hidden after the fade, and CompleteMessageFadeOut repeats that end
            // state.
            await this.messageLabel.FadeTo(0, 250, Easing.CubicInOut);

            this.messageLabel.IsVisible = false;
        }

        /// <summary>
        /// Hides the message label.
        /// </summary>
        private void CompleteMessageFadeOut()
        {
            this.messageLabel.Opacity = 0;
            this.messageLabel.IsVisible = false;
        }

        /// <summary>
        /// Slides the side panel in showing the leaderboard.
        /// </summary>
        private async Task SlideLeaderboardInAsync()
        {
            // When the slide task finishes, OnLeaderboardSlidIn queues a leaderboard
            // initialization through PropertyNotifier.
            await this.sidePanel.TranslateTo(0, 0, 250, Easing.CubicInOut).ContinueWith(this.OnLeaderboardSlidIn);
        }

        /// <summary>
        /// Initializes the leaderboard after the slide.
        /// </summary>
        /// <param name="task">Unused task param.</param>
        private void OnLeaderboardSlidIn(Task<bool> task)
        {
            // The task argument is not read; this method only queues InitializeLeaderboard.
            AppContext.Services.PropertyNotifier.Notify(() => this.InitializeLeaderboard(), StringTable.GetString(27076));
        }

        /// <summary>
        /// Initializes the leaderboard.
        /// </summary>
        private void InitializeLeaderboard()
        {
            this.leaderboardView.Initialize();
        }

        /// <summary>
        /// Shows the side panel with the leaderboard.
        /// </summary>
        private void CompleteLeaderboardSlideIn()
        {
            // Writes the end state: the panel is visible at TranslationX 0, and the leaderboard is
            // initialized once more.
            this.sidePanel.IsVisible = true;
            this.sidePanel.TranslationX = 0;
            this.leaderboardView.Initialize();
        }

        /// <summary>
        /// Slides the side panel in showing the tactical view.
        /// </summary>
        private async Task SlideTacticalInAsync()
        {
            // The tactical counterpart of SlideLeaderboardInAsync, continuing into
            // OnTacticalSlidIn.
            await this.sidePanel.TranslateTo(0, 0, 250, Easing.CubicInOut).ContinueWith(this.OnTacticalSlidIn);
        }

        /// <summary>
        /// Initializes the tactical view after the slide.
        /// </summary>
        /// <param name="task">Unused task param.</param>
        private void OnTacticalSlidIn(Task<bool> task)
        {
            // The task argument is not read; this method only queues the zone overlay
            // initialization.
            AppContext.Services.PropertyNotifier.Notify(() => this.InitializeZoneOverlay(), StringTable.GetString(27112));
        }

        /// <summary>
        /// Initializes the tactical view.
        /// </summary>
        private void InitializeZoneOverlay()
        {
            this.zoneOverlayView.Initialize();
        }

        /// <summary>
        /// Shows the side panel with the tactical view.
        /// </summary>
        private void CompleteTacticalSlideIn()
        {
            // Writes the end state: the panel is visible at TranslationX 0, and the zone overlay
            // is initialized.
            this.sidePanel.IsVisible = true;
            this.sidePanel.TranslationX = 0;
            this.zoneOverlayView.Initialize();
        }

        /// <summary>
        /// Slides the side panel out of the screen.
        /// </summary>
        private async Task SlideSidePanelAwayAsync()
        {
            // Slides the panel one LayoutScale to the right, off screen, over 250 ms.
            await this.sidePanel.TranslateTo(App2.LayoutScale, 0, 250, Easing.CubicInOut);
        }

        /// <summary>
        /// Resets the side panel position.
        /// </summary>
        private void CompleteSidePanelSlideAway()
        {
            // Leaves the panel at the same off-screen position that BuildContent first gave it.
            this.sidePanel.TranslationX = App2.LayoutScale;
        }
    }
}
