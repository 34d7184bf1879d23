using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.BillingClient.Api;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Device;
using Zennorio.Tests.Account;

namespace Zennorio.Tests.Store
{
    /// <summary>
    /// The program started as a fresh process with a new player signed up and signed in (the
    /// account steps' sign-in), shared by the store's and the settings' tests; each test starts
    /// from the map with every page and overlay closed (Home).
    /// </summary>
    public sealed class SignedInApp : IDisposable
    {
        public SignedInApp()
        {
            App = new RunningApp(start: false);
            App.Start();
            Codename = AccountSteps.SignIn(App);
            // A few seconds after the sign-in the map offers a new player the game's intro.
            IntroOffered = Host.WaitUntil(() => Overlays.Contains("\"" + SettingsStore.Instance.ConfigValue33 + "\""), 8000);
        }

        /// <summary>The signed-in player's codename.</summary>
        public string Codename { get; }

        public RunningApp App { get; }

        public DeviceHost Host => App.Host;

        /// <summary>The game server's state (the stand-in runs in this process).</summary>
        internal static Zennorio.Server.World World => Zennorio.Server.GameServer.Current;

        /// <summary>The signed-in player's account on the server.</summary>
        internal Zennorio.Server.Account Player => World.FindAccount(Codename);

        /// <summary>Reads server state under the server's lock.</summary>
        internal T Server<T>(Func<Zennorio.Server.Account, T> read)
        {
            lock (World.Sync)
            {
                return read(Player);
            }
        }

        /// <summary>Whether the new player was offered the game's intro after signing in.</summary>
        public bool IntroOffered { get; }

        /// <summary>Back to the map: every overlay and page closed, no messages queued.</summary>
        public void Home()
        {
            Assert.True(Host.WaitUntil(() =>
            {
                var navigation = (NavigationManager)global::App.AppContext.Services.Navigation;
                global::App.AppContext.GameState.Overlay.ClearMessages();
                _ = navigation.ProcessBackStackAsync();
                Host.Wait(100);
                return !Host.Screen.Contains("\n    OverlayHost\n      ", StringComparison.Ordinal);
            }, 5000));
        }

        /// <summary>The pages and overlays shown over the map (the screen from the map page's overlay host on).</summary>
        public string Overlays
        {
            get
            {
                var screen = Host.Screen;
                var start = screen.IndexOf("\n    OverlayHost\n", StringComparison.Ordinal);
                return start < 0 ? string.Empty : screen.Substring(start);
            }
        }

        /// <summary>Taps the first element whose line (or the line before its number) holds the text.</summary>
        public void Tap(string text)
        {
            var number = Host.Find(text);
            Assert.True(number != 0, "Nothing on the screen shows " + text);
            Host.Tap(number);
        }

        /// <summary>Taps the first element with a number after the first line holding the anchor and then the text.</summary>
        public void TapAfter(string anchor, string text)
        {
            var lines = Host.Screen.Split('\n');
            var from = Array.FindIndex(lines, line => line.Contains(anchor, StringComparison.Ordinal));
            Assert.True(from >= 0, "Nothing on the screen shows " + anchor);
            var at = Array.FindIndex(lines, from, line => line.Contains(text, StringComparison.Ordinal));
            Assert.True(at >= 0, "Nothing after " + anchor + " shows " + text);
            var number = lines.Skip(at).Select(line => Regex.Match(line, " #(\\d+)")).First(m => m.Success);
            Host.Tap(int.Parse(number.Groups[1].Value));
        }

        public T OnMain<T>(Func<T> read) => Host.OnMain(read);

        public void Dispose()
        {
            App.Dispose();
        }
    }

    /// <summary>The store's and the settings' tests share one started app with a signed-in player.</summary>
    [CollectionDefinition(Name)]
    public sealed class SignedInCollection : ICollectionFixture<SignedInApp>
    {
        public const string Name = "signed-in player";
    }

    /// <summary>
    /// The store: the bank opened from the main menu, the cube exchange, a real-money
    /// purchase (the billing stand-in never charges, so it ends at Play's refusal), a purchase Play
    /// already holds, the store diagnostics and the web depot.
    /// </summary>
    [Collection(SignedInCollection.Name)]
    public class StoreTests
    {
        private readonly SignedInApp app;

        public StoreTests(SignedInApp app)
        {
            this.app = app;
            app.Home();
        }

        private DeviceHost Host => app.Host;

        private static MobileStore Store => global::App.AppContext.GameState.Store;

        private static PlayerState Hud => global::App.AppContext.GameState.Hud;

