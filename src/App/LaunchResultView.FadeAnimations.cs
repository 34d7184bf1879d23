/*
 * Runs the launch result view's animations: a typewriter reveal of two labels, and helpers that
 * fade child views to full opacity over 250 or 500 ms with cubic easing, or fade them out and hide
 * them. Each helper awaits its FadeTo, so callers can chain steps by awaiting them in turn.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Timers;

namespace App {
	internal partial class LaunchResultView : AbsoluteLayout, IDisposable {
		/// <summary>
		/// Reveals pageKey into errorLabel, then pageTitle into captionLabel, one character every
		/// 15 ms, with the typing sound held between Rise and Glow throughout; an exception
		/// before the end leaves it unbalanced.
		/// </summary>
		private async Task TypewriterTextAsync() {
			AppContext.Services.Animations.Rise();
			// Both counters start at 1, so the first step already shows one character; for pageKey
			// "abc" the label shows "a", "ab", "abc", and the loop ends at 4.
			pageIndex = 1;
			pageCount = 1;
			// Null text becomes empty, so Length can be read and that loop never runs.
			if (pageKey == null) {
				pageKey = string.Empty;
			}
			if (pageTitle == null) {
				pageTitle = string.Empty;
			}
			while (pageIndex <= pageKey.Length) {
				errorLabel.Text = pageKey.Substring(0, pageIndex);
				pageIndex++;
				await Task.Delay(15);
			}
			while (pageCount <= pageTitle.Length) {
				captionLabel.Text = pageTitle.Substring(0, pageCount);
				pageCount++;
				await Task.Delay(15);
			}
			AppContext.Services.Animations.Glow();
		}
		async Task FadeInPrimaryAsync() {
			await busyIndicator.FadeTo(1, 250, Easing.CubicInOut);
		}
		async Task ShowPrimaryAsync() {
			await busyIndicator.FadeTo(1, 250, Easing.CubicInOut);
		}
		async Task SlowFadeInSecondAsync() {
			await buttonGrid2.FadeTo(1, 500, Easing.CubicInOut);
		}
		async Task SlowFadeInThirdAsync() {
			await buttonGrid.FadeTo(1, 500, Easing.CubicInOut);
		}
		async Task SlowFadeInFourthAsync() {
			await bottomGrid.FadeTo(1, 500, Easing.CubicInOut);
		}
		async Task SlowFadeInFirstAsync() {
			await footerGrid.FadeTo(1, 500, Easing.CubicInOut);
		}
		async Task FadeInSecondaryAsync() {
			await fadeLayer.FadeTo(1, 250, Easing.CubicInOut);
		}
		async Task FadeOutThenHideSecondaryAsync() {
			await fadeLayer.FadeTo(0, 250, Easing.CubicInOut);
			// Visibility is cleared only after the fade completes, so the fade can be seen first.
			fadeLayer.IsVisible = false;
		}
		async Task FadeOutThenHideOverlayAsync() {
			await refreshButton.FadeTo(0, 250, Easing.CubicInOut);
			refreshButton.IsVisible = false;
		}
		async Task FadeOutThenHideSideAsync() {
			await bottomPanel.FadeTo(0, 250, Easing.CubicInOut);
			bottomPanel.IsVisible = false;
		}
	}
}
