using System;
using System.Linq;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using AppContext = App.AppContext;
using static Zennorio.Tests.Launch.LaunchSteps;

namespace Zennorio.Tests.Launch
{
    /// <summary>
    /// The scope jobs through the program as it is joined: the map's SCOPE button
    /// opens the scope (UpgradeHudView over ShopViewModel), whose buttons open the upgrades
    /// (UpgradePage) and the consumable packs (PurchaseBannerView), bought from the game server's
    /// depot; and the scope-reset notice (HudOverlay) that a reset of the scope brings up.
    /// </summary>
    public class ScopeTests : IDisposable
    {
        private readonly RunningApp app = new RunningApp(start: false);

        private DeviceHost host => app.Host;

        public void Dispose() => app.Dispose();

        [Fact]
        public void The_scope_sells_upgrades_and_consumable_packs_as_far_as_level_and_means_allow()
        {
            var player = SignedIn(app);
            var shop = OpenScope();

            // The upgrades page offers each family's first upgrade; the bot tank's costs one cube.
            host.Tap(Number(host, "UpgradeHudView", "\"" + Text(host, s => s.Setting04Text2.ToUpper())));
            var tank = host.OnMain(() => shop.BotTank);
            var name = "\"" + host.OnMain(() => tank.Name) + "\"";
            Assert.Equal((int)ScopeUpgradeEnum.BotTank01, host.OnMain(() => tank.NextUpgradeId));
            var cubes = player.Cubes;
            host.Tap(Number(host, "UpgradePage", name, "image=icn_cube_sm"));

            // The server installs it and takes the cube; the scope shows it owned and holds more bots.
            Assert.True(host.WaitUntil(() => tank.CurrentUpgradeId == (int)ScopeUpgradeEnum.BotTank01, 5000));
            Assert.Equal((int)ScopeUpgradeEnum.BotTank01, player.Upgrades[(int)ScopeUpgradeFamilyEnum.BotTank]);
            Assert.Equal(cubes - 1, player.Cubes);
            Assert.True(World.BotCapacity(player) > 1000);
            Assert.Equal(World.BotCapacity(player), host.OnMain(() => AppContext.GameState.Hud.MaxBotCount));

            // The next tank needs level 3: at level 1 its button only says it is locked.
            Assert.Equal((int)ScopeUpgradeEnum.BotTank02, host.OnMain(() => tank.NextUpgradeId));
            Assert.False(host.OnMain(() => tank.EnablePurchaseNextUpgradeForCubes));
            host.Tap(Number(host, "UpgradePage", name, "image=icn_cube_sm"));
            Assert.Contains("\"" + Text(host, s => s.Setting07Text2) + "\"", Family(name));
            Assert.Equal((int)ScopeUpgradeEnum.BotTank01, player.Upgrades[(int)ScopeUpgradeFamilyEnum.BotTank]);
            Assert.Equal(cubes - 1, player.Cubes);

            // Back in the scope, its packs: one bot refresh for 500 qredits lands in the inventory.
            host.Tap(Number(host, "UpgradePage", "image=icn_double_arrow"));
            host.Tap(Number(host, "UpgradeHudView", "\"" + Text(host, s => s.CacheEntry17Text.ToUpper())));
            var price = Zennorio.Server.World.Consumables.Single(c => c.Id == ConsumableEnum.BotRefresh).Qredits;
            var qredits = player.Qredits;
            host.Tap(Number(host, "PurchaseBannerView", "image=icn_ord_bots"));
            Assert.True(host.WaitUntil(() => shop.BotRefreshQty == 2, 5000));
            Assert.Equal(2, player.Inventory[(int)ConsumableEnum.BotRefresh]);
            Assert.Equal(qredits - price, player.Qredits);
            var bought = "\"" + Text(host, s => s.Value21) + "\"";
            Assert.Contains(bought, Section(host.Screen, "ConsumablePanel"));
            Assert.True(host.WaitUntil(() => !Section(host.Screen, "ConsumablePanel").Contains(bought), 3000));

            // With too few qredits left the server refuses, and the pack shows its reason.
            OnServer(() => player.Qredits = price - 1);
            host.Tap(Number(host, "PurchaseBannerView", "image=icn_ord_bots"));
            Assert.True(host.WaitUntil(() => Section(host.Screen, "ConsumablePanel").Contains("Not enough qredits."), 5000));
            Assert.Equal(2, player.Inventory[(int)ConsumableEnum.BotRefresh]);
            Assert.Equal(2, host.OnMain(() => shop.BotRefreshQty));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_scope_reset_notice_counts_down_and_a_swipe_of_the_player_closes_it()
        {
            var player = SignedIn(app);
            OnServer(() => player.Xp = Zennorio.Server.World.XpForLevel(25));
            host.OnMain(() => AppContext.Api.ProfileClient.GetRootHud());
            var hud = host.OnMain(() => AppContext.GameState.Hud);
            Assert.True(host.WaitUntil(() => hud.CurrentLevel == 25, 5000));
            Assert.False(Shows(host, "HudOverlay"));

            // A hot scope at level 25 is reset (the reset PlayerState.CheckScopeRefresh schedules,
            // as after a launch result): the notice comes up with its countdown.
            Assert.True(host.OnMain(() =>
            {
                hud.HeatLevel = 0.6;
                return hud.CheckScopeRefresh(0);
            }));
            Assert.True(host.WaitUntil(() => Shows(host, "HudOverlay"), 3000));
            var notice = Section(host.Screen, "HudOverlay");
            Assert.Contains("\"" + Text(host, s => s.Setting60Text2) + "\"", notice);
            Assert.Contains("\"" + Text(host, s => s.Setting59Text2) + "\"", notice);
            Assert.Contains(Text(host, s => s.Setting6Text.ToUpper()), notice);

            // Swiping the player's choice (not the robot's) closes it.
            host.Swipe(Number(host, "HudOverlay", "image=icn_profile_neg"), 5, 10, 400, 10);
            Assert.True(host.WaitUntil(() => !Shows(host, "HudOverlay"), 3000));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_launch_by_a_hot_player_at_level_25_brings_up_the_scope_reset_notice()
        {
            var player = SignedIn(app);
            OnServer(() =>
            {
                player.Xp = Zennorio.Server.World.XpForLevel(25);
                player.HeatLevel = 0.6;
                player.LaunchesUntilHumanCheck = 5;
            });
            host.OnMain(() => AppContext.Api.ProfileClient.GetRootHud());
            var hud = host.OnMain(() => AppContext.GameState.Hud);
            Assert.True(host.WaitUntil(() => hud.CurrentLevel == 25 && hud.HeatLevel == 0.6, 5000));
            var launch = SelectZone(host, EmptyZone);
            Assert.False(Shows(host, "HudOverlay"));

            // The launch result is counted for the scope check, which resets the hot scope: the
            // notice comes up over the result.
            TapLaunch(host);
            Assert.True(host.WaitUntil(() => launch.LaunchSuccess, 5000));
            Assert.True(host.WaitUntil(() => Shows(host, "HudOverlay"), 3000));
            Assert.True(Shows(host, "LaunchResultView"));
            Assert.Empty(host.Crashes);
        }

        /// <summary>Taps the map's SCOPE button; the scope shows the player's shop.</summary>
        private ShopViewModel OpenScope()
        {
            host.Tap(host.Find("image=btn_scopes"));
            Assert.True(Shows(host, "UpgradeHudView"));
            return host.OnMain(() => AppContext.GameState.NewScope);
        }

        /// <summary>The upgrade family's part of the upgrades page: from its name to the next family.</summary>
        private string Family(string name)
        {
            var page = Section(host.Screen, "UpgradePage").Split('\n');
            var at = Array.FindIndex(page, line => line.Contains(name));
            var end = Array.FindIndex(page, at + 1, line => line.TrimStart().StartsWith("UpgradeFamilyView", StringComparison.Ordinal));
            return string.Join("\n", page.Skip(at).Take((end < 0 ? page.Length : end) - at));
        }
    }
}
