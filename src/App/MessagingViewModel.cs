/*
 * Drives the messaging screens: the news feed, the dispatch inbox with its filters and
 * multi-select delete, the live chat rooms and their messages, owned and purchasable chat colors
 * and emoticons, and player communication settings, bans and direct wire messages. Public
 * lower-case methods start calls on the AppContext.Api clients or the chat service, and each
 * passes a private result handler that later writes the bound properties. Many handlers end by
 * writing DateTime.UtcNow into a Last…Utc or Trigger…Utc property, which gives listeners a value
 * that changes on every completion even when nothing else does. The collections are created once
 * and then cleared and refilled in place, so bindings to them stay attached across refreshes. Chat
 * state hangs on CurrentFullRoomKey: incoming room data is applied only when its key matches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Models.Svc;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace App
{
    /// <summary>
    /// SetProperty and RaisePropertyChanged are not declared in this class, so they come from the
    /// base chain. SetProperty returns a bool that several setters use to act only when it is true.
    /// </summary>
    public class MessagingViewModel : DateParser
    {
        private bool _waitingForFirstLoad;
        private DateTime _lastChatInviteUtc;
        private bool _showChatAuthExpired;
        private bool _chatInviteSuccess;
        private string _chatInviteResponseText;
        /// <summary>
        /// Room that the info, invite and country or region actions work on. Which room's messages
        /// are shown is decided separately by _currentFullRoomKey.
        /// </summary>
        private ChatRoom _selectedChatRoom;
        private DateTime _lastSelectedRoomLastUpdatedUtc;
        private bool _inviteSuccess;
        private string _inviteMessage;

        private List<NewsItem> _newsItems;
        private DateTime _lastRefreshDispReqUtc;

        private bool _refreshingDispatches;
        private bool _showMessageListSelectControls;
        private List<Dispatch> _messages;
        private List<Dispatch> _filteredMessages;
        private bool _isFilteringDispatches;
        private LinkItem _filterSelected;
        private DateTime _lastDispatchDeletedUtc;
        private Dispatch _selectedMessage;
        private bool _newDispatchesNotRead;
        private string _refreshDispatchButtonText;

        private List<GameItem> _chatPlayerUpgrades;
        private List<GameItem> _chatUpgradesCatalog;
        private bool _isChatUpgradeListRefreshing;
        private DateTime _lastUpgradeListChangeUtc;
        private DateTime _lastChatCatalogDownloaded;

        private GameItem _selectedFontColor;
        private GameItem _selectedBackgroundColor;
        private GameItem _previewChatFontColor;
        private GameItem _previewChatBackgroundColor;
        /// <summary>
        /// Starts as an empty list so the Contains checks in EmoticonCategories and
        /// isEmoticonCategoryDisabled work before anything is assigned. Entries are stored
        /// lower-cased by disableEmoticonCategory.
        /// </summary>
        private List<string> _disableChatEmoticonCategories = new List<string>();

        /// <summary>
        /// Public backing field of IsRequestingChatRooms. Writing it directly skips the change
        /// notice that the property setter raises.
        /// </summary>
        public bool isRequestingChatRooms;
        private string _currentFullRoomKey;
        private ObservableCollection<ChatRoom> _invitedChatRooms;
        private ObservableCollection<ChatRoom> _chatRooms;
        private ObservableCollection<ChatMessage> _currentChatRoomMessagesCollection;
        private DateTime _chatMessageListChangeUtc;

        private LinkItem _selectedChatRoomItem;
        private ChatConnectionStatusEnum _chatHubConnectionStatus;
        /// <summary>
        /// Full room key whose initial message list is still awaited. setPendingRoomKey sets it,
        /// and clearPendingRoomKey clears it only for a matching key. updateRoomStatusText reads it
        /// to show the waiting text.
        /// </summary>
        private string _waitingForResponseChatRoomKey;

        private string _roomStatusText;
        private bool _showRoomStatusText;
        private DateTime _lastChatRoomInitUtc;
        private DateTime _lastMessageSelectedUtc;

        private ChatMessage _selectedChatMessage;
        private Action<ChatMessage> _addMessageUIDelegate;
        private Action<string, string> _likeMessageUIDelegate;
        private Action<string> _suppressMessageUIDelegate;
        private Action<string> _authorSuppressMessageUIDelegate;
        private Action<string, string> _flagMessageUIDelegate;

        private DateTime _chatRoomListChangeUtc;
        private DateTime _tapRoomInvitePopup;
        private DateTime _tapSelectRoom;

        private DateTime _inviteActionUtc;
        private bool _inviteActionSuccess;
        private string _inviteActionMessage;

        /// <summary>
        /// Zero in _countryId or _regionId means nothing is selected. IsCountrySelected and
        /// IsRegionSelected test for a value above zero, and requestChatRooms treats zero as a gap
        /// to fill.
        /// </summary>
        private int _countryId;
        private List<LinkItem> _countryList;

        private int _regionId;
        private List<LinkItem> _regionList;

        private bool _failedToConnect;

        /// <summary>
        /// Every collection is created before the zone and color steps run, so later handlers can
        /// call Clear, Add and Remove on them without null checks. ChatPlayerUpgrades is still
        /// empty here.
        /// </summary>
        public MessagingViewModel()
        {
            ChatPlayerUpgrades = new List<GameItem>();
            ChatUpgradesCatalog = new List<GameItem>();
            Dispatches = new List<Dispatch>();
            BlockedPlayers = new List<BlockedPlayer>();
            ChatRoomInvites = new ObservableCollection<ChatRoom>();
            ChatRooms = new ObservableCollection<ChatRoom>();
            FilteredDispatches = new List<Dispatch>();
            CurrentRoomMessagesCollection = new ObservableCollection<ChatMessage>();

            // When there is no active zone both ids stay 0. requestChatRooms and the RegionList
            // getter fill them from a cached zone later.
            if (AppContext.GameState.MapOverlay.ActiveZone != null)
            {
                SelectedCountryId = AppContext.GameState.MapOverlay.ActiveZone.CountryId;
                SelectedRegionId = AppContext.GameState.MapOverlay.ActiveZone.RegionId;
            }

            // At this point ChatPlayerUpgrades is empty, so ForegroundColors and BackgroundColors
            // are empty lists and both apply methods find no match and return.
            // GetChatUpgradesResult calls this again once owned upgrades have arrived.
            ProcessSettingCacheValues();
        }

        // Applies the chat colors stored in the settings cache
        private void ProcessSettingCacheValues()
        {
            AppSettings settings = AppContext.Services.Profile.Settings;

            // A cached value is only adopted when it matches an owned upgrade of the right type,
            // ignoring case. A saved color that is not in the owned list is ignored and leaves the
            // selection as it was.
            if (settings.ChatBackgroundColor != null)
            {
                applyBackgroundColorValue(settings.ChatBackgroundColor);
            }
            if (settings.ChatFontColor != null)
            {
                applyForegroundColorValue(settings.ChatFontColor);
            }
        }

        /// <summary>
        /// Empties the existing collection instances instead of replacing them, so anything bound
        /// to ChatRooms or the message collection stays attached. Setting CurrentFullRoomKey to
        /// null first makes its setter clear messages on a real change. The explicit Clear
        /// afterwards also covers a key that was already null. The selected colors, the catalog,
        /// BlockedPlayers and the _upgradePlayerLoaded flag are left as they are.
        /// </summary>
        public void clearChatState()
        {
            DisabledEmoticonCategories.Clear();

            CurrentFullRoomKey = null;
            ChatPlayerUpgrades.Clear();
            Dispatches.Clear();
            FilteredDispatches.Clear();
            ChatRooms.Clear();
            ChatRoomInvites.Clear();
            CurrentRoomMessagesCollection.Clear();
        }

        /// <summary>
        /// Plain field write with no change notice, so bindings see a new value only when they read
        /// it again for some other reason.
        /// </summary>
        public bool WaitingForFirstLoad
        {
            get { return _waitingForFirstLoad; }
            set { _waitingForFirstLoad = value; }
        }

        #region Chat Invite

        /// <summary>
        /// Written at the end of MessagePlayerResult whether the invite worked or not, so a
        /// listener learns that a reply arrived and then reads InviteSuccess and InviteMessage.
        /// </summary>
        public DateTime LastChatInviteUtc
        {
            get { return _lastChatInviteUtc; }
            set
            {
                SetProperty(ref _lastChatInviteUtc, value);
            }
        }

        public bool ShowChatAuthExpired
        {
            get { return _showChatAuthExpired; }
            set
            {
                _showChatAuthExpired = value; // DELIBERATELY NOT WIRED CAN CAUSE INFINITE LOOP
            }
        }

        public bool ChatInviteSuccess 
        {
            get { return _chatInviteSuccess; }
            set
            {
                SetProperty(ref _chatInviteSuccess, value);
            }
        }

        public string ChatInviteResponse 
        {
            get { return _chatInviteResponseText; }
            set
            {
                SetProperty(ref _chatInviteResponseText, value);
            }
        }

        /// <summary>
        /// Has no field and raises no notice of its own. Its value follows ChatInviteResponse each
        /// time it is read.
        /// </summary>
        public bool ShowChatInviteResponse
        {
            get { return (String.IsNullOrEmpty(ChatInviteResponse) == false); }
        }

        #endregion

        #region Chat Rooms

        /// <summary>
        /// Only changes which room the detail and invite actions target. It does not join the room
        /// or load messages; reloadSelectedChatRoom does that through loadChatRoom.
        /// </summary>
        public void selectChatRoom(ChatRoom addRoom)
        {
            SelectedChatRoom = addRoom;
            SelectedRoomLastUpdatedUtc = DateTime.UtcNow;
        }

        public ChatRoom SelectedChatRoom
        {
            get { return _selectedChatRoom; }
            set
            {
                SetProperty(ref _selectedChatRoom, value);
            }
        }

        #region 9. Chat Room Additions - Send Invite To Player

        public bool InviteSuccess
        {
            get { return _inviteSuccess; }
            set
            {
                SetProperty(ref _inviteSuccess, value);
            }
        }
        public string InviteMessage
        {
            get { return _inviteMessage; }
            set
            {
                SetProperty(ref _inviteMessage, value);
            }
        }

        /// <summary>
        /// Fire-and-forget request. The outcome lands in MessagePlayerResult, which sets
        /// InviteSuccess, InviteMessage and LastChatInviteUtc.
        /// </summary>
        public void inviteToChatRoom(string toCodename, string message)
        {
            AppContext.Api.MemorialClient.SendChatInvite(new ResultCallback<ResponseBase>(MessagePlayerResult), toCodename, message);
        }

        /// <summary>
        /// The success text is written first, so the first server status overrides it whenever one
        /// exists. On failure with no statuses, InviteMessage keeps whatever text it held before.
        /// </summary>
        private void MessagePlayerResult(ResponseBase response)
        {
            if (response.Success)
            {
                InviteSuccess = true;
                InviteMessage = SettingsStore.Instance.Setting61Text;
            }
            else
            {
                InviteSuccess = false;
            }

            if (response.ResponseStatuses.Any())
            {
                // The first status becomes InviteMessage and is removed from the list, so
                // DisplayResults shows only the rest. Example: statuses A and B make InviteMessage
                // equal to A's message and show only B in the overlay.
                CommandResult firstStatus = response.ResponseStatuses.First();
                InviteMessage = firstStatus.Message;
                response.ResponseStatuses.Remove(firstStatus);
            }

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);

            LastChatInviteUtc = DateTime.UtcNow;
        }

        #endregion

        #endregion

        #region 7.1 News - Main Call

        /// <summary>
        /// The reply is handled by GetNewsResult. Nothing marks a request as in flight, so
        /// overlapping calls each replace News when they return.
        /// </summary>
        public void refreshNews()
        {
            AppContext.Api.MemorialClient.GetNews(new ResultCallback<NewsResponse>(GetNewsResult));
        }

        /// <summary>
        /// On failure News keeps its previous list. On success the list is replaced wholesale, and
        /// it becomes null if the response carried no list.
        /// </summary>
        private void GetNewsResult(NewsResponse response)
        {
            if (response.Success)
            {
                var tempPassword = RegistrationViewModel.TempPassword;
                // The extra item is added only when a temporary password exists and still equals
                // the saved profile password. The null check on response.News keeps Add from
                // running on a missing list.
                if ((tempPassword != null) && (AppContext.Services.Profile.Settings.Password == tempPassword) && (response.News != null))
                {
                    // Appended after the server items, so it appears last. Its start and end span
                    // the whole DateTime range, and its message ends with the temporary password
                    // itself.
                    response.News.Add(new NewsItem()
                    {
                        StartDateUtc = DateTime.MinValue,
                        EndDateUtc = DateTime.MaxValue,
                        ImageUrl = string.Empty,
                        Title = SettingsStore.Instance.SettingText76,
                        Message = SettingsStore.Instance.SettingText77 + RegistrationViewModel.TempPassword,
                        LinkUrl = "https://www.playqonqr.com/forum"
                    });
                }

                News = response.News;
            }
        }

        public List<NewsItem> News
        {
            get { return _newsItems; }
            set
            {
                SetProperty(ref _newsItems, value);
            }
        }

        #endregion

        #region 9. Message List

        /// <summary>
        /// Set true by requestDispatches and refreshDispatches, and set false as the first step of
        /// RefreshDispatchesResult, whatever the reply contains.
        /// </summary>
        public bool IsRefreshingDispatches
        {
            get { return _refreshingDispatches; }
            set
            {
                SetProperty(ref _refreshingDispatches, value);
            }
        }

        /// <summary>
        /// Refreshes only if the last refresh was 5 min. or more ago.
        /// </summary>
        public void refreshDispatchesIfStale()
        {
            // _lastRefreshDispReqUtc starts at the DateTime default, so the first call always
            // requests. The stamp is taken when a request starts, not when it returns. Example: a
            // request at 10:00 means a call at 10:04 does nothing and a call at 10:06 requests
            // again.
            if (_lastRefreshDispReqUtc < DateTime.UtcNow.AddMinutes(-5))
            {
                requestDispatches();
            }
        }

        public bool MessageListInSelectionMode
        {
            get { return _showMessageListSelectControls; }
            set
            {
                SetProperty(ref _showMessageListSelectControls, value);
            }
        }
        /// <summary>
        /// Resets every check box on the full list, not only the filtered view, so entering or
        /// leaving selection mode never carries old ticks over.
        /// </summary>
        public void setSelectionModeForDispatches(bool show)
        {
            this.MessageListInSelectionMode = show;

            foreach (Dispatch message in this.Dispatches)
            {
                message.IsChecked = false;
                message.InSelectionMode = this.MessageListInSelectionMode;
            }
        }

        /// <summary>
        /// Select all messages in the filtered list.
        /// </summary>
        public void toggleSelectAllDispatches()
        {
            // If any item in the filtered view is unchecked, every filtered item gets checked.
            // Otherwise every item in the full list is unchecked. Example: 3 filtered with 2
            // checked become 3 checked, and the next call clears them all.
            if (FilteredDispatches.Where(x=>x.IsChecked == false).Count() > 0)
                SelectAll();
            else
                UnselectAll();
        }

        /// <summary>
        /// Touches only FilteredDispatches, so items hidden by the current filter keep their
        /// previous state.
        /// </summary>
        private void SelectAll()
        {
            foreach (Dispatch message in this.FilteredDispatches)
            {
                message.IsChecked = true;
            }
        }
        /// <summary>
        /// Walks the full Dispatches list, so ticks on items hidden by the filter are cleared too.
        /// SelectedFilter calls this before re-filtering, which leaves no checked item outside the
        /// new view.
        /// </summary>
        private void UnselectAll()
        {
            foreach (Dispatch message in this.Dispatches)
            {
                message.IsChecked = false;
            }
        }

        /// <summary>
        /// Counted over the full list on every read, and no notice is raised when a tick changes,
        /// so a binding has to be told to re-read it.
        /// </summary>
        public int SelectedMessageCount
        {
            get
            {
                int count = this.Dispatches
                    .Where(x => x.IsChecked == true)
                    .Count();

                return count;
            }
        }

        /// <summary>
        /// Sends the ids of every checked dispatch to DeleteMessages. The reply is routed to the
        /// same handler as requestDispatches, so the inbox is replaced by the list the server
        /// returns after the delete. With nothing checked an empty id list is still sent.
        /// </summary>
        public void refreshDispatches()
        {
            _lastRefreshDispReqUtc = DateTime.UtcNow;

            IsRefreshingDispatches = true;
            List<string> checkedMessageIds = Dispatches
                .Where(x => x.IsChecked)
                .Select(x => x.MessageId)
                .ToList();
            AppContext.Api.MessageClient.DeleteMessages(checkedMessageIds, new ResultCallback<DispatchListResponse>(RefreshDispatchesResult));
        }

        /// <summary>
        /// Plain reload. It shares the stamp, the busy flag and the result handler with
        /// refreshDispatches.
        /// </summary>
        public void requestDispatches()
        {
            _lastRefreshDispReqUtc = DateTime.UtcNow;

            IsRefreshingDispatches = true;
            AppContext.Api.MessageClient.GetDispatchList(new ResultCallback<DispatchListResponse>(RefreshDispatchesResult));
        }

        /// <summary>
        /// The list is only replaced when the reply holds at least one message. A null or empty
        /// list gives a fresh empty list. The new Dispatch objects come from the reply, so no
        /// earlier check box state carries over. FilterDispatches and DisplayResults then run on
        /// both paths.
        /// </summary>
        private void RefreshDispatchesResult(DispatchListResponse response)
        {
            IsRefreshingDispatches = false;

            if ((response.Messages != null) && (response.Messages.Count > 0))
            {
                Dispatches = response.Messages;

                AppSettings settings = AppContext.Services.Profile.Settings;
                // While the Wire page is open, the whole inbox counts as read: the read time is
                // set to now and the unread counting below is skipped. In that case
                // DispatchButtonText keeps its previous text.
                if (AppContext.Services.Navigation.ActivePage == NavPages.Wire)
                {
                    // Written with DateTimeHelper.ToIsoString and read back with ParseExactOrNull
                    // here and in MarkDispatchesUnread, so both must agree on the format.
                    settings.DispatchesLastReadUtcStructured = DateTimeHelper.ToIsoString(DateTime.UtcNow);
                    AppContext.Services.Profile.ClearFormations();
                }
                else
                {
                    // HasUnreadDispatches is only ever set true in this method, never reset to
                    // false, so it stays raised until something else clears it.
                    if (settings.DispatchesLastReadUtcStructured == null)
                    {
                        HasUnreadDispatches = true;
                    }
                    else
                    {
                        // A stored value that does not parse falls back to DateTime.MinValue,
                        // which makes every dispatch count as newer than the last read.
                        DateTime lastReadUtc = DateTimeHelper.ParseExactOrNull(settings.DispatchesLastReadUtcStructured) ?? DateTime.MinValue;
                        if (Dispatches.Where(x => x.SentDateUTC > lastReadUtc).Any())
                        {
                            HasUnreadDispatches = true;
                        }
                    }
                    MarkDispatchesUnread();
                }
            }
            else
            {
                Dispatches = new List<Dispatch>();
            }

            FilterDispatches();

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }

        public List<Dispatch> Dispatches
        {
            get { return _messages; }
            set
            {
                SetProperty(ref _messages, value);
            }
        }

        public List<Dispatch> FilteredDispatches
        {
            get { return _filteredMessages; }
            set
            {
                SetProperty(ref _filteredMessages, value);
            }
        }

        public bool IsFilteringDispatches
        {
            get { return _isFilteringDispatches; }
            set
            {
                SetProperty(ref _isFilteringDispatches, value);
            }
        }

        /// <summary>
        /// Filter numbers come from DispatchFilterList. Cases 1 to 3 build a new list sorted newest
        /// first. The default case, used for 0 and any unknown number, hands back the Dispatches
        /// instance itself in server order. Example: a dispatch with FromPlayerId 0 and ZoneId 12
        /// appears under filter 2 and under All, but not under 1 or 3.
        /// </summary>
        private void FilterDispatches()
        {
            IsFilteringDispatches = true;

            List<Dispatch> filtered = new List<Dispatch>();

            // Reading SelectedFilter here fills in the first entry, All with Num 0, when no filter
            // was ever chosen.
            switch(SelectedFilter.Num)
            {
                case 1: // Player
                    filtered = Dispatches.Where(x => x.FromPlayerId > 0)
                        .OrderByDescending(x => x.SentDateUTC)
                        .ToList();
                    break;
                case 2: // Zone
                    filtered = Dispatches.Where(x => x.FromPlayerId == 0 && x.ZoneId != 0)
                        .OrderByDescending(x => x.SentDateUTC)
                        .ToList();
                    break;
                case 3: // System
                    filtered = Dispatches.Where(x => x.FromPlayerId == 0 && x.ZoneId == 0)
                        .OrderByDescending(x => x.SentDateUTC)
                        .ToList();
                    break;
                default: // ALL
                    // FilteredDispatches and Dispatches become the same list object, so the second
                    // Remove in DeleteMessageResult finds nothing left to remove.
                    filtered = Dispatches;
                    break;
            }

            FilteredDispatches = filtered;

            IsFilteringDispatches = false;
        }

        /// <summary>
        /// A new list of new LinkItem objects is built on every read. Num 0 to 3 matches the cases
        /// FilterDispatches switches on, and Value carries the MessageFilterEnum name.
        /// </summary>
        public List<LinkItem> DispatchFilterList
        {
            get 
            {
                List<LinkItem> list = new List<LinkItem>();
                list.Add(new LinkItem() { Display = SettingsStore.Instance.SettingText392, Num = 0, 
                    Value = MessageFilterEnum.All.ToString() 
                });
                list.Add(new LinkItem() { Display = SettingsStore.Instance.SettingText412, Num = 1, 
                    Value = MessageFilterEnum.Player.ToString() 
                });
                list.Add(new LinkItem() { Display = SettingsStore.Instance.SettingText432, Num = 2, 
                    Value = MessageFilterEnum.Zone.ToString() 
                });
                list.Add(new LinkItem() { Display = SettingsStore.Instance.SettingText422, Num = 3, 
                    Value = MessageFilterEnum.System.ToString() 
                });

                return list;
            }
        }

        /// <summary>
        /// The getter never returns null: a missing choice becomes the All entry. The setter clears
        /// ticks and re-filters only when SetProperty returns true.
        /// </summary>
        public LinkItem SelectedFilter
        {
            get 
            {
                if (_filterSelected == null)
                {
                    _filterSelected = DispatchFilterList.First();
                }
                return _filterSelected;
            }
            set
            {
                if(SetProperty(ref _filterSelected, value))
                {
                    UnselectAll();
                    FilterDispatches();
                }
            }
        }
        /// <summary>
        /// A number with no entry stores null. The re-filter then reads the getter, which replaces
        /// null with the All entry. Example: 7 ends up showing every dispatch.
        /// </summary>
        internal void setDispatchFilterByNum(int filterId)
        {
            SelectedFilter = DispatchFilterList.Where(x => x.Num == filterId).FirstOrDefault();
        }

        public DateTime LastDispatchDeletedUtc
        {
            get { return _lastDispatchDeletedUtc; }
            set
            {
                SetProperty(ref _lastDispatchDeletedUtc, value);
            }
        }

        public void deleteDispatch(string messageId)
        {
            // The lambda captures messageId so that DeleteMessageResult knows which local item to
            // drop when the reply comes back.
            AppContext.Api.MessageClient.DeleteMessage(messageId, new ResultCallback<ResponseBase>(response => DeleteMessageResult(response, messageId)));
        }
        /// <summary>
        /// On failure nothing changes and no message is shown. On success the stamp is written even
        /// when the id is no longer in the local list.
        /// </summary>
        private void DeleteMessageResult(ResponseBase response, string messageId)
        {
            if (response.Success)
            {
                var message = Dispatches.Where(x => x.MessageId == messageId).FirstOrDefault();
                if (message != null)
                {
                    Dispatches.Remove(message);
                    FilteredDispatches.Remove(message);
                    // List<T> raises no change events of its own, so removing an item needs an
                    // explicit notice for the filtered view to refresh.
                    RaisePropertyChanged(() => FilteredDispatches);
                }

                LastDispatchDeletedUtc = DateTime.UtcNow;
            }
        }

        internal void openWireDisclaimer()
        {
            AppContext.Services.Profile.MarkVisited(NavPages.Wire_Disclaimer);
        }
        
        public DateTime LastDispatchSelectedUtc
        {
            get { return _lastDispatchSelectedUtc; }
            set
            {
                SetProperty(ref _lastDispatchSelectedUtc, value);
            }
        }
        private DateTime _lastDispatchSelectedUtc;

        /// <summary>
        /// The stamp is written on every set, even when the same dispatch is chosen again, so
        /// listeners get a fresh time on each tap. flagWireMessage reads this property's MessageId.
        /// </summary>
        public Dispatch SelectedDispatch
        {
            get { return _selectedMessage; }
            set
            {
                SetProperty(ref _selectedMessage, value);
                LastDispatchSelectedUtc = DateTime.UtcNow;
            }
        }

        public bool HasUnreadDispatches
        {
            get { return _newDispatchesNotRead; }
            set
            {
                SetProperty(ref _newDispatchesNotRead, value);
            }
        }

        /// <summary>
        /// Sets the dispatch button text from the number of dispatches
        /// sent after the last read time.
        /// </summary>
        private void MarkDispatchesUnread()
        {
            // Example: the last read was 09:00 and dispatches were sent at 08:00, 09:30 and 10:00.
            // The count is 2, so the text is "2 " followed by the upper-cased configured word.
            // With no stored read time, every dispatch counts.
            int countUnread = 0;
            AppSettings settings = AppContext.Services.Profile.Settings;

            if (settings.DispatchesLastReadUtcStructured != null)
            {
                DateTime lastReadUtc = DateTimeHelper.ParseExactOrNull(settings.DispatchesLastReadUtcStructured) ?? DateTime.MinValue;
                countUnread = Dispatches.Where(x => x.SentDateUTC > lastReadUtc).Count();
            }
            else
            {
                countUnread = Dispatches.Count;
            }

            if (countUnread > 0)
            {
                // The number is formatted with the current culture and the configured suffix is
                // upper-cased. A count of 0 takes the other configured text instead.
                DispatchButtonText = countUnread.ToString() + " " + SettingsStore.Instance.ConfigValue74.ToUpper();
            }
            else
            {
                DispatchButtonText = SettingsStore.Instance.Value78.ToUpper();
            }
        }

        public string DispatchButtonText
        {
            get { return _refreshDispatchButtonText; }
            set
            {
                SetProperty(ref _refreshDispatchButtonText, value);
            }
        }

        public void reportDispatch(string messageId)
        {
            // The empty callback discards the reply, so neither success nor failure changes any
            // state or shows a message. hideDispatch below works the same way.
            AppContext.Api.MessageClient.InvokeCallback(messageId, new ResultCallback<ResponseBase>(response => { }));
        }

        public void hideDispatch(string messageId)
        {
            AppContext.Api.MessageClient.RequestMessageDispatch(messageId, new ResultCallback<ResponseBase>(response => { }));
        }

        #endregion

        #region chat upgrades (Emoticons, Colors)

        /// <summary>
        /// Upgrades the player owns. ForegroundColors, BackgroundColors and Emoticons filter it on
        /// every read. GetChatUpgradesResult refills it in place, so this setter is not called
        /// there and that method raises the notices itself.
        /// </summary>
        public List<GameItem> ChatPlayerUpgrades
        {
            get { return _chatPlayerUpgrades; }
            set
            {
                SetProperty(ref _chatPlayerUpgrades, value);
            }
        }

        /// <summary>
        /// Everything that can be bought. changeForegroundColor, changeBackgroundColor,
        /// AllEmoticons and purchaseChatUpgrade look items up here, and GetChatUpgradeCatalogResult
        /// refills it in place.
        /// </summary>
        public List<GameItem> ChatUpgradesCatalog
        {
            get { return _chatUpgradesCatalog; }
            set
            {
                SetProperty(ref _chatUpgradesCatalog, value);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on Value, unlike the apply methods, which ignore case.
        /// Example: an owned value "ABC" against a query "abc" returns false here, though
        /// applyForegroundColorValue would match it.
        /// </summary>
        public bool hasUpgradeWithValue(string upgradeValue)
        {
            var upgrades = ChatPlayerUpgrades;
            return upgrades.Where(x => x.Value == upgradeValue).Count() > 0;
        }

        /// <summary>
        /// One flag shared by the owned-list request, the catalog request and purchases. Whichever
        /// reply arrives first sets it false while another may still be outstanding.
        /// </summary>
        public bool RefreshingChatUpgrades
        {
            get { return _isChatUpgradeListRefreshing; }
            set
            {
                SetProperty(ref _isChatUpgradeListRefreshing, value);
            }
        }

        public DateTime LastUpgradeListChangeUtc
        {
            get { return _lastUpgradeListChangeUtc; }
            set
            {
                SetProperty(ref _lastUpgradeListChangeUtc, value);
            }
        }
        /// <summary>
        /// Becomes true after the first successful owned-upgrade reply, so the cached-color setup
        /// below runs once per view model instance. clearChatState does not reset it.
        /// </summary>
        private bool _upgradePlayerLoaded;

        /// <summary>
        /// Gets the list of chat related player upgrades.
        /// </summary>
        public void refreshChatUpgrades()
        {
            // The reply goes to GetChatUpgradesResult, the same handler purchaseChatUpgrade uses
            // for its reply.
            RefreshingChatUpgrades = true;

            AppContext.Api.MissionClient.GetChatUpgrades(new ResultCallback<ChatUpgradesResponse>(GetChatUpgradesResult));
        }
        private void GetChatUpgradesResult(ChatUpgradesResponse response)
        {
            RefreshingChatUpgrades = false;

            if (response.Success)
            {
                // Cleared and refilled inside the success branch only, so a failed reply leaves
                // the previous owned list untouched.
                ChatPlayerUpgrades.Clear();
                foreach (var upgrade in response.Upgrades)
                {
                    // ItemType arrives as a number and is cast to GameItemEnum. Other DTO fields
                    // are copied one to one.
                    ChatPlayerUpgrades.Add(new GameItem()
                    {
                        GameItemId = upgrade.GameItemId,
                        ItemType = (GameItemEnum)upgrade.ItemType,
                        Name = upgrade.Name,
                        Value = upgrade.Value,
                        Category = upgrade.Category,
                        CoinCost = upgrade.CoinCost
                    });
                }

                if (_upgradePlayerLoaded == false)
                {
                    // Cached colors can only be matched once owned upgrades exist, which is why
                    // the constructor's attempt is repeated here.
                    ProcessSettingCacheValues();
                    if ((SelectedForegroundColor == null) && (this.ForegroundColors.Count > 0))
                    {
                        this.applyForegroundColor(this.ForegroundColors.FirstOrDefault());
                    }
                    if ((SelectedBackgroundColor == null) && (this.BackgroundColors.Count > 0))
                    {
                        this.applyBackgroundColor(this.BackgroundColors.FirstOrDefault());
                    }
                    _upgradePlayerLoaded = true;
                }

                // The three derived lists are recomputed on read but have no notices of their own
                // after an in-place refill, so they are announced here.
                RaisePropertyChanged(() => this.ForegroundColors);
                RaisePropertyChanged(() => this.BackgroundColors);
                RaisePropertyChanged(() => this.Emoticons);
            }
            else
            {
                AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
            }
        }

        public void refreshChatUpgradeCatalog()
        {
            RefreshingChatUpgrades = true;

            AppContext.Api.MissionClient.GetChatUpgradeOptions(new ResultCallback<ChatUpgradesResponse>(GetChatUpgradeCatalogResult));
        }

        public DateTime LastChatCatalogDownloaded
        {
            get { return _lastChatCatalogDownloaded; }
            private set
            {
                SetProperty(ref _lastChatCatalogDownloaded, value);
            }
        }

        /// <summary>
        /// On failure nothing is cleared and no error is shown, unlike the owned-upgrade handler.
        /// On success the catalog is rebuilt in place.
        /// </summary>
        private void GetChatUpgradeCatalogResult(ChatUpgradesResponse response)
        {
            RefreshingChatUpgrades = false;

            if (response.Success)
            {
                ChatUpgradesCatalog.Clear();
                // Two specific codenames, compared using the current culture and ignoring case,
                // get one extra background entry placed ahead of the server items. The entry has a
                // fixed negative id.
                if (AppContext.GameState.Hud.Codename.Equals("Zennorio", StringComparison.CurrentCultureIgnoreCase)
                    || AppContext.GameState.Hud.Codename.Equals("Bralevio", StringComparison.CurrentCultureIgnoreCase))
                {
                    ChatUpgradesCatalog.Add(new GameItem()
                    {
                        ItemType = GameItemEnum.ChatBackground,
                        GameItemId = -4,
                        Name = Locale.backgroundBralevioDark,
                        Value = "#131313",
                    });
                }

                foreach (var upgrade in response.Upgrades)
                {
                    ChatUpgradesCatalog.Add(new GameItem()
                    {
                        GameItemId = upgrade.GameItemId,
                        ItemType = (GameItemEnum)upgrade.ItemType,
                        Name = upgrade.Name,
                        Value = upgrade.Value,
                        CoinCost = upgrade.CoinCost,
                        Category = upgrade.Category,
                    });
                }

                // Needed because the list instance was mutated in place rather than replaced
                // through the setter.
                RaisePropertyChanged(() => ChatUpgradesCatalog);
            }
        }

        #endregion

        #region 1.0 Foreground Colors

        /// <summary>
        /// Builds a new list on every read, so callers cannot change the owned set through it. It
        /// is empty while nothing has been loaded.
        /// </summary>
        public List<GameItem> ForegroundColors
        {
            get
            {
                List<GameItem> list = new List<GameItem>();
                if (ChatPlayerUpgrades != null)
                {
                    list = ChatPlayerUpgrades.Where(x => x.ItemType == GameItemEnum.ChatForeground).ToList();
                }
                return list;
            }
        }

        public List<LinkItem> FontColorList
        {
            get 
            { 
                return ForegroundColors.Select(x=>new LinkItem()
                {
                    Display = x.Name, Value = x.Value
                }).ToList();
            }
        }
        /// <summary>
        /// Matched by exact Value against the selected color. When nothing matches, a blank
        /// LinkItem is returned so a binding never gets null.
        /// </summary>
        public LinkItem SelectedFontListItem
        {
            get 
            {
                var found = FontColorList.Where(x => x.Value == SelectedForegroundColor.Value).FirstOrDefault();
                if (found == null)
                {
                    found = new LinkItem();
                }
                return found; 
            }
        }

        /// <summary>
        /// Read-only and lazy. The first read takes the first owned foreground color or, if there
        /// is none, builds a white item with id 0. After that only applyForegroundColorValue
        /// replaces it, so a fallback picked before upgrades load stays until a matching value is
        /// applied.
        /// </summary>
        public GameItem SelectedForegroundColor
        {
            get 
            { 
                if(_selectedFontColor == null)
                {
                    if (ForegroundColors != null)
                    {
                        _selectedFontColor = ForegroundColors.FirstOrDefault();
                    }
                    
                    if(_selectedFontColor == null)
                    {
                        _selectedFontColor = new GameItem() { 
                            GameItemId = 0, 
                            ItemType = GameItemEnum.ChatForeground, 
                            Name = Locale.white, 
                            Value = GameItem.WhiteHex 
                        };
                    }
                }

                return _selectedFontColor; 
            }
        }

        /// <summary>
        /// Can hold a catalog item the player does not own, which lets an unowned color be
        /// previewed without being selected. Until one is set, it mirrors the selected color.
        /// </summary>
        public GameItem PreviewForegroundColor
        {
            get
            {
                if (_previewChatFontColor == null)
                {
                    ResetPreviewForegroundColor();
                }
                return _previewChatFontColor;
            }
            private set
            {
                // When SetProperty returns false, the notice is raised here anyway, so setting the
                // preview always announces it.
                if (!SetProperty(ref _previewChatFontColor, value))
                {
                    RaisePropertyChanged(() => this.PreviewForegroundColor);
                }
            }
        }

        /// <summary>
        /// Writes the field directly and raises no notice. It is only called from the getter, where
        /// the caller is already reading the value.
        /// </summary>
        private void ResetPreviewForegroundColor()
        {
            _previewChatFontColor = this.SelectedForegroundColor;
        }

        /// <summary>
        /// Example: the catalog holds A, owned, and B, not owned. change("B") previews B and keeps
        /// the selection. change("A") previews A, selects it and saves it to settings. A value not
        /// in the catalog does nothing.
        /// </summary>
        public void changeForegroundColor(string colorValue)
        {
            GameItem itemSelected = ChatUpgradesCatalog
                    .Where(x => x.Value == colorValue)
                    .FirstOrDefault();
            if (itemSelected == null)
            {
                return;
            }
            PreviewForegroundColor = itemSelected;
            if (hasUpgradeWithValue(colorValue))
            {
                applyForegroundColor(itemSelected);
            }
        }

        public void applyForegroundColor(GameItem selectedFont)
        {
            this.applyForegroundColorValue(selectedFont.Value);
        }

        /// <summary>
        /// Searches owned foreground items ignoring case. An unknown value returns silently. The
        /// found item is stored, not the string passed in, so the saved value keeps the owned
        /// item's spelling.
        /// </summary>
        public void applyForegroundColorValue(string selectedFont)
        {
            if (ForegroundColors == null)
            {
                return;
            }

            var found = ForegroundColors
                .Where(x => x.Value.Equals(selectedFont, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
            if (found == null)
            {
                return;
            }

            bool changed = (_selectedFontColor == null) || (_selectedFontColor.Value != found.Value); // Needs to be before the selected font color gets set

            // The notice is raised under the name UpgradeChatFontColor rather than
            // SelectedForegroundColor, so listeners must watch that name.
            SetProperty(ref _selectedFontColor, found, "UpgradeChatFontColor");

            // Settings are written and ClearFormations is called only on a real value change, so
            // reapplying the current color costs nothing. Example: current "ABC" and an applied
            // "abc" that resolves to the same owned item leave changed false.
            if (changed)
            {
                var cache = AppContext.Services.Profile.Settings;
                cache.ChatFontColor = found.Value;
                AppContext.Services.Profile.ClearFormations();
            }
        }

        #endregion

        #region 2.0 Background Colors

        /// <summary>
        /// Same shape as ForegroundColors, filtered to ChatBackground items and rebuilt on every
        /// read.
        /// </summary>
        public List<GameItem> BackgroundColors
        {
            get
            {
                List<GameItem> list = new List<GameItem>();
                if (ChatPlayerUpgrades != null)
                {
                    list = ChatPlayerUpgrades.Where(x => x.ItemType == GameItemEnum.ChatBackground).ToList();
                }
                return list;
            }
        }

        public List<LinkItem> BackgroundColorsList
        {
            get
            {
                return BackgroundColors.Select(x => new LinkItem()
                {
                    Display = x.Name,
                    Value = x.Value
                }).ToList();
            }
        }
        /// <summary>
        /// Falls back to a blank LinkItem when the selected background has no entry in the owned
        /// list, for example while the black fallback is in use.
        /// </summary>
        public LinkItem SelectedBackgroundListItem
        {
            get
            {
                var found = BackgroundColorsList.Where(x => x.Value == SelectedBackgroundColor.Value).FirstOrDefault();
                if (found == null)
                {
                    found = new LinkItem();
                }
                return found;
            }
        }

        /// <summary>
        /// Lazy like the foreground version. With no owned backgrounds it builds a black item with
        /// id 0, and that item stays until a matching value is applied.
        /// </summary>
        public GameItem SelectedBackgroundColor
        {
            get 
            { 
                if(_selectedBackgroundColor == null)
                {
                    if (BackgroundColors != null)
                    {
                        _selectedBackgroundColor = BackgroundColors.FirstOrDefault();
                    }

                    if(_selectedBackgroundColor == null)
                    {
                        _selectedBackgroundColor = new GameItem()
                        {
                            GameItemId = 0,
                            ItemType = GameItemEnum.ChatBackground,
                            Name = Locale.completelyBlack,
                            Value = GameItem.BlackHex
                        };
                    }
                }

                return _selectedBackgroundColor; 
            }
        }

        /// <summary>
        /// Unlike the foreground preview, the setter raises nothing extra when SetProperty returns
        /// false.
        /// </summary>
        public GameItem PreviewBackgroundColor
        {
            get
            {
                if (_previewChatBackgroundColor == null)
                {
                    ResetPreviewBackgroundColor();
                }
                return _previewChatBackgroundColor;
            }
            private set
            {
                SetProperty(ref _previewChatBackgroundColor, value);
            }
        }
        private void ResetPreviewBackgroundColor()
        {
            _previewChatBackgroundColor = this.SelectedBackgroundColor;
        }

        /// <summary>
        /// Same flow as changeForegroundColor: the catalog lookup sets the preview, and only an
        /// owned value goes on to be applied and saved.
        /// </summary>
        public void changeBackgroundColor(string colorValue)
        {
            GameItem itemSelected = ChatUpgradesCatalog
                    .Where(x => x.Value == colorValue)
                    .FirstOrDefault();
            if (itemSelected == null)
            {
                return;
            }
            PreviewBackgroundColor = itemSelected;
            if (hasUpgradeWithValue(colorValue))
            {
                applyBackgroundColor(itemSelected);
            }
        }

        public void applyBackgroundColor(GameItem selectedBackground)
        {
            this.applyBackgroundColorValue(selectedBackground.Value);
        }

        /// <summary>
        /// Matches owned backgrounds ignoring case. The changed flag is taken before the field is
        /// overwritten. The notice uses the name UpgradeChatBackgroundColor, and settings are
        /// written only on a real change.
        /// </summary>
        public void applyBackgroundColorValue(string selectedBackground)
        {
            if (BackgroundColors == null)
            {
                return;
            }

            var found = BackgroundColors
                .Where(x => x.Value.Equals(selectedBackground, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
            if (found == null)
            {
                return;
            }

            bool changed = (_selectedBackgroundColor == null) || (_selectedBackgroundColor.Value != found.Value); // Needs to be before the selected background color gets set

            SetProperty(ref _selectedBackgroundColor, found, "UpgradeChatBackgroundColor");

            if (changed)
            {
                var cache = AppContext.Services.Profile.Settings;
                cache.ChatBackgroundColor = found.Value;
                AppContext.Services.Profile.ClearFormations();
            }
        }

        #endregion

        #region 3.0 Emoticons

        /// <summary>
        /// Emoticon packs from the purchase catalog, not the owned list. It is used when callers
        /// pass catalogSearch as true.
        /// </summary>
        public List<GameItem> AllEmoticons
        {
            get
            {
                List<GameItem> list = new List<GameItem>();
                if (ChatPlayerUpgrades != null)
                {
                    list = ChatUpgradesCatalog.Where(x => x.ItemType == GameItemEnum.ChatEmoticonPack)
                    .ToList();
                 }
                return list;
            }
        }

        /// <summary>
        /// Distinct in order of first appearance in the catalog, and recomputed on every read.
        /// getEmoticonCategoryName indexes into it.
        /// </summary>
        public List<string> AllEmoticonCategories { get { return AllEmoticons.Select(x => x.Category).Distinct().ToList(); } }

        /// <summary>
        /// Only the upper bound is checked. Example: with 3 categories, itemNumber 3 or more
        /// returns an empty string, and 0 to 2 return GetItemIcon of that category.
        /// </summary>
        public string getEmoticonCategoryName(int itemNumber)
        {
            string returnValue = string.Empty;
            if(AllEmoticonCategories.Count > itemNumber)
            {
                returnValue = GameItem.GetItemIcon(AllEmoticonCategories[itemNumber]);
            }
            return returnValue;
        }

        public List<GameItem> Emoticons
        {
            get
            {
                List<GameItem> list = new List<GameItem>();
                if (ChatPlayerUpgrades != null)
                {
                    list = ChatPlayerUpgrades.Where(x => x.ItemType == GameItemEnum.ChatEmoticonPack)
                    .ToList();
                }
                return list;
            }
        }

        /// <summary>
        /// Owned categories minus the disabled ones. The category is lower-cased before the check
        /// because the disabled list holds lower-case entries. Example: owned "Cats" and "Dogs"
        /// with "cats" disabled give only "Dogs".
        /// </summary>
        public List<string> EmoticonCategories
        {
            get {
                var returnList = Emoticons.Select(x => x.Category).Distinct().ToList();
                var notUsedList = returnList.Where(x => DisabledEmoticonCategories.Contains(x.ToLower()) == false).ToList();
                return notUsedList;
            }
        }

        /// <summary>
        /// Stores the categories of Emoticons that the user has selected to
        /// NOT use in the application.
        /// </summary>
        public List<string> DisabledEmoticonCategories
        {
            // The list is mutated in place by the enable and disable methods, which raise its
            // notice. EmoticonCategories has no notice of its own.
            get { return _disableChatEmoticonCategories; }
            set
            {
                SetProperty(ref _disableChatEmoticonCategories, value);
            }
        }

        /// <summary>
        /// No duplicate check is made. Disabling the same category twice adds two entries, and
        /// List.Remove in enableEmoticonCategory removes only one, so the category stays disabled
        /// until it is enabled twice.
        /// </summary>
        public void disableEmoticonCategory(string category)
        {
            DisabledEmoticonCategories.Add(category.ToLower());
            RaisePropertyChanged(() => DisabledEmoticonCategories);
        }

        public void enableEmoticonCategory(string category)
        {
            DisabledEmoticonCategories.Remove(category.ToLower());
            RaisePropertyChanged(() => DisabledEmoticonCategories);
        }

        public bool isEmoticonCategoryDisabled(string category)
        {
            return DisabledEmoticonCategories.Contains(category.ToLower());
        }

        /// <summary>
        /// packCodeName is the same string as the short code. The code therefore first looks for an
        /// item whose Category equals it, ignoring case, and whose Name contains it,
        /// case-sensitive. Failing that it takes the first item of that category. Example: code
        /// "cat" with category "Cat" items "cat_smile" and "wave" returns "cat_smile". With no
        /// matching category it returns null.
        /// </summary>
        internal GameItem findEmoticon(string emoticonShortCode, bool catalogSearch = false)
        {
            string packCodeName = emoticonShortCode;
            GameItem found;

            if (catalogSearch)
            {
                found = AllEmoticons.Where(x => x.Category.Equals(packCodeName, StringComparison.CurrentCultureIgnoreCase) && x.Name.Contains(emoticonShortCode)).FirstOrDefault();
                if (found == null)
                {
                    found = AllEmoticons.Where(x => x.Category.Equals(packCodeName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                }
            }
            else
            {
                found = Emoticons.Where(x => x.Category.Equals(packCodeName, StringComparison.CurrentCultureIgnoreCase) && x.Name.Contains(emoticonShortCode)).FirstOrDefault();
                if (found == null)
                {
                    found = Emoticons.Where(x => x.Category.Equals(packCodeName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                }
            }
            return found;
        }


        /// <summary>
        /// Category matched using the current culture and ignoring case. It searches owned packs
        /// unless catalogSearch is true.
        /// </summary>
        internal List<GameItem> getEmoticonsByCategory(string category, bool catalogSearch = false)
        {
            if(catalogSearch)
            {
                return AllEmoticons.Where(x => x.Category.Equals(category, StringComparison.CurrentCultureIgnoreCase)).ToList();
            } else
            {
                return Emoticons.Where(x => x.Category.Equals(category, StringComparison.CurrentCultureIgnoreCase)).ToList();
            }
        }

        #endregion

        public bool IsRequestingChatRooms
        {
            get { return isRequestingChatRooms; }
            set
            {
                SetProperty(ref isRequestingChatRooms, value);
            }
        }

        /// <summary>
        /// Goes through the private setter, so when a key was set, a non-empty message list is
        /// cleared as well.
        /// </summary>
        public void clearCurrentRoomKey()
        {
            CurrentFullRoomKey = null;
        }

        /// <summary>
        /// Sets the value of the current chat room keys.
        /// </summary>
        public string CurrentFullRoomKey
        {
            get 
            {
                return _currentFullRoomKey; 
            }
            private set
            {
                // Private setter. Only loadChatRoom, clearCurrentRoomKey and clearChatState change
                // the key. On a real change, leftover messages from the previous room are cleared
                // so two rooms never mix.
                bool changed = SetProperty(ref _currentFullRoomKey, value);
                if (changed)
                {
                    if (CurrentRoomMessagesCollection != null)
                    {
                        if (CurrentRoomMessagesCollection.Count > 0)
                        {
                            if ((value != null) && Debugger.IsAttached)
                            {
                                Debugger.Break(); // Set a break for troubleshooting.
                            }
                            CurrentRoomMessagesCollection.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a chat room object that represents the Full Chat Room Key.
        /// </summary>
        public ChatRoom CurrentRoom
        {
            get 
            {
                // Looked up in ChatRooms ignoring case. The result is null when there are no
                // rooms, no current key, or no room with that key.
                ChatRoom found = null;
                if (ChatRooms != null)
                {
                    if (ChatRooms.Count() > 0)
                    {
                        if (CurrentFullRoomKey != null)
                        {
                            found = ChatRooms
                                .Where(x => x.FullRoomKey.Equals(CurrentFullRoomKey, StringComparison.OrdinalIgnoreCase))
                                .FirstOrDefault();
                        }
                    }
                }
                return found; 
            }
        }

        public ObservableCollection<ChatRoom> ChatRoomInvites
        {
            get { return _invitedChatRooms; }
            private set
            {
                SetProperty(ref _invitedChatRooms, value);
            }
        }

        /// <summary>
        /// Invited rooms are kept in ChatRoomInvites and also inserted at the front of this list by
        /// GetChatRoomListResult, so an invite appears in both.
        /// </summary>
        public ObservableCollection<ChatRoom> ChatRooms
        {
            get { return _chatRooms; }
            private set
            {
                SetProperty(ref _chatRooms, value);
            }
        }

        public ObservableCollection<ChatMessage> CurrentRoomMessagesCollection
        {
            get { return _currentChatRoomMessagesCollection; }
            private set
            {
                SetProperty(ref _currentChatRoomMessagesCollection, value);
            }
        }

        public DateTime LastMessageListChangeUtc
        {
            get { return _chatMessageListChangeUtc; }
            set
            {
                SetProperty(ref _chatMessageListChangeUtc, value);
            }
        }

        /// <summary>
        /// Only rooms that allow inviting are listed. Value carries RoomKey, not FullRoomKey.
        /// </summary>
        public List<LinkItem> ChatRoomList
        {
            get 
            { 
                return ChatRooms.Where(x => x.CanInvitePlayers == true)
                    .Select(x => new LinkItem() { Display = x.Name, Value = x.RoomKey })
                    .ToList();
            }
        }

        /// <summary>
        /// Plain field write with no notice.
        /// </summary>
        public LinkItem SelectedChatRoomItem
        {
            get { return _selectedChatRoomItem; }
            set { _selectedChatRoomItem = value; }
        }

        /// <summary>
        /// With no selected room, null is passed on, so loadChatRoom keeps the current key and
        /// rejoins it.
        /// </summary>
        public void reloadSelectedChatRoom()
        {
            loadChatRoom(SelectedChatRoom?.FullRoomKey);
        }
        /// <summary>
        /// Messages are cleared first. An empty key keeps the current room. The join runs
        /// fire-and-forget, so this returns before the server replies. The new message list arrives
        /// later in onChatRoomInitialized, which checks that the key still matches.
        /// </summary>
        public void loadChatRoom(string roomKey)
        {
            CurrentRoomMessagesCollection.Clear();

            if (string.IsNullOrEmpty(roomKey) == false)
            {
                CurrentFullRoomKey = roomKey;
            }
            SafeTaskRunner.FireAndForget(new Func<Task>(JoinCurrentRoomAsync), "UpdateCurrentChatRoomMessages", LogSeverityEnum.Verbose);
            updateRoomStatusText();
        }

        /// <summary>
        /// Reads CurrentFullRoomKey when it runs, not when it was scheduled, so it joins whatever
        /// room is current at that moment.
        /// </summary>
        private async Task JoinCurrentRoomAsync()
        {
            await AppContext.Services.Chat.ChangeRoomStatusAsync(CurrentFullRoomKey, null);
        }

        public ChatConnectionStatusEnum ChatHubConnectionStatus
        {
            get { return _chatHubConnectionStatus; }
            set
            {
                // The room status text is recomputed only when SetProperty returns true.
                if(SetProperty(ref _chatHubConnectionStatus, value))
                {
                    updateRoomStatusText();
                }
            }
        }

        /// <summary>
        /// Computed on each read and never announced, so bindings need another trigger to see it
        /// change.
        /// </summary>
        public bool WaitingForResponse
        {
            get
            {
                return String.IsNullOrEmpty(_waitingForResponseChatRoomKey) == false;
            }
        }

        /// <summary>
        /// Overwrites any earlier pending key. Only one room can be awaited at a time.
        /// </summary>
        public void setPendingRoomKey(string fullRoomKey)
        {
            this._waitingForResponseChatRoomKey = fullRoomKey;
            this.updateRoomStatusText();
        }
        /// <summary>
        /// Clears only for a matching key. Example: the pending key is room B when a late reply for
        /// room A arrives; the key stays B and the waiting text stays up.
        /// </summary>
        public void clearPendingRoomKey(string fullRoomKey)
        {
            if(_waitingForResponseChatRoomKey == fullRoomKey)
            {
                _waitingForResponseChatRoomKey = null;
                this.updateRoomStatusText();
            }
        }
        public string RoomStatusText
        {
            get { return _roomStatusText; }
            set
            {
                SetProperty(ref _roomStatusText, value);
            }
        }

        /// <summary>
        /// Checks in priority order: Init sets the text but hides it and stops; Connecting shows
        /// its text; a pending key equal to the current room shows the waiting text; otherwise the
        /// text is emptied and hidden. A pending key for a different room shows nothing.
        /// </summary>
        public void updateRoomStatusText()
        {
            if(ChatHubConnectionStatus == ChatConnectionStatusEnum.Init)
            {
                RoomStatusText = SettingsStore.Instance.Setting59Text.ToUpper();
                ShowRoomStatusText = false;
                return;
            }
            else if (ChatHubConnectionStatus == ChatConnectionStatusEnum.Connecting )
            {
                RoomStatusText = SettingsStore.Instance.Setting58Text.ToUpper();
                ShowRoomStatusText = true;
            }
            else if (_waitingForResponseChatRoomKey != null && _waitingForResponseChatRoomKey == CurrentFullRoomKey )
            {
                RoomStatusText = SettingsStore.Instance.Setting65Text.ToUpper();
                ShowRoomStatusText = true;
            }
            else
            {
                RoomStatusText = String.Empty;
                ShowRoomStatusText = false;
            }
        }


        public bool ShowRoomStatusText
        {
            get { return _showRoomStatusText; }
            set
            {
                SetProperty(ref _showRoomStatusText, value);
            }
        }

        /// <summary>
        /// Empty text is ignored. Longer text is cut to 140 characters, so 150 characters send only
        /// the first 140. The colors come from the lazy getters, so the white and black fallbacks
        /// are used when nothing was chosen. The async call is not awaited.
        /// </summary>
        public void sendChatMessageText(string chatMessage)
        {
            if (String.IsNullOrEmpty(chatMessage))
            {
                return;
            }
            if (chatMessage.Length > 140)
            {
                chatMessage = chatMessage.Substring(0, 140);
            }
            AppContext.Services.Chat.RegisterRoomAsync(CurrentFullRoomKey, AppContext.GameState.Hud.Codename, chatMessage, 
                this.SelectedForegroundColor.Value, this.SelectedBackgroundColor.Value);
        }

        /// <summary>
        /// Called with the list of persisted messages of a chat room. Builds the
        /// message list and reloads the collection on the UI thread.
        /// </summary>
        /// <param name="initChatRoomResponse"></param>
        public void onChatRoomInitialized(InitChatRoomDto initChatRoomResponse)
        {
            // Any exception inside is logged and swallowed. If it happens before the pending key
            // is cleared, the room keeps showing the waiting text.
            try
            {
                // Replies for any room other than the current one are dropped. This comparison is
                // case-sensitive, while onChatRoomMessageReceived ignores case.
                if (initChatRoomResponse.FullRoomKey == CurrentFullRoomKey)
                {
                    List<ChatMessage> messages = new List<ChatMessage>();

                    // span carries over between iterations, but the i > 0 guard below keeps the
                    // stale value from being used at index 0.
                    TimeSpan span = new TimeSpan();
                    for (int i = initChatRoomResponse.Messages.Count - 1; i >= 0; i--)
                    {
                        var messageRead = GetChatMessage(initChatRoomResponse.Messages[i]);
                        // The gap is measured against the next-older message at index i - 1.
                        // Example: entries at 10:00 and 10:07 give 7 minutes, which is over 5, so
                        // the newer message shows its timestamp. Index 0 is never compared and
                        // never gets a timestamp here.
                        if (i > 0)
                        {
                            span = initChatRoomResponse.Messages[i].EntryTimeStampUtc - initChatRoomResponse.Messages[i - 1].EntryTimeStampUtc;
                        }
                        if (i > 0 && span.TotalMinutes > 5)
                        {
                            messageRead.ShowTimestamp = true;
                        }
                        

                        // Messages arrive oldest-first, so walking the index downward builds the
                        // list newest-first, the order NewMessageUI keeps. A later duplicate of the
                        // same reverse-timestamp key is dropped and the first copy met is kept.
                        if (messages.Where(x => x.MessageReverseTimestampKey == initChatRoomResponse.Messages[i].MessageReverseTimestampKey).Any() == false)
                        {
                            messages.Add(messageRead);
                        }
                    }

                    AppContext.Services.PropertyNotifier.Notify(new Action<List<ChatMessage>>(UpdateAllMessagesUI), messages, "UpdateAllMessages");
                    // Runs only after the rebuilt list has been handed to the notifier, so the
                    // waiting text goes away together with the new messages.
                    clearPendingRoomKey(initChatRoomResponse.FullRoomKey);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Chat UpdateAllMessages:: " + ex.Message );
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return;
            }
        }

        public DateTime LastChatRoomInitUtc
        {
            get { return _lastChatRoomInitUtc; }
            set
            {
                SetProperty(ref _lastChatRoomInitUtc, value);
            }
        }

        /// <summary>
        /// Replaces the collection's contents rather than the collection, so the bound instance
        /// stays the same. The mute check happens only as messages are added, so muting or unmuting
        /// later does not change messages already shown.
        /// </summary>
        private void UpdateAllMessagesUI(List<ChatMessage> messages)
        {
            try
            {
                if (CurrentRoomMessagesCollection != null)
                {
                    if (CurrentRoomMessagesCollection.Count > 0)
                    {
                        CurrentRoomMessagesCollection.Clear();
                    }

                    foreach (var message in messages)
                    {
                        if (isPlayerMuted(message.PlayerId))
                        {
                            // A muted player's text is replaced by a single fragment: a configured
                            // string wrapped in "~~" markers.
                            message.Broken = new string[] { "~~" + SettingsStore.Instance.SettingText463 + "~~" };
                        }

                        CurrentRoomMessagesCollection.Add(message);
                    }
                }

                // Both stamps are written even when the collection is null, so listeners still see
                // a change.
                LastMessageListChangeUtc = DateTime.UtcNow;
                LastChatRoomInitUtc = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Chat UpdateAllMessagesUI:: " + ex.Message );
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return;
            }
        }


        /// <summary>
        /// Called when a new message is received.
        /// </summary>
        /// <param name="newMessage"></param>
        public void onChatRoomMessageReceived(ChatRoomMessageDto newMessage)
        {
            // Compared ignoring case. While no room is current the key is null, the comparison is
            // false, and the message is dropped.
            bool roomMatchesCurrent = newMessage.FullRoomKey.Equals(CurrentFullRoomKey, StringComparison.OrdinalIgnoreCase);
            if (roomMatchesCurrent) 
            {
                ChatMessage messageRead = GetChatMessage(newMessage);
                AppContext.Services.PropertyNotifier.Notify(new Action<ChatMessage>(NewMessageUI), messageRead, "NewMessage");
            }
        }

        /// <summary>
        /// Inserted at index 0, so the newest message stays first, matching the order built by
        /// onChatRoomInitialized. No duplicate check on the reverse-timestamp key is made here.
        /// </summary>
        private void NewMessageUI(ChatMessage currentMessage)
        {
            try
            {
                if (CurrentRoomMessagesCollection != null)
                {
                    if (isPlayerMuted(currentMessage.PlayerId))
                    {
                        currentMessage.Broken = new string[] { "~~" + SettingsStore.Instance.SettingText463 + "~~" };
                    }

                    CurrentRoomMessagesCollection.Insert(0, currentMessage);
                }
                LastMessageListChangeUtc = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore,"Chat NewMessageUI:: " + ex.Message);

                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        public DateTime LastMessageSelectedUtc
        {
            get { return _lastMessageSelectedUtc; }
            set
            {
                SetProperty(ref _lastMessageSelectedUtc, value);
            }
        }

        public ChatMessage SelectedChatMessage
        {
            get { return _selectedChatMessage; }
            private set
            {
                SetProperty(ref _selectedChatMessage, value);
            }
        }

        /// <summary>
        /// The stamp is written on every call, even for the same message, so each tap reaches
        /// listeners. mutePlayerFromMessage and unmutePlayerFromMessage act on this message.
        /// </summary>
        public void selectChatMessage(ChatMessage message)
        {
            SelectedChatMessage = message;
            LastMessageSelectedUtc = DateTime.UtcNow;
        }

        public Action<ChatMessage> AddMessageUIDelegate
        {
            get { return _addMessageUIDelegate; }
            set
            {
                _addMessageUIDelegate = value;
            }
        }

        /// <summary>
        /// LikedBy and AbuseBy go through the constructor and the rest are copied field by field.
        /// ShowTimestamp keeps its default, so live messages do not get the gap timestamp that
        /// onChatRoomInitialized sets.
        /// </summary>
        private ChatMessage GetChatMessage(ChatRoomMessageDto currentMessage)
        {
            ChatMessage chatMessage = new ChatMessage(currentMessage.LikedBy, currentMessage.AbuseBy)
            {
                Background = currentMessage.Background,
                Broken = currentMessage.Broken,
                Codename = currentMessage.Codename,
                EntryTimeStampUtc = currentMessage.EntryTimeStampUtc,
                Font = currentMessage.Font,
                Foreground = currentMessage.Foreground,
                FullRoomKey = currentMessage.FullRoomKey,
                MessageReverseTimestampKey = currentMessage.MessageReverseTimestampKey,
                OverrideMessage = currentMessage.OverrideMessage,
                PlayerId = currentMessage.PlayerId,
            };
            return chatMessage;
        }

        /// <summary>
        /// Changes are ignored unless they are for the current room and the message is still in the
        /// collection. The message is found by its reverse-timestamp key and AddLike is given the
        /// codename.
        /// </summary>
        public void applyMessageLikeUpdate(ChatMessageModifiedDto messageHasChanged)
        {
            if (messageHasChanged.FullRoomKey == CurrentFullRoomKey)
            {
                var message = CurrentRoomMessagesCollection.Where(x => x.MessageReverseTimestampKey == messageHasChanged.MessageReverseTimestampKey).FirstOrDefault();
                if (message != null)
                {
                    message.AddLike(messageHasChanged.ByCodename);
                }
            }
        }

        public Action<string, string> LikeMessageUIDelegate
        {
            get { return _likeMessageUIDelegate; }
            set
            {
                _likeMessageUIDelegate = value;
            }
        }

        /// <summary>
        /// Replaces the shown text with a configured prefix followed by the codename in brackets.
        /// Example: codename X gives the prefix then "[X]".
        /// </summary>
        public void applyMessageLikedOverride(ChatMessageModifiedDto messageHasChanged)
        {
            if (messageHasChanged.FullRoomKey == CurrentFullRoomKey)
            {
                var message = CurrentRoomMessagesCollection.Where(x => x.MessageReverseTimestampKey == messageHasChanged.MessageReverseTimestampKey).FirstOrDefault();
                if (message != null)
                {
                    message.OverrideMessage = SettingsStore.Instance.Value62 + "[" + messageHasChanged.ByCodename + "]";
                }
            }
        }

        public Action<string> SuppressMessageUIDelegate
        {
            get { return _suppressMessageUIDelegate; }
            set
            {
                _suppressMessageUIDelegate = value;
            }
        }

        /// <summary>
        /// Same lookup as the like update, but it sets the configured suppression text as the
        /// override.
        /// </summary>
        public void applyMessageSuppressed(ChatMessageModifiedDto messageHasChanged)
        {
            if (messageHasChanged.FullRoomKey == CurrentFullRoomKey)
            {
                var message = CurrentRoomMessagesCollection.Where(x => x.MessageReverseTimestampKey == messageHasChanged.MessageReverseTimestampKey).FirstOrDefault();
                if (message != null)
                {
                    message.OverrideMessage = SettingsStore.Instance.Setting76Value;
                }
            }
        }

        public Action<string> AuthorSuppressMessageUIDelegate
        {
            get { return _authorSuppressMessageUIDelegate; }
            set
            {
                _authorSuppressMessageUIDelegate = value;
            }
        }

        /// <summary>
        /// Same lookup again. ReportAbuse on the message receives the reporting codename.
        /// </summary>
        public void applyMessageFlagged(ChatMessageModifiedDto messageHasChanged)
        {
            if (messageHasChanged.FullRoomKey == CurrentFullRoomKey)
            {
                var message = CurrentRoomMessagesCollection.Where(x => x.MessageReverseTimestampKey == messageHasChanged.MessageReverseTimestampKey).FirstOrDefault();
                if (message != null)
                {
                    message.ReportAbuse(messageHasChanged.ByCodename);
                }
            }
        }

        public Action<string, string> FlagMessageUIDelegate
        {
            get { return _flagMessageUIDelegate; }
            set
            {
                _flagMessageUIDelegate = value;
            }
        }

        public DateTime LastChatRoomListChangeUtc
        {
            get { return _chatRoomListChangeUtc; }
            set
            {
                SetProperty(ref _chatRoomListChangeUtc, value);
            }
        }

        /// <summary>
        /// If either id is 0, both are replaced: first from the profile's cached zone, otherwise
        /// from an active map zone with ZoneId above 0. Example: country 5 and region 0 with a
        /// cached zone 7/9 become 7 and 9. With neither source, the zeros are sent as they are.
        /// </summary>
        public void requestChatRooms()
        {
            IsRequestingChatRooms = true;

            if (SelectedCountryId == 0 || SelectedRegionId == 0)
            {
                var cachedZone = AppContext.Services.Profile.CurrentZone;
                if (cachedZone != null)
                {
                    SelectedCountryId = cachedZone.CountryId;
                    SelectedRegionId = cachedZone.RegionId;
                }
                else
                {
                    if ((AppContext.GameState.MapOverlay.ActiveZone != null) && (AppContext.GameState.MapOverlay.ActiveZone.ZoneId > 0))
                    {
                        SelectedCountryId = AppContext.GameState.MapOverlay.ActiveZone.CountryId;
                        SelectedRegionId = AppContext.GameState.MapOverlay.ActiveZone.RegionId;
                    }
                }
            }

            AppContext.Api.MemorialClient.GetChatRooms(SelectedRegionId, SelectedCountryId,
                new ResultCallback<ChatRoomsResponse>(GetChatRoomListResult));
        }

        public DateTime SelectedRoomLastUpdatedUtc
        {
            get { return _lastSelectedRoomLastUpdatedUtc; }
            set
            {
                SetProperty(ref _lastSelectedRoomLastUpdatedUtc, value);
            }
        }
        public void refreshSelectedRoomInfo()
        {
            // Uses RoomKey, not FullRoomKey, and reads SelectedChatRoom, so a room must be
            // selected first.
            AppContext.Api.MemorialClient.GetChatRoomInfo(SelectedChatRoom.RoomKey,
                new ResultCallback<ChatRoomInfoResponse>(RefreshSelectedChatRoomResult));
        }

        public DateTime LastInviteActionUtc
        {
            get { return _inviteActionUtc; }
            set
            {
                SetProperty(ref _inviteActionUtc, value);
            }
        }

        public bool InviteActionSuccess
        {
            get { return _inviteActionSuccess; }
            set
            {
                SetProperty(ref _inviteActionSuccess, value);
            }
        }
        public string InviteActionMessage
        {
            get { return _inviteActionMessage; }
            set
            {
                SetProperty(ref _inviteActionMessage, value);
            }
        }

        /// <summary>
        /// Both invite actions do nothing without a selected room. Their handlers look the room up
        /// again by SelectedChatRoom.RoomKey when the reply comes.
        /// </summary>
        public void enableRoomInvites()
        {
            if (SelectedChatRoom != null) 
            {
                AppContext.Api.MemorialClient.SendChatInviteAction(SelectedChatRoom.RoomKey, true, 
                    new ResultCallback<ResponseBase>(AcceptChatRoomInviteResult));
            }
        }

        public void disableRoomInvites()
        {
            if (SelectedChatRoom != null)
            {
                AppContext.Api.MemorialClient.SendChatInviteAction(SelectedChatRoom.RoomKey, false, new ResultCallback<ResponseBase>(DeclineChatRoomInviteResult));
            }
        }

        #region ChatRoomListResult

        /// <summary>
        /// On failure only the busy flag is cleared and both lists keep their old contents. On
        /// success each room goes into exactly one list depending on its invited status.
        /// </summary>
        private void GetChatRoomListResult(ChatRoomsResponse response)
        {
            IsRequestingChatRooms = false;

            if (response.Success)
            {
                ChatRooms.Clear();
                ChatRoomInvites.Clear();

                foreach (var room in response.Rooms)
                {
                    if (room.Status == (int)ChatRoomStatusEnum.Invited)
                    {
                        ChatRoomInvites.Add(new ChatRoom()
                        {
                            ImageUrl = room.ImageUrl,
                            Name = room.Name,
                            RoomKey = room.RoomKey,
                            RoomType = room.RoomType,
                            Status = room.Status,
                            AdminPlayerId = room.AdminPlayerId,
                            PlayerIsModerator = room.PlayerIsModerator
                        });
                    }
                    else
                    {
                        var chatRoom = new ChatRoom()
                        {
                            ImageUrl = room.ImageUrl,
                            Name = room.Name,
                            RoomKey = room.RoomKey,
                            RoomType = room.RoomType,
                            Status = room.Status,
                            AdminPlayerId = room.AdminPlayerId,
                            PlayerIsModerator = room.PlayerIsModerator
                        };
                        ChatRooms.Add(chatRoom);
                    }

                }

                foreach (var invite in ChatRoomInvites)
                {
                    // Each invite is inserted at index 0 in turn, so they end up reversed at the
                    // top. Example: invites A then B give a ChatRooms list starting B, A.
                    ChatRooms.Insert(0, invite);
                }

                LastChatRoomListChangeUtc = DateTime.UtcNow;
                // The connection check runs without being awaited. Failures are logged at Warning
                // by SafeTaskRunner and do not reach this method.
                SafeTaskRunner.FireAndForget(async () => 
                {
                    await AppContext.Services.Chat.CheckConnectionAsync();
                }, "ChatRoomListResult", LogSeverityEnum.Warning);

                updateRoomStatusText();
            }
        }
        /// <summary>
        /// Writes into whichever room is selected when the reply arrives, so changing the selection
        /// while the request is outstanding puts this info on the newer room. Members are cleared
        /// and rebuilt in place.
        /// </summary>
        private void RefreshSelectedChatRoomResult(ChatRoomInfoResponse response)
        {
            if (response.Success)
            {
                SelectedChatRoom.Description = response.Description;
                SelectedChatRoom.Topic = response.Topic;
                SelectedChatRoom.Rating = response.Rating;

                SelectedChatRoom.Members.Clear();
                foreach (var member in response.Members)
                {
                    SelectedChatRoom.Members.Add(new RoomMember()
                        {
                            Codename = member.Codename,
                            ConnectionId = member.ConnectionId,
                            Faction = member.Faction,
                            ImageUrl = member.ImageUrl,
                            MemberType = ChatRoomStatusConverter.GetChatRoomStatusEnum(member.MemberType),
                            PlayerId = member.PlayerId
                        }
                    );
                }

                SelectedRoomLastUpdatedUtc = DateTime.UtcNow;
            }
            else
            {
                // Status messages are joined with no separator. Example: "A" and "B" show as "AB".
                // The same pattern is used by the other error handlers here.
                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }

        }
        /// <summary>
        /// Removes the room from ChatRooms only. The copy held in ChatRoomInvites stays until the
        /// next room list reply.
        /// </summary>
        private void DeclineChatRoomInviteResult(ResponseBase response)
        {
            if (response.Success)
            {
                InviteActionMessage = SettingsStore.Instance.Setting4Text.ToUpper();
                InviteActionSuccess = true;

                var matchingRoom = ChatRooms.Where(x => x.RoomKey == SelectedChatRoom.RoomKey).FirstOrDefault();
                if (matchingRoom != null)
                {
                    ChatRooms.Remove(matchingRoom);
                    LastChatRoomListChangeUtc = DateTime.UtcNow;
                }
            }
            else
            {
                InviteActionSuccess = false;

                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }

            LastInviteActionUtc = DateTime.UtcNow;
        }
        private void AcceptChatRoomInviteResult(ResponseBase response)
        {
            if (response.Success)
            {
                InviteActionMessage = SettingsStore.Instance.FallbackValue.ToUpper();
                InviteActionSuccess = true;

                // The room is removed and added back so it moves to the end of the list, with its
                // Status set to 3.
                var matchingRoom = ChatRooms.Where(x => x.RoomKey == SelectedChatRoom.RoomKey).FirstOrDefault();
                if (matchingRoom != null)
                {
                    ChatRooms.Remove(matchingRoom);
                    matchingRoom.Status = 3;
                    ChatRooms.Add(matchingRoom);
                    LastChatRoomListChangeUtc = DateTime.UtcNow;
                }
            }
            else
            {
                InviteActionSuccess = false;

                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }

            LastInviteActionUtc = DateTime.UtcNow;
        }

        #endregion

        #region Chat Room Regional Filter

        public bool IsCountrySelected
        {
            get { return _countryId > 0; }
        }

        /// <summary>
        /// The setter always drops the cached region list and announces the region properties, even
        /// when the id is unchanged. The region id itself is not reset.
        /// </summary>
        public int SelectedCountryId
        {
            get { return _countryId; }
            set
            {
                SetProperty(ref _countryId, value);
                _regionList = null;
                RaisePropertyChanged(() => this.SelectedRegionListItem);
                RaisePropertyChanged(() => this.RegionList);
                RaisePropertyChanged(() => this.IsCountrySelected);
            }
        }
        /// <summary>
        /// Falls back to the first country when the id has no entry, including 0. The setter writes
        /// only Num.
        /// </summary>
        public LinkItem SelectedCountryListItem
        {
            get 
            {
                var found = CountryList.Where(x => x.Num == SelectedCountryId).FirstOrDefault();
                if (found != null)
                {
                    return found; 
                }
                else
                {
                    return CountryList.First();
                }
            }
            set
            {
                this.SelectedCountryId = value.Num;
            }
        }
        /// <summary>
        /// Built once and kept for the life of the view model, sorted by display name. Example: an
        /// entry with Amount 12 gives Value "Country:12" and Num 12.
        /// </summary>
        public List<LinkItem> CountryList
        {
            get
            {
                if (_countryList == null)
                {
                    _countryList = RecordCatalog.SafeRecords.Select(x => new LinkItem()
                        {
                            Display = x.Caption,
                            Value = "Country:" + x.Amount.ToString(),
                            Num = x.Amount,
                        })
                        .OrderBy(x=>x.Display)
                        .ToList();
                }
                return _countryList;
            }
        }

        public bool IsRegionSelected
        {
            get { return _regionId > 0; }
        }

        public int SelectedRegionId
        {
            get { return _regionId; }
            set
            {
                // Only on a real change is the selected region item announced again.
                if (SetProperty(ref _regionId, value) )
                {
                    RaisePropertyChanged(() => this.SelectedRegionListItem);
                }
            }
        }
        public LinkItem SelectedRegionListItem
        {
            get 
            {
                var found = RegionList.Where(x => x.Num == SelectedRegionId).FirstOrDefault();
                if (found != null)
                {
                    return found; 
                }
                else
                {
                    return RegionList.First();
                }
            }
            set
            {
                this.SelectedRegionId = value.Num;
            }
        }

        /// <summary>
        /// Built lazily for the current country. When the country is 0 it first adopts the cached
        /// zone. That setter nulls the region cache, which is still null here, so the list below is
        /// built for the adopted country.
        /// </summary>
        public List<LinkItem> RegionList
        {
            get 
            { 
                if(_regionList == null)
                {
                    if (SelectedCountryId == 0) // Then first load, check the app setting zone cache.
                    {
                        Zone cachedZone = AppContext.Services.Profile.CurrentZone;
                        if (cachedZone != null)
                        {
                            this.SelectedCountryId = cachedZone.CountryId;
                            this.SelectedRegionId = cachedZone.RegionId;
                        }
                    }

                    _regionList = RecordCatalog.GetEntries(SelectedCountryId, false)
                        .Select(x => new LinkItem()
                        {
                            Display = x.Tag,
                            Value = "Region:" + x.Row.ToString(),
                            Num = x.Row,
                        })
                        .OrderBy(x=>x.Display)
                        .ToList();
                }
                return _regionList; 
            }
        }

        /// <summary>
        /// loadChatRoom runs first so the message list is cleared and the "Country:" key becomes
        /// current. The selected room is then renamed in place, which needs SelectedChatRoom to be
        /// non-null. Finally the room list is requested.
        /// </summary>
        public void selectCountryRoom()
        {
            loadChatRoom(SelectedCountryListItem.Value);
            SelectedChatRoom.Name = SelectedCountryListItem.Display;
            SelectedChatRoom.RoomKey = SelectedCountryListItem.Value;
            requestChatRooms();
        }

        /// <summary>
        /// Same order as selectCountryRoom, using the "Region:" key of the selected region item.
        /// </summary>
        public void selectRegionRoom()
        {
            loadChatRoom(SelectedRegionListItem.Value);
            SelectedChatRoom.Name = SelectedRegionListItem.Display;
            SelectedChatRoom.RoomKey = SelectedRegionListItem.Value;
            requestChatRooms();
        }

        #endregion

        public bool FailedToConnect
        {
            get { return _failedToConnect; }
            set
            {
                SetProperty(ref _failedToConnect, value);
            }
        }

        #region Chat Input -- Chat Bar

        public DateTime TriggerChatInvitePopupUtc
        {
            get { return _tapRoomInvitePopup; }
            set
            {
                SetProperty(ref _tapRoomInvitePopup, value);
            }
        }
        public DateTime TriggerChatRoomSelectUtc
        {
            get { return _tapSelectRoom; }
            set
            {
                SetProperty(ref _tapSelectRoom, value);
            }
        }

        #endregion

        #region Messaging Settings

        private bool _refreshingCommSettings;

        /// <summary>
        /// Indicates if communication settings are being refreshed from the service.
        /// </summary>
        public bool RefreshingCommSettings
        {
            // Shared with the block and unblock calls, which set it true too. Any of their replies
            // clears it.
            get { return _refreshingCommSettings; }
            set
            {
                SetProperty(ref _refreshingCommSettings, value);
            }
        }

        public DateTime LastCommSettingsResponseUtc
        {
            get { return _lastCommSettingsResponseUtc; }
            set
            {
                SetProperty(ref _lastCommSettingsResponseUtc, value);
            }
        }
        private DateTime _lastCommSettingsResponseUtc;

        /// <summary>
        /// Calls out the service to download the most updated comm settings i.e. whether can P2P message or not.
        /// </summary>
        public void refreshCommSettings()
        {
            RefreshingCommSettings = true;
            AppContext.Api.MessageClient.GetCommSettings(new ResultCallback<CommSettingsResponse>(RefreshCommSettingsResult));
        }

        /// <summary>
        /// Ban texts are written only when the reply carries a date, so an older text is kept when
        /// a ban has ended. The status title is chosen in priority order: permanent ban, then abuse
        /// points above 0, then clean.
        /// </summary>
        private void RefreshCommSettingsResult(CommSettingsResponse response)
        {
            RefreshingCommSettings = false;
            if (response.Success)
            {
                EnableP2PMessages = response.EnableP2PMessages;
                BlockedPlayers = response.BlockedPlayers;
                AbusesThatCanBeAppealed = response.AbusesThatCanBeAppealed;
                MaxAbuseUntilPermP2PBan = response.MaxAbuseUntilPermP2PBan;
                CurrentWireAbusePoints = response.CurrentWireAbusePoints;

                if (String.IsNullOrEmpty(response.BannedFromP2PUntilUtc) == false)
                {
                    BannedFromP2PUntilText = String.Format(SettingsStore.Instance.Setting49Text2, response.BannedFromP2PUntilUtc);
                }
                if (String.IsNullOrEmpty(response.BannedFromPubChatFlaggingUntilUtc) == false)
                {
                    BannedFromPubChatFlaggingUntilText = String.Format(SettingsStore.Instance.Setting48Text2, response.BannedFromPubChatFlaggingUntilUtc);
                }
                if (String.IsNullOrEmpty(response.BannedFromPubChatUntilUtc) == false)
                {
                    BannedFromPubChatUntilText = String.Format(SettingsStore.Instance.Setting47Text2, response.BannedFromPubChatUntilUtc);
                }

                if (response.IsPermenantlyBannedFromP2P)
                {
                    WireStatusTitle = SettingsStore.Instance.Setting46Text2.ToUpper();
                    WireStatus = SettingsStore.Instance.Setting56Text2;
                } else if (response.CurrentWireAbusePoints > 0)
                {
                    WireStatusTitle = SettingsStore.Instance.Setting55Text2.ToUpper();
                    WireStatus = String.Format(SettingsStore.Instance.Setting57Text2, AbusePercentText);
                }
                else
                {
                    WireStatusTitle = SettingsStore.Instance.Setting51Text2.ToUpper();
                    WireStatus = string.Empty;
                    // Only the clean branch resets these two texts to their defaults. The other
                    // branches keep earlier texts unless the counts below replace them.
                    AbuseCountText = SettingsStore.Instance.Setting52Text2;
                    FalseReportText = SettingsStore.Instance.Setting53Text2;
                }

                // Example: 0 points and AbuseCount 2 give the clean title, then AbuseCountText
                // formatted with "2".
                if (response.AbuseCount > 0)
                {
                    AbuseCountText = String.Format(SettingsStore.Instance.Setting44Text2, response.AbuseCount.ToString());
                }

                if (response.FalseReportCount > 0)
                {
                    FalseReportText = String.Format(SettingsStore.Instance.Setting50Text2, response.FalseReportCount.ToString());
                }

                LastCommSettingsResponseUtc = DateTime.UtcNow;
            }
            else
            {
                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }
        }

        public int CurrentWireAbusePoints
        {
            get { return _currentWireAbusePoints; }
            set
            {
                SetProperty(ref _currentWireAbusePoints, value);
            }
        }
        public int MaxAbuseUntilPermP2PBan
        {
            get { return _maxAbuseUntilPermP2PBan; }
            set
            {
                SetProperty(ref _maxAbuseUntilPermP2PBan, value);
            }
        }
        /// <summary>
        /// Floor of points times 100 over the maximum. Example: 3 of 8 gives 300 / 8 = 37.5, shown
        /// as "37%". The divisor is a double, so a maximum of 0 yields a non-finite value instead
        /// of throwing.
        /// </summary>
        public string AbusePercentText
        {
            get {
                return Math.Floor((this.CurrentWireAbusePoints * 100) / Convert.ToDouble(this.MaxAbuseUntilPermP2PBan)) + "%";
            }
        }
        private int _currentWireAbusePoints;
        private int _maxAbuseUntilPermP2PBan;
        private string _bannedFromP2PUntilText;

        public string BannedFromP2PUntilText
        {
            get { return _bannedFromP2PUntilText; }
            set
            {
                SetProperty(ref _bannedFromP2PUntilText, value);
            }
        }

        private string _bannedFromPubChatFlaggingUntilText;
        public string BannedFromPubChatFlaggingUntilText
        {
            get { return _bannedFromPubChatFlaggingUntilText; }
            set
            {
                SetProperty(ref _bannedFromPubChatFlaggingUntilText, value);
            }
        }

        private string _bannedFromPubChatUntilText;
        public string BannedFromPubChatUntilText
        {
            get { return _bannedFromPubChatUntilText; }
            set
            {
                SetProperty(ref _bannedFromPubChatUntilText, value);
            }
        }

        private bool _enableP2PMessages;

        public bool EnableP2PMessages
        {
            get { return _enableP2PMessages; }
            set
            {
                SetProperty(ref _enableP2PMessages, value);
            }
        }

        private string _wireStatusTitle;

        public string WireStatusTitle
        {
            get { return _wireStatusTitle; }
            set
            {
                SetProperty(ref _wireStatusTitle, value);
            }
        }

        private string _abuseCountText;

        public string AbuseCountText
        {
            get { return _abuseCountText; }
            set
            {
                SetProperty(ref _abuseCountText, value);
            }
        }

        /// <summary>
        /// Follows AbuseCountText on each read and raises no notice of its own.
        /// </summary>
        public bool ShowAbuseCountText
        {
            get { return String.IsNullOrEmpty(AbuseCountText) == false; }
        }

        private string _falseReportText;

        public string FalseReportText
        {
            get { return _falseReportText; }
            set
            {
                SetProperty(ref _falseReportText, value);
            }
        }

        public bool ShowFalseReportText
        {
            get { return String.IsNullOrEmpty(FalseReportText) == false; }
        }

        private string _wireStatus;

        public string WireStatus
        {
            get { return _wireStatus; }
            set
            {
                SetProperty(ref _wireStatus, value);
            }
        }

        private List<BlockedPlayer> _blockedPlayers;
        private List<ReportedAbuse> _abusesCanAppeal;
        private DateTime _lastWireMessageAppealedUtc;
        private DateTime _lastWireMessageFlaggedUtc;

        /// <summary>
        /// The players that this Player has blocked from communicating directly.
        /// </summary>
        public List<BlockedPlayer> BlockedPlayers
        {
            // Starts as an empty list from the constructor. Comm settings replace the instance,
            // and BlockMessagingResult refills it in place.
            get { return _blockedPlayers; }
            set
            {
                SetProperty(ref _blockedPlayers, value);
            }
        }
        public List<ReportedAbuse> AbusesThatCanBeAppealed
        {
            get { return _abusesCanAppeal; }
            set
            {
                SetProperty(ref _abusesCanAppeal, value);
            }
        }

        public DateTime LastWireMessageAppealedUtc
        {
            get { return _lastWireMessageAppealedUtc; }
            set
            {
                SetProperty(ref _lastWireMessageAppealedUtc, value);
            }
        }
        public void appealWireMessage(string appealMessage)
        {
            AppContext.Api.MessageClient.AppealAbuse(appealMessage, new ResultCallback<ResponseBase>(AppealMessageResult));
        }

        /// <summary>
        /// The stamp and the comm settings reload happen on both success and failure, so the abuse
        /// status is fetched again after every appeal.
        /// </summary>
        private void AppealMessageResult(ResponseBase response)
        {
            if (response.Success)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting30Text2, null);
            }
            else
            {
                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }
            LastWireMessageAppealedUtc = DateTime.UtcNow;
            refreshCommSettings();
        }

        public DateTime LastWireMessageFlaggedUtc
        {
            get { return _lastWireMessageFlaggedUtc; }
            set
            {
                SetProperty(ref _lastWireMessageFlaggedUtc, value);
            }
        }

        public void flagWireMessage(int messageId)
        {
            // The int argument is checked for a value above 0 and then sent together with the
            // selected dispatch's MessageId, so a dispatch must be selected. Zero or below shows a
            // configured error and sends nothing.
            if (messageId > 0)
            {
                AppContext.Api.MessageClient.ReportAbuse(SelectedDispatch.MessageId, messageId, new ResultCallback<ResponseBase>(FlagMessageAbuseResult));
            }
            else
            {
                AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.Setting31Text2, null);
            }
        }

        private void FlagMessageAbuseResult(ResponseBase response)
        {
            if (response.Success)
            {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting13Text2, null);
            }
            else
            {
                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }
            LastWireMessageFlaggedUtc = DateTime.UtcNow;
        }

        #endregion

        #region BAN stuff -- CheckZoneForMessagingBan

        public bool CheckingMessagingStatus
        {
            get { return _checkingMessagingStatus; }
            set
            {
                SetProperty(ref _checkingMessagingStatus, value);
            }
        }
            private bool _checkingMessagingStatus;

        public bool MessagingEnabled
        {
            get { return _messageiningEnabled; }
            set
            {
                SetProperty(ref _messageiningEnabled, value);
            }
        }
            private bool _messageiningEnabled;

        public string MessagingStatusText
        {
            get { return _messagingStatus != null ? _messagingStatus : String.Empty; }
            set
            {
                SetProperty(ref _messagingStatus, value);
            }
        }
            private string _messagingStatus;

        /// <summary>
        /// The most recent date and time this value was updated based
        /// on the call to the server.
        /// </summary>
        public DateTime LastMessagingStatusUpdatedUtc
        {
                get { return _lastMessagaingStatusUpdatedUtc; }
                set
                {
                    SetProperty(ref _lastMessagaingStatusUpdatedUtc, value);
                }
        }
            private DateTime _lastMessagaingStatusUpdatedUtc;

        /// <summary>
        /// Asks the server whether the player can message the current
        /// ToPlayerId and updates MessagingEnabled and MessagingStatusText.
        /// </summary>
        public void checkMessagingStatus()
        {
            // No request is made while ToPlayerId is 0 or below, and the flags keep their old
            // values.
            if (ToPlayerId > 0)
            {
                CheckingMessagingStatus = true;

                AppContext.Api.MessageClient.MutePlayer(ToPlayerId, new ResultCallback<ResponseBase>(CheckZoneForMessagingBanResult));
            }
        }
            private void CheckZoneForMessagingBanResult(ResponseBase response)
            {
                // Only the first status counts. With none, MessagingEnabled and the text stay as
                // they were, but the stamp is still written.
                CheckingMessagingStatus = false;
                var _result = response.ResponseStatuses.FirstOrDefault();

                if(_result != null)
                {
                    MessagingEnabled = _result.Code == 916 ? true : false; // 916 Means P2P Messaging is allowed.
                    MessagingStatusText = _result.Message; 
                }

                LastMessagingStatusUpdatedUtc = DateTime.UtcNow;
            }

        public DateTime LastBlockMessagingResponseUtc
        {
            get { return _lastBlockMessagingResponseUtc; }
            set
            {
                SetProperty(ref _lastBlockMessagingResponseUtc, value);
            }
        }
            private DateTime _lastBlockMessagingResponseUtc;

        /// <summary>
        /// Blocks P2P messaging from the current ToPlayerId.
        /// </summary>
        public void blockMessaging()
        {
            // Sets the comm settings busy flag, which BlockMessagingResult clears.
            RefreshingCommSettings = true;

            AppContext.Api.MessageClient.BlockPlayerMessaging(ToPlayerId, new ResultCallback<BlockMessagingResponse>(BlockMessagingResult));
        }

        public void unblockMessaging()
        {
            RefreshingCommSettings = true;
            AppContext.Api.MessageClient.UnblockPlayerMessaging(ToPlayerId, new ResultCallback<BlockMessagingResponse>(BlockMessagingResult));
        }

        /// <param name="playerIdToBlock"></param>
        public void blockMessagingForPlayer(int playerIdToBlock)
        {
            // Takes an explicit id instead of ToPlayerId. The shared result handler still decides
            // MessagingEnabled from ToPlayerId.
            RefreshingCommSettings = true;
            AppContext.Api.MessageClient.UnblockPlayerMessaging(playerIdToBlock, new ResultCallback<BlockMessagingResponse>(BlockMessagingResult));
        }
            /// <summary>
            /// Only an Information result replaces the blocked list and recomputes
            /// MessagingEnabled. Any other type goes to DisplayResults. With no status at all, only
            /// the busy flag and the stamp change.
            /// </summary>
            private void BlockMessagingResult(BlockMessagingResponse response)
            {
                RefreshingCommSettings = false;

                CommandResult result = response.ResponseStatuses.FirstOrDefault();
                if (result != null)
                {
                    if (result.ResultType == (int)MessageTypes.Information)
                    {
                        AppContext.GameState.Overlay.ShowInfo(result.Message, null);

                        BlockedPlayers.Clear();
                        if (response.BlockedPlayers != null)
                        {
                            BlockedPlayers.AddRange(response.BlockedPlayers);
                        }
                        // Messaging is enabled exactly when ToPlayerId is absent from the
                        // refreshed blocked list.
                        MessagingEnabled = (BlockedPlayers.Select(x => x.PlayerId).Contains(ToPlayerId) == false);
                    }
                    else
                    {
                        AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
                    }
                }

                LastBlockMessagingResponseUtc = DateTime.UtcNow;
            }

        #endregion

        #region ** Wire Messaging | Com-Cell Events **

        public bool IsSendingWireMessage
        {
            get { return _sendingWireMessage; }
            set
            {
                SetProperty(ref _sendingWireMessage, value);
            }
        }
        private bool _sendingWireMessage;
        private DateTime _lastComEventUtc;
        private string _comEventText;
        private int _playerId;
        private string _playerCodename;
        private string _imageUrl;
        private string _prefilledMessage;

        public DateTime LastComEventUtc
        {
            get { return _lastComEventUtc; }

            set
            {
                // On a real change this tells the profile about the event using ToPlayerId and
                // ComEventText, so the text must be set before the stamp. SendWireMessageResult
                // keeps that order.
                if (SetProperty(ref _lastComEventUtc, value))
                {
                    AppContext.GameState.Profile.OnComEvent(ToPlayerId, ComEventText);
                }
            }
        }
        public string ComEventText
        {
            get { return _comEventText; }
            set
            {
                SetProperty(ref _comEventText, value);
            }
        }

        public int ToPlayerId
        {
            get { return _playerId; }
            set
            {
                SetProperty(ref _playerId, value);
            }
        }
        public string ToCodename
        {
            get { return _playerCodename; }
            set
            {
                SetProperty(ref _playerCodename, value);
            }
        }
        public string ToImageUrl
        {
            get { return _imageUrl; }
            set
            {
                SetProperty(ref _imageUrl, value);
            }
        }
        public string PrefilledMessage
        {
            get { return _prefilledMessage; }
            set
            {
                SetProperty(ref _prefilledMessage, value);
            }
        }

        /// <summary>
        /// Set before a send to offer a zone id. sendWireMessage resets it to 0 on every call, so
        /// it lasts for one message.
        /// </summary>
        public int IncludeZoneIdOnMessage { get; set; }
        public string getZoneIdTag(int zoneId)
        {
            return WireMessageTags.ZONE_ID_QUOTED_TEMPLATE + zoneId.ToString();
        }

        public void sendWireMessage(string message)
        {
            int zoneIdToInclude = 0;

            // The zone id goes along only if the text still contains its tag. Example: with 42
            // stored, a message containing the tag for 42 sends 42, and a message whose tag was
            // deleted sends 0.
            if (message.IndexOf(getZoneIdTag(this.IncludeZoneIdOnMessage)) > -1)
            {
                zoneIdToInclude = this.IncludeZoneIdOnMessage;
            }

            this.IncludeZoneIdOnMessage = 0;

            IsSendingWireMessage = true;

            // Colors come from the lazy selected-color getters, so the fallbacks are sent when
            // nothing was chosen.
            AppContext.Api.MessageClient.SendMessage(ToPlayerId, ToCodename, message, this.SelectedForegroundColor.Value, this.SelectedBackgroundColor.Value, zoneIdToInclude, null,
                new ResultCallback<ResponseBase>(SendWireMessageResult));
        }

        /// <summary>
        /// On success the text is set before the stamp, because the LastComEventUtc setter reads
        /// ComEventText. A launch check is then scheduled.
        /// </summary>
        private void SendWireMessageResult(ResponseBase response)
        {
            IsSendingWireMessage = false;

            if (response.Success)
            {
                ComEventText = SettingsStore.Instance.Setting11Text2;
                LastComEventUtc = DateTime.UtcNow;
                AppContext.Services.Navigation.ScheduleLaunchCheck();
            }
            else
            {
                string messages = String.Empty;

                foreach (var status in response.ResponseStatuses)
                {
                    messages += status.Message;
                }

                AppContext.GameState.Overlay.ShowError(messages, null);
            }
        }

        public Dispatch ReferencedDispatch
        {
            get { return _referencedDispatch; }
            set
            {
                SetProperty(ref _referencedDispatch, value);
            }
        }
            private Dispatch _referencedDispatch;

        /// <summary>
        /// Gets the full message detail of the referenced message id from the 
        /// server and then sets the ReferencedDispatch property to the new message.
        /// </summary>
        /// <param name="refMessageId"></param>
        public void requestReferencedDispatch(string refMessageId)
        {
            // Empty or null ids are ignored. Only the first dispatch in the reply is used.
            if (String.IsNullOrEmpty(refMessageId) == false)
            {
                AppContext.Api.MessageClient.GetCodenameDispatches(refMessageId, new ResultCallback<DispatchListResponse>(GetReferencedMessageByIdResult));
            }
        }
            private void GetReferencedMessageByIdResult(DispatchListResponse response)
            {
                if (response.Success)
                {
                    if (response.Messages != null)
                    {
                        Dispatch referencedDispatch = response.Messages.FirstOrDefault();
                        // A successful reply with no messages leaves the previous
                        // ReferencedDispatch in place.
                        if (referencedDispatch != null)
                        {
                            ReferencedDispatch = referencedDispatch;
                        }
                    }
                }
                else
                {
                    AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
                }
            }

        #endregion

        #region EnablePrivateMessagesToPlayer

        public void setDispatchAutoRead(bool enableMessagesFromAnyone)
        {
            AppContext.Api.MessageClient.SetAllowPublicDispatches(enableMessagesFromAnyone, new ResultCallback<ResponseBase>(UpdateEnableMessagesSettingResult));
        }
        /// <summary>
        /// Only failures are reported. Success changes no local state.
        /// </summary>
        private void UpdateEnableMessagesSettingResult(ResponseBase response)
        {
            if (response.Success == false)
            {
                AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
            }
        }

        #endregion

        #region **** Upgrade Actions

        public void purchaseChatUpgrade(int gameItemId)
        {
            // An id missing from the catalog is ignored and no request is sent. The lambda
            // captures the found item for the spend record.
            GameItem upgrade = ChatUpgradesCatalog.Where(x => x.GameItemId == gameItemId).FirstOrDefault();
            if (upgrade == null)
            {
                return;
            }

            RefreshingChatUpgrades = true;

            AppContext.Api.MissionClient.PurchaseGameItem(upgrade.GameItemId, upgrade.ItemType, InGameCurrencyEnum.Coins,
                new ResultCallback<ChatUpgradesResponse>(response =>
                {
                    if (response.Success)
                    {
                        AppContext.Services.Storage.RecordSpend(InGameCurrencyEnum.Coins, GameItemConverter.GetGameItemEnumName(upgrade.ItemType), upgrade.CoinCost);
                    }
                    // The purchase reply is the same type as the owned-upgrade reply, so it is
                    // handed to GetChatUpgradesResult. That clears the busy flag and, on success,
                    // refills the owned list.
                    GetChatUpgradesResult(response);
                    RaisePropertyChanged(() => ChatUpgradesCatalog);
                }));
        }

        /// <summary>
        /// Computed on each read. Muting sets MutedPlayers, which raises that property's notice,
        /// not this one.
        /// </summary>
        public bool SelectedChatMessagePlayerMuted
        {
            get
            {
                bool result = false;

                if (SelectedChatMessage != null)
                {
                    result = isPlayerMuted(SelectedChatMessage.PlayerId);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns true when player is muted.
        /// </summary>
        /// <param name="playerId"></param>
        /// <returns></returns>
        public bool isPlayerMuted(int playerId)
        {
            // Only the player id in Item1 is compared. The stored codename plays no part.
            bool isMuted = false;

            if ((MutedPlayers.Where(x => x.Item1 == playerId).Any()) == false)
            {
                isMuted = false;
            }
            else
            {
                isMuted = true;
            }

            return isMuted;
        }

        List<Tuple<int, string>> _mutedPlayers;
        /// <summary>
        /// Filled from the profile on first read. The setter takes the list returned by the
        /// profile's add or remove call, so this view model and the profile stay in step.
        /// </summary>
        public List<Tuple<int, string>> MutedPlayers
        {
            set
            {
                SetProperty(ref _mutedPlayers, value);
            }
            get
            {
                if (_mutedPlayers == null)
                {
                    _mutedPlayers = AppContext.Services.Profile.MutedPlayers;
                }
                return _mutedPlayers;
            }
        }

        public void mutePlayerFromMessage()
        {
            // Nothing happens without a selected chat message. Messages already on screen are not
            // re-marked, since the mute text is applied only when messages are added.
            if (SelectedChatMessage != null)
            {
                MutedPlayers = AppContext.Services.Profile.AddMutedPlayer(SelectedChatMessage.PlayerId, SelectedChatMessage.Codename);
            }
        }

        public void unmutePlayerFromMessage()
        {
            if (SelectedChatMessage != null)
            {
                MutedPlayers = AppContext.Services.Profile.RemoveMutedPlayer(SelectedChatMessage.PlayerId);
            }
        }

        #endregion

        private DateTime _triggerNewPlayersButtonUtc;

        /// <summary>
        /// A DateTime value that represents when the specific button is pressed.
        /// </summary>
        public DateTime TriggerNewPlayersButtonUtc
        {
            // Listeners react to the new time value. The value itself carries no data.
            get { return _triggerNewPlayersButtonUtc; }
            set
            {
                SetProperty(ref _triggerNewPlayersButtonUtc, value);
            }
        }

    }
}
