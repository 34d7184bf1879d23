/*
 * Shows zone, region and country leaderboards for one ZoneViewModel as three swipeable pages under
 * a header with a title, an update line and a refresh button. Initialize builds the view once,
 * then binds to the view model's loading flags so each list and the header are filled when its
 * data arrives. Carousel index 0, 1 and 2 mean zone, region and country in every switch and index
 * check below, so this page order must stay in step with the list order built in BuildLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App;

internal class LeaderboardView : AbsoluteLayout
{
	private ZoneViewModel zone;

	private PropertyBinder binder;

	private Label titleLabel;

	private Label updatedLabel;

	private Label emptyLabel;

	private ListView zoneList;

	private ListView regionList;

	private ListView countryList;

	private PageCarousel carousel;

	private bool useNewLaunchZone;

	private bool showCloseButton;

	private bool isInitialized;

	/// <summary>
	/// The flag chooses where Initialize takes the view model from: the new-launch target zone or
	/// the map overlay's active zone.
	/// </summary>
	internal LeaderboardView(bool useNewLaunchZone = false, bool showCloseButton = false)
	{
		this.useNewLaunchZone = useNewLaunchZone;
		this.showCloseButton = showCloseButton;
	}

	/// <summary>
	/// Can be called many times: layout and bindings are made only on the first call, but every
	/// call returns to the first page and asks for zone leaders if the view model flags them as
	/// stale.
	/// </summary>
	internal void Initialize()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			if (!useNewLaunchZone)
			{
				// zone must be set before BuildLayout and BindViewModel, since both read it
				// straight away.
				zone = AppContext.GameState.MapOverlay.ActiveZone;
			}
			else
			{
				zone = AppContext.GameState.NewLaunch.TargetZone;
			}
			binder = new PropertyBinder(zone);
			base.BindingContext = zone;
			BuildLayout();
			BindViewModel();
		}
		// carousel exists only after BuildLayout, so this line relies on the guarded block having
		// run at least once.
		carousel.SelectItem(0, false);
		if (zone.ZoneLeadersNeedRefresh)
		{
			zone.RequestZoneLeaders();
		}
	}

	private void BuildLayout()
	{
		BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
		base.GestureRecognizers.Add(new TapGestureRecognizer
		{
			Command = new RelayCommand(StringTable.GetString(27135), OnTapped, null, null)
		});
		// Header grid rows are 30, default text height and small text height; columns are a fixed
		// 30 icon column, a star column for text and a fixed 40 column.
		Grid grid = new Grid();
		grid.Padding = new Thickness(10.0);
		grid.RowSpacing = 0.0;
		grid.RowDefinitions.Add(new RowDefinition
		{
			Height = new GridLength(30.0)
		});
		grid.RowDefinitions.Add(new RowDefinition
		{
			Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default))
		});
		grid.RowDefinitions.Add(new RowDefinition
		{
			Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Small))
		});
		grid.ColumnDefinitions.Add(new ColumnDefinition
		{
			Width = new GridLength(30.0)
		});
		grid.ColumnDefinitions.Add(new ColumnDefinition
		{
			Width = new GridLength(1.0, GridUnitType.Star)
		});
		grid.ColumnDefinitions.Add(new ColumnDefinition
		{
			Width = new GridLength(40.0)
		});
		CachedImageView icon = ImageFactory.CreateImage(ImageEnum.ICN_LEADERBOARD, false);
		grid.Children.Add(icon, 0, 0);
		Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue57.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
		label.VerticalTextAlignment = TextAlignment.Center;
		grid.Children.Add(label, 1, 0);
		titleLabel = LabelFactory.CreateNamedLabel(zone.ZoneRegionName?.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
		titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
		grid.Children.Add(titleLabel, 1, 1);
		updatedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
		grid.Children.Add(updatedLabel, 1, 2);
		ActionButton refreshButton = new ActionButton
		{
			BordersVisible = false,
			OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
			Content = new CachedImageView(false)
			{
				ImageKind = ImageEnum.BTN_REFRESH
			},
			ClickCommand = new RelayCommand(StringTable.GetString(27127), RefreshLeaders, null, null)
		};
		// The span runs to rows 1 and 2 (right and bottom bounds are exclusive); with the close
		// button shown in the top-right corner, refresh moves to the left column instead of the
		// right one.
		if (showCloseButton)
		{
			grid.Children.Add(refreshButton, 0, 1, 1, 3);
		}
		else
		{
			grid.Children.Add(refreshButton, 2, 3, 1, 3);
		}
		// Header height is the sum of the three row heights, e.g. default 16 and small 12 give 58,
		// while the width tracks the parent.
		base.Children.Add(grid, new Rectangle(0.0, 0.0, 1.0, 30.0 + LabelFactory.GetNamedSize(NamedSize.Default) + LabelFactory.GetNamedSize(NamedSize.Small)), AbsoluteLayoutFlags.WidthProportional);
		emptyLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting49Value.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
		emptyLabel.HorizontalOptions = LayoutOptions.Center;
		((Xamarin.Forms.VisualElement)emptyLabel).IsVisible = false;
		// The three lists share one setup and one ItemSelected handler; only their ItemsSource
		// differs.
		zoneList = new ListView(ListViewCachingStrategy.RecycleElement)
		{
			RowHeight = 60,
			BackgroundColor = Color.Transparent,
			SeparatorVisibility = SeparatorVisibility.None,
			ItemTemplate = new DataTemplate(typeof(LeaderboardCell))
		};
		zoneList.ItemSelected += OnItemSelected;
		regionList = new ListView(ListViewCachingStrategy.RecycleElement)
		{
			RowHeight = 60,
			BackgroundColor = Color.Transparent,
			SeparatorVisibility = SeparatorVisibility.None,
			ItemTemplate = new DataTemplate(typeof(LeaderboardCell))
		};
		regionList.ItemSelected += OnItemSelected;
		countryList = new ListView(ListViewCachingStrategy.RecycleElement)
		{
			RowHeight = 60,
			BackgroundColor = Color.Transparent,
			SeparatorVisibility = SeparatorVisibility.None,
			ItemTemplate = new DataTemplate(typeof(LeaderboardCell))
		};
		countryList.ItemSelected += OnItemSelected;
		ImageView item = new ImageView(SettingsStore.Instance.CacheEntry68Text.ToUpper(), zoneList);
		ImageView item2 = new ImageView(SettingsStore.Instance.CacheEntry26Text.ToUpper(), regionList);
		ImageView item3 = new ImageView(SettingsStore.Instance.Text115.ToUpper(), countryList);
		// Page order here fixes the meaning of SelectedIndex: 0 zone, 1 region, 2 country.
		carousel = new PageCarousel(new List<ImageView> { item, item2, item3 }, 25)
		{
			// The carousel fills the whole layout, so its top margin, 15 larger than the header
			// height, is what places it below the header.
			Margin = new Thickness(10.0, 45.0 + LabelFactory.GetNamedSize(NamedSize.Default) + LabelFactory.GetNamedSize(NamedSize.Small), 10.0, 5.0)
		};
		carousel.SelectionChanged += OnPageSelected;
		base.Children.Add(carousel, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
		if (showCloseButton)
		{
			CloseButtonView closeButton = new CloseButtonView
			{
				ClickCommand = new RelayCommand(StringTable.GetString(28173), Close, null, null)
			};
			base.Children.Add(closeButton, new Rectangle(1.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
		}
	}

	private void BindViewModel()
	{
		// Each loading flag has its own handler, so a change to one scope updates only that
		// scope's page.
		binder.BindProperty(PropertyNames.NameOf<ZoneViewModel>(x => x.ZoneRegionName), OnZoneRegionNameChanged, true);
		binder.BindProperty(PropertyNames.NameOf<ZoneViewModel>(x => x.LoadingZoneLeaders), OnZoneLeadersLoaded, true);
		binder.BindProperty(PropertyNames.NameOf<ZoneViewModel>(x => x.LoadingRegionLeaders), OnRegionLeadersLoaded, true);
		string item = PropertyNames.NameOf<ZoneViewModel>(x => x.LoadingCountryLeaders);
		Action value = OnCountryLeadersLoaded;
		bool item2 = true;
		binder.BindProperty(item, value, item2);
	}

	/// <summary>
	/// Fills the newly shown page from data already held by the view model; the update line is
	/// rewritten only when that scope isn't loading, otherwise the loading text stays until its
	/// Loaded handler runs.
	/// </summary>
	private void OnPageSelected(int index)
	{
		switch (index)
		{
		case 0:
			zoneList.ItemsSource = zone.ZoneLeaders;
			titleLabel.Text = zone.ZoneRegionName?.ToUpper();
			if (!zone.LoadingZoneLeaders)
			{
				updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28162) + zone.ZoneMinutesSinceLastUpdate;
			}
			break;
		case 1:
			regionList.ItemsSource = zone.RegionLeaders;
			titleLabel.Text = zone.RegionFullName.ToUpper();
			if (!zone.LoadingRegionLeaders)
			{
				updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28162) + zone.RegionMinutesSinceLastUpdate;
			}
			break;
		case 2:
			countryList.ItemsSource = zone.CountryLeaders;
			titleLabel.Text = zone.CountryName.ToUpper();
			if (!zone.LoadingCountryLeaders)
			{
				updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28162) + zone.CountryMinutesSinceLastUpdate;
			}
			break;
		}
		((Xamarin.Forms.VisualElement)emptyLabel).IsVisible = !zone.ShowRegionLeaderboard && !zone.ShowLoading;
	}

	/// <summary>
	/// Clears each selection so rows never stay highlighted; clearing raises ItemSelected again
	/// with null, which the null check ignores, ending the loop.
	/// </summary>
	private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
	{
		if (e.SelectedItem != null)
		{
			((ListView)sender).SelectedItem = null;
		}
	}

	private void OnTapped()
	{
	}

	/// <summary>
	/// Asks only for the scope on the visible page; the matching Loaded handler then updates the
	/// view when the loading flag changes.
	/// </summary>
	private void RefreshLeaders()
	{
		switch (carousel.SelectedIndex)
		{
		case 0:
			zone.RequestZoneLeaders();
			break;
		case 1:
			zone.RequestRegionLeaders();
			break;
		case 2:
			zone.RequestCountryLeaders();
			break;
		}
	}

	private void Close()
	{
		AppContext.Services.Navigation.ScheduleLaunchCheck();
	}

	/// <summary>
	/// A new zone makes every held list stale, so all three sources are dropped; the pages refill
	/// when their leaders load or when the user moves to them.
	/// </summary>
	private void OnZoneRegionNameChanged()
	{
		if (zone.ZoneRegionName != null)
		{
			titleLabel.Text = zone.ZoneRegionName.ToUpper();
			updatedLabel.Text = SettingsStore.Instance.SettingValue62.ToUpper();
		}
		zoneList.ItemsSource = null;
		regionList.ItemsSource = null;
		countryList.ItemsSource = null;
	}

	private void OnZoneLeadersLoaded()
	{
		// Work for a page that isn't visible is skipped; OnPageSelected fills it when the user
		// swipes there.
		if (carousel.SelectedIndex != 0)
		{
			return;
		}
		// Once loading ends, the list, the update line with minutes since last update and the
		// empty label are set together; while loading only the loading text is shown.
		if (!zone.LoadingZoneLeaders)
		{
			zoneList.ItemsSource = zone.ZoneLeaders;
			updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28167) + zone.ZoneMinutesSinceLastUpdate;
			((Xamarin.Forms.VisualElement)emptyLabel).IsVisible = !zone.ShowZoneLeaderboard;
		}
		else
		{
			updatedLabel.Text = SettingsStore.Instance.SettingValue62.ToUpper();
		}
	}

	private void OnRegionLeadersLoaded()
	{
		// Same pattern as the zone handler, for page 1 and the region data.
		if (carousel.SelectedIndex != 1)
		{
			return;
		}
		if (!zone.LoadingRegionLeaders)
		{
			regionList.ItemsSource = zone.RegionLeaders;
			updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28184) + zone.RegionMinutesSinceLastUpdate;
			((Xamarin.Forms.VisualElement)emptyLabel).IsVisible = !zone.ShowRegionLeaderboard;
		}
		else
		{
			updatedLabel.Text = SettingsStore.Instance.SettingValue62.ToUpper();
		}
	}

	private void OnCountryLeadersLoaded()
	{
		// Same pattern as the zone handler, for page 2 and the country data.
		if (carousel.SelectedIndex != 2)
		{
			return;
		}
		if (!zone.LoadingCountryLeaders)
		{
			countryList.ItemsSource = zone.CountryLeaders;
			updatedLabel.Text = SettingsStore.Instance.ConfigValue07.ToUpper() + StringTable.GetString(28189) + zone.CountryMinutesSinceLastUpdate;
			((Xamarin.Forms.VisualElement)emptyLabel).IsVisible = !zone.ShowCountryLeaderboard;
		}
		else
		{
			updatedLabel.Text = SettingsStore.Instance.SettingValue62.ToUpper();
		}
	}
}
