/*
 * Builds a side menu for the map page out of Xamarin.Forms layouts and keeps it in step with the
 * shared player state. The constructor only captures the global PlayerState and the MapPage.
 * Initialize must then run BuildLayout, which creates every widget and keeps the changing ones in
 * fields, before BindHud, which registers one update method per watched PlayerState property with
 * a PropertyBinder. State flows one way, from PlayerState through those update methods into the
 * widgets. Taps flow back through handlers that either call MapPage, most of them calling
 * RefreshAll first, or reach global app services.
 */
using Xamarin.Forms;
using System;
using Zennorio.Client.Enums;

namespace App
{
    /// <summary>
    /// The view is itself the root Grid, so BuildLayout sets its padding, columns and rows
    /// directly. Nothing appears until Initialize has been called.
    /// </summary>
    internal class PlayerHudView : Xamarin.Forms.Grid
    {
        /// <summary>
        /// The shared player state every update method reads. The same object is the BindingContext
        /// and the binder's source, so one instance drives both kinds of binding.
        /// </summary>
        private PlayerState hud;

        /// <summary>
        /// Links PlayerState property names to the update methods registered in BindHud.
        /// </summary>
        private PropertyBinder binder;

        /// <summary>
        /// Receives most menu actions. Every handler that refreshes the map goes through RefreshMap
        /// to this page.
        /// </summary>
        private MapPage mapPage;

        /// <summary>
        /// Left-column stack holding the faction-colored profile panel, a divider line and the menu
        /// entries, in that top-to-bottom order.
        /// </summary>
        private Xamarin.Forms.StackLayout menuPanel;

        private Xamarin.Forms.Grid profileGrid;

        /// <summary>
        /// Covers the map columns to the right of the menu. A tap on it only refreshes the map.
        /// </summary>
        private Xamarin.Forms.AbsoluteLayout overlay;

        /// <summary>
        /// Shares grid cell (column 1, row 2) with infectedIcon. Its 40-unit left margin keeps the
        /// text clear of the 35-wide icon.
        /// </summary>
        private ThemedLabel statusLabel;

        private CachedImageView infectedIcon;

        /// <summary>
        /// Small infected marker drawn on the menu button inside the overlay, outside the profile
        /// panel. Its visibility follows the same infected flag as infectedIcon.
        /// </summary>
        private CachedImageView infectedBadge;

        private ThemedLabel levelLabel;

        /// <summary>
        /// Its texts and progress are rewritten by UpdateExperience whenever CurrentXP changes.
        /// </summary>
        private SplitProgressBar experienceBar;

        private SplitProgressBar goldStatusBar;

        /// <summary>
        /// Profile picture widget whose picture and gold, star and Atlantis markers are each
        /// refreshed by their own update method.
        /// </summary>
        private StatusBadge statusBadge;

        private ThemedLabel codenameLabel;

        private ThemedLabel subtitleLabel;

        /// <summary>
        /// Background behind profileGrid. It is recolored per faction while factionLine gets the
        /// matching darker or lighter shade.
        /// </summary>
        private Xamarin.Forms.AbsoluteLayout factionPanel;

        private Xamarin.Forms.BoxView factionLine;

        /// <summary>
        /// Only stores references here. No widget exists yet, so the update methods must not run
        /// until BuildLayout has finished.
        /// </summary>
        internal PlayerHudView(MapPage mapPage)
        {
            this.mapPage = mapPage;
            // Reads the HUD state from the global app context once. Later replacement of that
            // context value is not picked up by this view.
            PlayerState state = global::App.AppContext.GameState.Hud;
            hud = state;
            // Setting BindingContext lets levelLabel use an ordinary Xamarin binding to
            // CurrentLevelText. All other fields are updated by hand through the binder.
            BindingContext = state;
            binder = new PropertyBinder(state);
        }

        /// <summary>
        /// Call once after construction. The order matters because the binder callbacks dereference
        /// fields that BuildLayout assigns; a callback fired earlier would find them null.
        /// </summary>
        public void Initialize()
        {
            BuildLayout();
            BindHud();
        }