        private void OpenBank()
        {
            app.Tap("icn_menu_banks");
            Assert.True(Host.WaitUntil(() => !Store.IsBusy && Store.MobileStoreSkuList != null && Store.QreditsPerCubeExchangeRate > 0, 10000));
            Host.Wait(300);
        }

        /// <summary>Sets the player's cubes on the server and lets the app hear of it (every answer carries the HUD).</summary>
        private void SetCubes(int cubes)
        {
            lock (SignedInApp.World.Sync)
            {
                app.Player.Cubes = cubes;
            }
            Host.OnMain(() => global::App.AppContext.Api.MissionClient.GetExchangeRate(null));
            Assert.True(Host.WaitUntil(() => Hud.Cubes == cubes, 5000));
        }

        [Fact]
        public void The_bank_lists_the_servers_packs_and_its_exchange_rate()
        {
            OpenBank();

            var screen = app.Overlays;
            Assert.Contains("\n      StorePage\n", screen);
            // Three cube exchanges, the three cube packs and the coin pack of the server's list.
            Assert.Equal(3, Regex.Matches(screen, "\n *SkuPurchaseRow\n").Count);
            Assert.Equal(3, Regex.Matches(screen, "\n *QuantitySkuView\n").Count);
            Assert.Equal(1, Regex.Matches(screen, "\n *SpecialDealSkuView\n").Count);
            Assert.Contains("0.99\"", screen);
            // The exchange bar shows the rate the server answered.
            Assert.Equal(1000, Store.QreditsPerCubeExchangeRate);
            Assert.Contains("ThemedLabel \"1000\"\n", screen);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Cubes_are_exchanged_for_qredits_on_the_server_larger_exchanges_after_a_confirmation()
        {
            SetCubes(5);
            var qredits = app.Server(p => p.Qredits);
            OpenBank();

            // One cube is exchanged at once.
            app.TapAfter("SkuPurchaseRow", "ThemedLabel \"1\"");
            Assert.True(Host.WaitUntil(() => Hud.Cubes == 4, 5000));
            Assert.Equal(4, app.Server(p => p.Cubes));
            Assert.Equal(qredits + 1000, app.Server(p => p.Qredits));
            Assert.Equal(qredits + 1000, Hud.Qredits);

            // With four cubes left the five-cube exchange can't be tapped.
            app.TapAfter("SkuPurchaseRow", "ThemedLabel \"5\"");
            Assert.DoesNotContain("ConfirmDialog", app.Overlays);
            Assert.Equal(4, app.Server(p => p.Cubes));

            // With five it asks first, and exchanges them once confirmed.
            SetCubes(5);
            app.TapAfter("SkuPurchaseRow", "ThemedLabel \"5\"");
            Assert.Contains("ConfirmDialog", app.Overlays);
            Assert.Equal(5, app.Server(p => p.Cubes));
            app.TapAfter("ConfirmDialog", "btn_confirm");
            Assert.True(Host.WaitUntil(() => Hud.Cubes == 0, 5000));
            Assert.Equal(0, app.Server(p => p.Cubes));
            Assert.Equal(qredits + 6000, app.Server(p => p.Qredits));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_store_list_built_with_the_rate_fetched_today_exchanges_at_that_rate()
        {
            // SetCubes fetches the rate, so the store list below is built without fetching it again.
            SetCubes(5);
            Assert.True(Host.WaitUntil(() => global::App.AppContext.Services.Profile.ExchangeRate.ExchangeRate == 1000, 5000));
            var qredits = app.Server(p => p.Qredits);
            var store = Host.OnMain(() =>
            {
                var built = new MobileStore();
                built.ApplyStoreContent(new SkuCatalog { Skus = new System.Collections.Generic.List<Zennorio.Client.Models.Svc.Sku> { new Zennorio.Client.Models.Svc.Sku() } });
                built.ExchangeCubesForQredits(1);
                return built;
            });

            Assert.True(Host.WaitUntil(() => !store.IsBusy, 5000));
            Assert.Equal(4, app.Server(p => p.Cubes));
            Assert.Equal(qredits + 1000, app.Server(p => p.Qredits));
            Assert.Equal(1000, app.OnMain(() => store.QreditsPerCubeExchangeRate));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Buying_cubes_with_money_ends_at_plays_refusal_and_the_server_credits_nothing()
        {
            var cubes = app.Server(p => p.Cubes);
            var receipts = app.Server(p => SignedInApp.World.UsedReceipts.Count);
            OpenBank();

            app.TapAfter("QuantitySkuView", "0.99");

            // Play takes no payment here: the app shows the billing-unavailable error and is no longer busy.
            Assert.True(Host.WaitUntil(() => app.Overlays.Contains("\"" + SettingsStore.Instance.SettingText472 + "\""), 5000));
            Assert.Contains("MessageBar", app.Overlays);
            Assert.False(app.OnMain(() => Store.IsBusy));
            Assert.Equal(cubes, app.Server(p => p.Cubes));
            Assert.Equal(receipts, app.Server(p => SignedInApp.World.UsedReceipts.Count));

            // The message bar's close button clears the messages.
            app.TapAfter("MessageBar", "icn_close");
            Assert.DoesNotContain("MessageBar", app.Overlays);
            Assert.Empty(app.OnMain(() => global::App.AppContext.GameState.Overlay.Messages.ToArray()));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_purchase_play_already_holds_is_credited_once_when_the_bank_opens()
        {
            var cubes = app.Server(p => p.Cubes);
            var token = "held-" + Guid.NewGuid().ToString("N");
            BillingClient.AddTestPurchase(BillingClient.SkuType.Inapp, new Purchase
            {
                OrderId = "GPA.0001",
                Skus = { "cubes_25" },
                PurchaseToken = token,
                PurchaseState = PurchaseState.Purchased,
                PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            });
            try
            {
                // Opening the bank refreshes billing: the held purchase goes to the server, which
                // credits it, and the app consumes it at Play.
                OpenBank();
                Assert.True(Host.WaitUntil(() => Hud.Cubes == cubes + 25, 10000));
                Assert.Equal(cubes + 25, app.Server(p => p.Cubes));
                lock (SignedInApp.World.Sync)
                {
                    Assert.Contains(token, SignedInApp.World.UsedReceipts);
                }

                // Play holds nothing any more, so opening the bank again credits nothing: its
                // billing refresh ends reporting no subscriptions either.
                app.Home();
                var reports = app.OnMain(() => Store.StoreDiagnostics.Count);
                OpenBank();
                Assert.True(Host.WaitUntil(() => Store.StoreDiagnostics.Count >= reports + 3, 5000));
                Assert.Equal(SettingsStore.Instance.SettingText624, app.OnMain(() => Store.StoreDiagnostics.Last()));
                Assert.Equal(cubes + 25, app.Server(p => p.Cubes));
                Assert.Empty(Host.Crashes);
            }
            finally
            {
                BillingClient.ClearTestPurchases();
            }
        }

        [Fact]
        public void Store_diagnostics_show_what_the_billing_refresh_reports()
        {
            app.Tap("icn_menu_settingss");
            app.Tap("\"" + SettingsStore.Instance.SettingText664 + "\"");

            // Opening the view clears the list and refreshes billing, whose reports fill it: the
            // restore started, no held purchases, no subscriptions.
            Assert.Contains("\n      StoreDiagnosticsView\n", app.Overlays);
            var reports = new[] { SettingsStore.Instance.SettingText524, SettingsStore.Instance.SettingText614, SettingsStore.Instance.SettingText624 };
            Assert.True(Host.WaitUntil(() => Store.StoreDiagnostics.Count == 3, 5000));
            Assert.Equal(reports, app.OnMain(() => Store.StoreDiagnostics.ToArray()));
            Host.Wait(300);
            var view = app.Overlays.Substring(app.Overlays.IndexOf("StoreDiagnosticsView", StringComparison.Ordinal));
            foreach (var report in reports)
            {
                Assert.Contains("ThemedLabel \"" + report + "\"\n", view);
            }

            // The platform button shows the Android notes in place of the list.
            app.TapAfter("StoreDiagnosticsView", "\"" + SettingsStore.Instance.SettingText654 + "\"");
            Assert.Contains("ThemedLabel \"" + SettingsStore.Instance.SettingText644 + "\"", app.Overlays);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void The_web_depot_opens_in_the_browser_signed_in_with_a_fresh_token()
        {
            var before = Android.Content.Context.StartedActivities.Count;
            // The store builds its web-depot button only on another platform; this is what it runs.
            Host.OnMain(() => global::App.AppContext.Services.Navigation.NavigateTo(NavPages.WebDepot, 0));

            Assert.True(Host.WaitUntil(() => Android.Content.Context.StartedActivities.Count > before, 5000));
            var intent = Android.Content.Context.StartedActivities.Last();
            Assert.Equal("android.intent.action.VIEW", intent.Action);
            var url = intent.Data.ToString();
            var token = app.Server(p => p.SsoToken);
            Assert.False(string.IsNullOrEmpty(token));
            Assert.EndsWith(token, url);
            Assert.Contains(app.Codename, url);
            Assert.Empty(Host.Crashes);
        }
    }
}
