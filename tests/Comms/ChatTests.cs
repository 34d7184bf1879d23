using System;
using System.Linq;
using System.Threading.Tasks;
using App;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Zennorio.Device;
using Zennorio.Server;
using AppContext = App.AppContext;

namespace Zennorio.Tests.Comms
{
    /// <summary>
    /// The chat jobs: browsing rooms, joining one and its live messages over the
    /// chat hub, sending, liking, flagging and muting, room invites and room info, the chat
    /// settings and the chat colours bought with coins, and the web chat pages, through the
    /// program as it is joined, against the game-server stand-in and its chat hub. The Comms tests
    /// share one started app; each signs in a player of its own and leaves the map as it found it.
    /// </summary>
    [Collection(CommsApp.Collection)]
    public class ChatTests
    {
        private readonly DeviceHost host;

        public ChatTests(CommsApp app)
        {
            host = app.Host;
        }

        private static World World => GameServer.Current;

        [Fact]
        public void The_room_list_offers_the_players_rooms_and_the_pickers_switch_area_rooms()
        {
            var me = CommsSteps.SignIn(host, 2);
            var den = InviteRoom("Swarm Den", CommsSteps.NewPlayer(2), me);
            host.Gps(World.OriginLatitude, World.OriginLongitude);
            Assert.True(host.WaitUntil(() => AppContext.Services.Profile.CurrentZone != null, 5000));
            CommsSteps.OpenComCenter(host);

            // The invite first, then the public rooms this Swarm player may enter, and the rooms of
            // the region and country the player stands in.
            var zone = World.ZoneAt(World.OriginLatitude, World.OriginLongitude);
            Assert.Equal(new[] { den.Name, "Global", "Swarm", World.Regions[zone.RegionId], World.Countries[zone.CountryId] },
                CommsSteps.Rows(CommsSteps.Section(host.Screen, "ChatHubLayout")));

            // In the country room, the room button offers the countries; the one picked is joined
            // on the hub, and the list then offers its room.
            host.Tap(CommsSteps.Row(host, "\"" + World.Countries[zone.CountryId] + "\""));
            host.Tap(CommsSteps.Number(host, "ChatPage #", "HelpIconButton"));
            host.Tap(CommsSteps.Number(host, "SelectionLayout", "Row #"));
            var picked = host.OnMain(() => CommsSteps.CommCenter.CountryList.First());
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.LastChatRoomInitUtc > DateTime.UtcNow.AddSeconds(-5) && CommsSteps.CommCenter.CurrentFullRoomKey == picked.Value, 5000));
            Assert.Contains("\"" + picked.Display + "\"", CommsSteps.Section(host.Screen, "ChatPage #"));
            lock (World.Sync)
            {
                var room = World.Rooms.Single(r => r.RoomType == (int)ChatRoomTypeEnum.Country && r.RoomKey == picked.Num.ToString());
                Assert.Contains(me.PlayerId, World.RoomPresence[room.FullRoomKey]);
            }
            Assert.Contains(host.OnMain(() => CommsSteps.CommCenter.ChatRooms.Select(r => r.FullRoomKey).ToArray()), key => key == ChatRoom.BuildRoomKey((int)ChatRoomTypeEnum.Country, picked.Num.ToString()));
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_full_room_key_is_classified_as_the_type_it_was_built_for()
        {
            foreach (var type in new[] { ChatRoomTypeEnum.Public, ChatRoomTypeEnum.Personal, ChatRoomTypeEnum.Region, ChatRoomTypeEnum.Country, ChatRoomTypeEnum.Invite })
            {
                Assert.Equal((int)type, ChatRoom.ClassifyRoomKey(ChatRoom.BuildRoomKey((int)type, "ops-7")));
            }
        }

