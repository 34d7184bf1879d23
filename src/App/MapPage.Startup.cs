/*
 * Runs the page's startup sequence. It awaits a stored startup task, prepares language settings
 * and the skin, and covers the root layout with a themed label. It then loads the profile, binds
 * view models and schedules a first action, recording a logger sample between steps. Separate
 * helpers run a one-time verification, fade the inner button image behind a reentrancy guard, and
 * move ScopeLayout back to zero offset through the nested context.
 */
using System;
using System.Threading.Tasks;

namespace App;

public partial class MapPage : Xamarin.Forms.ContentPage, IPopupHost
{
	private sealed partial class DelayedCallbackContext
	{
		internal void Update()
		{
			// Dismisses at the context's current Progress and leaves the layout's translation as
			// it is.
			Owner.DismissAt(Progress);
		}

		internal void ResetAndUpdate()
		{
			// Clears the horizontal offset first, so DismissAt works on an untranslated layout.
			Owner.ScopeLayout.TranslationX = 0.0;
			Owner.DismissAt(Progress);
		}

		internal async Task RunAsync()
		{
			// Animates ScopeLayout to (0, 0) over 250 ms. The continuation delegate is created on
			// first use and cached in ContinuationCallback for later runs.
			await Xamarin.Forms.ViewExtensions.TranslateTo(Owner.ScopeLayout, 0.0, 0.0, 250u, Xamarin.Forms.Easing.CubicInOut).ContinueWith(ContinuationCallback ?? (ContinuationCallback = OnContinued));
		}
	}

	private static async Task VerificationAsync()
	{
		// Verification runs only while CPUEnv is zero. After a passed check stores a nonzero
		// timestamp there, later calls return at once.
		if (AppContext.Services.Profile.Settings.CPUEnv != 0)
		{
			return;
		}
		VerificationViewModel verifier = new VerificationViewModel();
		await verifier.VerifyAsync();
		if (verifier.VerificationPassed)
		{
			AppContext.Services.Profile.Settings.CPUEnv = DateTimeHelper.ToUnixSeconds(DateTime.UtcNow);
			AppContext.Services.Profile.ClearFormations();
		}
	}

	private async Task FadeInAsync()
	{
		// pendingUpdate stops overlapping fades, so a second call during a running fade returns
		// immediately.
		if (pendingUpdate)
		{
			return;
		}
		pendingUpdate = true;
		try
		{
			await Task.WhenAll(Xamarin.Forms.ViewExtensions.FadeTo(innerButtonImage, 0.0, 500u, Xamarin.Forms.Easing.CubicIn), Xamarin.Forms.ViewExtensions.ScaleTo(innerButtonImage, 1.0, 500u, Xamarin.Forms.Easing.CubicOut), OverlayView.HideAsync());
			// After the fade, scale drops to 0 and opacity returns to 1, which keeps the image
			// hidden by scale but ready to be scaled up again.
			innerButtonImage.Scale = 0.0;
			innerButtonImage.Opacity = 1.0;
		}
		catch (Exception ex)
		{
			TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(29890) + ex.Message);
		}
		// The flag is cleared after the try/catch, so a failed animation does not leave it set.
		pendingUpdate = false;
	}

	private async Task StartupAsync()
	{
		// Every sample uses the same string key, and only the first argument changes, which marks
		// how far startup has progressed.
		AppContext.Services.Logger.RecordSample(100, StringTable.GetString(29910));
		UpdateLayoutPadding();
		AppContext.Services.Logger.RecordSample(1, StringTable.GetString(29910));
		await startupTask;
		AppContext.Services.Logger.RecordSample(11, StringTable.GetString(29910));
		string selectedCulture = AppContext.Services.Profile.Settings.SelectedCulture;
		AppContext.Services.Logger.RecordSample(12, StringTable.GetString(29910));
		SettingsLoader settings = new SettingsLoader();
		AppContext.Services.Logger.RecordSample(13, StringTable.GetString(29910));
		await settings.MakeSureThisLanguageFlows();
		AppContext.Services.Logger.RecordSample(2, StringTable.GetString(29910));
		// Makes the loaded settings the default before the label below reads
		// SettingsStore.Instance.
		SettingsStore.SetDefault(settings);
		if (AppContext.Services.Profile.Settings.SelectedSkin != null)
		{
			await AppContext.Services.Skins.ApplySkinAsync(AppContext.Services.Profile.Settings.SelectedSkin);
		}
		AppContext.Services.Logger.RecordSample(3, StringTable.GetString(29910));
		try
		{
			ThemedLabel element = new ThemedLabel
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
				Text = SettingsStore.Instance.Setting64Text3,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			// Rectangle (0, 0, 1, 1) with AbsoluteLayoutFlags.All makes the label fill the whole
			// root layout.
			rootLayout.Children.Add(element, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), Xamarin.Forms.AbsoluteLayoutFlags.All);
		}
		catch (Exception ex)
		{
			// A failure is traced and startup continues. With a debugger attached, execution
			// breaks here.
			TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(29926) + ex.Message);
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}
		AppContext.Services.Logger.RecordSample(4, StringTable.GetString(29910));
		await LoadSettingsAsync();
		AppContext.Services.Logger.RecordSample(5, StringTable.GetString(29910));
		BindViewModels();
		AppContext.Services.Logger.RecordSample(6, StringTable.GetString(29910));
		IsRefreshing = true;
		AppContext.Services.Navigation.ClearParameters();
		AppContext.Services.PropertyNotifier.ScheduleAction(10, 0, ActionHandlers.FirstAction ?? (ActionHandlers.FirstAction = ActionHandlers.Instance.InvokeEntry), StringTable.GetString(29962), false);
		AppContext.Services.Storage.Open(App2.Current, false);
		AppContext.Services.Logger.RecordSample(7, StringTable.GetString(29910));
	}

	private static async Task LoadSettingsAsync()
	{
		await AppContext.Services.Profile.LoadAsync();
		int serverTarget = AppContext.Services.Profile.Settings.ServerTargetOverride;
		// Only a positive override changes ApiClientBase.TlsLevel. Zero or a negative value keeps
		// the current level.
		if (serverTarget > 0)
		{
			ApiClientBase.TlsLevel = serverTarget;
		}
		AppContext.Api.SetHandler(AppContext.Services.Location);
	}
}
