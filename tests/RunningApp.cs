using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using App;
using Xunit;
using Zennorio.Device;

// The app's process is one per test run (the main looper, Xamarin.Forms' application and AppContext
// are static), so no two tests run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zennorio.Tests
{
    /// <summary>
    /// The program started as the device starts it (stubs/Device), with the game-server stand-in on a
    /// free port and a data folder of its own, removed again on Dispose.
    /// </summary>
    public sealed class RunningApp : IDisposable
    {
        private readonly string data = Path.Combine(Path.GetTempPath(), "zennorio-test-" + Guid.NewGuid().ToString("N"));

        private readonly List<DeviceHost> closed = new List<DeviceHost>();

        public RunningApp(bool start = true)
        {
            Host = new DeviceHost(new DeviceOptions { DataDir = data, ServerAddress = FreeAddress() });
            if (start)
            {
                Start();
            }
        }

        public DeviceHost Host { get; private set; }

        /// <summary>
        /// Starts the app as a fresh process would find it. The app keeps its screen view models
        /// (AppServices) and its location tracker (ServiceContainer3, for an activity recreated in a
        /// running process) in static fields, and a test run is one process for every RunningApp, so
        /// an earlier test's would still be there; they are dropped before the start.
        /// </summary>
        public void Start()
        {
            foreach (var field in typeof(AppServices).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                field.SetValue(null, null);
            }
            typeof(ServiceContainer3).GetField("_location", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host.Start();
        }

        /// <summary>
        /// Closes the app and starts it again on the same device: the same data folder and the same
        /// game server (the first host keeps it running until Dispose).
        /// </summary>
        public void Restart()
        {
            Host.Stop();
            closed.Add(Host);
            Host = new DeviceHost(new DeviceOptions { DataDir = data, ServerAddress = Host.ServerAddress, StartServer = false });
            Start();
        }

        public void Dispose()
        {
            Host.Dispose();
            closed.ForEach(host => host.Dispose());
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }

        private static string FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }
    }
}
