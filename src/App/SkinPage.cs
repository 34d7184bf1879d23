/*
 * Builds a single-column grid page where the user types a skin name, starts its download, sees the
 * current skin and the download status, and can leave through a header arrow button. Initialize
 * takes the skin view model from the shared game state on its first call, makes it the binding
 * context and builds the layout. Later calls only show the page again. The entry text, the
 * visibility of the current-skin rows and the status text are bound to that view model, so the
 * page itself keeps no skin data. The button handlers pass clicks on to the view model or to the
 * navigation service.
 */
using Zennorio.Client.Enums;
using System;
using Xamarin.Forms;

namespace App
{
	class SkinPage : Grid
	{
		/// <summary>
		/// Makes sure the view model is fetched and the children are added only on the first
		/// Initialize call; a second BuildLayout would stack duplicate controls in the same cells.
		/// </summary>
		bool initialized;
		SkinDownloadViewModel viewModel;
		ThemedLabel downloadStatusLabel;

		internal SkinPage()
		{
		}

		internal void Initialize()
		{
			if (!initialized)
			{
				initialized = true;
				viewModel = AppContext.GameState.Skin;
				// Set before BuildLayout adds children, which inherit this context, so their
				// bindings to SkinNameToDownload, HasCurrentSkin and the others resolve against
				// the view model.
				BindingContext = viewModel;
				BuildLayout();
			}

			// Runs on every call, so a page that was hidden elsewhere is shown again without being
			// rebuilt.
			IsVisible = true;
		}

		void BuildLayout()
		{
			BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

			Padding = new Thickness(10, 10, 10, 0);

			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
			};

			// Twelve rows: a fixed 25-unit header at index 0, ten auto rows (indexes 1 to 10)
			// sized to the controls placed in them, and a star row at index 11 that is left empty
			// and takes the leftover height, keeping the content at the top.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = new GridLength(25) },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
			};

			// Header row layout: a 50-unit column for the arrow button and a star column for the
			// title, which takes the rest of the width.
			var grid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(25) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(50) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
				}
			};

			grid.Children.Add(new ActionButton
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
				ClickCommand = new RelayCommand(StringTable.GetString(24728), OnNavigateClicked, null, null)
			}, 0, 0);

			grid.Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting05Value3.ToUpper(),
				NamedFontSize = Xamarin.Forms.NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				VerticalTextAlignment = TextAlignment.Center,
			}, 1, 0);

			Children.Add(grid, 0, 0);

			Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.AspectFill,
			}, 0, 1);

			Children.Add(new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingText784,
				NamedFontSize = Xamarin.Forms.NamedSize.Default,
				Margin = new Thickness(0, 0, 0, 15),
			}, 0, 2);

			var hintLabel = new ThemedLabel()
			{
				Text = SettingsStore.Instance.SettingThreeText,
				NamedFontSize = Xamarin.Forms.NamedSize.Default,
				Margin = new Thickness(0, 0, 0, 5)
			};

			Children.Add(hintLabel, 0, 3);

			// Shares row 3 with the hint label; VerticalOptions End puts this 1-unit line at the
			// bottom of that row, as a separator under the hint.
			Children.Add(new Xamarin.Forms.BoxView
			{
				HeightRequest = 1,
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				VerticalOptions = LayoutOptions.End
			}, 0, 3);

			var downloadLabel = new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting08Value3,
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
			};

			Children.Add(downloadLabel, 0, 4);

			var skinNameEntry = new LimitedEntry();
			// Entry text binds two-way by default, so what the user types is written to
			// SkinNameToDownload on the view model.
			skinNameEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, nameof(SkinDownloadViewModel.SkinNameToDownload));
			Children.Add(skinNameEntry, 0, 5);

			var downloadButton = new ActionButton
			{
				Content = SettingsStore.Instance.Setting06Value3,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(30, 0, 30, 20),
				ClickCommand = new RelayCommand(StringTable.GetString(24734), OnDownloadClicked, null, null)
			};

			Children.Add(downloadButton, 0, 6);

			Children.Add(new Xamarin.Forms.BoxView
			{
				HeightRequest = 1,
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				VerticalOptions = LayoutOptions.End
			}, 0, 6);

			var currentSkinTitle = new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingText792,
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
			};

			// The title, the name label and the apply button all bind IsVisible to HasCurrentSkin,
			// so rows 7 to 9 show or hide together.
			currentSkinTitle.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(SkinDownloadViewModel.HasCurrentSkin));
			Children.Add(currentSkinTitle, 0, 7);

			var n1 = new ThemedLabel
			{
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				HorizontalTextAlignment = TextAlignment.Center
			};

			n1.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(SkinDownloadViewModel.CurrentSkinNameAndAuthor));
			n1.SetBinding(VisualElement.IsVisibleProperty, nameof(SkinDownloadViewModel.HasCurrentSkin));
			Children.Add(n1, 0, 8);

			var applyButton = new ActionButton
			{
				Content = SettingsStore.Instance.ConfigValue222,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(30, 10),
				ClickCommand = new RelayCommand(StringTable.GetString(24707), OnApplyClicked, null, null)
			};

			applyButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SkinDownloadViewModel.HasCurrentSkin));
			Children.Add(applyButton, 0, 9);

			downloadStatusLabel = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
			};

			// Bound rather than set in code, so status changes raised by the view model appear
			// here without any page code.
			downloadStatusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(SkinDownloadViewModel.DownloadStatus));
			Children.Add(downloadStatusLabel, 0, 10);
		}

		public void OnDownloadClicked()
		{
			viewModel.StartDownload();
		}

		public void OnApplyClicked()
		{
			viewModel.MarkDownloadFailed();
		}

		public void OnNavigateClicked()
		{
			// The header arrow button's command ends here and hands the action to the navigation
			// service.
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}
	}
}
