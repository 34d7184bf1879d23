using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.Account;
using Player = Zennorio.Server.Account;

namespace Zennorio.Tests.SyncLock
{
    /// <summary>
    /// The steps the SyncLock and Android-side tests share: a started app, a player signed in
    /// through the sign-up form (tests/Account), and the game server's state.
    /// </summary>
    internal static class Steps
    {
        /// <summary>The seeded zone 1005 (Westminster), where the signed-in player stands.</summary>
        internal const double Latitude = 51.5007;

        internal const double Longitude = -0.1246;

        internal static World World => GameServer.Current;

        /// <summary>Signs a new player in through the sign-up form's view model (AccountSteps) and puts the device at the origin.</summary>
        internal static Player SignIn(RunningApp app, string codename)
        {
            AccountSteps.SignIn(app, codename);
            app.Host.Gps(Latitude, Longitude);
            lock (World.Sync)
            {
                return World.FindAccount(codename);
            }
        }

        /// <summary>A started app with the app's static view models of earlier tests dropped (AccountSteps).</summary>
        internal static RunningApp Start()
        {
            var app = new RunningApp(start: false);
            app.Start();
            return app;
        }
    }

    /// <summary>
    /// One signed-in app for the SyncLock and Android-side tests (each test leaves it on the map);
    /// the server's SyncLock rounds run fast.
    /// </summary>
    public sealed class SignedInApp : IDisposable
    {
        public SignedInApp()
        {
            SyncLockGames.SecondsPerStep = 0.08;
            App = Steps.Start();
            Me = Steps.SignIn(App, "Sync" + Environment.ProcessId % 100000);
        }

        public RunningApp App { get; }

        public DeviceHost Host => App.Host;

        internal Player Me { get; }

        public void Dispose()
        {
            App.Dispose();
            SyncLockGames.SecondsPerStep = 1.0;
        }
    }

    [CollectionDefinition(Name)]
    public sealed class SignedInDevice : ICollectionFixture<SignedInApp>
    {
        public const string Name = "Signed-in device";
    }

    /// <summary>
    /// The other player, on a second device: an account of the server's and a connection to the
    /// SyncLock hub, as ShooterGameClient makes it. It picks its gun once a round when the boss appears.
    /// </summary>
    internal sealed class Partner : IAsyncDisposable
    {
        private readonly HubConnection hub;
        private string pickedRound;

        internal Partner(DeviceHost host, string codename, double latitude, double longitude)
        {
            string jwt;
            lock (Steps.World.Sync)
            {
                Account = Steps.World.NewAccount(codename, "secret2", 2);
                jwt = Steps.World.IssueJwt(Account, DateTime.UtcNow.AddHours(1));
            }
            Latitude = latitude;
            Longitude = longitude;
            hub = new HubConnectionBuilder()
                .WithUrl(host.ServerAddress + nameof(ShooterGameClient), options => options.AccessTokenProvider = () => Task.FromResult(jwt))
                .Build();
            hub.On<ShooterGameStateResponse>(nameof(ShooterGameHandler.HandleGameState), OnState);
            hub.On<ShooterErrorMessageResponse>(nameof(ShooterGameHandler.HandleError), error => { });
            hub.StartAsync().GetAwaiter().GetResult();
        }

        internal Player Account { get; }

        internal double Latitude { get; private set; }

        internal double Longitude { get; private set; }

        internal volatile ShooterGameStateResponse Last;

        internal void Join(string codename) =>
            hub.InvokeAsync(nameof(ShooterGameClient.JoinGame), Stamp(new ShooterJoinGameRequest { JoinCodename = codename, Codename = Account.Codename })).GetAwaiter().GetResult();

        /// <summary>Walks to the position; the next ping tells the server.</summary>
        internal void Move(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            hub.InvokeAsync(nameof(ShooterGameClient.SendRequest), Stamp(new ShooterRequestBase { Codename = Account.Codename })).GetAwaiter().GetResult();
        }

