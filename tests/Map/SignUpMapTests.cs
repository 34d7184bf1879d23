using System;
using Xunit;
using Zennorio.Server;
using Zennorio.Tests.Account;
using static Zennorio.Tests.Map.MapSteps;

namespace Zennorio.Tests.Map
{
    /// <summary>
    /// The map right after the first sign-up, on an app of its own: the shared signed-in map has
    /// zoomed in since (SignedInMap), and a camera move alone fetches the pins.
    /// </summary>
    public sealed class SignUpMapTests : IDisposable
    {
        private readonly RunningApp app = new RunningApp();

        public void Dispose() => app.Dispose();

        [Fact]
        public void After_the_first_sign_up_the_map_pins_the_zones_around_the_player_with_the_camera_untouched()
        {
            var host = app.Host;
            host.Gps(World.OriginLatitude, World.OriginLongitude);
            AccountSteps.SignIn(app);
            var camera = Camera(host);
            Eventually(host, () => Markers(host).Count > 0, "The map pins the zones around the player.");
            Assert.Equal(camera, Camera(host));
            Assert.Empty(host.Crashes);
        }
    }
}
