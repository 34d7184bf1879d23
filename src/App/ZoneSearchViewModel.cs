/*
 * Backs a zone search screen. The user types criteria and picks a country and region from lists
 * built from RecordCatalog. Search either fetches one zone by numeric id or runs a text search
 * scoped to the selected country and region. Callbacks refill Zones, stamp LastSearchUtc and pass
 * response statuses to the overlay. Changing the country drops the cached region list and resets
 * the region to 0, and the list-item properties map between ids and LinkItem entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class ZoneSearchViewModel : DateParser
    {
        private string zoneSearchCriteria;

        private int selectedCountryId;

        private List<LinkItem> countryList;

        private int selectedRegionId;

        private List<LinkItem> regionList;

        public ObservableCollection<Zone> Zones;

        private DateTime lastSearchUtc;

        public string ZoneSearchCriteria
        {
            get
            {
                return zoneSearchCriteria;
            }
            set
            {
                SetProperty(ref zoneSearchCriteria, value);
            }
        }

        public bool IsCountrySelected
        {
            get
            {
                return SelectedCountryId > 0;
            }
        }

        public int SelectedCountryId
        {
            get
            {
                return selectedCountryId;
            }
            set
            {
                // When SetProperty reports a change, RegionList is rebuilt for the new country on
                // its next read, bindings re-read the region data, and the region resets to 0,
                // which IsRegionSelected treats as nothing selected.
                if (SetProperty(ref selectedCountryId, value))
                {
                    regionList = null;
                    RaisePropertyChanged(() => SelectedRegionListItem);
                    RaisePropertyChanged(() => RegionList);
                    RaisePropertyChanged(() => IsCountrySelected);
                    SelectedRegionId = 0;
                }
            }
        }

        public LinkItem SelectedCountryListItem
        {
            get
            {
                // Falls back to the first entry when no item's Num matches SelectedCountryId, for
                // example id 0 before any choice; First throws if the list is empty.
                return CountryList.Where(IsSelectedCountry).FirstOrDefault() ?? CountryList.First();
            }
            set
            {
                SelectedCountryId = value.Num;
            }
        }

        public List<LinkItem> CountryList
        {
            get
            {
                // Built on first read and then cached. Each record's Amount becomes the item id,
                // as Num and as its string Value, and items are sorted by caption.
                return countryList ?? (countryList = (from record in RecordCatalog.SafeRecords
                                                      select new LinkItem
                                                      {
                                                          Display = record.Caption,
                                                          Value = record.Amount.ToString(),
                                                          Num = record.Amount
                                                      }).OrderBy((LinkItem item) => item.Display).ToList());
            }
        }

        public bool IsRegionSelected
        {
            get
            {
                return selectedRegionId > 0;
            }
        }

        public int SelectedRegionId
        {
            get
            {
                return selectedRegionId;
            }
            set
            {
                if (SetProperty(ref selectedRegionId, value))
                {
                    RaisePropertyChanged(() => SelectedRegionListItem);
                }
            }
        }

        public LinkItem SelectedRegionListItem
        {
            get
            {
                // Same fallback as the country item: with region id 0, the first region
                // alphabetically is shown.
                return RegionList.Where(IsSelectedRegion).FirstOrDefault() ?? RegionList.First();
            }
            set
            {
                SelectedRegionId = value.Num;
            }
        }

        public List<LinkItem> RegionList
        {
            get
            {
                // Caches the regions of the country selected at first read; the SelectedCountryId
                // setter clears this cache.
                return regionList ?? (regionList = (from point in RecordCatalog.GetEntries(selectedCountryId, true)
                                                    select new LinkItem
                                                    {
                                                        Display = point.Tag,
                                                        Value = point.Row.ToString(),
                                                        Num = point.Row
                                                    }).OrderBy((LinkItem item) => item.Display).ToList());
            }
        }

        public ZoneSearchViewModel()
        {
            // Writes the backing fields directly, so construction raises no change notifications
            // and does not reset the region.
            selectedCountryId = AppContext.GameState.MapOverlay.ActiveZone.CountryId;
            selectedRegionId = AppContext.GameState.MapOverlay.ActiveZone.RegionId;
            Zones = new ObservableCollection<Zone>();
            // Paired with Release in the finalizer.
            AppContext.Services.Logger.Track(this);
        }

        ~ZoneSearchViewModel()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Fills the selection only while no country is chosen. Setting the country through its
        /// property resets the region to 0, so the region must be assigned after it.
        /// </summary>
        public void SyncSelectionFromActiveZone()
        {
            if (SelectedCountryId == 0)
            {
                if (AppContext.GameState.MapOverlay.ActiveZone != null)
                {
                    SelectedCountryId = AppContext.GameState.MapOverlay.ActiveZone.CountryId;
                    SelectedRegionId = AppContext.GameState.MapOverlay.ActiveZone.RegionId;
                }
            }
        }

        private ZoneViewModel CreateZoneViewModel(Zone zone)
        {
            ZoneViewModel zoneViewModel = new ZoneViewModel();
            zoneViewModel.ApplyZone(zone);
            return zoneViewModel;
        }

        public DateTime LastSearchUtc
        {
            get
            {
                return lastSearchUtc;
            }
            set
            {
                SetProperty(ref lastSearchUtc, value);
            }
        }

        private void SearchById(int zoneId)
        {
            AppContext.Api.SessionClient.FetchZone(zoneId, new ResultCallback<Zone>(OnZoneReceived));
        }

        /// <summary>
        /// Null or empty criteria do nothing. Numeric input such as "1234" is fetched as a zone id
        /// and needs no country. Other text requires a selected country; otherwise the user is
        /// prompted and LastSearchUtc still updates.
        /// </summary>
        internal void Search()
        {
            if (!string.IsNullOrEmpty(ZoneSearchCriteria))
            {
                int num;
                if (int.TryParse(ZoneSearchCriteria, out num))
                {
                    SearchById(num);
                    return;
                }
                if (SelectedCountryId <= 0)
                {
                    AppContext.GameState.Overlay.ShowInfo(SettingsStore.Strings.SelectCountryPrompt, null);
                    LastSearchUtc = DateTime.UtcNow;
                    return;
                }
                // Trims the criteria and replaces one string-table entry with another before
                // sending them with the region id, which may be 0, and the country id.
                AppContext.Api.SessionClient.SearchZones(ZoneSearchCriteria.Trim().Replace(StringTable.GetString(1047), StringTable.GetString(1065)), SelectedRegionId, SelectedCountryId, new ResultCallback<ZoneListResponse>(OnZonesReceived));
            }
        }

        private bool IsSelectedCountry(LinkItem item)
        {
            return item.Num == SelectedCountryId;
        }

        private bool IsSelectedRegion(LinkItem item)
        {
            return item.Num == SelectedRegionId;
        }

        private void OnZoneReceived(Zone zone)
        {
            // Only a non-null, successful zone replaces the list, leaving exactly that one item.
            // On failure the previous results stay, but the timestamp and statuses update either
            // way.
            if (zone != null && zone.Success)
            {
                if (zone != null)
                {
                    Zones.Clear();
                    Zones.Add(zone);
                }
            }
            LastSearchUtc = DateTime.UtcNow;
            AppContext.GameState.Overlay.DisplayResults(zone?.ResponseStatuses);
        }

        private void OnZonesReceived(ZoneListResponse response)
        {
            // Previous results are cleared before success is checked, so a failed search or one
            // with no zone list leaves Zones empty.
            Zones.Clear();
            if (response.Zones == null || !response.Success)
            {
                LastSearchUtc = DateTime.UtcNow;
                AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
                return;
            }
            foreach (Zone zone in response.Zones)
            {
                Zones.Add(zone);
            }
            LastSearchUtc = DateTime.UtcNow;
            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }
    }
}
