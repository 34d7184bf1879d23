/*
 * Caches the player's session data (game content, session state, app settings, zone history, muted
 * players and the lookup lists built from content) and writes changes back through an
 * IStorageProvider. LoadAsync reads the stored state in parallel and fills in defaults. Before it
 * finishes, most getters hand back empty or default objects and break into an attached debugger.
 * Setting CurrentContent or calling RefreshFormations rebuilds the consumable, scope-upgrade and
 * formation lists, which the name lookups and SetFormations read. Storage writes go through
 * SafeTaskRunner without being awaited, so callers carry on before the write completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// Session cache behind IPlayerProfile2. Fields start null and are created lazily by their
    /// getters or filled by LoadAsync. Reset clears them again.
    /// </summary>
    public class GameSession : IPlayerProfile2
    {
        #region Fields

        /// <summary>
        /// Cap on the zone history list kept by GetConnectedZones. Entries past this index are
        /// dropped from the end.
        /// </summary>
        private const int MaximumHistory = 10;

        /// <summary>
        /// Cap on the muted player list kept by AddMutedPlayer. The oldest entries, at the end, are
        /// removed first.
        /// </summary>
        private const int MaxMuted = 10;

        /// <summary>
        /// Backing store for every load and save in this class. It is set once in the constructor
        /// and never replaced.
        /// </summary>
        private IStorageProvider persistentStorage;

        /// <summary>
        /// True, if data has been set. (or actually, fresh data has been read from storage or as a default object)
        /// </summary>
        private bool dataHasBeenSet = false;

        private Content _content = null;

        private SessionState _sessionState = null;

        private AppSettings _appSettings = null;

        private Zone _zone;

        /// <summary>
        /// Player inventory and the consumable lookup built from content. The Inventory getter
        /// creates an empty list when null, but nothing in this class fills it.
        /// </summary>
        private List<PlayerInventoryEntry> _inventory = null;
        private List<ConsumableItem> _consumables = null;

        private List<ScopeUpgradeItem> _scopeUpgrades = null;
        /// <summary>
        /// Player scope upgrade state. When null, the ScopeUpgrades getter replaces it with an
        /// instance whose Entries list is empty.
        /// </summary>
        private PlayerScopeUpgradesState _playerScopeUpgradesState = null;

        private List<Formation> _formations = null;
        private CubesToCreditsExchangeRate _cubesToCreditsExchangeRate = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only stores the provider. No data is read until LoadAsync runs.
        /// </summary>
        public GameSession(IStorageProvider aPersistentStorage)
        {
            persistentStorage = aPersistentStorage;
        }

        /// <summary>
        /// Retrieves the state objects from persistent storage
        /// </summary>
        public async Task LoadAsync()
        {
            // Locals collect the stored states from the parallel loads so they can be converted
            // after every task has finished.
            ZoneHistoryState zoneHistory = null;
            MutedPlayersState mutedPlayersState = null;
            // Start time for the performance trace written at the end of the load.
            DateTime startTime = DateTime.UtcNow;

            // The four storage reads and SaveAsync, which loads settings, run concurrently. Each
            // one writes a different variable or field, so they do not overwrite each other. If
            // any of them throws, WhenAll rethrows, the defaults below are skipped and
            // dataHasBeenSet stays false.
            await Task.WhenAll(
                Task.Run(async () => { zoneHistory = await persistentStorage.LoadZoneHistoryAsync(); }),
                Task.Run(async () => { _content = await persistentStorage.LoadContentAsync(); }),
                Task.Run(async () => { _sessionState = await persistentStorage.LoadSessionAsync(); }),
                Task.Run(async () => { mutedPlayersState = await persistentStorage.LoadMutedPlayersAsync(); }),
                SaveAsync()
                );

            // Zone history and muted players are never null after a load, which the null checks in
            // GetConnectedZones and AddMutedPlayer depend on. Before LoadAsync they are null and those
            // methods return a fresh empty list.
            _zoneHistory = new List<Zone>();
            if (zoneHistory != null)
                _zoneHistory = zoneHistory.Zones.Select(r => new Zone(r)).ToList();

            // The stored list is used directly as the live muted list, so AddMutedPlayer and
            // RemoveMutedPlayer change that list in place.
            _playerHistory = new List<Tuple<int, string>>();
            if (mutedPlayersState != null)
                _playerHistory = mutedPlayersState.MutedPlayers;

            // A missing stored session is replaced by an empty SessionState, so IsSessionActive is
            // true after any completed load.
            if (_sessionState == null)
                _sessionState = new SessionState();

            // SaveAsync has normally already filled this in. The check keeps the default of full
            // sound volume and music off as a last fallback.
            if (_appSettings == null)
            {
                _appSettings = new AppSettings
                {
                    SoundVolume = 1.0f,
                    MusicVolume = 0f
                };
            }

            // From here on, the getters stop breaking into the debugger for early access.
            dataHasBeenSet = true;

            // Writes the load time in milliseconds as a performance trace, wrapped in two strings
            // from the string table.
            TraceWriter.WriteTrace(ProgramTraceType.Performance,
                StringTable.GetString(1109746) + (DateTime.UtcNow - startTime).TotalMilliseconds.ToString() + StringTable.GetString(1109804));
        }

        /// <summary>
        /// Starts a background SaveAllAsync on the provider, then drops the cached content,
        /// session, lookups and zone. Settings go back to their defaults, so IsReady stays true
        /// while IsSessionActive becomes false. Zone history, muted players, tips and
        /// dataHasBeenSet are left as they are.
        /// </summary>
        public void Reset()
        {
            SafeTaskRunner.FireAndForget(persistentStorage.SaveAllAsync, null, LogSeverityEnum.Verbose);
            _appSettings = new AppSettings
            {
                SoundVolume = 1.0f,
                MusicVolume = 0f
            };
            _sessionState = null;
            _content = null;
            _cubesToCreditsExchangeRate = null;
            _playerScopeUpgradesState = null;
            _consumables = null;
            _inventory = null;
            _scopeUpgrades = null;
            _formations = null;
            _zone = null;
        }

        /// <summary>
        /// The game content.  (Must be fetched during login process)
        /// </summary>
        public Content CurrentContent
        {
            // Never returns null. Before any content is set, it creates and keeps an empty
            // Content.
            get
            {
                // Breaks only when a debugger is attached, to flag reads made before LoadAsync has
                // completed.
                if (!dataHasBeenSet && Debugger.IsAttached)
                    Debugger.Break();

                if (_content == null)
                    _content = new Content();

                return _content;
            }
            // Stores the new content, saves it in the background and rebuilds the three lookup
            // lists right away. A null value clears _content, and the next get replaces it with an
            // empty Content.
            set
            {
                this._content = value;

                SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveContentAsync, value, null, LogSeverityEnum.Verbose);

                // Each Set method keeps its old list when the matching content section is null.
                // Only a non-null section replaces the cached entries.
                SetLookups(this._content);
            }
        }

        /// <summary>
        /// Whether or not session state has been filled in yet
        /// </summary>
        public bool IsSessionActive { get { return _sessionState != null; } }

        /// <summary>
        /// The current session state.   (Must be read from storage to login)
        /// </summary>
        public SessionState Session
        {
            get
            {
                if (!dataHasBeenSet && Debugger.IsAttached)
                    Debugger.Break();

                if (_sessionState == null)
                    _sessionState = new SessionState();

                return _sessionState;
            }
        }

        /// <summary>
        /// Whether or not app settings have been filled in yet
        /// </summary>
        public bool IsReady { get { return _appSettings != null; } }

        /// <summary>
        /// When _appSettings is null, each get returns a new default object that is not kept in the
        /// field. Changes made to that object, for example by MarkVisited, do not reach
        /// _appSettings.
        /// </summary>
        public AppSettings Settings
        {
            get
            {
                // The field is read once here for the debugger check. The return expression below
                // reads it again.
                var settingsHolder = _appSettings;
                if (Debugger.IsAttached && settingsHolder == null)
                    Debugger.Break();

                // default
                return _appSettings != null
                    ? _appSettings
                    : new AppSettings
                    {
                        SoundVolume = 1.0f,
                        MusicVolume = 0f
                    };
            }
        }

        /// <summary>
        /// Saves the current _appSettings in the background and nothing else. MarkVisited,
        /// MarkWalkthroughCompleted and ResetWalkthroughs call it to store their changes.
        /// </summary>
        public void ClearFormations()
        {
            SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveSettingsAsync, _appSettings, null, LogSeverityEnum.Verbose);
            return;
        }

        /// <summary>
        /// Writes the current session state to storage in the background. If it is still null, null
        /// is passed to SaveSessionAsync.
        /// </summary>
        public void ApplyChanges()
        {
            SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveSessionAsync, _sessionState, null, LogSeverityEnum.Verbose);
            return;
        }

        /// <summary>
        /// Starts ReloadContentAsync without awaiting it. The lookup lists change when the reload
        /// completes, not when this returns.
        /// </summary>
        public void RefreshFormations()
        {
            SafeTaskRunner.FireAndForget(ReloadContentAsync, null, LogSeverityEnum.Verbose);
            return;
        }

        /// <summary>
        /// Caching operation
        /// </summary>
        /// <param name="gameContent"></param>
        private void SetLookups(Content gameContent)
        {
            // The order has no effect: the three lists are independent, and each is only replaced
            // when its content section is present.
            SetConsumables(gameContent);

            SetScopeUpgrades(gameContent);

            SetFormations(gameContent);
        }
        #endregion

        #region Zone History

        /// <summary>
        /// Gets or sets last zone viewed
        /// </summary>
        public Zone CurrentZone
        {
            get
            {
                return _zone;
            }

            // Changes the zone first, then notifies the map overlay when there was no previous
            // zone or the id changed. Going from a zone to null sends no notification. Going from
            // null to null does.
            set
            {
                Zone oldZel = _zone;
                _zone = value;

                if (oldZel == null || (_zone != null && oldZel.ZoneId != _zone.ZoneId))
                {
                    // Reset some context
                    AppContext.GameState.MapOverlay.NotifyZoneStatus();
                }
            }
        }

        #region Consumable Powerups Inventory

        /// <summary>
        /// Returns the Quantity of the first inventory entry with this id, or 0 when there is none.
        /// For example, an entry with Quantity 3 gives 3, and HasItem then returns true.
        /// </summary>
        public int GetItemCount(int consumableItemId)
        {
            PlayerInventoryEntry item = Inventory.Where(e => e.ConsumableItemId == consumableItemId).FirstOrDefault();

            return item == null ? 0 : item.Quantity;
        }

        public bool HasItem(int consumableItemId)
        {
            return GetItemCount(consumableItemId) > 0;
        }

        /// <summary>
        /// Reads the same entry and field as GetItemCount, so it returns the inventory quantity for
        /// the id, or 0.
        /// </summary>
        public int GetRank(int consumableItemId)
        {
            PlayerInventoryEntry item = Inventory.Where(e => e.ConsumableItemId == consumableItemId).FirstOrDefault();

            return item == null ? 0 : item.Quantity;
        }

        /// <summary>
        /// Retrieves player consumables equipment inventory, from cached values
        /// </summary>
        public List<PlayerInventoryEntry> Inventory
        {
            // Created on first access and never refilled from content here, so the list stays as
            // callers leave it.
            get
            {
                if (_inventory == null)
                {
                    _inventory = new List<PlayerInventoryEntry>();
                }

                return _inventory;
            }
        }
        #endregion Consumable Powerups

        #region Consumable Powerups Lookup Support
        /// <summary>
        /// Retrieves player consumables equipment menu, from cached values
        /// </summary>
        public List<ConsumableItem> Consumables
        {
            // Unlike the scope upgrade and formation getters, this one refills from CurrentContent
            // whenever the list is empty, not only when it is null. So every read retries while
            // the content has no consumables.
            get
            {
                if (_consumables == null)
                {
                    _consumables = new List<ConsumableItem>();
                }
                if (_consumables.Count == 0)
                    SetConsumables(CurrentContent);

                return _consumables;
            }
        }

        /// <summary>
        /// Looks the id up in Consumables, not in Formations. If it is missing, it reports an error
        /// and returns the CacheEntry55Text setting instead of null.
        /// </summary>
        public string GetFormationName(int consumableItemId)
        {
            ConsumableItem item = Consumables.Where(i => i.ConsumableItemId == consumableItemId).FirstOrDefault();

            if (item == null)
                AppContext.Services.Errors.ReportError("Selection details cache missing item: " +  consumableItemId.ToString(), null);
            
            return item == null ? SettingsStore.Instance.CacheEntry55Text : item.Name;
        }  
        
        private void SetConsumables(Content gameContent)
        {
            // just in case
            if (_consumables == null)
                _consumables = new List<ConsumableItem>();

            // A null content, or content without this section, leaves the current entries in place
            // instead of clearing them.
            if (gameContent?.ConsumableItemsContent != null)
            {
                _consumables.Clear();
                _consumables.AddRange(gameContent.ConsumableItemsContent);
            }
        }
        #endregion Consumable Powerups Lookup Support 
        
        #region Scope Upgrades Lookup Support
        /// <summary>
        /// Retrieves player scope menu, from cached values
        /// </summary>
        public List<ScopeUpgradeItem> ScopeUpgradeItems
        {
            get
            {
                // Filled from content only when the list is first created. An empty result stays
                // empty until SetLookups runs again.
                if (_scopeUpgrades == null)
                {
                    _scopeUpgrades = new List<ScopeUpgradeItem>();
                    SetScopeUpgrades(CurrentContent);
                }

                return _scopeUpgrades;
            }
        }

        /// <summary>
        /// Looks the id up among the scope upgrade items and returns the localized name. A missing
        /// id is reported and gives the CacheEntry55Text fallback.
        /// </summary>
        public string GetUnitName(int upgradeId)
        {
            ScopeUpgradeItem item = ScopeUpgradeItems.Where(i => i.UpgradeId == upgradeId).FirstOrDefault();

            if (item == null)
                AppContext.Services.Errors.ReportError("Scope Upgrade details cache missing item: " + upgradeId.ToString(), null);

            return item == null ? SettingsStore.Instance.CacheEntry55Text : item.NameLocalized;
        }

        private void SetScopeUpgrades(Content gameContent)
        {
            // just in case
            if (_scopeUpgrades == null)
                _scopeUpgrades = new List<ScopeUpgradeItem>();

            if (gameContent?.ScopeUpgradesContent != null)
            {
                _scopeUpgrades.Clear();
                _scopeUpgrades.AddRange(gameContent.ScopeUpgradesContent);
            }
        }

        /// <summary>
        /// Retrieves player scope upgrades state
        /// </summary>
        public PlayerScopeUpgradesState ScopeUpgrades
        {
            // Never returns null, and no stored state is loaded into this field in this class.
            get
            {
                if (_playerScopeUpgradesState == null)
                {
                    _playerScopeUpgradesState = new PlayerScopeUpgradesState
                    {
                        Entries = new List<PlayerScopeUpgradeEntry>()
                    };
                }

                return _playerScopeUpgradesState;
            }
        }
        #endregion Scope Upgrades Support   
        
        #region Formations Lookup Support
        /// <summary>
        /// Retrieves formations lookup if needed, from cached values
        /// </summary>
        public List<Formation> Formations
        {
            // Filled from content only when null. Setting null through the setter makes the next
            // get rebuild the list from CurrentContent.
            get
            {
                if (_formations == null)
                {
                    _formations = new List<Formation>();
                    SetFormations(CurrentContent);
                }

                return _formations;
            }

            // Replaces the cached list directly without saving it. SetLookups later overwrites its
            // contents only when content has a formations section.
            set { _formations = value; }
        }

        /// <summary>
        /// Unlike the other name lookups, a missing formation returns null after the error report,
        /// so callers must handle null.
        /// </summary>
        public string GetZoneName(int formationId)
        {
            Formation item = Formations.Where(i => i.Id == formationId).FirstOrDefault();

            if (item == null)
            {
                // Errlog
                AppContext.Services.Errors.ReportError("Formation details cache missing: " +  formationId.ToString(), null); 
                return null;
            }

            return item.DisplayName;
        }

        private void SetFormations(Content gameContent)
        {
            // just in case
            if (_formations == null)
                _formations = new List<Formation>();

            if (gameContent?.FormationsContent != null)
            {
                _formations.Clear();
                _formations.AddRange(gameContent.FormationsContent);
            }
        }
        #endregion Formations Lookup Support 

        /// <summary>
        /// Fills the given collection with one formation per family for the player's current HUD
        /// level. The chosen Formation objects are the shared cached instances, so IsLocked and
        /// NextUpgradeLevel are changed on them in place.
        /// </summary>
        public void SetFormations(ObservableCollection<Formation> formations)
        {
            // Cleared before the try block, so when there are no formations or an exception
            // occurs, the collection is left empty or partly filled.
            formations.Clear();

            try
            {
                // The Formations getter creates the list when it is null, so the null half of the
                // check below does not arise from this call.
                List<Formation> allList = Formations;

                // If not already populated, do not proceed
                if (allList == null || allList.Count <= 0)
                {
                    return;
                }

                // Get all the family/familyOrder groups that we need to process.
                // Also highest level formation in group.
                // The formation's Family + FamilyOrder will let us find the tower.
                // When done we will have a single list, only available towers.
                List<Tuple<int, int>> familyGroupsList = allList
                    .Select(f => new Tuple<int, int>(f.Family, f.FamilyOrder))
                    .Distinct()
                    .OrderBy(f =>  f.Item2)  // FamilyOrder (0 = level 1, etc.)
                    .GroupBy(f => f.Item1)
                    .Select(g => g.First())
                    .ToList();

                // Loop through each family group we need to process
                int currentLevel = AppContext.GameState.Hud.CurrentLevel; // player's level- over required in this case
                // familyGroupsList holds one entry per family, ordered by that family's lowest
                // FamilyOrder, and only Item1 is read. Example: a family with levels 1, 5 and 10
                // at player level 6 shows the level 5 tower unlocked with NextUpgradeLevel 10. At
                // level 0 it shows the level 1 tower locked. At level 12 it shows the level 10
                // tower with NextUpgradeLevel 0.
                foreach (Tuple<int, int> familyGroup in familyGroupsList)
                {
                    // Find the highest level available for this family group     
                    // Find the one lowest tower that is not available for this group
                    Formation avTower = allList
                        .Where(f => f.Family == familyGroup.Item1 && f.LevelRequired <= currentLevel)
                        .OrderByDescending(f => f.LevelRequired)
                            .FirstOrDefault();

                    // No tower in the family is reachable at this level. The family's lowest-level
                    // tower is shown locked. First cannot fail here, because the family came from
                    // this same list.
                    if (avTower == null)
                    {
                        avTower = allList
                            .Where(f => f.Family == familyGroup.Item1)
                            .OrderBy(f => f.LevelRequired)
                            .First();

                        avTower.IsLocked = true;
                    }
                    else 
                    {
                        // When two towers share a LevelRequired, the stable sort keeps the one
                        // that appears first in the cached list.
                        avTower.IsLocked = false;

                        // The next available upgrade for this family.  If there is none, don't set
                        Formation nextAvailable = allList
                            .Where(f => f.Family == familyGroup.Item1 && f.LevelRequired > currentLevel)
                            .OrderBy(f => f.LevelRequired)
                            .FirstOrDefault();

                        if (nextAvailable != null)
                        {
                            avTower.NextUpgradeLevel = nextAvailable.LevelRequired;
                        }
                        else
                        {
                            // 0 means the family has no higher tower to upgrade to.
                            avTower.NextUpgradeLevel = 0;
                        }
                    }

                    // Always also add this formation
                    formations.Add(avTower);
                }
            }
            catch (Exception e)
            {
                // Any exception is only traced and shown to the player through the overlay. The
                // method does not rethrow.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Failed populating formations" + e.Message);
                AppContext.GameState.Overlay.ShowError(SettingsStore.Instance.SettingValue29, null);
            }  
        }

        #region CubesToCredits Exhcange Lookup Support

        /// <summary>
        /// The getter never returns null: a missing or nulled rate is replaced with a new default
        /// instance.
        /// </summary>
        public CubesToCreditsExchangeRate ExchangeRate
        {
            get
            {
                if (_cubesToCreditsExchangeRate == null)
                    _cubesToCreditsExchangeRate = new CubesToCreditsExchangeRate();

                return _cubesToCreditsExchangeRate;
            }

            set { _cubesToCreditsExchangeRate = value; }
        }
        #endregion Cubes To Credits Support   

        /// <summary>
        /// Records the page name in TutorialsViewed once. Only a newly added name triggers a
        /// settings save, so repeat visits do not write to storage.
        /// </summary>
        public void MarkVisited(NavPages aPage)
        {
            if (Settings.TutorialsViewed == null)
                Settings.TutorialsViewed = new List<string>();

            if (!Settings.TutorialsViewed.Contains(NavPageConverter.GetPageName(aPage)))
            {
                Settings.TutorialsViewed.Add(NavPageConverter.GetPageName(aPage));
                ClearFormations();
            }
        }

        /// <summary>
        /// Returns true only when the page name is already in TutorialsViewed. With no list at all,
        /// every page returns false.
        /// </summary>
        public bool CanNavigateTo(NavPages aPage)
        {
            if (Settings.TutorialsViewed == null)
                return false;

            return Settings.TutorialsViewed.Contains(NavPageConverter.GetPageName(aPage));
        }

        /// <summary>
        /// A refresh date later than the current UTC time is treated as unusable. It returns the
        /// local time twenty years back, so the content looks long out of date.
        /// </summary>
        public DateTime GetLastSyncTime()
        {
            if (CurrentContent == null)
                return DateTime.Now.AddYears(-20);

            DateTime fetchedDateUtc = CurrentContent.GameContentRefreshDateUTCDateTime;

            return fetchedDateUtc > DateTime.UtcNow ? DateTime.Now.AddYears(-20) : fetchedDateUtc;
        }

        /// <summary>
        /// True only when both the stored Username and Password are non-empty.
        /// </summary>
        public bool HasTips
        {
            get
            {
                return !string.IsNullOrEmpty(Settings.Username) && !string.IsNullOrEmpty(Settings.Password);
            }
        } 
        #endregion

        #region Last Cached Dates
        public DateTime LastSyncTime { get; set; }
        #endregion Last Cached Dates

        #region Tips
        private List<Tip> _tips = null;
        /// <summary>
        /// Built once from TipCatalog on first access and then kept, including across Reset.
        /// </summary>
        public List<Tip> Tips 
        { 
            get
            {
                if (_tips == null)
                {
                    _tips = TipCatalog.BuildTips();
                }

                return _tips;
            }
        }
        #endregion Tips

        #region Walkthrough Families Methods
        /// <summary>
        /// Compares the string form of the walkthrough enum against the stored list. If no list
        /// exists, nothing counts as completed.
        /// </summary>
        public bool IsWalkthroughCompleted(WalkthroughFamilyEnum walkthroughEnum)
        {
            if (Settings.WalkthroughsViewed == null)
                return false;

            return Settings.WalkthroughsViewed.Contains(WalkthroughConverter.WalkthroughFamilyE2S(walkthroughEnum));
        }
        
        /// <summary>
        /// Adds the walkthrough's string form once and saves settings only when it was newly added.
        /// </summary>
        public void MarkWalkthroughCompleted(WalkthroughFamilyEnum walkthroughEnum)
        {
            if (Settings.WalkthroughsViewed == null)
                Settings.WalkthroughsViewed = new List<string>();

            if (!Settings.WalkthroughsViewed.Contains(WalkthroughConverter.WalkthroughFamilyE2S(walkthroughEnum)))
            {
                Settings.WalkthroughsViewed
                    .Add(WalkthroughConverter.WalkthroughFamilyE2S(walkthroughEnum));
                ClearFormations();
            }
        }

        /// <summary>
        /// Empties the stored list but keeps the list object, then always saves settings, even if
        /// the list was null.
        /// </summary>
        public void ResetWalkthroughs()
        {
            Settings.WalkthroughsViewed?.Clear();
            ClearFormations();
        } 
        #endregion Walkthrough Families Methods

        #region Zones History
        /// <summary>
        /// Null until LoadAsync assigns it. Most recent zone first, capped at MaximumHistory.
        /// </summary>
        private List<Zone> _zoneHistory = null;

        /// <summary>
        /// Zone history list
        /// </summary>
        public List<Zone> Zones
        {
            get
            {
                return this._zoneHistory;
            }
        }

        /// <summary>
        /// Adds a zone to history and returns the updated list
        /// </summary>
        /// <param name="aZone"></param>
        /// <returns></returns>
        public List<Zone> GetConnectedZones(Zone aZone)
        {
            // Moves or adds the zone to the front of the history and saves it. A zone id of 0 is
            // returned unchanged without saving.
            if (Debugger.IsAttached && Zones == null)
                Debugger.Break();

            if (Zones == null)
                return new List<Zone>();

            if (aZone.ZoneId == 0)
                return Zones;

            if (Zones.Any(Z => Z.ZoneId == aZone.ZoneId))
            {
                // If the zone is already first, nothing changes, so the method returns without
                // another save.
                if (Zones.FirstOrDefault()?.ZoneId == aZone.ZoneId)
                    return Zones;

                // Removes every entry with this id, in case of duplicates. Because at least one
                // entry is removed before one is inserted, the count cannot grow and no trim is
                // needed in this branch.
                foreach (Zone old in Zones.Where(z => z.ZoneId == aZone.ZoneId).ToList())
                {
                    Zones.Remove(old);
                }

                Zones.Insert(0, aZone);
            }
            else
            {
                Zones.Insert(0, aZone);

                // Example: ten zones plus a new one gives eleven, and RemoveAt(10) drops the
                // oldest entry at the end.
                while (Zones.Count > MaximumHistory)
                {
                    // remove the last one
                    Zones.RemoveAt(MaximumHistory);
                }
            }

            // update persistent storage
            SaveZoneHistory();

            return Zones;
        }

        /// <summary>
        /// Can be called on its own, but Zones must not be null, since the Select runs on it.
        /// </summary>
        public void SaveZoneHistory()
        {
            // Saves a snapshot of the zone history in the background.
            SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveZoneHistoryAsync, new ZoneHistoryState
            {
                Zones = Zones.Select(r => r.GetState()).ToList()
            }, null, LogSeverityEnum.Verbose);
        } 
        #endregion Zone History

        #region Muted Players

        /// <summary>
        /// Muted players as (player id, name) pairs, newest first. Null until LoadAsync.
        /// </summary>
        private List<Tuple<int, string>> _playerHistory = null;

        public List<Tuple<int, string>> MutedPlayers
        {
            get
            {
                return this._playerHistory;
            }
        }

        /// <summary>
        /// Adds a player to muted collection and returns the updated list
        /// </summary>
        /// <param name="aPlayerName"></param>
        /// <returns></returns>
        public List<Tuple<int, string>> AddMutedPlayer(int aPlayerId, string aPlayerName)
        {
            // Before LoadAsync the list is null, so the player is not recorded and an empty list
            // is returned.
            if (Debugger.IsAttached && MutedPlayers == null)
                Debugger.Break();

            if (MutedPlayers == null)
                return new List<Tuple<int, string>>();

            // Duplicates are matched by id only, so a known id with a new name is ignored. The
            // save below runs in both cases.
            if (!MutedPlayers.Any(p => p.Item1 == aPlayerId))
            {
                this.MutedPlayers.Insert(0, new Tuple<int, string>(aPlayerId, aPlayerName));

                if (this.MutedPlayers.Count > MaxMuted)
                {
                    while (this.MutedPlayers.Count > MaxMuted)
                    {
                        // remove the last one
                        this.MutedPlayers.RemoveAt(MaxMuted);
                    }
                }
            }

            // The state passed to storage refers to the live MutedPlayers list, not a new list
            // built here as SaveZoneHistory does.
            SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveMutedPlayersAsync, new MutedPlayersState
            {
                MutedPlayers = this.MutedPlayers
            }, null, LogSeverityEnum.Verbose);

            return this.MutedPlayers;
        }

        /// <summary>
        /// Remove a player from the muted list
        /// </summary>
        /// <param name="aPlayerId"></param>
        /// <returns></returns>
        public List<Tuple<int, string>> RemoveMutedPlayer(int aPlayerId)
        {
            if (Debugger.IsAttached && MutedPlayers == null)
                Debugger.Break();

            if (MutedPlayers == null)
                return new List<Tuple<int, string>>();

            // Removes only the first entry with this id. Storage is written even when no entry
            // matched.
            var existing = MutedPlayers.Where(p => p.Item1 == aPlayerId).FirstOrDefault();
            if (existing != null)
            {
                this.MutedPlayers.Remove(existing);
            }

            SafeTaskRunner.FireAndForgetWithArg(persistentStorage.SaveMutedPlayersAsync, new MutedPlayersState
            {
                MutedPlayers = this.MutedPlayers
            }, null, LogSeverityEnum.Verbose);

            return MutedPlayers;
        }

        #endregion Muted Players

        #region Private Methods

        /// <summary>
        /// Despite its name, this only loads settings. It reads them from storage when the field is
        /// empty and falls back to defaults. LoadAsync runs it alongside the other loads.
        /// </summary>
        public async Task SaveAsync()
        {
            if (_appSettings == null)
            {
                _appSettings = await persistentStorage.LoadSettingsAsync();
            }

            if (_appSettings == null)
            {
                this._appSettings = new AppSettings
                {
                    SoundVolume = 1.0f,
                    MusicVolume = 0f
                };
            }
        }

        /// <summary>
        /// Reloads content from storage without saving it back, then rebuilds the lookup lists. If
        /// the content is null, the lists keep their previous entries.
        /// </summary>
        private async Task ReloadContentAsync()
        {
            _content = await persistentStorage.LoadContentAsync();
            SetLookups(_content);
        }

        #endregion Private Methods

    }
}
