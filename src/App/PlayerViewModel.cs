/*
 * View model for a single selected player. The selected profile is filled from the local HUD, from
 * a search result, or by fetching a player id from the deployment client, and the same screen can
 * load that player's achievements and ranks on request. Each server call passes a private handler
 * as its callback. Most handlers clear a busy flag, check Success, and show response statuses on
 * the overlay. Refresh, rank and achievement replies are applied only if their PlayerId still
 * matches the selected player. Finished actions stamp a *Utc property that views can watch as a
 * change signal.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class PlayerViewModel : DateParser
    {

        /// <summary>
        /// Created on first read of SelectedPlayer and then never replaced; ApplyPlayerProfile
        /// overwrites its fields in place.
        /// </summary>
        private PlayerProfile _selectedPlayer;

        private string _searchString;

        private DateTime _lastSearchUtc;

        private ObservableCollection<PlayerProfile> _searchResults;

        private bool _refreshingPlayer;

        private DateTime _selectedPlayerChangedUtc;

        private int _selectedTabIndex;

        private bool _loadingRanksOrAchievements;

        private DateTime _achievementsLastUpdatedUtc;

        private ObservableCollection<Achievement> _achievements;

        private DateTime _ranksLastUpdatedUtc;

        private ObservableCollection<PlayerRank> _playerRanks;

        private DateTime _lastRequestSupportUtc;

        private bool _requestSupportSuccess;

        private string _requestSupportMessage;

        private DateTime _lastComEventUtc;

        private string _comEventText;

        private bool _isLaunching;

        /// <summary>
        /// Achievements and PlayerRanks have no setters, so the collections created here last as
        /// long as this object.
        /// </summary>
        public PlayerViewModel()
        {
            _achievements = new ObservableCollection<Achievement>();
            _playerRanks = new ObservableCollection<PlayerRank>();
            SearchResults = new ObservableCollection<PlayerProfile>();
            // Paired with the Release call in the finalizer.
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes this object, so the Release call happens
        /// at no fixed time.
        /// </summary>
        ~PlayerViewModel()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Only defers to the base class; it does not fetch the selected player again.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
        }

        /// <summary>
        /// Builds the profile from HUD state alone, with no server call. ActiveStatus and
        /// AtlantisIsGoldStatus are not set here, so ApplyPlayerProfile copies PlayerProfile's
        /// defaults for them.
        /// </summary>
        public void CopyHudProfile()
        {
            // Self
            ApplyPlayerProfile(new PlayerProfile
            {
                PlayerId = AppContext.GameState.Hud.PlayerId,
                Codename = AppContext.GameState.Hud.Codename,
                RankName = AppContext.GameState.Hud.RankName,
                IsInfected = AppContext.GameState.Hud.IsInfected,
                FactionId = AppContext.GameState.Hud.FactionId,
                ImageUrl = AppContext.GameState.Hud.ImageUrl,
                TotalZonesCaptured = AppContext.GameState.Hud.TotalZonesCaptured,
                ZonesCurrentlyLeading = AppContext.GameState.Hud.ZonesCurrentlyLeading,
                Level = AppContext.GameState.Hud.CurrentLevel,
                IsSpy = AppContext.GameState.Hud.IsSpy,
                IsDoubleAgent = AppContext.GameState.Hud.IsDoubleAgent,
                IsRougeAgent = AppContext.GameState.Hud.IsRougeAgent,
                RankPoints = AppContext.GameState.Hud.RankPoints,
                ScopeUpgradePercent = AppContext.GameState.Hud.ScopeUpgradePercent,
                LastWeekIsGoldStatus = AppContext.GameState.Hud.LastWeekIsGoldStatus,
                ThisWeekIsGoldStatus = AppContext.GameState.Hud.ThisWeekIsGoldStatus,
                ShowElite = AppContext.GameState.Hud.ShowElite,
                CurrentXP = AppContext.GameState.Hud.CurrentXP,
                MinXP = AppContext.GameState.Hud.MinXP,
                MaxXP = AppContext.GameState.Hud.MaxXP
            });
        }

        #region Player Profile

        /// <summary>
        /// The lazy creation means this getter never returns null.
        /// </summary>
        public PlayerProfile SelectedPlayer => _selectedPlayer ?? (_selectedPlayer = new PlayerProfile());

        /// <summary>
        /// Not raised by ApplyPlayerProfile, so views must re-read it after a selection change.
        /// </summary>
        public bool SelfIsSelected => SelectedPlayer != null && SelectedPlayer.PlayerId == AppContext.GameState.Hud.PlayerId;

        #region Search

        public string SearchString
        {
            get => _searchString;
            set
            {
                // EnableSearch depends on SearchString, so it is re-notified only when SetProperty
                // reports that the value actually changed.
                if (SetProperty(ref _searchString, value)) RaisePropertyChanged(() => EnableSearch);
            }
        }

        public bool EnableSearch => !string.IsNullOrEmpty(SearchString);

        public DateTime LastSearchUtc
        {
            get => _lastSearchUtc;
            set => SetProperty(ref _lastSearchUtc, value);
        }

        public ObservableCollection<PlayerProfile> SearchResults
        {
            get => _searchResults;
            set => SetProperty(ref _searchResults, value);
        }

        /// <summary>
        /// The old results are cleared first. An empty string returns here with no request and
        /// without stamping LastSearchUtc.
        /// </summary>
        public void RunSearch()
        {
            SearchResults.Clear();
            if (string.IsNullOrEmpty(SearchString))
            {
                return;
            }

            AppContext.Api.DeploymentClient.SearchPlayers(SearchString, SearchResponseHandler);
        }

        /// <summary>
        /// On success with players, a new collection replaces SearchResults. On failure or an empty
        /// list, the collection cleared by RunSearch stays empty. LastSearchUtc and the overlay
        /// update happen in every case.
        /// </summary>
        private void SearchResponseHandler(PlayerSearchResponse response)
        {
            if (response.Success)
            {
                if (response.Players != null && response.Players.Count() > 0)
                {
                    var profiles = new ObservableCollection<PlayerProfile>();
                    foreach (var item in response.Players)
                    {
                        profiles.Add(item);
                    }

                    SearchResults = profiles;
                }
            }

            LastSearchUtc = DateTime.UtcNow;
            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }

        #endregion

        #region Refresh

        public bool RefreshingPlayer
        {
            get => _refreshingPlayer;
            set => SetProperty(ref _refreshingPlayer, value);
        }

        /// <summary>
        /// RefreshingPlayer stays true until RefreshPlayerResponseHandler runs.
        /// </summary>
        private void RefreshPlayer()
        {
            if (SelectedPlayer == null) return;
            RefreshingPlayer = true;
            AppContext.Api.DeploymentClient.GetPlayerProfile(SelectedPlayer.PlayerId, RefreshPlayerResponseHandler);
        }

        /// <summary>
        /// The busy flag is cleared even on failure. The id check drops late replies: if player 5
        /// is selected and then player 7 before 5's reply arrives, the reply for 5 no longer
        /// matches and is ignored.
        /// </summary>
        private void RefreshPlayerResponseHandler(PlayerProfile profile)
        {
            RefreshingPlayer = false;
            if (profile.Success && SelectedPlayer.PlayerId == profile.PlayerId)
            {
                ApplyPlayerProfile(profile);
            }

            AppContext.GameState.Overlay.DisplayResults(profile.ResponseStatuses);
        }

        #endregion

        #region Load

        /// <summary>
        /// Applies a stub holding only the id, so the view shows the new selection at once with
        /// every other field reset and both lists cleared. The server fetch then fills in the rest.
        /// </summary>
        public void SelectPlayer(int playerId)
        {
            RefreshingPlayer = true;
            ApplyPlayerProfile(new PlayerProfile { PlayerId = playerId });
            RefreshPlayer();
        }

        /// <summary>
        /// Copies field by field into the existing SelectedPlayer instead of swapping the instance.
        /// Ranks and achievements are cleared because they belonged to the previous selection.
        /// </summary>
        public void ApplyPlayerProfile(IPlayerProfile player)
        {

            Achievements.Clear();
            PlayerRanks.Clear();

            // A null input resets every copied field to the defaults of a new PlayerProfile.
            player = player ?? new PlayerProfile();
            SelectedPlayer.PlayerId = player.PlayerId;
            SelectedPlayer.Codename = player.Codename;
            SelectedPlayer.ImageUrl = player.ImageUrl;
            SelectedPlayer.FactionId = player.FactionId;
            SelectedPlayer.Level = player.Level;
            SelectedPlayer.RankName = player.RankName;
            SelectedPlayer.TotalZonesCaptured = player.TotalZonesCaptured;
            SelectedPlayer.ZonesCurrentlyLeading = player.ZonesCurrentlyLeading;
            SelectedPlayer.ActiveStatus = player.ActiveStatus;
            SelectedPlayer.IsInfected = player.IsInfected;
            SelectedPlayer.IsSpy = player.IsSpy;
            SelectedPlayer.IsDoubleAgent = player.IsDoubleAgent;
            SelectedPlayer.IsRougeAgent = player.IsRougeAgent;
            SelectedPlayer.RankPoints = player.RankPoints;
            SelectedPlayer.ScopeUpgradePercent = player.ScopeUpgradePercent;
            SelectedPlayer.LastWeekIsGoldStatus = player.LastWeekIsGoldStatus;
            SelectedPlayer.ThisWeekIsGoldStatus = player.ThisWeekIsGoldStatus;
            SelectedPlayer.AtlantisIsGoldStatus = player.AtlantisIsGoldStatus;
            SelectedPlayer.ShowElite = player.ShowElite;
            SelectedPlayer.CurrentXP = player.CurrentXP;
            SelectedPlayer.MinXP = player.MinXP;
            SelectedPlayer.MaxXP = player.MaxXP;

            // The SelectedPlayer reference is unchanged, so an explicit notification is needed.
            // SelfIsSelected, InfectedDateText and the count strings are not notified here.
            RaisePropertyChanged(() => SelectedPlayer);
            SelectedPlayerChangedUtc = DateTime.UtcNow;
        }

        public DateTime SelectedPlayerChangedUtc
        {
            get => _selectedPlayerChangedUtc;
            set => SetProperty(ref _selectedPlayerChangedUtc, value);
        }

        #endregion

        #endregion

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set => SetProperty(ref _selectedTabIndex, value);
        }

        /// <summary>
        /// Returns text only when the selected player is the HUD player and that player is
        /// infected; otherwise it returns null.
        /// </summary>
        public string InfectedDateText
        {
            get
            {
                if (SelectedPlayer.PlayerId == AppContext.GameState.Hud.PlayerId)
                {
                    if (AppContext.GameState.Hud.IsInfected)
                    {
                        var untilTime = AppContext.GameState.Hud.InfectedUntilUtc;
                        untilTime = untilTime.ToLocalTime();
                        // Under the invariant culture, "ddd" is a three-letter English day, so the
                        // first 16 characters are always the day, a comma and space, the
                        // ten-character date and one trailing space. The time part is cut off.
                        return untilTime.ToString("ddd, MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture).Substring(0, 16);
                    }
                }
                return null;
            }
        }

        #region Ranks and Achievements

        public bool LoadingRanksOrAchievements
        {
            get => _loadingRanksOrAchievements;
            set => SetProperty(ref _loadingRanksOrAchievements, value);
        }

        public DateTime AchievementsLastUpdatedUtc
        {
            get => _achievementsLastUpdatedUtc;
            set => SetProperty(ref _achievementsLastUpdatedUtc, value);
        }

        /// <summary>
        /// Counts awarded achievements with thousands separators from the current culture. It is
        /// not notified when Achievements changes.
        /// </summary>
        public string CompletedAchievementsString => Achievements.Where(o => o.IsAwarded).Count().ToString("N0");

        public ObservableCollection<Achievement> Achievements => _achievements;

        /// <summary>
        /// LoadingRanksOrAchievements is shared with LoadPlayerRanks. If both loads run, the first
        /// reply clears the flag while the other is still pending.
        /// </summary>
        public void LoadAchievements()
        {
            if (SelectedPlayer != null)
            {
                Achievements.Clear();
                LoadingRanksOrAchievements = true;
                AppContext.Api.LeaderboardClient.GetAchievements(SelectedPlayer.PlayerId, GetAchievementsResponseHandler);
            }
        }

        /// <summary>
        /// Counts earned ranks, not the profile's RankPoints value.
        /// </summary>
        public string RankPointsString => PlayerRanks.Where(o => o.IsEarned).Count().ToString("N0");

        public DateTime RanksLastUpdatedUtc
        {
            get => _ranksLastUpdatedUtc;
            set => SetProperty(ref _ranksLastUpdatedUtc, value);
        }

        public ObservableCollection<PlayerRank> PlayerRanks => _playerRanks;

        public void LoadPlayerRanks()
        {
            if (SelectedPlayer != null)
            {
                PlayerRanks.Clear();
                LoadingRanksOrAchievements = true;
                AppContext.Api.LeaderboardClient.GetPlayerRanks(SelectedPlayer.PlayerId, GetPlayerRanksResponseHandler);
            }
        }

        #endregion

        #region Request Support

        public DateTime LastRequestSupportUtc
        {
            get => _lastRequestSupportUtc;
            set => SetProperty(ref _lastRequestSupportUtc, value);
        }

        public bool RequestSupportSuccess
        {
            get => _requestSupportSuccess;
            set => SetProperty(ref _requestSupportSuccess, value);
        }

        public string RequestSupportMessage
        {
            get => _requestSupportMessage;
            set => SetProperty(ref _requestSupportMessage, value);
        }

        /// <summary>
        /// A value of zero sends nothing and leaves the support properties untouched. The request
        /// names the player by Codename, not by id.
        /// </summary>
        public void RequestSupport(int selectedRankPoints)
        {
            if (selectedRankPoints != 0)
                AppContext.Api.MessageClient.RequestZoneDispatch(SelectedPlayer.Codename, selectedRankPoints,
                    RequestSupportResponseHandler);
        }

        #endregion

        #region Communication

        /// <summary>
        /// Messages for other players are ignored. The text is set before the timestamp, so
        /// anything watching LastComEventUtc reads the new text.
        /// </summary>
        public void OnComEvent(int playerId, string message)
        {
            if (playerId == SelectedPlayer.PlayerId)
            {
                ComEventText = message;
                LastComEventUtc = DateTime.UtcNow;
            }
        }

        public DateTime LastComEventUtc
        {
            get => _lastComEventUtc;
            set => SetProperty(ref _lastComEventUtc, value);
        }

        public string ComEventText
        {
            get => _comEventText;
            set => SetProperty(ref _comEventText, value);
        }

        #endregion

        #region Duties

        public bool IsLaunching
        {
            get => _isLaunching;
            set => SetProperty(ref _isLaunching, value);
        }

        /// <summary>
        /// IsLaunching is cleared only in PlayerLaunchedHandle.
        /// </summary>
        public void Launch()
        {
            IsLaunching = true;
            AppContext.Api.DeploymentClient.LaunchMemorial(SelectedPlayer.Codename, PlayerLaunchedHandle);
        }

        #endregion

        // Service Response Handlers

        #region Service Response Handlers

        private void GetAchievementsResponseHandler(AchievementsResponse response)
        {
            // Clearing again here means a reply replaces the list instead of appending to it, even
            // when two loads overlap.
            Achievements.Clear();
            LoadingRanksOrAchievements = false;

            if (response.Success)
            {
                // Same stale-reply check as the refresh handler. A mismatched reply leaves the
                // list empty and the timestamp unchanged.
                if (response.PlayerId == SelectedPlayer.PlayerId)
                {
                    foreach (var item in response.AchievementList)
                    {
                        Achievements.Add(item);
                    }

                    AchievementsLastUpdatedUtc = DateTime.UtcNow;
                }
            }
        }

        private void GetPlayerRanksResponseHandler(PlayerRanksResponse response)
        {
            // Unlike the achievements handler, this one also passes its statuses to the overlay.
            PlayerRanks.Clear();
            LoadingRanksOrAchievements = false;
            if (response.Success)
            {
                if (response.PlayerId == SelectedPlayer.PlayerId)
                {
                    foreach (var item in response.Ranks)
                    {
                        PlayerRanks.Add(item);
                    }

                    RanksLastUpdatedUtc = DateTime.UtcNow;
                }
            }

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }

        /// <summary>
        /// The success text comes from a settings entry, not from the response.
        /// </summary>
        private void RequestSupportResponseHandler(ResponseBase response)
        {
            if (response.Success)
            {
                RequestSupportSuccess = true;
                RequestSupportMessage = SettingsStore.Instance.Setting61Text;
            }
            else
            {
                RequestSupportSuccess = false;
                // On failure the first status becomes the inline message and is removed, so the
                // overlay shows only the rest. For example, with three statuses the first is shown
                // inline and two go to the overlay.
                if (response.ResponseStatuses.Any())
                {
                    var first = response.ResponseStatuses.First();
                    RequestSupportMessage = first.Message;
                    response.ResponseStatuses.Remove(first);
                }
            }

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
            // Stamped last, so watchers of LastRequestSupportUtc see the final success flag and
            // message.
            LastRequestSupportUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// The busy flag is cleared whether or not the launch succeeded.
        /// </summary>
        private void PlayerLaunchedHandle(RootHudNode response)
        {
            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
            IsLaunching = false;
        }

        #endregion

    }
}
