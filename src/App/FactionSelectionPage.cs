/*
 * Builds a faction-picking screen as a Grid: a header with a back arrow, a stacked area where one
 * of three faction panels is shown at a time, and a row of arrows, faction icons and an enlist
 * button. OnAppearing builds everything once from the shared registration view model, then
 * rechecks the zone and opens the navigation entry on every call. A recommended faction picks the
 * first panel, either at build time or once ZoneCheckSuccess is bound. After that, arrows and icon
 * taps go through PropertyNotifier to a showFactionN method, which records currentFaction and
 * cross-fades the panels. Enlisting writes currentFaction back to the view model and calls the
 * owner's callback.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

using Zennorio.Client.Enums;
using Zennorio.Client.Events;


namespace App
{
	/// <summary>
	/// Disposing removes every child view, so an instance cannot be shown again after Dispose.
	/// </summary>
	class FactionSelectionPage : Grid, IDisposable
	{
		/// <summary>
		/// Set from AppContext.GameState.Registration2 on the first OnAppearing only; later calls
		/// reuse the same instance.
		/// </summary>
		RegistrationViewModel viewModel;
		PropertyBinder binder;
		/// <summary>
		/// Called by the back button and by onNavigated; onFactionSelected is called only from
		/// select, after SelectedFaction is written.
		/// </summary>
		Action onNewFactionClicked;
		Action onFactionSelected;
		Label titleLabel;

		EnlistPanel faction2Panel;
		EnlistPanel faction1Panel;
		EnlistPanel faction3Panel;

		ActionButton enlistButton;

		CachedImageView faction1Icon;
		CachedImageView faction2Icon;
		CachedImageView faction3Icon;

		Grid factionGrid;

		/// <summary>
		/// Faction shown now, 1 to 3; it stays 0 until a recommendation or a selection sets it, and
		/// while it is 0 nextFaction and previousFaction do nothing.
		/// </summary>
		int currentFaction;
		/// <summary>
		/// Guards the one-time build in OnAppearing so the views and the binding are not created
		/// twice.
		/// </summary>
		bool initialized;

		internal FactionSelectionPage(Action newFactionClicked, Action factionSelected)
		{
			onNewFactionClicked = newFactionClicked;
			onFactionSelected = factionSelected;

			// Hidden until OnAppearing has built and shown the content.
			IsVisible = false;
		}

		internal void OnAppearing()
		{
			// The build runs once; initDisplay must come before bindZoneCheck because onLocSuccess
			// touches titleLabel, the panels and factionGrid, which initDisplay creates.
			if (!initialized)
			{
				initialized = true;
				viewModel = AppContext.GameState.Registration2;

				binder = new PropertyBinder(viewModel);
				initDisplay();
				bindZoneCheck();
			}

			// Runs on every appearance, so the zone is checked again even when the view was built
			// earlier.
			viewModel.CheckZone();

			IsVisible = true;

			AppContext.Services.Navigation.NavigateWithResult(NavPages.SelectFaction, this, new Action<int>(onNavigated));
		}

		/// <summary>
		/// The int result is ignored; any result leads to the same new-faction callback as the back
		/// button.
		/// </summary>
		void onNavigated(int result)
		{
			onNewFactionClicked();
		}

		void initDisplay()
		{
			// The root layout has one column and three rows: a header as tall as the large padded
			// font size plus 10, a star row for the panels, and an auto row for the controls.
			BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

			Padding = new Thickness(20);
			ColumnSpacing = 10;
			RowDefinitions = new RowDefinitionCollection{new RowDefinition
				{
					Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Large) + 10, GridUnitType.Absolute),
				},
				new RowDefinition
				{
					Height = new GridLength(1, GridUnitType.Star),
				},
				new RowDefinition
				{
					Height = GridLength.Auto
				}
			};
			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition
				{
					Width = new GridLength(1, GridUnitType.Star),
				}
			};

			Children.Add(new ThemedLabel()
			{
				Text = SettingsStore.Instance.SettingText75.ToUpper(),
				NamedFontSize = NamedSize.Large,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			}, 0, 0);

			// A 1-unit line in the same header cell, pinned to the bottom edge as an underline;
			// the back button below also shares cell 0,0, aligned to the start.
			Children.Add(new BoxView()
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.End
			}, 0, 0);

			var backButton = new ActionButton()
			{
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 40,
				HeightRequest = 30,
				BordersVisible = false,
				OverlayColor = Color.Transparent,
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(5)
				},
				ClickCommand = new RelayCommand(StringTable.GetString(25303), onNewFactionClicked, null, null)
			};

			Children.Add(backButton, 0, 0);

			// The title and all three panels fill the same proportional rectangle (0,0,1,1 with
			// AbsoluteLayoutFlags.All), so they overlap exactly and only Opacity and IsVisible
			// decide which one is seen.
			var selectFactionLayout = new AbsoluteLayout();

			// Panels start transparent and hidden; ShowContent and the transition and apply
			// methods bring one of them up.
			faction2Panel = new EnlistPanel(2)
			{
				Opacity = 0,
				IsVisible = false
			};

			faction1Panel = new EnlistPanel(1)
			{
				Opacity = 0,
				IsVisible = false
			};

			faction3Panel = new EnlistPanel(3)
			{
				Opacity = 0,
				IsVisible = false
			};

			titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting34Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			titleLabel.HorizontalOptions = LayoutOptions.Center;
			titleLabel.VerticalOptions = LayoutOptions.Center;

			selectFactionLayout.Children.Add(titleLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			selectFactionLayout.Children.Add(faction2Panel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			selectFactionLayout.Children.Add(faction1Panel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			selectFactionLayout.Children.Add(faction3Panel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			Children.Add(selectFactionLayout, 0, 1);

			// Five columns: 40, half star, 20, half star, 40. Icons 1 and 3 align End and Start
			// around the narrow middle column, so the three icons cluster in the centre, with the
			// arrows in the 40-wide outer columns. The grid stays hidden until a faction is
			// recommended.
			factionGrid = new Grid()
			{
				IsVisible = false,
				ColumnSpacing = 20,
				RowSpacing = 20,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition
					{
						Height = new GridLength(50, GridUnitType.Absolute),
					},
					new RowDefinition
					{
						Height = new GridLength(50, GridUnitType.Absolute),
					}
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition
						{
							Width = new GridLength(40, GridUnitType.Absolute),
						},
						new ColumnDefinition
						{
							Width = new GridLength(.5, GridUnitType.Star),
						},
						new ColumnDefinition
						{
							Width = new GridLength(20, GridUnitType.Absolute),
						},
						new ColumnDefinition
						{
							Width = new GridLength(.5, GridUnitType.Star),
						},
						new ColumnDefinition
						{
							Width = new GridLength(40, GridUnitType.Absolute),
						},
				}
			};

			// Uses the same chevron as the next button, turned 180 degrees to point the other way.
			var previousButton = new ActionButton()
			{
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_CHEV_LG,
					Rotation = 180
				},
				VerticalOptions = LayoutOptions.Center,
				ClickCommand = new RelayCommand(StringTable.GetString(25325), previousFaction, null, null)
			};
			factionGrid.Children.Add(previousButton, 0, 1, 0, 1);

			// Unselected icons rest at 0.3 opacity; the selected one is raised to 1 by the
			// transition and apply methods.
			faction1Icon = ImageFactory.CreateImage(ImageEnum.ICN_L_SM_LG, false);
			faction1Icon.Opacity = 0.3;
			faction1Icon.HorizontalOptions = LayoutOptions.End;
			faction1Icon.VerticalOptions = LayoutOptions.Center;
			faction1Icon.WidthRequest = 20;
			faction1Icon.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(25311), onFaction1Tapped, null, null)
			});
			factionGrid.Children.Add(faction1Icon, 1, 0);

			faction2Icon = ImageFactory.CreateImage(ImageEnum.ICN_S_SM_LG, false);
			faction2Icon.Opacity = 0.3;
			faction2Icon.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(25354), onFaction2Tapped, null, null)
			});
			factionGrid.Children.Add(faction2Icon, 2, 0);

			faction3Icon = ImageFactory.CreateImage(ImageEnum.ICN_F_SM_LG, false);
			faction3Icon.Opacity = 0.3;
			faction3Icon.HorizontalOptions = LayoutOptions.Start;
			faction3Icon.VerticalOptions = LayoutOptions.Center;
			faction3Icon.WidthRequest = 20;
			faction3Icon.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(25339), onFaction3Tapped, null, null)
			});
			factionGrid.Children.Add(faction3Icon, 3, 0);

			var nextButton = new ActionButton()
			{
				BordersVisible = false,
				OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Content = new CachedImageView(false)
				{
					ImageKind = ImageEnum.ICN_CHEV_LG
				},
				VerticalOptions = LayoutOptions.Center,
				ClickCommand = new RelayCommand(StringTable.GetString(25330), nextFaction, null, null)
			};
			factionGrid.Children.Add(nextButton, 4, 5, 0, 1);

			enlistButton = new ActionButton()
			{
				HeightRequest = 30,
				Content = SettingsStore.Instance.CacheEntry31Text.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(25314), select, null, null)
			};
			// Spans columns 0 to 5 of row 1, the full width of the second row.
			factionGrid.Children.Add(enlistButton, 0, 5, 1, 2);

			Children.Add(factionGrid, 0, 2);

			// With no positive recommendation, the title stays up and the controls stay hidden
			// until onLocSuccess runs.
			if (viewModel.RecommendedFactionId <= 0)
			{
				return;
			}

			titleLabel.IsVisible = false;

			// For example, RecommendedFactionId 2 sets currentFaction to 2, shows panel 2's
			// content and asks PropertyNotifier to run showFaction2; a value above 3 shows no
			// panel but still reveals the grid.
			currentFaction = viewModel.RecommendedFactionId;

			if (viewModel.RecommendedFactionId == 1)
			{
				faction1Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction1, StringTable.GetString(25347));
			}
			else if (viewModel.RecommendedFactionId == 2)
			{
				faction2Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction2, StringTable.GetString(25360));
			}
			else if (viewModel.RecommendedFactionId == 3)
			{
				faction3Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction3, StringTable.GetString(25390));
			}

			factionGrid.IsVisible = true;
		}

		void bindZoneCheck()
		{
			// Ties onLocSuccess to ZoneCheckSuccess on the same view model the binder was created
			// over.
			binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(vm => vm.ZoneCheckSuccess), onLocSuccess, true);
		}

		/// <summary>
		/// Only this method makes its panel visible before the runner starts. transition1 does not
		/// set faction1Panel visible before fading it in, while transition2 and transition3 do this
		/// themselves.
		/// </summary>
		void showFaction1()
		{
			currentFaction = 1;
			enlistButton.Content = SettingsStore.Instance.SettingValue48.ToUpper();
			faction1Panel.IsVisible = true;
			// The apply method writes the same end opacities and visibility the transition ends
			// with, but without animation, so either path leaves the panels in one state.
			SafeTaskRunner.RunSafelyWithCallback(transition1, applyFaction1);
		}

		void showFaction2()
		{
			currentFaction = 2;
			enlistButton.Content = SettingsStore.Instance.SettingValue51.ToUpper();
			SafeTaskRunner.RunSafelyWithCallback(transition2, applyFaction2);
		}

		void showFaction3()
		{
			currentFaction = 3;
			enlistButton.Content = SettingsStore.Instance.SettingValue47.ToUpper();
			SafeTaskRunner.RunSafelyWithCallback(transition3, applyFaction3);
		}

		/// <summary>
		/// Only direct children of this grid are checked; each IDisposable one is disposed, then
		/// all are removed.
		/// </summary>
		public void Dispose()
		{
			foreach (View item in Children)
			{
				if (item is IDisposable disposable) disposable.Dispose();
			}

			Children.Clear();
		}

		/// <summary>
		/// Repeats the tail of initDisplay with different notifier strings, for when the
		/// recommendation arrives after the build.
		/// </summary>
		void onLocSuccess()
		{
			titleLabel.IsVisible = false;

			currentFaction = viewModel.RecommendedFactionId;

			if (viewModel.RecommendedFactionId == 1)
			{
				faction1Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction1, StringTable.GetString(25549));
			}
			else if (viewModel.RecommendedFactionId == 2)
			{
				faction2Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction2, StringTable.GetString(25562));
			}
			else if (viewModel.RecommendedFactionId == 3)
			{
				faction3Panel.ShowContent();
				AppContext.Services.PropertyNotifier.Notify(showFaction3, StringTable.GetString(25576));
			}

			factionGrid.IsVisible = true;
		}

		async Task transition1()
		{
			// All six fades run at once; visibility is switched only after every one finishes, so
			// the outgoing panels fade out before being hidden.
			await Task.WhenAll(
									faction3Panel.FadeTo(0),
									faction3Icon.FadeTo(.3),

									faction2Panel.FadeTo(0),
									faction2Icon.FadeTo(.3),

									faction1Panel.FadeTo(1),
									faction1Icon.FadeTo(1)
									);

			faction3Panel.IsVisible = false;
			faction2Panel.IsVisible = false;
			faction1Panel.IsVisible = true;
		}

		void applyFaction1()
		{
			faction3Panel.Opacity = 0;
			faction3Icon.Opacity = .3;
			faction2Panel.Opacity = 0;
			faction2Icon.Opacity = .3;
			faction1Panel.Opacity = 1;
			faction1Icon.Opacity = 1;

			faction3Panel.IsVisible = false;
			faction2Panel.IsVisible = false;
			faction1Panel.IsVisible = true;
		}

		/// <summary>
		/// Panel 2 is made visible first so its fade up to 1 can be seen.
		/// </summary>
		async Task transition2()
		{
			faction2Panel.IsVisible = true;

			await Task.WhenAll(
						faction3Panel.FadeTo(0),
						faction3Icon.FadeTo(.3),

						faction2Panel.FadeTo(1),
						faction2Icon.FadeTo(1),

						faction1Panel.FadeTo(0),
						faction1Icon.FadeTo(.3)
						);

			faction3Panel.IsVisible = false;
			faction1Panel.IsVisible = false;
			faction2Panel.IsVisible = true;
		}

		void applyFaction2()
		{
			faction3Panel.Opacity = 0;
			faction3Icon.Opacity = .3;
			faction2Panel.Opacity = 1;
			faction2Icon.Opacity = 1;
			faction1Panel.Opacity = 0;
			faction1Icon.Opacity = .3;

			faction3Panel.IsVisible = false;
			faction2Panel.IsVisible = true;
			faction1Panel.IsVisible = false;
		}

		/// <summary>
		/// Panel 3 is made visible first so its fade up to 1 can be seen.
		/// </summary>
		async Task transition3()
		{
			faction3Panel.IsVisible = true;

			await Task.WhenAll(
									faction3Panel.FadeTo(1),
									faction3Icon.FadeTo(1),

									faction2Panel.FadeTo(0),
									faction2Icon.FadeTo(.3),

									faction1Panel.FadeTo(0),
									faction1Icon.FadeTo(.3)
									);

			faction2Panel.IsVisible = false;
			faction1Panel.IsVisible = false;
			faction3Panel.IsVisible = true;
		}

		void applyFaction3()
		{
			faction3Panel.Opacity = 1;
			faction3Icon.Opacity = 1;
			faction2Panel.Opacity = 0;
			faction2Icon.Opacity = .3;
			faction1Panel.Opacity = 0;
			faction1Icon.Opacity = .3;

			faction3Panel.IsVisible = true;
			faction2Panel.IsVisible = false;
			faction1Panel.IsVisible = false;
		}

		/// <summary>
		/// Cycles forward 1→2→3→1; for example, currentFaction 3 requests showFaction1. Any other
		/// value, including 0, does nothing.
		/// </summary>
		void nextFaction()
		{
			var type = currentFaction;

			if (type == 1)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction2, StringTable.GetString(25395));
			}
			else if (type == 2)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction3, StringTable.GetString(25409));
			}
			else if (type == 3)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction1, StringTable.GetString(25424));
			}
		}

		/// <summary>
		/// Cycles backward: 1→3, 2→1, 3→2.
		/// </summary>
		void previousFaction()
		{
			var type = currentFaction;

			if (type == 1)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction3, StringTable.GetString(25441));
			}
			else if (type == 2)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction1, StringTable.GetString(25456));
			}
			else if (type == 3)
			{
				AppContext.Services.PropertyNotifier.Notify(showFaction2, StringTable.GetString(25473));
			}
		}

		/// <summary>
		/// Icon taps, unlike the arrows, reset the animation pose before requesting the faction.
		/// </summary>
		void onFaction1Tapped()
		{
			AppContext.Services.Animations.ResetPose();
			AppContext.Services.PropertyNotifier.Notify(showFaction1, StringTable.GetString(25503));
		}

		void onFaction2Tapped()
		{
			AppContext.Services.Animations.ResetPose();
			AppContext.Services.PropertyNotifier.Notify(showFaction2, StringTable.GetString(25516));
		}

		void onFaction3Tapped()
		{
			AppContext.Services.Animations.ResetPose();
			AppContext.Services.PropertyNotifier.Notify(showFaction3, StringTable.GetString(25530));
		}

		void select()
		{
			// Stored before the callback so the owner can read the chosen faction when it runs.
			viewModel.SelectedFaction = currentFaction;

			onFactionSelected();
		}
	}
}
