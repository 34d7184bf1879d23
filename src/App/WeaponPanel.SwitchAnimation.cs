/*
 * Drives weapon-panel animations, with every duration multiplied by anchor.SpeedBoost. A damage
 * animator slides band7 down and later hides it. A visibility animation snaps the laser and cannon
 * images to their metric offsets and swaps which image pair is shown. A weapon switch animation
 * updates the badge image, then either starts per-weapon tile effects or plays a slide, scale and
 * bounce sequence. Each class reaches the panel's images through its Panel or Owner field, which
 * must be set before any method runs, and stores method delegates in fields on first use so later
 * runs reuse them.
 */
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    public partial class WeaponPanel : Grid, IDisposable
    {
        private sealed partial class DamageAnimator
        {
            /// <summary>
            /// Runs two timelines at once: band7 eases to Y 50 over 3000 × SpeedBoost ms, and after
            /// 2000 × SpeedBoost ms the fade callback runs; with SpeedBoost 0.5 that is 1500 ms and
            /// 1000 ms. The method finishes only when both the slide and the callback are done.
            /// </summary>
            internal async Task IdleAsync()
            {
                // The callback delegate is created on first use and kept in PendingFadeCallback,
                // so repeated idles reuse one instance.
                await Task.WhenAll
                (
                    this.Panel.band7.TranslateTo(0, 50, Convert.ToUInt32(3000 * this.Panel.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000 * this.Panel.anchor.SpeedBoost)).ContinueWith(this.PendingFadeCallback ?? (this.PendingFadeCallback = this.FadeOutPrimaryFinal))
                );
            }
            /// <summary>
            /// Waits the same 3000 × SpeedBoost ms as the band7 slide in IdleAsync, then hides
            /// band7 by zeroing its opacity, leaving IsVisible untouched.
            /// </summary>
            internal async Task AnimateTime()
            {
                await Task.Delay(Convert.ToInt32(3000 * this.Panel.anchor.SpeedBoost));
                this.Panel.band7.Opacity = 0;
            }
        }

        /// <summary>
        /// Resets the laser and cannon images to their metric offsets and shows one image pair
        /// while hiding the other, all without animation.
        /// </summary>
        private sealed class VisibilityAnimation
        {
            public WeaponPanel Panel;
            public bool IsReversed;

            internal void AnimateVisibility()
            {
                this.Panel.laserImage.TranslationX = this.Panel.metric2;
                this.Panel.cannonImage.TranslationX = this.Panel.metric4;

                // Reversed shows badge and banner fully reset (opaque, scale 1, no vertical
                // offset) and hides the right and left images; otherwise the roles swap.
                if (this.IsReversed)
                {
                    this.Panel.badgeImage.IsVisible = true;
                    this.Panel.badgeImage.Opacity = 1;
                    this.Panel.badgeImage.Scale = 1;
                    this.Panel.badgeImage.TranslationY = 0;
                    this.Panel.bannerImage.IsVisible = true;
                    this.Panel.bannerImage.Opacity = 1;
                    this.Panel.bannerImage.Scale = 1;
                    this.Panel.bannerImage.TranslationY = 0;
                    this.Panel.rightImage.IsVisible = false;
                    this.Panel.leftImage.IsVisible = false;
                }
                else
                {
                    this.Panel.rightImage.IsVisible = true;
                    this.Panel.rightImage.Opacity = 1;
                    this.Panel.rightImage.Scale = 1;
                    this.Panel.rightImage.TranslationY = 0;
                    this.Panel.leftImage.IsVisible = true;
                    this.Panel.leftImage.Opacity = 1;
                    this.Panel.leftImage.Scale = 1;
                    this.Panel.leftImage.TranslationY = 0;
                    this.Panel.badgeImage.IsVisible = false;
                    this.Panel.bannerImage.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Plays the change of weapon shown in the badge, driven by the round result in WeaponInfo.
        /// </summary>
        private sealed class WeaponSwitchAnimation
        {
            public WeaponPanel Owner;
            public ShooterRoundResult WeaponInfo;
            public Action<Task<bool>> PrimaryCallback;
            public Action<Task<bool>> SecondaryCallback;
            public Func<Task> ShowHandler;
            public Func<Task> HideHandler;

            internal void PlaySwitch()
            {
                // The badge image is updated even for the default weapon, before the early return
                // below.
                this.Owner.ApplyWeaponImage(this.Owner.badgeImage, this.WeaponInfo.Weapon);

                // The default weapon value hides only the banner; badge visibility is left as it
                // was.
                if (this.WeaponInfo.Weapon == default(ShooterWeaponEnum))
                {
                    this.Owner.bannerImage.IsVisible = false;
                    return;
                }

                // When the weapon is not to be shown, cannon blinks its tiles while electric and
                // laser bind a tile pair; any other weapon value does nothing.
                if (!this.WeaponInfo.ShowWeapon)
                {
                    try
                    {
                        switch (this.WeaponInfo.Weapon)
                        {
                            case ShooterWeaponEnum.GunCannon: this.Owner.BlinkWeaponImages(true, this.Owner.tile10, this.Owner.tile14, this.Owner.metric6, 0); break;
                            case ShooterWeaponEnum.GunElect: this.Owner.BindWeaponSwap(this.Owner.tile18, this.Owner.tile22, 0); break;
                            case ShooterWeaponEnum.GunLaser: this.Owner.BindWeaponSwap(this.Owner.tile26, this.Owner.tile30, 0); break;
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions from the tile effects are swallowed so the switch does not
                        // throw; with a debugger attached it breaks here first.
                        if (Debugger.IsAttached) Debugger.Break();
                    }
                }
                else
                {
                    // Both icons start visible at half scale so ShowWeaponAsync can grow them to
                    // 1.
                    this.Owner.badgeImage.Opacity = 1;
                    this.Owner.badgeImage.IsVisible = true;
                    this.Owner.bannerImage.Opacity = 1;
                    this.Owner.bannerImage.IsVisible = true;
                    this.Owner.bannerImage.Scale = 0.5;
                    this.Owner.badgeImage.Scale = 0.5;

                    // Passes the show sequence together with HideWeaponAsync, which sets the same
                    // end state without animation: laser and cannon at their offsets, icons at
                    // scale 1 and visible.
                    SafeTaskRunner.RunSafelyWithFallback(
                        this.ShowHandler ?? (this.ShowHandler = this.ShowWeaponAsync),
                        this.HideHandler ?? (this.HideHandler = this.HideWeaponAsync));
                }
            }

            /// <summary>
            /// First slides laser and cannon to their metric X offsets. Then it grows both icons to
            /// full size over 250 × SpeedBoost ms while each dips 30 down in 125 ms and its
            /// continuation moves it back over another 125 ms. At SpeedBoost 1 the whole run takes
            /// about 500 ms.
            /// </summary>
            internal async Task ShowWeaponAsync()
            {
                await Task.WhenAll
                (
                    this.Owner.laserImage.TranslateTo(this.Owner.metric2, 0, Convert.ToUInt32(250 * this.Owner.anchor.SpeedBoost), Easing.CubicInOut),
                    this.Owner.cannonImage.TranslateTo(this.Owner.metric4, 0, Convert.ToUInt32(250 * this.Owner.anchor.SpeedBoost), Easing.CubicInOut)
                );

                await Task.WhenAll(
                   this.Owner.badgeImage.ScaleTo(1, Convert.ToUInt32(250 * this.Owner.anchor.SpeedBoost)),
                   this.Owner.bannerImage.ScaleTo(1, Convert.ToUInt32(250 * this.Owner.anchor.SpeedBoost)),
                   this.Owner.badgeImage.TranslateTo(0, 30, Convert.ToUInt32(125 * this.Owner.anchor.SpeedBoost), Easing.CubicOut)
                       .ContinueWith(this.PrimaryCallback ?? (this.PrimaryCallback = this.ResetPrimaryIcon)),
                   this.Owner.bannerImage.TranslateTo(0, 30, Convert.ToUInt32(125 * this.Owner.anchor.SpeedBoost), Easing.CubicOut)
                       .ContinueWith(this.SecondaryCallback ?? (this.SecondaryCallback = this.ResetSecondaryIcon))
                );
            }

            /// <summary>
            /// Runs whatever the dip's outcome, since the task result is ignored, easing the badge
            /// back to Y 0 with CubicIn.
            /// </summary>
            internal void ResetPrimaryIcon(Task<bool> task)
            {
                this.Owner.badgeImage.TranslateTo(0, 0, Convert.ToUInt32(125 * this.Owner.anchor.SpeedBoost), Easing.CubicIn);
            }

            internal void ResetSecondaryIcon(Task<bool> task)
            {
                this.Owner.bannerImage.TranslateTo(0, 0, Convert.ToUInt32(125 * this.Owner.anchor.SpeedBoost), Easing.CubicIn);
            }

            /// <summary>
            /// Jumps straight to the final layout after a 250 × SpeedBoost ms pause.
            /// </summary>
            internal async Task HideWeaponAsync()
            {
                this.Owner.laserImage.TranslationX = this.Owner.metric2;
                this.Owner.cannonImage.TranslationX = this.Owner.metric4;

                await Task.Delay(Convert.ToInt32(250 * this.Owner.anchor.SpeedBoost));

                this.Owner.bannerImage.Scale = 1;
                this.Owner.badgeImage.Scale = 1;
                this.Owner.bannerImage.IsVisible = true;
                this.Owner.badgeImage.IsVisible = true;
            }
        }

        private sealed partial class AnimationContext
        {
            /// <summary>
            /// Holds the panel and round result alongside slots for continuation actions and async
            /// step delegates.
            /// </summary>
            public WeaponPanel Owner;
            public ShooterRoundResult Stats;
            public Action<Task> OnPrimaryDone;
            public Func<Task> HealthShowStep;
            public Func<Task> HealthHideStep;
            public Action<Task> OnSecondaryDone;
            public Action<Task> OnSecondaryDoneCache;
            public Func<Task> SecondaryFunc;
            public Func<Task> SecondaryFuncCache;
            public Action<Task> OnTertiaryDone;
            public Func<Task> TertiaryFunc;
            public Func<Task> FinalStep;
        }
    }
}