        /// <summary>
        /// Creates the whole widget tree. Column 0 is sized by the menu panel, column 1 is a 2-unit
        /// divider, and columns 2 and 3 (BaseUnit wide and the rest) hold the overlay. The single
        /// star row gives every child the full height below the top padding.
        /// </summary>
        private void BuildLayout()
        {
            // Pushes all content down by LayoutBaseSize, leaving that strip of the map uncovered.
            Padding = new Xamarin.Forms.Thickness(0.0, MapPage.LayoutBaseSize, 0.0, 0.0);
            ColumnSpacing = 0.0;
            Xamarin.Forms.ColumnDefinitionCollection columnDefinitionCollection = new Xamarin.Forms.ColumnDefinitionCollection();
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(2.0, Xamarin.Forms.GridUnitType.Absolute)
            });
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(MapPage.BaseUnit, Xamarin.Forms.GridUnitType.Absolute)
            });
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1.0, Xamarin.Forms.GridUnitType.Star)
            });
            ColumnDefinitions = columnDefinitionCollection;
            Xamarin.Forms.RowDefinitionCollection rowDefinitionCollection = new Xamarin.Forms.RowDefinitionCollection();
            rowDefinitionCollection.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(1.0, Xamarin.Forms.GridUnitType.Star)
            });
            RowDefinitions = rowDefinitionCollection;
            // Vertical 2-unit divider in column 1 between the menu panel and the overlay.
            Xamarin.Forms.BoxView child = new Xamarin.Forms.BoxView()
            {
                Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)
            };
            base.Children.Add(child, 1, 0);
            // Start alignment lets the Auto column shrink to the panel's natural width instead of
            // stretching it.
            menuPanel = new Xamarin.Forms.StackLayout
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                Spacing = 0.0
            };
            base.Children.Add(menuPanel, 0, 0);
            overlay = new Xamarin.Forms.AbsoluteLayout();
            overlay.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            overlay.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
            // An almost invisible fill: alpha 0.01 keeps the map visible while the overlay still
            // has a painted background behind its tap recognizer.
            overlay.BackgroundColor = Xamarin.Forms.Color.FromRgba(0.0, 0.0, 0.0, 0.01);
            overlay.GestureRecognizers.Add(new Xamarin.Forms.TapGestureRecognizer()
            {
                Command = new RelayCommand(StringTable.GetString(28332), new Action(OnBackgroundTapped), (Func<object, bool>) null, (Action<Exception>) null)
            });
            // Grid.Children.Add takes left, right, top, bottom with exclusive ends, so (2, 4, 0,
            // 1) spans columns 2 and 3 in row 0.
            base.Children.Add(overlay, 2, 4, 0, 1);
            // Menu button height is 122 percent of BaseUnit. For BaseUnit 50 this gives 61, so the
            // button is 50 wide and 61 tall.
            double num = MapPage.BaseUnit * 122.0 / 100.0;
            // The menu button only refreshes the map through OnBackgroundTapped, like a tap
            // anywhere else on the overlay.
            ActionButton menuButton = new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_MENU,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Start
                },
                ClickCommand = new RelayCommand(StringTable.GetString(28360), new Action(OnBackgroundTapped), (Func<object, bool>) null, (Action<Exception>) null),
                HeightRequest = num,
                WidthRequest = MapPage.BaseUnit,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start
            };
            // Width is 30 percent of BaseUnit, for example 15 when BaseUnit is 50. It sits in the
            // button's bottom-left corner with a 2-unit inset.
            infectedBadge = new CachedImageView(false)
            {
                IsVisible = false,
                WidthRequest = MapPage.BaseUnit * 0.3,
                ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_INFECTED,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                VerticalOptions = Xamarin.Forms.LayoutOptions.End,
                Margin = new Xamarin.Forms.Thickness(2.0, 0.0, 0.0, 2.0)
            };
            menuButton.Children.Add(infectedBadge);
            // Fixed position 15 units from the overlay's top-left. Its width equals BaseUnit, the
            // width of grid column 2 where the overlay begins.
            overlay.Children.Add(menuButton, new Xamarin.Forms.Rectangle(0.0, 15.0, MapPage.BaseUnit, num), Xamarin.Forms.AbsoluteLayoutFlags.None);
            factionPanel = new Xamarin.Forms.AbsoluteLayout();
            // Two columns (85 fixed, rest) and eight rows. Rows 0 to 2 hold the badge beside name,
            // rank and infection status; row 3 is left empty; rows 4 to 7 hold the XP bar, level,
            // gold bar and gold caption across both columns.
            profileGrid = new Xamarin.Forms.Grid()
            {
                RowSpacing = 2.0,
                Padding = new Xamarin.Forms.Thickness(20.0, 10.0)
            };
            profileGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = new Xamarin.Forms.GridLength(85.0, Xamarin.Forms.GridUnitType.Absolute)
            });
            profileGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = new Xamarin.Forms.GridLength(1.0, Xamarin.Forms.GridUnitType.Star)
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            // Row 2 is the only star row, so spare panel height collects beside the lower part of
            // the badge instead of between the bars.
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = new Xamarin.Forms.GridLength(1.0, Xamarin.Forms.GridUnitType.Star)
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            profileGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            // The 85 passed here matches the 85-unit first column. The initial values are read
            // from hud before BindHud runs.
            statusBadge = new StatusBadge(85)
            {
                ImageSource = hud.ImageUrl,
                IsGold = hud.LastWeekIsGoldStatus,
                IsGoldStarVisible = hud.ThisWeekIsGoldStatus,
                IsAtlantisVisible = hud.AtlantisIsGoldStatus
            };
            statusBadge.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
            statusBadge.IsAtlantisVisible = hud.AtlantisIsGoldStatus;
            statusBadge.GestureRecognizers.Add(new Xamarin.Forms.TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(28295), new Action(OnProfileSelected), (Func<object, bool>) null, (Action<Exception>) null)
            });
            // Spans rows 0 to 2 of column 0, so the badge is as tall as the name, rank and status
            // rows together.
            profileGrid.Children.Add(statusBadge, 0, 1, 0, 3);
            codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, Xamarin.Forms.NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            codenameLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap;
            profileGrid.Children.Add(codenameLabel, 1, 2, 0, 1);
            subtitleLabel = LabelFactory.CreateNamedLabel(string.Empty, Xamarin.Forms.NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            profileGrid.Children.Add(subtitleLabel, 1, 2, 1, 2);
            infectedIcon = new CachedImageView(false)
            {
                IsVisible = false,
                WidthRequest = 35.0,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start
            };
            // infectedIcon and statusLabel are added to the same cell. The label is added later,
            // so it draws above the icon, and its left margin offsets it.
            profileGrid.Children.Add(infectedIcon, 1, 2, 2, 3);
            statusLabel = LabelFactory.CreateNamedLabel(string.Empty, Xamarin.Forms.NamedSize.Small, Zennorio.Client.Enums.SkinColors.Secondary1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            statusLabel.IsVisible = false;
            statusLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            statusLabel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
            statusLabel.Margin = new Xamarin.Forms.Thickness(40.0, 0.0, 0.0, 0.0);
            profileGrid.Children.Add(statusLabel, 1, 2, 2, 3);
            // Its secondary and tertiary texts and progress start empty and are filled by
            // UpdateExperience once the binder runs.
            experienceBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                SegmentColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary3),
                FillColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary3)
            };
            profileGrid.Children.Add(experienceBar, 0, 2, 4, 5);
            Xamarin.Forms.Grid view = new Xamarin.Forms.Grid();
            view.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            view.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            view.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            view.RowDefinitions.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = Xamarin.Forms.GridLength.Auto
            });
            view.Children.Add(new CachedImageView(false)
            {
                ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_LV_SM,
                HeightRequest = 10.0,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
            }, 0, 0);
            levelLabel = LabelFactory.CreateNamedLabel(string.Empty, Xamarin.Forms.NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            levelLabel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
            // The level text comes from the BindingContext set in the constructor, not from the
            // binder, so it updates through Xamarin's own change notification.
            levelLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<PlayerState>(x => x.CurrentLevelText));
            view.Children.Add(levelLabel, 1, 0);
            profileGrid.Children.Add(view, 0, 2, 5, 6);
            // The tertiary text is fixed at the formatted value 1000000 here. UpdateGoldStatus
            // only changes the secondary text and progress, unlike the XP bar whose maximum is
            // refreshed.
            goldStatusBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                FillColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Gold),
                SegmentColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Gold),
                TertiaryText = NumberFormatter.FormatOrDefault(1000000, 1, StringTable.GetString(28330))
            };
            profileGrid.Children.Add(goldStatusBar, 0, 2, 6, 7);
            Xamarin.Forms.Label goldLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value52.ToUpper(), Xamarin.Forms.NamedSize.Default, Zennorio.Client.Enums.SkinColors.Gold, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            goldLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            goldLabel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
            profileGrid.Children.Add(goldLabel, 0, 2, 7, 8);
            // Proportional flags with (0, 0, 1, 1) make profileGrid fill the whole factionPanel.
            factionPanel.Children.Add(profileGrid, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), Xamarin.Forms.AbsoluteLayoutFlags.All);
            menuPanel.Children.Add(factionPanel);
            // Starting color for the panel. It stays in place if the player matches none of the
            // three faction checks in UpdateFactionColors.
            factionPanel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Swarm2);
            // One-unit line under the profile panel. Its Primary2 starting color is likewise
            // replaced only for a recognized faction.
            factionLine = new Xamarin.Forms.BoxView()
            {
                Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary2),
                HeightRequest = 1.0
            };
            menuPanel.Children.Add(factionLine);
            // Menu entries are appended in display order: profile, flag, bank, search, settings,
            // portal, help. The profile entry and the status badge both run OnProfileSelected.
            Xamarin.Forms.View child2 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_PROFILE, SettingsStore.Instance.Setting78Value.ToUpper(), new RelayCommand(StringTable.GetString(28289), new Action(OnProfileSelected), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child2);
            Xamarin.Forms.View child3 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_FLAG, SettingsStore.Instance.SettingText562.ToUpper(), new RelayCommand(StringTable.GetString(28289), new Action(OnFlagSelected), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child3);
            Xamarin.Forms.View child5 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_MENU_BANK, SettingsStore.Instance.Text79.ToUpper(), new RelayCommand(StringTable.GetString(28323), new Action(OnBankSelected), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child5);
            Xamarin.Forms.View child6 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_MENU_SEARCH, SettingsStore.Instance.ConfigValue492.ToUpper(), new RelayCommand(StringTable.GetString(28345), new Action(OnSearchSelected), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child6);
            Xamarin.Forms.View child7 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_MENU_SETTINGS, SettingsStore.Instance.CacheEntry35Text.ToUpper(), new RelayCommand(StringTable.GetString(28339), new Action(OnSettingsSelected), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child7);
            Xamarin.Forms.View child4 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_MENU_PORTAL, SettingsStore.Instance.ConfigValue502.ToUpper(), new RelayCommand(StringTable.GetString(28304), new Action(OpenWebPortal), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child4);
            Xamarin.Forms.View child8 = this.CreateMenuItem(Zennorio.Client.Enums.ImageEnum.ICN_MENU_HELP, SettingsStore.Instance.ConfigValue26.ToUpper(), new RelayCommand(StringTable.GetString(28354), new Action(ShowHelp), (Func<object, bool>) null, (Action<Exception>) null));
            menuPanel.Children.Add(child8);
        }

        /// <summary>
        /// Builds one 40-unit-tall menu row: a 60-unit icon column, a star text column and a
        /// one-unit separator line along the bottom. The returned button runs the given command
        /// when clicked.
        /// </summary>
        private ActionButton CreateMenuItem(Zennorio.Client.Enums.ImageEnum image, string text, RelayCommand command)
        {
            Xamarin.Forms.Grid grid = new Xamarin.Forms.Grid()
            {
                RowSpacing = 0.0,
                ColumnSpacing = 0.0
            };
            Xamarin.Forms.ColumnDefinitionCollection columnDefinitionCollection = new Xamarin.Forms.ColumnDefinitionCollection();
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = new Xamarin.Forms.GridLength(60.0, Xamarin.Forms.GridUnitType.Absolute)
            });
            columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition()
            {
                Width = new Xamarin.Forms.GridLength(1.0, Xamarin.Forms.GridUnitType.Star)
            });
            grid.ColumnDefinitions = columnDefinitionCollection;
            Xamarin.Forms.RowDefinitionCollection rowDefinitionCollection = new Xamarin.Forms.RowDefinitionCollection();
            rowDefinitionCollection.Add(new Xamarin.Forms.RowDefinition()
            {
                Height = new Xamarin.Forms.GridLength(40.0, Xamarin.Forms.GridUnitType.Absolute)
            });
            grid.RowDefinitions = rowDefinitionCollection;
            CachedImageView icon = new CachedImageView(false);
            icon.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
            // End alignment with a 20-unit margin on each side puts the 20-unit icon flush against
            // the text column. 20 + 20 + 20 fills the 60-unit column exactly.
            icon.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
            icon.WidthRequest = 20.0;
            icon.HeightRequest = 20.0;
            icon.Margin = new Xamarin.Forms.Thickness(20.0, 0.0);
            icon.ImageKind = image;
            grid.Children.Add(icon, 0, 0);
            ThemedLabel label = new ThemedLabel
            {
                Text = text,
                NamedFontSize = Xamarin.Forms.NamedSize.Medium,
                ForegroundTheme = Zennorio.Client.Enums.SkinColors.Primary1,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Margin = new Xamarin.Forms.Thickness(0.0, 0.0, 20.0, 0.0),
                LineBreakMode = Xamarin.Forms.LineBreakMode.TailTruncation
            };
            grid.Children.Add(label, 1, 0);
            // Spans both columns (0, 2, 0, 1) and sits one unit above the row's bottom edge
            // because of its bottom margin.
            grid.Children.Add(new Xamarin.Forms.BoxView
            {
                HeightRequest = 1.0,
                VerticalOptions = Xamarin.Forms.LayoutOptions.End,
                Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                Margin = new Xamarin.Forms.Thickness(0.0, 0.0, 0.0, 1.0)
            }, 0, 2, 0, 1);
            ActionButton button = new ActionButton();
            button.Content = grid;
            button.BordersVisible = false;
            button.ClickCommand = command;
            // Matches the single 40-unit grid row, so the content fills the button height.
            button.HeightRequest = 40.0;
            return button;
        }

        /// <summary>
        /// Registers one callback per watched property, then calls InvokeAll after all are
        /// registered. Each callback reads hud only, so they do not depend on one another's order.
        /// </summary>
        private void BindHud()
        {
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.CurrentXP), new Action(UpdateExperience), true);
            // The gold bar is keyed on WeekKillCount, yet UpdateGoldStatus reads
            // CurrentGoldStatusCount and GoldStatusPercent.
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.WeekKillCount), new Action(UpdateGoldStatus), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.AtlantisIsGoldStatus), new Action(UpdateAtlantisStatus), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.LastWeekIsGoldStatus), new Action(UpdateLastWeekStatus), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.ThisWeekIsGoldStatus), new Action(UpdateThisWeekStatus), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.ImageUrl), new Action(UpdateImage), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.Codename), new Action(UpdateCodename), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.RankName), new Action(UpdateRankName), true);
            // FactionId drives colors, while UpdateFactionColors decides from the IsLegion,
            // IsSwarm and IsFaceless flags.
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.FactionId), new Action(UpdateFactionColors), true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.IsInfected), new Action(OnInfectedChanged), true);
            binder.InvokeAll();
        }

        /// <summary>
        /// Toggles three widgets together: infectedIcon and statusLabel in the profile grid, and
        /// infectedBadge on the menu button. In the false branch the label text is cleared and the
        /// icon image reset to None, not only hidden.
        /// </summary>
        private void UpdateInfectedState()
        {
            if (hud.IsInfected)
            {
                infectedIcon.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_INFECTED;
                // Color and margin are set again on each infected update, matching the values
                // BuildLayout gave the label.
                statusLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1);
                statusLabel.Text = SettingsStore.Instance.SettingValue44.ToUpper();
                statusLabel.IsVisible = true;
                infectedIcon.IsVisible = true;
                statusLabel.Margin = new Xamarin.Forms.Thickness(40.0, 0.0, 0.0, 0.0);
                infectedBadge.IsVisible = true;
            }
            else
            {
                statusLabel.Text = string.Empty;
                infectedIcon.ImageKind = Zennorio.Client.Enums.ImageEnum.None;
                statusLabel.IsVisible = false;
                infectedIcon.IsVisible = false;
                infectedBadge.IsVisible = false;
            }
        }

        /// <summary>
        /// Navigates through app services with page argument 0 and no parameter. The map is not
        /// refreshed first.
        /// </summary>
        private void OpenWebPortal()
        {
            global::App.AppContext.Services.Navigation.NavigateTo(Zennorio.Client.Events.NavPages.WebPortal, 0, null);
        }

        /// <summary>
        /// The help entry finishes the tutorial walkthrough through the global app context; it does
        /// not touch mapPage.
        /// </summary>
        private void ShowHelp()
        {
            global::App.AppContext.Tutorial.Walkthrough.Finish();
        }

        /// <summary>
        /// Like the other MapPage actions, it refreshes the map before the page-specific call.
        /// </summary>
        private void OnSettingsSelected()
        {
            this.RefreshMap();
            mapPage.RequestSignIn();
        }

        private void OnSearchSelected()
        {
            this.RefreshMap();
            mapPage.OpenBottomBar();
        }

        private void OnProfileSelected()
        {
            this.RefreshMap();
            mapPage.OpenLeftMenu();
        }

        private void OnFlagSelected()
        {
            this.RefreshMap();
            mapPage.OpenRightMenu();
        }

        /// <summary>
        /// Same pattern as the other handlers, opening the map's top bar.
        /// </summary>
        private void OnTopBarSelected()
        {
            this.RefreshMap();
            mapPage.OpenTopBar();
        }

        private void OnBankSelected()
        {
            this.RefreshMap();
            // Passes false to the map page's currency-purchase flow after the refresh.
            mapPage.ProcessCurrencyPurchase(false);
        }

        /// <summary>
        /// Shared by the overlay tap and the menu button. It performs only the refresh every other
        /// map action also starts with.
        /// </summary>
        private void OnBackgroundTapped()
        {
            this.RefreshMap();
        }

        /// <summary>
        /// Single place where the handlers reach MapPage.RefreshAll.
        /// </summary>
        private void RefreshMap()
        {
            mapPage.RefreshAll();
        }

        /// <summary>
        /// Formats both current and maximum XP with the same precision and string-table argument,
        /// then sets the bar fill from XPBarWidth, not from a CurrentXP to MaxXP ratio computed
        /// here.
        /// </summary>
        private void UpdateExperience()
        {
            experienceBar.SecondaryText = NumberFormatter.FormatOrDefault(hud.CurrentXP, 1, StringTable.GetString(28383));
            experienceBar.TertiaryText = NumberFormatter.FormatOrDefault(hud.MaxXP, 1, StringTable.GetString(28383));
            experienceBar.Progress = hud.XPBarWidth;
        }

        /// <summary>
        /// Updates count text and fill. The tertiary target text set in BuildLayout is left as it
        /// is.
        /// </summary>
        private void UpdateGoldStatus()
        {
            goldStatusBar.SecondaryText = NumberFormatter.FormatOrDefault(hud.CurrentGoldStatusCount, 1, StringTable.GetString(28369));
            goldStatusBar.Progress = hud.GoldStatusPercent;
        }

        private void UpdateAtlantisStatus()
        {
            statusBadge.IsAtlantisVisible = hud.AtlantisIsGoldStatus;
        }

        private void UpdateLastWeekStatus()
        {
            statusBadge.IsGold = hud.LastWeekIsGoldStatus;
        }

        private void UpdateThisWeekStatus()
        {
            statusBadge.IsGoldStarVisible = hud.ThisWeekIsGoldStatus;
        }

        private void UpdateImage()
        {
            statusBadge.ImageSource = hud.ImageUrl;
        }

        private void UpdateCodename()
        {
            codenameLabel.Text = hud.Codename;
        }

        /// <summary>
        /// A null or empty rank leaves the previous text in place. If the first rank is null, the
        /// label keeps the empty string from BuildLayout; a later rank such as "scout" is shown
        /// upper-cased.
        /// </summary>
        private void UpdateRankName()
        {
            if (!string.IsNullOrEmpty(hud.RankName))
            {
                subtitleLabel.Text = hud.RankName.ToUpper();
            }
        }

        /// <summary>
        /// Checks run in a fixed order: Legion, then Swarm, then Faceless. If more than one flag
        /// were true, Legion would win. If none is true, both colors keep their previous values.
        /// </summary>
        private void UpdateFactionColors()
        {
            if (hud.IsLegion)
            {
                factionPanel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Legion2);
                factionLine.Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Legion1);
            }
            else if (hud.IsSwarm)
            {
                factionPanel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Swarm2);
                factionLine.Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Swarm1);
            }
            else if (hud.IsFaceless)
            {
                factionPanel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Faceless2);
                factionLine.Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Faceless1);
            }
        }

        /// <summary>
        /// Callback registered for IsInfected; it delegates so the whole infected toggle lives in
        /// one method.
        /// </summary>
        private void OnInfectedChanged()
        {
            this.UpdateInfectedState();
        }
    }
}
