// Stand-in for the game server's launches: a formation sent at a zone, the human check that comes
// before some launches (LaunchState: 4 hint and 4 choice pictures, answered with the tapped choice
// digits in LaunchAuth), the battle's result, and device verification (which always fails here:
// Play Integrity gives no token and the server has no key to check one).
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
        /// <summary>The human check's pictures: one solid colour each (served at humancheck/NAME.png).</summary>
        internal static readonly (string Name, byte R, byte G, byte B)[] CheckColours =
        {
            ("red", 220, 40, 40),
            ("green", 40, 180, 60),
            ("blue", 40, 80, 220),
            ("yellow", 240, 210, 40),
            ("purple", 150, 60, 200),
            ("white", 245, 245, 245),
        };

        internal string CheckPicture(string colour) => BaseUrl + "humancheck/" + colour + ".png";

        /// <summary>
        /// Picks four colours as the choices and an order of them as the hints; the answer is the
        /// choices' digits. A wrong answer gets the same pictures again: the client's verification
        /// view keeps the pictures it shows and only empties the answer slots (LaunchVerificationView).
        /// </summary>
        private LaunchResponse HumanCheck(Account account, bool invalid)
        {
            if (!invalid || account.HumanCheckPictures == null)
            {
                List<string> choices = CheckColours.Select(c => c.Name).OrderBy(_ => Random.Next()).Take(4).ToList();
                List<int> order = Enumerable.Range(0, 4).OrderBy(_ => Random.Next()).ToList();
                account.HumanCheckAnswer = string.Concat(order.Select(i => i.ToString(CultureInfo.InvariantCulture)));
                account.HumanCheckPictures = order.Select(i => CheckPicture(choices[i])).Concat(choices.Select(CheckPicture)).ToList();
            }
            var response = new LaunchResponse();
            if (invalid)
            {
                response.Fail(ResultCodes.VerifyHumanCodeInvalid, "That was not the order shown. Try again.");
            }
            foreach (string picture in account.HumanCheckPictures)
            {
                CommandResult status = Status.Of(ResultCodes.MustVerifyHuman, MessageTypes.Failure, "Tap the pictures in the order shown.");
                status.ImageURL = picture;
                response.ResponseStatuses.Add(status);
            }
            return response;
        }

        /// <summary>LaunchService.LaunchGame.</summary>
        internal LaunchResponse Launch(Call call, LaunchRequest request)
        {
            Account account = call.Player;
            var response = new LaunchResponse();
            if (request == null)
            {
                return response.Fail(ResultCodes.LaunchUnexpectedFailure, "No launch details came with the request.");
            }
            if (account.FactionId < 1 || account.FactionId > 3)
            {
                return response.Fail(ResultCodes.PlayerMustBelongToAFaction, "Join a faction first.");
            }
            // A player signed in with the device's temporary password changes it (on the web) before
            // launching; the marker in the message makes the client open its password page.
            if (account.MustChangePassword)
            {
                return response.Fail(ResultCodes.PasswordIsInvalid, "Change your password before launching. " + global::App.Constants.ChangePasswordMarker);
            }

            // The human check: due at the first launch after sign-in and every few launches after.
            if (account.LaunchesUntilHumanCheck <= 0)
            {
                if (account.HumanCheckAnswer == null || string.IsNullOrEmpty(request.LaunchAuth))
                {
                    return HumanCheck(account, false);
                }
                if (request.LaunchAuth != account.HumanCheckAnswer)
                {
                    return HumanCheck(account, true);
                }
                account.HumanCheckAnswer = null;
                account.HumanCheckPictures = null;
                account.LaunchesUntilHumanCheck = LaunchesPerHumanCheck;
            }

            WorldZone zone = FindZone(request.ZoneId);
            if (zone == null)
            {
                return response.Fail(ResultCodes.TargetZoneNotFound, "Unknown zone.");
            }
            FormationInfo formation = Formations.FirstOrDefault(f => f.Id == request.FormationId);
            if (formation == null)
            {
                return response.Fail(ResultCodes.ItemNotFound, "Unknown formation.");
            }
            int level = LevelOf(account.Xp);
            if (level < formation.Level)
            {
                return response.Fail(ResultCodes.InsufficientLevelToLaunchFormation, formation.Name + " needs level " + formation.Level + ".");
            }
            if (formation.Consumable != ConsumableEnum.None && account.Inventory.GetValueOrDefault((int)formation.Consumable) <= 0)
            {
                return response.Fail(ResultCodes.RequiredConsumableMissing, formation.Name + " needs an item you do not have.");
            }
            if (!call.HasPosition)
            {
                return response.Fail(ResultCodes.PlayerLocationNotFound, "No position came with the request.");
            }
            double miles = Miles(call.Latitude.Value, call.Longitude.Value, zone.Latitude, zone.Longitude);
            if (miles > formation.Range + MissileRangeBonusMiles(account))
            {
                return response.Fail(ResultCodes.TargetZoneOutOfRange, zone.Name + " is out of range.");
            }
            double bots = CurrentBots(account);
            double energy = CurrentEnergy(account);
            if (bots < formation.Bots)
            {
                return response.Fail(ResultCodes.NotEnoughBots, "Not enough bots.");
            }
            if (energy < formation.Energy)
            {
                return response.Fail(ResultCodes.NotEnoughEnergy, "Not enough energy.");
            }

            // The launch goes out.
            SetScope(account, bots - formation.Bots, energy - formation.Energy);
            if (formation.Consumable != ConsumableEnum.None)
            {
                account.Inventory[(int)formation.Consumable]--;
            }
            account.LaunchesUntilHumanCheck--;
            account.Deployments++;
            if (account.DeployDayUtc != DateTime.UtcNow.Date)
            {
                account.DeployDayUtc = DateTime.UtcNow.Date;
                account.DeploymentsToday = 0;
            }
            account.DeploymentsToday++;
            int oldControl = zone.ControlState;
            bool wasLeader = zone.LeaderId == account.PlayerId;

            // Attack formations destroy enemy bots first, the largest stacks first; every formation
            // then adds its surviving bots to the player's stack.
            int family = (int)formation.Family;
            int power = formation.Bots * formation.Damage / 100;
            var enemies = new List<EnemyDto>();
            int destroyed = 0;
            foreach (KeyValuePair<int, Dictionary<int, int>> stack in zone.Bots.OrderByDescending(p => p.Value.Values.Sum()).ToList())
            {
                Account owner = FindAccount(stack.Key);
                if (owner == null || owner.FactionId == account.FactionId || stack.Value.Values.Sum() == 0)
                {
                    continue;
                }
                var enemy = new EnemyDto
                {
                    ZoneId = zone.ZoneId,
                    PlayerId = owner.PlayerId,
                    Codename = owner.Codename,
                    FactionId = owner.FactionId,
                    BotsInZone = new List<FormationBotsDto>(),
                };
                foreach (int enemyFamily in stack.Value.Keys.ToList())
                {
                    int before = stack.Value[enemyFamily];
                    int lost = Math.Min(before, power);
                    power -= lost;
                    destroyed += lost;
                    stack.Value[enemyFamily] = before - lost;
                    enemy.BotsInZone.Add(new FormationBotsDto { FormationFamilyId = enemyFamily, StartingBots = before, EndingBots = before - lost });
                }
                enemies.Add(enemy);
            }
            int survivors = family / 100 == 1
                ? Math.Max(0, formation.Bots - destroyed / 2)
                : formation.Bots * (100 + formation.Shield) / 100;
            if (survivors > 0)
            {
                PlaceBots(account, zone.ZoneId, family, survivors);
            }
            UpdateControl(zone, account);

            bool captured = zone.ControlState == account.FactionId && oldControl != account.FactionId;
            if (captured)
            {
                account.Captures++;
                foreach (Account loser in enemies.Select(e => FindAccount(e.PlayerId)).Where(a => a.FactionId == oldControl).Distinct())
                {
                    SendDispatch(null, loser, MessageCategoryEnum.ZoneChangeNotification, zone.Name + " was captured by " + account.Codename + ".", zone);
                }
            }
            bool tookLead = zone.LeaderId == account.PlayerId && !wasLeader;
            account.Kills += destroyed;
            account.WeekKills += destroyed;
            if (zone.IsAtlantis)
            {
                account.AtlantisKills += destroyed;
            }
            int xp = 10 + destroyed + survivors / 2;
            int oldRankPoints = RankPoints(account);
            account.Xp += xp;
            int newLevel = LevelOf(account.Xp);
            CountMission(account, MissionActionEnum.Deploy, 1);
            if (destroyed > 0)
            {
                CountMission(account, MissionActionEnum.Destroy, destroyed);
            }
            if (tookLead)
            {
                CountMission(account, MissionActionEnum.Lead, 1);
            }
            if (captured)
            {
                CountMission(account, MissionActionEnum.Capture, 1);
            }

            Dictionary<int, int> mine = zone.Bots.GetValueOrDefault(account.PlayerId) ?? new Dictionary<int, int>();
            response.Zone = ZoneModel(zone);
            response.PlayerInventory = InventoryModel(account);
            response.LaunchedFormation = new FormationBotsDto { FormationFamilyId = family, StartingBots = formation.Bots, EndingBots = survivors };
            response.MyBotsInZone = mine.Select(e => new FormationBotsDto { FormationFamilyId = e.Key, StartingBots = e.Value, EndingBots = e.Value }).ToList();
            response.Enemies = enemies;
            response.XpGained = xp;
            response.BattleBonusScore = destroyed;
            response.PlayerCapturedZone = captured;
            response.PlayerTookLeadInZone = tookLead;
            response.MissileRangeBonusMiles = MissileRangeBonusMiles(account);
            response.Nonce = Random.NextInt64(1, long.MaxValue);
            response.MinutesUntilScopeFull = (int)Math.Ceiling((BotCapacity(account) - account.BotsAfterDeploy) / BotsPerSecond / 60);
            response.SyncLockImpacts = new List<SyncLockImpact>();
            response.Info(ResultCodes.LaunchSuccessful, formation.Name + " launched at " + zone.Name + ".");
            if (newLevel > level)
            {
                int reward = 1000 * (newLevel - level);
                account.Qredits += reward;
                response.LeveledUp = true;
                response.NewLevel = newLevel;
                response.LeveledUpUnlocks = new LeveledUpDto
                {
                    FormationFamilyIdUpgraded = (int)(Formations.FirstOrDefault(f => f.Level > level && f.Level <= newLevel)?.Family ?? FormationFamilyEnum.None),
                    FormationFamilyUnlocked = Formations.Any(f => f.Level > level && f.Level <= newLevel),
                    NewBaseUnlocked = 1 + newLevel / 5 > 1 + level / 5,
                    QreditsAwarded = reward,
                };
                response.Award(ResultCodes.LeveledUp, "Level " + newLevel + "!");
            }
            if (RankPoints(account) > oldRankPoints)
            {
                response.RankedUp = Rank(account).Points > oldRankPoints;
                if (response.RankedUp)
                {
                    response.Award(ResultCodes.RankedUp, "Promoted to " + Rank(account).Name + ".");
                }
            }
            return response;
        }

        /// <summary>LaunchService.GetNumberAsync: a nonce for device verification.</summary>
        internal NumberResponse Nonce() => new NumberResponse { Number = Random.NextInt64(1, long.MaxValue) };

        /// <summary>
        /// LaunchService.SubmitAsync / ValidateAsync. Play Integrity never hands the client a token
        /// here, and the server has no key to check one, so no device is ever verified.
        /// </summary>
        internal ResponseBase VerifyDevice(DeviceVerificationRequest request)
        {
            if (string.IsNullOrEmpty(request?.DeviceInfo))
            {
                return new ResponseBase().Fail(ResultCodes.VerificationMissingData, "No verification token came with the request.");
            }
            return new ResponseBase().Fail(ResultCodes.VerificationCorrupted, "The verification token could not be checked.");
        }

        /// <summary>StoreClient.UseItem (energy recharge) / UseItemAndSync (bot refresh): uses one from the inventory.</summary>
        internal UseItemResponse UseItem(Account account, ConsumableEnum item)
        {
            var response = new UseItemResponse();
            bool bots = item == ConsumableEnum.BotRefresh;
            if (account.Inventory.GetValueOrDefault((int)item) <= 0)
            {
                response.PlayerInventory = InventoryModel(account);
                return response.Fail(ResultCodes.ItemNotInInventory, "You have none left.");
            }
            double currentBots = CurrentBots(account);
            double currentEnergy = CurrentEnergy(account);
            if (bots ? currentBots >= BotCapacity(account) : currentEnergy >= EnergyCapacity(account))
            {
                response.PlayerInventory = InventoryModel(account);
                return bots
                    ? response.Fail(ResultCodes.BotTankAlreadyFull, "The bot tank is full.")
                    : response.Fail(ResultCodes.EnergyTankAlreadyFull, "The energy tank is full.");
            }
            account.Inventory[(int)item]--;
            SetScope(account, bots ? BotCapacity(account) : currentBots, bots ? currentEnergy : EnergyCapacity(account));
            response.PlayerInventory = InventoryModel(account);
            return response.Info(ResultCodes.GenericSuccess, bots ? "Bots refreshed." : "Energy recharged.");
        }
    }
}
