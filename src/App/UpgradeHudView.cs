/*
 * Builds and refreshes a scrolling HUD panel that shows kill counts, heat and today's deploy count
 * around a set of spinning rings, then per-family upgrade lights, the bot regen accelerator status
 * and consumable quantities. Initialize is the only entry point and must run before the view is
 * shown. Its first call takes the shop view model and player state from AppContext.GameState,
 * makes the shop the view's BindingContext and builds the layout once; later calls only refresh
 * upgrades. Each call then shows the view, restarts the three spinner animations and copies the
 * border images again from the player state. Most text is bound: unbound elements inherit the shop
 * context, while kill-count, heat and deploy elements get the player state as their own context.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// A Grid with three rows: a fixed title bar, a divider, and a star-sized row that holds all
    /// the scrolling content.
    /// </summary>
    class UpgradeHudView : Grid
    {
        public const int TitleRowHeight = 25;
        public const int BuildPhaseStart = 0;
        public const int BuildPhaseOne = 1;
        public const int BuildPhaseTwo = 2;
        public const int BuildPhaseThree = 3;
        public const int BuildPhaseFour = 4;
        public const int BuildPhaseFive = 5;
        public const int BuildPhaseSix = 6;
        public const int BuildPhaseSeven = 7;
        public const int BuildPhaseEight = 8;
        public const int BuildPhaseNine = 9;

        /// <summary>
        /// One-time setup flag. It is false until the first Initialize call has built the layout,
        /// and it is never reset, so BuildLayout runs at most once per instance.
        /// </summary>
        private bool State;
        /// <summary>
        /// Shop view model. Set as this view's BindingContext, so every child without its own
        /// context binds to its properties. It is assigned only on the first Initialize call.
        /// </summary>
        private ShopViewModel Shop;
        /// <summary>
        /// Player HUD state. It is the explicit BindingContext of the kill-count, heat and deploy
        /// elements, and the source that RefreshBorders reads.
        /// </summary>
        private PlayerState RepoHud;

        /// <summary>
        /// The three ring images that StartSpinners rotates. They are created in BuildLayout and
        /// stay null until the first Initialize call.
        /// </summary>
        private CachedImageView SpinnerInner;
        private CachedImageView SpinnerCenter;
        private CachedImageView SpinnerOuter;

        /// <summary>
        /// Ten-column grid of upgrade lights, kept as a field so that AddPanelLights can add to it
        /// while BuildLayout runs.
        /// </summary>
        private Grid GridUpgradePercents;
        /// <summary>
        /// References to the nine consumable quantity labels, assigned in BuildLayout. Their text
        /// comes from bindings to the shop, so nothing else writes to them.
        /// </summary>
        private Label BotRefreshQtyLabel;
        private Label EnergyRechargeQtyLabel;
        private Label NanomissileQtyLabel;
        private Label DpfCoreQtyLabel;
        private Label AbsorberQtyLabel;
        private Label CrystallizerQtyLabel;
        private Label StealthChromaQtyLabel;
        private Label AmpFuseQtyLabel;
        private Label GalvanizerQtyLabel;

        /// <summary>
        /// Images whose ImageKind is copied from RepoHud when the layout is built, not bound.
        /// RefreshBorders re-reads those values on each Initialize call so they pick up state
        /// changes.
        /// </summary>
        private CachedImageView BorderHeat;
        private CachedImageView BorderLastWeekKC;
        private CachedImageView BorderAtlKC;
        private CachedImageView BorderWeekKC;
        private CachedImageView CircleHeat;

        /// <summary>
        /// Creates an empty view. No children exist and no context is set until Initialize runs.
        /// </summary>
        internal UpgradeHudView()
        {
        }

        /// <summary>
        /// Prepares the view for display. The first call does the full setup. Every call refreshes
        /// the shop's upgrades, makes the view visible, starts the spinners and updates the border
        /// images. Those last two steps dereference fields created by BuildLayout, so they must
        /// come after the setup branch.
        /// </summary>
        internal void Initialize()
        {
            if (!State)
            {
                State = true;
                // The shop is captured once and kept. A later change to
                // AppContext.GameState.NewScope is not picked up by this view.
                Shop = AppContext.GameState.NewScope;
                // Set before BuildLayout so that bindings created there without their own context
                // resolve against the shop as soon as they are attached.
                BindingContext = Shop;
                RepoHud = AppContext.GameState.Hud;
                // Called before BuildLayout because AddPanelLights reads the shop's upgrade
                // families and their Panels collections to decide how many lights to create.
                Shop.RefreshUpgrades();
                BuildLayout();
            }
            else
            {
                // Later calls refresh the same shop instance. The existing bindings then update
                // the built layout, and no elements are rebuilt.
                Shop.RefreshUpgrades();
            }

            IsVisible = true;

            // Commits the animations again on each call. Xamarin.Forms keys an animation by its
            // owner and its name, so the three spinners share a name but don't collide, because
            // each one is owned by a different image.
            StartSpinners();
            RefreshBorders();
        }

        /// <summary>
        /// Copies the current border and circle image kinds from RepoHud into the images. This is
        /// needed because BuildLayout assigned ImageKind as a one-off value rather than binding it.
        /// It throws if called before BuildLayout has created the images.
        /// </summary>
        private void RefreshBorders()
        {
            BorderHeat.ImageKind = RepoHud.OverheatBorderEnum;
            BorderLastWeekKC.ImageKind = RepoHud.LastWeekKillCountBorderEnum;
            BorderAtlKC.ImageKind = RepoHud.AtlantisKillCountBorderEnum;
            BorderWeekKC.ImageKind = RepoHud.WeekKillCountBorderEnum;
            CircleHeat.ImageKind = RepoHud.OverheatCircleEnum;
        }

        /// <summary>
        /// Starts three endless rotations at 16 ms per frame. Each one returns true from its repeat
        /// callback, so it restarts at 0 after every pass. The linear easing gives a constant
        /// speed: the inner ring turns once in 20 s, the centre ring turns once in 5 s in the
        /// opposite direction (0 to -360), and the outer ring turns once in 50 s.
        /// </summary>
        private void StartSpinners()
        {
            // The animation calls RotateInner with values from 0 to 360 over each cycle, which
            // become the image's Rotation in degrees.
            var innerSpin = new Animation(RotateInner, 0, 360);
            innerSpin.Commit(SpinnerInner, StringTable.GetString(25258), 16, 20000, Easing.Linear, null, () => true);

            var centerSpin = new Animation(RotateCenter, 0, -360);
            centerSpin.Commit(SpinnerCenter, StringTable.GetString(25258), 16, 5000, Easing.Linear, null, () => true);

            var outerSpin = new Animation(RotateOuter, 0, 360);
            outerSpin.Commit(SpinnerOuter, StringTable.GetString(25258), 16, 50000, Easing.Linear, null, () => true);
        }

        /// <summary>
        /// Builds the whole visual tree once. It fills the title bar, adds the divider, and then
        /// puts a content grid inside a ScrollView with seven rows: a stats header, a 150-high
        /// stats block, an upgrades header, upgrade lights, a bot regen block, a consumables header
        /// and a consumables grid. It needs Shop and RepoHud to be set first.
        /// </summary>
        private void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            Padding = new Thickness(10, 10, 10, 0);

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            };

            // Outer rows: a 25-unit title, an auto-height divider, and the scroll area taking the
            // remaining height.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            };

            //title
            Grid parentGrid = new Grid();
            // Title bar: a 25x25 icon cell followed by a heading that fills the rest of the width.
            parentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) });
            parentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            CachedImageView scopeIcon = ImageFactory.CreateImage(ImageEnum.ICN_MISC_SCOPE, false);
            parentGrid.Children.Add(scopeIcon, 0, 0);

            var lblHeading = new ThemedLabel
            {
                Text = SettingsStore.Instance.ConfigValue452.ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                VerticalTextAlignment = TextAlignment.Center,
            };
            parentGrid.Children.Add(lblHeading, 1, 0);

            // Row 0 of the outer grid. Because the title sits outside the ScrollView, it stays in
            // place while the content scrolls.
            Children.Add(parentGrid, 0, 0);

            var divider = new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill };
            Children.Add(divider, 0, 1);

            //scrolling content
            var gridContent = new Grid { Padding = new Thickness(0, 25, 0, 10) };
            gridContent.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            };
            // Content rows. The two 65-unit header rows hold a 25-unit top margin plus a 40-unit
            // banded heading, which matches the 40-unit header in row 0. Row 1 is 150 units, the
            // same height as the centre rings.
            gridContent.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(150, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(65, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(65, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
            };

            // Section heading pattern, used again for the upgrades and consumables headers. Two
            // 1-unit lines are placed in the same cell, one aligned to the top and one to the
            // bottom, and the caption is centred between them.
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.Start }, 0, 0);
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 0, 0);
            gridContent.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText703.ToUpper(), NamedFontSize = NamedSize.Medium, VerticalTextAlignment = TextAlignment.Center }, 0, 0);

            // Vertical insets for the top and bottom corner blocks. They keep each 50-unit block
            // clear of the edges of the 150-unit stats row.
            int topOffset = 10;
            int bottomOffset = 10;
            // Stats block, laid out with an AbsoluteLayout. Four 50-unit corner blocks (border,
            // caption, bot icon, value) surround stacked centre rings, and a deploy counter is
            // drawn over the whole area.
            var killStats = new AbsoluteLayout();

            //top left
            BorderLastWeekKC = new CachedImageView(false) { ImageKind = RepoHud.LastWeekKillCountBorderEnum, HeightRequest = 50, RotationY = 180, Margin = new Thickness(0, topOffset, 0, 0), BindingContext = RepoHud };
            // With no proportional flags, the rectangle (0, 0) anchors the block at the top-left
            // in absolute units. The width is AutoSize, so each element takes its own measured
            // width.
            killStats.Children.Add(BorderLastWeekKC, new Rectangle(0, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.None);

            // The caption sits 8 units below the inset top, so 18 in total. The left margin of 10
            // clears the border's edge.
            var lblLastWeek = new ThemedLabel { Text = SettingsStore.Instance.SettingText693.ToUpper(), NamedFontSize = NamedSize.Micro, Margin = new Thickness(10, 8 + topOffset, 0, 0) };
            killStats.Children.Add(lblLastWeek, new Rectangle(0, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.None);

            // The icon row starts below the caption: the resolved Micro font size plus 12 plus the
            // inset. For example, a Micro size of 10 puts it at 32.
            var imgLastWeekBot = new CachedImageView(false) { ImageKind = ImageEnum.ICN_BOT_SM, WidthRequest = 15, Margin = new Thickness(10, ThemedLabel.ResolveFontSize(NamedSize.Micro) + 12 + topOffset, 0, 0) };
            killStats.Children.Add(imgLastWeekBot, new Rectangle(0, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.None);

            // The left margin of 29 is the icon's 10 margin plus its 15 width plus a 4-unit gap,
            // so the value appears to the right of the bot icon.
            var lblLastWeekVal = new ThemedLabel { NamedFontSize = NamedSize.Small, Margin = new Thickness(29, ThemedLabel.ResolveFontSize(NamedSize.Micro) + 12 + topOffset, 0, 0), BindingContext = RepoHud };
            lblLastWeekVal.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(vm => vm.LastWeekKillCountText));
            killStats.Children.Add(lblLastWeekVal, new Rectangle(0, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.None);

            //top right
            BorderAtlKC = new CachedImageView(false) { ImageKind = RepoHud.AtlantisKillCountBorderEnum, HeightRequest = 50, Margin = new Thickness(0, topOffset, 0, 0), BindingContext = RepoHud };
            // With XProportional, x = 1 places the block's right edge at the layout's right edge.
            // The right-hand elements therefore use right margins (10, 29) that mirror the left
            // side's left margins.
            killStats.Children.Add(BorderAtlKC, new Rectangle(1, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.XProportional);

            var lblAtlKills = new ThemedLabel { Text = SettingsStore.Instance.Text65.ToUpper(), NamedFontSize = NamedSize.Micro };
            lblAtlKills.Margin = new Thickness(0, 8 + topOffset, 10, 0);
            killStats.Children.Add(lblAtlKills, new Rectangle(1, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.XProportional);

            var imgAtlBot = new CachedImageView(false) { ImageKind = ImageEnum.ICN_BOT_SM, WidthRequest = 15, Margin = new Thickness(0, ThemedLabel.ResolveFontSize(NamedSize.Micro) + 12 + topOffset, 10, 0) };
            killStats.Children.Add(imgAtlBot, new Rectangle(1, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.XProportional);

            var lblAtlKillsVal = new ThemedLabel { NamedFontSize = NamedSize.Small, Margin = new Thickness(0, ThemedLabel.ResolveFontSize(NamedSize.Micro) + 12 + topOffset, 29, 0), BindingContext = RepoHud };
            lblAtlKillsVal.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(vm => vm.AtlantisKillCountText));
            killStats.Children.Add(lblAtlKillsVal, new Rectangle(1, 0, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.XProportional);

            //bottom left
            BorderWeekKC = new CachedImageView(false) { ImageKind = RepoHud.WeekKillCountBorderEnum, HeightRequest = 50, RotationY = 180, Margin = new Thickness(0, 0, 0, bottomOffset), BindingContext = RepoHud };
            // With YProportional, y = 1 anchors the block to the bottom. These elements use bottom
            // margins instead of top margins. Like the top-left border, this border is mirrored by
            // RotationY = 180.
            killStats.Children.Add(BorderWeekKC, new Rectangle(0, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.YProportional);

            // A HeightRequest of 42 inside the 50-unit slot, together with the bottom inset,
            // decides where the bottom captions sit within their block.
            var lblWeekKills = new ThemedLabel { Text = SettingsStore.Instance.SettingText723.ToUpper(), NamedFontSize = NamedSize.Micro, HeightRequest = 42, Margin = new Thickness(10, 0, 0, bottomOffset) };
            killStats.Children.Add(lblWeekKills, new Rectangle(0, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.YProportional);

            // The bottom margin of 15 + 10 = 25 lifts the icon above the value line at the bottom
            // of the block.
            var imgWeekBot = new CachedImageView(false) { ImageKind = ImageEnum.ICN_BOT_SM, WidthRequest = 15, Margin = new Thickness(10, 0, 0, 15 + bottomOffset) };
            killStats.Children.Add(imgWeekBot, new Rectangle(0, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.YProportional);

            // The height is 50 minus the Micro font size minus 12. For example, a Micro size of 10
            // gives 28, the space left under the caption in the 50-unit block.
            var lblWeekKillsVal = new ThemedLabel { NamedFontSize = NamedSize.Small, HeightRequest = 50 - ThemedLabel.ResolveFontSize(NamedSize.Micro) - 12, Margin = new Thickness(29, 0, 0, bottomOffset), BindingContext = RepoHud };
            lblWeekKillsVal.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(vm => vm.WeekKillCountText));
            killStats.Children.Add(lblWeekKillsVal, new Rectangle(0, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.YProportional);

            //bottom right
            BorderHeat = new CachedImageView(false) { ImageKind = RepoHud.OverheatBorderEnum, HeightRequest = 50, Margin = new Thickness(0, 0, 0, bottomOffset), BindingContext = RepoHud };
            // PositionProportional with (1, 1) pins the heat block to the bottom-right corner.
            killStats.Children.Add(BorderHeat, new Rectangle(1, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.PositionProportional);

            var lblHeat = new ThemedLabel { Text = SettingsStore.Instance.Setting26Text3.ToUpper(), NamedFontSize = NamedSize.Micro, HeightRequest = 42, Margin = new Thickness(0, 0, 10, bottomOffset) };
            killStats.Children.Add(lblHeat, new Rectangle(1, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.PositionProportional);

            var lblHeatVal = new ThemedLabel { NamedFontSize = NamedSize.Small, HeightRequest = 50 - ThemedLabel.ResolveFontSize(NamedSize.Micro) - 12, Margin = new Thickness(0, 0, 10, bottomOffset), BindingContext = RepoHud };
            lblHeatVal.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(vm => vm.HeatText));
            killStats.Children.Add(lblHeatVal, new Rectangle(1, 1, AbsoluteLayout.AutoSize, 50), AbsoluteLayoutFlags.PositionProportional);

            //center rings
            CircleHeat = new CachedImageView(false) { ImageKind = RepoHud.OverheatCircleEnum, HeightRequest = 150, WidthRequest = 150, HorizontalOptions = LayoutOptions.Center, BindingContext = RepoHud };
            // The heat circle and the three spinners are all 150x150 and centred at (0.5, 0.5), so
            // they stack on top of each other. Insertion order sets the z-order: the circle at the
            // bottom, then the inner, centre and outer spinners.
            killStats.Children.Add(CircleHeat, new Rectangle(0.5, 0.5, 150, 150), AbsoluteLayoutFlags.PositionProportional);

            SpinnerInner = new CachedImageView(false) { ImageKind = ImageEnum.IMG_CIRCLE_SPIN1, HeightRequest = 150, WidthRequest = 150, HorizontalOptions = LayoutOptions.Center };
            killStats.Children.Add(SpinnerInner, new Rectangle(0.5, 0.5, 150, 150), AbsoluteLayoutFlags.PositionProportional);

            SpinnerCenter = new CachedImageView(false) { ImageKind = ImageEnum.IMG_CIRCLE_SPIN2, HeightRequest = 150, WidthRequest = 150, HorizontalOptions = LayoutOptions.Center };
            killStats.Children.Add(SpinnerCenter, new Rectangle(0.5, 0.5, 150, 150), AbsoluteLayoutFlags.PositionProportional);

            SpinnerOuter = new CachedImageView(false) { ImageKind = ImageEnum.IMG_CIRCLE_SPIN3, HeightRequest = 150, WidthRequest = 150, HorizontalOptions = LayoutOptions.Center };
            killStats.Children.Add(SpinnerOuter, new Rectangle(0.5, 0.5, 150, 150), AbsoluteLayoutFlags.PositionProportional);

            // Deploy counter. It is added to the AbsoluteLayout last, with AbsoluteLayoutFlags.All
            // and (0, 0, 1, 1), so it covers the whole block and is drawn above the rings.
            var gridDeploy = new Grid { RowSpacing = 0, Margin = new Thickness(0, 8, 0, 0) };
            gridDeploy.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            };
            // The two 0.5-star rows split the leftover height evenly around a fixed row sized to
            // the Large font plus 4. This centres the count vertically, with one caption aligned
            // downward above it and one caption below it.
            gridDeploy.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(ThemedLabel.ResolveFontSize(NamedSize.Large) + 4, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
            };
            gridDeploy.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText753.ToUpper(), NamedFontSize = NamedSize.Micro, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.End }, 0, 0);

            var lblDeployCount = new ThemedLabel { NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, BindingContext = RepoHud };
            lblDeployCount.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(vm => vm.DeployCountTodayUtcText));
            gridDeploy.Children.Add(lblDeployCount, 0, 1);
            gridDeploy.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText773.ToUpper(), NamedFontSize = NamedSize.Micro, HorizontalTextAlignment = TextAlignment.Center }, 0, 2);
            killStats.Children.Add(gridDeploy, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            gridContent.Children.Add(killStats, 0, 1);

            //upgrades
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 25, 0, 0) }, 0, 2);
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 0, 2);
            gridContent.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.CacheEntry59Text.ToUpper(), NamedFontSize = NamedSize.Medium, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 25, 0, 0) }, 0, 2);

            // Button content: a caption with a string-table suffix in an auto-width column,
            // followed by a 30-unit icon column.
            var gridUpgradesButton = new Grid { Margin = new Thickness(10, 0) };
            gridUpgradesButton.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
            };
            gridUpgradesButton.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(32, GridUnitType.Absolute) },
            };
            gridUpgradesButton.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.Setting04Text2.ToUpper() + StringTable.GetString(25255), VerticalTextAlignment = TextAlignment.Center }, 0, 0);
            gridUpgradesButton.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_CHAT_OPEN, VerticalOptions = LayoutOptions.Center }, 1, 0);

            // The button is right-aligned in the same header cell as the caption and shares its
            // 25-unit top offset. Clicking it runs OpenUpgrades through the RelayCommand.
            var btnUpgrades = new ActionButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 32,
                Margin = new Thickness(0, 25, 0, 0),
                Content = gridUpgradesButton,
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ClickCommand = new RelayCommand(StringTable.GetString(25274), OpenUpgrades, null, null),
            };
            gridContent.Children.Add(btnUpgrades, 0, 2);

            // Light grid: ten equal columns (0.1 star each), ten 10-unit light rows (0–9) and a
            // 30-unit icon row (10). Column n holds one upgrade family, and the icon at the bottom
            // of that column identifies it.
            GridUpgradePercents = new Grid { ColumnSpacing = 0 };
            for (int col = 0; col < 10; col++)
            {
                GridUpgradePercents.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            }
            for (int row = 0; row < 10; row++)
            {
                GridUpgradePercents.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) });
            }
            GridUpgradePercents.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });

            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_LAUNCHER_SM, Margin = new Thickness(4, 0) }, 0, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_RACK_SM, Margin = new Thickness(4, 0) }, 1, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_ION_SM, Margin = new Thickness(4, 0) }, 2, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_AMP_SM, Margin = new Thickness(4, 0) }, 3, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_STRYKE_SM, Margin = new Thickness(4, 0) }, 4, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_DISTORTION_SM, Margin = new Thickness(4, 0) }, 5, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_DAMAGE_SM, Margin = new Thickness(4, 0) }, 6, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_SHIELD_SM, Margin = new Thickness(4, 0) }, 7, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_ENERGY_SM, Margin = new Thickness(4, 0) }, 8, 10);
            GridUpgradePercents.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_BOT_SM, Margin = new Thickness(4, 0) }, 9, 10);

            // The column index passed here must match the icon placed in the same column above, so
            // that each family's lights sit over its own icon.
            AddPanelLights(Shop.BotLauncher, 0);
            AddPanelLights(Shop.MXRack, 1);
            AddPanelLights(Shop.IonCannon, 2);
            AddPanelLights(Shop.Amplifier, 3);
            AddPanelLights(Shop.GalvicStryke, 4);
            AddPanelLights(Shop.DistortionGenerator, 5);
            AddPanelLights(Shop.DamageEnhancer, 6);
            AddPanelLights(Shop.ShieldEnhancer, 7);
            AddPanelLights(Shop.EnergyTank, 8);
            AddPanelLights(Shop.BotTank, 9);

            var lblTotalPercent = new ThemedLabel { NamedFontSize = NamedSize.Medium };
            lblTotalPercent.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.TotalUpgradePercentText));
            // This five-argument Add spans columns 0 to 10 (the column count) and rows 0 to 3. The
            // total percentage therefore covers the top three light rows across the full width,
            // drawn above any lights there because it is added after them. It binds to the
            // inherited shop context.
            GridUpgradePercents.Children.Add(lblTotalPercent, 0, GridUpgradePercents.ColumnDefinitions.Count, 0, 3);

            gridContent.Children.Add(GridUpgradePercents, 0, 3);

            //bot regen
            var gridBotRegen = new Grid { Margin = new Thickness(0, 10, 0, 0), ColumnSpacing = 0 };
            gridBotRegen.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.65, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) },
            };
            gridBotRegen.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
            };
            // The heights of the bonus row and the expiry row are bound to the shop's show flags
            // through BoolToDoubleConverter. The converter is built with the padded default font
            // size.
            gridBotRegen.RowDefinitions[2].SetBinding(RowDefinition.HeightProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.ShowBotRegenBonusPercent), converter: new BoolToDoubleConverter(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default)));
            gridBotRegen.RowDefinitions[3].SetBinding(RowDefinition.HeightProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.ShowBotRegenExpires), converter: new BoolToDoubleConverter(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default)));

            gridBotRegen.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_UP_REGEN_SM }, 0, 0);
            gridBotRegen.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.Setting28Value2, NamedFontSize = NamedSize.Medium, VerticalTextAlignment = TextAlignment.Center }, 1, 0);

            var regenLight = new HighlightOverlay { FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 10, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(4, 0) };
            // The light gets its own context only if the accelerator exists and has at least one
            // panel, in which case it uses the first panel. Otherwise it keeps the shop context
            // inherited from this view, and the LightColor binding is resolved against that.
            if (Shop.BotRegenAccelerator != null && Shop.BotRegenAccelerator.Panels != null && Shop.BotRegenAccelerator.Panels.Count > 0)
            {
                regenLight.BindingContext = Shop.BotRegenAccelerator.Panels[0];
            }
            regenLight.SetBinding(HighlightOverlay.OutlineColorProperty, PropertyNames.NameOf<UpgradePanel>(panel => panel.LightColor), converter: new SkinColorConverter3());
            gridBotRegen.Children.Add(regenLight, 0, 1);

            var lblRegenTitle = new ThemedLabel { Text = SettingsStore.Instance.Setting30Value2, VerticalTextAlignment = TextAlignment.Center };
            // Compares the runtime platform name with a string-table entry. On a match, the regen
            // title gets a fixed height of 20.
            if (Device.RuntimePlatform == StringTable.GetString(25269))
            {
                lblRegenTitle.HeightRequest = 20;
            }
            gridBotRegen.Children.Add(lblRegenTitle, 1, 1);

            var lblRegenEquipped = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Alert1 };
            lblRegenEquipped.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.BotRegenEquippedText));
            gridBotRegen.Children.Add(lblRegenEquipped, 2, 1);

            // The initial Text is replaced by the BotRegenPercentText binding once that binding
            // applies. Visibility follows the same flag that sizes row 2.
            var lblRegenBonus = new ThemedLabel { Text = SettingsStore.Instance.Setting30Value2, TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success), VerticalTextAlignment = TextAlignment.Start };
            lblRegenBonus.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.ShowBotRegenBonusPercent));
            lblRegenBonus.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.BotRegenPercentText));
            gridBotRegen.Children.Add(lblRegenBonus, 1, 2);

            var lblRegenExpires = new ThemedLabel { VerticalTextAlignment = TextAlignment.Start };
            lblRegenExpires.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.BotRegenUpgradeExpiresText));
            gridBotRegen.Children.Add(lblRegenExpires, 1, 3);

            gridContent.Children.Add(gridBotRegen, 0, 4);

            //consumables
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 25, 0, 0) }, 0, 5);
            gridContent.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 0, 5);
            gridContent.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText763.ToUpper(), NamedFontSize = NamedSize.Medium, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 25, 0, 0) }, 0, 5);

            var gridPurchaseButton = new Grid { Margin = new Thickness(10, 0) };
            gridPurchaseButton.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
            };
            gridPurchaseButton.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(32, GridUnitType.Absolute) },
            };
            gridPurchaseButton.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.CacheEntry17Text.ToUpper() + StringTable.GetString(25255), VerticalTextAlignment = TextAlignment.Center }, 0, 0);
            gridPurchaseButton.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_CHAT_OPEN, VerticalOptions = LayoutOptions.Center }, 1, 0);

            // Clicking this button runs OpenPurchases.
            var btnPurchase = new ActionButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 32,
                Margin = new Thickness(0, 25, 0, 0),
                Content = gridPurchaseButton,
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ClickCommand = new RelayCommand(StringTable.GetString(25281), OpenPurchases, null, null),
            };
            gridContent.Children.Add(btnPurchase, 0, 5);

            // Consumables: three pairs of a 40-unit icon column and a text column (0.33, 0.34 and
            // 0.33 star), over three 30-unit rows. This gives nine slots, filled row by row, left
            // to right.
            var gridConsumables = new Grid { Margin = new Thickness(0, 0, 0, 25) };
            gridConsumables.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(0.34, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
            };
            gridConsumables.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
            };

            // Only the bot-refresh and energy icons set a PinnedCacheKeyFactory, each with its own
            // string-table key. The other icons use the image view's default cache key.
            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_BOT, CacheKeyFactory = new PinnedCacheKeyFactory(StringTable.GetString(25289)) }, 0, 0);
            BotRefreshQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            BotRefreshQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.BotRefreshQtyFormatted));
            gridConsumables.Children.Add(BotRefreshQtyLabel, 1, 0);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_ENERGY, CacheKeyFactory = new PinnedCacheKeyFactory(StringTable.GetString(25286)) }, 2, 0);
            EnergyRechargeQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            EnergyRechargeQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.EnergyRechargeQtyFormatted));
            gridConsumables.Children.Add(EnergyRechargeQtyLabel, 3, 0);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_NANO }, 4, 0);
            NanomissileQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            NanomissileQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.NanomissileQtyFormatted));
            gridConsumables.Children.Add(NanomissileQtyLabel, 5, 0);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_DPF }, 0, 1);
            DpfCoreQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            DpfCoreQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.DPFCoreQtyFormatted));
            gridConsumables.Children.Add(DpfCoreQtyLabel, 1, 1);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_ABSORB }, 2, 1);
            AbsorberQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            AbsorberQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.AbsorberQtyFormatted));
            gridConsumables.Children.Add(AbsorberQtyLabel, 3, 1);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_CRYSTALIZER }, 4, 1);
            CrystallizerQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            CrystallizerQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.CrystallizerQtyFormatted));
            gridConsumables.Children.Add(CrystallizerQtyLabel, 5, 1);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_DIST }, 0, 2);
            StealthChromaQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            StealthChromaQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.StealthChromaQtyFormatted));
            gridConsumables.Children.Add(StealthChromaQtyLabel, 1, 2);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_AMP }, 2, 2);
            AmpFuseQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            AmpFuseQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.AmpFuseQtyFormatted));
            gridConsumables.Children.Add(AmpFuseQtyLabel, 3, 2);

            gridConsumables.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_ORD_GALV }, 4, 2);
            GalvanizerQtyLabel = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 10, 0) };
            GalvanizerQtyLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.GalvanizerQtyFormatted));
            gridConsumables.Children.Add(GalvanizerQtyLabel, 5, 2);

            gridContent.Children.Add(gridConsumables, 0, 6);

            //scrollview
            var scroll = new ScrollView { Content = gridContent };
            Children.Add(scroll, 0, 2);
        }

        /// <summary>
        /// Click handler for the upgrades button. It ignores the command parameter and navigates to
        /// a new UpgradePage, created with 0 as its argument.
        /// </summary>
        private void OpenUpgrades(object parameter)
        {
            AppContext.Services.Navigation.SetContext(new UpgradePage(0));
        }

        /// <summary>
        /// Click handler for the purchase button. It ignores the parameter and navigates to a new
        /// PurchaseBannerView, created with 0 as its argument.
        /// </summary>
        private void OpenPurchases(object parameter)
        {
            AppContext.Services.Navigation.SetContext(new PurchaseBannerView(0));
        }

        /// <summary>
        /// Adds one light per panel in the family to the given column, filling upward from the
        /// bottom. Panel 0 goes in row 9, panel 1 in row 8, and so on, so the lit count reads like
        /// a bar. Only rows 0–9 are light rows, so a family fits at most ten panels.
        /// </summary>
        private void AddPanelLights(UpgradeFamilyViewModel family, int column)
        {
            int index = 0;
            foreach (UpgradePanel panel in family.Panels)
            {
                // Each light binds to its own panel. The outline colour follows the panel's
                // LightColor through SkinColorConverter3, so the lights change as the panels
                // change without this view doing anything more.
                var light = new HighlightOverlay
                {
                    BindingContext = panel,
                    FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    Margin = new Thickness(4, 0),
                };
                light.SetBinding(HighlightOverlay.OutlineColorProperty, PropertyNames.NameOf<UpgradePanel>(p => p.LightColor), converter: new SkinColorConverter3());
                GridUpgradePercents.Children.Add(light, column, 9 - index);
                index++;
            }
        }

        /// <summary>
        /// Frame callback for the inner spinner's animation. It receives the current angle in
        /// degrees, from 0 to 360.
        /// </summary>
        private void RotateInner(double value)
        {
            SpinnerInner.Rotation = value;
        }

        /// <summary>
        /// Frame callback for the centre spinner. Its values run from 0 down to -360, which turns
        /// the ring in the opposite direction.
        /// </summary>
        private void RotateCenter(double value)
        {
            SpinnerCenter.Rotation = value;
        }

        /// <summary>
        /// Frame callback for the outer spinner. It takes the slowest animation, 50 s per turn.
        /// </summary>
        private void RotateOuter(double value)
        {
            SpinnerOuter.Rotation = value;
        }
    }
}
