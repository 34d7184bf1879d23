/*
 * Builds an upgrades screen on a Grid: a header row holding a back button and title, a resource
 * bar, a divider, and a scroll area with an overlay stacked over it in the same row. The page
 * shows either every upgrade family, or only the first family matching the id it was constructed
 * with. The overlay starts out covering the list and is hidden once loading ends. It fades back in
 * while the view model reports a purchase in progress, and out again when the purchase ends. A
 * successful purchase slides the matching family view out and back in after the upgrade expiry
 * data is reloaded. Each animation is paired with a second delegate that reaches the same end
 * state without animating.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	public class UpgradePage : Grid
	{
		/// <summary>
		/// Shared scope from the game state; the binder and the BindingContext both use this same
		/// instance.
		/// </summary>
		private ShopViewModel viewModel;
		private PropertyBinder binder;
		private ScrollView scrollView;
		/// <summary>
		/// Zero selects the all-families mode in LoadUpgrades; any other value shows one family.
		/// </summary>
		private int upgradeFamilyId;
		private bool initialized;
		private ContentView overlay;
		/// <summary>
		/// Family views that ShowPurchasedUpgrade can find by FamilyId; it is refilled on every
		/// LoadUpgrades call.
		/// </summary>
		private List<UpgradeFamilyView> upgradeViews;

		internal UpgradePage(int upgradeFamilyId = 0)
		{
			this.upgradeFamilyId = upgradeFamilyId;

			if (this.initialized)
			{
				return;
			}

			this.initialized = true;
			this.viewModel = AppContext.GameState.NewScope;
			this.binder = new PropertyBinder(this.viewModel);
			this.BindingContext = this.viewModel;

			// The layout must exist before binding, because the bound handlers touch the overlay
			// and upgradeViews.
			this.InitializeLayout();
			this.BindProperties();
		}

		private void InitializeLayout()
		{
			this.Padding = new Thickness(10, 10, 10, 0);
			this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

			this.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
			};
			this.RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
			};

			ActionButton backButton = new ActionButton() // back
			{
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 40,
				HeightRequest = 30,
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(5)
				},
				ClickCommand = new RelayCommand(StringTable.GetString(25217), this.GoBack, null, null),
			};
			this.Children.Add(backButton, 0, 0);

			// Shares row 0 with the back button; the 40-unit side margins match the button's 40
			// width so the centred text stays clear of it.
			ThemedLabel title = new ThemedLabel() // title
			{
				Text = SettingsStore.Strings.AllUpgradesTitle.ToUpper(),
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				Margin = new Thickness(40, 0),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			this.Children.Add(title, 0, 0);

			this.Children.Add(new ResourceBar(), 0, 1);

			CachedImageView divider = new CachedImageView(false) // divider
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.AspectFill,
			};
			this.Children.Add(divider, 0, 2);

			this.scrollView = new ScrollView();
			this.Children.Add(this.scrollView, 0, 3);

			// Placed in row 3 after the scroll view, so it is drawn on top of the list and hides
			// it until the load or purchase finishes.
			this.overlay = new ContentView()
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
				Content = new ThemedLabel() { Text = SettingsStore.Strings.ComingSoon.ToUpper(), HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }
			};
			this.Children.Add(this.overlay, 0, 3);

			this.LoadUpgrades();
		}

		private void BindProperties()
		{
			this.binder.BindProperty(
				PropertyNames.NameOf<ShopViewModel>(x => x.LastUpgradePurchaseUtc),
				this.OnLastUpgradePurchaseChanged,
				true
			);

			this.binder.BindProperty(
				PropertyNames.NameOf<ShopViewModel>(x => x.PurchaseInProgress),
				this.OnPurchaseInProgressChanged,
				true
			);
		}

		private void FadeOutOverlay()
		{
			SafeTaskRunner.RunSafelyWithFallback(this.FadeOutOverlayAsync, this.ResetOverlayAsync);
		}

		private void ShowPurchasedUpgrade()
		{
			// Yields null when no loaded view has the purchased family id, for example on a
			// single-family page showing another family; nothing animates then.
			UpgradeFamilyView view = this.upgradeViews
				.Where(x => x.FamilyId == this.viewModel.LastPurchasedUpgradeFamilyId)
				.FirstOrDefault();

			if (view != null)
			{
				SafeTaskRunner.RunSafelyWithFallback(
					async () =>
					{
						await Task.Delay(250);
						// Slides the view left by one LayoutScale, refreshes it off screen, then
						// moves it to +LayoutScale so it slides back in from the right.
						await view.TranslateTo(-App2.LayoutScale, 0, 500, Easing.CubicIn);

						view.HideStatus();
						this.viewModel.LoadUpgradeExpiry();

						view.TranslationX = App2.LayoutScale;
						await view.TranslateTo(0, 0, 1000, Easing.CubicOut);
					},
					async () =>
					{
						await Task.Delay(250);

						view.TranslationX = -App2.LayoutScale;
						view.HideStatus();
						this.viewModel.LoadUpgradeExpiry();
						view.TranslationX = 0;
					}
				);
			}
		}

		private void LoadUpgrades()
		{
			this.upgradeViews = new List<UpgradeFamilyView>();

			if (this.upgradeFamilyId == 0)
			{
				// The all-families path runs in the background and hides the overlay itself, so it
				// returns before the FadeOutOverlay below.
				SafeTaskRunner.FireAndForget(this.LoadAllUpgradesAsync, StringTable.GetString(25241), LogSeverityEnum.Warning);
				return;
			}

			// Only the first matching family is shown; if none matches, a "no more upgrades" label
			// takes its place.
			UpgradeFamilyViewModel lastUpgradeFromFamily =
				this.viewModel.AllUpgrades
				.Where(x => x.UpgradeFamilyId == this.upgradeFamilyId)
				.FirstOrDefault();

			if (lastUpgradeFromFamily != null)
			{
				UpgradeFamilyView view = new UpgradeFamilyView(lastUpgradeFromFamily);
				this.upgradeViews.Add(view);
				this.scrollView.Content = view;
			}
			else
			{
				this.scrollView.Content = new ThemedLabel() { Text = SettingsStore.Strings.NoMoreUpgrades, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
			}

			this.FadeOutOverlay();
		}

		private async Task LoadAllUpgradesAsync()
		{
			// Each family is added separately with a short await, so 20 families take at least 500
			// + 20 × 10 = 700 ms before the overlay is hidden.
			await Task.Delay(500);

			StackLayout container = new StackLayout();
			this.scrollView.Content = container;

			foreach (UpgradeFamilyViewModel upgrade in this.viewModel.AllUpgrades)
			{
				UpgradeFamilyView view = new UpgradeFamilyView(upgrade);
				this.upgradeViews.Add(view);
				container.Children.Add(view);

				await Task.Delay(10);
			}

			SafeTaskRunner.RunSafelyWithCallback(this.QuickHideOverlayAsync, this.HideOverlay);
		}

		private void GoBack(object parameter)
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}

		private void OnLastUpgradePurchaseChanged()
		{
			// An unsuccessful purchase leaves the list as it is.
			if (this.viewModel.LastUpgradePurchaseSuccessful)
			{
				this.ShowPurchasedUpgrade();
			}
		}

		private void OnPurchaseInProgressChanged()
		{
			if (this.viewModel.PurchaseInProgress)
			{
				// Made visible before fading in, since a hidden overlay would not show the fade.
				this.overlay.IsVisible = true;
				SafeTaskRunner.RunSafelyWithFallback(this.FadeInOverlayAsync, this.RevealOverlayAsync);
				return;
			}

			this.FadeOutOverlay();
		}

		private async Task FadeInOverlayAsync()
		{
			await this.overlay.FadeTo(1, 500, Easing.CubicInOut);
		}

		private async Task RevealOverlayAsync()
		{
			await Task.Delay(500);
			this.overlay.Opacity = 1;
		}

		private async Task FadeOutOverlayAsync()
		{
			await this.overlay.FadeTo(0, 500, Easing.CubicInOut);
			// Visibility is cleared only after opacity reaches 0, so the fade can be seen and the
			// overlay then stops covering the list.
			this.overlay.IsVisible = false;
		}

		private async Task ResetOverlayAsync()
		{
			await Task.Delay(500);
			this.overlay.Opacity = 0;
			this.overlay.IsVisible = false;
		}

		private async Task QuickHideOverlayAsync()
		{
			await this.overlay.FadeTo(0, 250, null);
			this.overlay.IsVisible = false;
		}

		private void HideOverlay()
		{
			this.overlay.Opacity = 0;
			this.overlay.IsVisible = false;
		}
	}
}
