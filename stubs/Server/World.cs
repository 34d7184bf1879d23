// Stand-in for the game server's data: the whole game state in memory, seeded with a small world
// (a few zones around a default position, a few players, forts, chat rooms and news) so that a
// fresh client has something to show. Every answer is computed from this state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed class Account
    {
        public int PlayerId;
        public string Codename;
        public string Password;
        public string Email;
        public string DeviceId;
        public int FactionId;
        public bool IsComputer;
        public int ActiveStatus;
        /// <summary>A banned player's every request is refused (401, BannedUserOrDevice).</summary>
        public bool Banned;
        public DateTime CreatedUtc;
        public int Xp;
        public int Qredits;
        public int Cubes;
        public int Coins;
        public int RecruiterId;
        public string Culture;
        public bool AllowPublicDispatches = true;
        public readonly HashSet<int> Blocked = new HashSet<int>();
        public readonly List<int> Favorites = new List<int>();
        public readonly Dictionary<int, int> Inventory = new Dictionary<int, int>();
        /// <summary>Scope upgrades bought: family id to the highest upgrade id of that family.</summary>
        public readonly Dictionary<int, int> Upgrades = new Dictionary<int, int>();
        public readonly HashSet<int> ChatUpgrades = new HashSet<int>();
        public double BotsAfterDeploy;
        public double EnergyAfterDeploy;
        public DateTime LastDeployUtc;
        public int Deployments;
        public DateTime DeployDayUtc;
        public int DeploymentsToday;
        public int Kills;
        public int WeekKills;
        public int AtlantisKills;
        public int Captures;
        public int QreditsHarvested;
        public int MemorialLaunches;
        public bool RecentPurchase;
        /// <summary>The player's heat (0 to 1), as the HUD reports it.</summary>
        public double HeatLevel;
        public readonly MissionSlot[] Missions = { new MissionSlot(), new MissionSlot(), new MissionSlot() };
        /// <summary>The launch human check: due after sign-in and every few launches.</summary>
        public int LaunchesUntilHumanCheck;
        public string HumanCheckAnswer;
        public List<string> HumanCheckPictures;
        /// <summary>The password is the device's temporary one (handed back by a lost-codename request): launches wait for a new one.</summary>
        public bool MustChangePassword;
        public readonly List<string> PushTokens = new List<string>();
        public readonly List<int> DisabledNotifications = new List<int>();
        public string SsoToken;
        /// <summary>When the player last fetched the wire inbox; later messages count as new.</summary>
        public DateTime InboxReadUtc;
    }

    internal sealed class MissionSlot
    {
        public MissionParams Parameters;
        public MissionStateEnum State;
        public DateTime? StartUtc;
        public DateTime? EndUtc;
        public int Count;
        public DateTime NextAvailableUtc;
    }

    internal sealed class WorldZone
    {
        public int ZoneId;
        public string Name;
        public int RegionId;
        public int CountryId;
        public double Latitude;
        public double Longitude;
        public int ControlState;
        public int? CapturedBy;
        public DateTime? CapturedUtc;
        public int? LeaderId;
        public DateTime? LeaderSinceUtc;
        public DateTime UpdatedUtc;
        public bool IsAtlantis;
        /// <summary>Bots in the zone: player id to formation family to bot count.</summary>
        public readonly Dictionary<int, Dictionary<int, int>> Bots = new Dictionary<int, Dictionary<int, int>>();
    }

    internal sealed class WorldFort
    {
        public int FortId;
        public int OwnerId;
        public int ZoneId;
        public int TypeId;
        public DateTime LastHarvestUtc;
    }

    internal sealed class WireMessage
    {
        public string MessageId;
        public int ToId;
        public int FromId;
        public int CategoryId;
        public int FactionId;
        public string Body;
        public int ZoneId;
        public string ZoneName;
        public DateTime SentUtc;
        public string Foreground;
        public string Background;
        public string RoomKey;
        public string RoomName;
        public string RefMessageId;
        public int AbuseTypeId;
        public bool Deleted;
    }

    internal sealed class AbuseReport
    {
        public string MessageId;
        public int ReporterId;
        public int AuthorId;
        public int AbuseTypeId;
        public DateTime ReportedUtc;
        public bool Appealed;
    }

    internal sealed class Room
    {
        public string RoomKey;
        public int RoomType;
        public string Name;
        public string Description;
        public string Topic;
        public int AdminId;
        public int FactionId;
        public bool AllowMembersToInvite = true;
        /// <summary>Members of an invite room: player id to ChatRoomStatusEnum.</summary>
        public readonly Dictionary<int, ChatRoomStatusEnum> Members = new Dictionary<int, ChatRoomStatusEnum>();
        public readonly List<ChatRoomMessageDto> Messages = new List<ChatRoomMessageDto>();

        public string FullRoomKey => global::App.ChatRoom.BuildRoomKey(RoomType, RoomKey);
    }

    internal sealed partial class World
    {
        /// <summary>The seeded world lies around this position (central London).</summary>
        internal const double OriginLatitude = 51.5007;

        internal const double OriginLongitude = -0.1246;

        /// <summary>A player stands in the nearest zone within this many miles.</summary>
        private const double ZoneRadiusMiles = 3;

        internal readonly object Sync = new object();

        internal readonly Random Random = new Random(16);

        internal readonly string BaseUrl;

        internal readonly DateTime StartedUtc = DateTime.UtcNow;

        internal readonly Dictionary<int, Account> Accounts = new Dictionary<int, Account>();

        internal readonly Dictionary<int, WorldZone> Zones = new Dictionary<int, WorldZone>();

        internal readonly Dictionary<int, string> Regions = new Dictionary<int, string>();

        internal readonly Dictionary<int, string> Countries = new Dictionary<int, string>();

        internal readonly List<WorldFort> Forts = new List<WorldFort>();

        internal readonly List<WireMessage> Dispatches = new List<WireMessage>();

        internal readonly List<AbuseReport> AbuseReports = new List<AbuseReport>();

        internal readonly List<Room> Rooms = new List<Room>();

        internal readonly List<NewsItem> News = new List<NewsItem>();

        internal readonly HashSet<string> UsedReceipts = new HashSet<string>();

        private readonly byte[] jwtKey = RandomNumberGenerator.GetBytes(32);

        private int nextPlayerId = 100;

        private int nextFortId = 500;

        internal World(string baseUrl)
        {
            BaseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            Seed();
        }

        internal Account FindAccount(string codename) =>
            string.IsNullOrEmpty(codename) ? null : Accounts.Values.FirstOrDefault(a => string.Equals(a.Codename, codename, StringComparison.OrdinalIgnoreCase));

        internal Account FindAccount(int playerId) => Accounts.TryGetValue(playerId, out Account account) ? account : null;

        internal string NewMessageId() => Guid.NewGuid().ToString("N");

        private void Seed()
        {
            Countries[1] = "United Kingdom";
            Regions[6] = "London";
            Regions[7] = "Surrey";

            // A 3 by 3 grid of zones about two miles apart around the origin, and two further out.
            string[] names = { "Regent's Park", "Camden", "Islington", "Paddington", "Westminster", "City", "Chelsea", "Lambeth", "Southwark" };
            int id = 1001;
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    AddZone(id, names[id - 1001], 6, OriginLatitude + (1 - row) * 0.03, OriginLongitude + (column - 1) * 0.045);
                    id++;
                }
            }
            AddZone(1010, "Richmond", 7, 51.4613, -0.3037);
            WorldZone atlantis = AddZone(1011, "Atlantis Deep", 7, 51.3700, -0.2100);
            atlantis.IsAtlantis = true;

            Account orrin = AddComputerPlayer("Orrin", 1, 12);
            Account vex = AddComputerPlayer("Vex", 2, 9);
            Account harrow = AddComputerPlayer("Harrow", 3, 15);
            Account lumen = AddComputerPlayer("Lumen", 1, 6);
            Account kestrel = AddComputerPlayer("Kestrel", 2, 20);
            kestrel.ActiveStatus = (int)PlayerActivityStatusEnum.Deceased;

            PlaceBots(orrin, 1005, (int)FormationFamilyEnum.Deflection, 1200);
            PlaceBots(orrin, 1002, (int)FormationFamilyEnum.Assault, 400);
            PlaceBots(lumen, 1005, (int)FormationFamilyEnum.Assault, 300);
            PlaceBots(vex, 1006, (int)FormationFamilyEnum.Assault, 900);
            PlaceBots(vex, 1009, (int)FormationFamilyEnum.Deflection, 700);
            PlaceBots(harrow, 1001, (int)FormationFamilyEnum.Deflection, 1500);
            PlaceBots(harrow, 1007, (int)FormationFamilyEnum.Assault, 600);
            PlaceBots(kestrel, 1003, (int)FormationFamilyEnum.Deflection, 800);
            PlaceBots(orrin, 1011, (int)FormationFamilyEnum.Deflection, 2000);
            PlaceBots(vex, 1011, (int)FormationFamilyEnum.Deflection, 1800);
            PlaceBots(harrow, 1011, (int)FormationFamilyEnum.Assault, 900);
            foreach (WorldZone zone in Zones.Values)
            {
                UpdateControl(zone, null);
            }

            AddFort(orrin, 1005, (int)FortTypeEnum.HQ);
            AddFort(vex, 1006, (int)FortTypeEnum.ResourceBase);
            AddFort(harrow, 1001, (int)FortTypeEnum.ResourceBase);

            AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Public, RoomKey = "global", Name = "Global", Description = "Everyone's room" });
            AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Public, RoomKey = "legion", Name = "Legion", FactionId = 1, Description = "Legion only" });
            AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Public, RoomKey = "swarm", Name = "Swarm", FactionId = 2, Description = "Swarm only" });
            AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Public, RoomKey = "faceless", Name = "Faceless", FactionId = 3, Description = "Faceless only" });
            foreach (KeyValuePair<int, string> region in Regions)
            {
                AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Region, RoomKey = region.Key.ToString(), Name = region.Value });
            }
            foreach (KeyValuePair<int, string> country in Countries)
            {
                AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Country, RoomKey = country.Key.ToString(), Name = country.Value });
            }
            Room ops = AddRoom(new Room { RoomType = (int)ChatRoomTypeEnum.Invite, RoomKey = "ops-" + orrin.PlayerId, Name = "Thames Ops", AdminId = orrin.PlayerId, Description = "Operations on the river", Topic = "Hold Westminster" });
            ops.Members[orrin.PlayerId] = ChatRoomStatusEnum.Admin;
            ops.Members[lumen.PlayerId] = ChatRoomStatusEnum.Member;

            PostChat(Rooms[0], orrin, "Welcome to the front, agents.");
            PostChat(Rooms[0], vex, "The City is ours.");
            PostChat(ops, lumen, "Reinforcing Westminster now.");

            News.Add(new NewsItem
            {
                Title = "Atlantis has surfaced",
                Message = "Atlantis Deep is open for stacking. Bring your bots south.",
                StartDateUtc = StartedUtc.AddDays(-1),
                EndDateUtc = StartedUtc.AddDays(30),
            });
            News.Add(new NewsItem
            {
                Title = "Scope upgrades",
                Message = "Bot and energy tanks are in the depot.",
                StartDateUtc = StartedUtc.AddDays(-1),
                EndDateUtc = StartedUtc.AddDays(30),
            });
        }

        private WorldZone AddZone(int id, string name, int regionId, double latitude, double longitude)
        {
            var zone = new WorldZone
            {
                ZoneId = id,
                Name = name,
                RegionId = regionId,
                CountryId = 1,
                Latitude = Math.Round(latitude, 5),
                Longitude = Math.Round(longitude, 5),
                UpdatedUtc = StartedUtc,
            };
            Zones[id] = zone;
            return zone;
        }

        private Account AddComputerPlayer(string codename, int factionId, int level)
        {
            Account account = NewAccount(codename, null, factionId);
            account.IsComputer = true;
            account.Xp = XpForLevel(level) + 100;
            account.Deployments = level * 20;
            account.Kills = level * 1500;
            account.WeekKills = level * 300;
            return account;
        }

        internal Account NewAccount(string codename, string password, int factionId)
        {
            var account = new Account
            {
                PlayerId = nextPlayerId++,
                Codename = codename,
                Password = password,
                FactionId = factionId,
                CreatedUtc = DateTime.UtcNow,
                Qredits = 2000,
                Cubes = 5,
                Coins = 50,
                LastDeployUtc = DateTime.UtcNow,
                DeployDayUtc = DateTime.UtcNow.Date,
                LaunchesUntilHumanCheck = 0,
            };
            account.BotsAfterDeploy = BotCapacity(account);
            account.EnergyAfterDeploy = EnergyCapacity(account);
            account.Inventory[(int)ConsumableEnum.BotRefresh] = 1;
            account.Inventory[(int)ConsumableEnum.EnergyRecharge] = 1;
            Accounts[account.PlayerId] = account;
            AssignMissions(account);
            return account;
        }

        internal void PlaceBots(Account account, int zoneId, int family, int bots)
        {
            WorldZone zone = Zones[zoneId];
            if (!zone.Bots.TryGetValue(account.PlayerId, out Dictionary<int, int> stack))
            {
                stack = new Dictionary<int, int>();
                zone.Bots[account.PlayerId] = stack;
            }
            stack.TryGetValue(family, out int current);
            stack[family] = current + bots;
        }

        internal WorldFort AddFort(Account owner, int zoneId, int typeId)
        {
            var fort = new WorldFort { FortId = nextFortId++, OwnerId = owner.PlayerId, ZoneId = zoneId, TypeId = typeId, LastHarvestUtc = DateTime.UtcNow.AddHours(-3) };
            Forts.Add(fort);
            return fort;
        }

        private Room AddRoom(Room room)
        {
            Rooms.Add(room);
            return room;
        }

        /// <summary>Distance in miles between two positions (haversine).</summary>
        internal static double Miles(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double toRadians = Math.PI / 180;
            double dLat = (latitude2 - latitude1) * toRadians;
            double dLon = (longitude2 - longitude1) * toRadians;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(latitude1 * toRadians) * Math.Cos(latitude2 * toRadians) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 3958.8 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>The zone the position lies in: the nearest within ZoneRadiusMiles.</summary>
        internal WorldZone ZoneAt(double? latitude, double? longitude)
        {
            if (!latitude.HasValue || !longitude.HasValue)
            {
                return null;
            }
            WorldZone nearest = Zones.Values
                .OrderBy(z => Miles(latitude.Value, longitude.Value, z.Latitude, z.Longitude))
                .FirstOrDefault();
            if (nearest == null || Miles(latitude.Value, longitude.Value, nearest.Latitude, nearest.Longitude) > ZoneRadiusMiles)
            {
                return null;
            }
            return nearest;
        }

        internal WorldZone FindZone(int? zoneId) => zoneId.HasValue && Zones.TryGetValue(zoneId.Value, out WorldZone zone) ? zone : null;

        internal int FactionBots(WorldZone zone, int factionId) =>
            zone.Bots.Where(p => FindAccount(p.Key)?.FactionId == factionId).Sum(p => p.Value.Values.Sum());

        internal int PlayerBots(WorldZone zone, int playerId) =>
            zone.Bots.TryGetValue(playerId, out Dictionary<int, int> stack) ? stack.Values.Sum() : 0;

        /// <summary>
        /// The faction with the most bots controls the zone (0 while the zone is empty or tied), and
        /// the player with the most bots leads it. A launcher whose faction takes control captures it.
        /// </summary>
        internal void UpdateControl(WorldZone zone, Account launcher)
        {
            int[] totals = { 0, FactionBots(zone, 1), FactionBots(zone, 2), FactionBots(zone, 3) };
            int best = totals.Max();
            int control = best > 0 && totals.Count(t => t == best) == 1 ? Array.IndexOf(totals, best) : 0;
            if (control != zone.ControlState)
            {
                zone.ControlState = control;
                zone.CapturedBy = control != 0 && launcher != null && launcher.FactionId == control ? launcher.PlayerId : zone.CapturedBy;
                zone.CapturedUtc = DateTime.UtcNow;
            }
            int? leader = zone.Bots.Where(p => p.Value.Values.Sum() > 0).OrderByDescending(p => p.Value.Values.Sum()).Select(p => (int?)p.Key).FirstOrDefault();
            if (leader != zone.LeaderId)
            {
                zone.LeaderId = leader;
                zone.LeaderSinceUtc = DateTime.UtcNow;
            }
            zone.UpdatedUtc = DateTime.UtcNow;
        }

        internal Zone ZoneModel(WorldZone zone)
        {
            Account captor = zone.CapturedBy.HasValue ? FindAccount(zone.CapturedBy.Value) : null;
            Account leader = zone.LeaderId.HasValue ? FindAccount(zone.LeaderId.Value) : null;
            return new Zone
            {
                ZoneId = zone.ZoneId,
                ZoneName = zone.Name,
                RegionId = zone.RegionId,
                RegionName = Regions[zone.RegionId],
                CountryId = zone.CountryId,
                CountryName = Countries[zone.CountryId],
                Latitude = (decimal)zone.Latitude,
                Longitude = (decimal)zone.Longitude,
                LastUpdateDateUtc = Wire.Utc(zone.UpdatedUtc),
                ControlState = zone.ControlState,
                CapturedByPlayerId = captor?.PlayerId,
                CapturedByCodename = captor?.Codename,
                DateCapturedUTC = Wire.Utc(zone.CapturedUtc),
                LeaderPlayerId = leader?.PlayerId,
                LeaderCodename = leader?.Codename,
                LeaderSinceDateUTC = Wire.Utc(zone.LeaderSinceUtc),
                LegionCount = FactionBots(zone, 1),
                SwarmCount = FactionBots(zone, 2),
                FacelessCount = FactionBots(zone, 3),
            };
        }

        internal ZoneResponse ZoneResponseModel(WorldZone zone)
        {
            Zone model = ZoneModel(zone);
            return new ZoneResponse
            {
                ZoneId = model.ZoneId,
                ZoneName = model.ZoneName,
                RegionId = model.RegionId,
                RegionName = model.RegionName,
                CountryId = model.CountryId,
                CountryName = model.CountryName,
                Latitude = model.Latitude,
                Longitude = model.Longitude,
                LastUpdateDateUtc = model.LastUpdateDateUtc,
                ControlState = model.ControlState,
                CapturedByPlayerId = model.CapturedByPlayerId,
                CapturedByCodename = model.CapturedByCodename,
                DateCapturedUTC = model.DateCapturedUTC,
                LeaderPlayerId = model.LeaderPlayerId,
                LeaderCodename = model.LeaderCodename,
                LeaderSinceDateUTC = model.LeaderSinceDateUTC,
                LegionCount = model.LegionCount,
                SwarmCount = model.SwarmCount,
                FacelessCount = model.FacelessCount,
            };
        }

        /// <summary>
        /// The chat room message with its reverse timestamp key (newest sorts first), its colours
        /// (the client's defaults when none came: ChatPanel reads them unchecked) and its text as the
        /// parts the client renders (Broken, PostView.Tags; plain text is one part).
        /// </summary>
        internal ChatRoomMessageDto PostChat(Room room, Account author, string text, string foreground = null, string background = null)
        {
            DateTime now = DateTime.UtcNow;
            var message = new ChatRoomMessageDto
            {
                FullRoomKey = room.FullRoomKey,
                EntryTimeStampUtc = now,
                MessageReverseTimestampKey = (DateTime.MaxValue.Ticks - now.Ticks).ToString("D19") + author.PlayerId.ToString("D6"),
                Codename = author.Codename,
                PlayerId = author.PlayerId,
                Message = text,
                Foreground = foreground ?? global::App.GameItem.WhiteHex,
                Background = background ?? global::App.GameItem.BlackHex,
                LikedBy = string.Empty,
                AbuseBy = string.Empty,
                Broken = new[] { text },
            };
            room.Messages.Add(message);
            if (room.Messages.Count > 100)
            {
                room.Messages.RemoveAt(0);
            }
            return message;
        }
    }
}
