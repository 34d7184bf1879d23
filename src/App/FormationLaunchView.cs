/*
 * Builds and runs the formation details panel shown during launch. At the top are a one-pixel line
 * and a tab. Below them sit a header with the selected formation's icon, name, range, bot and
 * energy costs and ordnance, then a row of shield and damage rating icons, then a hidden scrolling
 * area with upgrade, consumable and progression sections. The constructor reads the shared launch,
 * HUD and shop objects from AppContext and builds every control in BuildLayout. BindProperties
 * then attaches handlers, which refill texts when the selection changes and recolour warnings,
 * choose purchase panels and set the tab alert when the ready state changes. The buy helpers
 * either purchase at once or open a ConfirmDialog whose callback lives in a small nested purchase
 * object.
 */
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// A ContentView whose Content is rootGrid. BuildLayout creates every child control once, from
    /// the constructor, and the property handlers then update those same controls in place.
    /// </summary>
    internal class FormationLaunchView : ContentView
    {
        /// <summary>
        /// Launch state, HUD state and shop view model are read from AppContext.GameState at
        /// construction. Each gets its own PropertyBinder so handlers can be attached per source
        /// object.
        /// </summary>
        private LaunchState launchState;
        private PropertyBinder launchBinder;
        private ShopViewModel shop;
        private PropertyBinder shopBinder;
        private PlayerState hud;
        private PropertyBinder hudBinder;
        /// <summary>
        /// The three consumable panels sit in the details area. The bot refresh and energy recharge
        /// panels get a fixed shop item at build time, while ordnancePanel's item is set per
        /// formation in UpdateUpgradeRequirement.
        /// </summary>
        private ConsumablePanel botRefreshPanel;
        private ConsumablePanel energyRechargePanel;
        private ConsumablePanel ordnancePanel;
        /// <summary>
        /// Controls of the upgrade-required card built by CreateUpgradeRequiredGrid and filled by
        /// UpdateUpgradeRequirement while the selected formation lacks its required upgrade.
        /// </summary>
        private Grid upgradeRequiredGrid;
        private ThemedLabel upgradeRequiredTitle;
        private CachedImageView upgradeIcon;
        private Label upgradeFamilyLabel;
        private Label nextUpgradeLabel;
        private ActionButton upgradeButton;
        private ActionButton progressionButton;
        private StackLayout progressionPanel;
        private Grid rootGrid;
        private CachedImageView formationIcon;
        private Label formationNameLabel;
        private Label rangeLabel;
        private Label botCostLabel;
        private Label energyCostLabel;
        private Label ordnanceCountLabel;
        private CachedImageView ordnanceIcon;
        private Label rangeBoostedTitle;
        private Label rangeBoostedLabel;
        private Label overviewLabel;
        private Label strengthLabel;
        private Label weaknessLabel;
        private Label tipLabel;
        /// <summary>
        /// Five fixed progression rows with a level, bots and energy label each.
        /// OnSelectedFormationChanged fills at most five entries and hides the rows beyond the
        /// formation's progression count.
        /// </summary>
        private Grid progressionRow1;
        private Grid progressionRow2;
        private Grid progressionRow3;
        private Grid progressionRow4;
        private Grid progressionRow5;
        private Label level1Label;
        private Label bots1Label;
        private Label energy1Label;
        private Label level2Label;
        private Label bots2Label;
        private Label energy2Label;
        private Label level3Label;
        private Label bots3Label;
        private Label energy3Label;
        private Label level4Label;
        private Label bots4Label;
        private Label energy4Label;
        private Label level5Label;
        private Label bots5Label;
        private Label energy5Label;
        /// <summary>
        /// Five rating icons per stat, left to right. Each shows a full, half or empty image chosen
        /// by GetRatingIcon from a two-point step.
        /// </summary>
        private CachedImageView shield1Icon;
        private CachedImageView shield2Icon;
        private CachedImageView shield3Icon;
        private CachedImageView shield4Icon;
        private CachedImageView shield5Icon;
        private CachedImageView damage1Icon;
        private CachedImageView damage2Icon;
        private CachedImageView damage3Icon;
        private CachedImageView damage4Icon;
        private CachedImageView damage5Icon;
        private Grid headerGrid;
        private Grid statsGrid;
        private ScrollView detailsScroll;

        /// <summary>
        /// Navigation targets that ShowNext and ShowPrevious move together. Either may be null, and
        /// then only the other one moves.
        /// </summary>
        public FormationWheel launchActions;
        public FormationGrid2 observer;

        /// <summary>
        /// Invoked by HideInfoPanel. When it is null, hiding does nothing at all, including the
        /// reset of the progression section.
        /// </summary>
        private Action closeAction;
        /// <summary>
        /// Formation last drawn by OnSelectedFormationChanged, compared by reference to skip
        /// repeated notifications.
        /// </summary>
        private object lastFormation;
        /// <summary>
        /// Cube prices per unit, read once in the constructor. BuyBotRefresh and BuyEnergyRecharge
        /// multiply them by the requested quantity to choose between buying at once and asking
        /// first.
        /// </summary>
        private int botRefreshPrice;
        private int energyRechargePrice;
        /// <summary>
        /// OnReadyStateChanged recolours the tab line, info icon and chevron together to flag
        /// whether anything needs the player's attention.
        /// </summary>
        private BoxView infoTabLine;
        private CachedImageView infoTabIcon;
        private CachedImageView chevronIcon;

        internal CachedImageView InfoTabIcon
        {
            get
            {
                if (this.infoTabIcon != null)
                {
                    return this.infoTabIcon;
                }
                // When the field is still null this returns a new detached view instead of null.
                // That view is not stored, so each such read yields a different instance that is
                // not part of the panel.
                return new CachedImageView(false);
            }
        }

        /// <summary>
        /// The setter only replaces the field. It neither adds the new view to rootGrid nor
        /// attaches the info tap, and OnReadyStateChanged later changes the ImageKind of whatever
        /// view is stored here.
        /// </summary>
        internal CachedImageView ChevronIcon
        {
            get
            {
                if (this.chevronIcon != null)
                {
                    return this.chevronIcon;
                }
                return new CachedImageView(false);
            }
            set
            {
                this.chevronIcon = value;
            }
        }

        /// <summary>
        /// Shows or hides the scroll area with the upgrade, consumable, overview and progression
        /// sections. BuildLayout creates it hidden, and GetContentHeight leaves it out.
        /// </summary>
        internal void SetDetailsVisible(bool visible)
        {
            this.detailsScroll.IsVisible = visible;
        }

        internal FormationLaunchView(Action closeAction, FormationWheel launchActions, FormationGrid2 observer)
        {
            this.closeAction = closeAction;
            this.launchActions = launchActions;
            this.observer = observer;

            // The shared state must be captured before BuildLayout, because layout looks up
            // consumable items through shop and the handlers attached afterwards read launchState.
            this.launchState = AppContext.GameState.NewLaunch;
            this.launchBinder = new PropertyBinder(this.launchState);
            this.hud = AppContext.GameState.Hud;
            this.hudBinder = new PropertyBinder(this.hud);
            this.shop = AppContext.GameState.NewScope;
            this.shopBinder = new PropertyBinder(this.shop);

            // Child views without their own context inherit this BindingContext, so they resolve
            // bindings against the shop view model.
            BindingContext = this.shop;

            // The prices are fetched before the layout exists and are not re-read later. A price
            // change after construction only shows up in a newly built view.
            this.botRefreshPrice = this.shop.GetConsumableCubePrice(ConsumableEnum.BotRefresh);
            this.energyRechargePrice = this.shop.GetConsumableCubePrice(ConsumableEnum.EnergyRecharge);

            // BuildLayout has to come first: the handlers write to labels and icons that exist
            // only after layout, and BindProperties calls InvokeAll right after registering them.
            BuildLayout();
            BindProperties();
        }

        /// <summary>
        /// Height of the collapsed panel: header plus ratings plus the absolute heights of root
        /// rows 0 and 1 (1 + 25 = 26), without the details scroll. With a 60-high header (two 30
        /// rows, no vertical padding) and a 35-high stats grid (30 + 1 plus 2 padding on each
        /// side), it returns 60 + 35 + 26 = 121. It returns 0 before layout has created the grids
        /// or when root has fewer than two rows.
        /// </summary>
        public double GetContentHeight()
        {
            if (this.headerGrid == null || this.statsGrid == null || this.rootGrid == null || this.rootGrid.RowDefinitions.Count <= 1)
            {
                return 0;
            }

            return this.headerGrid.Height + this.statsGrid.Height + this.rootGrid.RowDefinitions[0].Height.Value + this.rootGrid.RowDefinitions[1].Height.Value;
        }

        /// <summary>
        /// One filled BoxView in the primary skin colour. The upgrade card and progression rows
        /// draw their frames by placing these in one-unit rows and columns.
        /// </summary>
        private static BoxView CreateBorder()
        {
            return new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
        }

        /// <summary>
        /// Centred icon used in the 10-wide icon columns of a progression row.
        /// </summary>
        private static CachedImageView CreateSmallIcon(ImageEnum image)
        {
            return new CachedImageView(false)
            {
                ImageKind = image,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// 20-by-20 icon for one rating step. GetRatingIcon sets its image later, so it starts
        /// without one.
        /// </summary>
        private static CachedImageView CreateRatingIcon()
        {
            return new CachedImageView(false)
            {
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };
        }

        /// <summary>
        /// Small left-aligned, vertically centred label used for the range, bot cost and energy
        /// cost values in the header's second row.
        /// </summary>
        private static ThemedLabel CreateStatLabel()
        {
            var label = new ThemedLabel { NamedFontSize = NamedSize.Small };
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Start;
            label.HorizontalTextAlignment = TextAlignment.Start;
            label.VerticalTextAlignment = TextAlignment.Center;
            return label;
        }

        /// <summary>
        /// Medium heading in the primary colour, used for the overview, strength, weakness, tip and
        /// progression section titles.
        /// </summary>
        private static ThemedLabel CreateHeading(string text)
        {
            return new ThemedLabel
            {
                Text = text,
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Primary1
            };
        }

        /// <summary>
        /// Returns a fresh recognizer on each call, so every tappable view gets its own instance.
        /// Its command runs OnInfoTapped, which resets the pose and closes the panel.
        /// </summary>
        private TapGestureRecognizer CreateInfoTap()
        {
            return new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(5618), OnInfoTapped, null, null)
            };
        }

        /// <summary>
        /// Builds the whole control tree once and assigns every field the handlers later touch. Any
        /// control added here that a handler writes to must be stored in a field before
        /// BindProperties runs.
        /// </summary>
        private void BuildLayout()
        {
            BackgroundColor = Color.Transparent;

            rootGrid = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // Row 0 is the one-pixel tab line, row 1 the 25-high tab with the info icon and
            // chevron, and row 2 the star-sized content stack. GetContentHeight reads rows 0 and 1
            // as absolute values, so they must stay absolute.
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            infoTabLine = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            rootGrid.Children.Add(infoTabLine, 0, 0);
            Content = rootGrid;

            infoTabIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.BTN_TAB_INFO,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            infoTabIcon.GestureRecognizers.Add(CreateInfoTap());
            rootGrid.Children.Add(infoTabIcon, 0, 1);

            // Overlaid in the same cell as the info icon and rotated -90 degrees around its
            // centre. InputTransparent lets touches reach the info icon beneath.
            chevronIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_CHEV_SM,
                InputTransparent = true,
                HorizontalOptions = LayoutOptions.Center,
                Rotation = -90,
                VerticalOptions = LayoutOptions.Start,
                AnchorY = 0.5,
                AnchorX = 0.5
            };
            chevronIcon.GestureRecognizers.Add(CreateInfoTap());
            rootGrid.Children.Add(chevronIcon, 0, 1);

            var content = new StackLayout { Spacing = 0 };
            rootGrid.Children.Add(content, 0, 2);

            // formation header
            headerGrid = new Grid
            {
                Padding = new Thickness(5, 0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // Two 30-high rows and nine columns: 0 previous button, 1 icons, 2 to 6 alternating
            // text cells (star weights 0.5, 0.3, 0.2) and 20-wide icon cells, 7 the 75-wide
            // ordnance cell, 8 next button. Adding or moving a column shifts every Children.Add
            // index below.
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });

            var previousButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_CHEV_LG, RotationY = 180 },
                Padding = new Thickness(0, 5),
                ClickCommand = new RelayCommand(StringTable.GetString(5628), ShowPrevious, null, null)
            };
            // Add(view, left, right, top, bottom) uses exclusive right and bottom bounds, so this
            // spans column 0 across both rows. The next button uses 8 to 9 the same way.
            headerGrid.Children.Add(previousButton, 0, 1, 0, 2);

            var nextButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_CHEV_LG },
                Padding = new Thickness(0, 5),
                ClickCommand = new RelayCommand(StringTable.GetString(5622), ShowNext, null, null)
            };
            headerGrid.Children.Add(nextButton, 8, 9, 0, 2);

            formationIcon = new CachedImageView(false);
            formationIcon.WidthRequest = 20;
            formationIcon.HeightRequest = 20;
            formationIcon.HorizontalOptions = LayoutOptions.Center;
            formationIcon.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(formationIcon, 1, 0);

            // The name uses the smaller font only when the runtime platform equals the
            // string-table entry and LayoutScale is below 325. Every other case uses Medium.
            bool smallName = Device.RuntimePlatform == StringTable.GetString(27151) && App2.LayoutScale < 325;
            formationNameLabel = new ThemedLabel { NamedFontSize = smallName ? NamedSize.Small : NamedSize.Medium };
            formationNameLabel.VerticalOptions = LayoutOptions.Center;
            formationNameLabel.VerticalTextAlignment = TextAlignment.Center;
            formationNameLabel.GestureRecognizers.Add(CreateInfoTap());
            // The name spans columns 2 to 5 of the top row and has its own info tap, in addition
            // to the overlay added later.
            headerGrid.Children.Add(formationNameLabel, 2, 6, 0, 1);

            var rangeIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_RANGE_SM,
                WidthRequest = 12,
                HeightRequest = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The second row pairs an icon with its value: range in columns 1 and 2, bot cost in 3
            // and 4, energy cost in 5 and 6.
            headerGrid.Children.Add(rangeIcon, 1, 1);

            rangeLabel = CreateStatLabel();
            headerGrid.Children.Add(rangeLabel, 2, 1);

            var botIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_BOT_SM,
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            headerGrid.Children.Add(botIcon, 3, 1);

            botCostLabel = CreateStatLabel();
            headerGrid.Children.Add(botCostLabel, 4, 1);

            var energyIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_ENERGY_SM,
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            headerGrid.Children.Add(energyIcon, 5, 1);

            energyCostLabel = CreateStatLabel();
            headerGrid.Children.Add(energyCostLabel, 6, 1);

            // ordnance count and icon
            var ordnanceGrid = new Grid { Padding = new Thickness(5) };
            // An auto-height count row above a star-sized icon row, both in the 75-wide ordnance
            // column that spans the header's two rows.
            ordnanceGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
            };
            ordnanceGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };

            ordnanceCountLabel = new ThemedLabel { NamedFontSize = NamedSize.Small };
            ordnanceCountLabel.HorizontalTextAlignment = TextAlignment.Center;
            ordnanceCountLabel.VerticalTextAlignment = TextAlignment.Center;
            ordnanceGrid.Children.Add(ordnanceCountLabel, 0, 0);

            ordnanceIcon = new CachedImageView(false);
            ordnanceGrid.Children.Add(ordnanceIcon, 0, 1);
            headerGrid.Children.Add(ordnanceGrid, 7, 8, 0, 2);

            // Added after the name and stat cells, so it lies above them across columns 1 to 6 and
            // both rows, and taps anywhere there reach the info tap.
            var tapArea = new BoxView { Color = Color.FromRgba(0, 0, 0, 0.01) };
            headerGrid.Children.Add(tapArea, 1, 7, 0, 2);
            tapArea.GestureRecognizers.Add(CreateInfoTap());

            content.Children.Add(headerGrid);

            // shield and damage ratings
            statsGrid = new Grid
            {
                Padding = new Thickness(10, 2),
                RowSpacing = 0,
                ColumnSpacing = 7
            };
            // A 30-high rating row over a one-pixel divider row. There are twelve columns: column
            // 0 is an auto-width shield label and columns 1 to 5 are equal star cells for shield
            // icons, then column 6 is the auto-width damage label and columns 7 to 11 hold damage
            // icons.
            statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            statsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int i = 0; i < 5; i++)
            {
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            }
            statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int i = 0; i < 5; i++)
            {
                statsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            }

            // Heading text is the settings string upper-cased with a string-table suffix. The
            // damage and section headings follow the same pattern.
            var shieldLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.CacheEntry37Text.ToUpper() + StringTable.GetString(27139),
                NamedFontSize = NamedSize.Small
            };
            shieldLabel.VerticalOptions = LayoutOptions.Center;
            shieldLabel.VerticalTextAlignment = TextAlignment.Center;
            statsGrid.Children.Add(shieldLabel, 0, 0);

            shield1Icon = CreateRatingIcon();
            shield2Icon = CreateRatingIcon();
            shield3Icon = CreateRatingIcon();
            shield4Icon = CreateRatingIcon();
            shield5Icon = CreateRatingIcon();
            statsGrid.Children.Add(shield1Icon, 1, 0);
            statsGrid.Children.Add(shield2Icon, 2, 0);
            statsGrid.Children.Add(shield3Icon, 3, 0);
            statsGrid.Children.Add(shield4Icon, 4, 0);
            statsGrid.Children.Add(shield5Icon, 5, 0);

            var damageLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Text131.ToUpper() + StringTable.GetString(27139),
                NamedFontSize = NamedSize.Small
            };
            damageLabel.VerticalOptions = LayoutOptions.Center;
            damageLabel.VerticalTextAlignment = TextAlignment.Center;
            statsGrid.Children.Add(damageLabel, 6, 0);

            damage1Icon = CreateRatingIcon();
            damage2Icon = CreateRatingIcon();
            damage3Icon = CreateRatingIcon();
            damage4Icon = CreateRatingIcon();
            damage5Icon = CreateRatingIcon();
            statsGrid.Children.Add(damage1Icon, 7, 0);
            statsGrid.Children.Add(damage2Icon, 8, 0);
            statsGrid.Children.Add(damage3Icon, 9, 0);
            statsGrid.Children.Add(damage4Icon, 10, 0);
            statsGrid.Children.Add(damage5Icon, 11, 0);

            // Divider spanning all twelve columns in row 1, under both rating groups.
            statsGrid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 }, 0, 12, 1, 2);
            content.Children.Add(statsGrid);

            // details
            var details = new StackLayout { Padding = new Thickness(10, 10, 10, 30) };
            // Starts hidden; SetDetailsVisible toggles it. Its bottom padding adds to the stack's
            // own 30 of bottom padding.
            detailsScroll = new ScrollView
            {
                IsVisible = false,
                Padding = new Thickness(0, 0, 0, 30),
                Content = details
            };
            content.Children.Add(detailsScroll);

            // Hidden until OnReadyStateChanged finds the formation in range with a boosted range.
            // The label below follows the same rule.
            rangeBoostedTitle = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting16Value3.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Foreground1,
                BackgroundTheme = SkinColors.Success,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 0)
            };
            details.Children.Add(rangeBoostedTitle);

            rangeBoostedLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting15Value3,
                IsVisible = false,
                Margin = new Thickness(0, 0, 0, 30)
            };
            details.Children.Add(rangeBoostedLabel);

            // Created visible; UpdateUpgradeRequirement decides its visibility on the first
            // selection.
            upgradeRequiredGrid = CreateUpgradeRequiredGrid();
            details.Children.Add(upgradeRequiredGrid);

            ordnancePanel = new ConsumablePanel();
            details.Children.Add(ordnancePanel);

            // The bot refresh and energy recharge panels get their shop items once, by id.
            // OnReadyStateChanged only toggles their visibility afterwards.
            botRefreshPanel = new ConsumablePanel { Item = shop.FindConsumableById(10) };
            details.Children.Add(botRefreshPanel);

            energyRechargePanel = new ConsumablePanel { Item = shop.FindConsumableById(20) };
            details.Children.Add(energyRechargePanel);

            var overviewHeading = CreateHeading(SettingsStore.Instance.SettingText027.ToUpper() + StringTable.GetString(27139));
            overviewHeading.Margin = new Thickness(0, 10, 0, 0);
            details.Children.Add(overviewHeading);

            overviewLabel = new ThemedLabel();
            details.Children.Add(overviewLabel);

            // Reveals the progression section and hides itself through ShowProgression.
            // HideInfoPanel restores the button and hides the section again.
            progressionButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingText683,
                ClickCommand = new RelayCommand(StringTable.GetString(27141), ShowProgression, null, null),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(3)
            };
            details.Children.Add(progressionButton);

            progressionPanel = CreateProgressionPanel();
            details.Children.Add(progressionPanel);
        }

        /// <summary>
        /// The command parameter is ignored. The page opened is the one for the upgrade family that
        /// the current selection requires.
        /// </summary>
        private void OpenUpgradePage(object parameter)
        {
            UpgradePage page = new UpgradePage(launchState.SelectedToLaunch.UpgradeFamRequired);
            AppContext.Services.Navigation.SetContext(page);
        }

        /// <summary>
        /// Card shown while the selected formation lacks its required upgrade. An alert-coloured
        /// title runs across row 0, and a framed box below holds the upgrade icon, family name,
        /// next-upgrade description and an upgrade button.
        /// </summary>
        private Grid CreateUpgradeRequiredGrid()
        {
            var grid = new Grid
            {
                IsVisible = true,
                Padding = new Thickness(0, 0, 0, 10),
                ColumnSpacing = 10,
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });

            int columns = grid.ColumnDefinitions.Count;
            int rows = grid.RowDefinitions.Count;

            // With 5 columns and 5 rows, the four borders are: row 1 across all columns, row 4
            // across all columns, column 0 from row 1 down, and column 4 from row 1 down. The
            // title row therefore sits above the frame.
            grid.Children.Add(CreateBorder(), 0, columns, 1, 2);
            grid.Children.Add(CreateBorder(), 0, columns, rows - 1, rows);
            grid.Children.Add(CreateBorder(), 0, 1, 1, rows);
            grid.Children.Add(CreateBorder(), columns - 1, columns, 1, rows);

            upgradeIcon = new CachedImageView(false)
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10)
            };

            upgradeRequiredTitle = new ThemedLabel
            {
                Text = SettingsStore.Instance.ConfigValue102.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Foreground1,
                BackgroundTheme = SkinColors.Alert1,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            upgradeFamilyLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(0, 10, 0, 0)
            };

            nextUpgradeLabel = new ThemedLabel { Margin = new Thickness(0, 0, 0, 10) };

            upgradeButton = new ActionButton
            {
                VerticalOptions = LayoutOptions.Center,
                Content = SettingsStore.Instance.SettingText732,
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                EnabledBackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                ClickCommand = new RelayCommand(StringTable.GetString(27163), new Action<object>(OpenUpgradePage), null, null)
            };

            grid.Children.Add(upgradeRequiredTitle, 0, columns, 0, 1);
            // The icon and the button each span rows 2 and 3 on either side of the two stacked
            // labels in column 2.
            grid.Children.Add(upgradeIcon, 1, 2, 2, 4);
            grid.Children.Add(upgradeFamilyLabel, 2, 2);
            grid.Children.Add(nextUpgradeLabel, 2, 3);
            grid.Children.Add(upgradeButton, 3, 4, 2, 4);

            return grid;
        }

        private StackLayout CreateProgressionPanel()
        {
            var panel = new StackLayout { Orientation = StackOrientation.Vertical };
            // Hidden until ShowProgression. HideInfoPanel hides it again only when closeAction is
            // set.
            panel.IsVisible = false;

            var strengthHeading = CreateHeading(SettingsStore.Instance.SettingText030.ToUpper() + StringTable.GetString(27153));
            strengthHeading.Margin = new Thickness(0, 10, 0, 0);
            panel.Children.Add(strengthHeading);
            strengthLabel = new ThemedLabel();
            panel.Children.Add(strengthLabel);

            var weaknessHeading = CreateHeading(SettingsStore.Instance.SettingText032.ToUpper() + StringTable.GetString(27153));
            weaknessHeading.Margin = new Thickness(0, 10, 0, 0);
            panel.Children.Add(weaknessHeading);
            weaknessLabel = new ThemedLabel();
            panel.Children.Add(weaknessLabel);

            var tipHeading = CreateHeading(SettingsStore.Instance.SettingText031.ToUpper() + StringTable.GetString(27153));
            tipHeading.Margin = new Thickness(0, 10, 0, 0);
            panel.Children.Add(tipHeading);
            tipLabel = new ThemedLabel();
            panel.Children.Add(tipLabel);

            panel.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1,
                Margin = new Thickness(0, 10)
            });

            panel.Children.Add(CreateHeading(SettingsStore.Instance.ConfigValue72.ToUpper() + StringTable.GetString(27153)));

            progressionRow1 = CreateProgressionRow(out level1Label, out bots1Label, out energy1Label);
            panel.Children.Add(progressionRow1);
            progressionRow2 = CreateProgressionRow(out level2Label, out bots2Label, out energy2Label);
            panel.Children.Add(progressionRow2);
            progressionRow3 = CreateProgressionRow(out level3Label, out bots3Label, out energy3Label);
            panel.Children.Add(progressionRow3);
            progressionRow4 = CreateProgressionRow(out level4Label, out bots4Label, out energy4Label);
            panel.Children.Add(progressionRow4);
            progressionRow5 = CreateProgressionRow(out level5Label, out bots5Label, out energy5Label);
            panel.Children.Add(progressionRow5);

            return panel;
        }

        /// <summary>
        /// Builds one framed progression row and hands its three value labels back through out
        /// parameters. The loop makes columns 0 to 8 as three groups of a 1-wide border, a 10-wide
        /// icon and a 0.33-star label, and a last 1-wide border is column 9. Rows 0 and 2 are
        /// one-pixel borders around the 20-high content row.
        /// </summary>
        private Grid CreateProgressionRow(out Label levelLabel, out Label botsLabel, out Label energyLabel)
        {
            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            for (int i = 0; i < 3; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });

            // Horizontal borders span all ten columns in rows 0 and 2, and vertical borders fill
            // columns 0, 3, 6 and 9. The icons therefore fall in columns 1, 4 and 7 and the labels
            // in 2, 5 and 8.
            grid.Children.Add(CreateBorder(), 0, 10, 0, 1);
            grid.Children.Add(CreateBorder(), 0, 10, 2, 3);
            grid.Children.Add(CreateBorder(), 0, 1, 0, 3);
            grid.Children.Add(CreateBorder(), 3, 4, 0, 3);
            grid.Children.Add(CreateBorder(), 6, 7, 0, 3);
            grid.Children.Add(CreateBorder(), 9, 10, 0, 3);

            grid.Children.Add(CreateSmallIcon(ImageEnum.ICN_LV_SM), 1, 1);
            grid.Children.Add(CreateSmallIcon(ImageEnum.ICN_BOT_SM), 4, 1);
            grid.Children.Add(CreateSmallIcon(ImageEnum.ICN_ENERGY_SM), 7, 1);

            levelLabel = new ThemedLabel { VerticalOptions = LayoutOptions.Center };
            grid.Children.Add(levelLabel, 2, 1);
            botsLabel = new ThemedLabel { VerticalOptions = LayoutOptions.Center };
            grid.Children.Add(botsLabel, 5, 1);
            energyLabel = new ThemedLabel { VerticalOptions = LayoutOptions.Center };
            grid.Children.Add(energyLabel, 8, 1);

            return grid;
        }

        /// <summary>
        /// Attaches the handlers for purchases, ordnance count, selection, ready state, the
        /// bot-refresh trigger and the walkthrough flag. The selection handler is registered before
        /// the ready-state handler, so it comes first in that order.
        /// </summary>
        private void BindProperties()
        {
            shopBinder.BindProperty(PropertyNames.NameOf<ShopViewModel>(s => s.LastUpgradePurchaseUtc), OnUpgradePurchased, true);
            launchBinder.BindProperty(PropertyNames.NameOf<LaunchState>(l => l.SelectedFormationOrdnanceCount), OnOrdnanceCountChanged, true);
            launchBinder.BindProperty(PropertyNames.NameOf<LaunchState>(l => l.SelectedToLaunch), OnSelectedFormationChanged, true);
            launchBinder.BindProperty(PropertyNames.NameOf<LaunchState>(l => l.SelectedFormationReadyState), OnReadyStateChanged, true);
            // InvokeAll is called after the first four launch bindings and before the last two, so
            // whatever it runs leaves out the bot-refresh trigger and walkthrough handlers.
            launchBinder.InvokeAll();
            hudBinder.InvokeAll();
            launchBinder.BindProperty(PropertyNames.NameOf<LaunchState>(l => l.TriggerPurchaseBotRefreshButtonUtc), OnBotRefreshTriggered, true);
            launchBinder.BindProperty(PropertyNames.NameOf<LaunchState>(l => l.PurchaseRefreshWalkthroughInProgress), OnWalkthroughChanged, true);
        }

        /// <summary>
        /// Rebuilds the upgrade card and the ordnance display for the current selection. It reads
        /// SelectedToLaunch without a null check, so callers need a selected formation. It runs
        /// from OnSelectedFormationChanged and, after a successful upgrade purchase, from
        /// OnUpgradePurchased.
        /// </summary>
        private void UpdateUpgradeRequirement()
        {
            var formation = launchState.SelectedToLaunch;

            // A missing upgrade takes priority: the card is shown and every ordnance control is
            // hidden, even when the formation needs ordnance.
            if (!formation.HasRequiredUpgrade)
            {
                upgradeRequiredGrid.IsVisible = true;
                upgradeIcon.ImageKind = ImageIconMapper.GetIcon(formation.UpgradeFamRequired, false);
                upgradeFamilyLabel.Text = ScopeUpgradeConverter.GetUpgradeFamilyName(ScopeUpgradeConverter.GetScopeUpgradeFamilyEnum(formation.UpgradeFamRequired));
                // When the shop has no matching upgrade family, the description becomes null and
                // the button is hidden through the ?? false fallback.
                nextUpgradeLabel.Text = shop.FindUpgradeByFamilyId(formation.UpgradeFamRequired)?.NextUpgradeShortDescription;
                upgradeButton.IsVisible = shop.FindUpgradeByFamilyId(formation.UpgradeFamRequired)?.NextUpgradeUnlocked ?? false;

                ordnancePanel.IsVisible = false;
                ordnanceIcon.IsVisible = false;
                ordnanceCountLabel.IsVisible = false;
                return;
            }

            upgradeRequiredGrid.IsVisible = false;

            // When the required consumable id is above zero, the header shows its icon and
            // required quantity and the details show the ordnance panel for the selected ordnance
            // item. At zero or below, all three are hidden.
            if (formation.ConsumableRequired > 0)
            {
                ordnanceIcon.ImageKind = OrderIcons.GetOrderIcon(formation.ConsumableRequired, false);
                ordnanceIcon.IsVisible = true;
                ordnanceCountLabel.Text = formation.RequiredOrdnanceQty.ToString(StringTable.GetString(27157));
                ordnanceCountLabel.IsVisible = true;
                ordnancePanel.IsVisible = true;
                ordnancePanel.Item = launchState.SelectedFormationOrdnance;
                return;
            }

            ordnanceIcon.IsVisible = false;
            ordnanceCountLabel.IsVisible = false;
            ordnancePanel.IsVisible = false;
        }

        /// <summary>
        /// Moves the wheel and the grid forward together so both follow the same formation. Each
        /// step is skipped when its target is null.
        /// </summary>
        private void ShowNext()
        {
            if (launchActions != null)
            {
                launchActions.MoveNext();
            }
            if (observer != null)
            {
                observer.SelectNext();
            }
        }

        private void ShowPrevious()
        {
            if (launchActions != null)
            {
                launchActions.MovePrevious();
            }
            if (observer != null)
            {
                observer.SelectPrevious();
            }
        }

        /// <summary>
        /// One-way reveal. The button stays hidden until HideInfoPanel puts it back.
        /// </summary>
        private void ShowProgression()
        {
            progressionButton.IsVisible = false;
            progressionPanel.IsVisible = true;
        }

        private void OpenCubesStore()
        {
            AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(InGameCurrencyEnum.Cubes));
        }

        private void OpenQreditsStore()
        {
            AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(InGameCurrencyEnum.Qredits));
        }

        private void BuyOneBotRefresh()
        {
            this.BuyBotRefresh(1);
        }

        private void BuyFiveBotRefreshes()
        {
            this.BuyBotRefresh(5);
        }

        private void BuyTwentyFiveBotRefreshes()
        {
            this.BuyBotRefresh(25);
        }

        private void BuyOneEnergyRecharge()
        {
            this.BuyEnergyRecharge(1);
        }

        private void BuyFiveEnergyRecharges()
        {
            this.BuyEnergyRecharge(5);
        }

        private void BuyTwentyFiveEnergyRecharges()
        {
            this.BuyEnergyRecharge(25);
        }

        private void BuyOneOrdnance()
        {
            this.BuyOrdnance(1);
        }

        private void BuyFiveOrdnance()
        {
            this.BuyOrdnance(5);
        }

        private void BuyTwentyFiveOrdnance()
        {
            this.BuyOrdnance(25);
        }

        /// <summary>
        /// Buys bot refreshes for cubes. If the formation already has enough bots, it only shows an
        /// info message. If the total cost is under 5, it buys without asking; otherwise it opens a
        /// ConfirmDialog whose callback is the purchase object. At a unit price of 1, one refresh
        /// (1) is bought at once, while five (5) need confirmation.
        /// </summary>
        private void BuyBotRefresh(int count)
        {
            var purchase = new BotRefreshPurchase();
            purchase.Owner = this;
            purchase.Quantity = count;

            if (launchState.SelectedToLaunch.HasEnoughBots)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.EnoughBotsMessage, null);
                return;
            }

            // The threshold compares the total, not the unit price: at a price of 2, a quantity of
            // 1 costs 2 and is bought at once, while 5 costs 10 and asks first.
            int cost = this.botRefreshPrice * purchase.Quantity;
            if (cost < 5)
            {
                shop.PurchaseConsumable(ConsumableEnum.BotRefresh, InGameCurrencyEnum.Cubes, purchase.Quantity);
                return;
            }

            AppContext.Services.Navigation.SetContext(new ConfirmDialog(
                string.Format(SettingsStore.Instance.SettingText393, NumberFormatter.FormatOrDefault(cost, 1, StringTable.GetString(27177))),
                SettingsStore.Instance.ConfirmText,
                SettingsStore.Instance.CancelText,
                purchase.OnPurchaseConfirmed));
        }

        /// <summary>
        /// Same flow as BuyBotRefresh for energy recharges: it skips when energy is already enough,
        /// buys directly below a total of 5 cubes, and asks for confirmation otherwise.
        /// </summary>
        private void BuyEnergyRecharge(int count)
        {
            var purchase = new EnergyRechargePurchase();
            purchase.Owner = this;
            purchase.Quantity = count;

            if (launchState.SelectedToLaunch.HasEnoughEnergy)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.EnoughEnergyMessage, null);
                return;
            }

            int cost = this.energyRechargePrice * purchase.Quantity;
            if (cost < 5)
            {
                shop.PurchaseConsumable(ConsumableEnum.EnergyRecharge, InGameCurrencyEnum.Cubes, purchase.Quantity);
                return;
            }

            AppContext.Services.Navigation.SetContext(new ConfirmDialog(
                string.Format(SettingsStore.Instance.SettingText393, NumberFormatter.FormatOrDefault(cost, 1, StringTable.GetString(27179))),
                SettingsStore.Instance.ConfirmText,
                SettingsStore.Instance.CancelText,
                purchase.OnPurchaseConfirmed));
        }

        /// <summary>
        /// Buys the selected formation's ordnance for qredits. It returns silently when there is no
        /// ordnance item or its id is 0. A total under 10000 is bought directly; anything higher
        /// goes through a ConfirmDialog.
        /// </summary>
        private void BuyOrdnance(int count)
        {
            var purchase = new OrdnancePurchase();
            purchase.Owner = this;
            purchase.Quantity = count;

            var ordnance = launchState.SelectedFormationOrdnance;
            int ordnanceId = ordnance != null ? ordnance.ConsumableItemId : 0;
            if (ordnanceId == 0)
            {
                return;
            }

            // For example, a price of 500 gives 500 for one (direct) and 2500 for five (direct),
            // but 12500 for twenty-five, which asks first.
            int cost = launchState.SelectedFormationOrdnance.QreditPrice * purchase.Quantity;
            if (cost < 10000)
            {
                shop.PurchaseConsumableById(launchState.SelectedFormationOrdnance.ConsumableItemId, InGameCurrencyEnum.Qredits, purchase.Quantity);
                return;
            }

            AppContext.Services.Navigation.SetContext(new ConfirmDialog(
                string.Format(SettingsStore.Instance.SettingText403, NumberFormatter.FormatOrDefault(cost, 1, StringTable.GetString(27181))),
                SettingsStore.Instance.ConfirmText,
                SettingsStore.Instance.CancelText,
                purchase.OnPurchaseConfirmed));
        }

        /// <summary>
        /// The pose reset runs before hiding, and it runs even when closeAction is null.
        /// </summary>
        private void OnInfoTapped()
        {
            AppContext.Services.Animations.ResetPose();
            this.HideInfoPanel();
        }

        /// <summary>
        /// Runs the owner's close action and returns the progression section to its folded state.
        /// With no close action, nothing happens.
        /// </summary>
        public void HideInfoPanel()
        {
            if (this.closeAction != null)
            {
                this.closeAction.Invoke();
                progressionPanel.IsVisible = false;
                progressionButton.IsVisible = true;
            }
        }

        /// <summary>
        /// A failed purchase leaves the card as it is. The tab alert colouring is only recomputed
        /// by OnReadyStateChanged.
        /// </summary>
        private void OnUpgradePurchased()
        {
            if (shop.LastUpgradePurchaseSuccessful)
            {
                this.UpdateUpgradeRequirement();
            }
        }

        /// <summary>
        /// Writes the owned count into the same label where UpdateUpgradeRequirement writes the
        /// required quantity, using a different format entry. The label shows whichever of the two
        /// ran last.
        /// </summary>
        private void OnOrdnanceCountChanged()
        {
            ordnanceCountLabel.Text = launchState.SelectedFormationOrdnanceCount.ToString(StringTable.GetString(27183));
        }

        /// <summary>
        /// Maps a rating to one icon step. Values above threshold + 1 give the full image,
        /// threshold + 1 exactly gives the half image, and anything lower gives None. With
        /// thresholds 0, 2, 4, 6, 8, a rating of 5 shows full, full, half, none, none, and a rating
        /// of 10 shows five full icons.
        /// </summary>
        private static ImageEnum GetRatingIcon(int value, int threshold, ImageEnum full, ImageEnum half)
        {
            if (value > threshold + 1)
            {
                return full;
            }
            if (value > threshold)
            {
                return half;
            }
            return ImageEnum.None;
        }

        /// <summary>
        /// Refills the header, the texts, the progression rows and the ratings for a newly selected
        /// formation. A null selection leaves everything as it was.
        /// </summary>
        private void OnSelectedFormationChanged()
        {
            var formation = launchState.SelectedToLaunch;
            if (formation == null)
            {
                return;
            }

            // Re-entry guard. Everything below runs once per selected formation, so a repeated
            // notification for the same formation leaves the header, texts and progression rows
            // as they were.
            if (ReferenceEquals(formation, this.lastFormation))
            {
                return;
            }
            this.lastFormation = formation;

            formationIcon.ImageKind = FormationIcons2.GetIcon(formation.FormationFamily, FormationIconStatusEnum.Ready);
            formationNameLabel.Text = formation.DisplayName;
            // Each stat value is wrapped on both sides in the same string-table entry.
            // OnReadyStateChanged later rewrites the range text with a different entry.
            rangeLabel.Text = StringTable.GetString(27171) + formation.RangeText + StringTable.GetString(27171);
            botCostLabel.Text = StringTable.GetString(27171) + formation.BotCostText + StringTable.GetString(27171);
            energyCostLabel.Text = StringTable.GetString(27171) + formation.EnergyCostText + StringTable.GetString(27171);
            // The upgrade card and ordnance display are refreshed here, before the texts, so a
            // formation switch also switches the required-upgrade state.
            this.UpdateUpgradeRequirement();
            overviewLabel.Text = formation.FormationOverview;
            strengthLabel.Text = formation.FormationStrength;
            weaknessLabel.Text = formation.FormationWeakness;
            tipLabel.Text = formation.FormationTip;

            // Count() walks the sequence once, and the loop then reads items through the indexer.
            int count = formation.FormationProgression.Count();

            Label[] levelLabels = { level1Label, level2Label, level3Label, level4Label, level5Label };
            Label[] botsLabels = { bots1Label, bots2Label, bots3Label, bots4Label, bots5Label };
            Label[] energyLabels = { energy1Label, energy2Label, energy3Label, energy4Label, energy5Label };

            // Only the first five entries are written; i < Length skips anything beyond the five
            // label sets.
            for (int i = 0; i < count; i++)
            {
                if (i < levelLabels.Length)
                {
                    levelLabels[i].Text = formation.FormationProgression[i].Level.ToString();
                    botsLabels[i].Text = formation.FormationProgression[i].BotCost.ToString();
                    energyLabels[i].Text = formation.FormationProgression[i].EnergyCost.ToString();
                }
            }

            // Rows past the count are hidden, but their labels keep the previous formation's text.
            // A count of 0 hides all five rows.
            progressionRow1.IsVisible = count > 0;
            progressionRow2.IsVisible = count > 1;
            progressionRow3.IsVisible = count > 2;
            progressionRow4.IsVisible = count > 3;
            progressionRow5.IsVisible = count > 4;

            // Each icon covers two rating points, starting at the thresholds 0, 2, 4, 6 and 8.
            shield1Icon.ImageKind = GetRatingIcon(formation.Shield, 0, ImageEnum.ICN_SHIELD_SM, ImageEnum.ICN_SHIELD_HALF_SM);
            shield2Icon.ImageKind = GetRatingIcon(formation.Shield, 2, ImageEnum.ICN_SHIELD_SM, ImageEnum.ICN_SHIELD_HALF_SM);
            shield3Icon.ImageKind = GetRatingIcon(formation.Shield, 4, ImageEnum.ICN_SHIELD_SM, ImageEnum.ICN_SHIELD_HALF_SM);
            shield4Icon.ImageKind = GetRatingIcon(formation.Shield, 6, ImageEnum.ICN_SHIELD_SM, ImageEnum.ICN_SHIELD_HALF_SM);
            shield5Icon.ImageKind = GetRatingIcon(formation.Shield, 8, ImageEnum.ICN_SHIELD_SM, ImageEnum.ICN_SHIELD_HALF_SM);

            damage1Icon.ImageKind = GetRatingIcon(formation.Damage, 0, ImageEnum.ICN_DAMAGE_SM, ImageEnum.ICN_DAMAGE_HALF_SM);
            damage2Icon.ImageKind = GetRatingIcon(formation.Damage, 2, ImageEnum.ICN_DAMAGE_SM, ImageEnum.ICN_DAMAGE_HALF_SM);
            damage3Icon.ImageKind = GetRatingIcon(formation.Damage, 4, ImageEnum.ICN_DAMAGE_SM, ImageEnum.ICN_DAMAGE_HALF_SM);
            damage4Icon.ImageKind = GetRatingIcon(formation.Damage, 6, ImageEnum.ICN_DAMAGE_SM, ImageEnum.ICN_DAMAGE_HALF_SM);
            damage5Icon.ImageKind = GetRatingIcon(formation.Damage, 8, ImageEnum.ICN_DAMAGE_SM, ImageEnum.ICN_DAMAGE_HALF_SM);
        }

        /// <summary>
        /// Recolours warnings and picks visible sections for the current selection. It handles
        /// ordnance shortage, the range state and boost banner, which consumable panels appear, the
        /// bot and energy cost highlights, and whether the tab shows its alert look.
        /// </summary>
        private void OnReadyStateChanged()
        {
            var formation = launchState.SelectedToLaunch;
            if (formation == null)
            {
                return;
            }

            // The count label turns alert-coloured whenever the formation is short of ordnance.
            if (formation.HasEnoughOrdnance)
            {
                ordnanceCountLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            }
            else
            {
                ordnanceCountLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            }

            rangeLabel.Text = StringTable.GetString(27173) + launchState.SelectedToLaunch.RangeText + StringTable.GetString(27173);

            // Out of range gives an alert background. In range with a boost gives a success
            // background and shows the boost banner. In range without a boost clears both.
            if (formation.IsInRange)
            {
                if (formation.RangeIsBoosted)
                {
                    rangeLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
                    rangeBoostedLabel.IsVisible = true;
                    rangeBoostedTitle.IsVisible = true;
                }
                else
                {
                    rangeLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
                    rangeBoostedLabel.IsVisible = false;
                    rangeBoostedTitle.IsVisible = false;
                }
            }
            else
            {
                rangeLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                rangeBoostedLabel.IsVisible = false;
                rangeBoostedTitle.IsVisible = false;
            }

            // The bot refresh panel shows during the purchase walkthrough, or when bots are short,
            // no refresh is held and the upgrade is present. The energy panel uses the same rule
            // without the walkthrough case.
            botRefreshPanel.IsVisible = launchState.PurchaseRefreshWalkthroughInProgress || (!formation.HasEnoughBots && !formation.HasBotRefresh && formation.HasRequiredUpgrade);
            energyRechargePanel.IsVisible = !formation.HasEnoughEnergy && !formation.HasEnergyRecharge && formation.HasRequiredUpgrade;

            botCostLabel.BackgroundColor = SkinColorPalette.GetSkinColor(formation.HasEnoughBots ? SkinColors.Transparent : SkinColors.Alert1);
            energyCostLabel.BackgroundColor = SkinColorPalette.GetSkinColor(formation.HasEnoughEnergy ? SkinColors.Transparent : SkinColors.Alert1);

            // Stays false while the required upgrade is owned. Otherwise it is true only when the
            // shop has that upgrade family and its next upgrade is unlocked.
            bool upgradeAvailable = false;
            if (!launchState.SelectedToLaunch.HasRequiredUpgrade)
            {
                UpgradeFamilyViewModel upgrade = shop.FindUpgradeByFamilyId(launchState.SelectedToLaunch.UpgradeFamRequired);
                upgradeAvailable = upgrade != null && upgrade.NextUpgradeUnlocked;
            }

            if (upgradeRequiredGrid.IsVisible && !upgradeButton.IsVisible)
            {
                infoTabIcon.ImageKind = ImageEnum.BTN_TAB_INFO;
                infoTabLine.Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
                chevronIcon.ImageKind = ImageEnum.ICN_CHEV_SM;
            }

            // The tab switches to its alert images and colour when an upgrade is available, either
            // consumable panel is visible, or required ordnance is short. All other cases get the
            // plain images.
            if (upgradeAvailable || botRefreshPanel.IsVisible || energyRechargePanel.IsVisible || (formation.RequiresOrdnance && !formation.HasEnoughOrdnance))
            {
                infoTabIcon.ImageKind = ImageEnum.BTN_TAB_INFO_ALERT;
                infoTabLine.Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
                chevronIcon.ImageKind = ImageEnum.ICN_CHEV_SM_ALERT;
            }
            else
            {
                infoTabIcon.ImageKind = ImageEnum.BTN_TAB_INFO;
                infoTabLine.Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
                chevronIcon.ImageKind = ImageEnum.ICN_CHEV_SM;
            }
        }

        /// <summary>
        /// Asks the bot refresh panel to refresh itself whenever the launch state changes its
        /// trigger timestamp.
        /// </summary>
        private void OnBotRefreshTriggered()
        {
            botRefreshPanel.Refresh();
        }

        /// <summary>
        /// Visibility here follows the walkthrough flag alone. The next ready-state notification
        /// recomputes it from the fuller rule in OnReadyStateChanged.
        /// </summary>
        private void OnWalkthroughChanged()
        {
            botRefreshPanel.IsVisible = launchState.PurchaseRefreshWalkthroughInProgress;
        }

        /// <summary>
        /// Holds the owner and the quantity so the ConfirmDialog callback knows what to buy. The
        /// energy and ordnance classes below follow the same shape.
        /// </summary>
        private sealed class BotRefreshPurchase
        {
            public FormationLaunchView Owner;
            public int Quantity;

            internal void OnPurchaseConfirmed(bool confirmed)
            {
                // The launch check is scheduled whether the player confirms or cancels. The
                // purchase happens only on confirm.
                AppContext.Services.Navigation.ScheduleLaunchCheck();
                if (confirmed)
                {
                    Owner.shop.PurchaseConsumable(ConsumableEnum.BotRefresh, InGameCurrencyEnum.Cubes, this.Quantity);
                }
            }
        }

        private sealed class EnergyRechargePurchase
        {
            public FormationLaunchView Owner;
            public int Quantity;

            internal void OnPurchaseConfirmed(bool confirmed)
            {
                AppContext.Services.Navigation.ScheduleLaunchCheck();
                if (confirmed)
                {
                    Owner.shop.PurchaseConsumable(ConsumableEnum.EnergyRecharge, InGameCurrencyEnum.Cubes, this.Quantity);
                }
            }
        }

        private sealed class OrdnancePurchase
        {
            public FormationLaunchView Owner;
            public int Quantity;

            internal void OnPurchaseConfirmed(bool confirmed)
            {
                AppContext.Services.Navigation.ScheduleLaunchCheck();
                if (confirmed)
                {
                    // The ordnance item is read when the player confirms, not when the dialog
                    // opened, so the purchase uses whatever formation is selected at that moment.
                    Owner.shop.PurchaseConsumableById(Owner.launchState.SelectedFormationOrdnance.ConsumableItemId, InGameCurrencyEnum.Qredits, this.Quantity);
                }
            }
        }
    }
}
