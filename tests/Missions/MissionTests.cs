using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.Account;

namespace Zennorio.Tests.Missions
{
    /// <summary>
    /// Steps the mission and profile tests share: reading the screen around a section, the app's
    /// views and view models, and the game server's state for the signed-in player.
    /// </summary>
    internal static class Steps
    {
        /// <summary>
        /// The number of the first tappable element on or after the first line with the text,
        /// looking from the first (or last) shown line with the section text on.
        /// </summary>
        internal static int Number(DeviceHost host, string text, string section = null, bool last = false)
        {
            var lines = host.Screen.Split('\n');
            var start = section == null ? 0 : Start(lines, section, last);
            var index = Array.FindIndex(lines, start, l => l.Contains(text, StringComparison.Ordinal));
            Assert.True(index >= start, "No " + text + " on the screen.");
            for (var i = index; i < lines.Length; i++)
            {
                var mark = lines[i].IndexOf(" #", StringComparison.Ordinal);
                if (mark >= 0)
                {
                    return int.Parse(new string(lines[i].Skip(mark + 2).TakeWhile(char.IsDigit).ToArray()));
                }
            }
            throw new InvalidOperationException("Nothing to tap at " + text);
        }

        private static int Start(string[] lines, string section, bool last)
        {
            Predicate<string> shown = l => l.Contains(section, StringComparison.Ordinal) && !l.Contains("[hidden]");
            var start = last ? Array.FindLastIndex(lines, shown) : Array.FindIndex(lines, shown);
            Assert.True(start >= 0, "No " + section + " on the screen.");
            return start;
        }

        internal static void Tap(DeviceHost host, string text, string section = null, bool last = false) =>
            host.Tap(Number(host, text, section, last));

        /// <summary>Taps the list row that shows the text.</summary>
        internal static void TapRow(DeviceHost host, string text)
        {
            var lines = host.Screen.Split('\n');
            var index = Array.FindIndex(lines, l => l.Contains("\"" + text + "\"", StringComparison.Ordinal) && !l.Contains("Entry"));
            for (var i = index; i >= 0; i--)
            {
                var mark = lines[i].IndexOf("Row #", StringComparison.Ordinal);
                if (mark >= 0)
                {
                    host.Tap(int.Parse(new string(lines[i].Skip(mark + 5).TakeWhile(char.IsDigit).ToArray())));
                    return;
                }
            }
            throw new InvalidOperationException("No row with " + text);
        }

        /// <summary>The part of the screen from the first (or last) shown line with the section text to the next line as far indented.</summary>
        internal static string Section(DeviceHost host, string section, bool last = false)
        {
            var lines = host.Screen.Split('\n');
            var start = Start(lines, section, last);
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = Array.FindIndex(lines, start + 1, l => l.Trim().Length > 0 && l.Length - l.TrimStart().Length <= indent);
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        /// <summary>The first view of the type on the app's page (on the main thread).</summary>
        internal static T View<T>(DeviceHost host) where T : Element => host.OnMain(() => Find<T>(host.Page));

        private static T Find<T>(Element element) where T : Element
        {
            if (element is T found)
            {
                return found;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                var inside = Find<T>(child);
                if (inside != null)
                {
                    return inside;
                }
            }
            return null;
        }

        /// <summary>Whether a slide-in panel is on the screen (slid in to its place).</summary>
        internal static bool SlidIn(DeviceHost host, VisualElement panel) => host.OnMain(() => panel.TranslationX == 0);

        /// <summary>Runs code on the game server's state of the signed-in player.</summary>
        internal static T Server<T>(string codename, Func<World, Zennorio.Server.Account, T> read)
        {
            var world = GameServer.Current;
            lock (world.Sync)
            {
                return read(world, world.FindAccount(codename));
            }
        }

        /// <summary>The overlay's messages (the server's statuses the app shows), newest first.</summary>
        internal static List<string> Messages(DeviceHost host) =>
            host.OnMain(() => global::App.AppContext.GameState.Overlay.Messages.Select(m => m.Message).ToList());

        /// <summary>The web addresses the app handed to other apps (the browser).</summary>
        internal static List<string> Browsed() =>
            Android.Content.Context.StartedActivities.Where(i => i.Action == "android.intent.action.VIEW").Select(i => i.Data.ToString()).ToList();
    }

