/*
 * Builds and refreshes the panel's on-screen weapon status: a framed grid of health and weapon
 * bars, image buttons with a bottom progress strip, weapon images, and the text and progress of
 * each gun and shield. Most event methods follow one pattern: they create a small helper, give it
 * this panel (as Owner or Panel) and the round or stats data, then pass one of its methods as an
 * Action to PropertyNotifier.Notify with a key from StringTable. Because a new helper is created
 * on each call, every registered action keeps its own data. Dispose resets shooter state, disposes
 * anchor and unbinds controller, leaving controller null.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public partial class WeaponPanel : Grid, IDisposable
    {
        /// <summary>
        /// The helper holds the panel and stats so that Refresh has both when it runs, since an
        /// Action takes no arguments.
        /// </summary>
        private void SubscribeCannonEvents(ShooterStats stats)
        {
            var refresher = new HealthRefresher();
            refresher.Owner = this;
            refresher.Stats = stats;
            AppContext.Services.PropertyNotifier.Notify(new Action(refresher.Refresh), StringTable.GetString(31442));
        }

        private void RunStartupTasks()
        {
            // RunStartupTasks does not await the fade: it hands FadeOutOverlays as a Func<Task>
            // and ResetOverlayOpacity as the callback to SafeTaskRunner, then returns.
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(FadeOutOverlays), new Action(ResetOverlayOpacity));
        }

        private void SubscribeLaserEvents(ShooterStats stats)
        {
            var applier = new StatsApplier();
            applier.Owner = this;
            applier.Stats = stats;
            // This follows the same pattern as SubscribeCannonEvents, but with a StatsApplier and
            // a different key.
            AppContext.Services.PropertyNotifier.Notify(new Action(applier.Apply), StringTable.GetString(31461));
        }

        private void SubscribeElectEvents(ShooterStats stats)
        {
            var applier = new StatusApplier();
            applier.Owner = this;
            applier.Stats = stats;
            // This uses a StatusApplier rather than a StatsApplier, and a separate key.
            AppContext.Services.PropertyNotifier.Notify(new Action(applier.Apply), StringTable.GetString(31500));
        }

        /// <summary>
        /// The grid has 5 rows and 3 columns. The outer rows and columns are 1 unit thick and form
        /// a frame. Row 1 fits a large label plus 2, and rows 2 and 3 are each iconSize tall. For
        /// example, with iconSize 24 the grid is 1 + (large font size + 2) + 24 + 24 + 1 units
        /// tall.
        /// </summary>
        private Grid BuildWeaponPanel(int iconSize)
        {
            var gridStatus = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolveFontSize(NamedSize.Large) + 2, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(iconSize, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(iconSize, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
                }
            };

            //Borders
            gridStatus.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, gridStatus.ColumnDefinitions.Count, 0, 1);
            // Children.Add(view, left, right, top, bottom) treats right and bottom as exclusive.
            // With 3 columns and 5 rows, this call covers row 4 across every column, and the next
            // two cover columns 0 and 2 down every row. Taking these numbers from Count keeps the
            // frame on the edges if rows or columns are added.
            gridStatus.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, gridStatus.ColumnDefinitions.Count, gridStatus.RowDefinitions.Count - 1, gridStatus.RowDefinitions.Count);
            gridStatus.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, 0, 1, 0, gridStatus.RowDefinitions.Count);
            gridStatus.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2) }, gridStatus.ColumnDefinitions.Count - 1, gridStatus.ColumnDefinitions.Count, 0, gridStatus.RowDefinitions.Count);

            var lblStatus = new ThemedLabel { NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1, HorizontalTextAlignment = TextAlignment.End };
            // The text comes from LevelText through the BindingContext the label inherits. NameOf
            // builds the path from the property, so the path changes if the property is renamed.
            lblStatus.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.LevelText));

            // marker7 and marker8 are fields. UpdateHealthBars writes to them, so this method must
            // run before it.
            marker7 = new SplitProgressBar(SplitProgressBar.Placement.Right);
            marker7.FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            marker7.SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            // The left margin of iconSize + 2 places the bar just to the right of the icon, which
            // shares this cell and is aligned to Start.
            marker7.Margin = new Thickness(iconSize + 2, 1, 0, 1);

            marker8 = new SplitProgressBar(SplitProgressBar.Placement.Right);
            marker8.FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
            marker8.SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1);
            marker8.Margin = new Thickness(iconSize + 2, 1, 0, 1);

            gridStatus.Children.Add(lblStatus, 1, 1);
            gridStatus.Children.Add(marker7, 1, 2);
            gridStatus.Children.Add(marker8, 1, 3);
            // The icons are added after the bars, so in the shared cells they draw on top of them.
            gridStatus.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_HEALTH, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 1, 2);
            gridStatus.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_WEAPON, HeightRequest = iconSize, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2) }, 1, 3);

            return gridStatus;
        }

        /// <summary>
        /// The layout is 10 smaller than the requested size on each axis. The image (with a 10
        /// margin) and the label fill it proportionally, and the bar takes the bottom tenth, since
        /// a y of 1 places it at the bottom edge. For example, a height of 80 gives a 70-unit
        /// layout with a 7-unit bar.
        /// </summary>
        private ActionButton BuildWeaponButton(ImageEnum image, double height, double width, string activeBinding, ThemedLabel label, SplitProgressBar bar, RelayCommand command)
        {
            var layout = new AbsoluteLayout { WidthRequest = width - 10, HeightRequest = height - 10 };

            layout.Children.Add(new CachedImageView(false) { ImageKind = image, Margin = new Thickness(10) }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            layout.Children.Add(label, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            layout.Children.Add(bar, new Rectangle(0, 1, 1, 0.1), AbsoluteLayoutFlags.All);

            var button = new ActionButton
            {
                Content = layout,
                BordersVisible = true,
                Margin = new Thickness(5),
                ClickCommand = command
            };
            // activeBinding is a property path on the button's BindingContext, and IsActive
            // follows that property.
            button.SetBinding(ActionButton.IsActiveProperty, activeBinding);

            return button;
        }

        private void RefreshGameStatus()
        {
            // Only Help and ShowNextLevel trigger the prompt. Every other status leaves the panel
            // as it is.
            GameStatusEnum status = anchor.CurrentGameStatus;

            if (status == GameStatusEnum.Help || anchor.CurrentGameStatus == GameStatusEnum.ShowNextLevel)
                ShowNextLevelPrompt();
        }

        private void ShowNextLevelPrompt()
        {
            // This registers RunOverlayAnimations directly, with no helper, because it needs no
            // extra data.
            AppContext.Services.PropertyNotifier.Notify(new Action(RunOverlayAnimations), StringTable.GetString(31532));
        }

        /// <summary>
        /// Each of the six gun and shield values sets its own image and makes the view visible.
        /// </summary>
        private void ApplyWeaponImage(CachedImageView image, ShooterWeaponEnum weapon)
        {
            switch (weapon)
            {
                case ShooterWeaponEnum.GunCannon:
                    image.ImageKind = ImageEnum.IMG_GUN_CANNON;
                    image.IsVisible = true;
                    break;
                case ShooterWeaponEnum.GunLaser:
                    image.ImageKind = ImageEnum.IMG_GUN_LASER;
                    image.IsVisible = true;
                    break;
                case ShooterWeaponEnum.GunElect:
                    image.ImageKind = ImageEnum.IMG_GUN_ELECT;
                    image.IsVisible = true;
                    break;
                case ShooterWeaponEnum.ShieldCannon:
                    image.ImageKind = ImageEnum.IMG_SHIELD_CANNON;
                    image.IsVisible = true;
                    break;
                case ShooterWeaponEnum.ShieldLaser:
                    image.ImageKind = ImageEnum.IMG_SHIELD_LASER;
                    image.IsVisible = true;
                    break;
                case ShooterWeaponEnum.ShieldElect:
                    image.ImageKind = ImageEnum.IMG_SHIELD_ELECT;
                    image.IsVisible = true;
                    break;
                // Any other value only hides the view and leaves its previous ImageKind in place.
                default:
                    image.IsVisible = false;
                    break;
            }
        }

        private void SubscribeShooterMessages(ShooterRoundResult shot)
        {
            var animator = new WeaponFireAnimator();
            animator.Owner = this;
            animator.Shot = shot;
            // The animator keeps the round result so that HandleShot can use it later.
            AppContext.Services.PropertyNotifier.Notify(new Action(animator.HandleShot), StringTable.GetString(31522));
        }

        private void SubscribeElectMessages(ShooterRoundResult shot)
        {
            var animations = new FadeOutAnimations();
            animations.Owner = this;
            animations.Shot = shot;
            // This follows the same pattern as above, with a FadeOutAnimations helper, its
            // HandleWeaponShot method and a separate key.
            AppContext.Services.PropertyNotifier.Notify(new Action(animations.HandleWeaponShot), StringTable.GetString(31563));
        }

        /// <summary>
        /// The counts become the bars' TertiaryText and the fractions become their Progress.
        /// marker7 is the health row and marker8 is the weapon row.
        /// </summary>
        private void UpdateHealthBars(int health, double healthPct, int weapon, double weaponPct)
        {
            marker7.TertiaryText = health.ToString();
            marker8.TertiaryText = weapon.ToString();
            marker7.Progress = healthPct;
            marker8.Progress = weaponPct;
        }

        private void SubscribeShieldMessages(ShooterRoundResult choice)
        {
            var animations = new SlideAnimations();
            // This helper exposes Panel and Choice rather than Owner and Shot. The round result is
            // passed in as the choice.
            animations.Panel = this;
            animations.Choice = choice;
            AppContext.Services.PropertyNotifier.Notify(new Action(animations.ApplyWeapon), StringTable.GetString(31573));
        }

        private void SubscribeSwapMessages(ShooterRoundResult result)
        {
            var animator = new DamageAnimator();
            animator.Panel = this;
            animator.Result = result;
            // DamageAnimator is given the panel and result, and its PlayDamageAnimations is
            // registered under its own key.
            AppContext.Services.PropertyNotifier.Notify(new Action(animator.PlayDamageAnimations), StringTable.GetString(31608));
        }

        private void SetBlinkFlag(bool isReversed)
        {
            // Apart from the key, only the reverse flag is handed on. A VisibilityAnimation reads
            // it in AnimateVisibility, and no field of the panel is set here.
            var animation = new VisibilityAnimation();
            animation.Panel = this;
            animation.IsReversed = isReversed;
            AppContext.Services.PropertyNotifier.Notify(new Action(animation.AnimateVisibility), StringTable.GetString(31617));
        }

        private void RegisterAhandler()
        {
            // ResetLayout needs no data, so it is registered directly with no helper object.
            AppContext.Services.PropertyNotifier.Notify(new Action(ResetLayout), StringTable.GetString(31663));
        }

        private void SubscribeImageMessages(ShooterRoundResult weaponInfo)
        {
            var animation = new WeaponSwitchAnimation();
            animation.Owner = this;
            animation.WeaponInfo = weaponInfo;
            // This registers the weapon-switch animation under its own key.
            AppContext.Services.PropertyNotifier.Notify(new Action(animation.PlaySwitch), StringTable.GetString(31695));
        }

        private void SubscribeStatusMessages(ShooterRoundResult stats)
        {
            var context = new AnimationContext();
            context.Owner = this;
            context.Stats = stats;
            // This follows the same pattern, with an AnimationContext running RunDamageSequence.
            AppContext.Services.PropertyNotifier.Notify(new Action(context.RunDamageSequence), StringTable.GetString(31703));
        }

        private void UpdateWeaponStatus(ShooterStats stats)
        {
            // A null stats returns early, so the texts and bars keep their last values.
            if (stats == null)
                return;

            // band1 to band3 show gun health and band4 to band6 show shield health, in the order
            // cannon, laser, elect.
            band1.Text = stats.GunCannonHealth.ToString();
            band2.Text = stats.GunLaserHealth.ToString();
            band3.Text = stats.GunElectHealth.ToString();

            band4.Text = stats.ShieldCannonHealth.ToString();
            band5.Text = stats.ShieldLaserHealth.ToString();
            band6.Text = stats.ShieldElectHealth.ToString();

            gunCannonBar.Progress = stats.GunCannonHealthPct;
            gunLaserBar.Progress = stats.GunLaserHealthPct;
            gunElectBar.Progress = stats.GunElectHealthPct;

            // The shield fractions go to marker4 to marker6, while the gun fractions go to the
            // named gun bars above.
            marker4.Progress = stats.ShieldCannonHealthPct;
            marker5.Progress = stats.ShieldLaserHealthPct;
            marker6.Progress = stats.ShieldElectHealthPct;
        }

        private void BindWeaponSwap(CachedImageView primary, CachedImageView secondary, int startDelay)
        {
            var runner = new BlinkRunner();
            runner.StartDelay = startDelay;
            runner.Owner = this;
            runner.Primary = primary;
            runner.Secondary = secondary;
            // The runner keeps startDelay and both images. BlinkPrimary and BlinkSecondary are
            // passed as the two task functions to RunSafelyWithFallback.
            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(runner.BlinkPrimary), new Func<Task>(runner.BlinkSecondary));
        }

        private void BlinkWeaponImages(bool reverse, CachedImageView primary, CachedImageView secondary, double duration, int cycles)
        {
            // Every parameter is copied into the context so that RunPrimary and RunSecondary can
            // read them once SafeTaskRunner runs them.
            var context = new AnimationContext2();
            context.Cycles = cycles;
            context.Owner = this;
            context.Primary = primary;
            context.Reverse = reverse;
            context.Duration = duration;
            context.Secondary = secondary;
            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(context.RunPrimary), new Func<Task>(context.RunSecondary));
        }

        public void Dispose()
        {
            // The panel's hash code is the argument passed to OpenPanel.
            AppContext.Services.Navigation.OpenPanel(GetHashCode());
            AppContext.GameState.ResetShooter();
            anchor.Dispose();
            // controller is unbound before it is set to null, so its bindings are released while
            // the reference still exists.
            controller.Unbind();
            controller = null;
        }
    }
}
