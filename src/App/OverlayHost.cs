/*
 * Stacks full-size overlay views over the app inside an AbsoluteLayout, driven by the shared HUD
 * view model in AppContext.GameState.Overlay. Property bindings react to new messages and to the
 * ShowHelp flag by showing or removing the message bar and the tutorial view. ActiveOverlays keeps
 * overlays in the order they were shown, so the last entry is the top one for CloseTopOverlay and
 * the one removed first by ClearOverlays. Every removal goes through AppServices, which drops the
 * view from both the list and Children and passes its hash code to navigation's OpenPanel.
 * UpdateVisibility hides the host and clears its children once no overlay is active.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;

namespace App;
/// <summary>
/// Manages overlays and Snacks
/// </summary>
public class OverlayHost : AbsoluteLayout, IDisposable
{
	private HudViewModel hudViewModel;

	private PropertyBinder binder;

	private bool isShown;

	private TutorialHud tutorialHud;

	private MessageBar messageBar;

	private List<View> activeOverlays;

	/// <summary>
	/// Last size seen by OnSizeChanged, so SizeChanged events with unchanged width and height
	/// return early.
	/// </summary>
	private double lastWidth;

	private double lastHeight;

	internal List<View> ActiveOverlays
	{
		get
		{
			return activeOverlays;
		}
		private set
		{
			activeOverlays = value;
		}
	}

	internal bool HasActiveOverlays => ActiveOverlays.Count > 0;

	/// <summary>
	/// Manages overlays and Snacks
	/// </summary>
	public OverlayHost()
	{
		hudViewModel = AppContext.GameState.Overlay;
		binder = new PropertyBinder(hudViewModel);
		ActiveOverlays = new List<View>();
		base.BackgroundColor = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background1);
		tutorialHud = new TutorialHud();
		BindViewModel();
		SizeChanged += OnSizeChanged;
	}

	private void OnSizeChanged(object sender, EventArgs e)
	{
		if (lastHeight == base.Height && lastWidth == base.Width)
		{
			return;
		}
		lastHeight = base.Height;
		lastWidth = base.Width;
		ApplySize();
	}

	private void ApplySize()
	{
	}

	private void BindViewModel()
	{
		binder.BindProperty(PropertyNames.NameOf<HudViewModel>(overlayState => overlayState.LastMessageAddedUtc), OnMessagesChanged, true);
		binder.BindProperty(PropertyNames.NameOf<HudViewModel>(overlayState => overlayState.ShowHelp), OnShowHelpChanged, true);
	}

	private void OnShowHelpChanged()
	{
		if (hudViewModel.ShowHelp)
		{
			ShowOverlay(tutorialHud);
		}
		else
		{
			// Refresh is true, so the host hides if the tutorial was the only active overlay.
			AppServices(tutorialHud, true);
		}
	}

	private void OnMessagesChanged()
	{
		if (messageBar == null)
		{
			messageBar = new MessageBar();
		}
		// The bar is shown only when RebuildMessages returns true, but visibility is recomputed
		// either way.
		if (messageBar.RebuildMessages())
		{
			ShowOverlay(messageBar);
		}
		UpdateVisibility();
	}

	private void UpdateVisibility()
	{
		base.IsVisible = HasActiveOverlays;
		if (base.IsVisible)
		{
			isShown = true;
			return;
		}
		isShown = false;
		// Once nothing is active, every child is dropped, including any view that is not in
		// ActiveOverlays.
		base.Children.Clear();
	}

	internal void ShowOverlay(View overlay)
	{
		// Views are matched by hash code, so showing a view already among the children adds
		// nothing and only refreshes visibility and layout.
		View existing = base.Children.Where((View view) => view.GetHashCode() == overlay.GetHashCode()).FirstOrDefault();
		if (existing == null)
		{
			ActiveOverlays.Add(overlay);
			// Starting at opacity 0 lets the 500 ms fade bring the overlay in; the second delegate
			// sets opacity to 1 directly.
			overlay.Opacity = 0.0;
			// The proportional rectangle 0,0,1,1 with all flags stretches the overlay over the
			// whole host.
			base.Children.Add(overlay, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
			SafeTaskRunner.RunSafelyWithCallback(async delegate
			{
				await overlay.FadeTo(1.0, 500u, Easing.CubicInOut);
			}, delegate
			{
				overlay.Opacity = 1.0;
			});
		}
		UpdateVisibility();
		base.ForceLayout();
	}

	internal void AppServices(View overlay, bool refresh = true)
	{
		try
		{
			ActiveOverlays.Remove(overlay);
			base.Children.Remove(overlay);
			AppContext.Services.Navigation.OpenPanel(overlay.GetHashCode());
			if (refresh)
			{
				UpdateVisibility();
			}
		}
		catch (Exception ex)
		{
			// The failure is traced and swallowed; an attached debugger breaks here.
			TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.UnexpectedProgramException, StringTable.GetString(27736) + ex.Message);
			if (Debugger.IsAttached)
			{
				Debugger.Break();
			}
		}
	}

	internal bool CloseTopOverlay()
	{
		bool isOverlayRemoved = false;
		if (HasActiveOverlays)
		{
			// The most recently shown overlay is the top one.
			View v = ActiveOverlays[ActiveOverlays.Count - 1];
			switch (v)
			{
				case SettingsPage _:
					// Closing the settings page stamps the current UTC time on the map overlay
					// state.
					AppContext.GameState.MapOverlay.TriggerSettingsUpdatedUtc = DateTime.UtcNow;
					break;

				case MessageBar _:
					AppContext.GameState.Overlay.ClearMessages();
					break;

				// When the shooter can abort, the weapon panel stays open, yet the method still
				// returns true.
				case WeaponPanel _ when AppContext.GameState.Shooter.CanAbort():
					return true;
			}
			try
			{
				if (v is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(27756) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
			AppServices(v, true);
			return true;
		}
		// With nothing active, the host is still hidden and false is returned.
		UpdateVisibility();
		return isOverlayRemoved;
	}

	/// <summary>
	/// Removes all overlays from view
	/// </summary>
	internal void ClearOverlays()
	{
		while (ActiveOverlays.Count > 0)
		{
			View v = ActiveOverlays[ActiveOverlays.Count - 1];
			try
			{
				if (v is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(27760) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
			// Refresh is false here; visibility is updated once after the loop instead.
			AppServices(v, false);
		}
		UpdateVisibility();
	}

	public void Dispose()
	{
		ClearOverlays();
	}
}
