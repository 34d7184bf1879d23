/*
 * Builds a mission-center side panel once and refreshes it each time it is shown. Initialize
 * builds the layout and property bindings on its first call only. Every call rewrites the server
 * date and time labels, asks the mission view model for fresh missions and registers the panel
 * with navigation. Two bound properties drive the rest: RefreshingMissions fades a banner over the
 * scroll area in or out, and LastMissionResponseUtc picks which of several views stacked in the
 * same grid cell is visible for the daily, primary and secondary slots. Closing slides the whole
 * panel left by App2.LayoutScale.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
	internal class MissionPanel : Grid
	{
		/// <summary>
		/// Shared view model; it is also the BindingContext, and OnRefreshingMissionsChanged and
		/// OnMissionResponseChanged read its state.
		/// </summary>
		MissionViewModel missions;
		/// <summary>
		/// Routes view-model property changes to the handlers registered in InitPropertyBindings;
		/// it is created in Initialize before those bindings are made.
		/// </summary>
		PropertyBinder binder;
		Label serverDateLabel;
		Label serverTimeLabel;
		/// <summary>
		/// The start grid, mission card and status label for a slot share one content cell, so only
		/// visibility decides which is shown.
		/// </summary>
		Grid primaryStartGrid;
		Grid secondaryStartGrid;
		MissionView dailyMissionView;
		MissionCard primaryMissionCard;
		Label dailyStatusLabel;
		Label primaryStatusLabel;
		Label secondaryStatusLabel;
		MissionCard secondaryMissionCard;
		Label refreshingBanner;
		Grid unavailableGrid;
		/// <summary>
		/// Created on the first start-button tap and then reused, so each later tap only changes
		/// its Step.
		/// </summary>
		MissionPage missionPage;
		/// <summary>
		/// Guards the one-time setup in Initialize so a second call does not rebuild the layout or
		/// add duplicate bindings.
		/// </summary>
		bool initialized;

		internal MissionPanel()
		{
		}

		/// <summary>
		/// May be called more than once: setup runs only on the first call, while the time labels,
		/// mission request and navigation call run on every call.
		/// </summary>
		internal void Initialize()
		{
			if (!initialized)
			{
				initialized = true;
				missions = AppContext.GameState.Missions;
				BindingContext = missions;
				binder = new PropertyBinder(missions);
				// Layout comes before bindings because the binding handlers write to labels and
				// views that InitLayout creates.
				InitLayout();
				InitPropertyBindings();
			}

			var serverTime = AppContext.GameState.Hud.CurrentServerTimeUtc;

			// Both labels use the invariant culture, so the formatted server time does not change
			// with the device locale.
			serverDateLabel.Text = serverTime.ToString(StringTable.GetString(28391), CultureInfo.InvariantCulture);
			// The time string is the formatted server time followed by a fixed suffix from the
			// string table.
			serverTimeLabel.Text = serverTime.ToString(StringTable.GetString(28371), CultureInfo.InvariantCulture) + StringTable.GetString(28384);

			// Starts a fetch. The results arrive through LastMissionResponseUtc, whose binding
			// calls OnMissionResponseChanged.
			missions.RequestMissions();

			// SlideOutPage is passed as an Action<int>, which matches its int parameter.
			AppContext.Services.Navigation.NavigateWithResult(NavPages.MissionCenter, this, new Action<int>(SlideOutPage));
		}

		void InitLayout()
		{
			ColumnSpacing = 0;
			RowSpacing = 0;

			// Column 0 holds the content. Columns 1 and 3 are 1-unit accent lines with a 3-unit
			// gap between them. Column 4 is a 30-unit strip for the tap-to-close overlay.
			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
				new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
				new ColumnDefinition { Width = new GridLength(3, GridUnitType.Absolute) },
				new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
				new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }
			};

			// Rows are header, divider, then a star row holding the scrolling content and the
			// refreshing banner.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
			};

			// The right index is exclusive, so Count - 2 = 3 covers columns 0 to 2: the content
			// and the first line and gap, but not the second line or the overlay strip.
			Children.Add(new BoxView
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3)
			}, 0, ColumnDefinitions.Count - 2, 0, RowDefinitions.Count);

			Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 1, 2, 0, RowDefinitions.Count);

			Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 3, 4, 0, RowDefinitions.Count);

			// A 25-unit icon column and a star title column inside a single 25-unit-high row.
			Grid header = new Grid();
			header.Padding = new Thickness(10, 5);
			header.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(25, GridUnitType.Absolute)
			});

			header.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(25, GridUnitType.Absolute)
			});

			header.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});

			var icnFlag = ImageFactory.CreateImage(ImageEnum.ICN_FLAG, false);

			header.Children.Add(icnFlag, 0, 0);

			var title = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText562.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			title.VerticalTextAlignment = TextAlignment.Center;
			header.Children.Add(title, 1, 0);

			Children.Add(header, 0, 0);

			var divider = new CachedImageView(false)
			{
				ImageKind = ImageEnum.DIVIDER1,
				Aspect = Aspect.AspectFill,
				Margin = new Thickness(10, 0)
			};

			Children.Add(divider, 0, 1);

			// Ten content rows: 0 server date/time, 1 daily heading, 2 line, 3 daily view, 4
			// primary heading, 5 line, 6 primary slot, 7 secondary heading, 8 line, 9 secondary
			// slot, which takes the remaining height.
			Grid content = new Grid();
			content.Padding = new Thickness(10);
			content.RowSpacing = 0;
			content.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			// The 1-unit rows hold the accent BoxViews drawn under each section heading.
			content.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			content.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Star)
			});

			serverDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			serverDateLabel.Margin = new Thickness(0, 0, 0, 10);

			content.Children.Add(serverDateLabel, 0, 0);

			serverTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			serverTimeLabel.Margin = new Thickness(0, 0, 0, 10);
			// Date and time share row 0; End alignment pushes the time to the right edge so the
			// two labels do not overlap.
			serverTimeLabel.HorizontalOptions = LayoutOptions.End;

			content.Children.Add(serverTimeLabel, 0, 0);

			content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText532.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 1);

			content.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 2);

			// Starts hidden; OnMissionResponseChanged shows it only for an Active or
			// CompletePendingDebrief daily mission.
			dailyMissionView = new MissionView
			{
				IsVisible = false
			};

			content.Children.Add(dailyMissionView, 0, 3);

			dailyStatusLabel = new ThemedLabel
			{
				IsVisible = false,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 10)
			};

			content.Children.Add(dailyStatusLabel, 0, 3);

			content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText572.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 4);

			content.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 5);

			// Slot number 2 is captured by the start button and passed to OpenMissionPage as the
			// mission page Step.
			primaryStartGrid = CreateStartMissionGrid(2);

			content.Children.Add(primaryStartGrid, 0, 6);

			primaryMissionCard = new MissionCard(2)
			{
				IsVisible = false
			};

			content.Children.Add(primaryMissionCard, 0, 6);

			primaryStatusLabel = new ThemedLabel
			{
				IsVisible = false,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 10)
			};

			content.Children.Add(primaryStatusLabel, 0, 6);

			content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText582.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 7);

			content.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			}, 0, 8);

			// Slot 3 identifies the secondary mission to OpenMissionPage.
			secondaryStartGrid = CreateStartMissionGrid(3);

			content.Children.Add(secondaryStartGrid, 0, 9);

			secondaryMissionCard = new MissionCard(3)
			{
				IsVisible = false
			};

			content.Children.Add(secondaryMissionCard, 0, 9);

			// Also placed in row 9; it is shown only when there is no secondary mission and the
			// secondary slot is not marked unavailable.
			unavailableGrid = CreateUnavailableGrid();
			unavailableGrid.IsVisible = false;

			content.Children.Add(unavailableGrid, 0, 9);

			secondaryStatusLabel = new ThemedLabel
			{
				IsVisible = false,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 10)
			};

			content.Children.Add(secondaryStatusLabel, 0, 9);

			var scrollView = new ScrollView
			{
				Content = content
			};

			Children.Add(scrollView, 0, 2);

			// Added after the scroll view in the same cell, so it is drawn on top of the content
			// while missions refresh.
			refreshingBanner = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Background1, TextAlignment.Center, TextAlignment.Center);
			refreshingBanner.IsVisible = false;
			Children.Add(refreshingBanner, 0, 2);

			ContentView overlay = new ContentView();
			overlay.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask);
			overlay.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(28413), OnCloseTapped, null, null)
			});

			// The tap overlay covers only the last column across all rows, so tapping the strip
			// beside the panel closes it.
			Children.Add(overlay, ColumnDefinitions.Count - 1, ColumnDefinitions.Count, 0, RowDefinitions.Count);

			var closeButton = new CloseButtonView
			{
				ClickCommand = new RelayCommand(StringTable.GetString(28401), OnCloseTapped, null, null)
			};

			// The close button spans columns 0 to 3 and every row, leaving the overlay strip
			// uncovered.
			Children.Add(closeButton, 0, ColumnDefinitions.Count - 1, 0, RowDefinitions.Count);
		}

		void InitPropertyBindings()
		{
			binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(v => v.RefreshingMissions), OnRefreshingMissionsChanged, true);
			binder.BindProperty(PropertyNames.NameOf<MissionViewModel>(v => v.LastMissionResponseUtc), OnMissionResponseChanged, true);
		}

		/// <summary>
		/// Both slots get the same four-row frame: 1-unit top edge, a 50-unit title row, a 50-unit
		/// button row and a 1-unit bottom edge, with the background spanning all four.
		/// </summary>
		Grid CreateStartMissionGrid(int slot)
		{
			var grid = new Grid();
			grid.Margin = new Thickness(0, 15);
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(50, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(50, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			// On the platform named by the string table a colored overlay layout forms the
			// background, and on other platforms a stretched image does.
			if (Device.RuntimePlatform == StringTable.GetString(28424))
			{
				grid.Children.Add(new ColorOverlayLayout
				{
					BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				}, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
			}
			else
			{
				var backImage = new CachedImageView(false)
				{
					ImageKind = ImageEnum.BG_BLUE_LG,
					Aspect = Aspect.Fill,
					WidthRequest = grid.Width
				};

				grid.Children.Add(backImage, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
			}

			grid.Children.Add(new ThemedLabel
			{
				Text = StringTable.GetString(28416) + SettingsStore.Instance.SettingText552.ToUpper() + StringTable.GetString(28421),
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			}, 0, 1);

			var startButton = new ActionButton
			{
				HeightRequest = 30,
				WidthRequest = App2.LayoutScale / 2,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Content = SettingsStore.Instance.SettingText542.ToUpper(),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				ClickCommand = new RelayCommand(StringTable.GetString(28422), () => OpenMissionPage(slot), null, null)
			};

			grid.Children.Add(startButton, 0, 2);

			return grid;
		}

		/// <summary>
		/// Rows are a 1-unit edge, a 35-unit title, an auto-height message, a 50-unit button row
		/// and a 1-unit edge.
		/// </summary>
		Grid CreateUnavailableGrid()
		{
			var grid = new Grid();
			grid.Margin = new Thickness(0, 15);
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(35, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = GridLength.Auto
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(50, GridUnitType.Absolute)
			});

			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(1, GridUnitType.Absolute)
			});

			if (Device.RuntimePlatform == StringTable.GetString(28445))
			{
				grid.Children.Add(new ColorOverlayLayout
				{
					BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
				}, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
			}
			else
			{
				var backImage = new CachedImageView(false)
				{
					ImageKind = ImageEnum.BG_BLUE_LG,
					Aspect = Aspect.Fill,
					WidthRequest = grid.Width
				};

				grid.Children.Add(backImage, 0, grid.ColumnDefinitions.Count, 0, grid.RowDefinitions.Count);
			}

			grid.Children.Add(new ThemedLabel
			{
				Text = StringTable.GetString(28437) + SettingsStore.Instance.SettingText114.ToUpper() + StringTable.GetString(28438),
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Primary1,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			}, 0, 1);

			var messageLabel = new ThemedLabel
			{
				TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert2),
				HorizontalTextAlignment = TextAlignment.Center,
				Text = SettingsStore.Instance.SettingFourText
			};

			grid.Children.Add(messageLabel, 0, 2);

			var storeButton = new ActionButton
			{
				HeightRequest = 30,
				WidthRequest = App2.LayoutScale / 2,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Content = SettingsStore.Instance.SettingThirtyText.ToUpper(),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				ClickCommand = new RelayCommand(StringTable.GetString(28459), OpenStore, null, null)
			};

			grid.Children.Add(storeButton, 0, 3);

			return grid;
		}

		/// <summary>
		/// A new StorePage is built on every tap. It becomes the navigation context first and is
		/// then initialized with an unspecified currency.
		/// </summary>
		void OpenStore()
		{
			var storePage = new StorePage();

			AppContext.Services.Navigation.SetContext(storePage);

			storePage.InitializeForCurrency(InGameCurrencyEnum.Unspecified);
		}

		/// <summary>
		/// The cached page gets its Step before it is set as the navigation context, so it opens on
		/// the chosen slot.
		/// </summary>
		void OpenMissionPage(int slot)
		{
			if (missionPage == null)
				missionPage = new MissionPage();

			missionPage.Step = slot;

			AppContext.Services.Navigation.SetContext(missionPage);
		}

		/// <summary>
		/// Opacity is set to 0 before the banner becomes visible so the fade starts from
		/// transparent instead of flashing at full opacity.
		/// </summary>
		void ShowRefreshingBanner()
		{
			refreshingBanner.Opacity = 0;
			refreshingBanner.IsVisible = true;

			// ShowBannerOpaque is the callback and sets the end state of opacity 1 directly.
			SafeTaskRunner.RunSafelyWithCallback(FadeInBannerAsync, ShowBannerOpaque);
		}

		void HideRefreshingBanner()
		{
			// ResetBanner is the callback; it leaves the banner transparent and hidden, matching
			// what FadeOutBannerAsync does at its end.
			SafeTaskRunner.RunSafelyWithCallback(FadeOutBannerAsync, ResetBanner);
		}

		/// <summary>
		/// Starts the slide-out animation, then tells navigation to open the panel identified by
		/// this instance's hash code.
		/// </summary>
		void OnCloseTapped()
		{
			SlideOutPage(0);
			AppContext.Services.Navigation.OpenPanel(GetHashCode());
		}

		/// <summary>
		/// The index argument is not read; every call runs the same slide-out.
		/// </summary>
		internal void SlideOutPage(int index)
		{
			SafeTaskRunner.RunSafelyWithCallback(SlideOutAsync, ApplySlideOut);
		}

		/// <summary>
		/// While refreshing, the banner is shown with uppercase refresh text. When refreshing ends
		/// with no daily, primary or secondary mission, the banner stays up with a different,
		/// non-uppercased message. Otherwise it fades out.
		/// </summary>
		void OnRefreshingMissionsChanged()
		{
			if (missions.RefreshingMissions)
			{
				refreshingBanner.Text = SettingsStore.Instance.SettingText323.ToUpper();

				// Show and hide go through PropertyNotifier.Notify, each under its own
				// string-table key, rather than being called directly.
				AppContext.Services.PropertyNotifier.Notify(new Action(ShowRefreshingBanner), StringTable.GetString(28462));

				return;
			}

			if (missions.DailyMission == null && missions.PrimaryMission == null && missions.SecondaryMission == null)
			{
				refreshingBanner.Text = SettingsStore.Instance.SettingText313;

				return;
			}

			AppContext.Services.PropertyNotifier.Notify(new Action(HideRefreshingBanner), StringTable.GetString(28469));
		}

		/// <summary>
		/// Each slot follows the same three-way choice: marked not available shows a status label
		/// with the time until the next mission; a present mission picks its view by state;
		/// otherwise the slot's views are hidden.
		/// </summary>
		void OnMissionResponseChanged()
		{
			if (missions.DailyMissionNotAvailable)
			{
				dailyMissionView.IsVisible = false;
				dailyStatusLabel.Text = missions.DailyTimeUntilNextMissionText;
				dailyStatusLabel.IsVisible = true;
			}
			else if (missions.DailyMission != null && missions.DailyMission.Parameters != null)
			{
				dailyStatusLabel.IsVisible = false;
				// The daily slot has no start grid, so a New daily mission is simply hidden. A
				// state other than New, Active or CompletePendingDebrief leaves the view's
				// visibility as it was.
				if (missions.DailyMission.MissionState == MissionStateEnum.New)
				{
					dailyMissionView.IsVisible = false;
				}
				else if (missions.DailyMission.MissionState == MissionStateEnum.Active || missions.DailyMission.MissionState == MissionStateEnum.CompletePendingDebrief)
				{
					dailyMissionView.Mission = missions.DailyMission;
					dailyMissionView.IsVisible = true;
				}
			}
			else
			{
				dailyMissionView.IsVisible = false;
				dailyStatusLabel.IsVisible = false;
			}

			if (missions.PrimaryMissionNotAvailable)
			{
				primaryMissionCard.IsVisible = false;
				primaryStartGrid.IsVisible = false;
				primaryStatusLabel.Text = missions.PrimaryTimeUntilNextMissionText;
				primaryStatusLabel.IsVisible = true;
			}
			else if (missions.PrimaryMission != null && missions.PrimaryMission.Parameters != null)
			{
				primaryStatusLabel.IsVisible = false;
				// A New primary mission shows the start grid; Active or CompletePendingDebrief
				// shows the card bound to that mission.
				if (missions.PrimaryMission.MissionState == MissionStateEnum.New)
				{
					primaryStartGrid.IsVisible = true;
					primaryMissionCard.IsVisible = false;
				}
				else if (missions.PrimaryMission.MissionState == MissionStateEnum.Active || missions.PrimaryMission.MissionState == MissionStateEnum.CompletePendingDebrief)
				{
					primaryStartGrid.IsVisible = false;
					primaryMissionCard.Mission = missions.PrimaryMission;
					primaryMissionCard.IsVisible = true;
				}
			}
			else
			{
				primaryMissionCard.IsVisible = false;
				primaryStartGrid.IsVisible = false;
				primaryStatusLabel.IsVisible = false;
			}

			// The secondary slot uses early returns. Unlike the other two slots, it does not check
			// Parameters before reading MissionState.
			if (missions.SecondaryMissionNotAvailable)
			{
				secondaryMissionCard.IsVisible = false;
				secondaryStartGrid.IsVisible = false;
				unavailableGrid.IsVisible = false;
				secondaryStatusLabel.Text = missions.SecondaryTimeUntilNextMissionText;
				secondaryStatusLabel.IsVisible = true;

				return;
			}

			if (missions.SecondaryMission != null)
			{
				secondaryStatusLabel.IsVisible = false;
				// For a New secondary mission only the start grid is shown, and the unavailable
				// grid is hidden.
				if (missions.SecondaryMission.MissionState == MissionStateEnum.New)
				{
					secondaryStartGrid.IsVisible = true;
					secondaryMissionCard.IsVisible = false;
					unavailableGrid.IsVisible = false;

					return;
				}

				if (missions.SecondaryMission.MissionState == MissionStateEnum.Active || missions.SecondaryMission.MissionState == MissionStateEnum.CompletePendingDebrief)
				{
					secondaryStartGrid.IsVisible = false;
					secondaryMissionCard.Mission = missions.SecondaryMission;
					secondaryMissionCard.IsVisible = true;
					unavailableGrid.IsVisible = false;
				}

				return;
			}

			// Reached only when SecondaryMissionNotAvailable is false and SecondaryMission is
			// null. In that case the store prompt in unavailableGrid is the only visible view in
			// row 9.
			secondaryStartGrid.IsVisible = false;
			secondaryMissionCard.IsVisible = false;
			unavailableGrid.IsVisible = true;
			secondaryStatusLabel.IsVisible = false;
		}

		async Task FadeInBannerAsync()
		{
			// Fades to full opacity over 250 ms with a cubic ease.
			await refreshingBanner.FadeTo(1, 250u, Easing.CubicInOut);
		}

		void ShowBannerOpaque()
		{
			refreshingBanner.Opacity = 1;
		}

		async Task FadeOutBannerAsync()
		{
			await refreshingBanner.FadeTo(0, 250u, Easing.CubicInOut);

			// Hiding after the fade stops the transparent banner from covering the content beneath
			// it.
			refreshingBanner.IsVisible = false;
		}

		void ResetBanner()
		{
			refreshingBanner.Opacity = 0;
			refreshingBanner.IsVisible = false;
		}

		async Task SlideOutAsync()
		{
			// Moves the panel left by its full layout width over 250 ms, taking it off-screen.
			await this.TranslateTo(-App2.LayoutScale, 0, 250u, Easing.CubicInOut);
		}

		/// <summary>
		/// Pins TranslationX to the same final offset the animation targets.
		/// </summary>
		void ApplySlideOut()
		{
			TranslationX = -App2.LayoutScale;
		}
	}
}
