/*
 * Sets the map page's header and info panel between expanded and collapsed states by writing
 * offsets, heights, opacity, rotation and visibility directly, and builds two overlays inside
 * rootLayout2. RefreshFavorites flips isAlternate on each call. When isAlternate turns off, it
 * runs HideAllSequence with HandleRefresh as the callback. When it turns on, it shows the two
 * panel buttons and then either expands at once or runs ShowAllSequence with RestoreInfo.
 * CollapsePanel and ExpandPanel set the two end states that these paths lead to.
 */
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
	public partial class MapPage : ContentPage, IPopupHost
	{
		/// <summary>
		/// Puts the header straight back to its resting values with no animation: zero offsets,
		/// full opacity, baseHeight, and the arrow turned 180 degrees.
		/// </summary>
		private void AnimateHeaderReset()
		{
			detailGrid.TranslationY = 0.0;
			detailLayout.HeightRequest = baseHeight;
			fortCollectionRateLabel.Opacity = 1.0;
			createButton.TranslationY = 0.0;
			createButton.Opacity = 1.0;
			expandToggle.TranslationY = 0.0;
			expandToggle.Opacity = 1.0;
			expandButton.TranslationY = 0.0;
			expandButton.Opacity = 1.0;
			arrowButton2.Opacity = 1.0;
			arrowButton2.Rotation = 180.0;
		}

		private void RefreshFavorites()
		{
			// On any platform other than the one this string matches, isMenuOpen is cleared, so
			// the show path further down always uses ShowAllSequence there.
			if (Device.RuntimePlatform != StringTable.GetString(28978))
			{
				isMenuOpen = false;
			}
			isAlternate = !isAlternate;
			if (!isAlternate)
			{
				SafeTaskRunner.RunSafelyWithCallback(HideAllSequence, HandleRefresh);
				return;
			}
			// The icon is fully opaque only when the collection exists and at least one entry
			// passes IsActiveZone; a null collection or one with no active entries gives 0.3.
			if (favoriteZones.ZoneFavoritesCollection != null && favoriteZones.ZoneFavoritesCollection.Where(IsActiveZone).Count() > 0)
			{
				favoriteIcon.Opacity = 1.0;
			}
			else
			{
				favoriteIcon.Opacity = 0.3;
			}
			highlightButton.IsVisible = true;
			closeButton.IsVisible = true;
			if (isMenuOpen)
			{
				// The flag is cleared before expanding, so the next show goes through
				// ShowAllSequence unless something sets it again.
				isMenuOpen = false;
				ExpandPanel();
			}
			else
			{
				SafeTaskRunner.RunSafelyWithCallback(ShowAllSequence, RestoreInfo);
			}
		}

		/// <summary>
		/// Moves the info grid by bottomTranslation, shrinks the overlay to collapsedHeight, makes
		/// the labels and icons transparent, shifts both buttons by panelOffset and hides them.
		/// </summary>
		private void CollapsePanel()
		{
			infoGrid.TranslationY = bottomTranslation;
			overlayLayout.HeightRequest = collapsedHeight;
			bottomIcon.Opacity = 0.0;
			leaderboardIcon.Opacity = 0.0;
			titleLabel.Opacity = 0.0;
			subtitleLabel.Opacity = 0.0;
			countLabel.Opacity = 0.0;
			distanceLabel.Opacity = 0.0;
			highlightButton.TranslationY = panelOffset;
			highlightButton.Opacity = 0.0;
			closeButton.TranslationY = panelOffset;
			closeButton.Opacity = 0.0;
			highlightButton.IsVisible = false;
			closeButton.IsVisible = false;
			arrowButton.Rotation = 0.0;
		}

		/// <summary>
		/// Reverses CollapsePanel but leaves IsVisible alone; RefreshFavorites makes both buttons
		/// visible before calling this.
		/// </summary>
		private void ExpandPanel()
		{
			infoGrid.TranslationY = 0.0;
			overlayLayout.HeightRequest = expandedHeight;
			distanceLabel.Opacity = 1.0;
			countLabel.Opacity = 1.0;
			bottomIcon.Opacity = 1.0;
			leaderboardIcon.Opacity = 1.0;
			titleLabel.Opacity = 1.0;
			subtitleLabel.Opacity = 1.0;
			countLabel.Opacity = 1.0;
			highlightButton.TranslationY = 0.0;
			highlightButton.Opacity = 1.0;
			closeButton.TranslationY = 0.0;
			closeButton.Opacity = 1.0;
			arrowButton.Rotation = 180.0;
		}

		private void AddContentView()
		{
			contentView = new HudPanel();
			// Full width of rootLayout2 at the top left, with height sized to the content.
			rootLayout2.Children.Add(contentView, new Rectangle(0.0, 0.0, 1.0, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.WidthProportional);
		}

		private void BuildLayout4()
		{
			// One 40-unit row of three auto-width columns, centered, with one button per column.
			buttonGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.Center,
				ColumnSpacing = 0.0,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(40.0, GridUnitType.Absolute) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			dailyMissionView = new ActionButton
			{
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DAILY,
					Margin = new Thickness(0.0, 6.0)
				},
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask),
				WidthRequest = 40.0,
				HeightRequest = 40.0,
				IsVisible = false
			};
			dailyMissionView.ClickCommand = new RelayCommand(StringTable.GetString(29002), ActionHandlers.Instance.InvokeBannerFirst, null, null);
			buttonGrid.Children.Add(dailyMissionView, 0, 0);
			filterButton = new ActionButton
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask),
				WidthRequest = 40.0,
				HeightRequest = 40.0,
				Margin = new Thickness(5.0, 0.0)
			};
			filterButton.IsVisible = false;
			filterButton.ClickCommand = new RelayCommand(StringTable.GetString(29002), ActionHandlers.Instance.InvokeBannerSecond, null, null);
			buttonGrid.Children.Add(filterButton, 1, 0);
			secondaryMissionView = new ActionButton();
			secondaryMissionView.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask);
			secondaryMissionView.WidthRequest = 40.0;
			secondaryMissionView.HeightRequest = 40.0;
			secondaryMissionView.IsVisible = false;
			secondaryMissionView.ClickCommand = new RelayCommand(StringTable.GetString(29002), ActionHandlers.Instance.InvokeBannerThird, null, null);
			buttonGrid.Children.Add(secondaryMissionView, 2, 0);
			// XProportional with x 0.5 centers the grid; 130 wide is three 40-unit buttons plus
			// the filter button's 5-unit margin on each side.
			rootLayout2.Children.Add(buttonGrid, new Rectangle(0.5, LayoutBaseSize, 130.0, 40.0), AbsoluteLayoutFlags.XProportional);
		}
	}
}
