/*
 * Shows a titled panel whose lower row is a five-tab carousel (zone list, search, recent, pinned,
 * Atlantis). A refresh button shares the title row. The layout is built lazily on the first
 * ShowTab call. After that, tab changes come through the carousel's SelectionChanged event, which
 * retitles the panel, prepares the chosen tab, reports navigation and stores the tab index in the
 * shared zone list view model. That stored index lets a later ShowTab with no argument reopen the
 * last tab. Refresh applies only to the pinned and Atlantis tabs.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
    internal class ZonePanel : Grid, IDisposable
    {
        /// <summary>
        /// These values match the order in which InitializeLayout adds the tab buttons to the
        /// carousel. The code itself compares against literals, so the order and the literals must
        /// change together.
        /// </summary>
        public const int ZoneListTab = 0;
        public const int SearchTab = 1;
        public const int RecentTab = 2;
        public const int PinnedTab = 3;
        public const int AtlantisTab = 4;

        private ZoneListViewModel zoneList;

        private PropertyBinder binder;

        private Label titleLabel;

        private ActionButton refreshButton;

        private ZoneListGrid zoneListGrid;

        private ZoneSearchPage zoneSearchPage;

        private ZoneHistoryView zoneHistoryView;

        private ZoneFavoritesView zoneFavoritesView;

        private AtlantisZonePage atlantisPage;

        private PageCarousel carousel;

        private bool isInitialized;

        /// <summary>
        /// Created on first access using the panel's Width at that moment, which is during
        /// InitializeLayout. OnTabChanged later reads the field directly and relies on this having
        /// already run.
        /// </summary>
        private AtlantisZonePage AtlantisPage
        {
            get
            {
                if (atlantisPage == null)
                {
                    atlantisPage = new AtlantisZonePage(Width);
                }

                return atlantisPage;
            }
        }

        /// <summary>
        /// Only caches the zone list view model. The binder, layout and carousel do not exist until
        /// the first ShowTab.
        /// </summary>
        internal ZonePanel()
        {
            zoneList = AppContext.GameState.ZoneList;
        }

        /// <summary>
        /// A negative index, the default, reopens the tab stored in LastZoneTabIndex. For example,
        /// ShowTab() after the user last left the pinned tab selects index 3.
        /// </summary>
        internal void ShowTab(int tabIndex = -1)
        {
            if (!isInitialized)
            {
                isInitialized = true;
                binder = new PropertyBinder(null);
                InitializeLayout();
            }

            if (tabIndex < 0)
            {
                tabIndex = zoneList.LastZoneTabIndex;
            }

            carousel.SelectItem(tabIndex, false);
            // Decisions use the carousel's SelectedIndex after selection rather than the requested
            // tabIndex. Opening the list re-sorts it, and opening Atlantis refreshes its data if
            // stale.
            if (carousel.SelectedIndex == 0)
            {
                zoneList.ApplySort();
            }
            else if (carousel.SelectedIndex == 4)
            {
                AppContext.GameState.Atlantis.RefreshIfStale();
            }

            AppContext.GameState.ZoneSearch.SyncSelectionFromActiveZone();
            // TrackNavigation is called here as well as from OnTabChanged, so the page is reported
            // even when ShowTab selects the tab directly.
            TrackNavigation();
            base.IsVisible = true;
        }

        private void InitializeLayout()
        {
            var navbarButtonList = new List<ImageView>();
            base.Padding = new Thickness(10.0, 5.0, 10.0, 0.0);
            var gridLength = GridLength.Auto;
            // One Star unit gives the content row all space left after the Auto title row, and
            // gives the single column the full width.
            double gridLength2 = 1.0;
            var gridUnitType = GridUnitType.Star;
            var value = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = gridLength
                },
                new RowDefinition
                {
                    Height = new GridLength(gridLength2, gridUnitType)
                }
            };
            base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            base.RowDefinitions = value;
            var columnDefinitionCollection = new ColumnDefinitionCollection();
            columnDefinitionCollection.Add(new ColumnDefinition
            {
                Width = new GridLength(gridLength2, gridUnitType)
            });
            base.ColumnDefinitions = columnDefinitionCollection;
            titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText073.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            base.Children.Add(titleLabel, 0, 0);
            refreshButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_REFRESH,
                    WidthRequest = 40.0,
                    HeightRequest = 25.0
                },
                IsVisible = true,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(28842), OnRefreshClicked, null, null)
            };
            // Shares cell (0, 0) with the title. LayoutOptions.End places it at the right edge
            // over the label's row.
            base.Children.Add(refreshButton, 0, 0);
            zoneListGrid = new ZoneListGrid();
            zoneSearchPage = new ZoneSearchPage();
            zoneHistoryView = new ZoneHistoryView();
            zoneFavoritesView = new ZoneFavoritesView();
            var navbarButton = new ImageView(ImageEnum.ICN_MENU_ATLANTIS, AtlantisPage);
            var navbarButton2 = new ImageView(ImageEnum.ICN_RECENT, zoneHistoryView);
            var navbarButton3 = new ImageView(ImageEnum.ICN_MENU_SEARCH, zoneSearchPage);
            var navbarButton4 = new ImageView(ImageEnum.ICN_ZONELIST, zoneListGrid);
            var navbarButton5 = new ImageView(ImageEnum.ICN_PINNED, zoneFavoritesView);
            // The order of adding sets the tab indices: list 0, search 1, recent 2, pinned 3,
            // Atlantis 4. This differs from the order in which the buttons were created.
            navbarButtonList.Add(navbarButton4);
            navbarButtonList.Add(navbarButton3);
            navbarButtonList.Add(navbarButton2);
            navbarButtonList.Add(navbarButton5);
            navbarButtonList.Add(navbarButton);
            carousel = new PageCarousel(navbarButtonList, 25);
            carousel.SelectionChanged += OnTabChanged;
            base.Children.Add(carousel, 0, 1);
        }

        /// <summary>
        /// The refresh button is hidden first and re-shown only for pinned (3) and Atlantis (4). An
        /// index outside 0 to 4 leaves the title unchanged and refresh hidden.
        /// </summary>
        private void OnTabChanged(int tabIndex)
        {
            refreshButton.IsVisible = false;
            var navbarTabIndex = carousel.SelectedIndex;
            if (navbarTabIndex == 0)
            {
                titleLabel.Text = SettingsStore.Instance.SettingText073.ToUpper();
            }
            else if (navbarTabIndex == 1)
            {
                titleLabel.Text = SettingsStore.Instance.ConfigValue472.ToUpper();
                zoneSearchPage.Initialize();
            }
            else if (navbarTabIndex == 2)
            {
                titleLabel.Text = SettingsStore.Instance.SettingText044.ToUpper();
                zoneHistoryView.OnAppearing();
            }
            else if (navbarTabIndex == 3)
            {
                titleLabel.Text = SettingsStore.Instance.SettingText043.ToUpper();
                zoneFavoritesView.OnAppearing();
                refreshButton.IsVisible = true;
            }
            else if (navbarTabIndex == 4)
            {
                titleLabel.Text = SettingsStore.Instance.Text65.ToUpper();
                atlantisPage.Initialize();
                refreshButton.IsVisible = true;
            }

            TrackNavigation();
            // Stores the event's index, not SelectedIndex, so a later ShowTab() with no argument
            // restores it.
            zoneList.LastZoneTabIndex = tabIndex;
        }

        /// <summary>
        /// Index 0 reports ZoneList and index 1 reports ZoneList_Search. Recent and pinned report
        /// nothing.
        /// </summary>
        private void TrackNavigation()
        {
            int navbarTabIndex = carousel.SelectedIndex;
            if (navbarTabIndex == 0)
            {
                AppContext.Services.Navigation.ShowPage(NavPages.ZoneList);
            }
            else if (navbarTabIndex == 1)
            {
                AppContext.Services.Navigation.ShowPage(NavPages.ZoneList_Search);
            }
            else if (navbarTabIndex == 4)
            {
                AppContext.Services.Navigation.ShowPage(NavPages.Atlantis);
            }
        }

        /// <summary>
        /// Index 3 refreshes favorites and index 4 refreshes Atlantis data if stale. The button is
        /// visible only on those two tabs, so other indices do nothing.
        /// </summary>
        private void OnRefreshClicked()
        {
            var num = carousel.SelectedIndex;
            var num2 = 3;

            if (num == num2)
            {
                zoneList.RefreshFavorites();
            }
            else if (carousel.SelectedIndex == 4)
            {
                AppContext.GameState.Atlantis.RefreshIfStale();
            }
        }

        /// <summary>
        /// The binder exists only after the first ShowTab. The null check, together with clearing
        /// the field, makes a Dispose before any ShowTab, or a second Dispose, do nothing.
        /// </summary>
        public void Dispose()
        {
            if (binder != null)
            {
                binder.Unbind();
                binder = null;
            }
        }
    }
}
