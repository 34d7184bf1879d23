/*
 * Shows a full-screen overlay of tactical data for one zone, built on an AbsoluteLayout. The first
 * call to Initialize builds the control tree and binds it to the shared TacticalView taken from
 * AppContext.GameState. Every call to Initialize then picks a zone, either the map overlay's
 * active zone or the new launch's target zone, hides the scrolling content and asks the tactical
 * view to refresh that zone. The binder calls OnRefreshingChanged when IsRefreshing changes and
 * OnZoneRefreshed when LastRefreshUtc changes; OnZoneRefreshed copies zone, tunnel and formation
 * data into the labels and bars and then reveals the content. Buttons lead to navigation services,
 * to a ProfilePanel and to a TacticalView2, both layered over the main grid, and Dispose releases
 * the binder.
 */
using System;
using System.Globalization;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// The constructor only stores two flags. Every control field stays null until the first
    /// Initialize call runs BuildLayout, so the handlers below must not run before that.
    /// </summary>
    internal class ZoneOverlayView : AbsoluteLayout, System.IDisposable
    {
        /// <summary>
        /// Shared tactical state from AppContext.GameState. Its Zone, TunnelZone and Formations
        /// values feed every data label on refresh, and Dispose sets it to null.
        /// </summary>
        private TacticalView tactical;
        /// <summary>
        /// Watches property changes on the tactical view and calls this view's handlers. It is
        /// created once, in the first Initialize call.
        /// </summary>
        private PropertyBinder binder;
        /// <summary>
        /// Shown only while the tactical view reports IsRefreshing, so it signals that a refresh is
        /// in progress.
        /// </summary>
        private Label refreshingLabel;
        private ActionButton refreshButton;
        /// <summary>
        /// Stays null when showCloseButton is true, because BuildLayout creates it only in the
        /// other case.
        /// </summary>
        private ActionButton messageButton;
        private Label regionLabel;
        /// <summary>
        /// Holds all zone details below the header. It starts hidden, is hidden again by each
        /// Initialize call, and is shown only at the end of OnZoneRefreshed, so stale data from an
        /// earlier zone is not visible while a new refresh is pending.
        /// </summary>
        private ScrollView scrollView;
        private Grid tunnelGrid;
        private Label zoneNameLabel;
        private Label tunnelZoneNameLabel;
        private Grid factionGrid;
        private SplitProgressBar swarmBar;
        private SplitProgressBar legionBar;
        private SplitProgressBar facelessBar;
        private SplitProgressBar zoneSwarmBar;
        private SplitProgressBar zoneLegionBar;
        private SplitProgressBar zoneFacelessBar;
        private SplitProgressBar tunnelSwarmBar;
        private SplitProgressBar tunnelLegionBar;
        private SplitProgressBar tunnelFacelessBar;
        private Label serverTimeLabel;
        private Label tunnelStartLabel;
        private Label tunnelEndLabel;
        private Label noFormationsLabel;
        private FormationGrid formationGrid;
        private Label damageLabel;
        private Label boostersLabel;
        private Label shieldLabel;
        private Label strengthenLabel;
        private Label leaderLabel;
        private Label capturedByLabel;
        private Label captureDateLabel;
        private ProfilePanel profilePanel;
        private TacticalView2 detailsView;
        /// <summary>
        /// Chooses where the zone comes from: NewLaunch.TargetZone when true, MapOverlay.ActiveZone
        /// otherwise. Both Initialize and RefreshZone read it.
        /// </summary>
        private bool isLaunch;
        /// <summary>
        /// When true, a close button is placed in the top-right corner and the message button in
        /// the header is left out.
        /// </summary>
        private bool showCloseButton;
        /// <summary>
        /// Guards the one-time layout build and binding, so a repeated Initialize call does not
        /// rebuild the controls or bind the handlers twice.
        /// </summary>
        private bool isInitialized;

        internal ZoneOverlayView(bool isLaunch = false, bool showCloseButton = false)
        {
            this.isLaunch = isLaunch;
            this.showCloseButton = showCloseButton;
        }

        /// <summary>
        /// Can be called many times. Only the first call builds the layout and binds, and every
        /// call resets the panel and starts a refresh for the current zone.
        /// </summary>
        internal void Initialize()
        {
            ZoneViewModel zone;

            if (!this.isInitialized)
            {
                // BuildLayout runs before BindTacticalView because the bound handlers write to
                // controls that BuildLayout creates.
                this.isInitialized = true;
                this.tactical = AppContext.GameState.Tactical;
                this.binder = new PropertyBinder(this.tactical);
                this.BuildLayout();
                this.BindTacticalView();
            }
            // Makes the same HandleHelpSignal(0) call that HideFormationsPanel makes, so the
            // profile panel is reset each time the overlay is reopened.
            this.profilePanel.HandleHelpSignal(0);
            if (!this.isLaunch)
            {
                zone = AppContext.GameState.MapOverlay.ActiveZone;
            }
            else
            {
                zone = AppContext.GameState.NewLaunch.TargetZone;
            }
            // Shows the region name at once, before the refresh finishes; OnZoneRefreshed
            // overwrites it from tactical.Zone later.
            this.regionLabel.Text = zone.ZoneRegionName.ToUpper();
            // Hides the previous zone's details until OnZoneRefreshed fills the controls with data
            // for this zone.
            this.scrollView.IsVisible = false;
            // Results do not come back from this call. They arrive through the LastRefreshUtc
            // binding, which calls OnZoneRefreshed.
            this.tactical.Refresh(zone.ZoneId);
        }

        /// <summary>
        /// Builds the whole control tree. The outer grid has a 30-pixel icon column and a star
        /// column, and six rows: the title, the region, a 35-pixel button bar, a divider, the
        /// refreshing label and a star row for the scroll view. Grid.Children.Add(view, left,
        /// right, top, bottom) uses exclusive right and bottom bounds, so (0, 1, 0, 2) means column
        /// 0, rows 0 and 1.
        /// </summary>
        private void BuildLayout()
        {
            // The first two row heights come from LabelFactory's named font sizes, so the title
            // and region rows match their label sizes.
            Grid grid = new Grid
            {
                Padding = 10.0,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(30.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
                },
                RowDefinitions = { new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(35.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) }
                }
            };

            CachedImageView image = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_TACTICAL,
                VerticalOptions = LayoutOptions.Start
            };
            // The icon spans rows 0 and 1, so it sits beside both the title and the region label.
            grid.Children.Add(image, 0, 1, 0, 2);

            Label lbl = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry51Text.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            lbl.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(lbl, 1, 0);

            this.regionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            grid.Children.Add(this.regionLabel, 1, 1);

            // This is the header button bar. The first three columns are Auto-sized for the icon
            // buttons, and the star column holds the refresh button, which is aligned to the right
            // by LayoutOptions.End.
            Grid grid2 = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
                },
                RowDefinitions = { new RowDefinition { Height = new GridLength(35.0, GridUnitType.Absolute) } }
            };

            // Without a close button, a message button goes in column 0. With one, column 0 stays
            // empty and its Auto width collapses to nothing.
            if (!this.showCloseButton)
            {
                // Clicking it opens the profile panel through ShowProfilePanel.
                this.messageButton = new ActionButton
                {
                    Content = new CachedImageView(false)
                    {
                        ImageKind = ImageEnum.ICN_COM_MESSAGE_SM,
                        Margin = new Thickness(6.0, 6.0)
                    },
                    ClickCommand = new RelayCommand(StringTable.GetString(30763), new System.Action(this.ShowProfilePanel))
                };
                grid2.Children.Add(this.messageButton, 0, 0);
            }

            // Despite the variable name, this button calls ShareRecruitMessage.
            ActionButton cmdHelp = new ActionButton
            {
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_SHARE_CIRCLE,
                    Margin = new Thickness(6.0, 6.0)
                },
                ClickCommand = new RelayCommand(StringTable.GetString(30767), new System.Action(this.ShareRecruitMessage))
            };
            grid2.Children.Add(cmdHelp, 1, 0);

            // Despite the variable name, this button opens the TacticalView2 details overlay.
            ActionButton cmdCopy = new ActionButton
            {
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_CPY,
                    Margin = new Thickness(6.0, 6.0)
                },
                ClickCommand = new RelayCommand(StringTable.GetString(30759), new System.Action(this.ShowTacticalDetails))
            };
            grid2.Children.Add(cmdCopy, 2, 0);

            // Runs RefreshZone, which reads the zone source again when clicked instead of reusing
            // the zone chosen in Initialize.
            this.refreshButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_REFRESH,
                    HeightRequest = 30.0
                },
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(30783), new System.Action(this.RefreshZone))
            };
            grid2.Children.Add(this.refreshButton, 3, 0);
            // The button bar spans both outer columns (0 to 2) in row 2.
            grid.Children.Add(grid2, 0, 2, 2, 3);

            var div = new CachedImageView(false)
            {
                Margin = new Thickness(0.0, 2.0, 0.0, 0.0),
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            };
            grid.Children.Add(div, 0, 2, 3, 4);

            // Visibility of this label is driven only by OnRefreshingChanged.
            this.refreshingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue62.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.refreshingLabel.HorizontalTextAlignment = TextAlignment.Center;
            grid.Children.Add(this.refreshingLabel, 0, 2, 4, 5);

            // Holds the scrollable body. Row 0 is leader and capture info, rows 1 and 2 hold the
            // tunnel grid and the faction grid (only one of them is shown after a refresh), rows 3
            // and 4 are the damage heading and boxes, row 5 is the formations heading, row 6 is a
            // 1-pixel rule, and rows 7 and 8 hold the empty-formations label and the formation
            // grid.
            Grid content = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // The default font size plus 2 pixels. For example, a default size of 14 gives rows 16
            // pixels high; it is reused for the booster row of the damage grid.
            double rowHeight = LabelFactory.GetNamedSize(NamedSize.Default) + 2.0;
            // Three rows: leader, captured-by, and a capture date line that spans all three
            // columns. The columns are a 20-pixel icon, an Auto-sized caption and a star-sized
            // value.
            Grid grid4 = new Grid
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 10.0),
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(20.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
                },
                RowDefinitions = { new RowDefinition { Height = new GridLength(rowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(rowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(rowHeight, GridUnitType.Absolute) }
                }
            };

            CachedImageView image3 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_LEADERBOARD_SM
            };
            grid4.Children.Add(image3, 0, 0);
            Label label7 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting09Value2.ToUpper() + StringTable.GetString(30757), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            grid4.Children.Add(label7, 1, 0);
            this.leaderLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // Tail truncation keeps long names inside the star column rather than pushing into
            // other rows.
            this.leaderLabel.LineBreakMode = LineBreakMode.TailTruncation;
            grid4.Children.Add(this.leaderLabel, 2, 0);

            CachedImageView image4 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_CAPTURE
            };
            grid4.Children.Add(image4, 0, 1);
            Label label8 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Text95.ToUpper() + StringTable.GetString(30757), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            grid4.Children.Add(label8, 1, 1);
            this.capturedByLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.capturedByLabel.LineBreakMode = LineBreakMode.TailTruncation;
            grid4.Children.Add(this.capturedByLabel, 2, 1);

            // Spans columns 0 to 2 in row 2 and is centered, so the date sits under both the
            // captions and the values.
            this.captureDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.captureDateLabel.HorizontalTextAlignment = TextAlignment.Center;
            grid4.Children.Add(this.captureDateLabel, 0, 3, 2, 3);
            content.Children.Add(grid4, 0, 0);

            // Compares two zones side by side. Columns 0 and 1 hold icons and bars for
            // tactical.Zone, column 2 is a 20-pixel gap with the tunnel icon, and columns 3 and 4
            // hold the same for tactical.TunnelZone. Rows 6 to 8 hold the server time, start and
            // end lines. It starts hidden, and OnZoneRefreshed shows it only when ShowTunnelZone
            // is true.
            this.tunnelGrid = new Grid
            {
                IsVisible = false,
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(15.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(15.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions = { new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Medium), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(30.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(30.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20.0, GridUnitType.Absolute) }
                }
            };

            // The title spans all five columns in row 0.
            Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue12.ToUpper(), NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label.HorizontalOptions = LayoutOptions.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;
            this.tunnelGrid.Children.Add(label, 0, 5, 0, 1);

            // Set to tactical.Zone.ZoneName and spans columns 0 and 1 above the left-hand bars.
            this.zoneNameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.zoneNameLabel.HorizontalOptions = LayoutOptions.Center;
            this.tunnelGrid.Children.Add(this.zoneNameLabel, 0, 2, 1, 2);

            // Set to tactical.TunnelZone.ZoneName and spans columns 3 and 4 above the right-hand
            // bars.
            this.tunnelZoneNameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.tunnelZoneNameLabel.HorizontalOptions = LayoutOptions.Center;
            this.tunnelGrid.Children.Add(this.tunnelZoneNameLabel, 3, 5, 1, 2);

            // Icon order is S, L, F in rows 2, 3 and 4 on both sides; it matches the swarm, legion
            // and faceless bars added below.
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false), 0, 2);
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false), 0, 3);
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false), 0, 4);
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false), 3, 2);
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false), 3, 3);
            this.tunnelGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false), 3, 4);

            // Every bar here uses the same faction color for FillColor and SegmentColor.
            // OnZoneRefreshed sets Progress and PrimaryText.
            this.zoneSwarmBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1)
            };
            this.tunnelGrid.Children.Add(this.zoneSwarmBar, 1, 2);

            this.zoneLegionBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1)
            };
            this.tunnelGrid.Children.Add(this.zoneLegionBar, 1, 3);

            this.zoneFacelessBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1)
            };
            this.tunnelGrid.Children.Add(this.zoneFacelessBar, 1, 4);

            this.tunnelSwarmBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1)
            };
            this.tunnelGrid.Children.Add(this.tunnelSwarmBar, 4, 2);

            this.tunnelLegionBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1)
            };
            this.tunnelGrid.Children.Add(this.tunnelLegionBar, 4, 3);

            this.tunnelFacelessBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1)
            };
            this.tunnelGrid.Children.Add(this.tunnelFacelessBar, 4, 4);

            CachedImageView image2 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_TUNNEL
            };
            this.tunnelGrid.Children.Add(image2, 2, 1);

            // This row sits on the tunnel side (columns 3 and 4, row 5) and calls OpenTunnelZone.
            var ip = new ImageLabelRow
            {
                HeightRequest = 30.0,
                Image = ImageEnum.ICN_ZONELIST,
                Text = SettingsStore.Instance.CacheEntry68Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(30771), new System.Action(this.OpenTunnelZone))
            };
            this.tunnelGrid.Children.Add(ip, 3, 5, 5, 6);

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0.0, 10.0, 0.0, 0.0)
            };

            var label2 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting33Text3.ToUpper(), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label2.VerticalOptions = LayoutOptions.Center;
            label2.VerticalTextAlignment = TextAlignment.Center;
            stack.Children.Add(label2);
            // Filled from the HUD's current server time, and only when the tunnel grid is shown.
            this.serverTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.serverTimeLabel.VerticalOptions = LayoutOptions.Center;
            this.serverTimeLabel.VerticalTextAlignment = TextAlignment.Center;
            stack.Children.Add(this.serverTimeLabel);
            this.tunnelGrid.Children.Add(stack, 0, 5, 6, 7);

            StackLayout stack2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            Label label3 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue11.ToUpper(), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label3.VerticalOptions = LayoutOptions.Center;
            label3.VerticalTextAlignment = TextAlignment.Center;
            stack2.Children.Add(label3);
            this.tunnelStartLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.tunnelStartLabel.VerticalOptions = LayoutOptions.Center;
            this.tunnelStartLabel.VerticalTextAlignment = TextAlignment.Center;
            stack2.Children.Add(this.tunnelStartLabel);
            this.tunnelGrid.Children.Add(stack2, 0, 5, 7, 8);

            StackLayout stack3 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            Label label4 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue10.ToUpper(), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label4.VerticalOptions = LayoutOptions.Center;
            label4.VerticalTextAlignment = TextAlignment.Center;
            stack3.Children.Add(label4);
            this.tunnelEndLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.tunnelEndLabel.VerticalOptions = LayoutOptions.Center;
            this.tunnelEndLabel.VerticalTextAlignment = TextAlignment.Center;
            stack3.Children.Add(this.tunnelEndLabel);
            this.tunnelGrid.Children.Add(stack3, 0, 5, 8, 9);

            content.Children.Add(this.tunnelGrid, 0, 1);

            // Shown instead of the tunnel grid when ShowTunnelZone is false. It has one row of
            // icon and bar per faction, each row 15 pixels high.
            this.factionGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(15.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
                },
                Padding = new Thickness(0.0, 0.0, 0.0, 10.0),
                RowDefinitions = { new RowDefinition { Height = new GridLength(15.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(15.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(15.0, GridUnitType.Absolute) }
                }
            };

            View swarmIcon = ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false);
            this.factionGrid.Children.Add(swarmIcon, 0, 0);
            this.factionGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false), 0, 1);
            this.factionGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false), 0, 2);

            // These three bars show tactical.Zone alone; the zone-prefixed bars in the tunnel grid
            // show the same values when that grid is used instead.
            this.swarmBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1)
            };
            this.factionGrid.Children.Add(this.swarmBar, 1, 0);

            this.legionBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1)
            };
            this.factionGrid.Children.Add(this.legionBar, 1, 1);

            this.facelessBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                HeightRequest = 15.0, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1), SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1)
            };
            this.factionGrid.Children.Add(this.facelessBar, 1, 2);
            content.Children.Add(this.factionGrid, 0, 2);
            content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value42.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 3);
            // The medium font size plus 3 pixels. For example, a medium size of 18 gives 21-pixel
            // rows for the caption and the value in each box.
            double num = LabelFactory.GetNamedSize(NamedSize.Medium) + 3.0;
            // Two framed boxes side by side: columns 0 to 2 hold damage and boosters, columns 3 to
            // 5 hold shield and strengthen. The 1-pixel rows and columns hold BoxView borders.
            // ColumnSpacing also puts 10 pixels between each border column and its content column.
            Grid damageGrid = new Grid
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 10.0),
                ColumnSpacing = 10.0,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(num, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(num, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(rowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) }
                },
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) }
                }
            };

            // The eight BoxViews draw the frames. For each box they make a top line (row 0) and a
            // bottom line (row 4) across its three columns, plus left and right lines across all
            // five rows.
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 4, 5);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 5);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 3, 0, 5);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 3, 6, 0, 1);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 3, 6, 4, 5);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 3, 4, 0, 5);
            damageGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 5, 6, 0, 5);

            // Caption, percentage and booster count are stacked in rows 1, 2 and 3 of the left
            // box's content column.
            var label5 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Text89, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label5.HorizontalTextAlignment = TextAlignment.Center;
            damageGrid.Children.Add(label5, 1, 1);
            this.damageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.damageLabel.HorizontalTextAlignment = TextAlignment.Center;
            damageGrid.Children.Add(this.damageLabel, 1, 2);
            this.boostersLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.boostersLabel.HorizontalTextAlignment = TextAlignment.Center;
            damageGrid.Children.Add(this.boostersLabel, 1, 3);

            // The right box mirrors the left one, with the shield percentage and the strengthen
            // count in column 4.
            Label label6 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry45Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            label6.HorizontalTextAlignment = TextAlignment.Center;
            damageGrid.Children.Add(label6, 4, 1);
            this.shieldLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.shieldLabel.HorizontalOptions = LayoutOptions.Center;
            damageGrid.Children.Add(this.shieldLabel, 4, 2);
            this.strengthenLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.strengthenLabel.HorizontalOptions = LayoutOptions.Center;
            damageGrid.Children.Add(this.strengthenLabel, 4, 3);
            content.Children.Add(damageGrid, 0, 4);

            content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue74.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 5);
            var boxView = new BoxView
            {
                HeightRequest = 1.0,
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            };
            content.Children.Add(boxView, 0, 6);
            // Starts hidden. OnZoneRefreshed shows it exactly when the refreshed Formations list
            // is empty.
            this.noFormationsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText038, NamedSize.Default, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.noFormationsLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.noFormationsLabel.IsVisible = false;
            content.Children.Add(this.noFormationsLabel, 0, 7);
            this.formationGrid = new FormationGrid();
            content.Children.Add(this.formationGrid, 0, 8);
            // Hidden here and in each Initialize call, and revealed only by OnZoneRefreshed.
            this.scrollView = new ScrollView
            {
                IsVisible = false,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                Content = content
            };
            grid.Children.Add(this.scrollView, 0, 2, 5, 6);

            // Children added later draw on top. The close button, profile panel and details view
            // added next are therefore layered over this main grid; the last two also fill the
            // whole area.
            this.Children.Add(grid, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            if (this.showCloseButton)
            {
                var closeButton = new CloseButtonView
                {
                    ClickCommand = new RelayCommand(StringTable.GetString(30795), new System.Action(this.CloseOverlay))
                };
                // With PositionProportional, an x of 1.0 pins the auto-sized button to the right
                // edge at the top.
                this.Children.Add(closeButton, new Rectangle(1.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
            }
            // Built hidden over the whole overlay. ShowProfilePanel calls ShowPanel on it, and
            // HandleHelpSignal(0) is called on it from Initialize and HideFormationsPanel.
            this.profilePanel = new ProfilePanel(this.isLaunch)
            {
                IsVisible = false
            };
            this.Children.Add(this.profilePanel, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            // Built hidden over the whole overlay. ShowTacticalDetails initializes it and
            // HideTunnelPanel dismisses it.
            this.detailsView = new TacticalView2
            {
                IsVisible = false
            };
            this.Children.Add(this.detailsView, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
        }

        private void BindTacticalView()
        {
            // Ties IsRefreshing to the refreshing label and LastRefreshUtc to the full data fill.
            // The property names come from lambdas, so renaming a property on TacticalView changes
            // what is bound. Dispose undoes both bindings through Unbind.
            this.binder.BindProperty(PropertyNames.NameOf<TacticalView>(desc => desc.IsRefreshing), new System.Action(this.OnRefreshingChanged), true);
            this.binder.BindProperty(PropertyNames.NameOf<TacticalView>(desc => desc.LastRefreshUtc), new System.Action(this.OnZoneRefreshed), true);
        }

        private void OpenTunnelZone()
        {
            // Does nothing when there is no tunnel zone or its ZoneId is not positive, so a zero
            // or negative id is never passed to navigation.
            ZoneViewModel tunnelZone = this.tactical.TunnelZone;
            if (tunnelZone != null && this.tactical.TunnelZone.ZoneId > 0)
            {
                AppContext.Services.Navigation.ShowProgress(this.tactical.TunnelZone.ZoneId, true);
            }
        }

        private void RefreshZone()
        {
            // Reads the zone source again on each click, so the refresh targets whichever zone is
            // active or targeted now.
            if (!this.isLaunch)
            {
                this.tactical.Refresh(AppContext.GameState.MapOverlay.ActiveZone.ZoneId);
                return;
            }
            this.tactical.Refresh(AppContext.GameState.NewLaunch.TargetZone.ZoneId);
        }

        /// <summary>
        /// The message button calls this; it exists only when showCloseButton is false.
        /// </summary>
        private void ShowProfilePanel()
        {
            this.profilePanel.ShowPanel();
        }

        /// <summary>
        /// Does nothing when the tactical view has no zone.
        /// </summary>
        private void ShareRecruitMessage()
        {
            // Uses the zone from the last refresh held by the tactical view, not the zone chosen
            // in Initialize.
            if (this.tactical.Zone != null)
            {
                AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Recruit, this.tactical.Zone.ZoneId);
            }
        }

        private void ShowTacticalDetails()
        {
            // The details view is already in the layout and hidden; Initialize is the only call
            // this overlay makes to bring it up.
            this.detailsView.Initialize();
        }

        /// <summary>
        /// Only the close button calls this. It dismisses the overlays layered on top and then asks
        /// navigation to schedule a launch check.
        /// </summary>
        private void CloseOverlay()
        {
            this.HideTunnelPanel();
            this.HideFormationsPanel();
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        public void HideTunnelPanel()
        {
            // The null check lets this public method be called before Initialize has built the
            // layout, and Dismiss is skipped when the panel is not showing.
            TacticalView2 detailsView = this.detailsView;
            if (detailsView != null && this.detailsView.IsVisible)
            {
                this.detailsView.Dismiss(0);
            }
        }

        public void HideFormationsPanel()
        {
            // Also safe to call before Initialize, because profilePanel is null until BuildLayout
            // runs.
            if (this.profilePanel != null)
            {
                this.profilePanel.HandleHelpSignal(0);
            }
        }

        public void Dispose()
        {
            // Unbind stops further handler calls. Clearing tactical and binder afterwards means
            // any later use of Initialize's layout path or the handlers would hit null fields.
            this.binder.Unbind();
            this.tactical = null;
            this.binder = null;
        }

        private void OnRefreshingChanged()
        {
            // Follows the tactical view's flag directly, so the label is visible exactly while a
            // refresh is running.
            this.refreshingLabel.IsVisible = this.tactical.IsRefreshing;
        }

        /// <summary>
        /// Runs whenever LastRefreshUtc changes. It dereferences tactical.Zone, and TunnelZone in
        /// the tunnel branch, copying their text into the controls BuildLayout made, then reveals
        /// the scroll view.
        /// </summary>
        private void OnZoneRefreshed()
        {
            // Replaces the region text set in Initialize with the region of the zone the refresh
            // actually loaded.
            this.regionLabel.Text = this.tactical.Zone.ZoneRegionName.ToUpper();
            this.leaderLabel.Text = this.tactical.Zone.LeaderCodename;
            this.capturedByLabel.Text = this.tactical.Zone.CapturedByCodenameText;
            this.captureDateLabel.Text = this.tactical.Zone.CaptureDateFullText;
            this.damageLabel.Text = this.tactical.ZoneDamagePctText;
            // Both counts are shown as the integer followed by string-table entry 30784 and
            // SettingsStore.Instance.Text91. For example, 3 boosters gives "3" with those two
            // strings appended.
            int num = this.tactical.BoostersCurrentBots;
            this.boostersLabel.Text = num.ToString() + StringTable.GetString(30784) + SettingsStore.Instance.Text91;
            this.shieldLabel.Text = this.tactical.ZoneShieldPctText;
            int num2 = this.tactical.StrengthenCurrentBots;
            this.strengthenLabel.Text = num2.ToString() + StringTable.GetString(30784) + SettingsStore.Instance.Text91;
            // Exactly one of the two faction layouts is made visible. The tunnel branch fills both
            // the zone and tunnel bars plus the time lines; the other branch fills only the three
            // single-zone bars.
            if (this.tactical.ShowTunnelZone)
            {
                this.factionGrid.IsVisible = false;
                this.tunnelGrid.IsVisible = true;
                this.zoneNameLabel.Text = this.tactical.Zone.ZoneName;
                this.zoneSwarmBar.Progress = this.tactical.Zone.SwarmBarPercent;
                this.zoneSwarmBar.PrimaryText = this.tactical.Zone.SwarmBotCountText;
                this.zoneLegionBar.Progress = this.tactical.Zone.LegionBarPercent;
                this.zoneLegionBar.PrimaryText = this.tactical.Zone.LegionBotCountText;
                this.zoneFacelessBar.Progress = this.tactical.Zone.FacelessBarPercent;
                this.zoneFacelessBar.PrimaryText = this.tactical.Zone.FacelessBotCountText;
                // This branch reads TunnelZone without a null check, so it relies on the tactical
                // view having a tunnel zone whenever ShowTunnelZone is true.
                this.tunnelZoneNameLabel.Text = this.tactical.TunnelZone.ZoneName;
                this.tunnelSwarmBar.Progress = this.tactical.TunnelZone.SwarmBarPercent;
                this.tunnelSwarmBar.PrimaryText = this.tactical.TunnelZone.SwarmBotCountText;
                this.tunnelLegionBar.Progress = this.tactical.TunnelZone.LegionBarPercent;
                this.tunnelLegionBar.PrimaryText = this.tactical.TunnelZone.LegionBotCountText;
                this.tunnelFacelessBar.Progress = this.tactical.TunnelZone.FacelessBarPercent;
                this.tunnelFacelessBar.PrimaryText = this.tactical.TunnelZone.FacelessBotCountText;
                DateTime currentServerTimeUtc = AppContext.GameState.Hud.CurrentServerTimeUtc;
                // The HUD server time is formatted with string-table entry 30786 as the format
                // under the invariant culture, every occurrence of entry 30788 is then removed,
                // and entry 30790 is appended.
                this.serverTimeLabel.Text = currentServerTimeUtc.ToString(StringTable.GetString(30786), CultureInfo.InvariantCulture).Replace(StringTable.GetString(30788), string.Empty) + StringTable.GetString(30790);
                this.tunnelStartLabel.Text = this.tactical.Zone.TunnelStartUtcText;
                this.tunnelEndLabel.Text = this.tactical.Zone.TunnelEndUtcText;
            }
            else
            {
                // Hides the tunnel comparison so the faction grid takes the content area, since
                // both sit in neighboring rows of the same content grid.
                this.tunnelGrid.IsVisible = false;
                this.factionGrid.IsVisible = true;
                this.swarmBar.Progress = this.tactical.Zone.SwarmBarPercent;
                this.swarmBar.PrimaryText = this.tactical.Zone.SwarmBotCountText;
                this.legionBar.Progress = this.tactical.Zone.LegionBarPercent;
                this.legionBar.PrimaryText = this.tactical.Zone.LegionBotCountText;
                this.facelessBar.Progress = this.tactical.Zone.FacelessBarPercent;
                this.facelessBar.PrimaryText = this.tactical.Zone.FacelessBotCountText;
            }
            // The formation grid gets the whole list on every refresh, replacing what it showed
            // before.
            this.formationGrid.Formations = this.tactical.Formations;
            // A count of zero shows the empty-formations label; any positive count hides it.
            if (this.tactical.Formations.Count > 0)
            {
                this.noFormationsLabel.IsVisible = false;
            }
            else
            {
                this.noFormationsLabel.IsVisible = true;
            }
            // Revealed last, so the body appears only after every label and bar holds the new
            // zone's data.
            this.scrollView.IsVisible = true;
        }
    }
}
