// Stand-in for the game server's map: zone pins, single zones, the current zone, search,
// favourites, leaderboards, the tactical view and the Atlantis summary.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        /// <summary>
        /// ZoneService.FetchZonesInBounds: the zones inside the box of two corners. The map
        /// (MapPinControllerBase.RequestZoneList) sends its north-west corner, then its south-east
        /// one, each as latitude then longitude.
        /// </summary>
        internal ZoneListResponse ZonesInBounds(double? latitude1, double? longitude1, double? latitude2, double? longitude2)
        {
            var response = new ZoneListResponse();
            if (!latitude1.HasValue || !longitude1.HasValue || !latitude2.HasValue || !longitude2.HasValue)
            {
                return response.Fail(ResultCodes.IllegalLocation, "The map bounds are missing.");
            }
            double minLatitude = Math.Min(latitude1.Value, latitude2.Value);
            double maxLatitude = Math.Max(latitude1.Value, latitude2.Value);
            double minLongitude = Math.Min(longitude1.Value, longitude2.Value);
            double maxLongitude = Math.Max(longitude1.Value, longitude2.Value);
            response.Zones = Zones.Values
                .Where(z => z.Latitude >= minLatitude && z.Latitude <= maxLatitude && z.Longitude >= minLongitude && z.Longitude <= maxLongitude)
                .OrderBy(z => z.ZoneId)
                .Select(ZoneModel)
                .ToList();
            response.Count = response.Zones.Count;
            return response;
        }

        /// <summary>ZoneService.FetchZone / FetchZoneDetails.</summary>
        internal Zone ZoneById(int? zoneId)
        {
            WorldZone zone = FindZone(zoneId);
            if (zone == null)
            {
                return new Zone().Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            return ZoneModel(zone);
        }

        /// <summary>ZoneService.CheckConnection: the envelope's CurrentZone is the answer.</summary>
        internal ResponseBase CurrentZone(Call call)
        {
            if (!call.HasPosition)
            {
                return new ResponseBase().Fail(ResultCodes.PlayerLocationNotFound, "No position came with the request.");
            }
            if (ZoneAt(call.Latitude, call.Longitude) == null)
            {
                return new ResponseBase().Fail(ResultCodes.IllegalLocation, "There is no zone here.");
            }
            return new ResponseBase();
        }

        /// <summary>
        /// ZoneService.SearchZones: the callers (ZoneSearchViewModel, ZoneListViewModel) send the
        /// search text, then the region id and the country id; 0 means any. A number finds a zone id.
        /// </summary>
        internal ZoneListResponse SearchZones(string query, int? regionId, int? countryId)
        {
            // The client escapes the text once itself and once more when it builds the URL.
            string text = Uri.UnescapeDataString(query ?? string.Empty).Trim();
            bool byId = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int zoneId);
            var response = new ZoneListResponse
            {
                Zones = Zones.Values
                    .Where(z => (regionId ?? 0) == 0 || z.RegionId == regionId)
                    .Where(z => (countryId ?? 0) == 0 || z.CountryId == countryId)
                    .Where(z => text.Length == 0 || (byId ? z.ZoneId == zoneId : z.Name.Contains(text, StringComparison.OrdinalIgnoreCase) || Regions[z.RegionId].Contains(text, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(z => z.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(ZoneModel)
                    .ToList(),
            };
            response.Count = response.Zones.Count;
            return response;
        }

        internal ZoneListResponse Favorites(Account account)
        {
            var response = new ZoneListResponse { Zones = account.Favorites.Select(id => ZoneModel(Zones[id])).ToList() };
            response.Count = response.Zones.Count;
            return response;
        }

        /// <summary>Favourite zones: at most this many.</summary>
        private const int MaxFavorites = 10;

        /// <summary>
        /// ZoneService.SaveFavoriteZone. When the list is full the new zone takes the place of the
        /// last one listed: the client asks the player to replace that one (ZoneListViewModel.
        /// LoadZoneFavorite names ZoneFavoritesCollection[9]) and then sends only the new zone
        /// (ReloadFavorites).
        /// </summary>
        internal ZoneListResponse AddFavorite(Account account, SaveFavoriteZonesRequest request)
        {
            WorldZone zone = FindZone(request?.ZoneId);
            if (zone == null)
            {
                return new ZoneListResponse().Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            if (!account.Favorites.Contains(zone.ZoneId))
            {
                if (account.Favorites.Count >= MaxFavorites)
                {
                    account.Favorites.RemoveRange(MaxFavorites - 1, account.Favorites.Count - (MaxFavorites - 1));
                }
                account.Favorites.Add(zone.ZoneId);
            }
            return Favorites(account);
        }

        internal ZoneListResponse RemoveFavorite(Account account, SaveFavoriteZonesRequest request)
        {
            if (request == null || !account.Favorites.Remove(request.ZoneId))
            {
                return Favorites(account).Fail(ResultCodes.TargetZoneNotFound, "That zone is not a favourite.");
            }
            return Favorites(account);
        }

        private static Leaderboard LeaderboardItem(Account account, int value, int rank) => new Leaderboard
        {
            PlayerId = account.PlayerId,
            Codename = account.Codename,
            LeaderValue = value,
            FactionId = account.FactionId,
            RankNumber = rank,
            IsNew = (DateTime.UtcNow - account.CreatedUtc).TotalDays < 7,
        };

        /// <summary>Players ranked by their bots in the given zones.</summary>
        private List<Leaderboard> RankByBots(IEnumerable<WorldZone> zones)
        {
            return zones
                .SelectMany(z => z.Bots.Select(p => (Player: p.Key, Bots: p.Value.Values.Sum())))
                .GroupBy(p => p.Player)
                .Select(g => (Account: FindAccount(g.Key), Bots: g.Sum(p => p.Bots)))
                .Where(p => p.Account != null && p.Bots > 0)
                .OrderByDescending(p => p.Bots).ThenBy(p => p.Account.Codename, StringComparer.OrdinalIgnoreCase)
                .Take(50)
                .Select((p, index) => LeaderboardItem(p.Account, p.Bots, index + 1))
                .ToList();
        }

        internal LeaderboardResponse ZoneLeaderboard(int? zoneId)
        {
            WorldZone zone = FindZone(zoneId);
            if (zone == null)
            {
                return new LeaderboardResponse().Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            return new LeaderboardResponse
            {
                LeaderboardItems = RankByBots(new[] { zone }),
                ZoneId = zone.ZoneId,
                ZoneName = zone.Name,
                RegionId = zone.RegionId,
                RegionName = Regions[zone.RegionId],
                CountryId = zone.CountryId,
                CountryName = Countries[zone.CountryId],
                MinutesSinceLastUpdate = (int)(DateTime.UtcNow - zone.UpdatedUtc).TotalMinutes,
            };
        }

        internal LeaderboardResponse RegionLeaderboard(int? regionId)
        {
            if (!regionId.HasValue || !Regions.ContainsKey(regionId.Value))
            {
                return new LeaderboardResponse().Fail(ResultCodes.TargetZoneNotFound, "Unknown region.");
            }
            int countryId = Zones.Values.First(z => z.RegionId == regionId).CountryId;
            return new LeaderboardResponse
            {
                LeaderboardItems = RankByBots(Zones.Values.Where(z => z.RegionId == regionId)),
                RegionId = regionId.Value,
                RegionName = Regions[regionId.Value],
                CountryId = countryId,
                CountryName = Countries[countryId],
            };
        }

        internal LeaderboardResponse CountryLeaderboard(int? countryId)
        {
            if (!countryId.HasValue || !Countries.ContainsKey(countryId.Value))
            {
                return new LeaderboardResponse().Fail(ResultCodes.TargetZoneNotFound, "Unknown country.");
            }
            return new LeaderboardResponse
            {
                LeaderboardItems = RankByBots(Zones.Values.Where(z => z.CountryId == countryId)),
                CountryId = countryId.Value,
                CountryName = Countries[countryId.Value],
            };
        }

        /// <summary>ZoneService.FetchTactical: the formations stacked in a zone.</summary>
        internal TacticalResponse Tactical(Account account, int? zoneId)
        {
            WorldZone zone = FindZone(zoneId);
            if (zone == null)
            {
                return new TacticalResponse().Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            Dictionary<int, int> families = zone.Bots.Values
                .SelectMany(stack => stack)
                .GroupBy(e => e.Key)
                .ToDictionary(g => g.Key, g => g.Sum(e => e.Value));
            int total = Math.Max(1, families.Values.Sum());
            int attack = families.Where(f => f.Key / 100 == 1).Sum(f => f.Value);
            int shield = families.Where(f => f.Key / 100 == 2).Sum(f => f.Value);
            families.TryGetValue((int)FormationFamilyEnum.Boosters, out int boosters);
            families.TryGetValue((int)FormationFamilyEnum.Strengthen, out int strengthen);
            return new TacticalResponse
            {
                Zone = ZoneResponseModel(zone),
                // Fractions: the client shows (int)(pct * 100) + "%" (TacticalView.ZoneDamagePctText).
                ZoneDamagePct = Math.Round((double)attack / total, 3),
                ZoneShieldPct = Math.Round((double)shield / total, 3),
                BoostersMaxBots = 5000,
                BoostersCurrentBots = boosters,
                StrengthenMaxBots = 5000,
                StrengthenCurrentBots = strengthen,
                Formations = families.OrderBy(f => f.Key).Select(f => new FormationFamilyCount { FormationFamilyId = f.Key, Count = f.Value }).ToList(),
            };
        }

        /// <summary>AtlantisService.RequestAtlantis: the event is in its stacking phase.</summary>
        internal AtlantisResponse Atlantis()
        {
            WorldZone zone = Zones.Values.First(z => z.IsAtlantis);
            List<Leaderboard> all = RankByBots(new[] { zone });
            List<Leaderboard> Faction(int factionId) => all.Where(l => l.FactionId == factionId).ToList();
            Account discoverer = zone.CapturedBy.HasValue ? FindAccount(zone.CapturedBy.Value) : null;
            return new AtlantisResponse
            {
                AtlantisStatus = (int)AtlantisStatusEnum.StackingPhase,
                DiscoveryDateUtc = Wire.Utc(StartedUtc.AddDays(-1)),
                StackStartDateUtc = Wire.Utc(StartedUtc.AddDays(-1)),
                StackDays = 5,
                BattleStartDateUtc = Wire.Utc(StartedUtc.AddDays(4)),
                BattleEndDateUtc = Wire.Utc(StartedUtc.AddDays(6)),
                BattleDays = 2,
                TournamentTypeId = (int)TournamentTypeEnum.AtlantisTraditional,
                NextTournamentTypeId = (int)TournamentTypeEnum.AtlantisFormationDuals,
                NextStackStartDateUtc = Wire.Utc(StartedUtc.AddDays(30)),
                LastCachedUtc = Wire.Utc(DateTime.UtcNow),
                WinningFactionId = zone.ControlState,
                FirstDiscoverdBy = discoverer != null ? Profile(discoverer) : null,
                AllLegion = Faction(1),
                AllSwarm = Faction(2),
                AllFaceless = Faction(3),
                LegionTop3 = Faction(1).Take(3).ToList(),
                SwarmTop3 = Faction(2).Take(3).ToList(),
                FacelessTop3 = Faction(3).Take(3).ToList(),
                Zones = new List<Zone> { ZoneModel(zone) },
                PublicHint1 = "South of the river.",
                PublicHint2 = "Past Richmond.",
                PublicHint3 = "Under the downs.",
            };
        }
    }
}
