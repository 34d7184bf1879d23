/*
 * Shows one mission record as a card in a fixed grid of nine rows and five columns, and animates
 * its bottom area between a countdown/claim state and a debrief message. InitializeLayout builds
 * every child once, in the constructor. Setting the Mission bindable property fills the icon,
 * labels and progress bar from the record, then queues RefreshState through PropertyNotifier. The
 * claim button sets the debrief text, queues ShowDebrief and asks the game state to collect a
 * mission. ShowDebrief and RefreshState each hand SafeTaskRunner an animated fade together with a
 * method that sets the same end state directly.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public class MissionView : Grid
    {
        /// <summary>
        /// The change callback routes every new value, including binding updates, through the
        /// Mission setter, which is where the child views are refreshed.
        /// </summary>
        public static readonly BindableProperty MissionProperty = BindableProperty.Create(
            "vV23ucvVvK",
            typeof(MissionRecord),
            typeof(MissionCard),
            null,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((MissionView)bindable).Mission = (MissionRecord)newValue);

        /// <summary>
        /// The same icon kind is used for every mission, whatever the record holds.
        /// </summary>
        private const ImageEnum MissionImage = (ImageEnum)121;

        private CachedImageView missionIcon;

        private Label actionLabel;

        private Label titleLabel;

        private Label descriptionLabel;

        private Label rewardQuantityLabel;

        private CachedImageView rewardIcon;

        private Label countdownLabel;

        /// <summary>
        /// Its Progress takes the record's percentage, and its secondary and tertiary texts take
        /// the current and target counts.
        /// </summary>
        private SplitProgressBar progressBar;

        /// <summary>
        /// Shares rows 6–7 with the countdown labels, the debrief label and the completed label,
        /// and is shown only while the mission state is CompletePendingDebrief.
        /// </summary>
        private ActionButton claimButton;

        /// <summary>
        /// Overlays rows 6–7 on a Background3 fill. It stays hidden until a claim is made, and
        /// RefreshState fades it out again.
        /// </summary>
        private Label debriefLabel;

        /// <summary>
        /// Has no initial IsVisible setting, so it shows until the first non-null Mission sets its
        /// visibility from the Complete3Star state.
        /// </summary>
        private Label completedLabel;

        /// <summary>
        /// Kept in a field, unlike the other fixed captions, because RefreshState and the fade
        /// methods hide and show it with the countdown and the claim button.
        /// </summary>
        private Label countdownCaptionLabel;

        public MissionView()
        {
            this.InitializeLayout();
        }

        private void InitializeLayout()
        {
            Grid.IGridList<View> children;
            // The vertical margin of 15 separates stacked cards.
            this.Margin = new Thickness(0.0, 15.0);

            // The two outer 1-unit columns hold the side borders. Content spans columns 1 to 3,
            // where the star column takes the remaining width.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Absolute)
                }
            };
            // Rows: action header, title, description, reward, a caption sized to one line of
            // default text, progress bar, countdown caption, countdown, and a 1-unit bottom
            // border.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(40.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(30.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(50.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(30.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(20.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(20.0, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(1.0, GridUnitType.Absolute)
                }
            };
            // In Grid.Children.Add(view, left, right, top, bottom) the right and bottom bounds are
            // exclusive. So Count - 1 to Count is the last column, here spanning every row as the
            // right border.
            children = this.Children;
            children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
                },
                this.ColumnDefinitions.Count - 1,
                this.ColumnDefinitions.Count,
                0,
                this.RowDefinitions.Count);

            // The left border is the first column across all rows.
            this.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
                },
                0,
                1,
                0,
                this.RowDefinitions.Count);

            // The bottom border is the last row across all columns.
            this.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
                },
                0,
                this.ColumnDefinitions.Count,
                this.RowDefinitions.Count - 1,
                this.RowDefinitions.Count);

            // The header row is styled in one of two ways depending on the runtime platform: a
            // filled box with four 1-unit edge lines, or a stretched image.
            if (Device.RuntimePlatform == StringTable.GetString(7507))
            {
                this.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary4)
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);

                // Each 1-unit edge box keeps its alignment to one side of the full-width header
                // cell, so together the four draw an outline around the Secondary4 fill.
                this.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                        WidthRequest = 1.0,
                        HorizontalOptions = LayoutOptions.Start
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);

                this.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                        WidthRequest = 1.0,
                        HorizontalOptions = LayoutOptions.End
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);

                this.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                        HeightRequest = 1.0,
                        VerticalOptions = LayoutOptions.Start
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);

                this.Children.Add(
                    new BoxView
                    {
                        Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                        HeightRequest = 1.0,
                        VerticalOptions = LayoutOptions.End
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);
            }
            else
            {
                // Aspect.Fill stretches the image across the whole header row, so it can distort.
                this.Children.Add(
                    new CachedImageView(false)
                    {
                        ImageKind = ImageEnum.BTN_PURCHASE,
                        Aspect = Aspect.Fill
                    },
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    1);
            }

            this.missionIcon = new CachedImageView(false)
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = 30.0,
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };

            // The icon and the action label share the same header cell. The label's 40-unit left
            // margin keeps its text clear of the 30-unit icon.
            this.Children.Add(this.missionIcon, 1, 4, 0, 1);

            this.actionLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Large,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.actionLabel.VerticalTextAlignment = TextAlignment.Center;
            this.actionLabel.Margin = new Thickness(40.0, 0.0, 0.0, 0.0);

            this.Children.Add(this.actionLabel, 1, 4, 0, 1);

            this.titleLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Medium,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.titleLabel.VerticalTextAlignment = TextAlignment.Center;
            // Titles longer than the row are cut at the end, because the row has a fixed height of
            // 30.
            this.titleLabel.LineBreakMode = LineBreakMode.TailTruncation;

            this.Children.Add(this.titleLabel, 1, 4, 1, 2);

            // A 1-unit Primary1 line along the bottom of the title row underlines the title.
            Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1.0, VerticalOptions = LayoutOptions.End
                },
                1,
                4,
                1,
                2);

            this.descriptionLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.Children.Add(this.descriptionLabel, 1, 4, 2, 3);

            // A fixed reward caption on the left of row 3. The quantity and icon below are placed
            // in column 3 of the same row.
            this.Children.Add(
                LabelFactory.CreateNamedLabel(
                    $"{SettingsStore.Instance.SettingText203.ToUpper()}{string.Empty}",
                    NamedSize.Default,
                    SkinColors.Foreground1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Center),
                1,
                4,
                3,
                4);

            this.rewardQuantityLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.End,
                TextAlignment.Center);

            // The 25-unit right margin leaves room for the 20-unit reward icon, which is
            // right-aligned in the same cell.
            this.rewardQuantityLabel.Margin = new Thickness(0.0, 0.0, 25.0, 0.0);

            this.Children.Add(this.rewardQuantityLabel, 3, 3);

            this.rewardIcon = new CachedImageView(false)
            {
                WidthRequest = 20.0,
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            this.Children.Add(this.rewardIcon, 3, 3);

            this.Children.Add(
                LabelFactory.CreateNamedLabel(
                    $"{SettingsStore.Instance.SettingText193}{string.Empty}",
                    NamedSize.Default,
                    SkinColors.Foreground1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Start),
                1,
                4,
                4,
                5);

            this.progressBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3)
            };

            this.Children.Add(this.progressBar, 1, 4, 5, 6);

            this.countdownCaptionLabel = LabelFactory.CreateNamedLabel(
                $"{SettingsStore.Instance.SettingText223}{string.Empty}",
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.Children.Add(this.countdownCaptionLabel, 1, 4, 6, 7);

            this.countdownLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.Children.Add(this.countdownLabel, 1, 4, 7, 8);

            // The button is right-aligned across rows 6–7, so the countdown texts stay readable on
            // its left.
            this.claimButton = new ActionButton
            {
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.End,
                Content = SettingsStore.Instance.Text107.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                ClickCommand = new RelayCommand(StringTable.GetString(7533), this.OnClaimClicked, null, null)
            };

            this.Children.Add(this.claimButton, 1, 4, 6, 8);

            this.debriefLabel = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Background3,
                TextAlignment.Center,
                TextAlignment.Center);

            // Starts hidden. ShowDebrief sets opacity 0 before showing it, so it can fade in.
            this.debriefLabel.IsVisible = false;

            this.Children.Add(this.debriefLabel, 1, 4, 6, 8);

            this.completedLabel = LabelFactory.CreateNamedLabel(
                SettingsStore.Instance.Text107.ToUpper(),
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Background3,
                TextAlignment.Center,
                TextAlignment.Center);

            // Added last, so among the overlays in rows 6–7 it is drawn on top.
            this.Children.Add(this.completedLabel, 1, 4, 6, 8);
        }

        /// <summary>
        /// The debrief text is set before anything is queued, so the label already has its text
        /// when ShowDebrief makes it visible.
        /// </summary>
        private void OnClaimClicked()
        {
            this.debriefLabel.Text = SettingsStore.Instance.SettingText173;
            // ShowDebrief is handed to PropertyNotifier.Notify with a label rather than called
            // here directly.
            AppContext.Services.PropertyNotifier.Notify(
                () =>
                {
                    this.ShowDebrief();
                },
                "Mission Claim Button");
            // Collects through the game state with an argument of 1; this method does not use the
            // mission record bound to this view.
            AppContext.GameState.Missions.CollectMission(1);
        }

        /// <summary>
        /// Fades out the countdown caption, claim button and countdown, then fades in the debrief
        /// label. This method does not wait on either task.
        /// </summary>
        private void ShowDebrief()
        {
            SafeTaskRunner.RunSafelyWithCallback(this.FadeOutElementsAsync, this.HideElements);
            // Opacity goes to 0 before the label is made visible, so it is not drawn at full
            // opacity before its fade starts.
            this.debriefLabel.Opacity = 0.0;
            this.debriefLabel.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInDebriefAsync, this.ShowDebriefImmediately);
        }

        /// <summary>
        /// Reverses ShowDebrief: it fades the debrief out and fades the bottom elements back in
        /// from opacity 0. The claim button is made visible again only for the
        /// CompletePendingDebrief state.
        /// </summary>
        private void RefreshState()
        {
            SafeTaskRunner.RunSafelyWithCallback(this.FadeOutDebriefAsync, this.HideDebriefImmediately);
            // Opacities are zeroed before the views are made visible, so the fade-in starts from
            // transparent instead of flashing fully drawn.
            this.countdownCaptionLabel.Opacity = 0.0;
            this.claimButton.Opacity = 0.0;
            this.countdownLabel.Opacity = 0.0;
            this.countdownCaptionLabel.IsVisible = true;
            // FadeOutElementsAsync may have hidden the button, so its visibility is recomputed
            // from the current record here.
            this.claimButton.IsVisible = this.Mission.MissionState == MissionStateEnum.CompletePendingDebrief;
            this.countdownLabel.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInElementsAsync, this.ShowElementsImmediately);
        }

        /// <summary>
        /// Bindings write through SetValue directly; the property-changed callback passes their
        /// value back through this setter, so the labels below update either way.
        /// </summary>
        public MissionRecord Mission
        {
            get
            {
                return (MissionRecord)this.GetValue(MissionProperty);
            }

            set
            {
                // A new value is stored first, and the callback brings it back here. Assigning null
                // clears the property but leaves the last shown texts in place.
                if (!Equals(this.GetValue(MissionProperty), value))
                {
                    this.SetValue(MissionProperty, value);
                    return;
                }
                if (value == null)
                    return;
                // Reached only on the second pass, once the stored value equals the one assigned,
                // so each non-null record updates the views once.
                this.missionIcon.ImageKind = MissionImage;
                this.actionLabel.Text = MissionActionLabels.GetActionLabel(value.Parameters.ActionEnum);
                this.titleLabel.Text = value.Parameters.Title;
                this.descriptionLabel.Text = value.Parameters.Description;
                // The quantity is formatted with 0 as its second argument, and the progress counts
                // below with 1. All three fall back to the same StringTable entry.
                this.rewardQuantityLabel.Text = NumberFormatter.FormatOrDefault(value.Parameters.ThreeStarRewardQty, 0, StringTable.GetString(7542));
                this.rewardIcon.ImageKind = value.Parameters.ThreeStarRewardImageEnum;
                this.progressBar.Progress = value.MissionProgressPercent;
                this.progressBar.SecondaryText = NumberFormatter.FormatOrDefault(value.CurrentCount, 1, StringTable.GetString(7542));
                this.progressBar.TertiaryText = NumberFormatter.FormatOrDefault(value.Parameters.TargetCount, 1, StringTable.GetString(7542));
                // The record supplies this text already formatted, and the view refreshes it only
                // when a Mission is assigned.
                this.countdownLabel.Text = value.TimeUntilMidnightUtcText;
                // The claim button and the completed label depend on different states, so at most
                // one of them is shown.
                this.claimButton.IsVisible = value.MissionState == MissionStateEnum.CompletePendingDebrief;
                this.completedLabel.IsVisible = value.MissionState == MissionStateEnum.Complete3Star;
                // RefreshState is queued through PropertyNotifier after the labels are filled. Its
                // fade then resets the debrief overlay and the bottom elements for the new record.
                AppContext.Services.PropertyNotifier.Notify(
                    () =>
                    {
                        this.RefreshState();
                    },
                    "Started MissionPageFragment");
            }
        }

        /// <summary>
        /// The three fades run together for 250 ms each. The views are hidden only after all three
        /// finish, so they drop out of input and layout once they are transparent.
        /// </summary>
        private async Task FadeOutElementsAsync()
        {
            await Task.WhenAll(
                this.countdownCaptionLabel.FadeTo(0.0, 250),
                this.claimButton.FadeTo(0.0, 250),
                this.countdownLabel.FadeTo(0.0, 250));
            this.countdownCaptionLabel.IsVisible = false;
            this.claimButton.IsVisible = false;
            this.countdownLabel.IsVisible = false;
        }

        /// <summary>
        /// Sets the same visibility end state as FadeOutElementsAsync, without animation.
        /// </summary>
        private void HideElements()
        {
            this.countdownCaptionLabel.IsVisible = false;
            this.countdownLabel.IsVisible = false;
            this.claimButton.IsVisible = false;
        }

        /// <summary>
        /// Uses a CubicInOut easing over 250 ms, while the element fades use the default easing.
        /// </summary>
        private async Task FadeInDebriefAsync()
        {
            await this.debriefLabel.FadeTo(1.0, 250, Easing.CubicInOut);
        }

        private void ShowDebriefImmediately()
        {
            this.debriefLabel.Opacity = 1.0;
        }

        /// <summary>
        /// The label is hidden once it reaches opacity 0.
        /// </summary>
        private async Task FadeOutDebriefAsync()
        {
            await this.debriefLabel.FadeTo(0.0, 250, Easing.CubicInOut);
            this.debriefLabel.IsVisible = false;
        }

        /// <summary>
        /// Opacity and visibility are set together, so a later ShowDebrief still starts its fade
        /// from transparent.
        /// </summary>
        private void HideDebriefImmediately()
        {
            this.debriefLabel.Opacity = 0.0;
            this.debriefLabel.IsVisible = false;
        }

        /// <summary>
        /// Fades back to full opacity the three views that RefreshState zeroed. The claim button
        /// fades even when it is hidden, so its opacity is 1 the next time it is shown.
        /// </summary>
        private async Task FadeInElementsAsync()
        {
            await Task.WhenAll(
                this.countdownCaptionLabel.FadeTo(1.0, 250),
                this.claimButton.FadeTo(1.0, 250),
                this.countdownLabel.FadeTo(1.0, 250));
        }

        /// <summary>
        /// Sets the same opacities that FadeInElementsAsync reaches, without animation.
        /// </summary>
        private void ShowElementsImmediately()
        {
            this.countdownCaptionLabel.Opacity = 1.0;
            this.countdownLabel.Opacity = 1.0;
            this.claimButton.Opacity = 1.0;
        }
    }
}
