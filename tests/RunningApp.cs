using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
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

        public RunningApp(bool start = true)
        {
            Host = new DeviceHost(new DeviceOptions { DataDir = data, ServerAddress = FreeAddress() });
            if (start)
            {
                Host.Start();
            }
        }

        public DeviceHost Host { get; }

        public void Dispose()
        {
            Host.Dispose();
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
