using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.Account;
using AppContext = App.AppContext;

namespace Zennorio.Tests.Launch
{
    /// <summary>
    /// Steps the launch and scope tests share: a fresh app with a signed-in player standing at the
    /// seeded world's origin, the zone selection that opens the launch page, and reading the screen.
    /// </summary>
    internal static class LaunchSteps
    {
        /// <summary>Paddington: empty, about two miles west of the origin, within every first formation's range.</summary>
        internal const int EmptyZone = 1004;

        internal static World World => GameServer.Current;

        /// <summary>
        /// Starts the app afresh, stands the device at the origin (or the position given, degrees
        /// north of it) and signs a new player in; returns the player's server account.
        /// </summary>
        internal static Zennorio.Server.Account SignedIn(RunningApp app, double north = 0)
        {
            app.Start();
            app.Host.OnMain(() => AppContext.Services.Profile.Settings.DisableAnimations = true);
            app.Host.Gps(World.OriginLatitude + north, World.OriginLongitude);
            var codename = AccountSteps.SignIn(app);
            // A player who has seen the app's walkthroughs: the new player's tour would otherwise
            // put its dialogs over the pages a few seconds after sign-in.
            app.Host.OnMain(() =>
            {
                foreach (WalkthroughFamilyEnum family in Enum.GetValues(typeof(WalkthroughFamilyEnum)))
                {
                    AppContext.Services.Profile.MarkWalkthroughCompleted(family);
                }
            });
            return World.FindAccount(codename);
        }

        /// <summary>Changes the player's state on the server (under its lock).</summary>
        internal static void OnServer(Action change)
        {
            lock (World.Sync)
            {
                change();
            }
        }

        /// <summary>
        /// Selects the zone as a tap on its map pin does (MapPinControllerBase.ProcessMapTarget:
        /// the zone from the server, then MapViewModel.ApplyZoneSelection), which opens the launch page.
        /// </summary>
        internal static LaunchState SelectZone(DeviceHost host, int zoneId)
        {
            Zone zone = null;
            host.OnMain(() => AppContext.Api.SessionClient.FetchZone(zoneId, z => zone = z));
            Assert.True(host.WaitUntil(() => zone != null, 5000));
            host.OnMain(() => AppContext.GameState.MapOverlay.ApplyZoneSelection(zone));
            Assert.True(host.WaitUntil(() => !host.Screen.Contains(" LaunchPanel [hidden]") && host.Screen.Contains(" LaunchPanel #"), 5000), host.Screen);
            return host.OnMain(() => AppContext.GameState.NewLaunch);
        }

        /// <summary>Taps the launch page's launch button.</summary>
        internal static void TapLaunch(DeviceHost host) => host.Tap(Number(host, "LaunchPanel", "image=btn_launchs"));

        /// <summary>
        /// Answers the launch verification as a player does: taps the choice pictures in the order
        /// of the hint pictures above them, or in the given order of the hints (0-3). A picture is
        /// known by its address without the query: CachedImageView stamps each address it sets
        /// with the time, so a hint and its choice can differ there.
        /// </summary>
        internal static void AnswerCheck(DeviceHost host, params int[] order)
        {
            var view = Section(host.Screen, "LaunchVerificationView").Split('\n');
            var hints = view.Where((line, i) => line.Contains("image=http") && !view[i - 1].Contains("ActionButton"))
                .Select(line => Regex.Match(line, "image=([^?\\s]+)").Groups[1].Value).ToArray();
            Assert.Equal(4, hints.Length);
            foreach (var hint in order.Length == 0 ? hints : order.Select(i => hints[i]))
            {
                host.Tap(Number(host, "LaunchVerificationView", "image=" + hint));
            }
        }

        /// <summary>
        /// The number of the first tappable element at or after the first shown line with the text
        /// in the view's part of the screen.
        /// </summary>
        internal static int Number(DeviceHost host, string view, string text) => Number(host, view, null, text);

        /// <summary>The same, looking from the first shown line with the anchor text on.</summary>
        internal static int Number(DeviceHost host, string view, string anchor, string text)
        {
            var lines = Section(host.Screen, view).Split('\n');
            var from = anchor == null ? 0 : Array.FindIndex(lines, line => line.Contains(anchor, StringComparison.Ordinal) && !line.Contains("[hidden]"));
            Assert.True(from >= 0, "No " + anchor + " in " + view + "\n" + host.Screen);
            var at = Array.FindIndex(lines, from, line => line.Contains(text, StringComparison.Ordinal) && !line.Contains("[hidden]"));
            Assert.True(at >= 0, "No " + text + " in " + view + "\n" + host.Screen);
            var numbered = lines.Skip(at).Select(line => Regex.Match(line, " #(\\d+)")).First(match => match.Success);
            return int.Parse(numbered.Groups[1].Value);
        }

        /// <summary>The screen from the view's first shown line to the next line as little indented as it.</summary>
        internal static string Section(string screen, string view)
        {
            var lines = screen.Split('\n');
            var start = Array.FindIndex(lines, line => (line.Trim() == view || line.Trim().StartsWith(view + " #", StringComparison.Ordinal)));
            Assert.True(start >= 0, view + " is not shown\n" + screen);
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = Array.FindIndex(lines, start + 1, line => line.Length > 0 && line.Length - line.TrimStart().Length <= indent);
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        /// <summary>Whether the view is on the screen (shown, not hidden).</summary>
        internal static bool Shows(DeviceHost host, string view)
        {
            var screen = host.Screen;
            return screen.Split('\n').Any(line => line.Trim() == view || line.Trim().StartsWith(view + " #", StringComparison.Ordinal));
        }

        internal static string Text(DeviceHost host, Func<SettingsStore, string> text) => host.OnMain(() => text(SettingsStore.Instance));

        /// <summary>The web pages the app opened (browser intents) since the count given.</summary>
        internal static string[] OpenedSince(int count) =>
            Android.Content.Context.StartedActivities.Skip(count).Select(intent => intent.Data?.ToString()).ToArray();
    }
}
