/*
 * Builds the map page's chrome and adds each piece to rootLayout2, an absolute layout. The pieces
 * are a framed header, a menu button, a mini-map, four full-size panels, a hidden launch overlay,
 * and right-hand side-button columns. Each Build method stores its controls in page fields so
 * other code can reach them later. ApplyVisibility toggles those fields. Children added later to
 * rootLayout2 draw above earlier ones, so the order of the Build calls sets the stacking. The
 * mini-map and panels start shifted left by App2.LayoutScale, and ScopeLayout starts shifted right
 * by the same amount.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        private void BuildHeader()
        {
            #region FakeHeader

            // The grid is five columns by four rows. The 1-unit rows 0 and 3 and 1-unit columns 1
            // and 3 form a thin frame around the centre cell at column 2, rows 1 and 2. The star
            // columns split the leftover width 0.9 to 0.1, which pushes the framed box toward the
            // right.
            HeaderGrid = new Grid
            {
                TranslationX = -App2.LayoutScale,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition {Width = new GridLength(0.1, GridUnitType.Star)},
                }
            };

            // The span arguments are left, right, top and bottom, with right and bottom exclusive.
            // So 1,4,0,4 fills columns 1–3 and rows 0–3 behind the frame. InputTransparent keeps
            // this fill from taking touches.
            HeaderGrid.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Background1), InputTransparent = true },
                1, 4, 0, 4);

            // The left edge of the frame is column 1 across all four rows. The next three boxes
            // draw the right edge (column 3), the top (row 0) and the bottom (row 3).
            HeaderGrid.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                1, 2, 0, 4);

            HeaderGrid.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                3, 4, 0, 4);

            HeaderGrid.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                1, 4, 0, 1);

            HeaderGrid.Children.Add(
                new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                1, 4, 3, 4);

            // The factory is given Start alignment, and both axes are then overridden to Center
            // below.
            TitleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            TitleLabel.HorizontalTextAlignment = TextAlignment.Center;
            TitleLabel.VerticalTextAlignment = TextAlignment.Center;

            // The title sits in the upper middle row. The uppercased setting text goes under it in
            // row 2.
            HeaderGrid.Children.Add(TitleLabel, 2, 1);

            var text = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText123.ToUpper(), NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            text.HorizontalTextAlignment = TextAlignment.Center;

            HeaderGrid.Children.Add(text, 2, 2);

            // A tap anywhere on the header grid runs RunAsyncRefresh.
            HeaderGrid.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(29085), RunAsyncRefresh, null, null)
            });

            // With PositionProportional, x = 1 and a proportional width of 1 leave no horizontal
            // offset, so the header spans the full width. The y of 0.77 places its top at 77% of
            // the height left after its auto-sized height.
            rootLayout2.Children.Add(HeaderGrid, new Rectangle(1, 0.77, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            #endregion
        }

        private void BuildMenuButton()
        {
            // For example, a BaseUnit of 50 gives a height of 61. HeightRequest below repeats the
            // same expression, so the request and the layout rectangle stay equal.
            var menuButtonHeight = BaseUnit * 122 / 100;

            MenuButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_MENU, HorizontalOptions = LayoutOptions.Start },
                ClickCommand = new RelayCommand(StringTable.GetString(29076), ResetMapState, null, null),
                HeightRequest = BaseUnit * 122 / 100,
                WidthRequest = BaseUnit,
                HorizontalOptions = LayoutOptions.Start
            };

            // The icon starts hidden. Its Start/End options and small margin pin it to the
            // button's lower-left corner, at 30% of BaseUnit wide.
            InfectedIcon = new CachedImageView(false)
            {
                IsVisible = false,
                WidthRequest = BaseUnit * 0.3,
                ImageKind = ImageEnum.ICN_INFECTED,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(2, 0, 0, 2)
            };

            MenuButton.Children.Add(InfectedIcon);

            // No proportional flags apply, so these are absolute units: x 0, y LayoutExtraSize,
            // width BaseUnit and the computed height.
            rootLayout2.Children.Add(MenuButton, new Rectangle(0, LayoutExtraSize, BaseUnit, menuButtonHeight), AbsoluteLayoutFlags.None);
        }

        private void BuildMiniMap()
        {
            // The mini-map gets an absolute width of App2.LayoutScale and the full height. Its
            // TranslationX of -LayoutScale moves it exactly its own width to the left.
            MiniMap = new PlayerHudView(this);
            MiniMap.TranslationX = -App2.LayoutScale;
            rootLayout2.Children.Add(MiniMap, new Rectangle(0, 0, App2.LayoutScale, 1), AbsoluteLayoutFlags.HeightProportional);
            // Initialize runs only after the view has been added to rootLayout2.
            MiniMap.Initialize();
        }

        private void BuildPanels()
        {
            // All four panels fill the layout below a top margin of LayoutBaseSize and start
            // shifted left by App2.LayoutScale. Because they share one rectangle, each panel added
            // later stacks above the ones before it.
            MenuView = new ProfileView { Margin = new Thickness(0, LayoutBaseSize, 0, 0) };
            MenuView.TranslationX = -App2.LayoutScale;
            rootLayout2.Children.Add(MenuView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            ScopeView = new MissionPanel { Margin = new Thickness(0, LayoutBaseSize, 0, 0) };
            ScopeView.TranslationX = -App2.LayoutScale;
            rootLayout2.Children.Add(ScopeView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            TacticalView = new ProfileSearchPanel { Margin = new Thickness(0, LayoutBaseSize, 0, 0) };
            TacticalView.TranslationX = -App2.LayoutScale;
            rootLayout2.Children.Add(TacticalView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            LeaderboardView = new GettingStartedPage { Margin = new Thickness(0, LayoutBaseSize, 0, 0) };
            LeaderboardView.TranslationX = -App2.LayoutScale;
            rootLayout2.Children.Add(LeaderboardView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }

        private void BuildOverlay()
        {
            // The launch panel receives the available height at build time and starts hidden.
            var availableHeight = GetAvailableHeight();

            OverlayView = new LaunchPanel(availableHeight) { IsVisible = false, Margin = new Thickness(0, LayoutBaseSize, 0, 0) };
            rootLayout2.Children.Add(OverlayView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }

        /// <summary>
        /// Each flag drives one view and its matching icon: ball drives SidebarView and TopIcon,
        /// streettypes drives HeaderPanelView and StatusIcon, barricades drives FooterLayout and
        /// BottomIcon, zones drives ToolbarView and ProgressIcon, and missions drives InfoOverlay
        /// and AlertIcon.
        /// </summary>
        private void ApplyVisibility(bool ball, bool streettypes, bool barricades, bool zones, bool missions)
        {
            // BuildOverlayLayout runs before any flag is applied to these fields.
            BuildOverlayLayout();

            SidebarView.IsVisible = ball;
            HeaderPanelView.IsVisible = streettypes;
            FooterLayout.IsVisible = barricades;
            ToolbarView.IsVisible = zones;
            InfoOverlay.IsVisible = missions;
            TopIcon.IsVisible = ball;
            StatusIcon.IsVisible = streettypes;
            BottomIcon.IsVisible = barricades;
            ProgressIcon.IsVisible = zones;
            AlertIcon.IsVisible = missions;
        }

        private void BuildSideButtons()
        {
            // Spacing is 11% of App2.ReferenceWidth, with a fallback of 100 when that width is
            // zero or negative.
            ButtonSpacing = 0;

            if (App2.ReferenceWidth > 0)
                ButtonSpacing = App2.ReferenceWidth * 0.11;
            else
                ButtonSpacing = 100;

            ButtonWidth = 0;

            // Width is 7.82% of App2.LayoutScale, with a fallback of 25. For example, a
            // LayoutScale of 400 gives a width of 31.28, a button height of about 107.6 and a tall
            // height of about 90.7. The fallback of 25 gives 86 and 72.5.
            if (App2.LayoutScale > 0)
                ButtonWidth = App2.LayoutScale * 0.0782;
            else
                ButtonWidth = 25;

            ButtonHeight = ButtonWidth * 3.44;
            TallButtonHeight = ButtonWidth * 2.9;

            CommsIcon = new CachedImageView(false) { ImageKind = ImageEnum.BTN_COM };

            CommsButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = CommsIcon,
                WidthRequest = ButtonWidth,
                HeightRequest = ButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(29102), ShowDefaultPage, null, null)
            };

            // The three left buttons share one grid cell and stack only by top margin: Comms at 0,
            // Scope at ButtonSpacing and Zone at twice that, all aligned to Start.
            ScopeButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_SCOPE },
                WidthRequest = ButtonWidth,
                HeightRequest = ButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(29120), ShowScopePage, null, null),
                Margin = new Thickness(0, ButtonSpacing, 0, 0)
            };

            ZoneButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_ZONE },
                WidthRequest = ButtonWidth,
                HeightRequest = ButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(29128), CloseCurrentPage, null, null),
                Margin = new Thickness(0, 2 * ButtonSpacing, 0, 0)
            };

            TacticalButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_TACTICAL },
                WidthRequest = ButtonWidth,
                HeightRequest = TallButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(29112), ShowTacticalPage, null, null)
            };

            LeaderboardButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_LEADERBOARD },
                WidthRequest = ButtonWidth,
                HeightRequest = TallButtonHeight,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(29105), ShowLeaderboardPage, null, null)
            };

            // Row 0 is an empty spacer of LayoutExtraSize. Row 1 is ButtonHeight + 2 ×
            // ButtonSpacing tall, just enough for the Zone button at its 2 × spacing offset.
            LeftColumn = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(ButtonWidth, GridUnitType.Absolute)}
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(LayoutExtraSize) },
                    new RowDefinition {Height = new GridLength(ButtonHeight + 2 * ButtonSpacing)}
                },
                RowSpacing = 0
            };

            // TranslationX moves the column right by its own width plus 2. The bottom margin of
            // FooterOffset + 5 is matched by the height added to its rectangle below.
            RightColumn = new Grid
            {
                TranslationX = ButtonWidth + 2,
                Margin = new Thickness(0, 0, 0, FooterOffset + 5),
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(ButtonWidth, GridUnitType.Absolute)}
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(TallButtonHeight * 1.6)}
                },
                RowSpacing = 0
            };

            LeftColumn.Children.Add(CommsButton, 0, 1);
            LeftColumn.Children.Add(ScopeButton, 0, 1);
            LeftColumn.Children.Add(ZoneButton, 0, 1);

            // x = 1 with PositionProportional anchors the column to the right edge at the top. Its
            // height is the sum of the two grid rows.
            rootLayout2.Children.Add(LeftColumn, new Rectangle(1, 0, ButtonWidth, LayoutExtraSize + ButtonHeight + 2 * ButtonSpacing), AbsoluteLayoutFlags.PositionProportional);

            RightColumn.Children.Add(TacticalButton, 0, 0);
            RightColumn.Children.Add(LeaderboardButton, 0, 0);

            // The column is anchored to the bottom-right corner. Its height is the row height plus
            // the bottom margin.
            rootLayout2.Children.Add(RightColumn, new Rectangle(1, 1, ButtonWidth, TallButtonHeight * 1.6 + FooterOffset + 5), AbsoluteLayoutFlags.PositionProportional);

            ScopeLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, LayoutBaseSize, 0, 0)
            };
            // ScopeLayout fills the page below a top margin of LayoutBaseSize.
            rootLayout2.Children.Add(ScopeLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // This layout is shifted right by App2.LayoutScale, the opposite direction to the
            // mini-map, header and panels.
            ScopeLayout.TranslationX = App2.LayoutScale;
        }
    }
}
