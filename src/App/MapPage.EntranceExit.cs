/*
 * Runs the map page's entrance, exit and panel transitions as small async steps, each returning
 * one Task that a caller can await before starting the next. The slides move views along X only,
 * with Y held at 0, over 250 ms using CubicInOut. The Reset methods put TranslationX back to 0 at
 * once, without animation. Three steps slide ScopeLayout home and then hand the animation result
 * to a completion handler. Another step guards StartupAsync and replaces the page content if it
 * fails.
 */
namespace App
{
	public partial class MapPage : global::Xamarin.Forms.ContentPage, global::App.IPopupHost
	{
		global::System.Threading.Tasks.Task RunEntranceAsync()
		{
			return this.SlideBannerAsync();
		}

		/// <summary>
		/// Setting TranslationX directly cancels no running TranslateTo, so call these only when
		/// the view is not mid-slide.
		/// </summary>
		void ResetLeftSurfaceTranslation()
		{
			((global::Xamarin.Forms.VisualElement)this.TacticalView).TranslationX = 0;
		}

		global::System.Threading.Tasks.Task RunExitAsync()
		{
			return this.SlideHeaderAsync();
		}

		void ResetRightSurfaceTranslation()
		{
			((global::Xamarin.Forms.VisualElement)this.LeaderboardView).TranslationX = 0;
		}

		void ResetStatsPanel()
		{
			((global::Xamarin.Forms.VisualElement)this.MenuView).TranslationX = 0;
		}

		void ResetMissionPanel()
		{
			((global::Xamarin.Forms.VisualElement)this.ScopeView).TranslationX = 0;
		}

		async global::System.Threading.Tasks.Task GupAwaitState()
		{
			// The awaited login finishes before this step's Task completes.
			await this.authState.LoginAsync(false);
		}

		async global::System.Threading.Tasks.Task SlideFirstOutState()
		{
			// Moves MiniMap left by one LayoutScale: with a LayoutScale of 400, it ends at X =
			// -400.
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.MiniMap, -global::App.App2.LayoutScale, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut);
		}

		async global::System.Threading.Tasks.Task SlideInState()
		{
			// Moves ScopeLayout right by one LayoutScale, the opposite direction to the MiniMap
			// and HeaderGrid slides.
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.ScopeLayout, global::App.App2.LayoutScale, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut);
		}

		async global::System.Threading.Tasks.Task SlideSecondOutState()
		{
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.HeaderGrid, -global::App.App2.LayoutScale, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut);
		}

		async global::System.Threading.Tasks.Task ResetThenDiState()
		{
			// ContinueWith runs the handler however the animation ended, passing the Task<bool>
			// whose result is true if it was cancelled. The step completes only after the handler
			// returns.
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.ScopeLayout, 0, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut).ContinueWith(new global::System.Action<global::System.Threading.Tasks.Task<bool>>(this.OnConfirmCompleted));
		}

		async global::System.Threading.Tasks.Task ResetThenDeState()
		{
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.ScopeLayout, 0, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut).ContinueWith(new global::System.Action<global::System.Threading.Tasks.Task<bool>>(this.OnLoginRequestCompleted));
		}

		async global::System.Threading.Tasks.Task SlideNudgeState()
		{
			// Shifts MiniMap by just one unit, unlike the full LayoutScale slide above.
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.MiniMap, -1, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut);
		}

		async global::System.Threading.Tasks.Task ResetThenDaState()
		{
			await global::Xamarin.Forms.ViewExtensions.TranslateTo((global::Xamarin.Forms.VisualElement)this.ScopeLayout, 0, 0, 250u, global::Xamarin.Forms.Easing.CubicInOut).ContinueWith(new global::System.Action<global::System.Threading.Tasks.Task<bool>>(this.OnSignInCompleted));
		}

		async global::System.Threading.Tasks.Task ShowErrorPanelState()
		{
			try
			{
				await this.StartupAsync();
			}
			catch (global::System.Exception ex)
			{
				if (global::System.Diagnostics.Debugger.IsAttached)
				{
					// Pauses a debugging session at the failure before it is reported.
					global::System.Diagnostics.Debugger.Break();
				}
				// Shown only when StartupAsync throws: the exception is traced, reported, then
				// the page content is swapped for a bare error layout, so the normal map UI is
				// never shown after a failed start.
				global::App.TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.UnexpectedProgramException, global::App.StringTable.GetString(29752));
				global::App.AppContext.Services.Errors.ReportError(global::App.StringTable.GetString(29764), ex);
				global::Xamarin.Forms.AbsoluteLayout errorLayout = new global::Xamarin.Forms.AbsoluteLayout();
				errorLayout.Children.Add(new global::Xamarin.Forms.Label() { Text = global::App.StringTable.GetString(29795), TextColor = global::Xamarin.Forms.Color.White });
				errorLayout.BackgroundColor = global::Xamarin.Forms.Color.Black;
				this.Content = errorLayout;
			}
		}

		async global::System.Threading.Tasks.Task FadeInPairState()
		{
			// Both fades run at the same time and WhenAll waits for both, so the step takes about
			// 500 ms, not 1000.
			await global::System.Threading.Tasks.Task.WhenAll
			(
				global::Xamarin.Forms.ViewExtensions.FadeTo
				(
					(global::Xamarin.Forms.VisualElement)this.bottomRightPanel,
					1,
					500u,
					global::Xamarin.Forms.Easing.CubicInOut
				),
				global::Xamarin.Forms.ViewExtensions.FadeTo
				(
					(global::Xamarin.Forms.VisualElement)this.bottomLeftPanel,
					1,
					500u,
					global::Xamarin.Forms.Easing.CubicInOut
				)
			);
		}
	}
}
