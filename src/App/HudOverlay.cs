/*
 * Shows a full-width overlay panel with two swipe choices in random order and a countdown. A
 * change to the player's scope-reset time starts it, and it rebuilds at most once a minute.
 * Refresh builds the panel when none exists, and BuildOverlay fills the slots through
 * ShuffleChoices and starts a repeating action that drives OnTick. Either swipe, or the countdown
 * running out, cancels that action and calls Collapse, which throws the panel away so the next
 * Refresh builds it again. Whether countdownAction is null is the shared sign of whether a
 * countdown is still live.
 */
using System;
using System.Diagnostics;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
    internal class HudOverlay : AbsoluteLayout
    {
        private readonly PlayerState player;
        /// <summary>
        /// Created in the constructor and used by BindPlayerState, so it must exist before that
        /// call.
        /// </summary>
        private PropertyBinder binder;
        /// <summary>
        /// Null means no overlay is built; Refresh tests this and Collapse resets it.
        /// </summary>
        private Grid panel;
        private SwipeToDismissView robotChoice;
        private SwipeToDismissView profileChoice;
        private Label countdownLabel;
        /// <summary>
        /// Starts at 15 in BuildOverlay and counts down by one on each tick that still has time
        /// left.
        /// </summary>
        private int secondsLeft;
        /// <summary>
        /// Non-null only while a countdown is live; the swipe handlers clear it after cancelling,
        /// so the next build creates a fresh action.
        /// </summary>
        private IScheduledAction countdownAction;
        private ContentView topSlot;
        private ContentView bottomSlot;
        private Random random;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first Refresh always passes the one-minute check.
        /// </summary>
        private DateTime lastShown;
        /// <summary>
        /// Guards ShuffleChoices against running again while it is already rebuilding the choices.
        /// </summary>
        private bool shuffling;
        /// <summary>
        /// Counts ticks that arrive after time ran out with no live countdown.
        /// </summary>
        private int missedTicks;

        internal HudOverlay()
        {
            this.player = AppContext.GameState.Hud;
            this.binder = new PropertyBinder(this.player);
            this.BindPlayerState();
        }

        internal void Refresh()
        {
            // Runs only if the last accepted refresh is more than a minute old. Once it passes,
            // the navigation call below runs even when the panel already exists; only the build is
            // skipped.
            if (this.lastShown < DateTime.UtcNow.AddMinutes(-1d))
            {
                this.lastShown = DateTime.UtcNow;
                switch (panel)
                {
                    case null:
                        this.BuildOverlay();
                        break;
                }
                AppContext.Services.Navigation.NavigateWithResult(NavPages.ScopeReset, this, null);
            }
        }

        private void BuildOverlay()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            InputTransparent = false;
            panel = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Absolute) }
                },
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) } }
            };
            // The 1-unit rows above and below the content get solid bars, so the panel reads as a
            // framed band.
            panel.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 0);
            panel.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 2);

            StackLayout layout = new StackLayout { Spacing = 15, Padding = new Thickness(15.0) };
            topSlot = new ContentView();
            layout.Children.Add(topSlot);
            layout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });
            Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting58Text2.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            layout.Children.Add(titleLabel);
            countdownLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            layout.Children.Add(countdownLabel);
            layout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });
            bottomSlot = new ContentView();
            layout.Children.Add(bottomSlot);
            panel.Children.Add(layout, 0, 1);

            this.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new RelayCommand(StringTable.GetString(25199), new Action(this.OnTapped), null, null)
            });

            // The slots must already exist here, because ShuffleChoices writes its views into
            // them.
            this.ShuffleChoices();
            secondsLeft = 15;
            // The label shows 15 before any tick. The first tick shows 15 again and only then
            // lowers it to 14, so the value reaches 0 after sixteen ticks and the seventeenth tick
            // ends the countdown.
            countdownLabel.Text = SettingsStore.Instance.Setting6Text.ToUpper() + StringTable.GetString(25194) + secondsLeft.ToString();

            if (countdownAction == null)
            {
                countdownAction = AppContext.Services.PropertyNotifier.CreateAction(1, 0, StringTable.GetString(25191));
            }
            // The action is scheduled on every build, including when an existing action object is
            // reused.
            countdownAction.Schedule(new Action(this.OnTick));

            // The vertical position is proportional: Next(100) / 100.0 gives 0.00 to 0.99. For
            // example, 37 places the panel at 0.37 of the free height, and the width spans the
            // whole overlay.
            this.Children.Add(this.panel, new Rectangle(0.0, new Random(DateTime.UtcNow.Millisecond).Next(100) / 100.0, 1.0, AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            this.IsVisible = true;
            this.panel.IsVisible = true;
        }

        private void OnTapped()
        {
        }

        private void ShuffleChoices()
        {
            if (this.shuffling)
            {
                return;
            }
            this.shuffling = true;
            // Disposes and forgets any previous pair of choices before new ones are created.
            this.DisposeChoices();
            profileChoice = new SwipeToDismissView((int)(App2.ReferenceWidth * 0.12))
            {
                CanvasColor = SkinColorPalette.GetSkinColor(SkinColors.Background2),
                AccentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                ContentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                SwipeAction = new Action(this.OnProfileSwiped),
                Title = SettingsStore.Instance.Setting60Text2,
                LabelColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2),
                ContentWidth = App2.LayoutScale * 0.2,
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_PROFILE_NEG, Margin = new Thickness(10.0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, HeightRequest = 35.0 }
            };
            robotChoice = new SwipeToDismissView((int)(App2.ReferenceWidth * 0.12))
            {
                CanvasColor = SkinColorPalette.GetSkinColor(SkinColors.Background2),
                AccentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                ContentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                SwipeAction = new Action(this.OnRobotSwiped),
                Title = SettingsStore.Instance.Setting59Text2,
                LabelColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground2),
                ContentWidth = App2.LayoutScale * 0.2,
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_ROBOT_NEG, Margin = new Thickness(10.0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, HeightRequest = 35.0 }
            };
            this.random = new Random(DateTime.UtcNow.Millisecond);
            // Next(2) gives 0 or 1, so each order is equally likely. A 0 puts the profile choice
            // on top and the robot choice below.
            if (random.Next(2) <= 0)
            {
                bottomSlot.Content = robotChoice;
                topSlot.Content = profileChoice;
            }
            else
            {
                topSlot.Content = robotChoice;
                bottomSlot.Content = profileChoice;
            }
            this.shuffling = false;
        }

        private void DisposeChoices()
        {
            if (profileChoice != null)
            {
                profileChoice.Dispose();
            }
            profileChoice = null;
            if (robotChoice != null)
            {
                robotChoice.Dispose();
            }
            robotChoice = null;
        }

        private void OnTick()
        {
            // While time remains, each tick redraws the label with the current value and then
            // decrements it.
            if (secondsLeft > 0)
            {
                countdownLabel.Text = SettingsStore.Instance.Setting6Text.ToUpper() + StringTable.GetString(25226) + secondsLeft.ToString();
                secondsLeft--;
                return;
            }
            // Once time is up and a countdown is still live, it ends the same way as a swipe on
            // the robot choice. That call clears countdownAction, so later ticks fall through to
            // the missed-tick count.
            if (countdownAction != null)
            {
                this.OnRobotSwiped();
                return;
            }
            this.missedTicks++;
            if (this.missedTicks > 2)
            {
                Debugger.Break();
            }
        }

        private void OnRobotSwiped()
        {
            // The flag is captured before the action is cleared. The ShowInterstitial() call then
            // runs only when this call actually stopped a live countdown.
            bool countdownWasRunning = countdownAction != null;
            if (countdownWasRunning)
            {
                countdownAction.Cancel();
                countdownAction = null;
            }
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            this.Collapse(0);
            if (countdownWasRunning)
            {
                AppContext.Services.Navigation.ShowInterstitial();
            }
            AppContext.Services.MapPins.JitterCenter();
        }

        private void OnProfileSwiped()
        {
            // Cancels only a live countdown, and hides the panel directly. Collapse below hides
            // both views again in any case.
            if (countdownAction != null)
            {
                countdownAction.Cancel();
                countdownAction = null;
                this.panel.IsVisible = false;
                this.IsVisible = false;
            }
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            this.Collapse(0);
        }

        private void BindPlayerState()
        {
            // Ties changes of LastScopeResetUtc to OnScopeResetChanged, which sends them through
            // the throttled Refresh.
            binder.BindProperty(PropertyNames.NameOf<PlayerState>(p => p.LastScopeResetUtc), new Action(this.OnScopeResetChanged), true);
        }

        internal void Collapse(int mode)
        {
            // Disposes the choice views, then nulls the panel so the next accepted Refresh goes
            // through BuildOverlay again.
            this.DisposeChoices();
            this.panel.IsVisible = false;
            panel = null;
            this.IsVisible = false;
        }

        private void OnScopeResetChanged()
        {
            this.Refresh();
        }
    }
}
