// Stand-in for the game's server, run on its own: `dotnet run --project stubs/Server` serves at
// ZENNORIO_SERVER (default http://127.0.0.1:5080/) until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Zennorio.Server
{
    internal static class Program
    {
        private static async Task Main()
        {
            string url = global::App.StringTable.ServerAddress;
            var stop = new TaskCompletionSource();
            void Stop(PosixSignalContext context)
            {
                context.Cancel = true;
                stop.TrySetResult();
            }
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop))
            {
                await using (await GameServer.StartAsync(url))
                {
                    Console.WriteLine("Zennorio server stand-in at " + url + " (Ctrl+C stops it)");
                    await stop.Task;
                }
            }
        }
    }
}
