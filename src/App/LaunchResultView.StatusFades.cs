/*
 * Drives the launch result view's status display from the formation selected in launchState.
 * UpdateReadyState colours the bot and energy indicators, then picks one status by ReadyState: the
 * refresh button, the recharge panel, a text overlay or the busy indicator. For each status it
 * hands the matching animation to the app's property notifier, together with a string from
 * StringTable. UpdateRefreshState swaps both buttons for a refresh message while launchState
 * reports a refresh. The small helpers either fade an element to full opacity or set its opacity
 * directly, and the hide helpers zero both opacity and visibility.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal partial class LaunchResultView : AbsoluteLayout, IDisposable
	{
		private void UpdateReadyState()
		{
			// Each pass starts with the refresh message hidden; UpdateRefreshState fills it and
			// requests its fade-in again while a refresh runs.
			fadeLayer.IsVisible = false;
			FormationViewModel selectedFormation = launchState.SelectedToLaunch;
			// Each indicator turns Alert1 when its resource is short and Transparent otherwise, so
			// both can be highlighted at once.
			if (selectedFormation.HasEnoughBots)
			{
				botsIndicator.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
			}
			else
			{
				botsIndicator.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
			}
			if (selectedFormation.HasEnoughEnergy)
			{
				energyIndicator.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
			}
			else
			{
				energyIndicator.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
			}
			// The two button states return early, so the overlay text and busy indicator below are
			// left as they were. ResetOverlay runs on every pass, but the animation is requested
			// only while the button is hidden, so a repeated update in the same state does not
			// restart it.
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.NeedBotsUseRefresh)
			{
				refreshButton.ResetOverlay();
				if (!refreshButton.IsVisible)
				{
					AppContext.Services.PropertyNotifier.Notify(new Action(AnimateTopPanel), StringTable.GetString(27470));
				}
				return;
			}
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.NeedEnergyUseRecharge)
			{
				bottomPanel.ResetOverlay();
				if (!bottomPanel.IsVisible)
				{
					AppContext.Services.PropertyNotifier.Notify(new Action(TransitionBottomPanel), StringTable.GetString(27474));
				}
				return;
			}
			// Reached only when neither button state applies; each still-visible button has its
			// own action passed to the notifier, checked separately so both can be queued.
			if (refreshButton.IsVisible)
			{
				AppContext.Services.PropertyNotifier.Notify(new Action(StartLaunchFlow), StringTable.GetString(27515));
			}
			if (bottomPanel.IsVisible)
			{
				AppContext.Services.PropertyNotifier.Notify(new Action(RunRefreshFlow), StringTable.GetString(27534));
			}
			// Each blocking state writes its own SettingsStore text into hiddenOverlay and
			// requests RevealTitle with the same string; only the text differs between them.
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.NeedBots)
			{
				hiddenOverlay.Text = SettingsStore.Instance.Text147;
				AppContext.Services.PropertyNotifier.Notify(new Action(RevealTitle), StringTable.GetString(27542));
				return;
			}
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.NeedEnergy)
			{
				hiddenOverlay.Text = SettingsStore.Instance.Text149;
				AppContext.Services.PropertyNotifier.Notify(new Action(RevealTitle), StringTable.GetString(27542));
				return;
			}
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.NeedItem)
			{
				hiddenOverlay.Text = SettingsStore.Instance.SettingText036;
				AppContext.Services.PropertyNotifier.Notify(new Action(RevealTitle), StringTable.GetString(27542));
				return;
			}
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.GpsTooOld)
			{
				hiddenOverlay.Text = SettingsStore.Instance.Setting45Value;
				AppContext.Services.PropertyNotifier.Notify(new Action(RevealTitle), StringTable.GetString(27542));
				return;
			}
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.OutOfRange)
			{
				hiddenOverlay.Text = SettingsStore.Instance.SettingText037;
				AppContext.Services.PropertyNotifier.Notify(new Action(RevealTitle), StringTable.GetString(27542));
				return;
			}
			// No blocking state applies past this point, so the overlay is hidden; Ready shows the
			// busy indicator and every other remaining state hides it.
			hiddenOverlay.IsVisible = false;
			if (selectedFormation.ReadyState == FormationReadyStatusEnum.Ready)
			{
				ShowBusyIndicator();
				return;
			}
			busyIndicator.IsVisible = false;
		}

		private void UpdateRefreshState()
		{
			// While refreshing, both buttons are hidden outright rather than faded, and fadeLayer
			// takes launchState.RefreshMessage before FadeIn is requested.
			if (launchState.IsRefreshing)
			{
				refreshButton.IsVisible = false;
				bottomPanel.IsVisible = false;
				fadeLayer.Text = launchState.RefreshMessage;
				AppContext.Services.PropertyNotifier.Notify(new Action(FadeIn), StringTable.GetString(27578));
			}
			else
			{
				AppContext.Services.PropertyNotifier.Notify(new Action(RunAsyncAction), StringTable.GetString(27595));
			}
		}

		/// <summary>
		/// Animates to full opacity over 250 ms with CubicInOut; the refresh and recharge fades use
		/// the same duration and curve.
		/// </summary>
		private async Task FadeInStatusAsync()
		{
			await hiddenOverlay.FadeTo(1d, 250u, Easing.CubicInOut);
		}

		/// <summary>
		/// Sets full opacity at once, with no animation.
		/// </summary>
		private void ResetStatusOpacity()
		{
			hiddenOverlay.Opacity = 1.0;
		}

		private void ResetIconOpacity()
		{
			busyIndicator.Opacity = 1.0;
		}

		private async Task FadeInRefreshAsync()
		{
			await refreshButton.FadeTo(1d, 250u, Easing.CubicInOut);
		}

		private void ResetRefreshOpacity()
		{
			refreshButton.Opacity = 1.0;
		}

		/// <summary>
		/// Opacity is zeroed as well as visibility so that a later FadeTo toward 1 starts from
		/// transparent.
		/// </summary>
		private void HideRefreshButton()
		{
			refreshButton.Opacity = 0.0;
			refreshButton.IsVisible = false;
		}

		private async Task FadeInRechargeAsync()
		{
			await bottomPanel.FadeTo(1d, 250u, Easing.CubicInOut);
		}

		private void ResetRechargeOpacity()
		{
			bottomPanel.Opacity = 1.0;
		}

		private void HideRechargeButton()
		{
			bottomPanel.Opacity = 0.0;
			bottomPanel.IsVisible = false;
		}

		private void ResetThirdRowOpacity()
		{
			footerGrid.Opacity = 1.0;
		}

		private void ResetFourthRowOpacity()
		{
			buttonGrid2.Opacity = 1.0;
		}

		private void ResetSecondRowOpacity()
		{
			buttonGrid.Opacity = 1.0;
		}

		private void ResetFirstRowOpacity()
		{
			bottomGrid.Opacity = 1.0;
		}

		private void StartLoading()
		{
			// TypewriterTextAsync types pageKey and pageTitle; ApplyTitles sets them at once when
			// the typing is skipped or fails.
			SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(TypewriterTextAsync), new Action(ApplyTitles));
		}

		private void ApplyTitles()
		{
			IAnimationController animationController = AppContext.Services.Animations;
			animationController.Glow();
			// Null titles are shown as empty text.
			errorLabel.Text = pageKey ?? string.Empty;
			captionLabel.Text = pageTitle ?? string.Empty;
		}

		private void ResetRefreshMessageOpacity()
		{
			fadeLayer.Opacity = 1.0;
		}

		private void HideRefreshMessage()
		{
			fadeLayer.Opacity = 0.0;
			fadeLayer.IsVisible = false;
		}
	}
}
