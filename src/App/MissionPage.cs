/*
 * Shows one mission at a time from AppContext.GameState.Missions as a centered card: action and
 * title, description, three time/reward tiers, and buttons to start the mission or collect it
 * through a qredit-gated button. Setting Step to 1, 2 or 3 picks the daily, primary or secondary
 * mission and copies its parameters into labels and icons that BuildLayout creates once.
 * PropertyBinder handlers run the matching Show method again when that mission changes, and fade a
 * refresh banner in or out. After a mission response they hide the status banner and may navigate
 * away. Start and collect both show the status banner first and then pass Step to the view model;
 * the qredit path asks for confirmation only on its first use.
 */
namespace App
{
    using System.Diagnostics;
    using Zennorio.Client.Enums;
    using Zennorio.Client.Models.Svc;
    using Xamarin.Forms;

    /// <summary>
    /// Fills a proportional region of its AbsoluteLayout with one Grid that holds every control;
    /// the fields below keep the controls whose content changes with the selected mission.
    /// </summary>
    internal class MissionPage : AbsoluteLayout
    {
        /// <summary>
        /// Read by every Show method, by UpdateRefreshBanner and by the bound handlers; binder
        /// watches its property names.
        /// </summary>
        private MissionViewModel viewModel;
        /// <summary>
        /// Handlers are registered on it in BindViewModel, after the controls exist.
        /// </summary>
        private PropertyBinder binder;

        /// <summary>
        /// Both overlays take the faction read from the HUD in BuildLayout; the background one
        /// spans the whole grid, the header one only row 0.
        /// </summary>
        private ColorOverlayLayout backgroundOverlay;
        private ColorOverlayLayout headerOverlay;
        private Label actionLabel;
        private CachedImageView actionIcon;
        private Label titleLabel;
        private Label descriptionLabel;
        /// <summary>
        /// Each tier row has a time label in column 1, star icons in column 2, and a reward label
        /// plus reward icon sharing column 3.
        /// </summary>
        private Label threeStarTimeLabel;
        private CachedImageView threeStarRewardIcon;
        private Label threeStarRewardLabel;
        private Label twoStarTimeLabel;

        private CachedImageView twoStarRewardIcon;
        private Label twoStarRewardLabel;
        private Label oneStarTimeLabel;

        private CachedImageView oneStarRewardIcon;
        private Label oneStarRewardLabel;
        /// <summary>
        /// Covers rows 6 and 7 once a start or collect request is made; ShowStatusBanner fades it
        /// in and the LastMissionResponseUtc handler fades it out.
        /// </summary>
        private Label statusBanner;
        /// <summary>
        /// Spans rows 1 to 7, so while visible it lies over all mission content below the header.
        /// </summary>
        private Label refreshBanner;
        private ActionButton qreditButton;
        /// <summary>
        /// Takes the place of qreditButton in row 7; UpdateQreditButton keeps exactly one of the
        /// two visible.
        /// </summary>
        private Label qreditShortageLabel;
        /// <summary>
        /// Set on the first qredit click and never cleared in this class, so only that first click
        /// opens the confirmation dialog.
        /// </summary>
        private bool qreditConfirmShown;
        /// <summary>
        /// Stays 0 until the setter is used; 1, 2 and 3 select the daily, primary and secondary
        /// mission, and the same number is passed to CollectMission and StartMission.
        /// </summary>
        private int step;

        public int Step
        {
            get
            {
                return step;
            }

            set
            {
                // Stored before the dispatch below, because the Show methods and the bound
                // handlers read Step.
                step = value;

                // Runs on every assignment, so the refresh banner is matched to RefreshingMissions
                // again even when the value is unchanged or out of range.
                UpdateRefreshBanner();

                // Any other value matches no case, so the card keeps whatever mission was shown
                // last.
                switch (Step)
                {
                    case 1:
                        ShowDailyMission();

                        break;

                    case 2:
                        ShowPrimaryMission();
                        break;

                    case 3:
                        ShowSecondaryMission();
                        break;
                }
            }
        }

