/*
 * Plays the same two-stage effect on Primary and Secondary in two ways. First Primary slides
 * vertically by Duration, up unless Reverse is set. Then Secondary grows, turns slightly and fades
 * out. RunPrimary uses Xamarin.Forms tween animations, while RunSecondary sets the same target
 * values in fixed timed steps. Every wait and animation length is multiplied by
 * Owner.anchor.SpeedBoost, and a positive Cycles adds a scaled delay before anything starts.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App;

public partial class WeaponPanel : Grid, IDisposable
{
    private sealed partial class AnimationContext2
    {
        internal async Task RunPrimary()
        {
            if (Cycles > 0)
            {
                // Cycles is used as milliseconds before scaling; for example, Cycles 200 with
                // SpeedBoost 0.5 waits 100 ms.
                await Task.Delay((int)(Cycles * Owner.anchor.SpeedBoost));
            }
            // The resets let a repeated run start from rest rather than from where the last run
            // left Primary.
            Primary.TranslationY = 0.0;
            Primary.Opacity = 1.0;
            Primary.IsVisible = true;
            if (Reverse)
            {
                await Primary.TranslateTo(0.0, Duration, Convert.ToUInt32(250.0 * Owner.anchor.SpeedBoost), null);
            }
            else
            {
                // A negative Y moves Primary up, and Duration is used here as a distance, not as a
                // time.
                await Primary.TranslateTo(0.0, 0.0 - Duration, Convert.ToUInt32(250.0 * Owner.anchor.SpeedBoost), null);
            }
            Primary.IsVisible = false;
            Secondary.Rotation = 0.0;
            Secondary.Scale = 1.0;
            Secondary.Opacity = 1.0;
            Secondary.IsVisible = true;
            // All three animations get the same scaled length and run in parallel, so they finish
            // together.
            await Task.WhenAll(new Task<bool>[]
            {
                Secondary.ScaleTo(1.5, Convert.ToUInt32(500.0 * Owner.anchor.SpeedBoost), null),
                Secondary.RotateTo(0.5, Convert.ToUInt32(500.0 * Owner.anchor.SpeedBoost), null),
                Secondary.FadeTo(0.0, Convert.ToUInt32(500.0 * Owner.anchor.SpeedBoost), null)
            });
            Secondary.IsVisible = false;
        }

        internal async Task RunSecondary()
        {
            if (Cycles > 0)
            {
                await Task.Delay((int)(Cycles * Owner.anchor.SpeedBoost));
            }
            Primary.TranslationY = 0.0;
            Primary.Opacity = 1.0;
            Primary.IsVisible = true;
            if (Reverse)
            {
                // Instead of tweening, the move jumps to half and then the full distance across
                // three 100 ms waits, which is about 300 ms at SpeedBoost 1.
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
                Primary.TranslationY = Duration / 2.0;
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
                Primary.TranslationY = Duration;
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
            }
            else
            {
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
                Primary.TranslationY = -Duration / 2.0;
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
                Primary.TranslationY = 0.0 - Duration;
                await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
            }
            Primary.IsVisible = false;
            Secondary.Rotation = 0.0;
            Secondary.Scale = 1.0;
            Secondary.Opacity = 1.0;
            Secondary.IsVisible = true;
            // Scale goes 1 to 1.25 to 1.5 and opacity 1 to 0.66 to 0.33, and Secondary is hidden
            // without reaching zero opacity.
            await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
            Secondary.Scale = 1.25;
            Secondary.Rotation = 0.25;
            Secondary.Opacity = 0.66;
            await Task.Delay(Convert.ToInt32(100.0 * Owner.anchor.SpeedBoost));
            Secondary.Scale = 1.5;
            Secondary.Rotation = 0.5;
            Secondary.Opacity = 0.33;
            await Task.Delay(Convert.ToInt32(50.0 * Owner.anchor.SpeedBoost));
            Secondary.IsVisible = false;
        }
    }
}
