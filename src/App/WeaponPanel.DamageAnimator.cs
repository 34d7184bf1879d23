/*
 * Plays the floating damage number on a weapon panel after a shooter round. DamageAnimator reads
 * one round result and shows the first negative value, checked in the order health, shield,
 * weapon, in the shared label band7. It then hands a pair of timed animation delegates to
 * SafeTaskRunner. Every duration is scaled by the panel's anchor SpeedBoost. SlideAnimations
 * resets the side images after a short wait.
 */
using Zennorio.Client.Enums;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
#nullable disable
namespace App
{
  public partial class WeaponPanel : Grid, IDisposable
  {
    private sealed partial class SlideAnimations
    {
      internal async Task HideAsync()
      {
        // The two translations are set before the wait; the scales and visibility of the side
        // images are restored only afterwards. With a SpeedBoost of 0.5 the wait is 125 ms.
        this.Panel.laserImage.TranslationX = this.Panel.metric2;
        this.Panel.cannonImage.TranslationX = this.Panel.metric4;
        await Task.Delay(Convert.ToInt32(250.0 * this.Panel.anchor.SpeedBoost));
        this.Panel.leftImage.Scale = 1.0;
        this.Panel.rightImage.Scale = 1.0;
        this.Panel.leftImage.IsVisible = true;
        this.Panel.rightImage.IsVisible = true;
      }
    }

    private sealed partial class DamageAnimator
    {
      public WeaponPanel Panel;
      public ShooterRoundResult Result;
      /// <summary>
      /// The delegate fields are created on first use and then reused, so each method group is
      /// wrapped only once per animator instance.
      /// </summary>
      public Action<Task> PrimaryFadeContinuation;
      public Func<Task> PlayAnimationsTask;
      public Func<Task> FadeOutTask;
      public Action<Task> SecondaryFadeCallback;
      public Action<Task> PrimaryFadeCallback;
      public Func<Task> StarsRevealTask;
      public Func<Task> ResetOpacityTask;
      public Action<Task> PendingFadeCallback;
      public Func<Task> IdleTask;
      public Func<Task> SettleTask;

      internal void PlayDamageAnimations()
      {
        // The overlay is refreshed even when no damage is negative and nothing else runs.
        this.Panel.overlay1.UpdateFromState(this.Result.PlayerStats);
        // Only one branch runs. With health 0 and shield -5, the health check fails and the shield
        // branch shows "-5" in Secondary1.
        if (this.Result.HealthDamage < 0)
        {
          // The label is reset to its start position and full opacity because earlier rounds leave
          // it moved and faded.
          this.Panel.band7.TranslationY = 0.0;
          this.Panel.band7.Text = this.Result.HealthDamage.ToString();
          this.Panel.band7.ForegroundTheme = SkinColors.Primary1;
          this.Panel.band7.Opacity = 1.0;
          SafeTaskRunner.RunSafelyWithFallback(
            this.PlayAnimationsTask ?? (this.PlayAnimationsTask = new Func<Task>(this.RunExitAsync)),
            this.FadeOutTask ?? (this.FadeOutTask = new Func<Task>(this.FadeOutAsync)));
          return;
        }
        if (this.Result.ShieldDamage < 0)
        {
          this.Panel.band7.TranslationY = 0.0;
          this.Panel.band7.Text = this.Result.ShieldDamage.ToString();
          this.Panel.band7.ForegroundTheme = SkinColors.Secondary1;
          this.Panel.band7.Opacity = 1.0;
          // This resets only the star tile's position; its opacity is decided later from
          // StarsEarned.
          this.Panel.tile33.TranslationY = 0.0;
          SafeTaskRunner.RunSafelyWithFallback(
            this.StarsRevealTask ?? (this.StarsRevealTask = new Func<Task>(this.StarsRevealAsync)),
            this.ResetOpacityTask ?? (this.ResetOpacityTask = new Func<Task>(this.ResetOpacityAsync)));
          return;
        }
        // A zero or positive weapon value shows nothing.
        if (this.Result.WeaponDamage >= 0)
          return;
        this.Panel.band7.TranslationY = 0.0;
        this.Panel.band7.Text = this.Result.WeaponDamage.ToString();
        this.Panel.band7.ForegroundTheme = SkinColors.Secondary1;
        this.Panel.band7.Opacity = 1.0;
        SafeTaskRunner.RunSafelyWithFallback(
          this.IdleTask ?? (this.IdleTask = new Func<Task>(this.IdleAsync)),
          this.SettleTask ?? (this.SettleTask = new Func<Task>(this.AnimateTime)));
      }

