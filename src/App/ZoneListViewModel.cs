using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App {
    public class ZoneListViewModel : DateParser {
        ~ZoneListViewModel() {
            AppContext.Services.Logger.Release(this);
        }

        private bool syncingFavoriteZones;

        public bool SyncingFavoriteZones {
            get => syncingFavoriteZones;
            set => SetProperty(ref syncingFavoriteZones, value);
        }

        /// <summary>
        ///     Last zone tab user has selected visiting zone lists
        /// </summary>
        public int LastZoneTabIndex {
            get => AppContext.Services.Profile.Settings.LastZoneTab;
            set {
                AppContext.Services.Profile.Settings.LastZoneTab = value;
                AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        ///     List of zones from history tracking
        /// </summary>
        private ObservableCollection<Zone> zoneHistoryCollection = new ObservableCollection<Zone>();

        public ObservableCollection<Zone> ZoneHistoryCollection {
            get => zoneHistoryCollection;
            private set => zoneHistoryCollection = value;
        }

        /// <summary>
        ///     Add a single zone to the history and update the history collection
        /// </summary>
        public void RecordZoneHistory(Zone zone) {
            UpdateHistoryCollection(AppContext.Services.Profile.GetConnectedZones(zone));
        }

        /// <summary>
        ///     Update the zone history collection
        /// </summary>
        public void RebuildHistory() {
            UpdateHistoryCollection(AppContext.Services.Profile.Zones);
        }

        /// <summary>
        ///     Update history zone collection
        /// </summary>
        private void UpdateHistoryCollection(List<Zone> items) {
            // The zones are copied from their state so that setting Pinned on the history entries
            // does not change the zone objects stored in MapSettings.
            ZoneHistoryCollection.Clear();
            foreach (var item in items) {
                var znCopy = new Zone(item.GetState());

                // A history entry is pinned exactly when a favorite with the same ZoneId exists.
                // This depends on the favorites being updated first.
                znCopy.Pinned = ZoneFavoritesCollection.Any(favZn => favZn.ZoneId == znCopy.ZoneId);

                ZoneHistoryCollection.Add(znCopy);
            }
        }

        /// <summary>
        ///     List of zones that user has selected as favorites
        /// </summary>
        private ObservableCollection<Zone> zoneFavoritesCollection = new ObservableCollection<Zone>();

        public ObservableCollection<Zone> ZoneFavoritesCollection {
            get => zoneFavoritesCollection;
            private set => zoneFavoritesCollection = value;
        }

        /// <summary>
        ///     Synchronize zone favorites with service
        /// </summary>
        public void RefreshFavorites() {
            SyncingFavoriteZones = true;
            AppContext.Api.SessionClient.FetchZoneList(RefreshFavoritesComplete);
        }

        private int pendingFavoriteZoneId;

        /// <summary>
        ///     Add a zone to the favorites, or keep it pending when the favorites are full
        /// </summary>
        public void LoadZoneFavorite(int zoneId) {
            // Adding a zone that is already a favorite does nothing: no server call is made and
            // nothing is stored as pending.
            if (ZoneFavoritesCollection.Any(favZn => favZn.ZoneId == zoneId)) return;

            // Ten favorites is the limit kept on the client. At ten or more, the zone id is held
            // in pendingFavoriteZoneId and the user is shown a message instead of a request being
            // sent.
            if (ZoneFavoritesCollection.Count < 10) {
                SyncingFavoriteZones = true;
                AppContext.Api.SessionClient.SaveFavoriteZone(zoneId, delegate(ZoneListResponse resp) {
                    if (resp.Success)
                        UpdateFavoritesCollection(resp.Zones);

                    AppContext.GameState.Overlay.DisplayResults(resp.ResponseStatuses);

                    SyncingFavoriteZones = false;
                });
            } else {
                // Only one pending zone is held. A second attempt while the favorites are full
                // overwrites the first, and ReloadFavorites later sends whatever id is stored
                // here.
                pendingFavoriteZoneId = zoneId;

                // Index 9 is the tenth favorite. It always exists in this branch, because the
                // count is at least ten here.
                AppContext.Services.Navigation.ShowMessage(
                    string.Format(SettingsStore.Strings.FavoriteZonesFull, ZoneFavoritesCollection[9].ZoneFullName));
            }
        }

        /// <summary>
        ///     Add the pending favorite zone
        /// </summary>
        public void ReloadFavorites() {
            SyncingFavoriteZones = true;
            // This sends the stored pending id even if LoadZoneFavorite has never stored one, in
            // which case the field still holds its default of zero.
            AppContext.Api.SessionClient.SaveFavoriteZone(pendingFavoriteZoneId, ReloadFavoritesComplete);
        }

        /// <summary>
        ///     Remove favorite zone
        /// </summary>
        public void UnpinZone(int zoneId) {
            var zone = ZoneFavoritesCollection.FirstOrDefault(favs => favs.ZoneId == zoneId);

            if (zone == null) return;

            // The pin flag is cleared on the local item before the server replies. If the request
            // fails, the collection is not rebuilt and this item stays unpinned while it is still
            // listed.
            zone.Pinned = false;
            SyncingFavoriteZones = true;
            AppContext.Api.SessionClient.DeleteFavoriteZone(zoneId, delegate(ZoneListResponse resp) {
                if (resp.Success)
                    UpdateFavoritesCollection(resp.Zones);

                AppContext.GameState.Overlay.DisplayResults(resp.ResponseStatuses);

                SyncingFavoriteZones = false;
            });
        }

        /// <summary>
        ///     Update the favorite and history zone control state from location message
        /// </summary>
        public void ToggleZonePinned(Zone zone) {
            var historyChanged   = false;
            var favoritesChanged = false;

            // History items are changed in place in the stored MapSettings list, so
            // SaveZoneHistory below saves the new control state. The on-screen history holds
            // copies and is rebuilt to show the change.
            var historyItem = AppContext.Services.Profile.Zones.FirstOrDefault(znHist => znHist.ZoneId == zone.ZoneId);
            if (historyItem != null && historyItem.ControlState != zone.ControlState) {
                historyItem.ControlState = zone.ControlState;
                historyChanged           = true;
            }

            var favItem = ZoneFavoritesCollection.FirstOrDefault(fav => fav.ZoneId == zone.ZoneId);
            if (favItem != null && favItem.ControlState != zone.ControlState) {
                favItem.ControlState = zone.ControlState;
                favoritesChanged     = true;
            }

            if (historyChanged) {
                // Rebuilding before saving means the screen reflects the change even if the save
                // has side effects. The history is only rebuilt and saved when at least one item
                // actually changed.
                UpdateHistoryCollection(AppContext.Services.Profile.Zones);
                AppContext.Services.Profile.SaveZoneHistory();
            }

            if (!favoritesChanged) return;

            // A snapshot is taken because UpdateFavoritesCollection clears ZoneFavoritesCollection
            // before reading its argument. Passing the live collection's items without copying
            // would re-add nothing.
            var saveFaves = ZoneFavoritesCollection.ToList();

            UpdateFavoritesCollection(saveFaves);
        }

        /// <summary>
        ///     Update the ui zone collection with the pinned zones
        /// </summary>
        private void UpdateFavoritesCollection(List<Zone> zones) {
            // Every server or local refresh replaces the whole list. Zones are marked pinned as
            // they are added, so the favorites shown are always pinned.
            ZoneFavoritesCollection.Clear();

            foreach (var zone in zones) {
                zone.Pinned = true;
                ZoneFavoritesCollection.Add(zone);
            }

            // History pinned flags are worked out from the favorites, so history must be rebuilt
            // after every change to the favorites.
            RebuildHistory();
        }

        /// <summary>
        ///     Flag to search by zone id or zone search criteria
        /// </summary>
        private bool searchByZoneId;

        public bool SearchByZoneId {
            get => searchByZoneId;
            set => SetProperty(ref searchByZoneId, value);
        }

        /// <summary>
        ///     Zone Search criteria
        /// </summary>
        private string zoneSearchCriteria;

        public string ZoneSearchCriteria {
            get => zoneSearchCriteria;
            set => SetProperty(ref zoneSearchCriteria, value);
        }

        /// <summary>
        ///     Is a country currently selected
        /// </summary>
        public bool IsCountrySelected => selectedCountryId > 0;

        /// <summary>
        ///     Currently selected Country id
        /// </summary>
        private int selectedCountryId;

        public int SelectedCountryId {
            get => selectedCountryId;
            set {
                // Changing the country drops the cached region list, so the next read of
                // RegionList fetches the regions for the new country.
                selectedCountryId = value;

                //Country changing throw out and regenerate region list based on country
                regionList = null;

                RaisePropertyChanged(() => SelectedCountryId);
                RaisePropertyChanged(() => SelectedRegionListItem);
                RaisePropertyChanged(() => RegionList);
                RaisePropertyChanged(() => IsCountrySelected);

                //Reset selected region id
                SelectedRegionId = 0;
            }
        }

        /// <summary>
        ///     List item of the currently selected country
        /// </summary>
        public LinkItem SelectedCountryListItem {
            get {
                var item = CountryList.Where(country => country.Num == SelectedCountryId).FirstOrDefault();
                // If no item matches (for example the id is still zero), the first country in
                // alphabetical order is returned. An empty country list would throw here.
                return item ?? CountryList.First();
            }
            set => SelectedCountryId = value.Num;
        }

        /// <summary>
        ///     Create a list of available countries from the define world countries
        /// </summary>
        private List<LinkItem> countryList;

        public List<LinkItem> CountryList =>
            countryList ?? (countryList = RecordCatalog.SafeRecords.Select(cnt => new LinkItem {
                Display = cnt.Caption,
                Value = cnt.Amount.ToString(),
                Num = cnt.Amount
            }).OrderBy(cnt => cnt.Display).ToList());

        /// <summary>
        ///     Flag if region is selected by user
        /// </summary>
        public bool IsRegionSelected => selectedRegionId > 0;

        /// <summary>
        ///     Currently selected region id
        /// </summary>
        private int selectedRegionId;

        public int SelectedRegionId {
            get => selectedRegionId;
            set {
                SetProperty(ref selectedRegionId, value);
                RaisePropertyChanged(() => SelectedRegionListItem);
            }
        }

        /// <summary>
        ///     List item of the currently selected region
        /// </summary>
        public LinkItem SelectedRegionListItem {
            get {
                var item = RegionList.Where(reg => reg.Num == SelectedRegionId).FirstOrDefault();
                // The same fallback applies to regions: with id zero or an unknown id the first
                // region is shown, and an empty region list throws.
                return item ?? RegionList.First();
            }
            set => SelectedRegionId = value.Num;
        }

        /// <summary>
        ///     Create a list of available regions from the define world regions by country
        /// </summary>
        private List<LinkItem> regionList;

        public List<LinkItem> RegionList =>
            regionList ?? (regionList = RecordCatalog.GetEntries(selectedCountryId, true).Select(reg => new LinkItem {Display = reg.Tag, Value = reg.Row.ToString(), Num = reg.Row})
                             .OrderBy(reg => reg.Display).ToList());

        /// <summary>
        ///     The zone search results
        /// </summary>
        private ObservableCollection<ZoneViewModel> zoneSearchResults = new ObservableCollection<ZoneViewModel>();

        public ObservableCollection<ZoneViewModel> ZoneSearchResults {
            get => zoneSearchResults;
            set => SetProperty(ref zoneSearchResults, value);
        }

        /// <summary>
        ///     Last time the zone sets were udpated
        /// </summary>
        private DateTime lastZoneListModifiedUtc;

        public DateTime LastZoneListModifiedUtc {
            get => lastZoneListModifiedUtc;
            set => SetProperty(ref lastZoneListModifiedUtc, value);
        }

        /// <summary>
        ///     Search Region for specific zones or region zones
        /// </summary>
        public void SearchZones() {
            if (string.IsNullOrWhiteSpace(ZoneSearchCriteria)) {
                AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.EnterSearchCriteria, null);
                return;
            }

            if (SearchByZoneId) {
                //Remove label from search string
                ZoneSearchCriteria = ZoneSearchCriteria.ToLower().Replace(StringTable.GetString(1920), string.Empty).Trim();

                if (int.TryParse(ZoneSearchCriteria, out var zoneId))
                    SearchByZoneIdRequest(zoneId);
                else
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.InvalidZoneId, null);
            } else {
                // A name search needs a country. A region is optional: a SelectedRegionId of zero
                // is passed on as it is.
                if (SelectedCountryId > 0)
                    SearchByZoneSearchCriteria();
                else
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.SelectCountry, null);
            }
        }

        /// <summary>
        ///     Create a single copy of the selected zone
        /// </summary>
        private ZoneViewModel CreateSearchResultOne(Zone zone) {
            var result = new ZoneViewModel();

            result.ApplyZone(zone);

            return result;
        }

        /// <summary>
        ///     Make a request to the service to get a Zone by zone id
        /// </summary>
        private void SearchByZoneIdRequest(int zoneId) {
            AppContext.Api.SessionClient.FetchZoneDetails(zoneId, ZoneByIdResponse);
        }

        /// <summary>
        ///     Search zones for a zone by zone name
        /// </summary>
        private void SearchByZoneSearchCriteria() {
            var zoneSearch = ZoneSearchCriteria.Trim().Replace(StringTable.GetString(1922), StringTable.GetString(1924));
            AppContext.Api.SessionClient.SearchZones(zoneSearch, SelectedRegionId, SelectedCountryId, SearchZonesComplete);
        }

        /// <summary>
        ///     Show the search results
        /// </summary>
        private bool showResults;

        public bool ShowResults {
            get => showResults;
            set => SetProperty(ref showResults, value);
        }

        /// <summary>
        ///     Localize cache calls to MapControl
        /// </summary>
        private MapPinControllerBase mapControl;

        private MapPinControllerBase MapControl {
            get => mapControl ??= AppContext.Services.MapPins;
        }

        /// <summary>
        ///     Proximity scale of the zone list, kept between 1 and 4
        /// </summary>
        private int listCurrentProximityScale;

        public int ListCurrentProximityScale {
            get {
                // Any scale outside 1 to 4, including the default of zero before it is set, is
                // reset to 2 when it is read. Values set outside the range are kept until the next
                // read.
                if (listCurrentProximityScale < 1 || listCurrentProximityScale > 4)
                    SetProperty(ref listCurrentProximityScale, 2);

                return listCurrentProximityScale;
            }
            set => SetProperty(ref listCurrentProximityScale, value);
        }

        /// <summary>
        ///     Zone list sort by
        /// </summary>
        private ZoneListSort listSort;

        public ZoneListSort ListSort {
            get => listSort;
            set {
                SetProperty(ref listSort, value);

                // The list is sorted again on every assignment, even if the value is unchanged.
                ApplySort();
            }
        }

        /// <summary>
        ///     ReSort the zone list according to new criteria
        /// </summary>
        public void ApplySort() {
            // If ListSort matches no case, zones stays empty and the sorted list is cleared.
            var zones = new List<Zone>();

            var copy
                = MapControl.GetAllZones();

            switch (ListSort) {
                case ZoneListSort.Dist:
                    zones = copy
                           .OrderBy(zone => zone.SortDistance).ToList();
                    break;
                case ZoneListSort.ABC:
                    zones = copy
                           .OrderBy(zone => zone.ZoneName).ToList();
                    break;
                case ZoneListSort.Faction:
                    zones = copy
                           .OrderBy(zone => zone.ControlState)
                           .ThenBy(zone => zone.SwarmCount + zone.LegionCount + zone.FacelessCount).ToList();
                    break;
            }

            sortedZones.Clear();
            foreach (var zone in zones) {
                // Each zone records whether the list is sorted by distance, so its display can
                // show the distance only in that mode.
                zone.ZoneListSortIsDistance = ListSort == ZoneListSort.Dist;

                sortedZones.Add(zone);
            }
        }

        public ObservableCollection<Zone> sortedZones = new ObservableCollection<Zone>();

        /// <summary>
        ///     Get the sort indicator text based on requested sort type
        /// </summary>
        private string GetSortIconText(ZoneViewModel item) {
            switch (ListSort) {
                case ZoneListSort.Dist:
                    var copyOf = item.Distance;
                    return copyOf + StringTable.GetString(2001) + item.DistanceUOM;
                case ZoneListSort.Faction when item.IsLegion:
                    return SettingsStore.Strings.Legion.ToUpper();
                case ZoneListSort.Faction when item.IsSwarm:
                    return SettingsStore.Strings.Swarm.ToUpper();
                case ZoneListSort.Faction when item.IsFaceless:
                    return SettingsStore.Strings.Faceless.ToUpper();
                case ZoneListSort.Faction:
                    return SettingsStore.Strings.Uncontrolled.ToUpper();
                default:
                    // For the ABC sort, the indicator is the first character of the name. An empty
                    // ZoneName would throw here.
                    return item.ZoneName.Substring(0, 1);
            }
        }

        /// <summary>
        ///     Retrieve and present favorite zones
        /// </summary>
        private void RefreshFavoritesComplete(ZoneListResponse resp) {
            // A successful response with no zones leaves the current favorites unchanged, unlike
            // the add and remove paths.
            if (resp.Success && resp.Zones is {Count: > 0})
                UpdateFavoritesCollection(resp.Zones);

            SyncingFavoriteZones = false;
        }

        /// <summary>
        ///     Present favorite zones after the pending zone was added
        /// </summary>
        private void ReloadFavoritesComplete(ZoneListResponse resp) {
            if (resp.Success)
                UpdateFavoritesCollection(resp.Zones);

            AppContext.GameState.Overlay.DisplayResults(resp.ResponseStatuses);

            SyncingFavoriteZones = false;
        }

        /// <summary>
        ///     Zone by id completed with response
        /// </summary>
        private void ZoneByIdResponse(Zone resp) {
            // resp is read before the null check, so the inner null branch can only be reached
            // with a non-null resp.
            if (resp.Success) {
                if (resp != null) {
                    ShowResults = true;
                    // A search by id clears the existing results collection and fills it again,
                    // while a name search assigns a new collection.
                    ZoneSearchResults.Clear();
                    ZoneSearchResults.Add(CreateSearchResultOne(resp));
                    LastZoneListModifiedUtc = DateTime.UtcNow;
                } else
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.NoZonesFound, null);
            }

            AppContext.GameState.Overlay.DisplayResults(resp.ResponseStatuses);
        }

        /// <summary>
        ///     Zone search via region, country and name search for response
        /// </summary>
        private void SearchZonesComplete(ZoneListResponse resp) {
            if (resp.Success) {
                if (resp.Zones is {Count: > 0}) {
                    ShowResults = true;

                    var results = new ObservableCollection<ZoneViewModel>();
                    foreach (var zone in resp.Zones) {
                        results.Add(CreateSearchResultOne(zone));
                    }

                    ZoneSearchResults       = results;
                    LastZoneListModifiedUtc = DateTime.UtcNow;
                } else
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.NoZonesFound, null);
            }

            AppContext.GameState.Overlay.DisplayResults(resp.ResponseStatuses);
        }
    }
}
