/*
 * Builds and drives a chat screen: a header with back, room image, room name, room-options and
 * close controls, a text entry with send and more buttons, a connection-status strip with a
 * reconnect button, and a message list, with three full-screen overlays stacked above it.
 * ActivateChat builds all of this once, on its first call, against the shared messaging view
 * model; later calls only show the page again. From then on the page reacts to view-model property
 * changes through PropertyBinder. A room-key change clears the list and disables send, room
 * initialisation fills the list and re-enables send, and connection status toggles the reconnect
 * strip. User actions go back to the view model as method calls, such as sending text, reloading
 * the room or choosing a country or region room.
 */
namespace App {
    using System;
    using Xamarin.Forms;

    /// <summary>
    /// Derives from AbsoluteLayout so the main grid and the overlay views can all be placed at full
    /// size on top of one another. Every control field below stays null until BuildLayout runs from
    /// the first ActivateChat call.
    /// </summary>
    internal class ChatPage : AbsoluteLayout {
        
        /// <summary>
        /// The shared messaging view model taken from AppContext.GameState. It is also the
        /// BindingContext, so the SetBinding paths in BuildLayout resolve against it.
        /// </summary>
        private MessagingViewModel _viewModel;
        
        /// <summary>
        /// Routes view-model property-change notifications to the update methods registered in
        /// BindViewModel.
        /// </summary>
        private PropertyBinder _binder;
        
        private Grid _headerGrid;
        
        private ActionButton _roomOptionsButton;
        
        private LimitedEntry _messageEntry;
        
        private ActionButton _sendButton;
        
        private ActionButton _moreButton;
        
        private CachedImageView _roomImage;
        
        private Label _roomNameLabel;
        
        private ThemedLabel _roomStatusLabel;
        
        private ActionButton _reconnectButton;
        
        private Grid _reconnectGrid;
        
        private SpinnerView _spinner;
        
        private Label _noMessagesLabel;
        
        private ListView _messageList;
        
        /// <summary>
        /// Full key of the room whose header was last drawn by UpdateRoomHeader. OnRoomKeyChanged
        /// compares against it so the header is not redrawn for the same room. It stays null until
        /// a current room exists.
        /// </summary>
        private string _loadedRoomKey;
        
        /// <summary>
        /// Set on the first ActivateChat call so layout building and binding happen only once, even
        /// though the page is shown many times.
        /// </summary>
        private bool _initialized;
        
        /// <summary>
        /// Overlay views created hidden in BuildLayout. GetCurrentNavPage reads their visibility to
        /// report which sub-page is in front.
        /// </summary>
        private ChatPage2 _composePage;
        
        private ChatRoomInfoView _roomInfoView;
        
        private ChatPanel _chatPanel;
        
        internal ChatPage() {
        }
        
        /// <summary>
        /// The order inside the block matters. _viewModel must be set before BuildLayout, which
        /// reads its selected colours for the entry, and before the binder is created. BuildLayout
        /// must run before BindViewModel and UpdateRoomHeader, because both touch controls it
        /// creates. The visibility and navigation steps run on every call, including after GoBack
        /// has hidden the page.
        /// </summary>
        internal void ActivateChat() {
            if ((_initialized != true)) {
                _initialized = true;
                _viewModel = AppContext.GameState.CommCenter;
                this.BindingContext = _viewModel;
                _binder = new PropertyBinder(_viewModel);
                this.BuildLayout();
                this.BindViewModel();
                this.UpdateRoomHeader();
            }
            base.IsVisible = true;
            AppContext.Services.Navigation.ShowPage(Zennorio.Client.Events.NavPages.Chat);
        }
        
        /// <summary>
        /// Only valid after ActivateChat has built the overlays. The compose page is checked first,
        /// so if both overlays were visible the result would be Wire_Compose; with neither visible
        /// it is Chat.
        /// </summary>
        internal Zennorio.Client.Events.NavPages GetCurrentNavPage() {
            if ((_composePage.IsVisible == true)) {
                return Zennorio.Client.Events.NavPages.Wire_Compose;
            }
            else {
                if ((_roomInfoView.IsVisible == true)) {
                    return Zennorio.Client.Events.NavPages.Chat_RoomInfo;
                }
                else {
                    return Zennorio.Client.Events.NavPages.Chat;
                }
            }
        }
        