      internal async Task RunExitAsync()
      {
        // With a SpeedBoost of 1 the label slides 50 units down over 3000 ms, its fade starts at
        // 2000 ms and ends at 3000 ms, so both finish together. Convert.ToUInt32 throws if
        // SpeedBoost is negative.
        await Task.WhenAll(new Task[2]
        {
          ViewExtensions.TranslateTo(this.Panel.band7, 0.0, 50.0, Convert.ToUInt32(3000.0 * this.Panel.anchor.SpeedBoost), Easing.CubicOut),
          Task.Delay((int) (2000.0 * this.Panel.anchor.SpeedBoost)).ContinueWith(this.PrimaryFadeContinuation ?? (this.PrimaryFadeContinuation = new Action<Task>(this.FadePanelOut)))
        });
      }

      internal void FadePanelOut(Task task)
      {
        // FadeTo's task is discarded, so the continuation completes as soon as the fade starts.
        ViewExtensions.FadeTo(this.Panel.band7, 0.0, Convert.ToUInt32(1000.0 * this.Panel.anchor.SpeedBoost), null);
      }

      internal async Task FadeOutAsync()
      {
        // This hard-sets the label's opacity to zero after the full 3000 ms window, whether or not
        // the timed fade has finished.
        await Task.Delay((int) (3000.0 * this.Panel.anchor.SpeedBoost));
        this.Panel.band7.Opacity = 0.0;
      }

      internal async Task StarsRevealAsync()
      {
        // Tasks that are already complete stand in when no stars were earned, so WhenAll still
        // receives four non-null tasks.
        Task slideTask = Task.Delay(0);
        Task fadeTask = Task.Delay(0);
        if (this.Result.StarsEarned > 0)
        {
          this.Panel.tile33.Opacity = 1.0;
          // The star tile follows the same slide-then-fade timing as the label.
          slideTask = ViewExtensions.TranslateTo(this.Panel.tile33, 0.0, 50.0, Convert.ToUInt32(3000.0 * this.Panel.anchor.SpeedBoost), Easing.CubicOut);
          fadeTask = Task.Delay((int) (2000.0 * this.Panel.anchor.SpeedBoost)).ContinueWith(this.SecondaryFadeCallback ?? (this.SecondaryFadeCallback = new Action<Task>(this.FadeOutSecondary)));
        }
        Task[] tasks = new Task[4];
        tasks[0] = slideTask;
        tasks[1] = fadeTask;
        tasks[2] = ViewExtensions.TranslateTo(this.Panel.band7, 0.0, 50.0, Convert.ToUInt32(3000.0 * this.Panel.anchor.SpeedBoost), Easing.CubicOut);
        tasks[3] = Task.Delay((int) (2000.0 * this.Panel.anchor.SpeedBoost)).ContinueWith(this.PrimaryFadeCallback ?? (this.PrimaryFadeCallback = new Action<Task>(this.FadeOutPrimaryDelayed)));
        await Task.WhenAll(tasks);
      }

      internal void FadeOutSecondary(Task task)
      {
        ViewExtensions.FadeTo(this.Panel.tile33, 0.0, Convert.ToUInt32(1000.0 * this.Panel.anchor.SpeedBoost), null);
      }

      internal void FadeOutPrimaryDelayed(Task task)
      {
        ViewExtensions.FadeTo(this.Panel.band7, 0.0, Convert.ToUInt32(1000.0 * this.Panel.anchor.SpeedBoost), null);
      }

      internal async Task ResetOpacityAsync()
      {
        // This mirrors the star check in StarsRevealAsync, then clears both elements once the 3000
        // ms window ends.
        if (this.Result.StarsEarned > 0)
          this.Panel.tile33.Opacity = 1.0;
        await Task.Delay(Convert.ToInt32(3000.0 * this.Panel.anchor.SpeedBoost));
        this.Panel.tile33.Opacity = 0.0;
        this.Panel.band7.Opacity = 0.0;
      }

      internal void FadeOutPrimaryFinal(Task task)
      {
        ViewExtensions.FadeTo(this.Panel.band7, 0.0, Convert.ToUInt32(1000.0 * this.Panel.anchor.SpeedBoost), null);
      }
    }
  }
}
