/*
 * Builds a side panel that pairs a player search list with a player profile page. SubscribeEvents
 * builds the grid and initializes the search page only once, then registers the panel with
 * navigation for Profile_Search, with ShowPage as the result callback. Selecting a profile applies
 * it to the game state and opens the profile page. Tapping the mask column or the close button
 * runs ClosePanel, which hides the profile page, restarts services, slides the panel left and
 * passes its hash code to OpenPanel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App;
internal class ProfileSearchPanel : Grid
{
	private bool isInitialized;

	private PlayerSearchPage searchPage;

	private PlayerProfilePage profilePage;

	internal void SubscribeEvents()
	{
		// Later calls skip building and only register with navigation again.
		if (!isInitialized)
		{
			BuildLayout();
			searchPage.Initialize();
			isInitialized = true;
		}
		AppContext.Services.Navigation.NavigateWithResult(global::Zennorio.Client.Events.NavPages.Profile_Search, this, ShowPage);
	}

	private void BuildLayout()
	{
		base.ColumnSpacing = 0.0;
		base.RowSpacing = 0.0;
		// A star-width content column, then 1, 3 and 1 unit strips, then a 30-unit column on the
		// right.
		base.ColumnDefinitions = new ColumnDefinitionCollection
		{
			new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			},
			new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			},
			new ColumnDefinition
			{
				Width = new GridLength(3.0, GridUnitType.Absolute)
			},
			new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Absolute)
			},
			new ColumnDefinition
			{
				Width = new GridLength(30.0, GridUnitType.Absolute)
			}
		};
		base.RowDefinitions = new RowDefinitionCollection
		{
			new RowDefinition
			{
				Height = new GridLength(1.0, GridUnitType.Star)
			}
		};
		// The right bound Count - 2 = 3 is exclusive, so the background covers columns 0 to 2,
		// including the 3-unit gap between the two lines.
		base.Children.Add(new BoxView
		{
			BackgroundColor = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background3)
		}, 0, base.ColumnDefinitions.Count - 2, 0, base.RowDefinitions.Count);
		base.Children.Add(new BoxView
		{
			Color = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1)
		}, 1, 2, 0, base.RowDefinitions.Count);
		base.Children.Add(new BoxView
		{
			Color = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1)
		}, 3, 4, 0, base.RowDefinitions.Count);
		searchPage = new PlayerSearchPage(OnProfileSelected, false)
		{
			Margin = new Thickness(10.0, 10.0, 10.0, 0.0)
		};
		base.Children.Add(searchPage, 0, 0);
		ContentView item = new ContentView
		{
			BackgroundColor = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Mask)
		};
		item.GestureRecognizers.Add(new TapGestureRecognizer
		{
			Command = new RelayCommand(StringTable.GetString(27726), delegate ()
			{
				ClosePanel();
			}, null, null)
		});
		// The mask fills only the last, 30-unit column.
		base.Children.Add(item, base.ColumnDefinitions.Count - 1, 0);
		// Spans columns 0 to 3, since the right bound 4 is exclusive.
		base.Children.Add(new CloseButtonView
		{
			ClickCommand = new RelayCommand(StringTable.GetString(27721), delegate ()
			{
				ClosePanel();
			}, null, null)
		}, 0, base.ColumnDefinitions.Count - 1, 0, base.RowDefinitions.Count);
		profilePage = new PlayerProfilePage(true)
		{
			IsVisible = false
		};
		// Added after the search page over the same span, so when made visible it covers the
		// search list.
		base.Children.Add(profilePage, 0, base.ColumnDefinitions.Count - 1, 0, base.RowDefinitions.Count);
	}

	private void OnProfileSelected(global::Zennorio.Client.Models.Svc.PlayerProfile profile)
	{
		// A null selection is ignored.
		if (profile != null)
		{
			AppContext.GameState.Profile.ApplyPlayerProfile(profile);
			profilePage.Open(null);
		}
	}

	private void ClosePanel()
	{
		// ShowPage does not read its argument.
		ShowPage(0);
		AppContext.Services.Navigation.OpenPanel(GetHashCode());
	}

	internal void ShowPage(int page)
	{
		if (profilePage != null)
		{
			profilePage.Hide(profilePage.GetHashCode());
		}
		AppContext.Services.Restart();
		// SlideOutAsync moves the panel left by LayoutScale over 250 ms; the callback sets
		// TranslationX to that same offset, leaving the panel off to the left.
		SafeTaskRunner.RunSafelyWithCallback(SlideOutAsync, ResetTranslation);
	}

	private async Task SlideOutAsync()
	{
		await this.TranslateTo(-App2.LayoutScale, 0.0, 250u, Easing.CubicInOut);
	}

	private void ResetTranslation()
	{
		base.TranslationX = -App2.LayoutScale;
	}
}