        private T Stamp<T>(T request) where T : ShooterRequestBase
        {
            request.Latitude = Latitude;
            request.Longitude = Longitude;
            request.AccuracyM = 5;
            request.Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return request;
        }

        private void OnState(ShooterGameStateResponse state)
        {
            Last = state;
            string round = state.GameKey + "/" + state.Level + "/" + state.BattleRound;
            if ((GameStatusEnum)state.GameStatusId == GameStatusEnum.EnemyAppear && round != pickedRound)
            {
                pickedRound = round;
                _ = hub.InvokeAsync(nameof(ShooterGameClient.SendWeaponRequest), Stamp(new ShooterWeaponRequest { GameKey = state.GameKey, WeaponTypeId = (int)ShooterWeaponEnum.GunLaser }));
            }
        }

        public ValueTask DisposeAsync() => hub.DisposeAsync();
    }

    /// <summary>
    /// A SyncLock battle, opened from another player's profile (PlayerProfilePage's SyncLock
    /// button) or from a push message's dialog, over the game server's SyncLock hub.
    /// </summary>
    [Collection(SignedInDevice.Name)]
    public class SyncLockTests
    {
        private readonly SignedInApp fixture;

        public SyncLockTests(SignedInApp fixture)
        {
            this.fixture = fixture;
        }

        private DeviceHost host => fixture.Host;

        private ShooterGameHud Shooter => host.OnMain(() => global::App.AppContext.GameState.Shooter);

        /// <summary>Shows the partner's profile, as a search result or a leaderboard does, and taps its SyncLock button.</summary>
        private ShooterGameHud OpenFromProfile(Partner partner)
        {
            host.OnMain(() => global::App.AppContext.Services.Navigation.SelectTab(partner.Account.PlayerId));
            Assert.True(host.WaitUntil(() => global::App.AppContext.GameState.Profile.SelectedPlayer?.Codename == partner.Account.Codename, 10000));
            host.Wait(300);
            // The SyncLock button: the lock icon with the game's name.
            host.Tap(host.Find("\"" + SettingsStore.Instance.Setting49Value3.ToUpper() + "\""));
            CloseTutorial();
            var shooter = Shooter;
            Assert.Equal(partner.Account.Codename, shooter.JoinGameCodename);
            Assert.Equal(partner.Account.PlayerId, shooter.JoinGamePlayerId);
            // The panel connects to the hub by itself (its ping timer); then the start button shows.
            Assert.True(host.WaitUntil(() => shooter.ShowStartButton, 10000));
            return shooter;
        }

        /// <summary>
        /// A push message whose dialog action is the SyncLock game (NavigationManager.ShowLaunchMessage):
        /// its button opens the panel for the player the message names.
        /// </summary>
        private ShooterGameHud OpenFromPush(Partner partner)
        {
            var data = new Dictionary<string, string>
            {
                [Tokens.Of(17945)] = "SyncLock",
                [Tokens.Of(17951)] = partner.Account.Codename,
                [Tokens.Of(17938)] = Tokens.Of(17958),
                [Tokens.Of(17987)] = partner.Account.PlayerId.ToString(),
                [Tokens.Of(17992)] = partner.Account.Codename,
                [Tokens.Of(18010)] = string.Empty,
                [Tokens.Of(17982)] = partner.Account.FactionId.ToString(),
            };
            Assert.True(host.Push(data, "SyncLock", partner.Account.Codename));
            host.Tap(host.Find("\"" + SettingsStore.Instance.SettingEightText + "\""));
            CloseTutorial();
            var shooter = Shooter;
            Assert.Equal(partner.Account.Codename, shooter.JoinGameCodename);
            Assert.Equal(partner.Account.PlayerId, shooter.JoinGamePlayerId);
            Assert.True(host.WaitUntil(() => shooter.ShowStartButton, 10000));
            return shooter;
        }

