/*
 * Shows the current player's profile panel. It holds identity and status badges, faction, rank,
 * level and experience, an infection notice, rank points, and a three-page carousel of
 * achievements, ranks and a recruiting form. BuildView builds the layout once from the shared HUD
 * player state and registers handlers through a PropertyBinder, so each watched state property
 * updates only the child views that show it; later calls just reload achievements and ranks. The
 * recruiting form submits a referral code through the state and stays locked until the state
 * reports a new referral request time. Closing, and the callback handed to navigation, both slide
 * the view off to the left.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// A Grid with seven columns, left to right: a 5-unit margin, the star-sized content column, a
    /// 5-unit gap, a 1-unit line, a 3-unit gap, a second 1-unit line, and a 30-unit tap strip that
    /// closes the panel.
    /// </summary>
    internal class ProfileView : Grid
    {
        // viewmodel
        private PlayerState playerState;

        // managers
        private PropertyBinder binder;

        // child views
        private Grid detailsGrid;
        private StatusBadge statusBadge;
        private CachedImageView goldStarImage;
        private Label codenameLabel;
        private CachedImageView atlantisImage;
        private Label rankNameLabel;
        private Label levelLabel;
        private SplitProgressBar experienceBar;
        private CachedImageView factionImage;
        private Label factionNameLabel;
        private Label zonesCapturedLabel;
        private CachedImageView infectedImage;
        private Label infectedLabel;
        /// <summary>
        /// The four 1-unit frame strips around detailsGrid; UpdateFactionColors paints all of them
        /// the same faction color.
        /// </summary>
        private List<BoxView> factionBorders;
        private Label rankPointsLabel;
        private PageCarousel carousel;
        private ListView achievementsList;
        private ListView ranksList;
        private Label infectedHintLabel;
        private ThemedLabel webPortalLink;
        private SpinnerView loadingSpinner;
        /// <summary>
        /// Small label size plus 8, used for the faction, rank and zones rows of detailsGrid.
        /// </summary>
        private double detailRowHeight;
        private Label referralPendingLabel;
        private Label recruiterPromptLabel;
        private LimitedEntry recruiterEntry;
        private ActionButton submitRecruiterButton;
        private ActionButton searchRecruiterButton;
        private PlayerSearchPage playerSearch;
        private Label referralCodeLabel;

        // state
        private bool isBuilt;

        /// <summary>
        /// Builds nothing. All child views and the state link are created by the first BuildView,
        /// so the fields stay null until then.
        /// </summary>
        internal ProfileView()
        {
        }

        /// <summary>
        /// Prepares the panel each time it is shown. The first call wires state, layout and
        /// bindings and loads achievements; later calls reload both achievements and ranks. Either
        /// way it returns to the first carousel page, refreshes the recruiter form, hides any open
        /// player search and hands Refresh to navigation as the result callback.
        /// </summary>
        internal void BuildView()
        {
            if (isBuilt)
            {
                // Ranks are reloaded here. On the first build they load only when the ranks page
                // is first opened with an empty list.
                playerState.LoadAchievements();
                playerState.LoadRanks();
            }
            else
            {
                isBuilt = true;
                // Must come before BuildLayout, which reads playerState for initial texts and
                // flags, and before the binder, which needs the instance to watch.
                playerState = AppContext.GameState.Hud;
                binder = new PropertyBinder(playerState);
                // Gives recruiterEntry and submitRecruiterButton, which bind by property name,
                // playerState as their source through the inherited binding context.
                base.BindingContext = playerState;
                this.BuildLayout();
                // Runs after BuildLayout because every handler it registers writes to child views
                // that must already exist.
                this.BindProperties();
                playerState.LoadAchievements();
            }

            // Returns the carousel to index 0, which is the achievements page given the order the
            // pages are built in.
            carousel.SelectItem(0, false);
            // ShowEnterRecruiter may have changed while the panel was hidden, so the entry form or
            // the referral code is chosen again here.
            this.UpdateRecruiterSection();
            playerSearch.IsVisible = false;
            // Refresh, which slides the panel out, is the callback handed over with this page.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.PersonalProfile, this, this.Refresh);
        }

        /// <summary>
        /// Creates every child view and places it with Grid.Children.Add(view, left, right, top,
        /// bottom), where right and bottom are exclusive. Initial values come straight from
        /// playerState, so playerState must be set first. Children added later draw above earlier
        /// ones in the same cells.
        /// </summary>
        private void BuildLayout()
        {
            base.ColumnSpacing = 0.0;
            base.RowSpacing = 0.0;
            base.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(3.0, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(30.0, GridUnitType.Absolute) }
            };
            // Rows: header, player details, a fixed row for rank points sized to a Large label
            // plus 8, and the star row for the carousel.
            base.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 8.0, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) }
            };
            // Background behind columns 0 to 5 across all rows; the close strip in column 6 is
            // left uncovered.
            base.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Background3)
            }, 0, 6, 0, base.RowDefinitions.Count);
            // Columns 3 and 5 are each 1 unit wide, so this box and the next one draw a double
            // vertical line with the 3-unit column 4 between them.
            base.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 3, 4, 0, base.RowDefinitions.Count);
            base.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 5, 6, 0, base.RowDefinitions.Count);

            // The 30-unit masked strip in column 6. Tapping it closes the panel the same way the
            // close button does.
            ContentView closeArea = new ContentView();
            closeArea.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask);
            closeArea.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(27672), this.Close, null, null)
            });
            base.Children.Add(closeArea, 6, 7, 0, base.RowDefinitions.Count);

            // header
            Grid header = new Grid();
            // A 25-unit icon column followed by the uppercased title; the header goes to column 1,
            // row 0 of the outer grid.
            header.Margin = 5.0;
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25.0, GridUnitType.Absolute) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25.0, GridUnitType.Absolute) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
            CachedImageView profileIcon = ImageFactory.CreateImage(ImageEnum.ICN_PROFILE, false);
            header.Children.Add(profileIcon, 0, 0);
            Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue60.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            header.Children.Add(titleLabel, 1, 0);
            base.Children.Add(header, 1, 0);

            // player details
            detailRowHeight = LabelFactory.GetNamedSize(NamedSize.Small) + 8.0;
            // Columns: a 1-unit frame, 20 and 80 for the badge (100 together), two auto columns
            // for icons and labels, the star column for the experience bar, and a 1-unit frame.
            // Rows: a 1-unit frame, codename, faction, rank, a 28-unit level row, zones, three
            // auto rows for the infection notice, hint and link, and a 1-unit frame.
            detailsGrid = new Grid
            {
                RowSpacing = 0.0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(20.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(80.0, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 8.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(28.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) }
                }
            };
            // Initial badge values come from playerState; the status handlers keep them current
            // afterwards.
            statusBadge = new StatusBadge(100)
            {
                Margin = new Thickness(0.0, 8.0),
                ImageSource = playerState.ImageUrl,
                IsGold = playerState.LastWeekIsGoldStatus,
                IsGoldStarVisible = playerState.ThisWeekIsGoldStatus,
                IsAtlantisVisible = playerState.AtlantisIsGoldStatus,
                VerticalOptions = LayoutOptions.Start
            };
            // Columns 1 and 2 and rows 1 to 5, so the badge sits left of the codename, faction,
            // rank, level and zones rows.
            detailsGrid.Children.Add(statusBadge, 1, 3, 1, 6);

            Grid codenameRow = this.CreateCodenameRow();
            // Columns 3 to 5 of the codename row, across the icon, label and bar columns.
            detailsGrid.Children.Add(codenameRow, 3, 6, 1, 2);

            factionImage = new CachedImageView(false)
            {
                WidthRequest = 10.0,
                HeightRequest = 10.0,
                VerticalOptions = LayoutOptions.Center
            };
            detailsGrid.Children.Add(factionImage, 3, 2);
            factionNameLabel = LabelFactory.CreateNamedLabel(playerState.FactionName, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionNameLabel.VerticalTextAlignment = TextAlignment.Center;
            detailsGrid.Children.Add(factionNameLabel, 4, 6, 2, 3);

            CachedImageView rankIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_RANK,
                WidthRequest = 10.0,
                HeightRequest = 10.0,
                VerticalOptions = LayoutOptions.Center
            };
            detailsGrid.Children.Add(rankIcon, 3, 3);
            rankNameLabel = LabelFactory.CreateNamedLabel(playerState.RankName, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            rankNameLabel.VerticalTextAlignment = TextAlignment.Center;
            detailsGrid.Children.Add(rankNameLabel, 4, 6, 3, 4);

            CachedImageView levelIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_LV_SM,
                WidthRequest = 10.0,
                HeightRequest = 10.0,
                VerticalOptions = LayoutOptions.Center
            };
            detailsGrid.Children.Add(levelIcon, 3, 4);
            levelLabel = LabelFactory.CreateNamedLabel(playerState.CurrentLevelText, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            levelLabel.VerticalTextAlignment = TextAlignment.Center;
            // Only column 4, leaving column 5 of the same row free for the experience bar.
            detailsGrid.Children.Add(levelLabel, 4, 4);

            // The secondary and tertiary texts show current and maximum XP, formatted with a
            // string-table fallback, and Progress comes from XPBarWidth. OnExperienceChanged
            // rewrites all three.
            experienceBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                SecondaryText = NumberFormatter.FormatOrDefault(playerState.CurrentXP, 1, StringTable.GetString(27654)),
                TertiaryText = NumberFormatter.FormatOrDefault(playerState.MaxXP, 1, StringTable.GetString(27654)),
                Progress = playerState.XPBarWidth,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3)
            };
            detailsGrid.Children.Add(experienceBar, 5, 4);

            zonesCapturedLabel = LabelFactory.CreateNamedLabel(playerState.TotalZonesCapturedText, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            detailsGrid.Children.Add(zonesCapturedLabel, 3, 6, 5, 6);

            // infection
            infectedImage = new CachedImageView(false)
            {
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            // The image and label share columns 1 and 2 of row 6. The label's 30-unit left margin
            // keeps its text clear of the image drawn at the start of the cell.
            detailsGrid.Children.Add(infectedImage, 1, 3, 6, 7);
            // Starts empty and hidden; UpdateInfectedState sets its text, color and margin.
            infectedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            infectedLabel.VerticalOptions = LayoutOptions.Center;
            infectedLabel.VerticalTextAlignment = TextAlignment.Center;
            infectedLabel.IsVisible = false;
            infectedLabel.LineBreakMode = LineBreakMode.TailTruncation;
            infectedLabel.Margin = new Thickness(30.0, 0.0, 0.0, 0.0);
            detailsGrid.Children.Add(infectedLabel, 1, 3, 6, 7);
            // The hint and the portal link get rows 7 and 8 across columns 1 to 5. Both start
            // hidden and are toggled only by UpdateInfectedState.
            infectedHintLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText075, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            webPortalLink = LabelFactory.CreateTappableLabel(SettingsStore.Instance.SettingText074, NamedSize.Default, SkinColors.Primary1, this.OpenWebPortal, true, false);
            webPortalLink.Margin = new Thickness(0.0, 0.0, 8.0, 0.0);
            infectedHintLabel.IsVisible = false;
            webPortalLink.IsVisible = false;
            webPortalLink.HorizontalTextAlignment = TextAlignment.Center;
            detailsGrid.Children.Add(infectedHintLabel, 1, 6, 7, 8);
            detailsGrid.Children.Add(webPortalLink, 1, 6, 8, 9);
            // Matches the infection views to the current state right after they exist. It touches
            // no other views, so running before the borders are built is fine.
            this.UpdateInfectedState();

            // faction borders
            BoxView leftBorder = new BoxView();
            BoxView rightBorder = new BoxView();
            BoxView topBorder = new BoxView();
            BoxView bottomBorder = new BoxView();
            factionBorders = new List<BoxView>();
            factionBorders.Add(leftBorder);
            factionBorders.Add(rightBorder);
            factionBorders.Add(topBorder);
            factionBorders.Add(bottomBorder);
            // Columns 0 and 6 and rows 0 and 9 are 1 unit each, so these four boxes form a thin
            // frame around the whole details grid.
            detailsGrid.Children.Add(leftBorder, 0, 1, 0, 10);
            detailsGrid.Children.Add(rightBorder, 6, 7, 0, 10);
            detailsGrid.Children.Add(topBorder, 0, 7, 0, 1);
            detailsGrid.Children.Add(bottomBorder, 0, 7, 9, 10);
            // Needs factionBorders filled first, since it loops over the list to color each strip.
            this.UpdateFactionColors();
            base.Children.Add(detailsGrid, 1, 1);

            rankPointsLabel = LabelFactory.CreateNamedLabel(playerState.RankPointsText, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            // Row 2 of the outer grid, sized to a Large label plus 8.
            base.Children.Add(rankPointsLabel, 1, 2);

            // achievements and ranks
            achievementsList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 102,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                ItemTemplate = new DataTemplate(typeof(AchievementCell)),
                ItemsSource = playerState.Achievements
            };
            // Clearing the selection below raises ItemSelected again with a null item, and this
            // check ends that second call. Only ItemTapped acts on taps, and the same row can be
            // tapped again.
            achievementsList.ItemSelected += (sender, args) =>
            {
                if (args.SelectedItem == null)
                {
                    return;
                }

                ((ListView)sender).SelectedItem = null;
            };
            achievementsList.ItemTapped += this.OnAchievementTapped;

            // Same setup as achievementsList with shorter rows. Its items are loaded through
            // OnCarouselPageChanged or a later BuildView.
            ranksList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                ItemTemplate = new DataTemplate(typeof(PlayerRankCell)),
                ItemsSource = playerState.PlayerRanks
            };
            // Same selection reset as achievementsList.
            ranksList.ItemSelected += (sender, args) =>
            {
                if (args.SelectedItem == null)
                {
                    return;
                }

                ((ListView)sender).SelectedItem = null;
            };
            ranksList.ItemTapped += this.OnRankTapped;

            // recruiting
            Grid recruitGrid = new Grid();
            // Two columns: star for prompts and the entry, auto for buttons. Six auto rows:
            // pending notice, heading, prompt with search button, entry with submit button (or the
            // referral code instead), invite text, and the share and layout buttons.
            recruitGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                new ColumnDefinition { Width = GridLength.Auto }
            };
            recruitGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            };

            // Shown only while a referral request is pending, from SubmitRecruiter until
            // OnReferralRequestChanged.
            referralPendingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText663.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
            referralPendingLabel.IsVisible = false;
            recruitGrid.Children.Add(referralPendingLabel, 0, 2, 0, 1);
            recruitGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText633.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 2, 1, 2);

            recruiterPromptLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText643, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            recruiterPromptLabel.LineBreakMode = LineBreakMode.TailTruncation;
            recruitGrid.Children.Add(recruiterPromptLabel, 0, 2);

            searchRecruiterButton = new ActionButton
            {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.CacheEntry29Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(27671), this.OpenPlayerSearch, null, null)
            };
            recruitGrid.Children.Add(searchRecruiterButton, 1, 2);

            recruiterEntry = new LimitedEntry();
            // Default mode on Entry.Text is two-way. Typed text and the codename set by
            // OnPlayerSelected therefore both flow to EditReferralCode through the binding
            // context.
            recruiterEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<PlayerState>(p => p.EditReferralCode), BindingMode.Default, null, null);
            recruitGrid.Children.Add(recruiterEntry, 0, 3);

            submitRecruiterButton = new ActionButton
            {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.Setting38Text2.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(27671), this.SubmitRecruiter, null, null)
            };
            // IsActive follows ShowEnterRecruiter; SubmitRecruiter and OnReferralRequestChanged
            // also set it directly around a pending request.
            submitRecruiterButton.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf<PlayerState>(p => p.ShowEnterRecruiter), BindingMode.Default, null, null);
            recruitGrid.Children.Add(submitRecruiterButton, 1, 3);

            referralCodeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
            referralCodeLabel.IsVisible = false;
            // Shares row 3 with the entry and submit button. UpdateRecruiterSection shows either
            // those inputs or this label, never both.
            recruitGrid.Children.Add(referralCodeLabel, 0, 2, 3, 4);

            Label inviteLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText653, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            inviteLabel.Margin = new Thickness(0.0, 10.0, 0.0, 0.0);
            recruitGrid.Children.Add(inviteLabel, 0, 2, 4, 5);

            ImageLabelRow shareButton = new ImageLabelRow
            {
                HeightRequest = 30.0,
                Image = ImageEnum.ICN_SHARE_CIRCLE,
                Text = SettingsStore.Instance.CacheEntry36Text.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(27687), this.ShareRecruitMessage, null, null)
            };
            ActionButton layoutButton = new ActionButton
            {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.SettingText673.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(27681), this.ShowLayoutPage, null, null)
            };
            // Splits one 40-unit row into two equal halves for the share and layout buttons.
            Grid buttonRow = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40.0, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };
            buttonRow.Children.Add(shareButton, 0, 0);
            buttonRow.Children.Add(layoutButton, 1, 0);
            recruitGrid.Children.Add(buttonRow, 0, 2, 5, 6);

            // pages
            ImageView achievementsPage = new ImageView(SettingsStore.Instance.SettingValue67.ToUpper(), achievementsList);
            ImageView ranksPage = new ImageView(SettingsStore.Instance.SettingText039.ToUpper(), ranksList);
            ImageView recruitPage = new ImageView(SettingsStore.Instance.ConfigValue212.ToUpper(), recruitGrid);
            // Page order fixes the indexes other code relies on: 0 is achievements (selected by
            // BuildView), 1 is ranks (loaded on first visit by OnCarouselPageChanged), and 2 is
            // recruiting.
            carousel = new PageCarousel(new List<ImageView> { achievementsPage, ranksPage, recruitPage }, 25);
            carousel.SelectionChanged += this.OnCarouselPageChanged;
            base.Children.Add(carousel, 1, 3);

            loadingSpinner = new SpinnerView
            {
                IsVisible = false
            };
            // Shares the carousel's cell and is added after it, so when shown it covers the lists.
            // OnLoadingChanged toggles it.
            base.Children.Add(loadingSpinner, 1, 3);

            // Passes OnPlayerSelected as the selection callback. When visible it covers column 1
            // over all four rows.
            playerSearch = new PlayerSearchPage(this.OnPlayerSelected, true)
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                IsVisible = false
            };
            base.Children.Add(playerSearch, 1, 2, 0, 4);

            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(27679), this.Close, null, null)
            };
            // Spans columns 1 to 5 and every row. As the last child, it draws above everything
            // placed earlier.
            base.Children.Add(closeButton, 1, base.ColumnDefinitions.Count - 1, 0, base.RowDefinitions.Count);
        }

        /// <summary>
        /// Builds the row holding the Atlantis icon, the gold star icon and the truncated codename.
        /// The two auto icon columns collapse when their icon is hidden, pulling the codename left.
        /// The icons and label are stored in fields so the status handlers can update them.
        /// </summary>
        private Grid CreateCodenameRow()
        {
            Grid grid = new Grid();
            grid.Margin = new Thickness(0.0, 4.0);
            grid.ColumnSpacing = 0.0;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 8.0, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });

            atlantisImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_ATLANTISSCOPE,
                IsVisible = playerState.AtlantisIsGoldStatus,
                WidthRequest = 20.0,
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0.0, 0.0, 5.0, 0.0)
            };
            grid.Children.Add(atlantisImage, 0, 0);

            goldStarImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                IsVisible = playerState.ThisWeekIsGoldStatus,
                WidthRequest = 20.0,
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0.0, 0.0, 5.0, 0.0)
            };
            grid.Children.Add(goldStarImage, 1, 0);

            codenameLabel = LabelFactory.CreateNamedLabel(playerState.Codename, NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            codenameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            grid.Children.Add(codenameLabel, 2, 0);
            return grid;
        }

        private void ShareRecruitMessage()
        {
            // Asks navigation to send the recruit social message; nothing on this panel changes.
            AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Recruit);
        }

        private void ShowLayoutPage()
        {
            // Switches the navigation context to a new HudLayout.
            AppContext.Services.Navigation.SetContext(new HudLayout());
        }

        // navigate to webportal page
        private void OpenWebPortal()
        {
            AppContext.Services.Navigation.NavigateTo(NavPages.WebPortal, 0, null);
        }

        /// <summary>
        /// Shows a banner only for awarded achievements, with a medal image looked up by medal id.
        /// Items that are not an Achievement, or not yet awarded, do nothing.
        /// </summary>
        private void OnAchievementTapped(object sender, ItemTappedEventArgs args)
        {
            Achievement achievement = args.Item as Achievement;
            if (achievement != null && achievement.IsAwarded)
            {
                AppContext.Services.Navigation.ShowBanner(achievement.Name, achievement.Description, MedalImageMapper.GetMedalImage(achievement.MedalId), achievement.MedalId);
            }
        }

        /// <summary>
        /// Same rule for ranks: only earned ranks show a toast, with an icon picked by rank id.
        /// </summary>
        private void OnRankTapped(object sender, ItemTappedEventArgs args)
        {
            PlayerRank playerRank = args.Item as PlayerRank;
            if (playerRank != null && playerRank.IsEarned)
            {
                AppContext.Services.Navigation.ShowToast(playerRank.Name, string.Empty, RankIcons.GetRankIcon(playerRank.Id), playerRank.Id);
            }
        }

        /// <summary>
        /// Loads ranks the first time the ranks page (index 1) is opened while the list is empty. A
        /// later visit with items already present does not reload.
        /// </summary>
        private void OnCarouselPageChanged(int page)
        {
            if (page == 1 && playerState.PlayerRanks.Count == 0)
            {
                playerState.LoadRanks();
            }
        }

        /// <summary>
        /// Each call maps one watched state property to one handler below, and a reported change
        /// updates only the views that handler touches. Values that are read but not watched, such
        /// as MaxXP or ReferralCode, reach the views only when a listed handler or BuildView runs.
        /// </summary>
        private void BindProperties()
        {
            binder.BindProperty(PropertyNames.NameOf<PlayerViewModel>(p => p.LoadingRanksOrAchievements), this.OnLoadingChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.LastReferralRequestUtc), this.OnReferralRequestChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.RankName), this.OnRankNameChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.CurrentLevel), this.OnLevelChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.CurrentXP), this.OnExperienceChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.FactionId), this.OnFactionChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.TotalZonesCaptured), this.OnZonesCapturedChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.AtlantisIsGoldStatus), this.OnAtlantisStatusChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.LastWeekIsGoldStatus), this.OnLastWeekStatusChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.ThisWeekIsGoldStatus), this.OnThisWeekStatusChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.ImageUrl), this.OnImageUrlChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.IsInfected), this.OnInfectedChanged, true);
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.RankPoints), this.OnRankPointsChanged, true);
        }

        /// <summary>
        /// Switches the recruit page between entry mode, where the prompt, entry, submit and search
        /// controls are shown, and done mode, where only the stored referral code is shown in the
        /// same row.
        /// </summary>
        private void UpdateRecruiterSection()
        {
            if (playerState.ShowEnterRecruiter)
            {
                recruiterPromptLabel.IsVisible = true;
                recruiterEntry.IsVisible = true;
                submitRecruiterButton.IsVisible = true;
                searchRecruiterButton.IsVisible = true;
                referralCodeLabel.IsVisible = false;
            }
            else
            {
                recruiterPromptLabel.IsVisible = false;
                recruiterEntry.IsVisible = false;
                submitRecruiterButton.IsVisible = false;
                searchRecruiterButton.IsVisible = false;
                // The text is copied now, so later changes to ReferralCode show only after this
                // method runs again.
                referralCodeLabel.Text = playerState.ReferralCode;
                referralCodeLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Applies or clears the infected look. Both branches set every infection view, including
        /// the label margin, so switching the state back and forth leaves no stale visibility or
        /// spacing.
        /// </summary>
        private void UpdateInfectedState()
        {
            if (playerState.IsInfected)
            {
                infectedImage.ImageKind = ImageEnum.ICN_INFECTED;
                infectedLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
                infectedLabel.Text = SettingsStore.Instance.SettingValue44.ToUpper();
                infectedLabel.Margin = new Thickness(30.0, 0.0, 0.0, 0.0);
                infectedLabel.IsVisible = true;
                infectedImage.IsVisible = true;
                infectedHintLabel.IsVisible = true;
                webPortalLink.IsVisible = true;
            }
            else
            {
                infectedLabel.Text = string.Empty;
                infectedImage.ImageKind = ImageEnum.None;
                infectedLabel.Margin = new Thickness(0.0);
                infectedLabel.IsVisible = false;
                infectedImage.IsVisible = false;
                infectedHintLabel.IsVisible = false;
                webPortalLink.IsVisible = false;
            }
        }

        /// <summary>
        /// Picks a border color and small faction icon. Swarm is checked first, then Legion, then
        /// Faceless, so the first true flag wins. With no flag set, the borders use Primary1 and
        /// the icon keeps whatever kind it had before.
        /// </summary>
        private void UpdateFactionColors()
        {
            factionNameLabel.Text = playerState.FactionName;
            SkinColors color = SkinColors.Primary1;
            if (playerState.IsSwarm)
            {
                color = SkinColors.Swarm1;
                factionImage.ImageKind = ImageEnum.ICN_S_SM;
            }
            else if (playerState.IsLegion)
            {
                color = SkinColors.Legion1;
                factionImage.ImageKind = ImageEnum.ICN_L_SM;
            }
            else if (playerState.IsFaceless)
            {
                color = SkinColors.Faceless1;
                factionImage.ImageKind = ImageEnum.ICN_F_SM;
            }

            foreach (BoxView border in factionBorders)
            {
                border.Color = SkinColorPalette.GetSkinColor(color);
            }
        }

        private void OpenPlayerSearch()
        {
            // Only prepares the search page; OnPlayerSelected hides it again once a profile is
            // chosen.
            playerSearch.Initialize();
        }

        /// <summary>
        /// A null profile leaves the search page open. Otherwise the chosen codename goes into the
        /// entry and, through its binding, into EditReferralCode.
        /// </summary>
        private void OnPlayerSelected(PlayerProfile profile)
        {
            if (profile != null)
            {
                playerSearch.IsVisible = false;
                recruiterEntry.Text = profile.Codename;
            }
        }

        /// <summary>
        /// Locks the form and shows the pending notice before asking the state to verify the code.
        /// The lock is lifted only in OnReferralRequestChanged, when LastReferralRequestUtc
        /// changes.
        /// </summary>
        private void SubmitRecruiter()
        {
            recruiterEntry.IsEnabled = false;
            submitRecruiterButton.IsActive = false;
            searchRecruiterButton.IsActive = false;
            referralPendingLabel.IsVisible = true;
            playerState.VerifyReferralCode();
        }

        /// <summary>
        /// Slides the panel out, then asks navigation to open a panel keyed by this view's hash
        /// code.
        /// </summary>
        private void Close()
        {
            this.Refresh(0);
            AppContext.Services.Navigation.OpenPanel(base.GetHashCode());
        }

        internal void Refresh(int reason)
        {
            // Starts SlideOutAsync and passes ResetPosition as the callback to run after it; the
            // reason value plays no part.
            SafeTaskRunner.RunSafelyWithCallback(this.SlideOutAsync, this.ResetPosition);
        }

        private void OnLoadingChanged()
        {
            // The spinner is toggled only when the runtime platform differs from a string-table
            // value. Where they match, it keeps its initial hidden state.
            if (Device.RuntimePlatform != StringTable.GetString(27711))
            {
                loadingSpinner.IsVisible = playerState.LoadingRanksOrAchievements;
            }
        }

        /// <summary>
        /// Ends the pending state that SubmitRecruiter started: it hides the notice, unlocks the
        /// inputs, then chooses entry or code mode again, switching to the code if
        /// ShowEnterRecruiter is now false.
        /// </summary>
        private void OnReferralRequestChanged()
        {
            referralPendingLabel.IsVisible = false;
            recruiterEntry.IsEnabled = true;
            submitRecruiterButton.IsActive = true;
            searchRecruiterButton.IsActive = true;
            this.UpdateRecruiterSection();
        }

        private void OnRankNameChanged()
        {
            rankNameLabel.Text = playerState.RankName;
        }

        private void OnLevelChanged()
        {
            // Triggered by CurrentLevel but shows the formatted CurrentLevelText.
            levelLabel.Text = playerState.CurrentLevelText;
        }

        private void OnExperienceChanged()
        {
            // Triggered by CurrentXP only; MaxXP and XPBarWidth are read again at the same time.
            experienceBar.SecondaryText = NumberFormatter.FormatOrDefault(playerState.CurrentXP, 1, StringTable.GetString(27703));
            experienceBar.TertiaryText = NumberFormatter.FormatOrDefault(playerState.MaxXP, 1, StringTable.GetString(27703));
            experienceBar.Progress = playerState.XPBarWidth;
        }

        private void OnFactionChanged()
        {
            this.UpdateFactionColors();
        }

        private void OnZonesCapturedChanged()
        {
            zonesCapturedLabel.Text = playerState.TotalZonesCapturedText;
        }

        private void OnAtlantisStatusChanged()
        {
            // Atlantis status drives both the badge flag and the icon in the codename row.
            statusBadge.IsAtlantisVisible = playerState.AtlantisIsGoldStatus;
            atlantisImage.IsVisible = playerState.AtlantisIsGoldStatus;
        }

        private void OnLastWeekStatusChanged()
        {
            // Last week's status only changes the badge's gold look.
            statusBadge.IsGold = playerState.LastWeekIsGoldStatus;
        }

        private void OnThisWeekStatusChanged()
        {
            // This week's status shows the gold star both on the badge and beside the codename.
            statusBadge.IsGoldStarVisible = playerState.ThisWeekIsGoldStatus;
            goldStarImage.IsVisible = playerState.ThisWeekIsGoldStatus;
        }

        private void OnImageUrlChanged()
        {
            statusBadge.ImageSource = playerState.ImageUrl;
        }

        private void OnInfectedChanged()
        {
            this.UpdateInfectedState();
        }

        private void OnRankPointsChanged()
        {
            rankPointsLabel.Text = playerState.RankPointsText;
        }

        private async Task SlideOutAsync()
        {
            // Animates TranslationX to minus LayoutScale and TranslationY to 0 over 250 ms with
            // cubic easing, sliding the panel left.
            await this.TranslateTo(-App2.LayoutScale, 0.0, 250u, Easing.CubicInOut);
        }

        private void ResetPosition()
        {
            // Pins TranslationX at the same end value the animation targets, so the panel rests
            // there once the slide finishes.
            base.TranslationX = -App2.LayoutScale;
        }
    }
}