    /// <summary>One started app with a signed-in player, shared by the mission and profile tests.</summary>
    public sealed class SignedInApp : IDisposable
    {
        public const string Collection = "Missions and profiles";

        public SignedInApp()
        {
            App = new RunningApp();
            Codename = AccountSteps.SignIn(App);
        }

        public RunningApp App { get; }

        public string Codename { get; }

        public void Dispose() => App.Dispose();
    }

    [CollectionDefinition(SignedInApp.Collection)]
    public sealed class SignedInAppCollection : ICollectionFixture<SignedInApp>
    {
    }

    /// <summary>
    /// Missions: view missions, start, collect and debrief, abandon, skip and
    /// unlock. Each test starts from a fresh offer on the server (daily running, primary and
    /// secondary new); the first taps the menu's mission entry, the others run what it runs.
    /// </summary>
    [Collection(SignedInApp.Collection)]
    public class MissionTests
    {
        private readonly SignedInApp signedIn;

        public MissionTests(SignedInApp signedIn)
        {
            this.signedIn = signedIn;
            Steps.Server(Codename, (world, player) =>
            {
                player.Cubes = 5;
                foreach (var slot in player.Missions)
                {
                    slot.NextAvailableUtc = DateTime.MinValue;
                }
                world.AssignMissions(player);
                return 0;
            });
            Host.OnMain(() => global::App.AppContext.GameState.Overlay.Messages.Clear());
        }

        private DeviceHost Host => signedIn.App.Host;

        private string Codename => signedIn.Codename;

        private MissionStateEnum[] ServerStates() => Steps.Server(Codename, (w, p) => p.Missions.Select(m => m.State).ToArray());

        private global::App.MissionViewModel Missions => Host.OnMain(() => global::App.AppContext.GameState.Missions);

        /// <summary>What the menu's mission entry does (MapPage.OpenRightMenu): slides the panel in and asks for the missions.</summary>
        private void OpenMissionPanel()
        {
            var before = Host.OnMain(() => Missions.LastMissionResponseUtc);
            Host.OnMain(() => ((global::App.MapPage)Host.Page).OpenRightMenu());
            Assert.True(Host.WaitUntil(() => Steps.View<global::App.MissionPanel>(Host).TranslationX == 0 && Missions.LastMissionResponseUtc > before, 3000));
        }

        /// <summary>The server runs the primary mission (as the start does), then the panel opens.</summary>
        private void PrimaryMissionRuns(int leads = 0)
        {
            Steps.Server(Codename, (world, player) =>
            {
                world.StartMission(player, 2);
                world.CountMission(player, MissionActionEnum.Lead, leads);
                return 0;
            });
            OpenMissionPanel();
        }

