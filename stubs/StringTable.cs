// Stand-in for the hidden string table. The app's own table is not in the source and is not
// rebuilt: every id yields the token "s-<id>", so equal ids give equal text and nothing is decoded.
// Two exceptions: the game server's address (scheme and host) is a setting here: ZENNORIO_SERVER
// (default http://127.0.0.1:5080/) points the client at this machine; and the route templates that
// the client fills in with string.Format keep a slot for the value after their token.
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

        // The route templates: each caller passes the id to string.Format(GetString(id), value), so
        // the token keeps one slot ("s-<id>/{0}") and the value still reaches the server.
        private static readonly int[] RouteTemplateIds =
        {
            1082994, 1083081, 1083094, 1083152, 1083215, 1083316, // ZoneService: zone, details, leaderboards, tactical
            1081728, 1081823, // FortRequestHandler: harvest one fort, delete a fort
            1088037, 1088084, 1088134, 1088226, // MessagingClient: block, unblock, messaging settings, one message
            1087869, 1087882, // PlayerApi: profile by id, by codename
            1084739, 1084774, // PlayerService: achievements, ranks
            1088477, 1088503, 1087535, 1087593, // MissionService: start, skip, abort, complete
        };

        internal static string ServerAddress =>
            Environment.GetEnvironmentVariable("ZENNORIO_SERVER") is { Length: > 0 } address ? address : "http://127.0.0.1:5080/";

        internal static string GetString(int id) =>
            Array.IndexOf(ServerAddressIds, id) >= 0 ? ServerAddress
            : Array.IndexOf(RouteTemplateIds, id) >= 0 ? "s-" + id + "/{0}"
            : "s-" + id;
    }
}
