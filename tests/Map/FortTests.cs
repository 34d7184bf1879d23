using System;
using System.Linq;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using Zennorio.Server;
using AppContext = App.AppContext;
using static Zennorio.Tests.Map.MapSteps;

namespace Zennorio.Tests.Map
{
    /// <summary>
    /// The fort jobs from the map page's bases button: the player's forts on the map,
    /// building one in the zone the player stands in, harvesting, tearing it down, the HQ, zooming to
    /// all bases and jumping to a fort's zone. Each test starts back on the bare map with the
    /// player's forts set on the server.
    /// </summary>
    [Collection("Map")]
    public class FortTests
    {
        private readonly SignedInMap map;

        private readonly Zennorio.Server.Account player;

        private readonly int crashes;

        public FortTests(SignedInMap map)
        {
            this.map = map;
            player = Player(map.Codename);
            ReturnToMap(host);
            lock (Game.Sync)
            {
                Game.Forts.RemoveAll(f => f.OwnerId == player.PlayerId);
            }
            host.OnMain(() => AppContext.GameState.MapOverlay.ForceFortRefresh());
            crashes = host.Crashes.Count;
        }

        private DeviceHost host => map.Host;

        private static WorldZone Here => Game.ZoneAt(World.OriginLatitude, World.OriginLongitude);

        [Fact]
        public void A_fort_built_in_the_players_zone_shows_on_the_forts_map_pays_its_income_and_can_be_torn_down()
        {
            // The bases button swaps the zone pins for the player's forts: none yet.
            host.Tap(Down(host, "image=btn_map_bases"));
            Eventually(host, () => Markers(host).Count == 0, "No fort on the map.");

            // The create button builds a fort in the zone the player stands in.
            host.Tap(Down(host, "image=icn_basecreates"));
            host.Tap(Down(host, "image=icn_bases", "BaseMapView"));
            Eventually(host, () => Markers(host).Select(m => m.Key).SequenceEqual(new[] { FortKey(Here.ZoneId) }), "The new fort is on the map.");
            WorldFort fort = Forts().Single();
            Assert.Equal((Here.ZoneId, (int)FortTypeEnum.ResourceBase), (fort.ZoneId, fort.TypeId));

            // Five hours later its tank is half full; the forts button harvests it at the rate of
            // a zone the player's faction holds, and the HUD shows the server's qredits.
            int qredits;
            lock (Game.Sync)
            {
                fort.LastHarvestUtc = DateTime.UtcNow.AddHours(-5);
                qredits = player.Qredits;
            }
            Assert.Equal(player.FactionId, Here.ControlState);
            host.Tap(Down(host, "image=icn_bases", "Grid"));
            Eventually(host, () => AppContext.GameState.Hud.Qredits == qredits + 500, "The HUD shows the harvest.");
            Assert.Equal(qredits + 500, player.Qredits);
            Eventually(host, () => host.Screen.Contains("ThemedLabel \"" + AppContext.GameState.MapOverlay.HarvestMessage + "\""), "The harvest message is shown.");
            Assert.Equal(0, Game.TankPercent(fort));

            // The trash button on the fort shown asks, then tears it down.
            host.Tap(Down(host, "image=icn_trashs"));
            host.Tap(Down(host, "image=btn_confirms", "FortDeleteOverlay"));
            Eventually(host, () => Markers(host).Count == 0, "The fort is off the map.");
            Assert.Empty(Forts());
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        [Fact]
        public void The_fort_in_the_players_zone_becomes_the_HQ_and_with_no_slot_left_the_map_frames_all_forts_and_jumps_to_one()
        {
            // A fort here and one in Camden, the one slot of a new player taken.
            WorldZone camden = Game.Zones[1002];
            lock (Game.Sync)
            {
                Game.AddFort(player, Here.ZoneId, (int)FortTypeEnum.ResourceBase);
                Game.AddFort(player, camden.ZoneId, (int)FortTypeEnum.ResourceBase);
            }
            host.Tap(Down(host, "image=btn_map_bases"));
            Eventually(host, () => Markers(host).Count == 2, "Both forts are on the map.");

            // The HQ is still to be had: the create button offers to make the fort here the HQ.
            host.Tap(Down(host, "image=icn_basecreates"));
            host.Tap(Down(host, "image=icn_hqs", "BaseMapView"));
            Eventually(host, () => Forts().Single(f => f.ZoneId == Here.ZoneId).TypeId == (int)FortTypeEnum.HQ, "The fort here is the HQ.");

            // Now the check-mark button frames both forts.
            Eventually(host, () => Lines(host).Any(line => line.Contains("image=icn_checkmark_sms")), "The check-mark button is shown.");
            host.Tap(Down(host, "image=icn_checkmark_sms"));
            var middle = (Math.Round((Here.Latitude + camden.Latitude) / 2, 5), Math.Round((Here.Longitude + camden.Longitude) / 2, 5));
            Eventually(host, () => (Math.Round(Camera(host).Latitude, 5), Math.Round(Camera(host).Longitude, 5)) == middle, "The map frames both forts.");

            // The zone button of the fort shown opens that fort's zone, centred on the map.
            var zoneId = host.OnMain(() => AppContext.GameState.MapOverlay.ActiveFortZoneId);
            host.Tap(Down(host, "image=icn_zonelists"));
            Eventually(host, () => AppContext.GameState.NewLaunch.TargetZone.ZoneId == zoneId, "The fort's zone is opened.");
            Eventually(host, () => (Camera(host).Latitude, Camera(host).Longitude) == (Game.Zones[zoneId].Latitude, Game.Zones[zoneId].Longitude), "The map is centred on it.");
            Assert.Empty(host.Crashes.Skip(crashes));
        }

        private WorldFort[] Forts()
        {
            lock (Game.Sync)
            {
                return Game.Forts.Where(f => f.OwnerId == player.PlayerId).ToArray();
            }
        }

        private static string FortKey(int zoneId) => global::App.FortMarkerBase.FormatKey(zoneId);
    }
}
