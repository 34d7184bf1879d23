// Stand-in for the game's server, run on its own: `dotnet run --project stubs/Server` serves at
// ZENNORIO_SERVER (default http://127.0.0.1:5080/) until Ctrl+C.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zennorio.Server
{
    internal static class Program
    {
        private static async Task Main()
        {
            string url = global::App.StringTable.ServerAddress;
            var stop = new TaskCompletionSource();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.TrySetResult();
            };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.TrySetResult();
            await using (await GameServer.StartAsync(url))
            {
                Console.WriteLine("Zennorio server stand-in at " + url + " (Ctrl+C stops it)");
                await stop.Task;
            }
        }
    }
}