        /// <summary>
        /// Root grid rows, top to bottom: 0 is a 50-unit header, 1 the entry row, 2 the reconnect
        /// strip, 3 a divider image, 4 the spinner, 5 the empty-list label and 6 the message list,
        /// which takes all remaining height. After the grid, the room-info view, compose page and
        /// chat panel are added at full size in that order, so a later one draws above an earlier
        /// one. All three start hidden.
        /// </summary>
        private void BuildLayout() {
            Grid rootGrid;
            AbsoluteLayout headerBackground;
            Grid entryGrid;
            this.BackgroundColor = Color.Black;
            this.GestureRecognizers.Add(new TapGestureRecognizer() {
                    Command = new RelayCommand(StringTable.GetString(4103), new Action(this.OnBackgroundTapped), default(Func<object, bool>), default(Action<Exception>))});
            rootGrid = new Grid() {
                    RowSpacing = 0};
            rootGrid.ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() {
                            Width = new GridLength(1, GridUnitType.Star)}};
            rootGrid.RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition() {
                            Height = new GridLength(50, GridUnitType.Absolute)},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = new GridLength(1, GridUnitType.Star)}};
            _headerGrid = new Grid() {
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0};
            _headerGrid.RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition() {
                            Height = new GridLength(50, GridUnitType.Absolute)}};
            // Header columns are back (50), room image (50), room name (fills the rest), options
            // (30) and settings (40). UpdateRoomHeader changes column 1 to 0 width to collapse the
            // image slot when a room has no image.
            _headerGrid.ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() {
                            Width = new GridLength(50, GridUnitType.Absolute)},
                    new ColumnDefinition() {
                            Width = new GridLength(50, GridUnitType.Absolute)},
                    new ColumnDefinition() {
                            Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition() {
                            Width = new GridLength(30, GridUnitType.Absolute)},
                    new ColumnDefinition() {
                            Width = new GridLength(40, GridUnitType.Absolute)}};
            CachedImageView headerImage = new CachedImageView(true) {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Aspect = Aspect.Fill,
                    ImageKind = Zennorio.Client.Enums.ImageEnum.BG_BLUE_LG};
            headerBackground = new AbsoluteLayout();
            headerBackground.Children.Add(headerImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // The background spans columns 0 to 5 and row 0 to 1, which covers all five header
            // columns behind the buttons.
            _headerGrid.Children.Add(headerBackground, 0, 5, 0, 1);
            ActionButton backButton = new ActionButton() {
                    BordersVisible = false,
                    HorizontalOptions = LayoutOptions.Start,
                    OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                    Content = new CachedImageView(false) {
                            ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_DOUBLE_ARROW,
                            HeightRequest = 20,
                            WidthRequest = 20,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center},
                    ClickCommand = new RelayCommand(StringTable.GetString(4108), new Action(this.GoBack), default(Func<object, bool>), default(Action<Exception>))};
            _headerGrid.Children.Add(backButton, 0, 0);
            _roomImage = new CachedImageView(false) {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center};
            _headerGrid.Children.Add(_roomImage, 1, 0);
            _roomNameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _roomNameLabel.VerticalOptions = LayoutOptions.Center;
            _roomNameLabel.VerticalTextAlignment = TextAlignment.Center;
            _roomNameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            _headerGrid.Children.Add(_roomNameLabel, 2, 0);
            _roomOptionsButton = new HelpIconButton() {
                    ClickCommand = new RelayCommand(StringTable.GetString(4116), new Action(this.OnRoomOptionsClicked), default(Func<object, bool>), default(Action<Exception>))};
            _headerGrid.Children.Add(_roomOptionsButton, 3, 0);
            // Despite its settings icon, this button runs OnCloseClicked, which closes all
            // navigation.
            ActionButton settingsButton = new ActionButton() {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                    Content = new CachedImageView(false) {
                            ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_MENU_SETTINGS,
                            HeightRequest = 25,
                            WidthRequest = 25,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center},
                    ClickCommand = new RelayCommand(StringTable.GetString(5108), new Action(this.OnCloseClicked), default(Func<object, bool>), default(Action<Exception>))};
            _headerGrid.Children.Add(settingsButton, 4, 0);
            rootGrid.Children.Add(_headerGrid, 0, 0);
            entryGrid = new Grid() {
                    Margin = new Thickness(5),
                    RowSpacing = 0,
                    ColumnSpacing = 0};
            // Entry grid: 1-unit rows above and below the auto-height entry row, and columns for
            // the more button (40), a 1-unit line, the entry (fills the rest) and the send button
            // (54).
            entryGrid.RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition() {
                            Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition() {
                            Height = GridLength.Auto},
                    new RowDefinition() {
                            Height = new GridLength(1, GridUnitType.Absolute)}};
            entryGrid.ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() {
                            Width = new GridLength(40, GridUnitType.Absolute)},
                    new ColumnDefinition() {
                            Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition() {
                            Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition() {
                            Width = new GridLength(54, GridUnitType.Absolute)}};
            // Hidden until OnChatRoomInitialized first shows it; no other method in this class
            // hides it again.
            _moreButton = new ActionButton() {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                    Content = new CachedImageView(false) {
                            ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_COM_MORE},
                    Padding = new Thickness(10),
                    ClickCommand = new RelayCommand(StringTable.GetString(5105), new Action(this.OpenCompose), default(Func<object, bool>), default(Action<Exception>)),
                    IsVisible = false};
            entryGrid.Children.Add(_moreButton, 0, 1, 0, 3);
            // These three 1-unit BoxViews draw lines along the top (row 0, columns 1 to 2), the
            // bottom (row 2, columns 1 to 2) and the left edge (column 1, all rows) of the entry
            // area.
            entryGrid.Children.Add(new BoxView() {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)}, 1, 3, 0, 1);
            entryGrid.Children.Add(new BoxView() {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)}, 1, 3, 2, 3);
            entryGrid.Children.Add(new BoxView() {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)}, 1, 2, 0, 3);
            // Colours start from the view model's current selection. UpdateEntryBackground and
            // UpdateEntryForeground reapply them when the selection changes. The entry accepts at
            // most 140 characters.
            _messageEntry = new LimitedEntry() {
                    BackgroundColor = Xamarin.Forms.Color.FromHex(_viewModel.SelectedBackgroundColor.Value),
                    TextColor = Xamarin.Forms.Color.FromHex(_viewModel.SelectedForegroundColor.Value),
                    MaxCharacters = 140};
            _messageEntry.Completed += new System.EventHandler(this.OnEntryCompleted);
            _messageEntry.Placeholder = SettingsStore.Instance.Value37.ToUpper();
            _messageEntry.VerticalOptions = LayoutOptions.Center;
            _messageEntry.HorizontalOptions = LayoutOptions.Fill;
            entryGrid.Children.Add(_messageEntry, 2, 1);
            _sendButton = new ActionButton() {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                    Content = new CachedImageView(false) {
                            ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_SEND},
                    ClickCommand = new RelayCommand(StringTable.GetString(4140), new Action(this.SendMessage), default(Func<object, bool>), default(Action<Exception>))};
            entryGrid.Children.Add(_sendButton, 3, 4, 0, 3);
            rootGrid.Children.Add(entryGrid, 0, 1);
            // Hidden at first. UpdateConnectionStatus shows it on Disconnected and hides it only
            // on Connected.
            _reconnectGrid = new Grid() {
                    Margin = new Thickness(10, 0, 5, 5),
                    IsVisible = false};
            _reconnectGrid.RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition() {
                            Height = GridLength.Auto}};
            _reconnectGrid.ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() {
                            Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition() {
                            Width = GridLength.Auto}};
            _roomStatusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _roomStatusLabel.HorizontalTextAlignment = TextAlignment.Center;
            _roomStatusLabel.VerticalTextAlignment = TextAlignment.Center;
            _roomStatusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MessagingViewModel>(vm => vm.RoomStatusText), BindingMode.Default, default(IValueConverter), default(string));
            _reconnectGrid.Children.Add(_roomStatusLabel, 0, 0);
            _reconnectButton = new ActionButton() {
                    HeightRequest = 30,
                    Content = SettingsStore.Instance.Setting57Text,
                    ClickCommand = new RelayCommand(StringTable.GetString(4127), new Action(this.Reconnect), default(Func<object, bool>), default(Action<Exception>))};
            _reconnectGrid.Children.Add(_reconnectButton, 1, 0);
            rootGrid.Children.Add(_reconnectGrid, 0, 2);
            rootGrid.Children.Add(new CachedImageView(false) {
                    ImageKind = Zennorio.Client.Enums.ImageEnum.DIVIDER1,
                    Aspect = Aspect.AspectFill}, 0, 3);
            _spinner = new SpinnerView();
            // The spinner's visibility follows the view model's ShowRoomStatusText flag rather
            // than a property of its own.
            _spinner.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MessagingViewModel>(vm => vm.ShowRoomStatusText), BindingMode.Default, default(IValueConverter), default(string));
            rootGrid.Children.Add(_spinner, 0, 4);
            _noMessagesLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue19, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _noMessagesLabel.Margin = new Thickness(5, 5);
            _noMessagesLabel.HorizontalTextAlignment = TextAlignment.Center;
            _noMessagesLabel.IsVisible = false;
            rootGrid.Children.Add(_noMessagesLabel, 0, 5);
            // RecycleElement reuses RoomCell instances across items, and HasUnevenRows lets each
            // message row size to its own content. ItemsSource is left unset until a room is
            // initialised.
            _messageList = new ListView(Xamarin.Forms.ListViewCachingStrategy.RecycleElement) {
                    Margin = new Thickness(10, 0, 5, 5),
                    HasUnevenRows = true,
                    BackgroundColor = Color.Transparent,
                    SeparatorVisibility = SeparatorVisibility.None,
                    ItemTemplate = new DataTemplate(typeof(RoomCell))};
            _messageList.ItemTapped += new System.EventHandler<ItemTappedEventArgs>(this.OnItemTapped);
            rootGrid.Children.Add(_messageList, 0, 6);
            this.Children.Add(rootGrid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            _roomInfoView = new ChatRoomInfoView();
            _roomInfoView.IsVisible = false;
            this.Children.Add(_roomInfoView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            _composePage = new ChatPage2() {
                    IsVisible = false};
            this.Children.Add(_composePage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            _chatPanel = new ChatPanel() {
                    IsVisible = false};
            this.Children.Add(_chatPanel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }
        
        /// <summary>
        /// Clears the selection right after each tap, so a tapped row does not stay selected.
        /// </summary>
        private void OnItemTapped(object sender, ItemTappedEventArgs e) {
            ((ListView)(sender)).SelectedItem = default(object);
        }
        
        private void OnBackgroundTapped() {
        }
        
        /// <summary>
        /// Pressing return in the entry sends only while the send button is active. That state is
        /// switched off on a room change or a lost connection and switched back on by room
        /// initialisation or reconnection.
        /// </summary>
        private void OnEntryCompleted(object sender, System.EventArgs e) {
            if ((_sendButton.IsActive == true)) {
                this.SendMessage();
            }
        }
        
        /// <summary>
        /// Each registration ties one view-model property to one update method. For example, a
        /// change to CurrentFullRoomKey runs OnRoomKeyChanged, and a change to
        /// ChatHubConnectionStatus runs UpdateConnectionStatus.
        /// </summary>
        private void BindViewModel() {
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.SelectedBackgroundColor), new Action(this.UpdateEntryBackground), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.SelectedForegroundColor), new Action(this.UpdateEntryForeground), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastChatRoomInitUtc), new Action(this.OnChatRoomInitialized), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastMessageListChangeUtc), new Action(this.UpdateEmptyState), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.LastMessageSelectedUtc), new Action(this.OnMessageSelected), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.CurrentFullRoomKey), new Action(this.OnRoomKeyChanged), true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.ChatHubConnectionStatus), new Action(this.UpdateConnectionStatus), true);
        }
        
        /// <summary>
        /// Does nothing while there is no current room, and then _loadedRoomKey is left unchanged.
        /// Otherwise it records the loaded key, marks a walkthrough step when the lower-cased room
        /// key matches a string-table entry, and then sets up the image slot, the name colour, the
        /// name text and the options button.
        /// </summary>
        private void UpdateRoomHeader() {
            ChatRoom currentRoom = _viewModel.CurrentRoom;
            if ((currentRoom != null)) {
                _loadedRoomKey = _viewModel.CurrentFullRoomKey;
                if ((_viewModel.CurrentRoom.RoomKey.ToLower() == StringTable.GetString(4132))) {
                    AppContext.Tutorial.Walkthrough.MarkStepDone(Zennorio.Client.Enums.WalkthroughEnum.NewPlayerChatSelectNewPlayersRoom);
                }
                // A non-blank image URL widens column 1 to 50 and shows the image. A blank or
                // whitespace URL collapses the column to 0 so the name label moves left.
                if ((string.IsNullOrWhiteSpace(_viewModel.CurrentRoom.ImageUrl) == false)) {
                    _headerGrid.ColumnDefinitions[1].Width = new GridLength(50, GridUnitType.Absolute);
                    _roomImage.ImageUri = _viewModel.CurrentRoom.ImageUrl;
                    _roomImage.IsVisible = true;
                }
                else {
                    _headerGrid.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Absolute);
                    _roomImage.ImageKind = Zennorio.Client.Enums.ImageEnum.None;
                    _roomImage.IsVisible = false;
                }
                if ((_viewModel.CurrentRoom.IsPublic == true)) {
                    _roomNameLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
                    PostView.DebugMode = true;
                }
                else {
                    _roomNameLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                    PostView.DebugMode = false;
                }
                _roomNameLabel.Text = _viewModel.CurrentRoom.Name;
                // The options button is shown for private rooms and for country or region rooms.
                // For example, a public room that is neither country nor region hides it, while a
                // public country room shows it.
                if (((_viewModel.CurrentRoom.IsPublic == false) 
                            || (_viewModel.CurrentRoom.IsCountry == true) 
                            || (_viewModel.CurrentRoom.IsRegion == true))) {
                    _roomOptionsButton.IsVisible = true;
                }
                else {
                    _roomOptionsButton.IsVisible = false;
                }
            }
        }
        
        /// <summary>
        /// Reloads the current room by its full key, which is the same call that loads a room
        /// normally.
        /// </summary>
        private void Reconnect() {
            _viewModel.loadChatRoom(_viewModel.CurrentFullRoomKey);
        }
        
        /// <summary>
        /// Passes the current draft and a callback to the compose overlay, so text edited there can
        /// be written back into the entry through SetEntryText.
        /// </summary>
        private void OpenCompose() {
            _composePage.Initialize(_messageEntry.Text, new System.Action<string>(this.SetEntryText));
        }
        
        private void SetEntryText(string text) {
            _messageEntry.Text = text;
        }
        
        /// <summary>
        /// Reads SelectedChatRoom, not CurrentRoom. Country is tested first, so a room flagged as
        /// both country and region opens the country list. Country and region rooms open a
        /// selection list through the navigation service. Any other room opens the room-info
        /// overlay.
        /// </summary>
        private void OnRoomOptionsClicked() {
            if ((_viewModel.SelectedChatRoom.IsCountry == true)) {
                SelectionLayout countrySelector = new SelectionLayout() {
                    Items = _viewModel.CountryList,
                    SelectedCallback = new System.Action<LinkItem>(this.OnCountrySelected)};
                AppContext.Services.Navigation.SetContext(countrySelector);
                return;
            }
            if ((_viewModel.SelectedChatRoom.IsRegion == true)) {
                SelectionLayout regionSelector = new SelectionLayout() {
                    Items = _viewModel.RegionList,
                    SelectedCallback = new System.Action<LinkItem>(this.OnRegionSelected)};
                AppContext.Services.Navigation.SetContext(regionSelector);
                return;
            }
            _roomInfoView.OnAppearing();
        }
        
        /// <summary>
        /// Shows the chosen name in the header at once, before the room switch. The id must be
        /// stored before selectCountryRoom runs, since that call takes no argument.
        /// </summary>
        private void OnCountrySelected(LinkItem item) {
            _roomNameLabel.Text = item.Display;
            _viewModel.SelectedCountryId = item.Num;
            _viewModel.selectCountryRoom();
        }
        
        /// <summary>
        /// Same pattern as the country case: label first, then the id, then the room switch.
        /// </summary>
        private void OnRegionSelected(LinkItem item) {
            _roomNameLabel.Text = item.Display;
            _viewModel.SelectedRegionId = item.Num;
            _viewModel.selectRegionRoom();
        }
        
        private void OnCloseClicked() {
            AppContext.Services.Navigation.CloseAll();
        }
        
        /// <summary>
        /// The entry is cleared before the null or empty check, so an empty send still leaves a
        /// blank entry. Whitespace-only text passes IsNullOrEmpty and is sent.
        /// </summary>
        private void SendMessage() {
            System.String messageText = _messageEntry.Text;
            _messageEntry.Text = string.Empty;
            if ((string.IsNullOrEmpty(messageText) != true)) {
                _viewModel.sendChatMessageText(messageText);
            }
        }
        
        /// <summary>
        /// Hides this page after clearing the room key. A later ActivateChat makes it visible again
        /// without rebuilding it.
        /// </summary>
        private void GoBack() {
            AppContext.Services.Navigation.ShowPage(Zennorio.Client.Events.NavPages.ComCenter);
            _viewModel.clearCurrentRoomKey();
            base.IsVisible = false;
        }
        
        private void UpdateEntryBackground() {
            _messageEntry.BackgroundColor = Xamarin.Forms.Color.FromHex(_viewModel.SelectedBackgroundColor.Value);
        }
        
        private void UpdateEntryForeground() {
            _messageEntry.TextColor = Xamarin.Forms.Color.FromHex(_viewModel.SelectedForegroundColor.Value);
        }
        
        /// <summary>
        /// Runs when the view model reports a room initialisation. It points the list at the room's
        /// message collection and enables sending, which undoes the reset done by OnRoomKeyChanged.
        /// </summary>
        private void OnChatRoomInitialized() {
            _messageList.ItemsSource = _viewModel.CurrentRoomMessagesCollection;
            _sendButton.IsActive = true;
            _moreButton.IsVisible = true;
        }
        
        /// <summary>
        /// Skips the update while the collection is null. Otherwise the empty label shows exactly
        /// when the collection has zero items.
        /// </summary>
        private void UpdateEmptyState() {
            if ((_viewModel.CurrentRoomMessagesCollection != default(object))) {
                _noMessagesLabel.IsVisible = (_viewModel.CurrentRoomMessagesCollection.Count == 0);
            }
        }
        
        private void OnMessageSelected() {
            _chatPanel.Initialize();
        }
        
        /// <summary>
        /// Any key change, including one to null, detaches the list, hides the empty label and
        /// disables send until OnChatRoomInitialized runs. The header is redrawn only for a
        /// non-null key that differs from _loadedRoomKey. A cleared key leaves the old header in
        /// place.
        /// </summary>
        private void OnRoomKeyChanged() {
            _messageList.ItemsSource = null;
            _noMessagesLabel.IsVisible = false;
            _sendButton.IsActive = false;
            if ((_viewModel.CurrentFullRoomKey != default(string))) {
                if ((_loadedRoomKey != _viewModel.CurrentFullRoomKey)) {
                    this.UpdateRoomHeader();
                }
            }
        }
        
        /// <summary>
        /// Disconnected disables send, enables reconnect and shows the strip. Connecting disables
        /// both buttons but leaves the strip as it was. Connected hides the strip and re-enables
        /// send unless the view model is waiting for a response. Any other status value changes
        /// nothing.
        /// </summary>
        private void UpdateConnectionStatus() {
            if ((_viewModel.ChatHubConnectionStatus == Zennorio.Client.Enums.ChatConnectionStatusEnum.Disconnected)) {
                _sendButton.IsActive = false;
                _reconnectButton.IsActive = true;
                _reconnectGrid.IsVisible = true;
            }
            else {
                if ((_viewModel.ChatHubConnectionStatus == Zennorio.Client.Enums.ChatConnectionStatusEnum.Connecting)) {
                    _sendButton.IsActive = false;
                    _reconnectButton.IsActive = false;
                }
                else {
                    if ((_viewModel.ChatHubConnectionStatus == Zennorio.Client.Enums.ChatConnectionStatusEnum.Connected)) {
                        _reconnectGrid.IsVisible = false;
                        if ((_viewModel.WaitingForResponse != true)) {
                            _sendButton.IsActive = true;
                        }
                    }
                }
            }
        }
    }
}
