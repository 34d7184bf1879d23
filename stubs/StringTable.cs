// Stand-in for the hidden string table. The app's own table is not in the source and is not
// rebuilt: every id yields the token "s-<id>", so equal ids give equal text and nothing is decoded.
// The one exception is the game server's address (scheme and host), which is a setting here:
// ZENNORIO_SERVER (default http://127.0.0.1:5080/) points the client at this machine.
using System;

namespace App
{
    internal static class StringTable
    {
        // The ids whose text is the server's address, each with the caller that reads it.
        private static readonly int[] ServerAddressIds =
        {
            1089053, // ApiClientBase.ConfigureTls: host for TlsLevel 1 (the default)
            1087989, // ApiClientBase.ConfigureTls: host for TlsLevel 2
            1087955, // ApiClientBase.ConfigureTls: host for TlsLevel 3
        };

        internal static string ServerAddress =>
            Environment.GetEnvironmentVariable("ZENNORIO_SERVER") is { Length: > 0 } address ? address : "http://127.0.0.1:5080/";

        internal static string GetString(int id) =>
            Array.IndexOf(ServerAddressIds, id) >= 0 ? ServerAddress : "s-" + id;
    }
}