        /// <summary>A new player is shown the page's tutorial over the panel; the back button closes it.</summary>
        private void CloseTutorial()
        {
            if (host.Screen.Contains("TutorialOverlay #"))
            {
                host.Back();
                Assert.DoesNotContain("TutorialOverlay", host.Screen);
            }
            Assert.Contains("WeaponPanel", host.Screen);
        }

        private void TapStart()
        {
            var start = host.Find("\"Setting42Value3\"");
            Assert.NotEqual(0, start);
            host.Tap(start);
        }

        /// <summary>Closes the panel with the back button (OverlayHost disposes it).</summary>
        private void Close()
        {
            host.Back();
            Assert.DoesNotContain("WeaponPanel", host.Screen);
            Assert.False(host.OnMain(() => global::App.AppContext.GameState.IsShooterCreated));
        }

        [Fact]
        public async Task A_battle_opened_from_a_profile_runs_through_the_distance_check_to_the_game_over_summary()
        {
            // The player stands at the origin, the partner 22 m north.
            host.Gps(Steps.Latitude, Steps.Longitude);
            await using var partner = new Partner(host, "Vesper", Steps.Latitude + 0.0002, Steps.Longitude);
            var shooter = OpenFromProfile(partner);

            TapStart();
            Assert.True(host.WaitUntil(() => shooter.IsWaiting, 5000));
            // The server invited the partner with a wire message.
            lock (Steps.World.Sync)
            {
                Assert.Contains(Steps.World.Dispatches, d => d.ToId == partner.Account.PlayerId && d.FromId == fixture.Me.PlayerId && d.CategoryId == (int)MessageCategoryEnum.SyncLock);
            }

            // The partner joins back standing 22 m away: the distance check fails and says how far to go.
            partner.Join(fixture.Me.Codename);
            Assert.True(host.WaitUntil(() => shooter.IsPreBattle && shooter.PrecheckSeparateByMetersText != SettingsStore.Instance.SettingValue62, 5000));
            Assert.False(shooter.PrecheckDistancePassed);
            Assert.Equal(SettingsStore.Instance.Setting54Value3, shooter.PrecheckDistanceCheckStatus);
            // The check's page replaces the lobby; the summary stays hidden.
            var screen = host.Screen;
            Assert.DoesNotContain("JoinGamePage [hidden]", screen);
            Assert.Contains("JoinGameGrid [hidden]", screen);
            Assert.Contains("GameDetailsGrid [hidden]", screen);
            Assert.Contains("\"" + SettingsStore.Instance.Setting54Value3 + "\"", screen);

            // Once the partner stands 370 m away the countdown starts, then the boss levels.
            partner.Move(Steps.Latitude + 0.0033, Steps.Longitude);
            Assert.True(host.WaitUntil(() => shooter.GameInProgress, 10000));
            Assert.True(shooter.PrecheckDistancePassed);

            // Each round the player fires the cannon while the boss shows itself.
            var taps = 0;
            while (host.WaitUntil(() => shooter.GameOver || shooter.CurrentGameStatus == GameStatusEnum.EnemyAppear, 5000) && !shooter.GameOver)
            {
                host.Tap(host.Find("image=btn_gun_cannons"));
                taps++;
                host.WaitUntil(() => shooter.CurrentGameStatus != GameStatusEnum.EnemyAppear, 5000);
            }
            Assert.True(shooter.GameOver);
            Assert.True(taps >= 5);

            // The summary shows the server's verdict for both players (filled in after GameOver is set).
            Assert.True(host.WaitUntil(() => partner.Last?.GameOver != null && shooter.GoPartnerShield != null, 5000));
            var stats = partner.Last.GameOver;
            var mine = stats.PlayerStats.Single(p => p.PlayerId == fixture.Me.PlayerId);
            var theirs = stats.PlayerStats.Single(p => p.PlayerId == partner.Account.PlayerId);
            Assert.True(stats.PassedDistance);
            Assert.True(shooter.GoPassedDistanceCheck);
            Assert.Equal(mine.Level.ToString(), shooter.GoMeLevel);
            Assert.Equal(theirs.Level.ToString(), shooter.GoPartnerLevel);
            Assert.StartsWith(mine.BossDamagePct.ToString(), shooter.GoMeDamage);
            Assert.Equal(mine.StarsCount.ToString(), shooter.GoMeShield);
            Assert.Equal(stats.SyncProtectionPassed, shooter.SyncProtectionPassed);
            Assert.True(mine.BossDamagePct > 0);
            // The labels follow the change events, which reach the UI thread after the values are set.
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"" + mine.Level + "\""), 5000), host.Screen);
            Assert.DoesNotContain("GameDetailsGrid [hidden]", host.Screen);

            // Back closes the panel, then the profile under it.
            Close();
            host.Back();
            Assert.DoesNotContain("PlayerProfilePage", host.Screen);
        }

        [Fact]
        public async Task An_invite_the_server_refuses_shows_its_error_instead_of_the_start_button()
        {
            await using var partner = new Partner(host, "Quill", Steps.Latitude + 0.004, Steps.Longitude);
            lock (Steps.World.Sync)
            {
                partner.Account.Blocked.Add(fixture.Me.PlayerId);
            }
            var shooter = OpenFromPush(partner);

            TapStart();
            Assert.True(host.WaitUntil(() => shooter.JoinGameFailed && shooter.JoinError != null, 5000));
            Assert.Equal(SettingsStore.Instance.Setting79Value2, shooter.JoinError);
            Assert.False(shooter.ShowStartButton);
            Assert.False(shooter.IsWaiting);
            // The lobby shows the error where the status was, and no start button.
            Assert.Contains("\"" + SettingsStore.Instance.Setting79Value2 + "\"", host.Screen);
            Assert.Equal(0, host.Find("\"Setting42Value3\""));
            // No game and no invitation on the server.
            lock (Steps.World.Sync)
            {
                Assert.DoesNotContain(Steps.World.Dispatches, d => d.ToId == partner.Account.PlayerId);
            }

            Close();
        }

        [Fact]
        public async Task The_back_button_in_a_battle_asks_first_and_the_confirmed_abort_ends_it_for_both()
        {
            await using var partner = new Partner(host, "Rook", Steps.Latitude + 0.004, Steps.Longitude);
            var shooter = OpenFromPush(partner);
            TapStart();
            Assert.True(host.WaitUntil(() => shooter.IsWaiting, 5000));
            partner.Join(fixture.Me.Codename);
            Assert.True(host.WaitUntil(() => shooter.GameInProgress, 10000));

            // The first back press only asks (the abort confirmation replaces the abort button).
            host.Back();
            Assert.True(shooter.ShowAbortConfirm);
            Assert.False(shooter.ShowAbort);
            Assert.Contains("WeaponPanel", host.Screen);

            // Confirming aborts: the game expires for this player and is rejected for the partner.
            host.Tap(host.Find("\"cb\""));
            Assert.True(host.WaitUntil(() => partner.Last != null && (GameStatusEnum)partner.Last.GameStatusId == GameStatusEnum.Rejected, 5000));
            // The lobby comes back over the battle with the expiry message, and the connection ends.
            Assert.True(host.WaitUntil(() => shooter.StatusText1 == SettingsStore.Instance.Setting44Value3 && shooter.ShowStartGameOverlay, 5000));
            Assert.True(host.WaitUntil(() => shooter.PingStats == null, 5000));
            Assert.False(shooter.GameOver);
            var screen = host.Screen;
            Assert.DoesNotContain("JoinGameGrid [hidden]", screen);
            Assert.Contains("\"" + SettingsStore.Instance.Setting44Value3 + "\"", screen);

            Close();
        }
    }
}
