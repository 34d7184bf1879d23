using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zennorio.Client.Events;
using Zennorio.Device;
using Zennorio.Server;
using AppContext = App.AppContext;
using NavigationManager = App.NavigationManager;
using static Zennorio.Tests.Map.MapSteps;

namespace Zennorio.Tests.Map
{
    /// <summary>
    /// The map and zone jobs on the map page a signed-in player sees: the zone pins,
    /// the player's own zone, the camera buttons, a tapped pin, the zone panel's tabs (list, search,
    /// recent, favourites), Atlantis, the zone leaderboards, the tactical view and a support request.
    /// Each test starts back on the bare map, centred on the player.
    /// </summary>
    [Collection("Map")]
    public class MapTests
    {
        private readonly SignedInMap map;

        private readonly int crashes;

        public MapTests(SignedInMap map)
        {
            this.map = map;
            ReturnToMap(host);
            crashes = host.Crashes.Count;
        }

        private DeviceHost host => map.Host;

        private static WorldZone Here => Game.ZoneAt(World.OriginLatitude, World.OriginLongitude);

        [Fact]
        public void The_map_pins_the_zones_in_view_and_knows_the_players_zone_and_a_tapped_pin_opens_that_zone()
        {
            // A pin for each zone the server has in the box the map asked for (the view and a
            // margin around it; pins fetched earlier stay), at the zone's position and keyed by it.
            var expected = ZonesInView(host);
            Assert.InRange(expected.Count, 9, Game.Zones.Count - 1);
            var markers = Markers(host);
            Assert.Subset(markers.Select(m => m.Key).ToHashSet(), expected.Select(z => ZoneKey(z.ZoneId)).ToHashSet());
            Assert.All(markers, m => Assert.Equal((m.Latitude, m.Longitude), Game.Zones.Values.Where(z => ZoneKey(z.ZoneId) == m.Key).Select(z => (z.Latitude, z.Longitude)).Single()));

            // The player stands in Westminster: the server's answers carry it as the current zone,
            // and the zone panel shows the pin nearest the map's centre.
            Assert.Equal(Here.ZoneId, host.OnMain(() => AppContext.Services.Profile.CurrentZone?.ZoneId));
            Assert.Equal(Here.ZoneId, host.OnMain(() => AppContext.GameState.MapOverlay.ActiveZone?.ZoneId));
            Assert.Contains("ThemedLabel \"" + Here.Name.ToUpper() + "\"", string.Join("\n", Lines(host).Take(20)));

            // Tapping the City's pin opens the launch screen on that zone and records it as visited.
            WorldZone city = Game.Zones[1006];
            host.Tap(Pin(city));
            Eventually(host, () => Section(host, "LaunchPanel").Contains("\"" + city.Name + "\""), "The launch screen shows the City.");
            Assert.Contains("\"" + Game.Regions[city.RegionId] + "\"", Section(host, "LaunchPanel"));
            Assert.Equal(city.ZoneId, host.OnMain(() => AppContext.GameState.NewLaunch.TargetZone.ZoneId));
            Assert.Equal(city.ZoneId, host.OnMain(() => AppContext.GameState.ZoneList.ZoneHistoryCollection.First().ZoneId));
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_camera_buttons_zoom_thin_the_pins_and_bring_the_map_back_to_the_player_who_moved()
        {
            var zoom = Camera(host).Zoom;
            host.Tap(Down(host, "image=btn_zoom_outs"));
            Eventually(host, () => Camera(host).Zoom == zoom - 1, "Zoomed out one step.");

            // The sparse button switches the pins to their small form, and back.
            host.Tap(Down(host, "image=btn_map_sparses"));
            Assert.True(host.OnMain(() => AppContext.GameState.MapOverlay.ShowingSmallPins));
            host.Tap(Down(host, "image=btn_map_sparse_actives"));
            Assert.False(host.OnMain(() => AppContext.GameState.MapOverlay.ShowingSmallPins));

            // The player walks to Richmond: the next answer from the server carries the new zone,
            // and the origin button centres the map on the player.
            WorldZone richmond = Game.Zones[1010];
            host.Gps(richmond.Latitude, richmond.Longitude);
            host.OnMain(() => AppContext.GameState.MapOverlay.RefreshZone(true));
            Eventually(host, () => AppContext.Services.Profile.CurrentZone?.ZoneId == richmond.ZoneId, "The current zone is Richmond.");
            host.Tap(Down(host, "image=icn_origins"));
            Eventually(host, () => (Camera(host).Latitude, Camera(host).Longitude) == (richmond.Latitude, richmond.Longitude), "The map is centred on the player.");
            host.Gps(World.OriginLatitude, World.OriginLongitude);
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void Search_finds_zones_by_name_or_number_and_the_zone_list_shows_the_zones_on_the_map_by_name()
        {
            // The search tab looks a name up in the region of the zone shown on the map, and a
            // number up as a zone id anywhere.
            host.Tap(Down(host, "image=btn_zones"));
            host.Tap(Up(host, "image=icn_menu_searchs", "ZonePanel"));
            Assert.Equal(NavPages.ZoneList_Search, host.OnMain(() => ((NavigationManager)AppContext.Services.Navigation).PreviousPage));
            Search("amd", "Camden In London");
            Search("1010", "Richmond In Surrey");

            // The list tab: the zones pinned on the map, in name order.
            host.Tap(Up(host, "image=icn_zonelists", "ZonePanel"));
            Assert.Equal(NavPages.ZoneList, host.OnMain(() => ((NavigationManager)AppContext.Services.Navigation).PreviousPage));
            var names = Regex.Matches(Section(host, "ZoneListGrid"), "ThemedLabel \"(.+) In (London|Surrey)\"").Select(m => m.Groups[1].Value).ToList();
            var pinned = Markers(host).Select(m => Game.Zones.Values.Single(z => ZoneKey(z.ZoneId) == m.Key).Name);
            Assert.Equal(pinned.OrderBy(n => n, StringComparer.Ordinal), names);

            // A row loads its zone from the server, centres the map on it and opens it.
            WorldZone paddington = Game.Zones[1004];
            host.Tap(Up(host, "\"Paddington In London\"", "ZoneListGrid"));
            Eventually(host, () => AppContext.GameState.NewLaunch.TargetZone.ZoneId == paddington.ZoneId && Section(host, "LaunchPanel").Contains("\"Paddington\""), "Paddington is opened.");
            Eventually(host, () => (Camera(host).Latitude, Camera(host).Longitude) == (paddington.Latitude, paddington.Longitude), "The map is centred on Paddington.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void A_zone_the_server_does_not_know_ends_its_loading_state()
        {
            var zone = host.OnMain(() => new global::App.ZoneViewModel { ZoneId = 99999 });
            host.OnMain(() => zone.LoadZone());
            Eventually(host, () => !zone.IsLoading, "The failed load ends the loading state.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void Visited_zones_are_listed_as_recent_and_pinned_zones_are_kept_as_favourites_on_the_server()
        {
            var player = Player(map.Codename);
            WorldZone city = Game.Zones[1006];
            var cityRow = "\"" + city.Name + " In London\"";
            lock (Game.Sync)
            {
                player.Favorites.Clear();
            }

            // A zone opened (its pin's selection records the visit; the pin test taps one) is listed
            // first under recent zones; the pin button on its row keeps it as a favourite on the
            // server, and the favourites tab lists it.
            host.OnMain(() => AppContext.GameState.ZoneList.RecordZoneHistory(AppContext.Services.MapPins.GetZoneById(city.ZoneId)));
            host.Tap(Down(host, "image=btn_zones"));
            host.Tap(Up(host, "image=icn_recents", "ZonePanel"));
            Assert.Equal(cityRow, Regex.Matches(Section(host, "ZoneHistoryView"), "\"[^\"]+ In [^\"]+\"").First().Value);
            host.Tap(Down(host, cityRow, "ZoneHistoryView"));
            Eventually(host, () => Favorites(player).SequenceEqual(new[] { city.ZoneId }), "The server keeps the City as a favourite.");
            host.Tap(Up(host, "image=icn_pinneds", "ZonePanel"));
            Eventually(host, () => Section(host, "ZoneFavoritesView").Contains(cityRow), "The favourites list the City.");

            // Its pin button there lets it go again.
            host.Tap(Down(host, cityRow, "ZoneFavoritesView"));
            Eventually(host, () => Favorites(player).Length == 0, "The server lets the City go.");
            Eventually(host, () => !Section(host, "ZoneFavoritesView").Contains(cityRow), "The favourites no longer list the City.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void With_ten_favourites_the_map_asks_before_the_zone_shown_replaces_the_last_one()
        {
            var player = Player(map.Codename);
            var ten = Game.Zones.Keys.Where(id => id != Here.ZoneId).OrderBy(id => id).Take(10).ToArray();
            lock (Game.Sync)
            {
                player.Favorites.Clear();
                player.Favorites.AddRange(ten);
            }
            host.OnMain(() => AppContext.GameState.ZoneList.RefreshFavorites());
            Eventually(host, () => AppContext.GameState.ZoneList.ZoneFavoritesCollection.Count == 10, "The app has the ten favourites.");

            // The zone panel's pin button (behind its arrow) asks first; nothing changes on the
            // server until the player confirms.
            host.Tap(Down(host, "image=icn_double_arrows"));
            host.Tap(Down(host, "image=icn_pinneds"));
            Assert.Equal(ten, Favorites(player));
            host.Tap(Down(host, "image=btn_confirms", "ZoneSelectorView"));
            Eventually(host, () => Favorites(player).Contains(Here.ZoneId), "The server keeps the zone shown.");
            Assert.Equal(ten.Take(9).Append(Here.ZoneId), Favorites(player));
            Eventually(host, () => AppContext.GameState.ZoneList.ZoneFavoritesCollection.Select(z => z.ZoneId).SequenceEqual(Favorites(player)), "The app lists the server's favourites.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_leaderboards_rank_the_players_by_their_bots_in_the_zone_its_region_and_its_country()
        {
            host.Tap(Down(host, "image=btn_leaderboards"));
            Eventually(host, () => Leaders().SequenceEqual(Ranking(z => z.ZoneId == Here.ZoneId)), "The zone's leaders.");
            host.Tap(Up(host, Tab(1), "LeaderboardView"));
            Eventually(host, () => Leaders().SequenceEqual(Ranking(z => z.RegionId == Here.RegionId)), "The region's leaders.");
            host.Tap(Up(host, Tab(2), "LeaderboardView"));
            Eventually(host, () => Leaders().SequenceEqual(Ranking(z => z.CountryId == Here.CountryId)), "The country's leaders.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_tactical_view_shows_the_zone_and_a_support_request_reaches_the_player_or_says_why_not()
        {
            host.Tap(Down(host, "image=btn_tacticals"));
            Eventually(host, () => Section(host, "ZoneOverlayView").Contains("\"" + Game.FindAccount(Here.LeaderId.Value).Codename + "\""), "The tactical view names the zone's leader.");
            var tactical = Section(host, "ZoneOverlayView");
            // Damage and shield are the shares of attack (1xx) and shield (2xx) formations among the
            // bots stacked in the zone.
            int attack, shield, total;
            lock (Game.Sync)
            {
                var families = Here.Bots.Values.SelectMany(stack => stack).ToList();
                total = families.Sum(f => f.Value);
                attack = families.Where(f => f.Key / 100 == 1).Sum(f => f.Value);
                shield = families.Where(f => f.Key / 100 == 2).Sum(f => f.Value);
            }
            Assert.Contains("\"" + 100 * attack / total + "%\"", tactical);
            Assert.Contains("\"" + 100 * shield / total + "%\"", tactical);

            // Its message button picks a player, who is asked for support in this zone.
            var orrin = Game.FindAccount("Orrin");
            var before = Dispatches(orrin);
            host.Tap(Down(host, "image=icn_com_message_sms", "ZoneOverlayView"));
            host.Type(Down(host, "LimitedEntry", "PlayerSearchPage"), orrin.Codename);
            host.Tap(Up(host, "ThemedLabel \"" + orrin.Codename + "\"", "PlayerSearchPage"));
            host.Tap(Down(host, "image=btn_confirms", "ZoneOverlay"));
            Eventually(host, () => Dispatches(orrin) == before + 1, "Orrin has the request.");
            Eventually(host, () => AppContext.GameState.Profile.RequestSupportSuccess, "The app shows the request as sent.");

            // A fallen player takes no requests: the server's reason is shown.
            var kestrel = Game.FindAccount("Kestrel");
            host.OnMain(() =>
            {
                AppContext.GameState.Profile.ApplyPlayerProfile(new Zennorio.Client.Models.Svc.PlayerProfile { PlayerId = kestrel.PlayerId, Codename = kestrel.Codename });
                AppContext.GameState.Profile.RequestSupport(Here.ZoneId);
            });
            Eventually(host, () => Section(host, "ZoneOverlay").Contains("\"" + kestrel.Codename + " is no longer active.\""), "The server's reason is shown.");
            Assert.False(host.OnMain(() => AppContext.GameState.Profile.RequestSupportSuccess));
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void An_Atlantis_push_message_opens_the_Atlantis_summary()
        {
            // The message (its keys and the action's value as NavigationManager.SetParameters reads
            // them) shows a dialog whose action button opens the zone panel's Atlantis tab with the
            // server's summary.
            var data = new Dictionary<string, string>
            {
                [Tokens.Of(17938)] = Tokens.Of(18020),
                [Tokens.Of(17945)] = "Atlantis",
                [Tokens.Of(17951)] = "surfaced",
            };
            Assert.True(host.Push(data, "Atlantis", "surfaced"));
            Eventually(host, () => Section(host, "MessageDialog").Contains("\"surfaced\""), "The message is shown.");
            host.Tap(Down(host, "\"" + host.OnMain(() => global::App.SettingsStore.Instance.SettingEightText) + "\"", "MessageDialog"));
            Zennorio.Client.Models.Svc.AtlantisResponse summary;
            lock (Game.Sync)
            {
                summary = Game.Atlantis();
            }
            Assert.NotEmpty(summary.LegionTop3);
            Eventually(host, () => summary.LegionTop3.Concat(summary.SwarmTop3).All(leader => Section(host, "AtlantisZonePage").Contains("\"" + leader.Codename + "\"")), "The summary names each faction's leaders.");

            // The Legion's leader there opens that player's profile.
            var leader = summary.LegionTop3[0].Codename;
            host.Tap(Down(host, "ThemedLabel \"" + leader + "\"", "AtlantisZonePage"));
            Eventually(host, () => Section(host, "PlayerProfilePage").Contains("ThemedLabel \"" + leader + "\""), "The leader's profile is shown.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_zone_list_sorted_by_distance_lists_the_zones_nearest_first_from_the_players_position()
        {
            // The player stands in Southwark: the distance button lists the pinned zones from there
            // outwards, by their distance in whole miles.
            WorldZone southwark = Game.Zones[1009];
            host.Gps(southwark.Latitude, southwark.Longitude);
            host.Tap(Down(host, "image=btn_zones"));
            host.Tap(Up(host, "image=icn_zonelists", "ZonePanel"));
            host.Tap(Down(host, "\"" + global::App.SettingsStore.Instance.Setting60Value3 + "\"", "ZoneListGrid"));
            var miles = Regex.Matches(Section(host, "ZoneListGrid"), "ThemedLabel \"[^\"]* From (.+) In (London|Surrey)\"")
                .Select(m => Game.Zones.Values.Single(z => z.Name == m.Groups[1].Value))
                .Select(z => Convert.ToInt32(global::App.GeoDistance.GetDistance(new global::App.Vector2D { X = z.Latitude, Y = z.Longitude }, new global::App.Vector2D { X = southwark.Latitude, Y = southwark.Longitude }, global::App.DistanceUnit.Miles)))
                .ToList();
            var pinned = Markers(host).Count;

            // Back to the name order the other tests read, and to the origin.
            host.Tap(Down(host, "\"" + global::App.SettingsStore.Instance.Value38.ToUpper() + "\"", "ZoneListGrid"));
            host.Gps(World.OriginLatitude, World.OriginLongitude);
            Assert.Equal(pinned, miles.Count);
            Assert.Equal(0, miles[0]);
            Assert.Equal(miles.OrderBy(m => m), miles);
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_zone_search_region_picker_lists_the_regions_by_name_and_a_search_finds_the_zones_of_the_region_picked()
        {
            // The region label shows the region of the zone on the map; its picker lists the
            // catalog's regions by name, and Surrey's finds Richmond.
            WorldZone richmond = Game.Zones[1010];
            host.Tap(Down(host, "image=btn_zones"));
            host.Tap(Up(host, "image=icn_menu_searchs", "ZonePanel"));
            var (here, surrey) = host.OnMain(() => (AppContext.GameState.ZoneSearch.SelectedRegionListItem.Display, AppContext.GameState.ZoneSearch.RegionList.Single(r => r.Num == richmond.RegionId).Display));
            host.Tap(Down(host, "\"" + here + "\"", "ZoneSearchPage"));
            host.Tap(Down(host, "\"" + surrey + "\"", "SelectionLayout"));
            Search("mond", "Richmond In Surrey");

            // Back to the region of the zone on the map, which the other tests search in.
            host.Tap(Down(host, "\"" + surrey + "\"", "ZoneSearchPage"));
            host.Tap(Down(host, "\"" + here + "\"", "SelectionLayout"));
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        /// <summary>Types the text into the zone search (done sends it); the zones found are listed.</summary>
        private void Search(string text, params string[] found)
        {
            host.Type(Down(host, "LimitedEntry", "ZoneSearchPage"), text);
            Eventually(host, () => Regex.Matches(Section(host, "ZoneSearchPage"), "ThemedLabel \"([^\"]+ In [^\"]+)\"").Select(m => m.Groups[1].Value).SequenceEqual(found), "The search for " + text + " lists " + string.Join(", ", found));
        }

        private int Pin(WorldZone zone) => Markers(host).Single(m => m.Key == ZoneKey(zone.ZoneId)).Number;

        private static string ZoneKey(int zoneId) => global::App.ZoneMarkerBase.FormatZoneKey(zoneId);

        /// <summary>The codenames on the leaderboard shown, in its order.</summary>
        private List<string> Leaders() =>
            Regex.Matches(Section(host, "LeaderboardView"), "Row #\\d+\n.*\n.*ThemedLabel \"\\d+\"\n.*\n.*\n.*\n.*ThemedLabel \"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();

        /// <summary>The players with bots in the zones, most bots first.</summary>
        private static List<string> Ranking(Func<WorldZone, bool> zones)
        {
            lock (Game.Sync)
            {
                return Game.Zones.Values.Where(zones)
                    .SelectMany(z => z.Bots).GroupBy(b => b.Key).OrderByDescending(g => g.Sum(b => b.Value.Values.Sum()))
                    .Select(g => Game.FindAccount(g.Key).Codename).ToList();
            }
        }

        private string Tab(int index) => Regex.Matches(Section(host, "LeaderboardView"), "ThemedLabel #\\d+ \"[^\"]*\"").ElementAt(index).Value;

        private static int[] Favorites(Zennorio.Server.Account player)
        {
            lock (Game.Sync)
            {
                return player.Favorites.ToArray();
            }
        }

        private static int Dispatches(Zennorio.Server.Account player)
        {
            lock (Game.Sync)
            {
                return Game.Dispatches.Count(d => d.ToId == player.PlayerId);
            }
        }
    }
}
