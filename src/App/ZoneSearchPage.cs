/*
 * Builds a zone search screen as a three-row grid: a header with country and region pickers, a
 * search bar, and a results area where a status label, a spinner and a zone list share the same
 * cell. Initialize must run before the page shows anything. It takes the view model from
 * AppContext.GameState, builds the layout, then subscribes to LastSearchUtc. Submitting by button
 * or Enter key hides the list, shows the spinner and calls Search. A later LastSearchUtc change
 * ends the search: it reveals the results or a no-zone message and reactivates the button.
 */
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    internal class ZoneSearchPage : Grid
    {
        /// <summary>
        /// Shared search state from AppContext.GameState; the entry text, the picker ids and the
        /// results all live here, not on the page.
        /// </summary>
        private ZoneSearchViewModel _viewModel;
        private PropertyBinder _binder;
        /// <summary>
        /// One label shows three messages: searching, the enter-text prompt and no zone found.
        /// </summary>
        private Label _searchingLabel;
        private SpinnerView _spinner;
        private Label _countryLabel;
        private Label _regionLabel;
        private LimitedEntry _searchEntry;
        private ActionButton _searchActionIconContainer;
        /// <summary>
        /// Stays null until the first submit calls EnsureZoneListView, so any code that runs
        /// earlier must check it for null.
        /// </summary>
        private ListView _zoneListView;
        /// <summary>
        /// Set in Initialize so that a second call does not build the layout twice or subscribe
        /// twice.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Builds nothing, so the page stays empty until Initialize runs.
        /// </summary>
        internal ZoneSearchPage()
        {
        }

        internal void Initialize()
        {
            if (_isInitialized) return;
            _isInitialized = true;
            _viewModel = AppContext.GameState.ZoneSearch;
            _binder = new PropertyBinder(_viewModel);
            // BindingContext must be set before BuildLayout so the entry's ZoneSearchCriteria
            // binding resolves, and _viewModel must be set because BuildLayout reads the selection
            // state.
            BindingContext = _viewModel;
            BuildLayout();
            BindViewModel();
        }

        private void BuildLayout()
        {
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            // The first two rows are fixed at 40 units each; the star row takes the rest and holds
            // the label, the spinner and the list.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
            };
            // The 1-unit rows and columns are border lines, and the two half-star columns split
            // the rest evenly between the country and region labels.
            Grid headerGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(38, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                }
            };
            // Five BoxViews draw the frame: top and bottom lines span all columns, left and right
            // lines span all rows, and the line in column 2 divides the two labels.
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 5, 0, 1);
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 5, 2, 3);
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 3);
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 4, 5, 0, 3);
            headerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 3, 0, 3);
            // The label starts with the generic country caption and shows the chosen country's
            // Display only if the view model already has one. The alignment arguments are
            // overridden just below to centre the text.
            _countryLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.Country,
                NamedSize.Large,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);
            _countryLabel.HorizontalTextAlignment = TextAlignment.Center;
            _countryLabel.VerticalTextAlignment = TextAlignment.Center;
            _countryLabel.LineBreakMode = LineBreakMode.TailTruncation;
            if (_viewModel.IsCountrySelected)
                _countryLabel.Text = _viewModel.SelectedCountryListItem.Display;
            // Tapping the label opens the country picker through OnCountry.
            _countryLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(28803), OnCountry, null, null)
            });
            headerGrid.Children.Add(_countryLabel, 1, 1);
            _regionLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.Region,
                NamedSize.Large,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);
            _regionLabel.HorizontalTextAlignment = TextAlignment.Center;
            _regionLabel.VerticalTextAlignment = TextAlignment.Center;
            _regionLabel.LineBreakMode = LineBreakMode.TailTruncation;
            if (_viewModel.IsRegionSelected)
                _regionLabel.Text = _viewModel.SelectedRegionListItem.Display;
            _regionLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(28827), OnRegion, null, null)
            });
            headerGrid.Children.Add(_regionLabel, 3, 1);
            Children.Add(headerGrid, 0, 0);
            // The search bar has top, bottom and left border lines only. Its columns are a 20-unit
            // icon, a star-width entry and a 55-unit send button.
            Grid searchGrid = new Grid
            {
                ColumnSpacing = 5,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute), },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute), },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), },
                    new ColumnDefinition { Width = new GridLength(55, GridUnitType.Absolute), },
                }
            };
            searchGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4, 0, 1);
            searchGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4, 2, 3);
            searchGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 3);
            CachedImageView _icon = ImageFactory.CreateImage(ImageEnum.ICN_MENU_SEARCH, false);
            _icon.VerticalOptions = LayoutOptions.Center;
            searchGrid.Children.Add(_icon, 1, 1);
            _searchEntry = new LimitedEntry
            {
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                Placeholder = SettingsStore.Strings.ZoneSearchPlaceholder,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // Entry.Text binds two-way by default, so typed text reaches ZoneSearchCriteria, which
            // OnSubmitButton checks.
            _searchEntry.SetBinding(Entry.TextProperty, PropertyNames.NameOf<ZoneSearchViewModel>(vm => vm.ZoneSearchCriteria));
            // Pressing Enter in the entry follows the same path as the send button.
            _searchEntry.Completed += OnSearchCompleted;
            searchGrid.Children.Add(_searchEntry, 2, 1);
            _searchActionIconContainer = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_SEND
                },
                ClickCommand = new RelayCommand(StringTable.GetString(28830), OnSubmitButton, null, null)
            };
            // The button spans all three rows of its column, covering the border rows there.
            searchGrid.Children.Add(_searchActionIconContainer, 3, 4, 0, 3);
            Children.Add(searchGrid, 0, 1);
            _searchingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Strings.Searching,
                NamedSize.Small,
                SkinColors.Foreground2,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);
            _searchingLabel.HorizontalOptions = LayoutOptions.End;
            // Hidden until a submit shows a message.
            _searchingLabel.IsVisible = false;
            Children.Add(_searchingLabel, 0, 2);
            _spinner = new SpinnerView
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.Start
            };
            // Shares the results cell with the label; the label is aligned right and the spinner
            // aligned to the top, so both sit at the top edge.
            Children.Add(_spinner, 0, 2);
        }

        /// <summary>
        /// Creates the result list on first use and does nothing on later calls. Added last to row
        /// 2, it sits above the label and spinner in that cell. ItemsSource is assigned once, from
        /// _viewModel.Zones.
        /// </summary>
        private void EnsureZoneListView()
        {
            if (_zoneListView == null)
            {
                var zoneListView = new ListView();
                zoneListView.RowHeight = 50;
                zoneListView.ItemTemplate = new DataTemplate(typeof(ZoneHeaderCell));
                zoneListView.SeparatorVisibility = SeparatorVisibility.None;
                zoneListView.BackgroundColor = Color.Transparent;
                zoneListView.ItemsSource = _viewModel.Zones;
                _zoneListView = zoneListView;
                _zoneListView.ItemTapped += OnZoneTapped;
                Children.Add(_zoneListView, 0, 2);
            }
        }

        private void BindViewModel()
        {
            // LastSearchUtc marks a finished search, so this subscription is what ends each search
            // cycle in the UI.
            _binder.BindProperty(PropertyNames.NameOf<ZoneSearchViewModel>(vm => vm.LastSearchUtc), OnLastSearchChanged, true);
        }

        private void OnZoneTapped(object sender, ItemTappedEventArgs args)
        {
            ((ListView)sender).SelectedItem = null;
            // Items that are not a Zone are ignored; a Zone opens its progress view by ZoneId.
            if (args.Item is Zone _zone)
            {
                AppContext.Services.Navigation.ShowProgress(_zone.ZoneId, true);
            }
        }

        private void OnRegion()
        {
            // The picker is given the view model's current RegionList and reports the choice back
            // through OnRegionSelected.
            SelectionLayout page = new SelectionLayout
            {
                Items = _viewModel.RegionList,
                SelectedCallback = OnRegionSelected
            };
            AppContext.Services.Navigation.SetContext(page);
        }

        private void OnRegionSelected(LinkItem item)
        {
            // Updates the label directly, because the header labels have no binding to the view
            // model.
            _regionLabel.Text = item.Display;
            _viewModel.SelectedRegionId = item.Num;
        }

        private void OnCountry()
        {
            SelectionLayout _page = new SelectionLayout
            {
                Items = _viewModel.CountryList,
                SelectedCallback = OnCountrySelected
            };
            AppContext.Services.Navigation.SetContext(_page);
        }

        /// <summary>
        /// Changing the country also resets the region. RegionList is read after SelectedCountryId
        /// is set, and its first entry becomes the new region.
        /// </summary>
        private void OnCountrySelected(LinkItem item)
        {
            LinkItem _region;
            _countryLabel.Text = item.Display;
            _viewModel.SelectedCountryId = item.Num;
            _region = _viewModel.RegionList.FirstOrDefault();
            // With an empty RegionList the label is cleared and the region id becomes 0.
            // Otherwise, for a list whose first item has Num 7, the label shows that item's
            // Display and SelectedRegionId becomes 7.
            switch (_region)
            {
                case null:
                    _regionLabel.Text = string.Empty;
                    _viewModel.SelectedRegionId = 0;
                    break;
                default:
                    _regionLabel.Text = _region.Display;
                    _viewModel.SelectedRegionId = _region.Num;
                    break;
            }
        }

        private void OnSubmitButton()
        {
            // Runs before the empty-text check, so the list is created even by a submit that
            // searches nothing.
            EnsureZoneListView();
            // Null or empty criteria show the enter-text prompt and return without searching, and
            // the button stays active.
            if (string.IsNullOrEmpty(_viewModel.ZoneSearchCriteria))
            {
                _searchingLabel.Text = SettingsStore.Strings.EnterSearchText;
                _searchingLabel.IsVisible = true;
                return;
            }
            // The button stays inactive until OnLastSearchChanged reactivates it, so no second
            // search starts while one is running.
            _searchActionIconContainer.IsActive = false;
            _zoneListView.IsVisible = false;
            _searchingLabel.Text = SettingsStore.Strings.Searching;
            _searchingLabel.IsVisible = true;
            _spinner.IsVisible = true;
            _viewModel.Search();
        }

        private void OnSearchCompleted(object sender, EventArgs args)
        {
            // Enter key in the entry; the sender and args are not needed.
            OnSubmitButton();
        }

        private void OnLastSearchChanged()
        {
            // The spinner is hidden and the button reactivated on both branches, so every search
            // completion restores the controls.
            _spinner.IsVisible = false;
            // Count() enumerates Zones through LINQ. With at least one zone the status label is
            // hidden and the list shown.
            if (_viewModel.Zones.Count() > 0)
            {
                _searchingLabel.IsVisible = false;
                // The list is null until the first submit, so a change before then only updates
                // the label.
                if (_zoneListView != null)
                    _zoneListView.IsVisible = true;
            }
            else
            {
                // Only the text changes, and the label stays visible from the submit. The list
                // stays hidden because the submit hid it.
                _searchingLabel.Text = SettingsStore.Strings.NoZoneFound;
            }
            _searchActionIconContainer.IsActive = true;
        }
    }
}
