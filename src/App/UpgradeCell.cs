/*
 * Builds a list cell that shows one upgrade family as a bordered card and passes purchase taps on
 * to the game state. Initialize lays out a fixed grid of 13 rows and 4 columns once. Almost every
 * label, button and visibility flag is bound by property name to UpgradeFamilyViewModel, so the
 * card follows that view model without code here. OnBindingContextChanged handles what the
 * bindings leave out: it sets the family icon and adds one highlight overlay per upgrade panel.
 * The three buy buttons pass NextUpgradeId as their command parameter, and the matching handlers
 * send it, with a currency, to OpenPurchaseConfirmation.
 */
using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
	/// <summary>
	/// Upgrade card for the Upgrade page. Shows the family icon, the current and next upgrade,
	/// purchase buttons for coins, qredits and cubes, and a row of panels for every upgrade in the family.
	/// </summary>
	internal class UpgradeCell : Xamarin.Forms.ViewCell
	{
		/// <summary>
		/// Any exception from Initialize is traced and swallowed, and the cell shows a plain label
		/// instead, so constructing the cell does not throw. In that case UpgradeFamilyIcon and
		/// FamilyPanelLayout may stay null, and OnBindingContextChanged then fails inside its own
		/// catch.
		/// </summary>
		public UpgradeCell()
		{
			try
			{
				Initialize();
			}
			catch (Exception exc)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "suppressed exception in UpgradeViewCell.cs, attempting to load default control instead. Exception: " + (exc.Message ?? "no message"));
				View = new Xamarin.Forms.ContentView { Content = new Xamarin.Forms.Label { Text = "UpgradeViewCell failed to load" } };
			}
		}

		/// <summary>
		/// Created in Initialize but filled per view model in OnBindingContextChanged, because
		/// neither the icon nor the panel count comes through a binding.
		/// </summary>
		CachedImageView UpgradeFamilyIcon;
		Xamarin.Forms.Grid FamilyPanelLayout;

		/// <summary>
		/// Row layout, top to bottom: rows 0 to 2 hold the icon around the 1-unit top border in row
		/// 1, row 3 the title, rows 4 and 5 the current upgrade, row 6 the 40-unit panel strip,
		/// rows 7 and 8 the next upgrade or the unlocked formation, row 9 the buy buttons, row 10
		/// the get-more hints, row 11 padding, and row 12 the bottom border. Columns 0 and 3 are
		/// 1-unit side borders, and columns 1 and 2 split the rest evenly.
		/// </summary>
		void Initialize()
		{
			var cardGrid = new Xamarin.Forms.Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				Margin = new Xamarin.Forms.Thickness(5, 10),
				RowDefinitions = new Xamarin.Forms.RowDefinitionCollection
				{
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(35, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(35, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(40, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto },
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(5, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) }
				},
				ColumnDefinitions = new Xamarin.Forms.ColumnDefinitionCollection
				{
					new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) },
					new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(0.5, Xamarin.Forms.GridUnitType.Star) },
					new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(0.5, Xamarin.Forms.GridUnitType.Star) },
					new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) }
				}
			};

			// Border lines: left, right, top and bottom
			cardGrid.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 1, cardGrid.RowDefinitions.Count);
			// With four indices, Children.Add takes left, right, top and bottom, where right and
			// bottom are exclusive. The side lines therefore start at row 1, the top border, and
			// leave the upper half of the icon outside the frame.
			cardGrid.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, cardGrid.ColumnDefinitions.Count - 1, cardGrid.ColumnDefinitions.Count, 1, cardGrid.RowDefinitions.Count);
			// The top line fills only row 1, the 1-unit row, across all four columns.
			cardGrid.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, cardGrid.ColumnDefinitions.Count, 1, 2);
			// The bottom line fills only the last row, the 1-unit row 12.
			cardGrid.Children.Add(new Xamarin.Forms.BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, cardGrid.ColumnDefinitions.Count, cardGrid.RowDefinitions.Count - 1, cardGrid.RowDefinitions.Count);

			// Family icon spans columns 1-2 over the top border
			this.UpgradeFamilyIcon = new CachedImageView(false)
			{
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
				HeightRequest = 70,
				WidthRequest = 70
			};
			// Rows 0 to 2 total 35 + 1 + 35 = 71 units, so the 70-unit icon fits that band and
			// straddles the top border line.
			cardGrid.Children.Add(this.UpgradeFamilyIcon, 1, 3, 0, 3);

			// Upgrade title
			var upgradeTitleLabel = new ThemedLabel
			{
				NamedFontSize = Xamarin.Forms.NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			// Binding paths use nameof, so renaming a view model property keeps the binding in
			// step. The paths resolve against the cell's BindingContext.
			upgradeTitleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.Name));
			cardGrid.Children.Add(upgradeTitleLabel, 1, 3, 3, 4);

			// Current upgrade index and short description
			var currentIndex = new ThemedLabel
			{
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			currentIndex.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.CurrentUpgradeIndexText));
			cardGrid.Children.Add(currentIndex, 1, 3, 4, 5);

			var currentDescriptionLabel = new ThemedLabel { HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center };
			currentDescriptionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.CurrentUpgradeShortDescription));
			cardGrid.Children.Add(currentDescriptionLabel, 1, 3, 5, 6);

			// Next upgrade index and short description (when it does not unlock a formation)
			var nextIndex = new ThemedLabel
			{
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			nextIndex.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.NextUpgradeIndexText));
			// The next-upgrade labels share rows 7 and 8 with the formation label and layout added
			// further down. Their visibility comes from NextUpgradeUnlocksFormation through
			// BindingConverter, while the formation pieces bind to view model properties directly,
			// so which set shows depends on those values and the converter.
			nextIndex.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormation), converter: new BindingConverter());
			// The colour follows NextUpgradeTextSkinColor, so the next-upgrade text can be
			// recoloured from the view model.
			nextIndex.SetBinding(ThemedLabel.ForegroundColorProperty, nameof(UpgradeFamilyViewModel.NextUpgradeTextSkinColor));
			cardGrid.Children.Add(nextIndex, 1, 3, 7, 8);

			var nextDescriptionLabel = new ThemedLabel { HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center };
			nextDescriptionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.NextUpgradeShortDescription));
			nextDescriptionLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormation), converter: new BindingConverter());
			nextDescriptionLabel.SetBinding(ThemedLabel.ForegroundColorProperty, nameof(UpgradeFamilyViewModel.NextUpgradeTextSkinColor));
			cardGrid.Children.Add(nextDescriptionLabel, 1, 3, 8, 9);

			// Formation image and name (centered, when unlocks formation)
			var unlocksFormationLabel = new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting02Text2 + "!",
				Margin = new Xamarin.Forms.Thickness(0, 0, 10, 0),
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			// The "unlocks" label above takes fixed settings text plus "!" once at build time, and
			// it is not bound. This layout holds the bound formation image and name side by side.
			var formationImageAndNameLayout = new Xamarin.Forms.StackLayout
			{
				Orientation = Xamarin.Forms.StackOrientation.Horizontal,
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
			};
			var upgradeImage = new CachedImageView(false);
			// The formation image kind is bound, whereas the icons inside the buy buttons are
			// fixed.
			upgradeImage.SetBinding(CachedImageView.ImageKindProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormationImageEnum));
			var formationNameLabel = new ThemedLabel
			{
				Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0),
				NamedFontSize = Xamarin.Forms.NamedSize.Medium,
				VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
			};
			formationNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormationName));
			formationImageAndNameLayout.Children.Add(upgradeImage);
			formationImageAndNameLayout.Children.Add(formationNameLabel);
			unlocksFormationLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormation));
			formationImageAndNameLayout.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.NextUpgradeUnlocksFormationEnum));
			// Placed in the same cells as nextIndex and nextDescriptionLabel, so these views
			// overlap and visibility alone decides what shows.
			cardGrid.Children.Add(unlocksFormationLabel, 1, 3, 7, 8);
			cardGrid.Children.Add(formationImageAndNameLayout, 1, 3, 8, 9);

			// Coin buy button with coin price
			var coinBuyButtonStackLayout = new Xamarin.Forms.StackLayout
			{
				Orientation = Xamarin.Forms.StackOrientation.Horizontal,
				HeightRequest = 30,
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
			};
			// The coin icon is fixed, and only the price text beside it is bound.
			coinBuyButtonStackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_COIN_SM, VerticalOptions = Xamarin.Forms.LayoutOptions.Center });
			var coinPriceLabel = new ThemedLabel { VerticalOptions = Xamarin.Forms.LayoutOptions.Center, NamedFontSize = Xamarin.Forms.NamedSize.Large, FontAttributes = Xamarin.Forms.FontAttributes.Bold };
			coinPriceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.CoinPriceForNextUpgradeFormatted));
			coinBuyButtonStackLayout.Children.Add(coinPriceLabel);
			// Spans both columns in row 9. Its side margins scale with App2.LayoutScale, at 0.2 of
			// it on each side.
			var coinBuyButton = new ActionButton
			{
				HeightRequest = 50,
				Margin = new Xamarin.Forms.Thickness(App2.LayoutScale * 0.2, 5, App2.LayoutScale * 0.2, 0),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
				Content = coinBuyButtonStackLayout,
				ClickCommand = new RelayCommand(nameof(this.OpenCoinPurchaseConfirmation), this.OpenCoinPurchaseConfirmation, null, null),
				DisabledCommand = new RelayCommand(nameof(this.GetMoreCoins), this.GetMoreCoins, null, null)
			};
			// IsActive follows whether the coin balance covers the next upgrade. NextUpgradeId
			// becomes the parameter that OpenCoinPurchaseConfirmation checks and unboxes.
			coinBuyButton.SetBinding(ActionButton.IsActiveProperty, nameof(UpgradeFamilyViewModel.HasEnoughCoinsForNextUpgrade));
			coinBuyButton.SetBinding(ActionButton.CommandParameterProperty, nameof(UpgradeFamilyViewModel.NextUpgradeId));
			// Row 9 also holds the qredit and cube buttons, so these three visibility flags decide
			// what that row shows.
			coinBuyButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.CanPurchaseNextUpgradeForCoins));
			cardGrid.Children.Add(coinBuyButton, 1, 3, 9, 10);

			// Get more coins text
			var getMoreCoinsLabel = new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingText652,
				NamedFontSize = Xamarin.Forms.NamedSize.Micro,
				ForegroundTheme = SkinColors.Disabled,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				Margin = new Xamarin.Forms.Thickness(App2.LayoutScale * 0.2, 0)
			};
			getMoreCoinsLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.ShowGetMoreCoins));
			// Spans both columns of row 10, the row that also holds the qredit and cube hints.
			cardGrid.Children.Add(getMoreCoinsLabel, 1, 3, 10, 11);

			// Qredit buy button with qredit price
			var qreditBuyButtonStackLayout = new Xamarin.Forms.StackLayout
			{
				Orientation = Xamarin.Forms.StackOrientation.Horizontal,
				HeightRequest = 30,
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
			};
			qreditBuyButtonStackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_QREDIT_SM, VerticalOptions = Xamarin.Forms.LayoutOptions.Center });
			var qreditPriceLabel = new ThemedLabel { VerticalOptions = Xamarin.Forms.LayoutOptions.Center, NamedFontSize = Xamarin.Forms.NamedSize.Large, FontAttributes = Xamarin.Forms.FontAttributes.Bold };
			qreditPriceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.QreditPriceForNextUpgradeFormatted));
			qreditBuyButtonStackLayout.Children.Add(qreditPriceLabel);
			// The margins, 50 left and 10 right, mirror the cube button's 10 left and 50 right.
			// The pair sits 50 units in from the card edges with a 10 + 10 = 20 unit gap between
			// them.
			var qreditBuyButton = new ActionButton
			{
				HeightRequest = 50,
				Margin = new Xamarin.Forms.Thickness(50, 5, 10, 0),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
				Content = qreditBuyButtonStackLayout,
				ClickCommand = new RelayCommand(nameof(this.OpenQreditPurchaseConfirmation), this.OpenQreditPurchaseConfirmation, null, null),
				DisabledCommand = new RelayCommand(nameof(this.GetMoreQredits), this.GetMoreQredits, null, null)
			};
			qreditBuyButton.SetBinding(ActionButton.IsActiveProperty, nameof(UpgradeFamilyViewModel.HasEnoughQreditsForNextUpgrade));
			qreditBuyButton.SetBinding(ActionButton.CommandParameterProperty, nameof(UpgradeFamilyViewModel.NextUpgradeId));
			qreditBuyButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.CanPurchaseNextUpgradeForQredits));
			// With two indices, Add puts the view in one cell: column 1, row 9, the left half of
			// the card.
			cardGrid.Children.Add(qreditBuyButton, 1, 9);

			// Get more qredits text
			var getMoreQreditsLabel = new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting33Text,
				NamedFontSize = Xamarin.Forms.NamedSize.Micro,
				ForegroundTheme = SkinColors.Disabled,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				Margin = new Xamarin.Forms.Thickness(50, 5, 10, 0)
			};
			getMoreQreditsLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.ShowGetMoreQredits));
			// Column 1, row 10, with the same horizontal margins as the qredit button, so the hint
			// lines up under it.
			cardGrid.Children.Add(getMoreQreditsLabel, 1, 10);

			// Cube buy button with cube price
			var cubeBuyButtonStackLayout = new Xamarin.Forms.StackLayout
			{
				Orientation = Xamarin.Forms.StackOrientation.Horizontal,
				HeightRequest = 30,
				HorizontalOptions = Xamarin.Forms.LayoutOptions.Center
			};
			cubeBuyButtonStackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_CUBE_SM, VerticalOptions = Xamarin.Forms.LayoutOptions.Center });
			var cubePriceLabel = new ThemedLabel { VerticalOptions = Xamarin.Forms.LayoutOptions.Center, NamedFontSize = Xamarin.Forms.NamedSize.Large, FontAttributes = Xamarin.Forms.FontAttributes.Bold };
			cubePriceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(UpgradeFamilyViewModel.CubePriceForNextUpgradeFormatted));
			cubeBuyButtonStackLayout.Children.Add(cubePriceLabel);
			var cubeBuyButton = new ActionButton
			{
				HeightRequest = 50,
				Margin = new Xamarin.Forms.Thickness(10, 5, 50, 0),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
				Content = cubeBuyButtonStackLayout,
				ClickCommand = new RelayCommand(nameof(this.OpenCubePurchaseConfirmation), this.OpenCubePurchaseConfirmation, null, null),
				DisabledCommand = new RelayCommand(nameof(this.GetMoreCubes), this.GetMoreCubes, null, null)
			};
			cubeBuyButton.SetBinding(ActionButton.IsActiveProperty, nameof(UpgradeFamilyViewModel.HasEnoughCubesForNextUpgrade));
			cubeBuyButton.SetBinding(ActionButton.CommandParameterProperty, nameof(UpgradeFamilyViewModel.NextUpgradeId));
			cubeBuyButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.CanPurchaseNextUpgradeForCubes));
			// Column 2, row 9, the right half of the card, beside the qredit button.
			cardGrid.Children.Add(cubeBuyButton, 2, 9);

			// Get more cubes text
			var getMoreCubesLabel = new ThemedLabel
			{
				Text = SettingsStore.Instance.Setting32Text,
				NamedFontSize = Xamarin.Forms.NamedSize.Micro,
				ForegroundTheme = SkinColors.Disabled,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				Margin = new Xamarin.Forms.Thickness(10, 5, 50, 0)
			};
			getMoreCubesLabel.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, nameof(UpgradeFamilyViewModel.ShowGetMoreCubes));
			// Column 2, row 10, under the cube button with matching margins.
			cardGrid.Children.Add(getMoreCubesLabel, 2, 10);

			// Row of panels, one per upgrade in the family, filled when the binding context is set
			this.FamilyPanelLayout = new Xamarin.Forms.Grid
			{
				VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
				RowDefinitions = new Xamarin.Forms.RowDefinitionCollection
				{
					new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) }
				}
			};
			// The strip sits in row 6, which is 40 units high. With the vertical margin of 10 set
			// in OnBindingContextChanged, the overlays get 40 - 20 = 20 units of height. The strip
			// starts with one star row and no columns.
			cardGrid.Children.Add(this.FamilyPanelLayout, 1, 3, 6, 7);

			// View is assigned last, so a throw at any earlier step never leaves a half-built grid
			// as the cell's view. The constructor's fallback label is shown instead.
			View = cardGrid;
		}

		/// <inheritdoc />
		protected override void OnBindingContextChanged()
		{
			// i is the column index for the next panel overlay.
			int i = default;
			HighlightOverlay panelOverlay;

			// The base call runs first, so the base cell can pass the new context on to its view
			// before the panels are built.
			base.OnBindingContextChanged();
			try
			{
				// Any context that is not an UpgradeFamilyViewModel, including null, leaves the
				// icon and panels as they are.
				var vm = BindingContext as UpgradeFamilyViewModel;
				if (vm != null)
				{
					// The icon comes from ImageIconMapper, keyed by the family id.
					UpgradeFamilyIcon.ImageKind = ImageIconMapper.GetIcon(vm.UpgradeFamilyId, false);
					vm.UpdateQreditPurchaseState();
					i = 0;
					foreach (UpgradePanel panel in vm.Panels)
					{
						// Each column gets a star weight of 1 / Panels.Count, so 4 panels get 0.25
						// each. Star weights are relative, so equal weights split the strip
						// evenly. An empty Panels collection never enters the loop, so the
						// division never sees zero.
						FamilyPanelLayout.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1.0 / vm.Panels.Count, Xamarin.Forms.GridUnitType.Star) });
						// Each overlay gets its panel as its own BindingContext, so the bindings
						// below read UpgradePanel properties and not the family view model.
						panelOverlay = new HighlightOverlay { BindingContext = panel, FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
						// The outline colour comes from LightColor through SkinColorConverter3.
						// The highlight shows when IsOwned is true, and BoolToImageConverter turns
						// IsLocked into the ICN_LOCK icon.
						panelOverlay.SetBinding(HighlightOverlay.OutlineColorProperty, nameof(UpgradePanel.LightColor), converter: new SkinColorConverter3());
						panelOverlay.SetBinding(HighlightOverlay.HighlightVisibleProperty, nameof(UpgradePanel.IsOwned));
						panelOverlay.SetBinding(HighlightOverlay.IconProperty, nameof(UpgradePanel.IsLocked), converter: new BoolToImageConverter(ImageEnum.ICN_LOCK));
						// i rises once for each column added in this loop, so each overlay lands
						// in the column created for it, at row 0.
						FamilyPanelLayout.Children.Add(panelOverlay, i, 0);
						i++;
					}

					// Chosen by TotalNumberOfUpgrades, not by Panels.Count. With more than three
					// upgrades, the strip stretches across the card, 30 units in from each side.
					// With three or fewer, it is 80 units per upgrade and centred, so 2 upgrades
					// give a 160-unit strip.
					if (vm.TotalNumberOfUpgrades > 3)
					{
						FamilyPanelLayout.Margin = new Xamarin.Forms.Thickness(30, 10);
					}
					else
					{
						FamilyPanelLayout.Margin = new Xamarin.Forms.Thickness(0, 10);
						FamilyPanelLayout.WidthRequest = vm.TotalNumberOfUpgrades * 80;
						FamilyPanelLayout.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
					}
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "UpgradeViewCell binding failed: " + ex.Message);
				// The failure is traced and otherwise ignored. Execution stops here only when a
				// debugger is attached, and otherwise the cell keeps whatever it already showed.
				if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
			}
		}

		void GetMoreQredits(object param)
		{
		}

		void GetMoreCubes(object param)
		{
		}

		void GetMoreCoins(object param)
		{
		}

		/// <summary>
		/// Only a boxed int is acted on, and any other parameter, including null, does nothing. The
		/// id and the Qredits currency go to OpenPurchaseConfirmation on
		/// AppContext.GameState.NewScope.
		/// </summary>
		void OpenQreditPurchaseConfirmation(object param)
		{
			if (param is int)
			{
				AppContext.GameState.NewScope.OpenPurchaseConfirmation((int)param, InGameCurrencyEnum.Qredits);
			}
		}

		/// <summary>
		/// Same int check as the qredit handler, with Cubes as the currency.
		/// </summary>
		void OpenCubePurchaseConfirmation(object param)
		{
			if (param is int)
			{
				AppContext.GameState.NewScope.OpenPurchaseConfirmation((int)param, InGameCurrencyEnum.Cubes);
			}
		}

		/// <summary>
		/// Same int check as the qredit handler, with Coins as the currency.
		/// </summary>
		void OpenCoinPurchaseConfirmation(object param)
		{
			if (param is int)
			{
				AppContext.GameState.NewScope.OpenPurchaseConfirmation((int)param, InGameCurrencyEnum.Coins);
			}
		}
	}
}
