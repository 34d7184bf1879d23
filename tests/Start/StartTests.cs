using System;
using App;
using Xunit;
using Zennorio.Device;

namespace Zennorio.Tests.Start
{
    /// <summary>
    /// The start: the device starts the program as Android would (MainApplication, then
    /// MainActivity's OnCreate, OnStart and OnResume) with the game-server stand-in on a free port and
    /// a data folder of its own, shows the first page App2 picks, and runs the app's lifecycle.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly RunningApp app = new RunningApp(start: false);

        private DeviceHost host => app.Host;

        public void Dispose() => app.Dispose();

        [Fact]
        public void The_program_starts_as_Android_would_and_shows_its_first_page()
        {
            var before = DateTime.UtcNow;
            var earlier = global::App.AppContext.Services;
            host.Start();

            Assert.Equal(AppState.Resumed, host.State);
            // MainActivity.OnCreate set up new services and the hub, then loaded App2, which picked the
            // map: a new device is neither blocked nor shown a notice (StatsPage).
            Assert.IsType<ServiceContainer3>(global::App.AppContext.Services);
            Assert.NotSame(earlier, global::App.AppContext.Services);
            Assert.IsType<App2>(host.Page.Parent);
            Assert.IsType<MapPage>(host.Page);
            // The application started (App2.OnStart marks the time).
            Assert.True(App2.LastActiveTime >= before);
            // The page built its layout and its map view, whose renderer got the map.
            var screen = host.Screen;
            Assert.StartsWith("MapPage\n", screen);
            Assert.Contains("\nmap camera=", screen);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Sleep_and_resume_run_the_apps_lifecycle_calls()
        {
            host.Start();

            host.Sleep();
            Assert.Equal(AppState.Background, host.State);
            var slept = DateTime.UtcNow;
            host.Resume();
            Assert.Equal(AppState.Resumed, host.State);
            // App2.OnResume resumed the location tracking and restored the main page (marking the time).
            Assert.True(host.WaitUntil(() => global::App.AppContext.Services.Location.IsLoading, 10000));
            Assert.True(App2.LastActiveTime >= slept);
            Assert.IsType<MapPage>(host.Page);

            host.Sleep();
            // App2.OnSleep paused the location tracking.
            Assert.True(host.WaitUntil(() => !global::App.AppContext.Services.Location.IsLoading, 0));

            host.Resume();
            Assert.True(host.WaitUntil(() => global::App.AppContext.Services.Location.IsLoading, 10000));

            // Closing the app destroys the activity, which ends the app's process (MainActivity.OnDestroy).
            host.Stop();
            Assert.Equal(AppState.Ended, host.State);
            Assert.True(host.ProcessKilled);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_typed_tap_reaches_the_pages_handler()
        {
            host.Start();
            // A new device shows the welcome overlay over the map; its sign-in button opens the login page.
            Assert.Contains(" LoginPage2 [hidden]\n", host.Screen);
            var signIn = host.Find("\"S-128869\"");
            Assert.NotEqual(0, signIn);

            host.Tap(signIn);

            var screen = host.Screen;
            Assert.DoesNotContain(" LoginPage2 [hidden]\n", screen);
            Assert.Contains(" LoginPage2\n", screen);
            Assert.Empty(host.Crashes);
        }
    }
}
