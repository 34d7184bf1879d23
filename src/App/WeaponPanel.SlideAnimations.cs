/*
 * Two nested helpers of WeaponPanel run timed Xamarin.Forms animations, with every scaled duration
 * multiplied by anchor.SpeedBoost. FadeOutAnimations slides band10 down 50 units and starts a fade
 * partway through, or sets band10's opacity to zero after a delay. SlideAnimations prepares the
 * weapon images for Choice: it hides leftImage for None, runs a show and hide pair through
 * SafeTaskRunner when ShowWeapon is set, and otherwise passes the weapon to blink or swap
 * routines. The callback fields are filled on first use, so later runs reuse the same delegates.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	public partial class WeaponPanel : Xamarin.Forms.Grid, System.IDisposable
	{
		private sealed partial class FadeOutAnimations
		{
			internal async Task SlideOutAsync()
			{
				// With SpeedBoost 1 the slide takes 3000 ms and the 1000 ms fade starts at 2000
				// ms, so both finish at 3000 ms. WhenAll waits only until the fade has started,
				// not until it ends.
				await Task.WhenAll(
					Owner.band10.TranslateTo(0, 50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut),
					Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(SlideDoneHandler ?? (SlideDoneHandler = FadeOutAfterSlide))
				);
			}
			internal void FadeOutAfterSlide(Task task)
			{
				Owner.band10.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
			}
			internal async Task HideAfterDelayAsync()
			{
				// Opacity is set at once, with no fade.
				await Task.Delay(Convert.ToInt32(3000 * Owner.anchor.SpeedBoost));
				Owner.band10.Opacity = 0;
			}
			internal async Task SlideOutAltAsync()
			{
				// Same timing as SlideOutAsync, but the continuation is cached in FadeDone.
				await Task.WhenAll(
					Owner.band10.TranslateTo(0, 50, Convert.ToUInt32(3000 * Owner.anchor.SpeedBoost), Easing.CubicOut),
					Task.Delay((int)(2000 * Owner.anchor.SpeedBoost)).ContinueWith(FadeDone ?? (FadeDone = FadeOutAfterAltSlide))
				);
			}
			internal void FadeOutAfterAltSlide(Task task)
			{
				Owner.band10.FadeTo(0, Convert.ToUInt32(1000 * Owner.anchor.SpeedBoost));
			}
			internal async Task HideAfterDelayAltAsync()
			{
				await Task.Delay(Convert.ToInt32(3000 * Owner.anchor.SpeedBoost));
				Owner.band10.Opacity = 0;
			}
		}
		private sealed partial class SlideAnimations
		{
			public WeaponPanel Panel;
			public ShooterRoundResult Choice;
			public Action<Task<bool>> LeftSlideCallback;
			public Action<Task<bool>> RightSlideCallback;
			public Func<Task> ShowCallback;
			public Func<Task> HideCallback;

			internal void ApplyWeapon()
			{
				// rightImage gets its image even for None, before the early return.
				Panel.ApplyWeaponImage(Panel.rightImage, Choice.Weapon);

				if (Choice.Weapon == ShooterWeaponEnum.None)
				{
					Panel.leftImage.IsVisible = false;
					return;
				}

				if (Choice.ShowWeapon)
				{
					Panel.rightImage.Opacity = 1;
					Panel.leftImage.Opacity = 1;
					Panel.leftImage.IsVisible = true;
					// Both images start at half size so that ShowAsync can grow them to full size.
					Panel.leftImage.Scale = 0.5;
					Panel.rightImage.Scale = 0.5;

					Func<Task> show = ShowCallback ?? (ShowCallback = ShowAsync);
					Func<Task> hide = HideCallback ?? (HideCallback = HideAsync);
					SafeTaskRunner.RunSafelyWithFallback(show, hide);
					return;
				}

				// Weapons other than these three get no animation. Exceptions here are swallowed
				// and only break into an attached debugger.
				try
				{
					switch (Choice.Weapon)
					{
						case ShooterWeaponEnum.GunCannon:
							Panel.BlinkWeaponImages(false, Panel.tile9, Panel.tile13, Panel.metric6, 0);
							break;
						case ShooterWeaponEnum.GunElect:
							Panel.BindWeaponSwap(Panel.tile17, Panel.tile21, 0);
							break;
						case ShooterWeaponEnum.GunLaser:
							Panel.BindWeaponSwap(Panel.tile25, Panel.tile29, 0);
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
			}
			internal async Task ShowAsync()
			{
				// Both images must finish their horizontal move before the scale and bounce begin.
				await Task.WhenAll(
					Panel.laserImage.TranslateTo(Panel.metric2, 0, Convert.ToUInt32(250 * Panel.anchor.SpeedBoost), Easing.CubicInOut),
					Panel.cannonImage.TranslateTo(Panel.metric4, 0, Convert.ToUInt32(250 * Panel.anchor.SpeedBoost), Easing.CubicInOut)
				);

				Task[] tasks = new Task[4];
				tasks[0] = Panel.rightImage.ScaleTo(1, Convert.ToUInt32(250 * Panel.anchor.SpeedBoost));
				tasks[1] = Panel.leftImage.ScaleTo(1, Convert.ToUInt32(250 * Panel.anchor.SpeedBoost));
				// Each image rises 30 units. Its continuation then returns it in a fixed, unscaled
				// 125 ms. The outer WhenAll does not wait for that return. LeftSlideCallback,
				// through SlideLeftDone, moves rightImage back.
				tasks[2] = Panel.rightImage.TranslateTo(0, -30, Convert.ToUInt32(125 * Panel.anchor.SpeedBoost), Easing.CubicOut)
					.ContinueWith(LeftSlideCallback ?? (LeftSlideCallback = SlideLeftDone));
				tasks[3] = Panel.leftImage.TranslateTo(0, -30, Convert.ToUInt32(125 * Panel.anchor.SpeedBoost), Easing.CubicOut)
					.ContinueWith(RightSlideCallback ?? (RightSlideCallback = SlideRightDone));
				await Task.WhenAll(tasks);
			}
			internal void SlideLeftDone(Task<bool> task)
			{
				Panel.rightImage.TranslateTo(0, 0, 125, Easing.CubicIn);
			}
			internal void SlideRightDone(Task<bool> task)
			{
				Panel.leftImage.TranslateTo(0, 0, 125, Easing.CubicIn);
			}
		}
	}
}
