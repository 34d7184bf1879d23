// Stand-in for the game server's forts: the player's forts, creating one (or the HQ) in the zone
// the player stands in, harvesting their income, and deleting them.
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed partial class World
    {
        /// <summary>A resource base's tank fills by this many percent an hour.</summary>
        private const int TankPercentPerHour = 10;

        /// <summary>Qredits per percent of tank, in a zone the owner's faction controls (half elsewhere).</summary>
        private const int QreditsPerPercent = 10;

        internal int TankPercent(WorldFort fort) =>
            fort.TypeId == (int)FortTypeEnum.HQ ? 0 : (int)Math.Min(100, (DateTime.UtcNow - fort.LastHarvestUtc).TotalHours * TankPercentPerHour);

        internal PlayerFortsResponse FortsModel(Account account)
        {
            List<WorldFort> forts = Forts.Where(f => f.OwnerId == account.PlayerId).ToList();
            return new PlayerFortsResponse
            {
                Forts = forts.Select(f =>
                {
                    WorldZone zone = Zones[f.ZoneId];
                    return new Fort
                    {
                        FortId = f.FortId,
                        ZoneId = zone.ZoneId,
                        ZoneControlState = zone.ControlState,
                        ZoneName = zone.Name,
                        RegionName = Regions[zone.RegionId],
                        CountryName = Countries[zone.CountryId],
                        Latitude = zone.Latitude,
                        Longitude = zone.Longitude,
                        CurrentAmountInTank = TankPercent(f),
                        FortTypeId = f.TypeId,
                    };
                }).ToList(),
                // The HQ takes no fort slot (MapViewModel.HasFortAvailableOrHqToCreate: a first
                // HQ can always be created).
                TotalFortsUnused = Math.Max(0, MaxForts(account) - forts.Count(f => f.TypeId != (int)FortTypeEnum.HQ)),
            };
        }

        internal PlayerFortsRootResponse PlayerForts(Account account) => new PlayerFortsRootResponse { PlayerForts = FortsModel(account) };

        /// <summary>
        /// FortRequestHandler.CreateFort / CreateFortWithRetry (the HQ): in the zone the player
        /// stands in. The HQ route also upgrades the player's fort in that zone (BaseMapView's
        /// upgrade button, MapViewModel.CanUpgradeBaseInCurrentZone), and needs no fort slot.
        /// </summary>
        internal CreateFortResponse CreateFort(Call call, bool headquarters)
        {
            Account account = call.Player;
            var response = new CreateFortResponse();
            WorldZone zone = ZoneAt(call.Latitude, call.Longitude);
            if (zone == null)
            {
                response.PlayerForts = FortsModel(account);
                return call.HasPosition
                    ? response.Fail(ResultCodes.IllegalLocation, "There is no zone here to build in.")
                    : response.Fail(ResultCodes.PlayerLocationNotFound, "No position came with the request.");
            }
            List<WorldFort> mine = Forts.Where(f => f.OwnerId == account.PlayerId).ToList();
            int type = headquarters ? (int)FortTypeEnum.HQ : (int)FortTypeEnum.ResourceBase;
            if (headquarters && mine.Any(f => f.TypeId == (int)FortTypeEnum.HQ))
            {
                response.PlayerForts = FortsModel(account);
                return response.Fail(ResultCodes.FortExists, "You already have an HQ.");
            }
            WorldFort here = mine.FirstOrDefault(f => f.ZoneId == zone.ZoneId);
            if (headquarters && here != null)
            {
                here.TypeId = type;
                response.PlayerForts = FortsModel(account);
                return response.Info(ResultCodes.FortCreated, "HQ built in " + zone.Name + ".");
            }
            if (here != null)
            {
                response.PlayerForts = FortsModel(account);
                return response.Fail(ResultCodes.FortExists, "You already have a fort in " + zone.Name + ".");
            }
            if (!headquarters && mine.Count(f => f.TypeId != (int)FortTypeEnum.HQ) >= MaxForts(account))
            {
                response.PlayerForts = FortsModel(account);
                return response.Fail(ResultCodes.MaxForts, "No fort slot is free.");
            }
            WorldFort fort = AddFort(account, zone.ZoneId, type);
            fort.LastHarvestUtc = DateTime.UtcNow;
            response.PlayerForts = FortsModel(account);
            return response.Info(ResultCodes.FortCreated, (headquarters ? "HQ" : "Fort") + " built in " + zone.Name + ".");
        }

        /// <summary>FortRequestHandler.HarvestFort: every fort (no id) or one.</summary>
        internal HarvestResponse Harvest(Account account, int? fortId, bool all)
        {
            var response = new HarvestResponse();
            List<WorldFort> forts;
            if (all)
            {
                forts = Forts.Where(f => f.OwnerId == account.PlayerId).ToList();
            }
            else
            {
                WorldFort fort = Forts.FirstOrDefault(f => f.FortId == fortId);
                if (fort == null)
                {
                    response.PlayerForts = FortsModel(account);
                    return response.Fail(ResultCodes.UnableToLocateFort, "Unknown fort.");
                }
                if (fort.OwnerId != account.PlayerId)
                {
                    response.PlayerForts = FortsModel(account);
                    return response.Fail(ResultCodes.PlayerDoesNotOwnHarvestedFort, "That fort is not yours.");
                }
                forts = new List<WorldFort> { fort };
            }
            int earned = 0;
            foreach (WorldFort fort in forts)
            {
                int percent = TankPercent(fort);
                if (percent <= 0)
                {
                    continue;
                }
                bool held = Zones[fort.ZoneId].ControlState == account.FactionId;
                earned += percent * (held ? QreditsPerPercent : QreditsPerPercent / 2);
                fort.LastHarvestUtc = DateTime.UtcNow;
            }
            account.Qredits += earned;
            account.QreditsHarvested += earned;
            if (earned > 0)
            {
                CountMission(account, MissionActionEnum.Harvest, earned);
            }
            response.QreditsEarned = earned;
            response.TotalResourceAmount = earned;
            response.HarvestedResourceses = new List<HarvestResource>();
            response.PlayerForts = FortsModel(account);
            return response.Info(ResultCodes.HarvestSuccess, earned + " qredits harvested.");
        }

        internal DeleteFortResponse DeleteFort(Account account, int? fortId)
        {
            var response = new DeleteFortResponse();
            WorldFort fort = Forts.FirstOrDefault(f => f.FortId == fortId);
            if (fort == null || fort.OwnerId != account.PlayerId)
            {
                response.PlayerForts = FortsModel(account);
                return response.Fail(ResultCodes.UnableToLocateFort, "Unknown fort.");
            }
            Forts.Remove(fort);
            response.PlayerForts = FortsModel(account);
            return response.Info(ResultCodes.FortDeleted, "Fort removed.");
        }
    }
}
