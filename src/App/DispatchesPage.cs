/*
 * Shows the dispatches held by the shared messaging view model, with a filter picker, a refresh
 * button, a multi-select mode for bulk deletion and an overlay for searching players. Nothing is
 * built until the first OnAppearing call. That call takes the view model from the game state,
 * builds the views and wires property callbacks; later calls only refresh stale data, mark
 * dispatches read and show the page again. User actions are passed on to view model methods, and
 * the view model's property changes come back through the binder to the filter label, spinner and
 * list. Tapping a dispatch either toggles its check mark in selection mode or opens a shared
 * detail view.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections;
using Xamarin.Forms;

namespace App {
    internal class DispatchesPage : AbsoluteLayout {
        private MessagingViewModel viewModel;
        /// <summary>
        /// Created in OnAppearing from the view model; BindViewModel uses it to run the update
        /// methods when the view model's properties change.
        /// </summary>
        private PropertyBinder binder;
        private Label filterLabel;
        private ListView dispatchList;
        private CachedImageView divider;
        private SpinnerView spinner;
        private ActionButton selectModeButton;
        private CachedImageView selectModeImage;
        private PlayerSearchPage playerSearch;
        private DispatchDetailView detailView;
        /// <summary>
        /// Guards the one-time setup in OnAppearing, so the layout and bindings are built once
        /// however often the page appears.
        /// </summary>
        private bool initialized = false;
        internal DispatchesPage() {
        }

        /// <summary>
        /// Runs every time the page is shown. The first call must set viewModel before BuildLayout,
        /// because BuildLayout reads SelectedFilter and FilteredDispatches from it. The binder must
        /// also exist before BindViewModel registers callbacks on it.
        /// </summary>
        internal void OnAppearing() {
            if (!this.initialized) {
                this.initialized = true;
                this.viewModel = AppContext.GameState.CommCenter;
                this.binder = new PropertyBinder(this.viewModel);
                this.BuildLayout();
                this.BindViewModel();
            }
            // The view model decides whether its data is stale, so a repeat visit may or may not
            // start a request.
            this.viewModel.refreshDispatchesIfStale();
            // Matches the spinner to the current refresh state right away, since a refresh may
            // already be running when the page appears.
            this.spinner.IsVisible = this.viewModel.IsRefreshingDispatches;
            // Stores the current UTC time as an ISO string, so this visit counts as the last read
            // of the dispatches.
            AppContext.Services.Profile.Settings.DispatchesLastReadUtcStructured = DateTimeHelper.ToIsoString(DateTime.UtcNow);
            AppContext.Services.Profile.ClearFormations();
            this.viewModel.HasUnreadDispatches = false;
            this.IsVisible = true;
            // HideOnNavigate is passed as the result callback, so the page hides itself when
            // navigation reports a result.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.Wire, this, new Action<int>(this.HideOnNavigate));
        }

        private void BuildLayout() {
            this.BackgroundColor = Color.Black;
            Grid mainGrid = new Grid();
            mainGrid.Padding = new Thickness(10.0d, 40.0d, 10.0d, 0.0d);
            mainGrid.RowSpacing = 0.0d;
            // One star column gives every row the full width; the five rows hold the header,
            // filter or selection bar, divider, spinner and list.
            mainGrid.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = new GridLength(1.0d, GridUnitType.Star) } };
            mainGrid.RowDefinitions = new RowDefinitionCollection() {
                new RowDefinition() { Height = GridLength.Auto },
                new RowDefinition() { Height = new GridLength(70.0d, GridUnitType.Absolute) },
                new RowDefinition() { Height = GridLength.Auto },
                new RowDefinition() { Height = GridLength.Auto },
                new RowDefinition() { Height = new GridLength(1.0d, GridUnitType.Star) }
            };
            // This box is almost, but not fully, transparent. Its tap gesture sends taps on the
            // upper area to OnHeaderTapped.
            BoxView boxView = new BoxView() { Color = Color.FromRgba(0.0d, 0.0d, 0.0d, 0.01d) };
            boxView.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new RelayCommand("reloadDispatches", new Action<object>(this.OnHeaderTapped)) });
            // The arguments are left, right, top and bottom, so the box covers column 0 and rows 0
            // to 3, everything above the list.
            mainGrid.Children.Add(boxView, 0, 1, 0, 4);
            Grid headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25.0d, GridUnitType.Absolute) });
            // Header columns: a 25-unit icon, a star-sized title, then two 40-unit slots for the
            // selection toggle and the refresh button.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(25.0d, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40.0d, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40.0d, GridUnitType.Absolute) });
            CachedImageView headerImage = ImageFactory.CreateImage(ImageEnum.ICN_COM_MESSAGE, false);
            headerGrid.Children.Add(headerImage, 0, 0);
            Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting35Text2.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(titleLabel, 1, 0);
            // Starts at opacity 0.3, the same value ToggleSelectionMode uses when selection mode
            // is off.
            this.selectModeImage = new CachedImageView(false) {
                ImageKind = ImageEnum.ICN_CHECKMARK_SM,
                Opacity = 0.3d,
                Margin = new Thickness(5.0d, 3.0d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            this.selectModeButton = new ActionButton() {
                Content = this.selectModeImage,
                ClickCommand = new RelayCommand("dasdasfsdgaf", new Action(this.ToggleSelectionMode))
            };
            headerGrid.Children.Add(this.selectModeButton, 2, 0);
            ActionButton refreshButton = new ActionButton();
            refreshButton.BordersVisible = false;
            refreshButton.OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            refreshButton.Content = new CachedImageView(false) {
                ImageKind = ImageEnum.BTN_REFRESH
            };
            refreshButton.ClickCommand = new RelayCommand("Dasdfs", new Action(this.RequestDispatches));
            headerGrid.Children.Add(refreshButton, 3, 0);
            mainGrid.Children.Add(headerGrid, 0, 0);
            // The three rows are 1, 28 and 1 units high, so the outer rows serve as top and bottom
            // border lines around the 28-unit content row.
            Grid filterGrid = new Grid() { RowSpacing = 10.0d, ColumnSpacing = 10.0d };
            filterGrid.Padding = new Thickness(0.0d, 10.0d);
            filterGrid.BackgroundColor = Color.FromRgba(0.0d, 0.0d, 0.0d, 0.001d);
            filterGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0d, GridUnitType.Absolute) });
            filterGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28.0d, GridUnitType.Absolute) });
            filterGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0d, GridUnitType.Absolute) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0d, GridUnitType.Absolute) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0d, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60.0d, GridUnitType.Absolute) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0d, GridUnitType.Absolute) });
            // These four 1-unit boxes frame columns 1 to 4: top line in row 0, bottom line in row
            // 2, left edge in column 1, right edge in column 4. The caption in column 0 stays
            // outside the frame.
            filterGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 5, 0, 1);
            filterGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 5, 2, 3);
            filterGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 2, 0, 3);
            filterGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 4, 5, 0, 3);
            Label filterCaption = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.ConfigValue73.ToUpper(), ":"), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            filterGrid.Children.Add(filterCaption, 0, 1);
            // The first text comes from SelectedFilter; after that, UpdateFilterLabel keeps it
            // current.
            this.filterLabel = LabelFactory.CreateNamedLabel(this.viewModel.SelectedFilter.Display, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
            this.filterLabel.LineBreakMode = LineBreakMode.TailTruncation;
            filterGrid.Children.Add(this.filterLabel, 2, 1);
            CachedImageView chevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            chevron.Rotation = 90.0d;
            chevron.HeightRequest = 15.0d;
            chevron.VerticalOptions = LayoutOptions.Center;
            chevron.HorizontalOptions = LayoutOptions.End;
            filterGrid.Children.Add(chevron, 3, 1);
            filterGrid.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new RelayCommand(StringTable.GetString(4300), new Action(this.ShowFilterPicker)) });
            // Visibility follows MessageListInSelectionMode passed through BindingConverter. The
            // select-all and delete rows below bind the same flag with no converter.
            filterGrid.SetBinding(IsVisibleProperty, PropertyNames.NameOf<MessagingViewModel>(vm => vm.MessageListInSelectionMode), BindingMode.OneWay, new BindingConverter());
            // The filter grid, select-all row and delete row all sit in row 1 and take turns
            // there, depending on selection mode.
            mainGrid.Children.Add(filterGrid, 0, 1);
            ImageLabelRow selectAllRow = new ImageLabelRow();
            selectAllRow.HeightRequest = 40.0d;
            selectAllRow.Text = SettingsStore.Instance.SettingText503.ToUpper();
            selectAllRow.Image = ImageEnum.ICN_CHECKMARK_SM;
            selectAllRow.HorizontalOptions = LayoutOptions.Start;
            selectAllRow.VerticalOptions = LayoutOptions.Center;
            selectAllRow.ClickCommand = new RelayCommand("ton", new Action(this.ToggleSelectAll));
            selectAllRow.SetBinding(IsVisibleProperty, PropertyNames.NameOf<MessagingViewModel>(vm => vm.MessageListInSelectionMode));
            mainGrid.Children.Add(selectAllRow, 0, 1);
            ImageLabelRow deleteRow = new ImageLabelRow() { HeightRequest = 40.0d };
            deleteRow.Text = SettingsStore.Instance.Setting33Text2.ToUpper();
            deleteRow.Image = ImageEnum.ICN_TRASH;
            // Aligned to the end, so it shares row 1 with the start-aligned select-all row without
            // the two overlapping.
            deleteRow.HorizontalOptions = LayoutOptions.End;
            deleteRow.VerticalOptions = LayoutOptions.Center;
            deleteRow.ClickCommand = new RelayCommand("dawdifshnifsdc", new Action(this.DeleteSelected));
            deleteRow.SetBinding(IsVisibleProperty, PropertyNames.NameOf<MessagingViewModel>(vm => vm.MessageListInSelectionMode));
            mainGrid.Children.Add(deleteRow, 0, 1);
            this.divider = new CachedImageView(false) {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            };
            mainGrid.Children.Add(this.divider, 0, 2);
            this.spinner = new SpinnerView() { IsVisible = false };
            mainGrid.Children.Add(this.spinner, 0, 3);
            // RecycleElement reuses DispatchCell instances as rows scroll, so a cell must take all
            // its state from its binding context.
            ListView listView = new ListView(ListViewCachingStrategy.RecycleElement);
            listView.HasUnevenRows = true;
            listView.BackgroundColor = Color.Transparent;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.ItemTemplate = new DataTemplate(typeof(DispatchCell));
            // Bound to the current FilteredDispatches instance; ReloadDispatchList rebinds it when
            // the view model replaces that collection.
            listView.ItemsSource = (IEnumerable)this.viewModel.FilteredDispatches;
            this.dispatchList = listView;
            this.dispatchList.ItemSelected += new EventHandler<SelectedItemChangedEventArgs>(this.OnDispatchSelected);
            mainGrid.Children.Add(this.dispatchList, 0, 4);
            // Proportional flags with the rectangle (0, 0, 1, 1) make the main grid fill the whole
            // page.
            this.Children.Add(mainGrid, new Rectangle(0.0d, 0.0d, 1.0d, 1.0d), AbsoluteLayoutFlags.All);
            ImageLabelRow backRow = new ImageLabelRow();
            backRow.HeightRequest = 30.0d;
            backRow.HorizontalOptions = LayoutOptions.Start;
            backRow.Image = ImageEnum.ICN_DOUBLE_ARROW;
            backRow.Text = SettingsStore.Instance.Value72.ToUpper();
            backRow.ClickCommand = new RelayCommand("refnfdbnfb", new Action(this.OnBackTapped));
            // Back row at the top-left corner at its natural size, drawn over the main grid's
            // 40-unit top padding.
            this.Children.Add(backRow, new Rectangle(0.0d, 0.0d, AutoSize, AutoSize), AbsoluteLayoutFlags.None);
            ImageLabelRow searchRow = new ImageLabelRow() {
                HeightRequest = 30.0d,
                Margin = new Thickness(0.0d, 0.0d, 10.0d, 0.0d)
            };
            searchRow.Text = SettingsStore.Instance.ConfigValue74.ToUpper();
            searchRow.Image = ImageEnum.ICN_COM_MESSAGE;
            searchRow.ClickCommand = new RelayCommand("Rndgsdf", new Action(this.ShowPlayerSearch));
            // PositionProportional with X = 1 pins the search row to the right edge. The 10-unit
            // right margin keeps it off that edge.
            this.Children.Add(searchRow, new Rectangle(1.0d, 0.0d, AutoSize, AutoSize), AbsoluteLayoutFlags.PositionProportional);
            // The search overlay fills the whole page and is added last, so it draws above
            // everything else while visible.
            this.playerSearch = new PlayerSearchPage(new Action<PlayerProfile>(this.OnPlayerSelected), true) {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                IsVisible = false,
                Padding = new Thickness(10.0d, 0.0d)
            };
            this.Children.Add(this.playerSearch, new Rectangle(0.0d, 0.0d, 1.0d, 1.0d), AbsoluteLayoutFlags.All);
        }

        private void OnHeaderTapped(object parameter) {
        }

        /// <summary>
        /// Setting SelectedItem back to null lets a tap on the same row raise ItemSelected again.
        /// </summary>
        private void OnDispatchSelected(object sender, SelectedItemChangedEventArgs args) {
            ((ListView)sender).SelectedItem = null;
            if (!(args.SelectedItem is Dispatch))
                return;
            Dispatch dispatch = (Dispatch)args.SelectedItem;
            // In selection mode a tap toggles the check mark, except for taps 500 ms or less after
            // the last accepted one. Example: taps at 0, 300 and 600 ms toggle, ignore, then
            // toggle. A LastSelectUtc of MinValue means no tap yet, so the first tap always
            // toggles.
            if (dispatch.InSelectionMode) {
                if (dispatch.LastSelectUtc != DateTime.MinValue) {
                    TimeSpan timeSpan = DateTime.UtcNow - dispatch.LastSelectUtc;
                    if (!(timeSpan.TotalMilliseconds > 500.0d))
                        return;
                }
                dispatch.LastSelectUtc = DateTime.UtcNow;
                dispatch.IsChecked = !dispatch.IsChecked;
                return;
            }
            // Outside selection mode the dispatch becomes the view model's selection before the
            // detail view is shown, so the view can read it during Initialize.
            this.viewModel.SelectedDispatch = dispatch;
            // The detail view is created on the first open and reused after that.
            if (this.detailView == null)
                this.detailView = new DispatchDetailView();
            AppContext.Services.Navigation.SetContext(this.detailView);
            this.detailView.Initialize();
        }

        private void BindViewModel() {
            this.BindingContext = this.viewModel;
            // Each callback updates one part of the view when its view model property changes.
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.SelectedFilter), new Action(this.UpdateFilterLabel), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.IsRefreshingDispatches), new Action(this.UpdateSpinner), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.FilteredDispatches), new Action(this.ReloadDispatchList), true);
        }

        private void ToggleSelectAll() {
            this.viewModel.toggleSelectAllDispatches();
        }

        private void DeleteSelected() {
            // With nothing selected, an error is shown and no dialog opens. Otherwise the count is
            // formatted into the confirmation text, and the answer goes to OnDeleteConfirmed.
            if (this.viewModel.SelectedMessageCount == 0) {
                AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.Setting34Text2, null);
            } else {
                AppContext.Services.Navigation.SetContext(new ConfirmDialog(string.Format(SettingsStore.Instance.Setting37Text2, this.viewModel.SelectedMessageCount.ToString()), SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, new Action<bool>(this.OnDeleteConfirmed)));
            }
        }

        private void ToggleSelectionMode() {
            // Opacity is chosen from the state before the toggle: leaving selection mode dims the
            // icon to 0.3, entering it shows the icon at full opacity.
            this.selectModeImage.Opacity = this.viewModel.MessageListInSelectionMode ? 0.3d : 1.0d;
            this.SetSelectionMode(!this.viewModel.MessageListInSelectionMode);
        }

        private void SetSelectionMode(bool enabled) {
            this.viewModel.setSelectionModeForDispatches(enabled);
        }

        private void RequestDispatches() {
            this.viewModel.requestDispatches();
        }

        private void ShowFilterPicker() {
            SelectionLayout picker = new SelectionLayout();
            // The picker calls OnFilterSelected with the chosen item, and its Num is then passed
            // to the view model.
            picker.Items = this.viewModel.DispatchFilterList;
            picker.SelectedCallback = new Action<LinkItem>(this.OnFilterSelected);
            AppContext.Services.Navigation.SetContext(picker);
        }

        private void OnFilterSelected(LinkItem item) {
            this.viewModel.setDispatchFilterByNum(item.Num);
        }

        private void ShowPlayerSearch() {
            // Initialize runs before the overlay is shown, on every open.
            this.playerSearch.Initialize();
            this.playerSearch.IsVisible = true;
        }

        private void HidePlayerSearch() {
            this.playerSearch.IsVisible = false;
        }

        private void OnPlayerSelected(PlayerProfile profile) {
            // A null profile returns early and leaves the search overlay open.
            if (profile == null)
                return;
            this.playerSearch.IsVisible = false;
            AppContext.Services.Navigation.ShowNotification(profile.PlayerId, profile.Codename, profile.ImageUrl, null);
        }

        private void OnBackTapped() {
            // The page's own hash code is passed to OpenPanel, and the page then hides itself the
            // same way a navigation result would.
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            this.HideOnNavigate(0);
        }

        /// <summary>
        /// The page argument is ignored; any navigation result hides the page.
        /// </summary>
        internal void HideOnNavigate(int page) {
            this.IsVisible = false;
        }

        private void UpdateFilterLabel() {
            this.filterLabel.Text = this.viewModel.SelectedFilter.Display;
        }

        private void UpdateSpinner() {
            this.spinner.IsVisible = this.viewModel.IsRefreshingDispatches;
        }

        /// <summary>
        /// Setting the source to null first makes the ListView rebind even if FilteredDispatches
        /// returns the same collection instance.
        /// </summary>
        private void ReloadDispatchList() {
            this.dispatchList.ItemsSource = (IEnumerable)null;
            this.dispatchList.ItemsSource = (IEnumerable)this.viewModel.FilteredDispatches;
        }

        private void OnDeleteConfirmed(bool confirmed) {
            // Runs before the confirmed check, so it happens on cancel too.
            AppContext.Services.Navigation.ScheduleLaunchCheck();
            if (!confirmed)
                return;
            // On confirmation the dispatches are refreshed. If selection mode is still on, it is
            // then left through ToggleSelectionMode, which also resets the icon's opacity.
            this.viewModel.refreshDispatches();
            if (!this.viewModel.MessageListInSelectionMode)
                return;
            this.ToggleSelectionMode();
        }
    }
}
