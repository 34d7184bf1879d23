using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using Zennorio.Tests.Account;
using AppContext = App.AppContext;
using static Zennorio.Tests.Launch.LaunchSteps;

namespace Zennorio.Tests.Launch
{
    /// <summary>
    /// The launch jobs through the program as it is joined: a zone selected on the
    /// map opens the launch page (LaunchPanel over LaunchState); its launch button sends the
    /// selected formation to the game server, which may first ask for the human check
    /// (LaunchVerificationView); the result view shows the battle and shares it on the web; the
    /// page sells and uses bot refreshes; a temporary password sends the player to change it.
    /// </summary>
    public class LaunchTests : IDisposable
    {
        private readonly RunningApp app = new RunningApp(start: false);

        private DeviceHost host => app.Host;

        public void Dispose() => app.Dispose();

        [Fact]
        public void A_launch_passes_the_human_check_takes_the_zone_and_shares_the_capture()
        {
            var player = SignedIn(app);
            var launch = SelectZone(host, EmptyZone);
            Assert.Equal(FormationReadyStatusEnum.Ready, host.OnMain(() => launch.SelectedFormationReadyState));
            var formation = host.OnMain(() => launch.SelectedToLaunch.CurrentFormationId);

            // The leaderboard opened from the launch page brings the side panel onto the screen;
            // closed with Back, the panel goes off the right edge, the launch page uncovered.
            var side = host.OnMain(() => Missions.Steps.View<LaunchPanel>(host).Children.OfType<Xamarin.Forms.AbsoluteLayout>().Single(view => view.Children.OfType<LeaderboardView>().Any()));
            host.Tap(Number(host, "LaunchPanel", "image=btn_leaderboard"));
            Assert.Equal(0, host.OnMain(() => side.TranslationX));
            host.Back();
            Assert.Equal(App2.LayoutScale, host.OnMain(() => side.TranslationX));

            // The first launch after sign-in gets the human check: four hints, four choices.
            TapLaunch(host);
            Assert.True(Shows(host, "LaunchVerificationView"));
            var pictures = player.HumanCheckPictures.ToArray();
            Assert.Contains("image=" + pictures[0], Section(host.Screen, "LaunchVerificationView"));

            // A wrong order (the choices' own, as the choice buttons hand them over) is refused with
            // the server's message; the same pictures stay for a new try.
            host.OnMain(() =>
            {
                for (var choice = 0; choice < 4; choice++)
                {
                    launch.TapVerificationChoice(choice);
                }
            });
            Assert.True(host.WaitUntil(() => launch.ShowVerificationMessage, 5000));
            Assert.Contains("\"That was not the order shown. Try again.\"", Section(host.Screen, "LaunchVerificationView"));
            Assert.Equal(-1, host.OnMain(() => launch.TapSequence));
            Assert.Equal(pictures, player.HumanCheckPictures);
            Assert.Equal(0, player.Deployments);

            // The right order sends the launch: the check closes and the battle's result shows.
            AnswerCheck(host);
            Assert.True(host.WaitUntil(() => launch.LaunchSuccess, 5000));
            Assert.False(Shows(host, "LaunchVerificationView"));
            Assert.True(Shows(host, "LaunchResultView"));
            var zone = World.Zones[EmptyZone];
            Assert.Equal(1, player.Deployments);
            Assert.Equal(player.FactionId, zone.ControlState);
            Assert.Equal(player.PlayerId, zone.LeaderId);
            Assert.True(zone.Bots[player.PlayerId].Values.Sum() > 0);
            Assert.Equal(player.FactionId, host.OnMain(() => launch.LaunchResultZone.ControlState));
            Assert.Equal(Zennorio.Server.World.Formations.Single(f => f.Id == formation).Bots, World.BotCapacity(player) - (int)player.BotsAfterDeploy);

            // The capture (and the lead) are offered for sharing: the capture's opens the zone's page
            // on the game's site, signed on with a token of the server's.
            Assert.Equal(2, Section(host.Screen, "LaunchResultView").Split('\n').Count(line => line.Contains("image=icn_share_circle")));
            var opened = Android.Content.Context.StartedActivities.Count;
            host.Tap(Number(host, "LaunchResultView", "image=icn_share_circle"));
            var page = OpenedSince(opened).Single();
            Assert.StartsWith(host.ServerAddress, page);
            Assert.EndsWith(player.SsoToken, page);
            // The capture's path (NavigationManager.SendSocialMessage), then the zone.
            Assert.Contains(Uri.EscapeDataString("s-16589" + EmptyZone), page);

            // The page's first formation, the Assault, launched at Harrow's Lambeth destroys a hundred
            // of his bots: the result (his card's loss label) counts them as bots destroyed.
            SelectZone(host, 1007);
            TapLaunch(host);
            Assert.True(host.WaitUntil(() => Section(host.Screen, "LaunchResultView").Contains("\"Harrow\""), 5000));
            Assert.Equal(100, host.OnMain(() => launch.LaunchResult.Enemies.Single().BotsInZone.Single().BotsDestroyed));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Short_of_bots_the_player_swipes_in_a_bot_refresh_and_buys_the_next_on_the_launch_page()
        {
            var player = SignedIn(app);
            OnServer(() => EmptyBots(player));
            var launch = SelectZone(host, EmptyZone);

            // Not enough bots, but a refresh in the inventory: its slider takes the launch button's
            // place, and a swipe uses it.
            Assert.Equal(FormationReadyStatusEnum.NeedBotsUseRefresh, host.OnMain(() => launch.SelectedFormationReadyState));
            Assert.DoesNotContain("image=btn_launchs", Section(host.Screen, "LaunchPanel"));
            host.Swipe(Number(host, "LaunchPanel", "image=icn_ord_bots"), 5, 10, 600, 10);
            Assert.True(host.WaitUntil(() => launch.SelectedFormationReadyState == FormationReadyStatusEnum.Ready, 5000));
            Assert.Equal(0, player.Inventory[(int)ConsumableEnum.BotRefresh]);
            Assert.Equal(World.BotCapacity(player), (int)World.CurrentBots(player));
            Assert.Contains("image=btn_launchs", Section(host.Screen, "LaunchPanel"));

            // The tanks stay full for a minute: a HUD then stops the count's polling, and the next
            // one starts it and stops it again, the stop still pending when the bots run out.
            OnServer(() => player.LastDeployUtc = DateTime.UtcNow.AddMinutes(-1));
            Hud();
            host.Wait(1500);
            Hud();

            // Short again with none left: the page says so, the count regenerates from there, and
            // the formation's info sells one.
            OnServer(() => EmptyBots(player));
            host.OnMain(() => AppContext.Api.ProfileClient.GetRootHud());
            Assert.True(host.WaitUntil(() => launch.SelectedFormationReadyState == FormationReadyStatusEnum.NeedBots, 5000));
            Assert.Contains("\"" + Text(host, s => s.Text147) + "\"", Section(host.Screen, "LaunchPanel"));
            var bots = host.OnMain(() => AppContext.GameState.Hud.CurrentBotCount);
            Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.CurrentBotCount > bots, 3000));
            var qredits = player.Qredits;
            host.Tap(Number(host, "FormationLaunchView", "image=btn_tab_info"));
            host.Tap(Number(host, "FormationLaunchView", "image=icn_ord_bots"));
            Assert.True(host.WaitUntil(() => launch.SelectedFormationReadyState == FormationReadyStatusEnum.NeedBotsUseRefresh, 5000));
            Assert.Equal(1, player.Inventory[(int)ConsumableEnum.BotRefresh]);
            Assert.Equal(qredits - Zennorio.Server.World.Consumables.Single(c => c.Id == ConsumableEnum.BotRefresh).Qredits, player.Qredits);
            Assert.Contains("image=icn_ord_bots", Section(host.Screen, "SwipeSlider"));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_player_on_a_temporary_password_is_sent_to_change_it_before_launching()
        {
            var player = SignedIn(app);
            OnServer(() => player.MustChangePassword = true);
            var launch = SelectZone(host, EmptyZone);

            // The server refuses the launch, with its message.
            TapLaunch(host);
            Assert.True(host.WaitUntil(() => launch.MustChangePasswordBeforeLaunch, 5000));
            Assert.Contains("Change your password before launching.", Section(host.Screen, "OverlayHost"));
            Assert.Equal(0, player.Deployments);

            // The next tap opens the password page, whose link opens the web page to change it.
            TapLaunch(host);
            Assert.Contains("\"" + AccountSteps.Password + "\"", Section(host.Screen, "PasswordResetView"));
            var opened = Android.Content.Context.StartedActivities.Count;
            host.Tap(Number(host, "PasswordResetView", "\"" + Text(host, s => s.Text97) + "\""));
            var page = OpenedSince(opened).Single();
            Assert.StartsWith(host.ServerAddress, page);
            Assert.EndsWith(player.SsoToken, page);
            Assert.False(Shows(host, "PasswordResetView"));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Out_of_range_no_launch_is_offered_and_one_the_server_refuses_shows_its_reason()
        {
            // Standing some fourteen miles north of the zone: the first formations reach ten.
            var player = SignedIn(app, north: 0.2);
            OnServer(() => player.LaunchesUntilHumanCheck = 5);
            var launch = SelectZone(host, EmptyZone);
            Assert.Equal(FormationReadyStatusEnum.OutOfRange, host.OnMain(() => launch.SelectedFormationReadyState));
            Assert.True(host.OnMain(() => launch.FormationModels.Where(f => f.IsUnlocked).All(f => f.ReadyState == FormationReadyStatusEnum.OutOfRange)));
            var page = Section(host.Screen, "LaunchPanel");
            Assert.Contains("\"" + Text(host, s => s.SettingText037) + "\"", page);
            Assert.DoesNotContain("image=btn_launchs", page);

            // Moving next to it offers the launch.
            host.Gps(Zennorio.Server.World.OriginLatitude, Zennorio.Server.World.OriginLongitude);
            Assert.True(host.WaitUntil(() => launch.IsLaunchPossible, 5000));
            Assert.Contains("image=btn_launchs", Section(host.Screen, "LaunchPanel"));

            // The energy is spent elsewhere before the app hears of it: the server refuses the
            // launch with its reason, and no result comes.
            OnServer(() => player.EnergyAfterDeploy = 0);
            TapLaunch(host);
            Assert.True(host.WaitUntil(() => Section(host.Screen, "OverlayHost").Contains("\"Not enough energy.\""), 5000));
            Assert.False(host.OnMain(() => launch.LaunchSuccess));
            Assert.Null(host.OnMain(() => launch.LaunchResult));
            Assert.Equal(0, player.Deployments);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_formation_that_needs_ordnance_shows_its_packs_on_the_launch_page_and_one_buys_it()
        {
            var player = SignedIn(app);
            OnServer(() => player.Xp = Zennorio.Server.World.XpForLevel(4));
            host.OnMain(() => AppContext.Api.ProfileClient.GetRootHud());
            Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.CurrentLevel == 4, 5000));
            var launch = SelectZone(host, EmptyZone);

            // A second step of the wheel (the next chevron's action; a tap would settle for as long
            // as the first step's turn) while the first still turns stops on the chosen formation's slot.
            var wheel = Missions.Steps.View<FormationWheel>(host);
            Assert.True(host.WaitUntil(() => wheel.IsLayoutReady, 5000));
            host.OnMain(() => wheel.MoveNext());
            host.Wait(300);
            host.OnMain(() => wheel.MoveNext());
            var chosen = host.OnMain(() => launch.SelectedToLaunch);
            host.Wait(2000);
            Assert.Equal(host.OnMain(() => launch.FormationModels.IndexOf(chosen) * 360.0 / launch.FormationModels.Count), host.OnMain(() => wheel.Children.OfType<Xamarin.Forms.AbsoluteLayout>().First().Rotation), 3);

            // The chevrons turn to the Absorber, whose info shows the Absorber's packs.
            for (var turns = 0; turns < 9 && host.OnMain(() => launch.SelectedToLaunch.FormationFamily) != FormationFamilyEnum.Absorber; turns++)
            {
                host.Tap(Number(host, "FormationLaunchView", "image=icn_chev_lg"));
            }
            host.Tap(Number(host, "FormationLaunchView", "image=btn_tab_info"));
            Assert.Contains("image=icn_ord_absorb", Section(host.Screen, "ConsumablePanel"));

            // The first pack buys one.
            var qredits = player.Qredits;
            host.Tap(Number(host, "ConsumablePanel", "ActionButton"));
            Assert.True(host.WaitUntil(() => player.Inventory.TryGetValue((int)ConsumableEnum.Absorber, out var count) && count == 1, 5000));
            Assert.Equal(qredits - Zennorio.Server.World.Consumables.Single(c => c.Id == ConsumableEnum.Absorber).Qredits, player.Qredits);

            // The server goes away: the launch gets no reply, and the page says it failed.
            StopServer();
            TapLaunch(host);
            Assert.True(host.WaitUntil(() => Section(host.Screen, "OverlayHost").Contains("\"" + Text(host, s => s.SettingValue17) + "\""), 5000));
            Assert.Empty(host.Crashes);
        }

        /// <summary>Stops the game-server stand-in the host started: nothing answers the app after.</summary>
        private void StopServer()
        {
            var field = typeof(DeviceHost).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance);
            var server = (IAsyncDisposable)field.GetValue(host);
            field.SetValue(host, null);
            Task.Run(() => server.DisposeAsync().AsTask()).GetAwaiter().GetResult();
        }

        /// <summary>Asks the server for the HUD and waits until the app has applied it.</summary>
        private void Hud()
        {
            Zennorio.Client.Models.Svc.RootHudNode reply = null;
            host.OnMain(() => AppContext.Api.ProfileClient.GetRootHud(hud => reply = hud));
            Assert.True(host.WaitUntil(() => reply != null, 5000));
        }

        private static void EmptyBots(Zennorio.Server.Account player)
        {
            player.BotsAfterDeploy = 0;
            player.LastDeployUtc = DateTime.UtcNow;
        }
    }
}
