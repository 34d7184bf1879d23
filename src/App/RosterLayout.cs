/*
 * Shows three leaderboard lists, one per tab of a carousel, under a fixed header row with a close
 * button. The constructor runs InitializeComponent, which on its first call takes the Atlantis
 * view model from the app's game state, binds to it and builds the layout. Every later call only
 * returns the carousel to its first tab. Tab changes toggle which list is visible. Row selections
 * are cleared at once. The close button hands off to the navigation service.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal class RosterLayout : AbsoluteLayout
	{
		private AtlantisViewModel viewModel;

		private PropertyBinder binder;

		private ListView legionList;

		private ListView swarmList;

		private ListView facelessList;

		private PageCarousel carousel;

		private bool isInitialized;

		internal RosterLayout()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The isInitialized guard makes the layout get built only once. SelectItem sits outside
		/// the guard, so each call resets to tab 0. The carousel always exists by then, because the
		/// first call builds it.
		/// </summary>
		internal void InitializeComponent()
		{
			if (!this.isInitialized)
			{
				this.isInitialized = true;
				this.viewModel = AppContext.GameState.Atlantis;
				this.binder = new PropertyBinder(this.viewModel);
				base.BindingContext = this.viewModel;
				this.BuildLayout();
			}
			this.carousel.SelectItem(0, false);
		}

		private void BuildLayout()
		{
			base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
			base.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(7601), OnTapped)
			});
			Grid grid = new Grid
			{
				Padding = new Thickness(10.0),
				RowSpacing = 0.0
			};
			grid.RowDefinitions.Add(new RowDefinition
			{
				Height = new GridLength(30.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(30.0, GridUnitType.Absolute)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(40.0, GridUnitType.Absolute)
			});
			CachedImageView icon = ImageFactory.CreateImage(ImageEnum.ICN_LEADERBOARD, false);
			grid.Children.Add(icon, 0, 0);
			Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText424.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			label.VerticalTextAlignment = TextAlignment.Center;
			grid.Children.Add(label, 1, 0);
			// WidthProportional makes the 1.0 a fraction of the layout width. The header therefore
			// spans the full width at a fixed height of 30 at the top.
			base.Children.Add(grid, new Rectangle(0.0, 0.0, 1.0, 30.0), AbsoluteLayoutFlags.WidthProportional);

			// All three lists share row height, background, separators and cell template. Only
			// ItemsSource differs.
			this.legionList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				RowHeight = 60,
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(typeof(LeaderboardCell)),
				ItemsSource = this.viewModel.AllLegion
			};
			this.legionList.ItemSelected += OnItemSelected;
			this.swarmList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				RowHeight = 60,
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(typeof(LeaderboardCell)),
				ItemsSource = this.viewModel.AllSwarm
			};
			this.swarmList.ItemSelected += OnItemSelected;
			this.facelessList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				RowHeight = 60,
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(typeof(LeaderboardCell)),
				ItemsSource = this.viewModel.AllFaceless
			};
			this.facelessList.ItemSelected += OnItemSelected;

			ImageView legionPage = new ImageView(SettingsStore.Instance.SettingValue59.ToUpper(), this.legionList);
			ImageView swarmPage = new ImageView(SettingsStore.Instance.CacheEntry47Text.ToUpper(), this.swarmList);
			ImageView facelessPage = new ImageView(SettingsStore.Instance.SettingValue26.ToUpper(), this.facelessList);
			// The order of this list fixes the tab indices 0, 1 and 2 that OnTabChanged tests.
			this.carousel = new PageCarousel(new List<ImageView>
			{
				legionPage,
				swarmPage,
				facelessPage
			}, 25)
			{
				// The carousel fills the whole layout. Its top margin of 45 keeps its content
				// below the 30-high header.
				Margin = new Thickness(10.0, 45.0, 10.0, 5.0)
			};
			this.carousel.SelectionChanged += OnTabChanged;
			base.Children.Add(this.carousel, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

			CloseButtonView closeButton = new CloseButtonView
			{
				ClickCommand = new RelayCommand(StringTable.GetString(7625), Close)
			};
			// PositionProportional with (1, 0) pins the button to the top-right corner, sized to
			// its content.
			base.Children.Add(closeButton, new Rectangle(1.0, 0.0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
		}

		/// <summary>
		/// For indices 0 to 2, exactly one list is visible. Any other index hides all three.
		/// </summary>
		private void OnTabChanged(int index)
		{
			this.legionList.IsVisible = index == 0;
			this.swarmList.IsVisible = index == 1;
			this.facelessList.IsVisible = index == 2;
		}

		/// <summary>
		/// Clearing the selection keeps rows from staying highlighted. Setting SelectedItem to null
		/// raises ItemSelected again with a null item, and the null check stops that second call
		/// from doing anything.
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

		private void Close()
		{
			AppContext.Services.Navigation.ScheduleLaunchCheck();
		}
	}
}
