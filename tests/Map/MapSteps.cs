using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.Account;
using AppContext = App.AppContext;

namespace Zennorio.Tests.Map
{
    /// <summary>The map and fort tests share one signed-in app (a start costs seconds).</summary>
    [CollectionDefinition("Map")]
    public sealed class MapCollection : ICollectionFixture<SignedInMap>
    {
    }

    /// <summary>
    /// A signed-in player on the battle map: the app started fresh with the device standing in
    /// Westminster (the seeded world's origin), a new account signed up (AccountSteps.SignIn), the
    /// player's animations setting off (panels then open at once), and the map zoomed in one step
    /// with its zoom-in button, after which the map fetches the zone pins around it.
    /// </summary>
    public sealed class SignedInMap : IDisposable
    {
        public SignedInMap()
        {
            App = new RunningApp(start: false);
            try
            {
                App.Start();
                Host.Gps(World.OriginLatitude, World.OriginLongitude);
                Codename = AccountSteps.SignIn(App);
                Host.OnMain(() => AppContext.Services.Profile.Settings.DisableAnimations = true);
                Host.Tap(MapSteps.Down(Host, "image=btn_zoom_ins"));
                MapSteps.Eventually(Host, () => MapSteps.Markers(Host).Count > 0, "The map pins the zones around the player.");
            }
            catch
            {
                App.Dispose();
                throw;
            }
        }

        public RunningApp App { get; }

        public DeviceHost Host => App.Host;

        public string Codename { get; }

        public void Dispose() => App.Dispose();
    }

    /// <summary>Reading and tapping the screen of the map page, and the server's state.</summary>
    internal static class MapSteps
    {
        /// <summary>The game server the app talks to.</summary>
        internal static World Game => GameServer.Current;

        /// <summary>The signed-in player's account on the server.</summary>
        internal static Zennorio.Server.Account Player(string codename) => Game.FindAccount(codename);

        /// <summary>
        /// Lets the app run until the condition (checked on its main thread) holds, for ten seconds
        /// at most: answers from the server and bound views arrive after a tap has settled.
        /// </summary>
        internal static void Eventually(DeviceHost host, Func<bool> condition, string what)
        {
            Assert.True(host.WaitUntil(condition, 10000), what + "\n" + host.Screen);
        }

        /// <summary>The shown lines of the screen (hidden views and what they hold left out).</summary>
        public static string[] Lines(DeviceHost host) =>
            host.Screen.Split('\n').Where(line => !line.Contains(" [hidden]", StringComparison.Ordinal)).ToArray();