        internal MissionPage()
        {
            // Must be set before the binder is created and before BuildLayout, whose click
            // handlers read it.
            viewModel = AppContext.GameState.Missions;

            binder = new PropertyBinder(viewModel);

            // Layout comes before binding so the controls the handlers touch already exist when
            // any handler fires.
            BuildLayout();

            BindViewModel();
        }

        private void BuildLayout()
        {
            // Columns: 1-unit edges at 0 and 4, two auto columns for time text and stars, and star
            // column 3 taking the rest. Rows: 0 header, 1 title, 2 description, 3 to 5 the three-,
            // two- and one-star tiers, 6 qredit cost, 7 buttons.
            Grid grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                ColumnSpacing = 10,

                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                },

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(20) },
                    new RowDefinition { Height = new GridLength(50) },
                },
            };

            backgroundOverlay = new ColorOverlayLayout();
            headerOverlay = new ColorOverlayLayout();
            // Read once here, so a later faction change does not recolor these overlays.
            FactionEnum faction = (FactionEnum)AppContext.GameState.Hud.FactionId;

            backgroundOverlay.Faction = faction;
            headerOverlay.Faction = faction;

            // The four-number Add takes left, right, top and bottom, so this spans all 5 columns
            // and 8 rows; added first, it is drawn beneath every later child.
            grid.Children.Add(backgroundOverlay, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
            grid.Children.Add(headerOverlay, 0, grid.ColumnDefinitions.Count, 0, 1);

            // The icon and actionLabel share row 0 across columns 1 to 3; the label's 40-unit left
            // margin keeps its text clear of this 30-wide icon.
            actionIcon = new CachedImageView(false)
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(actionIcon, 1, 4, 0, 1);

            actionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            actionLabel.VerticalTextAlignment = TextAlignment.Center;
            actionLabel.Margin = new Thickness(40, 0, 0, 0);

            grid.Children.Add(actionLabel, 1, 4, 0, 1);

            titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            grid.Children.Add(titleLabel, 1, 4, 1, 2);
            // One-unit line at the bottom of the title row, drawn under the title text.
            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 1, 4, 1, 2);

            descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            grid.Children.Add(descriptionLabel, 1, 4, 2, 3);

            threeStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            // The two-number Add places a view in one cell as column, row: here column 1, row 3.
            grid.Children.Add(threeStarTimeLabel, 1, 3);

            // Three identical 20-wide stars share column 2 of row 3 with left margins 0, 25 and
            // 50, so they sit side by side in one cell; rows 4 and 5 repeat this with two stars
            // and one star.
            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                }

                    , 2, 3
            );

            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                    Margin = new Thickness(25, 0, 0, 0),
                }

                    , 2, 3
            );

            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                    Margin = new Thickness(50, 0, 0, 0),
                }

                    , 2, 3
            );

            threeStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
            // The right margin of 25 leaves room for the 20-wide reward icon aligned to the end of
            // the same cell.
            threeStarRewardLabel.Margin = new Thickness(0, 0, 25, 0);
            grid.Children.Add(threeStarRewardLabel, 3, 3);

            threeStarRewardIcon = new CachedImageView(false)
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(threeStarRewardIcon, 3, 3);

            twoStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);

            grid.Children.Add(twoStarTimeLabel, 1, 4);

            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                }

                    , 2, 4
            );

            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                    Margin = new Thickness(25, 0, 0, 0),
                }

                    , 2, 4
            );

            twoStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
            twoStarRewardLabel.Margin = new Thickness(0, 0, 25, 0);
            grid.Children.Add(twoStarRewardLabel, 3, 4);

            twoStarRewardIcon = new CachedImageView(false)
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(twoStarRewardIcon, 3, 4);

            oneStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            grid.Children.Add(oneStarTimeLabel, 1, 5);

            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20,
                }

                    , 2, 5
            );

            oneStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
            oneStarRewardLabel.Margin = new Thickness(0, 0, 25, 0);
            grid.Children.Add(oneStarRewardLabel, 3, 5);

            oneStarRewardIcon = new CachedImageView(false)
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };

            grid.Children.Add(oneStarRewardIcon, 3, 5);

            // Row 6 holds a small qredit icon and, 25 units to its right, cost text taken from the
            // string table.
            grid.Children.Add
            (
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_QREDIT_SM,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20,
                    HeightRequest = 20,
                }

                    , 1, 6
            );

            Label qreditCostLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(28507), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            qreditCostLabel.Margin = new Thickness(25, 0, 0, 0);
            grid.Children.Add(qreditCostLabel, 1, 6);

            // Runs CollectCurrentMission; whether it is visible at all is decided by
            // UpdateQreditButton.
            qreditButton = new ActionButton
            {
                VerticalOptions = LayoutOptions.Start,
                Content = SettingsStore.Instance.Setting5Text.ToUpper(),

                ClickCommand = new RelayCommand(StringTable.GetString(28521), () =>
                {
                    // The flag is set before the dialog opens, so even a declined dialog is not
                    // shown again. Example: click, cancel, click again, and the second click
                    // collects with no dialog.
                    bool confirmShown = qreditConfirmShown;

                    if (!confirmShown)
                    {
                        qreditConfirmShown = true;

                        // The dialog callback runs navigator.ScheduleLaunchCheck() before
                        // collecting, whether or not the player confirmed. A decline only skips
                        // CollectCurrentMission.
                        AppContext.Services.Navigation.SetContext(new ConfirmDialog(SettingsStore.Instance.SettingText383, SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, confirmed =>
                        {
                            INavigationService navigator = AppContext.Services.Navigation;

                            navigator.ScheduleLaunchCheck();

                            if (confirmed)
                            {
                                CollectCurrentMission();
                            }
                        }));

                        return;
                    }

                    // Reached on every click after the first.
                    CollectCurrentMission();
                }),
            };

            grid.Children.Add(qreditButton, 1, 7);

            qreditShortageLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText343, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            qreditShortageLabel.IsVisible = false;
            // Spans columns 1 and 2 of row 7, where the qredit button sits, and is visible only
            // while that button is hidden.
            grid.Children.Add(qreditShortageLabel, 1, 3, 7, 8);

            // Sits at the end of columns 2 and 3 in row 7; unlike the qredit button, nothing here
            // changes its visibility.
            ActionButton startButton = new ActionButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Content = SettingsStore.Instance.StartMissionText.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),

                ClickCommand = new RelayCommand(StringTable.GetString(28527), () =>
                {
                    StartCurrentMission();
                }),
            };

            grid.Children.Add(startButton, 2, 4, 7, 8);

            statusBanner = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Background3, TextAlignment.Center, TextAlignment.Center);
            statusBanner.IsVisible = false;
            statusBanner.Margin = new Thickness(0, 0, 0, 5);
            // Added after the buttons and spanning rows 6 and 7, so while visible it is drawn over
            // the qredit row and both buttons.
            grid.Children.Add(statusBanner, 1, 4, 6, 8);

            refreshBanner = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Background3, TextAlignment.Center, TextAlignment.Center);
            refreshBanner.IsVisible = false;
            refreshBanner.Margin = new Thickness(0, 0, 0, 5);
            // Added after every content control so it is drawn above rows 1 to 7 while visible.
            grid.Children.Add(refreshBanner, 1, 4, 1, 8);

            // Closing only schedules a launch check, the same call the confirm dialog makes on
            // either answer.
            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(28496), () =>
                {
                    AppContext.Services.Navigation.ScheduleLaunchCheck();
                }),
            };

            // Last child and spanning every cell, so it is drawn above everything else in the
            // grid.
            grid.Children.Add(closeButton, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);

            // With AbsoluteLayoutFlags.All every value is proportional: centered at 0.5, 0.5 and
            // taking 90% of the width and 80% of the height.
            Children.Add(grid, new Rectangle(0.5, 0.5, 0.9, 0.8), AbsoluteLayoutFlags.All);
        }

        private void BindViewModel()
        {
            // Each mission handler redraws only when its mission is the one Step selects, so
            // changes to the other two missions leave the card as it is.
            binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(model => model.DailyMission),

            () =>
            {
                if (Step == 1)
                {
                    ShowDailyMission();
                }
            }, true);

            binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(model => model.PrimaryMission),

            () =>
            {
                if (Step == 2)
                {
                    ShowPrimaryMission();
                }
            }, true);

            binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(model => model.SecondaryMission),

            () =>
            {
                if (Step == 3)
                {
                    ShowSecondaryMission();
                }
            }, true);

            // Keeps the refresh banner matched to the flag between Step changes; the Step setter
            // calls the same method.
            binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(model => model.RefreshingMissions),

            () =>
            {
                UpdateRefreshBanner();
            }, true);

            // A new response time closes the pending start or collect request: the status banner
            // fades to 0 over 250 ms and is then hidden, and the second delegate sets that same
            // end state directly.
            binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(model => model.LastMissionResponseUtc),

            () =>
            {
                AppContext.Services.PropertyNotifier.Notify(() =>
                {
                    SafeTaskRunner.RunSafelyWithCallback(async () =>
                    {
                        global::System.Threading.Tasks.Task<bool> fade = statusBanner.FadeTo(0, 250, Easing.CubicInOut);

                        await fade;

                        statusBanner.IsVisible = false;
                    },

                    () => { statusBanner.Opacity = 0; statusBanner.IsVisible = false; });
                }, StringTable.GetString(28608));

                // For the primary or secondary step whose mission is now Active, navigation is
                // asked to switch using this instance's hash code. The daily step never navigates
                // here. Example: Step 2 with PrimaryMission.MissionState Active calls SetPage.
                if (Step == 2)
                {
                    if (viewModel.PrimaryMission != null)
                    {
                        if (viewModel.PrimaryMission.MissionState == MissionStateEnum.Active)
                        {
                            AppContext.Services.Navigation.SetPage(GetHashCode());

                            return;
                        }
                    }
                }

                if (Step == 3)
                {
                    if (viewModel.SecondaryMission != null)
                    {
                        if (viewModel.SecondaryMission.MissionState == MissionStateEnum.Active)
                        {
                            AppContext.Services.Navigation.SetPage(GetHashCode());
                        }
                    }
                }
            }, true);
        }

        /// <summary>
        /// Fading in forces opacity to 0 before the banner becomes visible, so it animates up from
        /// transparent. Fading out hides the banner only after the 250 ms animation ends. The
        /// second delegates set each end state directly.
        /// </summary>
        private void UpdateRefreshBanner()
        {
            if (viewModel.RefreshingMissions)
            {
                // The text is assigned at once, outside the notifier call that shows the banner.
                refreshBanner.Text = SettingsStore.Instance.SettingText323.ToUpper();

                AppContext.Services.PropertyNotifier.Notify(() =>
                {
                    refreshBanner.Opacity = 0;
                    refreshBanner.IsVisible = true;

                    SafeTaskRunner.RunSafelyWithCallback(async () =>
                    {
                        global::System.Threading.Tasks.Task<bool> fade = refreshBanner.FadeTo(1, 250, Easing.CubicInOut);

                        await fade;
                    },

                    () => { refreshBanner.Opacity = 1; });
                }, StringTable.GetString(28519));
            }
            else
            {
                AppContext.Services.PropertyNotifier.Notify(() =>
                {
                    SafeTaskRunner.RunSafelyWithCallback(async () =>
                    {
                        global::System.Threading.Tasks.Task<bool> fade = refreshBanner.FadeTo(0, 250, Easing.CubicInOut);

                        await fade;

                        refreshBanner.IsVisible = false;
                    },

                    () => { refreshBanner.Opacity = 0; refreshBanner.IsVisible = false; });
                }, StringTable.GetString(28554));
            }
        }

        /// <summary>
        /// Does nothing when DailyMission or its Parameters is null, so the card keeps the previous
        /// mission's text and icons.
        /// </summary>
        private void ShowDailyMission()
        {
            if (viewModel.DailyMission != null)
            {
                MissionParams parameters = viewModel.DailyMission.Parameters;

                if (parameters != null)
                {
                    actionLabel.Text = MissionActionLabels.GetActionLabel(viewModel.DailyMission.Parameters.ActionEnum);
                    titleLabel.Text = viewModel.DailyMission.Parameters.Title;
                    threeStarTimeLabel.Text = viewModel.DailyMission.Parameters.ThreeStarTimespanText;
                    // All three reward labels pass the same string-table entry as the last
                    // argument; the primary and secondary versions each use an entry of their own.
                    threeStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.DailyMission.Parameters.ThreeStarRewardQty, 0, StringTable.GetString(28560));
                    oneStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.DailyMission.Parameters.OneStarRewardQty, 0, StringTable.GetString(28560));
                    descriptionLabel.Text = viewModel.DailyMission.Parameters.Description;
                    twoStarTimeLabel.Text = viewModel.DailyMission.Parameters.TwoStarTimespanText;
                    // Daily missions always use the fixed daily icon, while primary and secondary
                    // missions look theirs up from ActionEnum.
                    actionIcon.ImageKind = ImageEnum.ICN_DAILY;
                    oneStarRewardIcon.ImageKind = viewModel.DailyMission.Parameters.OneStarRewardImageEnum;
                    threeStarRewardIcon.ImageKind = viewModel.DailyMission.Parameters.ThreeStarRewardImageEnum;
                    twoStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.DailyMission.Parameters.TwoStarRewardQty, 0, StringTable.GetString(28560));
                    twoStarRewardIcon.ImageKind = viewModel.DailyMission.Parameters.TwoStarRewardImageEnum;

                    // Qredit visibility is worked out again only when a mission with parameters is
                    // shown; this page binds nothing to the HUD balance.
                    UpdateQreditButton();
                }
            }
        }

        /// <summary>
        /// Same steps as ShowDailyMission, reading PrimaryMission and taking the action icon from
        /// MissionIcons.
        /// </summary>
        private void ShowPrimaryMission()
        {
            if (viewModel.PrimaryMission != null)
            {
                MissionParams parameters = viewModel.PrimaryMission.Parameters;

                if (parameters != null)
                {
                    actionLabel.Text = MissionActionLabels.GetActionLabel(viewModel.PrimaryMission.Parameters.ActionEnum);
                    titleLabel.Text = viewModel.PrimaryMission.Parameters.Title;
                    threeStarTimeLabel.Text = viewModel.PrimaryMission.Parameters.ThreeStarTimespanText;
                    threeStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.PrimaryMission.Parameters.ThreeStarRewardQty, 0, StringTable.GetString(28562));
                    oneStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.PrimaryMission.Parameters.OneStarRewardQty, 0, StringTable.GetString(28562));
                    descriptionLabel.Text = viewModel.PrimaryMission.Parameters.Description;
                    twoStarTimeLabel.Text = viewModel.PrimaryMission.Parameters.TwoStarTimespanText;
                    actionIcon.ImageKind = MissionIcons.GetMissionIcon(viewModel.PrimaryMission.Parameters.ActionEnum);
                    oneStarRewardIcon.ImageKind = viewModel.PrimaryMission.Parameters.OneStarRewardImageEnum;
                    threeStarRewardIcon.ImageKind = viewModel.PrimaryMission.Parameters.ThreeStarRewardImageEnum;
                    twoStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.PrimaryMission.Parameters.TwoStarRewardQty, 0, StringTable.GetString(28562));
                    twoStarRewardIcon.ImageKind = viewModel.PrimaryMission.Parameters.TwoStarRewardImageEnum;

                    UpdateQreditButton();
                }
            }
        }

        /// <summary>
        /// Same steps as ShowPrimaryMission, reading SecondaryMission and using its own
        /// string-table entry for the reward texts.
        /// </summary>
        private void ShowSecondaryMission()
        {
            if (viewModel.SecondaryMission != null)
            {
                MissionParams parameters = viewModel.SecondaryMission.Parameters;

                if (parameters != null)
                {
                    actionLabel.Text = MissionActionLabels.GetActionLabel(viewModel.SecondaryMission.Parameters.ActionEnum);
                    titleLabel.Text = viewModel.SecondaryMission.Parameters.Title;
                    threeStarTimeLabel.Text = viewModel.SecondaryMission.Parameters.ThreeStarTimespanText;
                    threeStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.SecondaryMission.Parameters.ThreeStarRewardQty, 0, StringTable.GetString(28564));
                    oneStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.SecondaryMission.Parameters.OneStarRewardQty, 0, StringTable.GetString(28564));
                    descriptionLabel.Text = viewModel.SecondaryMission.Parameters.Description;
                    twoStarTimeLabel.Text = viewModel.SecondaryMission.Parameters.TwoStarTimespanText;
                    actionIcon.ImageKind = MissionIcons.GetMissionIcon(viewModel.SecondaryMission.Parameters.ActionEnum);
                    oneStarRewardIcon.ImageKind = viewModel.SecondaryMission.Parameters.OneStarRewardImageEnum;
                    threeStarRewardIcon.ImageKind = viewModel.SecondaryMission.Parameters.ThreeStarRewardImageEnum;
                    twoStarRewardLabel.Text = NumberFormatter.FormatOrDefault(viewModel.SecondaryMission.Parameters.TwoStarRewardQty, 0, StringTable.GetString(28564));
                    twoStarRewardIcon.ImageKind = viewModel.SecondaryMission.Parameters.TwoStarRewardImageEnum;

                    UpdateQreditButton();
                }
            }
        }

        /// <summary>
        /// Compares the HUD balance to 10000. A balance of 10000 or more shows the button; 9999
        /// hides it and shows qreditShortageLabel instead.
        /// </summary>
        private void UpdateQreditButton()
        {
            if (AppContext.GameState.Hud.Qredits >= 10000)
            {
                qreditButton.IsVisible = true;
                qreditShortageLabel.IsVisible = false;
            }
            else
            {
                qreditButton.IsVisible = false;
                qreditShortageLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// The banner text and its fade-in are set up before the Step check, so they happen for any
        /// Step. With Step 1 to 3 the view model collects that mission. With Step 0 or below
        /// nothing is sent, and an attached debugger breaks here.
        /// </summary>
        private void CollectCurrentMission()
        {
            statusBanner.Text = SettingsStore.Instance.SettingText333.ToUpper();

            AppContext.Services.PropertyNotifier.Notify(ShowStatusBanner, StringTable.GetString(28566));

            if (Step > 0)
            {
                viewModel.CollectMission(Step);
            }
            else if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Works like CollectCurrentMission with different banner text, calling StartMission(Step)
        /// instead.
        /// </summary>
        private void StartCurrentMission()
        {
            statusBanner.Text = SettingsStore.Instance.SettingText303.ToUpper();

            AppContext.Services.PropertyNotifier.Notify(ShowStatusBanner, StringTable.GetString(28605));

            if (Step > 0)
            {
                viewModel.StartMission(Step);
            }
            else if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Opacity is reset to 0 before showing, so a banner still visible from an earlier request
        /// fades in again from transparent over 250 ms; the second delegate sets full opacity
        /// directly.
        /// </summary>
        private void ShowStatusBanner()
        {
            statusBanner.Opacity = 0;
            statusBanner.IsVisible = true;

            SafeTaskRunner.RunSafelyWithCallback(async () =>
            {
                global::System.Threading.Tasks.Task<bool> fade = statusBanner.FadeTo(1, 250, Easing.CubicInOut);

                await fade;
            },

            () => { statusBanner.Opacity = 1; });
        }
    }
}