        [Fact]
        public void Missions_show_from_the_menu_and_from_the_maps_mission_button()
        {
            Steps.Tap(Host, "btn_menus");
            Steps.Tap(Host, "icn_flags");
            Assert.True(Steps.SlidIn(Host, Steps.View<global::App.MissionPanel>(Host)));

            var panel = Steps.Section(Host, "    MissionPanel");
            // The daily mission runs (its view shows it); primary and secondary offer a start.
            Assert.Contains("\"Daily deployments\"", panel);
            Assert.Contains("\"Launch 5 formations\"", panel);
            Assert.Equal(2, panel.Split('\n').Count(l => l.Contains("\"SETTINGTEXT542\"")));
            Assert.DoesNotContain("MissionCard\n", panel);
            var missions = Missions;
            Assert.Equal(MissionStateEnum.Active, Host.OnMain(() => missions.DailyMission.MissionState));
            Assert.Equal("Supply run", Host.OnMain(() => missions.SecondaryMission.Parameters.Title));

            // The map shows a button per mission (the response set their actions); the daily one
            // brings the panel back after it was closed.
            Steps.Tap(Host, "icn_closes", "    MissionPanel");
            Assert.False(Steps.SlidIn(Host, Steps.View<global::App.MissionPanel>(Host)));
            Assert.Equal(MissionActionEnum.Deploy, Host.OnMain(() => global::App.AppContext.GameState.MapOverlay.DailyMissionEnum));
            var screen = Host.Screen;
            Assert.True(screen.IndexOf("icn_dailys", StringComparison.Ordinal) < screen.IndexOf("    MissionPanel", StringComparison.Ordinal));
            Steps.Tap(Host, "icn_dailys");
            Assert.True(Host.WaitUntil(() => Steps.View<global::App.MissionPanel>(Host).TranslationX == 0, 2000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Starting_a_mission_runs_it_on_the_server_and_shows_its_card()
        {
            OpenMissionPanel();

            // The primary slot's start grid opens the mission's page; its start button sends the start.
            Steps.Tap(Host, "\"SETTINGTEXT542\"", "    MissionPanel");
            Assert.Contains("\"Take the lead\"", Steps.Section(Host, "MissionPage"));
            Steps.Tap(Host, "\"S-43857\"", "MissionPage");

            // The server runs it; the page closed and the slot shows the running mission's card.
            Assert.Equal(MissionStateEnum.Active, ServerStates()[1]);
            Assert.DoesNotContain("MissionPage", Host.Screen);
            var panel = Steps.Section(Host, "    MissionPanel");
            Assert.Contains("MissionCard\n", panel);
            Assert.Contains("\"Lead 2 zones\"", panel);
            Assert.Equal(MissionStateEnum.Active, Host.OnMain(() => Missions.PrimaryMission.MissionState));

            // The card shows each star tier's time: the two- and one-star tiers share theirs.
            var tiers = Host.OnMain(() => Missions.PrimaryMission.Parameters);
            Assert.Equal(2, Steps.Section(Host, "MissionCard").Split('\n').Count(l => l.Contains("\"" + tiers.OneStarTimespanText + "\"")));

            // Starting it again is refused by the server, and the app shows why.
            Host.OnMain(() => Missions.StartMission(2));
            Assert.True(Host.WaitUntil(() => Steps.Messages(Host).Contains("That mission is running already."), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_finished_mission_is_debriefed_for_its_reward_and_the_reward_is_shared()
        {
            // The player took the lead in two zones: the server counted it towards the mission.
            PrimaryMissionRuns(leads: 2);
            var cubes = Steps.Server(Codename, (w, p) => p.Cubes);

            // The card offers the debrief instead of the abandon button.
            Assert.DoesNotContain("\"SETTINGTEXT592\"", Steps.Section(Host, "MissionCard"));
            Steps.Tap(Host, "\"S-44263\"", "MissionCard");

            // The reward (three stars: it took no time) is shown, and the server paid it out and
            // offers the slot's next mission.
            Assert.Contains("\"3 stars for Take the lead.\"", Steps.Section(Host, "MissionRewardView"));
            Assert.Equal(cubes + 3, Steps.Server(Codename, (w, p) => p.Cubes));
            Assert.Equal(MissionStateEnum.New, ServerStates()[1]);
            Assert.Equal("Wide front", Steps.Server(Codename, (w, p) => p.Missions[1].Parameters.Title));

            // Share opens the mission's page in the browser, signed on with the server's token.
            var browsed = Steps.Browsed().Count;
            Steps.Tap(Host, "icn_share_circles", "MissionRewardView");
            Assert.True(Host.WaitUntil(() => Steps.Browsed().Count > browsed, 3000));
            Assert.EndsWith(Steps.Server(Codename, (w, p) => p.SsoToken), Steps.Browsed().Last());
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Abandoning_asks_first_and_then_frees_the_slot_after_a_wait()
        {
            PrimaryMissionRuns();

            // Declining the question keeps the mission running.
            Steps.Tap(Host, "\"SETTINGTEXT592\"", "MissionCard");
            Steps.Tap(Host, "btn_cancels", "ConfirmDialog");
            Assert.DoesNotContain("ConfirmDialog", Host.Screen);
            Assert.Equal(MissionStateEnum.Active, ServerStates()[1]);

            Steps.Tap(Host, "\"SETTINGTEXT592\"", "MissionCard");
            Steps.Tap(Host, "btn_confirms", "ConfirmDialog");

            // The server aborted it and holds the slot for a while; the panel shows the wait.
            Assert.Equal(MissionStateEnum.New, ServerStates()[1]);
            Assert.True(Steps.Server(Codename, (w, p) => p.Missions[1].NextAvailableUtc) > DateTime.UtcNow);
            var panel = Steps.Section(Host, "    MissionPanel");
            Assert.DoesNotContain("MissionCard\n", panel.Split("SETTINGTEXT582")[0]);
            Assert.Contains("until next mission available.\"", panel);
            Assert.True(Host.OnMain(() => Missions.PrimaryMissionNotAvailable));

            // Collecting where nothing is finished is refused, and the app shows the server's word.
            Host.OnMain(() => Missions.CollectMission(3));
            Assert.True(Host.WaitUntil(() => Steps.Messages(Host).Contains("No finished mission there."), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Skip_and_unlock_cost_a_cube_and_are_refused_without_one()
        {
            OpenMissionPanel();
            var missions = Missions;

            // Skipping the secondary mission (no screen offers it: the view model's call) takes a
            // cube and brings the slot's next mission.
            Host.OnMain(() => missions.SkipMission(3));
            Assert.True(Host.WaitUntil(() => missions.SecondaryMission.Parameters.Title == "Flag planter", 3000));
            Assert.Equal(4, Steps.Server(Codename, (w, p) => p.Cubes));

            // A slot held after an abort opens again for a cube (MissionService.GetCurrentMissions).
            Host.OnMain(() => missions.StartMission(2));
            Assert.True(Host.WaitUntil(() => missions.PrimaryMission.MissionState == MissionStateEnum.Active, 3000));
            Host.OnMain(() => missions.CancelMission(2));
            Assert.True(Host.WaitUntil(() => missions.PrimaryMissionNotAvailable, 3000));
            Zennorio.Client.Models.Svc.MissionResponse unlocked = null;
            Host.OnMain(() => global::App.AppContext.Api.ReceiptClient.GetCurrentMissions(response => unlocked = response));
            Assert.True(Host.WaitUntil(() => unlocked != null, 3000));
            Assert.True(unlocked.Success);
            Assert.Equal(0, unlocked.MissionSummary.PrimaryMinutesUntilNextMissionAvailable);
            Assert.Equal(3, Steps.Server(Codename, (w, p) => p.Cubes));
            Host.OnMain(() => missions.RequestMissions());
            Assert.True(Host.WaitUntil(() => !missions.PrimaryMissionNotAvailable, 3000));

            // Without cubes the server refuses the skip; the mission stays and the app says why.
            Steps.Server(Codename, (w, p) => p.Cubes = 0);
            Host.OnMain(() => missions.SkipMission(3));
            Assert.True(Host.WaitUntil(() => Steps.Messages(Host).Contains("Skipping a mission costs a cube."), 3000));
            Assert.Equal("Flag planter", Host.OnMain(() => missions.SecondaryMission.Parameters.Title));
            Assert.Empty(Host.Crashes);
        }
    }
}
