// Stand-in for the game server's SyncLock mini-game hub (the client's ShooterGameClient, path
// "ShooterGameClient", method and event names the client's member names). Two players join each
// other by codename; they must stand far enough apart, then fight three levels of a boss: each
// round the boss shows a gun and fires at one player, and each player picks a gun (hurts the boss)
// or a shield (blocks the boss's gun of the same kind, for a star).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed class SyncLockHub : Hub
    {
        internal const string Path = "ShooterGameClient";

        private readonly World world;

        private readonly SyncLockGames games;

        public SyncLockHub(World world, SyncLockGames games)
        {
            this.world = world;
            this.games = games;
        }

        private Account Player => Context.Items.TryGetValue(nameof(Account), out object player) ? (Account)player : null;

        public override async Task OnConnectedAsync()
        {
            Account player = HubAuth.Player(world, Context.GetHttpContext());
            if (player == null)
            {
                Context.Abort();
                return;
            }
            Context.Items[nameof(Account)] = player;
            await base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            if (Player != null)
            {
                games.Leave(Player, Context.ConnectionId);
            }
            return base.OnDisconnectedAsync(exception);
        }

        public Task JoinGame(ShooterJoinGameRequest request) => games.Join(Player, Context.ConnectionId, request);

        /// <summary>A ping with the player's position; answered with HandleResponse when PingBack is set.</summary>
        public Task SendRequest(ShooterRequestBase request) => games.Ping(Player, Context.ConnectionId, request);

        public Task SendWeaponRequest(ShooterWeaponRequest request) => games.Weapon(Player, Context.ConnectionId, request);

        /// <summary>ShooterGameHud.LeaveGameAsync sends this: the player leaves the game.</summary>
        public Task SendMoveRequest(ShooterRequestBase request) => games.Quit(Player, Context.ConnectionId, request);

        /// <summary>ShooterGameHud.AbortGameAsync sends this: the player aborts the game.</summary>
        public Task SendActionRequest(ShooterRequestBase request) => games.Quit(Player, Context.ConnectionId, request);

        public Task LeaveGame() => games.Quit(Player, Context.ConnectionId, null);
    }

    internal sealed class SyncLockGames
    {
        /// <summary>Seconds each phase lasts; tests may shorten them.</summary>
        internal static double SecondsPerStep = 1.0;

        internal const int WaitSeconds = 60;

        internal const int SeparationSeconds = 60;

        internal const int RequiredSeparationMeters = 100;

        internal const int Levels = 3;

        private const int PlayerHealth = 100;

        private const int WeaponHealth = 50;

        private readonly World world;

        private readonly IHubContext<SyncLockHub> hub;

        private readonly List<Game> games = new List<Game>();

        internal SyncLockGames(World world, IHubContext<SyncLockHub> hub)
        {
            this.world = world;
            this.hub = hub;
        }

        private sealed class Seat
        {
            public Account Account;
            public string ConnectionId;
            public double Latitude;
            public double Longitude;
            public int AccuracyM;
            public long Timestamp;
            public ShooterPlayerResponse State;
            public int BossDamage;
        }

        private sealed class Game
        {
            public string GameKey = Guid.NewGuid().ToString("N");
            public readonly List<Seat> Seats = new List<Seat>();
            public string PartnerCodename;
            public GameStatusEnum Status = GameStatusEnum.Waiting;
            public double CountDown;
            public int Level;
            public int Round;
            public ShooterBossResponse Boss;
            public readonly CancellationTokenSource Stop = new CancellationTokenSource();
            public bool Both => Seats.Count == 2;
        }

        private static ShooterPlayerResponse NewPlayerState(Account account) => new ShooterPlayerResponse
        {
            PlayerId = account.PlayerId,
            Codename = account.Codename,
            Health = PlayerHealth,
            MaxHealth = PlayerHealth,
            Weapons = Enum.GetValues<ShooterWeaponEnum>().Where(w => w != ShooterWeaponEnum.None)
                .Select(w => new Weapon { WeaponTypeId = (int)w, Health = WeaponHealth, MaxHealth = WeaponHealth }).ToList(),
        };

        private Game GameOf(Account player) => games.FirstOrDefault(g => g.Seats.Any(s => s.Account == player));

        private static void Locate(Seat seat, ShooterRequestBase request)
        {
            if (request == null)
            {
                return;
            }
            if (request.Latitude != 0 || request.Longitude != 0)
            {
                seat.Latitude = request.Latitude;
                seat.Longitude = request.Longitude;
            }
            seat.AccuracyM = request.AccuracyM;
            seat.Timestamp = request.Timestamp;
        }

        private static ShooterResponseBase Pong(Game game, ShooterRequestBase request) => new ShooterResponseBase
        {
            GameKey = game?.GameKey ?? request.GameKey,
            UUID = request.UUID,
            ServerTimeUtcEpoch = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
        };

        internal async Task Join(Account player, string connectionId, ShooterJoinGameRequest request)
        {
            Game game;
            ShooterErrorMessageResponse error = null;
            bool started = false;
            lock (world.Sync)
            {
                Account partner = world.FindAccount(request?.JoinCodename);
                game = GameOf(player);
                if (game != null)
                {
                    // Back after a reconnect: the same seat, a new connection.
                    game.Seats.First(s => s.Account == player).ConnectionId = connectionId;
                }
                else if (partner == null || partner == player || partner.ActiveStatus != (int)PlayerActivityStatusEnum.Active || partner.Blocked.Contains(player.PlayerId))
                {
                    error = new ShooterErrorMessageResponse { MessageKeyId = (int)ShooterMessageEnum.InvitedPlayerBannedInactiveBlocked, FailoverMessage = "That player cannot be invited." };
                }
                else
                {
                    Game waiting = games.FirstOrDefault(g => !g.Both && g.Seats[0].Account == partner);
                    if (waiting != null && string.Equals(waiting.PartnerCodename, player.Codename, StringComparison.OrdinalIgnoreCase))
                    {
                        game = waiting;
                        game.Seats.Add(new Seat { Account = player, ConnectionId = connectionId, State = NewPlayerState(player) });
                        started = true;
                    }
                    else if (waiting != null)
                    {
                        error = new ShooterErrorMessageResponse { MessageKeyId = (int)ShooterMessageEnum.OtherInvitePending, FailoverMessage = partner.Codename + " is waiting for someone else." };
                    }
                    else if (GameOf(partner) != null)
                    {
                        error = new ShooterErrorMessageResponse { MessageKeyId = (int)ShooterMessageEnum.InvitedPlayerAlreadyInGame, FailoverMessage = partner.Codename + " is in another game." };
                    }
                    else
                    {
                        game = new Game { PartnerCodename = partner.Codename, CountDown = WaitSeconds };
                        game.Seats.Add(new Seat { Account = player, ConnectionId = connectionId, State = NewPlayerState(player) });
                        games.Add(game);
                        world.SendDispatch(player, partner, MessageCategoryEnum.SyncLock, player.Codename + " wants to play SyncLock with you.");
                        _ = Task.Run(() => RunAsync(game));
                    }
                }
                if (game != null)
                {
                    Locate(game.Seats.First(s => s.Account == player), request);
                }
            }
            if (error != null)
            {
                await hub.Clients.Client(connectionId).SendAsync("HandleError", error);
                return;
            }
            if (request?.PingBack == true)
            {
                await hub.Clients.Client(connectionId).SendAsync("HandleResponse", Pong(game, request));
            }
            if (!started)
            {
                await SendStateAsync(game);
            }
        }

        internal async Task Ping(Account player, string connectionId, ShooterRequestBase request)
        {
            Game game;
            lock (world.Sync)
            {
                game = GameOf(player);
                Seat seat = game?.Seats.First(s => s.Account == player);
                if (seat != null)
                {
                    seat.ConnectionId = connectionId;
                    Locate(seat, request);
                }
            }
            if (request?.PingBack == true)
            {
                await hub.Clients.Client(connectionId).SendAsync("HandleResponse", Pong(game, request));
            }
        }

        internal async Task Weapon(Account player, string connectionId, ShooterWeaponRequest request)
        {
            Game game;
            ShooterErrorMessageResponse warning = null;
            lock (world.Sync)
            {
                game = GameOf(player);
                Seat seat = game?.Seats.First(s => s.Account == player);
                if (seat == null || request == null)
                {
                    return;
                }
                Locate(seat, request);
                Weapon weapon = seat.State.Weapons.FirstOrDefault(w => w.WeaponTypeId == request.WeaponTypeId);
                bool choosing = game.Status == GameStatusEnum.EnemyPreAppear || game.Status == GameStatusEnum.EnemyAppear || game.Status == GameStatusEnum.EnemyPreFire;
                if (!choosing || seat.State.CurrentWeaponId != 0 || weapon == null || weapon.Health <= 0 || seat.State.Health <= 0)
                {
                    warning = new ShooterErrorMessageResponse { IsWarning = true, MessageKeyId = (int)ShooterMessageEnum.Other, FailoverMessage = "That weapon cannot be used now." };
                }
                else
                {
                    seat.State.CurrentWeaponId = weapon.WeaponTypeId;
                }
            }
            if (request.PingBack)
            {
                await hub.Clients.Client(connectionId).SendAsync("HandleResponse", Pong(game, request));
            }
            if (warning != null)
            {
                await hub.Clients.Client(connectionId).SendAsync("HandleError", warning);
                return;
            }
            await SendStateAsync(game);
        }

        /// <summary>Leaving or aborting: the game ends, Expired for the one who left and Rejected for the partner.</summary>
        internal async Task Quit(Account player, string connectionId, ShooterRequestBase request)
        {
            Game game;
            lock (world.Sync)
            {
                game = GameOf(player);
                if (game == null || game.Status == GameStatusEnum.GameOver)
                {
                    return;
                }
                games.Remove(game);
                game.Stop.Cancel();
            }
            foreach (Seat seat in game.Seats)
            {
                GameStatusEnum status = seat.Account == player ? GameStatusEnum.Expired : GameStatusEnum.Rejected;
                await hub.Clients.Client(seat.ConnectionId).SendAsync("HandleGameState", State(game, status));
            }
        }

        /// <summary>A dropped connection leaves a game that has not started; a running one goes on without it.</summary>
        internal void Leave(Account player, string connectionId)
        {
            lock (world.Sync)
            {
                Game game = GameOf(player);
                if (game != null && !game.Both && game.Seats[0].ConnectionId == connectionId)
                {
                    games.Remove(game);
                    game.Stop.Cancel();
                }
            }
        }

        private ShooterGameStateResponse State(Game game, GameStatusEnum status)
        {
            lock (world.Sync)
            {
                return new ShooterGameStateResponse
                {
                    GameKey = game.GameKey,
                    ServerTimeUtcEpoch = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    GameStatusId = (int)status,
                    CountDown = game.CountDown,
                    Level = game.Level,
                    BattleRound = game.Round,
                    Players = game.Seats.Select(s => Copy(s.State)).ToList(),
                    Boss = game.Boss == null ? null : new ShooterBossResponse
                    {
                        Health = game.Boss.Health,
                        MaxHealth = game.Boss.MaxHealth,
                        Weapons = game.Boss.Weapons.Select(w => new Weapon { WeaponTypeId = w.WeaponTypeId, Health = w.Health, MaxHealth = w.MaxHealth }).ToList(),
                        CurrentWeaponId = game.Boss.CurrentWeaponId,
                        TargettingPlayerId = game.Boss.TargettingPlayerId,
                        PlayerRoundHealthModifier = game.Boss.PlayerRoundHealthModifier.ToList(),
                    },
                    SpeedBoost = 1.0,
                };
            }
        }

        private static ShooterPlayerResponse Copy(ShooterPlayerResponse player) => new ShooterPlayerResponse
        {
            PlayerId = player.PlayerId,
            Codename = player.Codename,
            ImageUrl = player.ImageUrl,
            Health = player.Health,
            MaxHealth = player.MaxHealth,
            Weapons = player.Weapons.Select(w => new Weapon { WeaponTypeId = w.WeaponTypeId, Health = w.Health, MaxHealth = w.MaxHealth }).ToList(),
            CurrentWeaponId = player.CurrentWeaponId,
            StarCount = player.StarCount,
        };

        private async Task SendStateAsync(Game game, ShooterGameStateResponse state = null)
        {
            state ??= State(game, game.Status);
            string[] connections;
            lock (world.Sync)
            {
                connections = game.Seats.Select(s => s.ConnectionId).Where(c => c != null).ToArray();
            }
            foreach (string connection in connections)
            {
                await hub.Clients.Client(connection).SendAsync("HandleGameState", state);
            }
        }

        private Task StepAsync(Game game, double steps) =>
            Task.Delay(TimeSpan.FromSeconds(Math.Max(0.01, steps * SecondsPerStep)), game.Stop.Token);

        private async Task PhaseAsync(Game game, GameStatusEnum status, double steps)
        {
            lock (world.Sync)
            {
                game.Status = status;
            }
            await SendStateAsync(game);
            await StepAsync(game, steps);
        }

        private async Task RunAsync(Game game)
        {
            try
            {
                // Waiting for the partner to join back.
                while (true)
                {
                    lock (world.Sync)
                    {
                        if (game.Both)
                        {
                            break;
                        }
                        if (game.CountDown <= 0)
                        {
                            games.Remove(game);
                        }
                    }
                    if (game.CountDown <= 0)
                    {
                        await SendStateAsync(game, State(game, GameStatusEnum.Expired));
                        return;
                    }
                    await SendStateAsync(game);
                    await StepAsync(game, 1);
                    game.CountDown -= 1;
                }

                // The two must stand far enough apart.
                game.CountDown = SeparationSeconds;
                lock (world.Sync)
                {
                    game.Status = GameStatusEnum.PreBattle;
                }
                int separation = 0;
                while (true)
                {
                    ShooterDistanceStatusResponse distance = Distance(game, out separation, out int needed);
                    await SendStateAsync(game);
                    foreach (Seat seat in game.Seats.ToList())
                    {
                        await hub.Clients.Client(seat.ConnectionId).SendAsync("HandleDistanceStatus", distance);
                    }
                    if (needed <= 0)
                    {
                        break;
                    }
                    if (game.CountDown <= 0)
                    {
                        await GameOverAsync(game, separation, passedDistance: false);
                        return;
                    }
                    await StepAsync(game, 1);
                    game.CountDown -= 1;
                }

                for (int count = 3; count > 0; count--)
                {
                    game.CountDown = count;
                    await PhaseAsync(game, GameStatusEnum.Countdown, 1);
                }

                for (game.Level = 1; game.Level <= Levels; game.Level++)
                {
                    lock (world.Sync)
                    {
                        game.Round = 0;
                        game.Boss = new ShooterBossResponse
                        {
                            Health = 60 * game.Level,
                            MaxHealth = 60 * game.Level,
                            Weapons = new[] { ShooterWeaponEnum.GunCannon, ShooterWeaponEnum.GunLaser, ShooterWeaponEnum.GunElect }
                                .Select(w => new Weapon { WeaponTypeId = (int)w, Health = WeaponHealth, MaxHealth = WeaponHealth }).ToList(),
                            PlayerRoundHealthModifier = new List<ShooterPlayerRoundHealthModifier>(),
                        };
                    }
                    await PhaseAsync(game, GameStatusEnum.ShowNextLevel, 3);
                    while (true)
                    {
                        await RoundAsync(game);
                        bool bossDead, playersDead;
                        lock (world.Sync)
                        {
                            bossDead = game.Boss.Health <= 0;
                            playersDead = game.Seats.All(s => s.State.Health <= 0);
                        }
                        if (bossDead)
                        {
                            await PhaseAsync(game, GameStatusEnum.EnemyDead, 2);
                            break;
                        }
                        if (playersDead)
                        {
                            await GameOverAsync(game, separation, passedDistance: true);
                            return;
                        }
                    }
                }
                game.Level = Levels;
                await GameOverAsync(game, separation, passedDistance: true);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private ShooterDistanceStatusResponse Distance(Game game, out int meters, out int needed)
        {
            lock (world.Sync)
            {
                Seat a = game.Seats[0];
                Seat b = game.Seats[1];
                meters = (int)(World.Miles(a.Latitude, a.Longitude, b.Latitude, b.Longitude) * 1609.344);
                // A poor fix counts against the distance by its excess over the excellent bound.
                int penalty = game.Seats.Sum(s => Math.Max(0, s.AccuracyM - ShooterGpsQualityConverter.GetMaxMetersForQuality(ShooterGpsQualityEnum.Excellent)));
                needed = Math.Max(0, RequiredSeparationMeters + penalty - meters);
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                return new ShooterDistanceStatusResponse
                {
                    GameKey = game.GameKey,
                    ServerTimeUtcEpoch = now,
                    AdditionalSeparationMetersAfterPenaltiesRequired = needed,
                    CountDown = game.CountDown,
                    PlayerStats = game.Seats.Select(s =>
                    {
                        int age = s.Timestamp > 0 ? (int)Math.Max(0, now - s.Timestamp) : 600;
                        return new PlayerDistanceStats
                        {
                            Codename = s.Account.Codename,
                            GpsAgeSeconds = age,
                            GpsAgeStatusId = (int)ShooterGpsQualityConverter.GetQualityForSeconds(age),
                            GpsAccuracyStatusId = (int)ShooterGpsQualityConverter.GetQualityForMeters(s.AccuracyM),
                        };
                    }).ToList(),
                };
            }
        }

        /// <summary>The shield that blocks a gun of the same kind.</summary>
        private static ShooterWeaponEnum ShieldFor(ShooterWeaponEnum gun) => gun switch
        {
            ShooterWeaponEnum.GunCannon => ShooterWeaponEnum.ShieldCannon,
            ShooterWeaponEnum.GunLaser => ShooterWeaponEnum.ShieldLaser,
            _ => ShooterWeaponEnum.ShieldElect,
        };

        private static bool IsGun(int weaponId) => weaponId >= (int)ShooterWeaponEnum.GunCannon;

        private async Task RoundAsync(Game game)
        {
            lock (world.Sync)
            {
                game.Round++;
                game.Boss.PlayerRoundHealthModifier.Clear();
                game.Boss.CurrentWeaponId = 0;
                game.Boss.TargettingPlayerId = 0;
                foreach (Seat seat in game.Seats)
                {
                    seat.State.CurrentWeaponId = 0;
                }
            }
            await PhaseAsync(game, GameStatusEnum.EnemyPreAppear, 2);
            lock (world.Sync)
            {
                List<Seat> alive = game.Seats.Where(s => s.State.Health > 0).ToList();
                Seat target = alive[game.Round % alive.Count];
                List<Weapon> guns = game.Boss.Weapons.Where(w => w.Health > 0).ToList();
                game.Boss.CurrentWeaponId = (guns.Count > 0 ? guns[world.Random.Next(guns.Count)] : game.Boss.Weapons[0]).WeaponTypeId;
                game.Boss.TargettingPlayerId = target.Account.PlayerId;
            }
            await PhaseAsync(game, GameStatusEnum.EnemyAppear, 3);
            await PhaseAsync(game, GameStatusEnum.EnemyPreFire, 1);
            await PhaseAsync(game, GameStatusEnum.EnemyFire, 1);
            lock (world.Sync)
            {
                var bossGun = (ShooterWeaponEnum)game.Boss.CurrentWeaponId;
                foreach (Seat seat in game.Seats.Where(s => s.State.Health > 0))
                {
                    int choice = seat.State.CurrentWeaponId;
                    if (IsGun(choice))
                    {
                        int damage = 20;
                        game.Boss.Health -= damage;
                        seat.BossDamage += damage;
                        Modify(game, seat, ShooterHealthModifierEnum.DamageToBossTurret, damage);
                        Weapon bossWeapon = game.Boss.Weapons.First(w => w.WeaponTypeId == game.Boss.CurrentWeaponId);
                        bossWeapon.Health = Math.Max(0, bossWeapon.Health - 10);
                        Modify(game, seat, ShooterHealthModifierEnum.DamageToBossWeapon, 10);
                    }
                    if (seat.Account.PlayerId != game.Boss.TargettingPlayerId)
                    {
                        continue;
                    }
                    if (choice == (int)ShieldFor(bossGun))
                    {
                        Weapon shield = seat.State.Weapons.First(w => w.WeaponTypeId == choice);
                        shield.Health = Math.Max(0, shield.Health - 10);
                        seat.State.StarCount++;
                        Modify(game, seat, ShooterHealthModifierEnum.DamageToPlayerShield, 10);
                        Modify(game, seat, ShooterHealthModifierEnum.EarnedStar, 1);
                    }
                    else
                    {
                        seat.State.Health = Math.Max(0, seat.State.Health - 20);
                        Modify(game, seat, ShooterHealthModifierEnum.DamageToPlayerTurret, 20);
                        Weapon gun = seat.State.Weapons.Where(w => IsGun(w.WeaponTypeId) && w.Health > 0).OrderByDescending(w => w.Health).FirstOrDefault();
                        if (gun != null)
                        {
                            gun.Health = Math.Max(0, gun.Health - 10);
                            Modify(game, seat, ShooterHealthModifierEnum.DamageToPlayerWeapon, 10);
                        }
                    }
                }
            }
            await PhaseAsync(game, GameStatusEnum.PlayerTakeDamage, 2);
        }

        private static void Modify(Game game, Seat seat, ShooterHealthModifierEnum modifier, int health) =>
            game.Boss.PlayerRoundHealthModifier.Add(new ShooterPlayerRoundHealthModifier { PlayerId = seat.Account.PlayerId, Round = game.Round, ModifierId = (int)modifier, Health = health });

        private async Task GameOverAsync(Game game, int separation, bool passedDistance)
        {
            const int minimumLevel = Levels;
            const int minimumDamagePct = 25;
            const int starsRequired = 3;
            ShooterGameStateResponse state;
            lock (world.Sync)
            {
                games.Remove(game);
                int totalDamage = Math.Max(1, game.Seats.Sum(s => s.BossDamage));
                var stats = new GameOverStats
                {
                    PassedDistance = passedDistance,
                    RequiredDistanceMeters = RequiredSeparationMeters,
                    ReportedDistanceMeters = separation,
                    PlayerStats = game.Seats.Select(s => new GameOverPlayerStats
                    {
                        PlayerId = s.Account.PlayerId,
                        Level = game.Boss != null && game.Boss.Health <= 0 ? game.Level : Math.Max(0, game.Level - 1),
                        MinRequiredLevel = minimumLevel,
                        BossDamagePct = 100 * s.BossDamage / totalDamage,
                        MinRequiredBossDamagePct = minimumDamagePct,
                        StarsCount = s.State.StarCount,
                        StarsRequired = starsRequired,
                    }).ToList(),
                };
                stats.SyncProtectionPassed = passedDistance && stats.PlayerStats.All(p => p.Level >= p.MinRequiredLevel && p.BossDamagePct >= p.MinRequiredBossDamagePct && p.StarsCount >= p.StarsRequired);
                if (stats.SyncProtectionPassed)
                {
                    foreach (Seat seat in game.Seats)
                    {
                        int item = (int)ConsumableEnum.Sync1DayAntiVirus;
                        seat.Account.Inventory[item] = seat.Account.Inventory.GetValueOrDefault(item) + 1;
                        world.SendDispatch(null, seat.Account, MessageCategoryEnum.SyncLock, "SyncLock passed: one day of protection added.");
                    }
                }
                game.Status = GameStatusEnum.GameOver;
                state = State(game, GameStatusEnum.GameOver);
                state.GameOver = stats;
            }
            await SendStateAsync(game, state);
        }
    }
}
