using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    ///<summary>Player Health/Status View</summary>
    public partial class WeaponPanel : Grid, IDisposable
    {
        private partial struct ImageFlashStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// Values: 0 means suspended at the delay and resuming, -2 means finished (success or
            /// fault), and any other value makes MoveNext run from the start.
            /// </summary>
            public int State;

            public WeaponPanel Owner;

            /// <summary>
            /// Supplies the Task the caller awaits, and completes it through SetResult or
            /// SetException at the end of MoveNext.
            /// </summary>
            public AsyncTaskMethodBuilder Builder;

            /// <summary>
            /// Holds the pending delay across the suspension; MoveNext reads it back and clears it
            /// when State is 0.
            /// </summary>
            private TaskAwaiter awaiter;

            /// <summary>
            /// Runs in two passes: the first hides both images, clears rightImage's kind and starts
            /// a delay; the resumed pass (or the same pass, if the delay already finished) moves
            /// laserImage and cannonImage to their stored X positions.
            /// </summary>
            void IAsyncStateMachine.MoveNext()
            {
                int state = this.State;
                WeaponPanel owner = this.Owner;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (state != 0)
                    {
                        owner.leftImage.IsVisible = false;
                        owner.rightImage.IsVisible = false;
                        owner.rightImage.ImageKind = ImageEnum.None;
                        // The 250 ms delay is scaled by SpeedBoost and rounded by Convert.ToInt32;
                        // for example, a SpeedBoost of 0.5 gives 125 ms and 2 gives 500 ms.
                        taskAwaiter = Task.Delay(Convert.ToInt32(250d * owner.anchor.SpeedBoost)).GetAwaiter();
                        if (!taskAwaiter.IsCompleted)
                        {
                            // The awaiter is saved into the field before scheduling, because the
                            // builder resumes this struct through MoveNext later and only state
                            // held in fields survives.
                            this.State = state = 0;
                            this.awaiter = taskAwaiter;
                            // Returns without completing the task; MoveNext is called again with
                            // State 0 once the delay finishes.
                            this.Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = this.awaiter;
                        this.awaiter = default(TaskAwaiter);
                        this.State = state = -1;
                    }
                    // Rethrows any delay failure into the catch below, so the Task faults instead
                    // of the images being moved.
                    taskAwaiter.GetResult();
                    owner.laserImage.TranslationX = owner.leftTitleX;
                    owner.cannonImage.TranslationX = owner.metric3;
                }
                catch (Exception exception)
                {
                    this.State = -2;
                    this.Builder.SetException(exception);
                    return;
                }
                this.State = -2;
                this.Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                this.Builder.SetStateMachine(stateMachine);
            }
        }

        private sealed class HealthRefresher
        {
            public WeaponPanel Owner;

            public ShooterStats Stats;

            /// <summary>
            /// Pushes the current health and weapon-health figures into the bars, then calls
            /// RunStartupTasks when Health is zero or negative.
            /// </summary>
            internal void Refresh()
            {
                WeaponPanel owner = Owner;
                int health = this.Stats.Health;
                double healthPct = this.Stats.HealthPct;
                int weaponHealth = this.Stats.WeaponHealth;
                double weaponHealthPct = this.Stats.WeaponHealthPct;
                owner.UpdateHealthBars(health, healthPct, weaponHealth, weaponHealthPct);
                if (this.Stats.Health <= 0)
                {
                    Owner.RunStartupTasks();
                }
            }
        }

        private sealed class StatsApplier
        {
            public WeaponPanel Owner;

            public ShooterStats Stats;

            /// <summary>
            /// overlay2 is refreshed before UpdateWeaponStatus, in the same order HandleWeaponShot
            /// uses after a shot.
            /// </summary>
            internal void Apply()
            {
                Owner.overlay2.UpdateFromState(this.Stats);
                Owner.UpdateWeaponStatus(this.Stats);
            }
        }

        private sealed class StatusApplier
        {
            public WeaponPanel Owner;

            public ShooterStats Stats;

            internal void Apply()
            {
                Owner.overlay1.UpdateFromState(this.Stats);
            }
        }

        private sealed class WeaponFireAnimator
        {
            public WeaponPanel Owner;

            public ShooterRoundResult Shot;

            /// <summary>
            /// These delegate fields start null and are each filled on first use with `??`, so
            /// later runs reuse the same delegate instead of allocating a new one.
            /// </summary>
            public Action<Task> SlideDoneHandler;

            public Func<Task> DamageFlashAsync;

            public Func<Task> FadeAsync;

            public Action<Task> FadeDone;

            public Func<Task> WeaponFlashAsync;

            public Func<Task> HealthFlashAsync;

            /// <summary>
            /// Runs in this order: sets tile1 from the shot's weapon, plays that weapon's firing
            /// effect, refreshes the health bars and overlay1, and then shows at most one floating
            /// damage number on band9.
            /// </summary>
            internal void HandleShot()
            {
                // Runs before the early returns, so tile1 reflects the weapon even when the weapon
                // value is 0 or nothing was fired.
                Owner.ApplyWeaponImage(Owner.tile1, Shot.Weapon);
                if ((int)Shot.Weapon == 0)
                {
                    return;
                }
                if (!Shot.FireWeapon)
                {
                    return;
                }
                // An exception from any weapon effect is caught here, breaking into an attached
                // debugger, so the health and damage updates below still run.
                try
                {
                    switch (Shot.Weapon)
                    {
                        case ShooterWeaponEnum.GunCannon:
                            Owner.BlinkWeaponImages(true, Owner.tile7, Owner.tile11, Owner.metric5, 250);
                            break;

                        case ShooterWeaponEnum.GunElect:
                            Owner.BindWeaponSwap(Owner.tile15, Owner.tile19, 250);
                            break;

                        case ShooterWeaponEnum.GunLaser:
                            Owner.BindWeaponSwap(Owner.tile23, Owner.tile27, 250);
                            break;
                    }
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
                Owner.UpdateHealthBars(Shot.ResultingHealth, Shot.ResultingHealthPct, Shot.ResultingWeaponHealth, Shot.ResultingWeaponHealthPct);
                Owner.overlay1.UpdateFromState(Shot.PlayerStats);
                // Health damage takes precedence: with HealthDamage -12 and WeaponDamage -5, band9
                // shows "-12" in Primary1 and the weapon figure is not shown; a zero or positive
                // value shows nothing here.
                if (Shot.HealthDamage < 0)
                {
                    // band9 is reset to its start position and made fully visible before
                    // animating, because the previous shot's animation leaves it raised and faded.
                    Owner.band9.TranslationY = 0d;
                    Owner.band9.Text = Shot.HealthDamage.ToString();
                    Owner.band9.ForegroundTheme = SkinColors.Primary1;
                    Owner.band9.Opacity = 1d;
                    // The first delegate slides and fades the number; the second hides it after a
                    // fixed delay.
                    SafeTaskRunner.RunSafelyWithFallback(
                        DamageFlashAsync ?? (DamageFlashAsync = new Func<Task>(this.FlashDamageAsync)),
                        FadeAsync ?? (FadeAsync = new Func<Task>(this.FadeOutAsync)));
                    return;
                }
                // Only a negative weapon damage is displayed; zero or positive ends the handler
                // with band9 left as it was.
                if (Shot.WeaponDamage >= 0)
                {
                    return;
                }
                Owner.band9.TranslationY = 0d;
                Owner.band9.Text = Shot.WeaponDamage.ToString();
                Owner.band9.ForegroundTheme = SkinColors.Secondary1;
                Owner.band9.Opacity = 1d;
                SafeTaskRunner.RunSafelyWithFallback(
                    WeaponFlashAsync ?? (WeaponFlashAsync = new Func<Task>(this.FlashWeaponAsync)),
                    this.HealthFlashAsync ?? (this.HealthFlashAsync = new Func<Task>(this.FlashHealthAsync)));
            }

            /// <summary>
            /// Runs the slide and the fade start in parallel. With SpeedBoost 1, band9 rises 50
            /// units over 3000 ms while the fade starts at 2000 ms and runs 1000 ms, so both end
            /// near 3000 ms.
            /// </summary>
            internal async Task FlashDamageAsync()
            {
                await Task.WhenAll(new Task[]
                {
                    Owner.band9.TranslateTo(0d, -50d, Convert.ToUInt32(3000d * Owner.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000d * Owner.anchor.SpeedBoost)).ContinueWith(SlideDoneHandler ?? (SlideDoneHandler = new Action<Task>(this.OnFadeDone)))
                });
            }

            internal void OnFadeDone(Task task)
            {
                Owner.band9.FadeTo(0d, Convert.ToUInt32(1000d * Owner.anchor.SpeedBoost), null);
            }

            /// <summary>
            /// Sets Opacity to 0 after the full 3000 ms scaled span, matching the end of the slide,
            /// so band9 ends hidden even if the fade does not reach zero.
            /// </summary>
            internal async Task FadeOutAsync()
            {
                await Task.Delay(Convert.ToInt32(3000d * Owner.anchor.SpeedBoost));
                Owner.band9.Opacity = 0d;
            }

            /// <summary>
            /// Uses the same timing as FlashDamageAsync for the weapon-damage number. For example,
            /// with SpeedBoost 0.5 the slide takes 1500 ms and the fade starts at 1000 ms.
            /// </summary>
            internal async Task FlashWeaponAsync()
            {
                await Task.WhenAll(new Task[]
                {
                    Owner.band9.TranslateTo(0d, -50d, Convert.ToUInt32(3000d * Owner.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000d * Owner.anchor.SpeedBoost)).ContinueWith(FadeDone ?? (FadeDone = new Action<Task>(this.OnWeaponFadeDone)))
                });
            }

            internal void OnWeaponFadeDone(Task task)
            {
                Owner.band9.FadeTo(0d, Convert.ToUInt32(1000d * Owner.anchor.SpeedBoost), null);
            }

            /// <summary>
            /// Despite its name, this hides band9 after the scaled 3000 ms delay in the
            /// weapon-damage path.
            /// </summary>
            internal async Task FlashHealthAsync()
            {
                await Task.Delay(Convert.ToInt32(3000d * Owner.anchor.SpeedBoost));
                Owner.band9.Opacity = 0d;
            }
        }

        private sealed partial class FadeOutAnimations
        {
            public WeaponPanel Owner;

            public ShooterRoundResult Shot;

            public Action<Task> SlideDoneHandler;

            public Func<Task> DamageFlashAsync;

            public Func<Task> FadeAsync;

            public Action<Task> FadeDone;

            public Func<Task> WeaponFlashAsync;

            public Func<Task> HealthFlashAsync;

            /// <summary>
            /// Mirrors HandleShot for the other side, using tile2, the tile8–tile28 set and band10,
            /// and passing false instead of true to BlinkWeaponImages.
            /// </summary>
            internal void HandleWeaponShot()
            {
                Owner.ApplyWeaponImage(Owner.tile2, Shot.Weapon);
                if ((int)Shot.Weapon == 0)
                {
                    return;
                }
                if (!Shot.FireWeapon)
                {
                    return;
                }
                try
                {
                    switch (Shot.Weapon)
                    {
                        case ShooterWeaponEnum.GunCannon:
                            Owner.BlinkWeaponImages(false, Owner.tile8, Owner.tile12, Owner.metric5, 250);
                            break;

                        case ShooterWeaponEnum.GunElect:
                            Owner.BindWeaponSwap(Owner.tile16, Owner.tile20, 250);
                            break;

                        case ShooterWeaponEnum.GunLaser:
                            Owner.BindWeaponSwap(Owner.tile24, Owner.tile28, 250);
                            break;
                    }
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
                // Unlike HandleShot, overlay2 and the weapon status are refreshed from PlayerStats
                // before the health bars are updated.
                Owner.overlay2.UpdateFromState(Shot.PlayerStats);
                Owner.UpdateWeaponStatus(Shot.PlayerStats);
                Owner.UpdateHealthBars(Shot.ResultingHealth, Shot.ResultingHealthPct, Shot.ResultingWeaponHealth, Shot.ResultingWeaponHealthPct);
                // Same precedence as the other side: a negative HealthDamage is shown in Primary1
                // and the handler returns; otherwise only a negative WeaponDamage is shown, in
                // Secondary1.
                if (Shot.HealthDamage < 0)
                {
                    Owner.band10.TranslationY = 0d;
                    Owner.band10.Text = Shot.HealthDamage.ToString();
                    Owner.band10.ForegroundTheme = SkinColors.Primary1;
                    Owner.band10.Opacity = 1d;
                    // The delegates are bound to SlideOutAsync and HideAfterDelayAsync on first
                    // use and cached for later shots.
                    SafeTaskRunner.RunSafelyWithFallback(
                        DamageFlashAsync ?? (DamageFlashAsync = new Func<Task>(this.SlideOutAsync)),
                        FadeAsync ?? (FadeAsync = new Func<Task>(this.HideAfterDelayAsync)));
                    return;
                }
                if (Shot.WeaponDamage >= 0)
                {
                    return;
                }
                Owner.band10.TranslationY = 0d;
                Owner.band10.Text = Shot.WeaponDamage.ToString();
                Owner.band10.ForegroundTheme = SkinColors.Secondary1;
                Owner.band10.Opacity = 1d;
                // The weapon-damage path caches its own pair, SlideOutAltAsync and
                // HideAfterDelayAltAsync, separately from the health-damage pair.
                SafeTaskRunner.RunSafelyWithFallback(
                    WeaponFlashAsync ?? (WeaponFlashAsync = new Func<Task>(this.SlideOutAltAsync)),
                    this.HealthFlashAsync ?? (this.HealthFlashAsync = new Func<Task>(this.HideAfterDelayAltAsync)));
            }
        }
    }
}
