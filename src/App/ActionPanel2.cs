/*
 * Builds a bordered status panel that reports location state, lets the user start location
 * services, and then polls until a fresh fix arrives or the poll limit is reached. BuildLayout
 * creates the grid and the controls, shows the first status through UpdateStatus, and only then
 * creates pollAction. HandleStart schedules HandleTick on pollAction, and each tick refreshes the
 * labels. HandleTick, HandleDismiss and Dispose each cancel the same pollAction. pollCount is
 * shared between HandleStart, which resets it, and HandleTick, which increments it.
 */
using Zennorio.Client;
using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    public class ActionPanel2 : AbsoluteLayout, IDisposable
    {
        Label messageLabel;
        ActionButton startButton;
        /// <summary>
        /// Created at the end of BuildLayout, so it is non-null after construction until Dispose
        /// sets it to null.
        /// </summary>
        IScheduledAction pollAction;
        Label statusLabel;
        Label detailLabel;
        /// <summary>
        /// Counts the ticks that ended without a fresh fix since the last start. HandleTick uses it
        /// to stop polling.
        /// </summary>
        int pollCount;

        public ActionPanel2()
        {
            BuildLayout();
        }

        void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            // The grid has three columns and seven rows. The 1-unit outer columns and rows hold
            // the border lines, so all content sits in column 1.
            var grid = new Grid()
            {
                ColumnSpacing = 10,
                RowSpacing = 10,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },      // DIVIDER TOP
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(70, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }       // DIVIDER BOTTOM
                }
            };

            // The four BoxViews draw the border. Their spans come from the definition counts, so
            // adding rows or columns keeps the border on the outer edges.
            grid.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                },
                0, grid.ColumnDefinitions.Count, 0, 1);

            grid.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                },
                0, grid.ColumnDefinitions.Count, grid.RowDefinitions.Count - 1, grid.RowDefinitions.Count);

            grid.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                },
                0, 1, 0, grid.RowDefinitions.Count);

            grid.Children.Add(
                new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                },
                grid.ColumnDefinitions.Count - 1, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);

            var closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(25150), new Action(HandleDismiss), null, null)
            };

            // Spans columns 1–2 and rows 0–1, so the button overlaps the top and right border
            // cells.
            grid.Children.Add(closeButton, 1, 3, 0, 2);

            grid.Children.Add(
                new CachedImageView(false)
                {
                    ImageKind = ImageEnum.DIVIDER1,
                    Aspect = Aspect.AspectFill
                },
                1, 3);

            statusLabel = LabelFactory.CreateNamedLabel(
                    string.Empty,
                    NamedSize.Large,
                    SkinColors.Foreground1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Center);

            detailLabel = LabelFactory.CreateNamedLabel(
                    string.Empty,
                    NamedSize.Small,
                    SkinColors.Primary1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Start);

            // The status label goes in row 2, which is fixed at 35 units high. The detail label
            // goes in row 4, which sizes to its text.
            grid.Children.Add(statusLabel, 1, 2);
            grid.Children.Add(detailLabel, 1, 4);

            // The button must exist before UpdateStatus runs at the end of the layout, because
            // UpdateStatus sets its IsVisible.
            startButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingText076,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 15),
                ClickCommand = new RelayCommand(StringTable.GetString(25141), new Action(HandleStart), null, null)
            };

            messageLabel = LabelFactory.CreateNamedLabel(
                    string.Empty,
                    NamedSize.Medium,
                    SkinColors.Foreground1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Start);

            messageLabel.HorizontalTextAlignment = TextAlignment.Center;
            messageLabel.VerticalTextAlignment = TextAlignment.Center;
            messageLabel.LineBreakMode = LineBreakMode.WordWrap;
            messageLabel.Text = SettingsStore.Instance.SettingText077;
            messageLabel.IsVisible = false;

            // The button and the message share the cell in row 5. HandleStart and HandleTick
            // switch which of the two is visible.
            grid.Children.Add(startButton, 1, 5);
            grid.Children.Add(messageLabel, 1, 5);

            UpdateStatus();

            // The grid is centred and takes 90% of the panel width. Its height follows its
            // content.
            Children.Add(
                grid,
                new Rectangle(0.5, 0.5, 0.9, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            pollAction = AppContext.Services.PropertyNotifier.CreateAction(1, 0, StringTable.GetString(25120));
        }

        void UpdateStatus()
        {
            // The checks run in order: a fresh fix wins over providers being off. The else branch
            // changes only the text and leaves the start button's visibility unchanged.
            if (AppContext.Services.Location.HasFreshFix)
            {
                statusLabel.Text = SettingsStore.Instance.SettingText533.ToUpper();
                detailLabel.Text = string.Empty;
                startButton.IsVisible = false;
            }
            else if (AppContext.Services.Location.AreLocationProvidersOff)
            {
                statusLabel.Text = SettingsStore.Instance.Setting44Value.ToUpper();
                detailLabel.Text = SettingsStore.Instance.SettingValue71.ToUpper();
                startButton.IsVisible = false;
            }
            else
            {
                statusLabel.Text = SettingsStore.Instance.Setting45Value.ToUpper();
                detailLabel.Text = SettingsStore.Instance.SettingText553.ToUpper();
            }
        }

        /// <summary>
        /// The message replaces the start button while location starts. pollCount is reset before
        /// scheduling, so a repeated start gets the full number of ticks.
        /// </summary>
        void HandleStart()
        {
            messageLabel.IsVisible = true;
            startButton.IsVisible = false;
            AppContext.Services.Location.Start();
            pollCount = 0;
            pollAction.Schedule(new Action(HandleTick));
        }

        void HandleTick()
        {
            UpdateStatus();

            // Without a fix, ticks with pollCount 0 to 4 only increment it. For example, five
            // ticks raise it to 5, and a sixth tick without a fix falls through and stops polling.
            if (!AppContext.Services.Location.HasFreshFix && pollCount < 5)
            {
                pollCount++;
                return;
            }

            messageLabel.IsVisible = false;
            // The start button comes back only if the polling ended without a fresh fix. It stays
            // hidden when polling ended because a fix arrived.
            startButton.IsVisible = !AppContext.Services.Location.HasFreshFix;
            pollAction.Cancel();
        }

        /// <summary>
        /// Polling is cancelled before the launch check is scheduled, so no tick updates the panel
        /// after it is dismissed.
        /// </summary>
        public void HandleDismiss()
        {
            pollAction.Cancel();
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// pollAction is set to null after cancelling, so it must not be used after Dispose.
        /// </summary>
        public void Dispose()
        {
            try
            {
                pollAction.Cancel();
                pollAction = null;
            }
            catch (Exception)
            {
                // Any exception during cancel is swallowed. It only breaks into an attached
                // debugger.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
