/*
 * Builds and drives the chat hub screen: a main grid with a header, news, a dispatch bar, a chat
 * room list and status widgets, plus three full-size overlay pages (chat, room view, dispatches)
 * that start hidden. OpenChat is the entry point; on its first call it takes the messaging view
 * model, builds the controls and only then binds view-model properties to handlers, because those
 * handlers touch the controls. Every call then requests fresh data and navigates to whichever
 * overlay is visible. Later view-model changes flow back through the binder to update the spinner,
 * news, dispatch button, invite status and room selection.
 */
using System;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;
namespace App
{
    internal class ChatHubLayout : Xamarin.Forms.AbsoluteLayout
    {
        /// <summary>
        /// Taken from AppContext.GameState.CommCenter on the first OpenChat call; BuildLayout reads
        /// its ChatRooms collection, so it must be set before the layout is built.
        /// </summary>
        private MessagingViewModel viewModel;
        /// <summary>
        /// Created on the first OpenChat call around viewModel; BindViewModel registers one handler
        /// per watched property name through it.
        /// </summary>
        private PropertyBinder binder;
        private Xamarin.Forms.StackLayout newsPanel;
        private Xamarin.Forms.Label inviteStatusLabel;
        private Xamarin.Forms.ListView chatRoomList;
        private SpinnerView spinner;
        private Xamarin.Forms.Grid dispatchGrid;
        private ActionButton dispatchButton;
        /// <summary>
        /// Static, so every instance shares this field and each BuildLayout call replaces it with a
        /// new page; NavigateToVisiblePage and the selection handlers use whichever page was built
        /// last.
        /// </summary>
        private static ChatPage chatPage;
        /// <summary>
        /// Static like chatPage; the invite-popup trigger calls UpdateRoomView on the most recently
        /// built instance.
        /// </summary>
        private static ChatRoomView chatRoomView;
        private DispatchesPage dispatchesPage;
        /// <summary>
        /// Guards the one-time setup in OpenChat; once set, later calls skip straight to reloading
        /// data and navigation.
        /// </summary>
        private bool initialized;
        internal ChatHubLayout()
        {
        }
        /// <summary>
        /// Setup order matters: viewModel, then binder, then BuildLayout, then BindViewModel,
        /// because the bound handlers reference controls that only exist after BuildLayout. The
        /// walkthrough step is marked done on every call, not only the first.
        /// </summary>
        internal void OpenChat(bool showDispatches, string roomKey)
        {
            if (!this.initialized)
            {
                this.initialized = true;
                this.viewModel = AppContext.GameState.CommCenter;
                this.binder = new PropertyBinder(this.viewModel);
                this.BuildLayout();
                this.BindViewModel();
            }
            this.LoadData();
            this.NavigateToVisiblePage();
            if (showDispatches)
            {
                this.ShowDispatches();
            }
            AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.NewPlayerChatOpenComCenter);
        }
        /// <summary>
        /// Picks a navigation target by checking the overlays in fixed priority: chat page first,
        /// then room view, then dispatches. If none is visible, no navigation happens and the main
        /// grid stays in view. It relies on BuildLayout having created all three overlays, which
        /// OpenChat ensures before calling it.
        /// </summary>
        private void NavigateToVisiblePage()
        {
            // The chat page supplies its own current nav page rather than a fixed one, unlike the
            // other two branches.
            if (ChatHubLayout.chatPage.IsVisible)
            {
                AppContext.Services.Navigation.ShowPage(ChatHubLayout.chatPage.GetCurrentNavPage());
                return;
            }
            if (ChatHubLayout.chatRoomView.IsVisible)
            {
                AppContext.Services.Navigation.ShowPage(NavPages.AcceptRoomInvite);
                return;
            }
            if (this.dispatchesPage.IsVisible)
            {
                AppContext.Services.Navigation.ShowPage(NavPages.Wire);
            }
        }
        /// <summary>
        /// Builds every control once. The main grid has eight Auto rows (0 to 7) and a ninth Star
        /// row (8), which gives the chat room list all remaining height. Rows 0 to 6 hold the
        /// header, divider, news, dispatch bar, rooms header, spinner and invite status; no child
        /// is placed in row 7.
        /// </summary>
        private void BuildLayout()
        {
            base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            Xamarin.Forms.Grid mainGrid = new Xamarin.Forms.Grid();
            mainGrid.Padding = new Thickness(10.0);
            mainGrid.RowSpacing = 0.0;
            mainGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
            });
            for (int row = 0; row < 8; row++)
            {
                mainGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
                {
                    Height = Xamarin.Forms.GridLength.Auto
                });
            }
            mainGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
            });

            // Header: a 25-unit icon column on each side of a Star title column, all in one
            // 25-unit-high row.
            Xamarin.Forms.Grid headerGrid = new Xamarin.Forms.Grid();
            headerGrid.Padding = new Thickness(0.0, 0.0, 0.0, 8.0);
            headerGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(25.0, GridUnitType.Absolute)
            });
            headerGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(25.0, GridUnitType.Absolute)
            });
            headerGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
            });
            headerGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(25.0, GridUnitType.Absolute)
            });
            CachedImageView messageIcon = ImageFactory.CreateImage(ImageEnum.ICN_COM_MESSAGE, false);
            headerGrid.Children.Add(messageIcon, 0, 0);
            Xamarin.Forms.Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value72.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(titleLabel, 1, 0);
            ActionButton settingsButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_MENU_SETTINGS,
                    HeightRequest = 25.0,
                    WidthRequest = 25.0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                },
                ClickCommand = new RelayCommand(StringTable.GetString(5006), new Action(this.OpenSettings), null, null)
            };
            headerGrid.Children.Add(settingsButton, 2, 0);
            mainGrid.Children.Add(headerGrid, 0, 0);

            mainGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            }, 0, 1);

            this.newsPanel = new Xamarin.Forms.StackLayout();
            this.newsPanel.Padding = new Thickness(0.0, 4.0);
            mainGrid.Children.Add(this.newsPanel, 0, 2);

            // Dispatch bar: 1-unit rows above and below a 30-unit content row. The Star column
            // holds the label, and the Auto column sizes to the button text.
            this.dispatchGrid = new Xamarin.Forms.Grid();
            this.dispatchGrid.Padding = new Thickness(0.0, 4.0);
            this.dispatchGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(1.0, GridUnitType.Absolute)
            });
            this.dispatchGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(30.0, GridUnitType.Absolute)
            });
            this.dispatchGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(1.0, GridUnitType.Absolute)
            });
            this.dispatchGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
            });
            this.dispatchGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = Xamarin.Forms.GridLength.Auto
            });
            // With the left, right, top, bottom overload, (0, 2, 0, 1) spans both columns of the
            // top 1-unit row, drawing a rule line; the next BoxView does the same for the bottom
            // row (2, 3).
            this.dispatchGrid.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 2, 0, 1);
            this.dispatchGrid.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 2, 2, 3);
            Xamarin.Forms.Label dispatchLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting35Text2.ToUpper(), NamedSize.Medium, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            dispatchLabel.VerticalOptions = LayoutOptions.Center;
            this.dispatchGrid.Children.Add(dispatchLabel, 0, 1);
            // The initial text here is the same text that ShowDispatches restores later;
            // OnDispatchButtonTextChanged replaces it with the view model's text.
            this.dispatchButton = new ActionButton
            {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.Value78.ToUpper(),
                VerticalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(4998), new Action(this.ShowDispatches), null, null)
            };
            this.dispatchGrid.Children.Add(this.dispatchButton, 1, 1);
            mainGrid.Children.Add(this.dispatchGrid, 0, 3);

            // Rooms header: a Star column for the label and a fixed 40-unit column for the refresh
            // button.
            Xamarin.Forms.Grid roomsHeaderGrid = new Xamarin.Forms.Grid();
            roomsHeaderGrid.Padding = new Thickness(0.0, 4.0);
            roomsHeaderGrid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition
            {
                Height = new Xamarin.Forms.GridLength(25.0, GridUnitType.Absolute)
            });
            roomsHeaderGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(1.0, GridUnitType.Star)
            });
            roomsHeaderGrid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition
            {
                Width = new Xamarin.Forms.GridLength(40.0, GridUnitType.Absolute)
            });
            Xamarin.Forms.Label roomsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value71.ToUpper(), NamedSize.Medium, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            roomsLabel.VerticalOptions = LayoutOptions.End;
            roomsHeaderGrid.Children.Add(roomsLabel, 0, 0);
            ActionButton refreshButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.BTN_REFRESH
                },
                ClickCommand = new RelayCommand(StringTable.GetString(5000), new Action(this.RefreshChatRooms), null, null)
            };
            roomsHeaderGrid.Children.Add(refreshButton, 1, 0);
            mainGrid.Children.Add(roomsHeaderGrid, 0, 4);

            // Shown by RefreshChatRooms and hidden again by OnChatRoomListChanged when the room
            // list change timestamp moves.
            this.spinner = new SpinnerView();
            mainGrid.Children.Add(this.spinner, 0, 5);

            // Starts empty and hidden; OnInviteActionChanged fills and shows it, and
            // HideInviteStatus hides it again.
            this.inviteStatusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.inviteStatusLabel.IsVisible = false;
            mainGrid.Children.Add(this.inviteStatusLabel, 0, 6);

            Xamarin.Forms.ListView listView = new Xamarin.Forms.ListView();
            listView.BackgroundColor = Xamarin.Forms.Color.Transparent;
            listView.RowHeight = 50;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(ContactCell));
            listView.ItemsSource = this.viewModel.ChatRooms;
            this.chatRoomList = listView;
            // Clearing SelectedItem right after each tap means a tapped row does not stay
            // selected.
            this.chatRoomList.ItemTapped += (sender, e) => ((Xamarin.Forms.ListView)sender).SelectedItem = null;
            mainGrid.Children.Add(this.chatRoomList, 0, 8);

            // The main grid and the three overlays all use the proportional rectangle (0, 0, 1, 1)
            // with AbsoluteLayoutFlags.All, so each fills the whole layout. Children added later
            // sit on top, and each overlay starts hidden so the main grid shows until a page is
            // made visible.
            base.Children.Add(mainGrid, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

            ChatHubLayout.chatPage = new ChatPage();
            ChatHubLayout.chatPage.IsVisible = false;
            base.Children.Add(ChatHubLayout.chatPage, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

            ChatHubLayout.chatRoomView = new ChatRoomView();
            ChatHubLayout.chatRoomView.IsVisible = false;
            base.Children.Add(ChatHubLayout.chatRoomView, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);

            this.dispatchesPage = new DispatchesPage();
            this.dispatchesPage.IsVisible = false;
            base.Children.Add(this.dispatchesPage, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
        }
        /// <summary>
        /// The list is hidden while the auth-expired state is set and shown again once it clears.
        /// </summary>
        private void OnChatAuthExpiredChanged()
        {
            if (this.viewModel.ShowChatAuthExpired)
            {
                this.chatRoomList.IsVisible = false;
            }
            else
            {
                this.chatRoomList.IsVisible = true;
            }
        }
        /// <summary>
        /// Each binding is keyed by a property name taken from a lambda, so renaming a view-model
        /// property updates the key with it. Each name maps to exactly one handler below, except
        /// the invite-popup trigger, which calls the room view directly.
        /// </summary>
        private void BindViewModel()
        {
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.ShowChatAuthExpired), new Action(this.OnChatAuthExpiredChanged), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.TriggerChatInvitePopupUtc), () => ChatHubLayout.chatRoomView.UpdateRoomView(), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.TriggerChatRoomSelectUtc), new Action(this.OnChatRoomSelectTriggered), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.News), new Action(this.OnNewsChanged), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.LastChatRoomListChangeUtc), new Action(this.OnChatRoomListChanged), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.DispatchButtonText), new Action(this.OnDispatchButtonTextChanged), true);
            this.binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(instance => instance.LastInviteActionUtc), new Action(this.OnInviteActionChanged), true);
        }
        /// <summary>
        /// The settings button's command does only this: it asks the navigation service to close
        /// all pages.
        /// </summary>
        private void OpenSettings()
        {
            AppContext.Services.Navigation.CloseAll();
        }
        /// <summary>
        /// Puts the dispatch button back to its initial text, overwriting any text set from
        /// DispatchButtonText, then calls OnAppearing on the dispatches page directly. OpenChat
        /// calls it after navigation when showDispatches is true.
        /// </summary>
        private void ShowDispatches()
        {
            this.dispatchButton.Content = SettingsStore.Instance.Value78.ToUpper();
            this.dispatchesPage.OnAppearing();
        }
        /// <summary>
        /// The spinner is started and shown before the request, so it stays up until
        /// OnChatRoomListChanged hides it.
        /// </summary>
        private void RefreshChatRooms()
        {
            this.spinner.StartAnimation();
            this.spinner.IsVisible = true;
            this.viewModel.requestChatRooms();
        }
        /// <summary>
        /// Runs on every OpenChat call, not just the first, so reopening the hub requests rooms,
        /// chat upgrades, dispatches and news again.
        /// </summary>
        private void LoadData()
        {
            this.viewModel.requestChatRooms();
            this.viewModel.refreshChatUpgrades();
            this.viewModel.requestDispatches();
            this.viewModel.refreshNews();
        }
        /// <summary>
        /// Clears the panel first, so repeated News changes replace the panels instead of adding to
        /// them. Items with ShowItem false are skipped; if no item passes, the panel stays empty.
        /// </summary>
        private void RebuildNews()
        {
            this.newsPanel.Children.Clear();
            foreach (NewsItem newsItem in this.viewModel.News)
            {
                if (newsItem.ShowItem)
                {
                    this.newsPanel.Children.Add(ScreenLayouts.BuildLoginPanel(newsItem.Title, newsItem.ImageUrl, newsItem.Message, newsItem.LinkUrl));
                }
            }
        }
        /// <summary>
        /// Activates the chat page before asking the view model to reload the selected room.
        /// </summary>
        private void OnChatRoomSelectTriggered()
        {
            ChatHubLayout.chatPage.ActivateChat();
            this.viewModel.reloadSelectedChatRoom();
        }
        private void OnNewsChanged()
        {
            this.RebuildNews();
        }
        /// <summary>
        /// Runs on every room list change. The spinner is always hidden and reset, but room
        /// restoring happens only once, on the first change after WaitingForFirstLoad was set.
        /// </summary>
        private void OnChatRoomListChanged()
        {
            this.spinner.IsVisible = false;
            this.spinner.ResetAnimation();
            if (!this.viewModel.WaitingForFirstLoad)
            {
                return;
            }
            // The flag is cleared before the key and room checks, so an empty key or a missing
            // room still uses up the one-time restore. Example: if CurrentFullRoomKey is "lobby"
            // and a room's FullRoomKey is "lobby", that room is selected and reloaded; if no room
            // matches, FirstOrDefault returns null and nothing is selected.
            this.viewModel.WaitingForFirstLoad = false;
            if (string.IsNullOrEmpty(this.viewModel.CurrentFullRoomKey))
            {
                return;
            }
            ChatRoom room = this.viewModel.ChatRooms.Where(this.IsCurrentRoom).FirstOrDefault();
            if (room == null)
            {
                return;
            }
            this.viewModel.selectChatRoom(room);
            this.viewModel.reloadSelectedChatRoom();
        }
        /// <summary>
        /// Uses string ==, which is an ordinal, case-sensitive match, so keys that differ only in
        /// case do not match.
        /// </summary>
        private bool IsCurrentRoom(ChatRoom room)
        {
            return room.FullRoomKey == this.viewModel.CurrentFullRoomKey;
        }
        /// <summary>
        /// The new text can change the button's width, and the button sits in the Auto column, so
        /// ForceLayout re-measures the dispatch bar.
        /// </summary>
        private void OnDispatchButtonTextChanged()
        {
            this.dispatchButton.Content = this.viewModel.DispatchButtonText;
            this.dispatchGrid.ForceLayout();
        }
        /// <summary>
        /// Only successful invite actions are shown; when InviteActionSuccess is false, the label
        /// keeps its current state.
        /// </summary>
        private void OnInviteActionChanged()
        {
            if (!this.viewModel.InviteActionSuccess)
            {
                return;
            }
            this.inviteStatusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
            this.inviteStatusLabel.Text = this.viewModel.InviteActionMessage;
            this.inviteStatusLabel.IsVisible = true;
            // Schedules HideInviteStatus through the property notifier, so the success message is
            // hidden again without user action.
            AppContext.Services.PropertyNotifier.ScheduleAction(3, 0, new Action(this.HideInviteStatus), StringTable.GetString(5028), true);
        }
        private void HideInviteStatus()
        {
            this.inviteStatusLabel.IsVisible = false;
        }
    }
}