        /// <summary>
        /// The shown lines from the first one holding the view name to the next one at the same or a
        /// lower depth (the view and what it holds).
        /// </summary>
        public static string Section(DeviceHost host, string view)
        {
            var lines = Lines(host);
            var start = Array.FindIndex(lines, line => IsView(line, view));
            if (start < 0)
            {
                return string.Empty;
            }
            var depth = Depth(lines[start]);
            var end = Array.FindIndex(lines, start + 1, line => line.Length > 0 && Depth(line) <= depth);
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        /// <summary>
        /// The number of the element a finger reaches for the first shown line holding the text
        /// (after the first line holding the view, if given): its own number, else the next one
        /// below it (a button's label or image comes before the button's number).
        /// </summary>
        public static int Down(DeviceHost host, string text, string view = null)
        {
            var lines = Lines(host);
            var index = Find(lines, text, view);
            for (; index >= 0 && index < lines.Length; index++)
            {
                var number = NumberOn(lines[index]);
                if (number > 0)
                {
                    return number;
                }
            }
            Assert.Fail("Nothing to tap at \"" + text + "\" in " + (view ?? "the screen") + ":\n" + string.Join("\n", lines));
            return 0;
        }

        /// <summary>As Down, for elements that carry their number above their content (rows, tabs).</summary>
        public static int Up(DeviceHost host, string text, string view = null)
        {
            var lines = Lines(host);
            var index = Find(lines, text, view);
            for (; index >= 0; index--)
            {
                var number = NumberOn(lines[index]);
                if (number > 0)
                {
                    return number;
                }
            }
            Assert.Fail("Nothing to tap at \"" + text + "\" in " + (view ?? "the screen") + ":\n" + string.Join("\n", lines));
            return 0;
        }

        /// <summary>The map's markers: snippet (the pin's key) and position.</summary>
        public static List<(string Key, double Latitude, double Longitude, int Number)> Markers(DeviceHost host) =>
            Lines(host)
                .Where(line => line.TrimStart().StartsWith("Marker #", StringComparison.Ordinal))
                .Select(line =>
                {
                    var words = line.Trim().Split(' ');
                    var position = words[2].Split(',');
                    return (words[3].Trim('"'), double.Parse(position[0], CultureInfo.InvariantCulture), double.Parse(position[1], CultureInfo.InvariantCulture), NumberOn(line));
                })
                .ToList();

        /// <summary>The server's zones in the box the map asked for last (the view and a margin around it).</summary>
        internal static List<WorldZone> ZonesInView(DeviceHost host)
        {
            var (corner1, corner2) = host.OnMain(() => (AppContext.Services.MapPins.ViewportSouthWest, AppContext.Services.MapPins.ViewportNorthEast));
            return Game.Zones.Values
                .Where(z => z.Latitude <= Math.Max(corner1.Latitude, corner2.Latitude) && z.Latitude >= Math.Min(corner1.Latitude, corner2.Latitude))
                .Where(z => z.Longitude <= Math.Max(corner1.Longitude, corner2.Longitude) && z.Longitude >= Math.Min(corner1.Longitude, corner2.Longitude))
                .OrderBy(z => z.ZoneId)
                .ToList();
        }

        /// <summary>The map's camera: centre and zoom.</summary>
        public static (double Latitude, double Longitude, double Zoom) Camera(DeviceHost host)
        {
            var words = Lines(host).First(line => line.StartsWith("map ", StringComparison.Ordinal)).Split(' ');
            var centre = words[1].Substring("camera=".Length).Split(',');
            return (double.Parse(centre[0], CultureInfo.InvariantCulture), double.Parse(centre[1], CultureInfo.InvariantCulture), double.Parse(words[2].Substring("zoom=".Length), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Presses the back key until the map is the page shown with nothing over it, then the
        /// map's origin button, which centres the map on the player again.
        /// </summary>
        public static void ReturnToMap(DeviceHost host)
        {
            for (var press = 0; press < 8 && !OnMap(host); press++)
            {
                var before = Covering(host);
                if (before == (null, 1))
                {
                    // The forts view: its own toggle leads back to the zones.
                    host.Tap(Down(host, "image=btn_map_base_actives"));
                }
                else
                {
                    host.Back();
                }
                host.WaitUntil(() => Covering(host) != before || OnMap(host), 3000);
            }
            Assert.True(OnMap(host), host.Screen);
            var (latitude, longitude) = host.OnMain(() => (AppContext.Services.Location.Latitude, AppContext.Services.Location.Longitude));
            var here = Game.ZoneAt(latitude, longitude);
            if ((Camera(host).Latitude, Camera(host).Longitude) != (latitude, longitude) || host.OnMain(() => AppContext.GameState.MapOverlay.ActiveZone?.ZoneId) != here.ZoneId)
            {
                host.Tap(Down(host, "image=icn_origins"));
            }
            Eventually(host, () => AppContext.GameState.MapOverlay.ActiveZone?.ZoneId == here.ZoneId && (Camera(host).Latitude, Camera(host).Longitude) == (latitude, longitude), "The map is centred on the player.");
            Eventually(host, () => ZonesInView(host).All(z => Markers(host).Any(m => m.Key == global::App.ZoneMarkerBase.FormatZoneKey(z.ZoneId))), "The zones in view are pinned.");
        }

        /// <summary>What covers the map: the page on top of the navigation stack (none when empty) and the popups' lines.</summary>
        private static (string Page, int Popups) Covering(DeviceHost host) =>
            (host.OnMain(() => AppContext.Services.Navigation.IsStackEmpty ? null : AppContext.Services.Navigation.ActivePage.ToString()), Math.Max(1, Section(host, "OverlayHost").Split('\n').Length));

        private static bool OnMap(DeviceHost host) => host.OnMain(() =>
            AppContext.Services.Navigation.IsStackEmpty && !AppContext.GameState.MapOverlay.ShowingForts)
            && Section(host, "OverlayHost").Split('\n').Length <= 1;

        private static int Find(string[] lines, string text, string view)
        {
            var start = 0;
            if (view != null)
            {
                start = Array.FindIndex(lines, line => IsView(line, view));
                Assert.True(start >= 0, "No " + view + " on the screen:\n" + string.Join("\n", lines));
            }
            return Array.FindIndex(lines, start, line => line.Contains(text, StringComparison.Ordinal));
        }

        /// <summary>Whether the line is the view's own (its type name first).</summary>
        private static bool IsView(string line, string view)
        {
            var text = line.TrimStart();
            return text == view || text.StartsWith(view + " ", StringComparison.Ordinal);
        }

        private static int NumberOn(string line)
        {
            var mark = line.IndexOf(" #", StringComparison.Ordinal);
            return mark < 0 ? 0 : int.Parse(new string(line.Skip(mark + 2).TakeWhile(char.IsDigit).ToArray()), CultureInfo.InvariantCulture);
        }

        private static int Depth(string line) => line.Length - line.TrimStart().Length;
    }
}