        [Fact]
        public void A_joined_room_shows_its_history_newest_first_and_live_messages()
        {
            var me = CommsSteps.SignIn(host, 1);
            var peer = CommsSteps.NewPlayer(3);
            var global = World.FindRoomByFullKey(ChatRoom.BuildRoomKey((int)ChatRoomTypeEnum.Public, "global"));
            CommsSteps.OpenComCenter(host);
            host.Tap(CommsSteps.Row(host, "\"Global\""));

            // The hub sent the room's history: shown newest first, as later messages come in.
            string[] history;
            lock (World.Sync)
            {
                history = global.Messages.OrderByDescending(m => m.EntryTimeStampUtc).Select(m => m.Codename).ToArray();
                Assert.Contains(me.PlayerId, World.RoomPresence[global.FullRoomKey]);
            }
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.Count == history.Length, 5000));
            Assert.Equal(history, CommsSteps.Rows(CommsSteps.Section(host.Screen, "ChatPage #")));

            // Another player's message comes over the hub to the top of the list.
            using (var chat = new PeerChat(host, peer))
            {
                chat.Say(global.FullRoomKey, "Eyes on the river");
                Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.FirstOrDefault()?.Codename == peer.Codename, 5000));
            }
            host.Wait(100);
            var page = CommsSteps.Section(host.Screen, "ChatPage #");
            Assert.Equal(peer.Codename, CommsSteps.Rows(page).First());
            Assert.Contains("\"Eyes on the river\"", page);
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_chat_message_goes_to_the_room_cut_to_140_characters()
        {
            var me = CommsSteps.SignIn(host, 1);
            var legion = World.FindRoomByFullKey(ChatRoom.BuildRoomKey((int)ChatRoomTypeEnum.Public, "legion"));
            CommsSteps.OpenComCenter(host);
            host.Tap(CommsSteps.Row(host, "\"Legion\""));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.LastChatRoomInitUtc > DateTime.UtcNow.AddSeconds(-5), 5000));

            var text = string.Concat(Enumerable.Repeat("Hold the bridge. ", 9));
            host.Type(CommsSteps.Number(host, "ChatPage #", "LimitedEntry"), text);
            host.Tap(CommsSteps.Number(host, "ChatPage #", "LimitedEntry", "image=btn_send"));

            // The hub posted it to the room as this player, in the player's chat colours, and sent it back.
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.FirstOrDefault()?.PlayerId == me.PlayerId, 5000));
            ChatRoomMessageDto posted;
            lock (World.Sync)
            {
                posted = legion.Messages.Last();
            }
            Assert.Equal((me.Codename, text.Substring(0, 140).Trim()), (posted.Codename, posted.Message));
            Assert.Equal(host.OnMain(() => (CommsSteps.CommCenter.SelectedForegroundColor.Value, CommsSteps.CommCenter.SelectedBackgroundColor.Value)), (posted.Foreground, posted.Background));
            var page = CommsSteps.Section(host.Screen, "ChatPage #");
            Assert.Contains("LimitedEntry #", page);
            Assert.Contains(" \"\" placeholder=", page.Split('\n').First(line => line.Contains("LimitedEntry #")));
            Assert.Equal(me.Codename, CommsSteps.Rows(page).First());
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_chat_message_is_liked_flagged_and_its_author_muted()
        {
            var me = CommsSteps.SignIn(host, 1);
            var peer = CommsSteps.NewPlayer(1);
            var legion = World.FindRoomByFullKey(ChatRoom.BuildRoomKey((int)ChatRoomTypeEnum.Public, "legion"));
            var boast = ShowPosted(legion, peer, "Best shot of the day");

            // Liked: the server counts it and the room hears of it (the star's count).
            MessagePanel(peer);
            host.Tap(CommsSteps.Number(host, "ChatPanel", "\"" + CommsSteps.Text(host, s => s.Setting70Value.ToUpper()) + "\""));
            Assert.True(host.WaitUntil(() => Message(peer).LikedCount == 1, 5000));
            Assert.Equal(me.Codename, CommsSteps.Locked(() => boast.LikedBy));

            // Flagged: likewise, as abuse.
            MessagePanel(peer);
            host.Tap(CommsSteps.Number(host, "ChatPanel", "\"" + CommsSteps.Text(host, s => s.Setting69Value.ToUpper()) + "\""));
            Assert.True(host.WaitUntil(() => Message(peer).AbuseCount == 1, 5000));
            Assert.Equal(me.Codename, CommsSteps.Locked(() => boast.AbuseBy));

            // Muted: kept on the device, and the author's next message shows as muted.
            MessagePanel(peer);
            host.Tap(CommsSteps.Number(host, "ChatPanel", "\"" + CommsSteps.Text(host, s => s.SettingText433) + "\""));
            Assert.Contains(host.OnMain(() => AppContext.Services.Profile.MutedPlayers), m => m.Item1 == peer.PlayerId);
            using (var chat = new PeerChat(host, peer))
            {
                chat.Say(legion.FullRoomKey, "Did you see that");
                Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.Count(m => m.PlayerId == peer.PlayerId) == 2, 5000));
            }
            var muted = "~~" + CommsSteps.Text(host, s => s.SettingText463) + "~~";
            Assert.Equal(new[] { muted }, host.OnMain(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.First().Broken));
            host.Wait(100);
            Assert.Contains("\"" + muted + "\"", CommsSteps.Section(host.Screen, "ChatPage #"));
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_message_cell_gives_the_first_like_from_its_empty_star()
        {
            var me = CommsSteps.SignIn(host, 1);
            var peer = CommsSteps.NewPlayer(1);
            var boast = ShowPosted(World.FindRoomByFullKey(ChatRoom.BuildRoomKey((int)ChatRoomTypeEnum.Public, "legion")), peer, "Bridge held all night");

            // With no likes the cell shows the empty star; a tap on it likes the message.
            host.OnMain(() =>
            {
                var star = ((Xamarin.Forms.Grid)new ChatMessageCell { BindingContext = Message(peer) }.View).Children.OfType<CachedImageView>()
                    .Single(image => image.ImageKind == ImageEnum.ICN_COM_STAR_UNFILLED && image.IsVisible);
                foreach (var tap in star.GestureRecognizers.OfType<Xamarin.Forms.TapGestureRecognizer>())
                {
                    tap.SendTapped(star);
                }
            });
            Assert.True(host.WaitUntil(() => Message(peer).LikedCount == 1, 5000));
            Assert.Equal(me.Codename, CommsSteps.Locked(() => boast.LikedBy));
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_reused_message_cell_asks_for_a_new_size_only_when_its_message_height_changes()
        {
            // A cell of a list with uneven rows, measured as a shown view is, bound in turn to
            // messages of 1, 1, 4 and 4 lines and laid out after each bind, as the list does.
            var resized = 0;
            void Shown(Xamarin.Forms.Element element)
            {
                ((Xamarin.Forms.VisualElement)element).IsPlatformEnabled = true;
                foreach (var child in ((Xamarin.Forms.IElementController)element).LogicalChildren)
                {
                    Shown(child);
                }
            }
            var cell = host.OnMain(() => new ChatMessageCell { Parent = new Xamarin.Forms.ListView { HasUnevenRows = true, Parent = Xamarin.Forms.Application.Current } });
            host.OnMain(() =>
            {
                Shown(cell.View);
                cell.ForceUpdateSizeRequested += (sender, e) => resized++;
            });
            var asked = new[] { 1, 1, 4, 4 }.Select(lines =>
            {
                resized = 0;
                host.OnMain(() =>
                {
                    cell.BindingContext = new ChatMessage { Codename = "Vex", Foreground = GameItem.WhiteHex, Background = GameItem.BlackHex, Broken = Enumerable.Repeat("Hold the bridge", lines).ToArray() };
                    cell.View.Layout(new Xamarin.Forms.Rectangle(0, 0, 360, cell.View.Measure(360, double.PositiveInfinity).Request.Height));
                });
                host.Wait(100);
                return resized;
            }).ToArray();

            // The first bind has no width to measure at; after it, a new size is asked for exactly
            // when the message's height differs from the one before.
            Assert.Equal(new[] { 1, 0 }, asked.Skip(2));

            // A message with no foreground colour is bound in turn: the cell renders its line and
            // shows its timestamp, in place of the previous message's lines.
            var shown = host.OnMain(() =>
            {
                cell.BindingContext = new ChatMessage { Codename = "Orrin", Background = GameItem.BlackHex, Broken = new[] { "Fall back" }, ShowTimestamp = true, EntryTimeStampUtc = DateTime.UtcNow };
                var grid = (Xamarin.Forms.Grid)cell.View;
                var timestamp = grid.Children.OfType<Xamarin.Forms.Label>().Last();
                return (grid.Children.OfType<Xamarin.Forms.StackLayout>().Single().Children.OfType<Xamarin.Forms.Label>().Select(label => label.Text).ToArray(), timestamp.IsVisible);
            });
            Assert.Equal(new[] { "Fall back" }, shown.Item1);
            Assert.True(shown.Item2);
        }

        [Fact]
        public void Room_invites_are_declined_or_accepted_and_the_room_info_shows_the_room()
        {
            var me = CommsSteps.SignIn(host, 1);
            var admin = CommsSteps.NewPlayer(1);
            var declined = InviteRoom("Dock Crew", admin, me);
            var accepted = InviteRoom("Thames Watch", admin, me);
            CommsSteps.OpenComCenter(host);
            Assert.Equal(new[] { accepted.Name, declined.Name }, CommsSteps.Rows(CommsSteps.Section(host.Screen, "ChatHubLayout")).Take(2));

            // Declined: the server drops the invite and the room leaves the list.
            host.Tap(CommsSteps.Row(host, "\"" + declined.Name + "\""));
            Assert.Contains("\"" + declined.Name + "\"", CommsSteps.Section(host.Screen, "ChatRoomView"));
            host.Tap(CommsSteps.Number(host, "ChatRoomView", "image=btn_cancel"));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.LastInviteActionUtc > DateTime.UtcNow.AddSeconds(-5), 5000));
            var hub = CommsSteps.Section(host.Screen, "ChatHubLayout");
            Assert.Contains("\"" + CommsSteps.Text(host, s => s.Setting4Text.ToUpper()) + "\"", hub);
            Assert.DoesNotContain("\"" + declined.Name + "\"", hub);

            // Accepted: the player is a member and the room moves among the others.
            host.Tap(CommsSteps.Row(host, "\"" + accepted.Name + "\""));
            host.Tap(CommsSteps.Number(host, "ChatRoomView", "image=btn_confirm"));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.ChatRooms.Last().Name == accepted.Name, 5000));
            // (The status line shows it until the decline's hide, scheduled 3 s after the decline.)
            Assert.Equal(CommsSteps.Text(host, s => s.FallbackValue.ToUpper()), host.OnMain(() => CommsSteps.CommCenter.InviteActionMessage));
            lock (World.Sync)
            {
                Assert.False(declined.Members.ContainsKey(me.PlayerId));
                Assert.Equal(ChatRoomStatusEnum.Member, accepted.Members[me.PlayerId]);
            }

            // Its info page (the room button in the room) shows what the server says of it.
            host.Tap(CommsSteps.Row(host, "\"" + accepted.Name + "\""));
            host.Tap(CommsSteps.Number(host, "ChatPage #", "HelpIconButton"));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.SelectedChatRoom.Members.Count == 2, 5000));
            // Its refresh button asks the server again; each member is still listed once.
            var updated = host.OnMain(() => CommsSteps.CommCenter.SelectedRoomLastUpdatedUtc);
            host.Tap(CommsSteps.Number(host, "ChatRoomInfoView", "image=btn_refresh"));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.SelectedRoomLastUpdatedUtc > updated, 5000));
            var info = CommsSteps.Section(host.Screen, "ChatRoomInfoView");
            Assert.Contains("\"" + accepted.Description + "\"", info);
            Assert.Contains("\"" + accepted.Topic + "\"", info);
            Assert.Equal(new[] { admin.Codename, me.Codename }, host.OnMain(() => CommsSteps.CommCenter.SelectedChatRoom.Members.Select(m => m.Codename).OrderBy(c => c == me.Codename).ToArray()));
            host.Tap(CommsSteps.Number(host, "ChatRoomInfoView", "ImageLabelRow"));
            LeaveRoom();
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Chat_settings_unblock_players_choose_who_may_wire_and_buy_colours_with_coins()
        {
            var me = CommsSteps.SignIn(host, 1);
            var blocked = CommsSteps.NewPlayer(2);
            lock (World.Sync)
            {
                me.Blocked.Add(blocked.PlayerId);
            }
            CommsSteps.OpenComCenter(host);
            host.Tap(CommsSteps.Number(host, "ChatHubLayout", "image=icn_menu_settings"));

            // The blocked player is listed until unblocked on the server.
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.LastCommSettingsResponseUtc > DateTime.UtcNow.AddSeconds(-5), 5000));
            host.Tap(CommsSteps.Number(host, "SettingsView", "\"" + blocked.Codename + "\""));
            Assert.True(host.WaitUntil(() => CommsSteps.Locked(() => !me.Blocked.Contains(blocked.PlayerId)), 5000));
            Assert.DoesNotContain("\"" + blocked.Codename + "\"", CommsSteps.Section(host.Screen, "SettingsView"));

            // Messages from anyone: unticked and saved.
            host.Tap(CommsSteps.Number(host, "SettingsView", "\"" + CommsSteps.Text(host, s => s.SettingText692) + "\""));
            host.Tap(CommsSteps.Number(host, "SettingsView", "\"" + CommsSteps.Text(host, s => s.Setting38Text2.ToUpper()) + "\""));
            Assert.True(host.WaitUntil(() => CommsSteps.Locked(() => !me.AllowPublicDispatches), 5000));

            // A colour bought with coins is owned and ticked; one that costs more than the player has
            // is refused with the server's reason.
            host.Tap(CommsSteps.Number(host, "SettingsView", "\"" + CommsSteps.Text(host, s => s.SettingText0511) + "\""));
            var buy = "\"" + CommsSteps.Text(host, s => s.SettingText732) + "\"";
            var coins = CommsSteps.Locked(() => me.Coins);
            host.Tap(CommsSteps.Number(host, "ChatCustomizationPage", buy));
            host.Tap(CommsSteps.Number(host, "CostConfirmLayout", "image=btn_confirm"));
            Assert.True(host.WaitUntil(() => CommsSteps.Locked(() => me.ChatUpgrades.Count == 1), 5000));
            Assert.Equal((coins - World.ChatItems[0].Coins, World.ChatItems[0].Id), CommsSteps.Locked(() => (me.Coins, me.ChatUpgrades.Single())));
            host.Wait(100);
            Assert.Contains("image=icn_checkmark_sm", CommsSteps.Section(host.Screen, "ChatCustomizationPage"));
            lock (World.Sync)
            {
                me.Coins = World.ChatItems[1].Coins - 1;
            }
            host.Tap(CommsSteps.Number(host, "ChatCustomizationPage", buy));
            host.Tap(CommsSteps.Number(host, "CostConfirmLayout", "image=btn_confirm"));
            Assert.True(host.WaitUntil(() => CommsSteps.Shown(host.Screen, "MessageBar"), 5000));
            Assert.Contains("\"Not enough coins.\"", CommsSteps.Section(host.Screen, "MessageBar"));
            Assert.Equal((1, World.ChatItems[1].Coins - 1), CommsSteps.Locked(() => (me.ChatUpgrades.Count, me.Coins)));
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_web_chat_settings_page_opens_signed_on()
        {
            var me = CommsSteps.SignIn(host, 1);
            var peer = CommsSteps.NewPlayer(1);
            CommsSteps.Send(peer, me, "Make us a room");
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);
            host.Tap(CommsSteps.Row(host, "\"Make us a room\""));
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", "\"" + CommsSteps.Text(host, s => s.ConfigValue06.ToUpper()) + "\""));

            // The sender's invite page: with no room to invite to, it offers to make one on the web.
            Assert.Contains("\"" + peer.Codename + "\"", CommsSteps.Section(host.Screen, "ProfilePage"));
            var opened = Android.Content.Context.StartedActivities.Count;
            host.Tap(CommsSteps.Number(host, "ProfilePage", "AnimatedTapView"));
            Assert.True(host.WaitUntil(() => Android.Content.Context.StartedActivities.Count > opened, 5000));

            // The browser opens the chat settings page through the sign-on page, with the one-time
            // token the server just gave this player.
            var page = Android.Content.Context.StartedActivities.Last();
            var server = host.ServerAddress;
            var expected = server + Tokens.Of(17305) + me.Codename + Tokens.Of(17300)
                + Uri.EscapeDataString(server + Tokens.Of(16444)) + Tokens.Of(18047) + CommsSteps.Locked(() => me.SsoToken);
            Assert.Equal("android.intent.action.VIEW", page.Action);
            Assert.Equal(expected, page.Data.ToString());
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        /// <summary>A private room of the admin's, to which the player is invited.</summary>
        private static Room InviteRoom(string name, Zennorio.Server.Account admin, Zennorio.Server.Account invited)
        {
            var room = new Room
            {
                RoomType = (int)ChatRoomTypeEnum.Invite,
                RoomKey = name.Replace(" ", string.Empty).ToLowerInvariant() + "-" + invited.PlayerId,
                Name = name,
                AdminId = admin.PlayerId,
                Description = name + " of " + admin.Codename,
                Topic = "Meet at dusk",
            };
            room.Members[admin.PlayerId] = ChatRoomStatusEnum.Admin;
            room.Members[invited.PlayerId] = ChatRoomStatusEnum.Invited;
            lock (World.Sync)
            {
                World.Rooms.Add(room);
            }
            return room;
        }

        /// <summary>Posts the author's message in Legion on the server, then opens Legion until the message shows.</summary>
        private ChatRoomMessageDto ShowPosted(Room legion, Zennorio.Server.Account author, string text)
        {
            ChatRoomMessageDto posted;
            lock (World.Sync)
            {
                posted = World.PostChat(legion, author, text);
            }
            CommsSteps.OpenComCenter(host);
            host.Tap(CommsSteps.Row(host, "\"Legion\""));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.Any(m => m.PlayerId == author.PlayerId), 5000));
            return posted;
        }

        /// <summary>The message of the player in the room shown (read on the main thread).</summary>
        private ChatMessage Message(Zennorio.Server.Account author) =>
            host.OnMain(() => CommsSteps.CommCenter.CurrentRoomMessagesCollection.First(m => m.PlayerId == author.PlayerId));

        /// <summary>Taps the author's message in the room: its panel (like, flag, mute, profile).</summary>
        private void MessagePanel(Zennorio.Server.Account author)
        {
            host.Tap(CommsSteps.Row(host, "ThemedLabel \"" + author.Codename + "\"", "PostView #"));
            Assert.True(CommsSteps.Shown(host.Screen, "ChatPanel"));
        }

        /// <summary>The room page's back arrow, then the map's: the Com Center closed.</summary>
        private void LeaveRoom()
        {
            host.Tap(CommsSteps.Number(host, "ChatPage #", "image=icn_double_arrow"));
            CommsSteps.CloseComCenter(host);
        }

        /// <summary>Another player on the chat hub: its own connection, signed in with its JWT.</summary>
        private sealed class PeerChat : IDisposable
        {
            private readonly HubConnection connection;

            internal PeerChat(DeviceHost host, Zennorio.Server.Account player)
            {
                string jwt;
                lock (World.Sync)
                {
                    jwt = World.IssueJwt(player, DateTime.UtcNow.AddHours(1));
                }
                connection = new HubConnectionBuilder()
                    .WithUrl(host.ServerAddress + ChatHub.Path, options => options.AccessTokenProvider = () => Task.FromResult(jwt))
                    .Build();
                connection.StartAsync().GetAwaiter().GetResult();
            }

            /// <summary>Joins the room and sends the text as ChatHubClient does.</summary>
            internal void Say(string fullRoomKey, string text)
            {
                connection.InvokeAsync(ChatHub.ConnectRoomsMethod, new ChatRoomConnectDto { CurrentRoomFullKey = fullRoomKey }).GetAwaiter().GetResult();
                connection.InvokeAsync(ChatHub.SendMessageMethod, new ChatRoomMessageDto { FullRoomKey = fullRoomKey, Message = text, Foreground = GameItem.WhiteHex, Background = GameItem.BlackHex }).GetAwaiter().GetResult();
            }

            public void Dispose() => connection.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
