// Stand-in for the game server's chat hub (the client's ChatHubClient): joining, monitoring and
// leaving rooms, sending messages, likes and flags. The hub's path and its method and event names
// are hidden strings on the client, so they are tokens here. A room is joined by the full key the
// room list gives, or by the key the country and region pickers give ("Country:5"); its events go
// out under each key it is joined by, so that every client hears them under its own key.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Server
{
    internal sealed class ChatHub : Hub
    {
        // SignalR takes a hub method's name from an attribute, which must be a constant: these are
        // the stand-in's tokens for the ids named, and GameServer checks them against it at start.
        internal const string ConnectRoomsMethod = "s-1177828";

        internal const string SendMessageMethod = "s-1177884";

        internal const string LikeMethod = "s-1177796";

        internal const string FlagMethod = "s-1177766";

        internal static readonly (string Constant, int Id)[] MethodTokens =
        {
            (ConnectRoomsMethod, 1177828),
            (SendMessageMethod, 1177884),
            (LikeMethod, 1177796),
            (FlagMethod, 1177766),
        };

        /// <summary>The hub's path, after the server address (ChatHubClient: FallbackHost + this).</summary>
        internal static string Path => Tokens.Of(1177906);

        /// <summary>The path the client uses when it is limited to long polling (TlsLevel other than 1).</summary>
        internal static string LongPollingPath => Tokens.Of(1177930);

        private static string RoomInitialized => Tokens.Of(1178045);

        private static string MessageReceived => Tokens.Of(1177961);

        /// <summary>The four ChatMessageModifiedDto events, in ChatHubClient's order: modified, deleted, edited, hidden.</summary>
        private static string MessageModified => Tokens.Of(1178028);

        private static string MessageEdited => Tokens.Of(1177980);

        private static string MessageHidden => Tokens.Of(1177926);

        private static string Notice => Tokens.Of(1178036);

        private readonly World world;

        public ChatHub(World world)
        {
            this.world = world;
        }

        private Account Player => Context.Items.TryGetValue(nameof(Account), out object player) ? (Account)player : null;

        private HashSet<string> Joined => (HashSet<string>)Context.Items["rooms"];

        public override async Task OnConnectedAsync()
        {
            Account player = HubAuth.Player(world, Context.GetHttpContext());
            if (player == null)
            {
                Context.Abort();
                return;
            }
            Context.Items[nameof(Account)] = player;
            Context.Items["rooms"] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            await base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            if (Player != null)
            {
                lock (world.Sync)
                {
                    foreach (string room in Joined)
                    {
                        if (world.RoomPresence.TryGetValue(room, out HashSet<int> present))
                        {
                            present.Remove(Player.PlayerId);
                        }
                    }
                }
            }
            return base.OnDisconnectedAsync(exception);
        }

        /// <summary>ChatHubClient.PersistRoomStateAsync: enter the current room, watch another, leave up to two.</summary>
        [HubMethodName(ConnectRoomsMethod)]
        public async Task ConnectRooms(ChatRoomConnectDto rooms)
        {
            if (rooms == null)
            {
                return;
            }
            foreach (string leave in new[] { rooms.Disconnect1RoomFullKey, rooms.Disconnect2RoomFullKey }.Where(k => !string.IsNullOrEmpty(k)))
            {
                await LeaveAsync(leave);
            }
            foreach (string key in new[] { rooms.CurrentRoomFullKey, rooms.MonitoringRoomFullKey }.Where(k => !string.IsNullOrEmpty(k)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                InitChatRoomDto init = null;
                string refusal = null;
                string group = null;
                lock (world.Sync)
                {
                    Room room = world.FindRoomByFullKey(key);
                    if (room == null || !World.CanTalk(world.Standing(room, Player)))
                    {
                        refusal = "You are not a member of that room.";
                    }
                    else
                    {
                        if (!world.RoomPresence.TryGetValue(room.FullRoomKey, out HashSet<int> present))
                        {
                            present = new HashSet<int>();
                            world.RoomPresence[room.FullRoomKey] = present;
                        }
                        present.Add(Player.PlayerId);
                        Joined.Add(room.FullRoomKey);
                        // A room joined by another key than its full key (the pickers' form) hears
                        // its events under that key.
                        group = string.Equals(key, room.FullRoomKey, StringComparison.OrdinalIgnoreCase) ? room.FullRoomKey : key;
                        if (group != room.FullRoomKey)
                        {
                            if (!world.RoomKeys.TryGetValue(room.FullRoomKey, out HashSet<string> keys))
                            {
                                keys = new HashSet<string>(StringComparer.Ordinal);
                                world.RoomKeys[room.FullRoomKey] = keys;
                            }
                            keys.Add(group);
                        }
                        if (string.Equals(key, rooms.CurrentRoomFullKey, StringComparison.OrdinalIgnoreCase))
                        {
                            init = new InitChatRoomDto { FullRoomKey = key, Messages = world.History(room).Select(m => WithKey(m, group)).ToList() };
                        }
                    }
                }
                if (refusal != null)
                {
                    await Clients.Caller.SendAsync(Notice, refusal);
                    continue;
                }
                await Groups.AddToGroupAsync(Context.ConnectionId, group);
                if (init != null)
                {
                    await Clients.Caller.SendAsync(RoomInitialized, init);
                }
            }
        }

        private async Task LeaveAsync(string key)
        {
            string group = key;
            lock (world.Sync)
            {
                Room room = world.FindRoomByFullKey(key);
                if (room != null)
                {
                    Joined.Remove(room.FullRoomKey);
                    if (world.RoomPresence.TryGetValue(room.FullRoomKey, out HashSet<int> present))
                    {
                        present.Remove(Player.PlayerId);
                    }
                    group = string.Equals(key, room.FullRoomKey, StringComparison.OrdinalIgnoreCase) ? room.FullRoomKey : key;
                }
            }
            await Groups.RemoveFromGroupAsync(Context.ConnectionId, group);
        }

        /// <summary>The message as it goes out under one of its room's keys (a copy: the world's copy changes under the lock).</summary>
        private static ChatRoomMessageDto WithKey(ChatRoomMessageDto message, string key) => new ChatRoomMessageDto
        {
            FullRoomKey = key,
            EntryTimeStampUtc = message.EntryTimeStampUtc,
            MessageReverseTimestampKey = message.MessageReverseTimestampKey,
            Codename = message.Codename,
            PlayerId = message.PlayerId,
            Message = message.Message,
            Foreground = message.Foreground,
            Background = message.Background,
            Font = message.Font,
            AbuseBy = message.AbuseBy,
            LikedBy = message.LikedBy,
            OverrideMessage = message.OverrideMessage,
            Broken = message.Broken,
        };

        /// <summary>Tells everyone in the room, under each key the room is joined by.</summary>
        private async Task ToRoomAsync(List<(string Key, object Payload)> sends, string method)
        {
            foreach ((string key, object payload) in sends)
            {
                await Clients.Group(key).SendAsync(method, payload);
            }
        }

        /// <summary>ChatHubClient.RegisterRoomAsync: a new message for everyone in the room.</summary>
        [HubMethodName(SendMessageMethod)]
        public async Task SendMessage(ChatRoomMessageDto message)
        {
            List<(string, object)> sends = null;
            ChatRoomMessageDto toCaller = null;
            string refusal = null;
            lock (world.Sync)
            {
                Room room = world.FindRoomByFullKey(message?.FullRoomKey);
                string text = message?.Message?.Trim();
                if (room == null || !World.CanTalk(world.Standing(room, Player)))
                {
                    refusal = "You are not a member of that room.";
                }
                else if (string.IsNullOrEmpty(text) || text.Length > 140)
                {
                    refusal = "A message has 1 to 140 characters.";
                }
                else
                {
                    ChatRoomMessageDto posted = world.PostChat(room, Player, text, message.Foreground, message.Background);
                    sends = world.JoinKeys(room).Select(k => (k, (object)WithKey(posted, k))).ToList();
                    toCaller = Joined.Contains(room.FullRoomKey) ? null : WithKey(posted, message.FullRoomKey);
                }
            }
            if (refusal != null)
            {
                await Clients.Caller.SendAsync(Notice, refusal);
                return;
            }
            await ToRoomAsync(sends, MessageReceived);
            if (toCaller != null)
            {
                await Clients.Caller.SendAsync(MessageReceived, toCaller);
            }
        }

        /// <summary>ChatHubClient.UpdateMemberAsync: a like, told to the room as a modified message.</summary>
        [HubMethodName(LikeMethod)]
        public async Task Like(ChatMessageModifiedDto like)
        {
            List<(string, object)> sends = null;
            lock (world.Sync)
            {
                Room room = world.FindRoomByFullKey(like?.FullRoomKey);
                if (room != null && World.CanTalk(world.Standing(room, Player)) && world.Like(Player, room, world.FindChatMessage(room, like.MessageReverseTimestampKey)))
                {
                    sends = world.JoinKeys(room).Select(k => (k, (object)new ChatMessageModifiedDto { FullRoomKey = k, ByCodename = Player.Codename, MessageReverseTimestampKey = like.MessageReverseTimestampKey })).ToList();
                }
            }
            if (sends != null)
            {
                await ToRoomAsync(sends, MessageModified);
            }
        }

        /// <summary>
        /// ChatHubClient.RemoveMemberAsync: a flag, told to the room as a hidden-message event; at
        /// three flags the message is also suppressed (the edited-message event).
        /// </summary>
        [HubMethodName(FlagMethod)]
        public async Task Flag(ChatMessageModifiedDto flag)
        {
            List<(string, object)> sends = null;
            bool hidden = false;
            lock (world.Sync)
            {
                Room room = world.FindRoomByFullKey(flag?.FullRoomKey);
                if (room != null && World.CanTalk(world.Standing(room, Player)) && world.Flag(Player, world.FindChatMessage(room, flag.MessageReverseTimestampKey), out hidden))
                {
                    sends = world.JoinKeys(room).Select(k => (k, (object)new ChatMessageModifiedDto { FullRoomKey = k, ByCodename = Player.Codename, MessageReverseTimestampKey = flag.MessageReverseTimestampKey })).ToList();
                }
            }
            if (sends == null)
            {
                return;
            }
            await ToRoomAsync(sends, MessageHidden);
            if (hidden)
            {
                await ToRoomAsync(sends, MessageEdited);
            }
        }
    }

    /// <summary>Both hubs take the player's JWT as SignalR sends an access token: bearer header or access_token.</summary>
    internal static class HubAuth
    {
        internal static Account Player(World world, HttpContext context)
        {
            if (context == null)
            {
                return null;
            }
            string token = null;
            string authorization = context.Request.Headers.Authorization.ToString();
            if (authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                token = authorization.Substring("Bearer ".Length).Trim();
            }
            if (string.IsNullOrEmpty(token))
            {
                token = context.Request.Query["access_token"].ToString();
            }
            lock (world.Sync)
            {
                return world.ValidateJwt(token);
            }
        }

        /// <summary>Fails the start when a hub method token constant no longer matches the string stand-in.</summary>
        internal static void CheckTokens()
        {
            foreach ((string constant, int id) in ChatHub.MethodTokens)
            {
                if (constant != Tokens.Of(id))
                {
                    throw new InvalidOperationException("Chat hub method " + constant + " is not the string stand-in's token for " + id + " (" + Tokens.Of(id) + ").");
                }
            }
        }
    }
}
