/*
 * Refreshes the panel's status readouts after a round and plays one floating damage number on
 * band8. It picks health, then shield, then weapon damage, taking the first that is negative.
 * RunDamageSequence sets the label's starting state, then passes
 * SafeTaskRunner.RunSafelyWithFallback two steps: an animation that slides the label up 50 units
 * while fading it, and a step that only waits and hides it. Every duration is scaled by
 * Owner.anchor.SpeedBoost, so at 1.0 the slide takes 3000 ms and the fade runs from 2000 to 3000
 * ms. Step delegates are created once and kept in fields, so later rounds reuse the same
 * instances.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Zennorio.Client.Enums;

namespace App
{
    public partial class WeaponPanel : Grid, IDisposable
    {
        /// <summary>Carries the panel and the round result through the damage animations.</summary>
        private sealed partial class AnimationContext
        {
            /// <summary>Refresh the status views and play the damage animation for the round.</summary>
            internal void RunDamageSequence()
            {
                /*
                 * Update the status and weapon readouts.
                 */

                Owner.overlay2.UpdateFromState(Stats.PlayerStats);
                Owner.UpdateWeaponStatus(Stats.PlayerStats);

                /*
                 * Health damage.
                 */

                if (Stats.HealthDamage < 0)
                {
                    // A finished animation leaves the label 50 units up and faded to 0, so
                    // position and opacity are reset before each run. Negative values mean damage:
                    // with HealthDamage -12 and ShieldDamage -5, only "-12" is shown, in Primary1.
                    Owner.band8.TranslationY = 0;
                    Owner.band8.Text = Stats.HealthDamage.ToString();
                    Owner.band8.ForegroundTheme = SkinColors.Primary1;
                    Owner.band8.Opacity = 1;

                    SafeTaskRunner.RunSafelyWithFallback(
                        HealthShowStep ?? (HealthShowStep = AnimateHealthAsync),
                        HealthHideStep ?? (HealthHideStep = HideHealthAsync));
                    // Returning here means at most one damage kind is animated per round.
                    return;
                }

                /*
                 * Shield damage.
                 */

                if (Stats.ShieldDamage < 0)
                {
                    Owner.band8.TranslationY = 0;
                    Owner.band8.Text = Stats.ShieldDamage.ToString();
                    Owner.band8.ForegroundTheme = SkinColors.Secondary1;
                    Owner.band8.Opacity = 1;
                    // The stars tile is only moved back here; AnimateShieldAsync makes it visible
                    // only when stars were earned.
                    Owner.tile34.TranslationY = 0;

                    SafeTaskRunner.RunSafelyWithFallback(
                        SecondaryFunc ?? (SecondaryFunc = AnimateShieldAsync),
                        SecondaryFuncCache ?? (SecondaryFuncCache = HideAllAsync));
                    return;
                }

                /*
                 * Weapon damage.
                 */

                if (Stats.WeaponDamage >= 0)
                    return;

                // Reached only when neither health nor shield damage is negative; weapon damage of
                // zero or more returns above with nothing shown.
                Owner.band8.TranslationY = 0;
                Owner.band8.Text = Stats.WeaponDamage.ToString();
                Owner.band8.ForegroundTheme = SkinColors.Secondary1;
                Owner.band8.Opacity = 1;

                SafeTaskRunner.RunSafelyWithFallback(
                    TertiaryFunc ?? (TertiaryFunc = AnimateWeaponAsync),
                    FinalStep ?? (FinalStep = AncimateDelay));
            }

            /// <summary>Float the health damage text up and fade it out.</summary>
            internal async Task AnimateHealthAsync()
            {
                // The continuation starts the fade but does not await it, so this completes when
                // the slide ends (3000 ms at SpeedBoost 1.0). By then the 1000 ms fade that began
                // at 2000 ms has also run its course.
                await Task.WhenAll(
                    Owner.band8.TranslateTo(0, -50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(OnPrimaryDone ?? (OnPrimaryDone = FadeHealthAfterSlide)));
            }

            /// <summary>
            /// Continuation for the health delay; the finished delay task passed in is not used.
            /// </summary>
            internal void FadeHealthAfterSlide(Task task)
            {
                Owner.band8.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
            }

            /// <summary>Hide the health damage text after a pause.</summary>
            internal async Task HideHealthAsync()
            {
                // Waits as long as the slide would take, then hides the label at once without
                // moving it.
                await Task.Delay(Convert.ToInt32(3000 * Owner.anchor.SpeedBoost));
                Owner.band8.Opacity = 0;
            }

            /// <summary>Float the shield damage text, and the stars if earned, up and fade them out.</summary>
            internal async Task AnimateShieldAsync()
            {
                // These already-completed placeholders let the WhenAll below take the same four
                // tasks whether or not stars are shown.
                Task starsSlide = Task.Delay(0);
                Task starsFade = Task.Delay(0);

                if (Stats.StarsEarned > 0)
                {
                    Owner.tile34.Opacity = 1;
                    // The stars follow the label's timing: a 3000 ms slide with a fade starting at
                    // 2000 ms, both times SpeedBoost.
                    starsSlide = Owner.tile34.TranslateTo(0, -50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut);
                    starsFade = Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(OnSecondaryDone ?? (OnSecondaryDone = FadeShieldAfterSlide));
                }

                await Task.WhenAll(
                    starsSlide,
                    starsFade,
                    Owner.band8.TranslateTo(0, -50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(OnSecondaryDoneCache ?? (OnSecondaryDoneCache = FadeHealthAfterShield)));
            }

            /// <summary>
            /// Fades the stars tile, while FadeHealthAfterShield below fades the label; each is
            /// cached as its own delegate.
            /// </summary>
            internal void FadeShieldAfterSlide(Task task)
            {
                Owner.tile34.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
            }

            internal void FadeHealthAfterShield(Task task)
            {
                Owner.band8.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
            }

            /// <summary>Show the stars if earned, then hide the damage text and the stars after a pause.</summary>
            internal async Task HideAllAsync()
            {
                // Stars stay visible for the whole pause, then both views are hidden together.
                if (Stats.StarsEarned > 0)
                    Owner.tile34.Opacity = 1;

                await Task.Delay(Convert.ToInt32(3000 * Owner.anchor.SpeedBoost));

                Owner.band8.Opacity = 0;
                Owner.tile34.Opacity = 0;
            }

            /// <summary>Float the weapon damage text up and fade it out.</summary>
            internal async Task AnimateWeaponAsync()
            {
                await Task.WhenAll(
                    Owner.band8.TranslateTo(0, -50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut),
                    Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(OnTertiaryDone ?? (OnTertiaryDone = FadeHealthAfterWeapon)));
            }

            /// <summary>
            /// Does the same as FadeHealthAfterSlide, but is cached in its own field for the weapon
            /// path.
            /// </summary>
            internal void FadeHealthAfterWeapon(Task task)
            {
                Owner.band8.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
            }
        }
    }
}
