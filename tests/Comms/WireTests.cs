using System;
using System.Collections.Generic;
using System.Linq;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.Account;
using AppContext = App.AppContext;

namespace Zennorio.Tests.Comms
{
    /// <summary>
    /// The wire jobs: the Com Center, the wire inbox, reading, deleting, composing
    /// and sending a wire message, flagging an abusive one and appealing the report, through the
    /// program as it is joined, against the game-server stand-in. The Comms tests share one started
    /// app; each signs in a player of its own and leaves the map as it found it (Com Center closed).
    /// </summary>
    [Collection(CommsApp.Collection)]
    public class WireTests
    {
        private readonly DeviceHost host;

        public WireTests(CommsApp app)
        {
            host = app.Host;
        }

        private static World World => GameServer.Current;

        [Fact]
        public void The_com_center_loads_news_rooms_and_counts_the_unread_wire()
        {
            var me = CommsSteps.SignIn(host, 1);
            var orrin = World.FindAccount("Orrin");
            lock (World.Sync)
            {
                // Sent two seconds ago: older than the second the wire is read in below.
                World.SendDispatch(orrin, me, MessageCategoryEnum.PlayerToPlayer, "Report to Camden").SentUtc = DateTime.UtcNow.AddSeconds(-2);
            }
            CommsSteps.OpenComCenter(host);

            // The news the server runs, the public rooms of this Legion player, and its one unread
            // dispatch; the room list's arrival started the chat hub, signed in with the player's JWT.
            var hub = CommsSteps.Section(host.Screen, "ChatHubLayout");
            foreach (var news in World.News)
            {
                Assert.Contains("\"" + news.Title.ToUpper() + "\"", hub);
            }
            Assert.Equal(new[] { "Global", "Legion" }, CommsSteps.Rows(hub).Take(2));
            Assert.DoesNotContain("\"Swarm\"", hub);
            Assert.Contains("\"1 " + CommsSteps.Text(host, s => s.ConfigValue74.ToUpper()) + "\"", hub);
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.ChatHubConnectionStatus == ChatConnectionStatusEnum.Connected, 5000));

            // Opening the wire marks it read (to the second); on the next visit only what came since
            // counts, and the Com Center comes back on the wire page it was left on (without an
            // error report).
            CommsSteps.OpenWire(host);
            CommsSteps.CloseComCenter(host);
            CommsSteps.Send(orrin, me, "Camden is ours");
            CommsSteps.Send(World.FindAccount("Lumen"), me, "Camden holds");
            var errors = Microsoft.AppCenter.Crashes.Crashes.Errors.Count;
            CommsSteps.OpenComCenter(host);
            Assert.Contains("\"2 " + CommsSteps.Text(host, s => s.ConfigValue74.ToUpper()) + "\"", CommsSteps.Section(host.Screen, "ChatHubLayout"));
            Assert.True(CommsSteps.Shown(host.Screen, "DispatchesPage"));
            Assert.Equal(NavPages.Wire, host.OnMain(() => ((NavigationManager)AppContext.Services.Navigation).PreviousPage));
            Assert.Equal(errors, Microsoft.AppCenter.Crashes.Crashes.Errors.Count);
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_wire_inbox_lists_dispatches_newest_first_and_shows_one_with_its_actions()
        {
            var me = CommsSteps.SignIn(host, 1);
            var from = CommsSteps.NewPlayer(2);
            lock (World.Sync)
            {
                World.SendDispatch(null, me, MessageCategoryEnum.SupportMessage, "Scope charged");
                World.SendDispatch(from, me, MessageCategoryEnum.PlayerToPlayer, "Hold Southwark", World.FindZone(1009));
            }
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);

            var inbox = CommsSteps.Section(host.Screen, "DispatchesPage");
            Assert.True(inbox.IndexOf("\"Hold Southwark\"", StringComparison.Ordinal) < inbox.IndexOf("\"Scope charged\"", StringComparison.Ordinal));
            // The server keeps the time the inbox was fetched: later messages count as new.
            Assert.True(CommsSteps.Locked(() => me.InboxReadUtc) > DateTime.UtcNow.AddMinutes(-1));

            // A player's message shows its sender and body with the player actions (profile, flag,
            // zone, reply, block, delete); a system message offers delete only.
            host.Tap(CommsSteps.Row(host, "\"Scope charged\""));
            var detail = CommsSteps.Section(host.Screen, "DispatchDetailView");
            Assert.Contains("\"Scope charged\"", detail);
            Assert.Equal(1, CommsSteps.VisibleActions(detail));
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", "CloseButtonView"));
            host.Tap(CommsSteps.Row(host, "\"Hold Southwark\""));
            detail = CommsSteps.Section(host.Screen, "DispatchDetailView");
            Assert.Contains("\"" + from.Codename + "\"", detail);
            Assert.Contains("\"Hold Southwark\"", detail);
            Assert.Equal(6, CommsSteps.VisibleActions(detail));

            // Its zone action takes the map to the zone the message names.
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", "\"" + CommsSteps.Text(host, s => s.CacheEntry68Text.ToUpper()) + "\""));
            Assert.True(host.WaitUntil(() => host.Screen.Contains(CommsSteps.Camera(World.FindZone(1009))), 5000));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Each_inbox_row_shows_the_time_of_a_dispatch_of_today_and_the_date_of_an_older_one()
        {
            var me = CommsSteps.SignIn(host, 1);
            var from = CommsSteps.NewPlayer(1);
            // Sent (in local time) today at a one- and a two-digit hour, and on older days with a
            // one- and a two-digit day and month: the row shows "h:mm" for today, else "d/M/yyyy".
            var sent = new (string Body, DateTime Local, string Shown)[]
            {
                ("Dawn patrol", DateTime.Today.AddHours(9).AddMinutes(5), "9:05"),
                ("Noon patrol", DateTime.Today.AddHours(12).AddMinutes(30), "12:30"),
                ("Spring orders", new DateTime(2025, 3, 5, 9, 5, 0, DateTimeKind.Local), "5/3/2025"),
                ("Winter orders", new DateTime(2024, 11, 15, 21, 40, 0, DateTimeKind.Local), "15/11/2024"),
            };
            lock (World.Sync)
            {
                foreach (var (body, local, _) in sent)
                {
                    World.SendDispatch(from, me, MessageCategoryEnum.PlayerToPlayer, body).SentUtc = local.ToUniversalTime();
                }
            }
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);

            // In each row the date label comes just before the body's.
            var inbox = CommsSteps.Section(host.Screen, "DispatchesPage").Split('\n');
            foreach (var (body, _, shown) in sent)
            {
                var at = Array.FindIndex(inbox, line => line.EndsWith("ThemedLabel \"" + body + "\"", StringComparison.Ordinal));
                Assert.EndsWith("ThemedLabel \"" + shown + "\"", inbox[at - 1]);
            }
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Dispatches_are_deleted_one_at_a_time_or_by_selection()
        {
            var me = CommsSteps.SignIn(host, 1);
            var from = CommsSteps.NewPlayer(1);
            CommsSteps.Send(from, me, "First orders");
            CommsSteps.Send(from, me, "Second orders");
            CommsSteps.Send(from, me, "Third orders");
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);

            // One from its page: gone from the list and from the server.
            host.Tap(CommsSteps.Row(host, "\"First orders\""));
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", "\"" + CommsSteps.Text(host, s => s.Text139.ToUpper()) + "\""));
            CommsSteps.Gone(host, "DispatchDetailView");
            Assert.DoesNotContain("First orders", CommsSteps.Section(host.Screen, "DispatchesPage"));
            Assert.Equal(new[] { "Third orders", "Second orders" }, CommsSteps.Inbox(me));

            // In selection mode, delete with nothing ticked only says so.
            var delete = "\"" + CommsSteps.Text(host, s => s.Setting33Text2.ToUpper()) + "\"";
            host.Tap(CommsSteps.Number(host, "DispatchesPage", "image=icn_checkmark_sm"));
            host.Tap(CommsSteps.Number(host, "DispatchesPage", delete));
            Assert.Contains("\"" + CommsSteps.Text(host, s => s.Setting34Text2) + "\"", CommsSteps.Section(host.Screen, "MessageBar"));

            // A ticked row, delete, confirm: the server deletes it and the list keeps the other.
            host.Tap(CommsSteps.Row(host, "\"Second orders\""));
            host.Tap(CommsSteps.Number(host, "DispatchesPage", delete));
            host.Tap(CommsSteps.Number(host, "ConfirmDialog", "image=btn_confirm"));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.FilteredDispatches.Count == 1, 5000));
            Assert.Equal(new[] { "Third orders" }, CommsSteps.Inbox(me));
            Assert.DoesNotContain("Second orders", CommsSteps.Section(host.Screen, "DispatchesPage"));
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_wire_message_goes_to_the_searched_player_unless_that_player_blocks_it()
        {
            var me = CommsSteps.SignIn(host, 1);
            var blocking = CommsSteps.NewPlayer(2);
            var to = CommsSteps.NewPlayer(2);
            lock (World.Sync)
            {
                blocking.Blocked.Add(me.PlayerId);
            }
            // The compose page's messaging check (MessagingViewModel.checkMessagingStatus) for the
            // player who blocks: refused, with the server's reason, which the page shows over its
            // editor and send button.
            host.OnMain(() =>
            {
                CommsSteps.CommCenter.ToPlayerId = blocking.PlayerId;
                CommsSteps.CommCenter.checkMessagingStatus();
            });
            Assert.True(host.WaitUntil(() => !CommsSteps.CommCenter.CheckingMessagingStatus, 5000));
            Assert.False(host.OnMain(() => CommsSteps.CommCenter.MessagingEnabled));
            Assert.Equal(blocking.Codename + " does not take your messages.", host.OnMain(() => CommsSteps.CommCenter.MessagingStatusText));
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);

            // Allowed: the wire's rules are accepted once, the message goes out trimmed, the
            // compose page closes and the recipient's inbox holds it, in the sender's chat colours.
            ComposeTo(to.Codename);
            Assert.True(host.OnMain(() => CommsSteps.CommCenter.MessagingEnabled));
            host.Tap(CommsSteps.Number(host, "ChatPage3", "\"" + CommsSteps.Text(host, s => s.SettingText079.ToUpper()) + "\""));
            host.Type(CommsSteps.Number(host, "ChatPage3", "PlainEditor"), "  Meet at the river  ");
            host.Tap(CommsSteps.Number(host, "ChatPage3", "\"" + CommsSteps.Text(host, s => s.Setting53Value.ToUpper()) + "\""));
            CommsSteps.Gone(host, "ChatPage3");
            Assert.Equal(SettingsStore.Instance.Setting11Text2, host.OnMain(() => CommsSteps.CommCenter.ComEventText));
            WireMessage sent;
            lock (World.Sync)
            {
                Assert.DoesNotContain(World.Dispatches, m => m.ToId == blocking.PlayerId);
                sent = World.Dispatches.Single(m => m.ToId == to.PlayerId);
            }
            Assert.Equal((me.PlayerId, "Meet at the river", (int)MessageCategoryEnum.PlayerToPlayer), (sent.FromId, sent.Body, sent.CategoryId));
            Assert.Equal(host.OnMain(() => (CommsSteps.CommCenter.SelectedForegroundColor.Value, CommsSteps.CommCenter.SelectedBackgroundColor.Value)), (sent.Foreground, sent.Background));
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void An_abusive_wire_message_is_reported_and_its_author_appeals()
        {
            var me = CommsSteps.SignIn(host, 1);
            var author = CommsSteps.NewPlayer(3);
            var abusive = CommsSteps.Send(author, me, "Your base is weak");
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);
            host.Tap(CommsSteps.Row(host, "\"Your base is weak\""));
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", "\"" + CommsSteps.Text(host, s => s.Setting69Value.ToUpper()) + "\""));

            // The report page quotes the message; sending it without a reason is refused there.
            Assert.Contains("\"Your base is weak\"", CommsSteps.Section(host.Screen, "CommCenterView"));
            var submit = "\"" + CommsSteps.Text(host, s => s.Setting15Text2.ToUpper()) + "\"";
            host.Tap(CommsSteps.Number(host, "CommCenterView", submit));
            Assert.Contains("\"" + CommsSteps.Text(host, s => s.Setting14Text2.ToUpper()) + "\"", CommsSteps.Section(host.Screen, "CommCenterView"));

            // The third reason (threat): the server records the report, takes the message out of
            // the inbox and sends its author a notice; the page closes and the player is thanked.
            host.Tap(CommsSteps.Number(host, "CommCenterView", "CheckBox", "CheckBox", "CheckBox"));
            host.Tap(CommsSteps.Number(host, "CommCenterView", submit));
            CommsSteps.Gone(host, "CommCenterView");
            Assert.Contains("\"" + CommsSteps.Text(host, s => s.Setting13Text2) + "\"", CommsSteps.Section(host.Screen, "MessageBar"));
            lock (World.Sync)
            {
                var report = World.AbuseReports.Single(r => r.MessageId == abusive.MessageId);
                Assert.Equal((me.PlayerId, author.PlayerId, (int)MessageAbuseEnum.Threat_Reported), (report.ReporterId, report.AuthorId, report.AbuseTypeId));
                Assert.True(abusive.Deleted);
            }
            CommsSteps.CloseComCenter(host);

            // The author's notice leads to the appeal page, which fetched the reported message:
            // appealed, the server marks the report and the page closes.
            CommsSteps.SignIn(host, author);
            CommsSteps.OpenComCenter(host);
            CommsSteps.OpenWire(host);
            host.Tap(CommsSteps.Row(host, "\"One of your messages was reported.\""));
            var appeal = "\"" + CommsSteps.Text(host, s => s.Setting24Text2.ToUpper()) + "\"";
            host.Tap(CommsSteps.Number(host, "DispatchDetailView", appeal));
            Assert.True(host.WaitUntil(() => CommsSteps.CommCenter.ReferencedDispatch?.MessageId == abusive.MessageId, 5000));
            Assert.Contains("\"Your base is weak\"", CommsSteps.Section(host.Screen, "MessageReportPage"));
            host.Tap(CommsSteps.Number(host, "MessageReportPage", appeal));
            CommsSteps.Gone(host, "MessageReportPage");
            Assert.Contains("\"" + CommsSteps.Text(host, s => s.Setting30Text2) + "\"", CommsSteps.Section(host.Screen, "MessageBar"));
            lock (World.Sync)
            {
                Assert.True(World.AbuseReports.Single(r => r.MessageId == abusive.MessageId).Appealed);
                Assert.Equal((int)MessageAbuseEnum.Threat_Appealed, abusive.AbuseTypeId);
            }
            CommsSteps.CloseComCenter(host);
            Assert.Empty(host.Crashes);
        }

        /// <summary>From the wire page: the player search, the codename, the result: the compose page, its messaging check done.</summary>
        private void ComposeTo(string codename)
        {
            host.Tap(CommsSteps.Number(host, "DispatchesPage", "ImageLabelRow", "image=icn_com_message"));
            host.Type(CommsSteps.Number(host, "PlayerSearchPage", "LimitedEntry"), codename);
            Assert.True(host.WaitUntil(() => host.Screen.Contains("ThemedLabel \"" + codename + "\""), 5000));
            host.Tap(CommsSteps.Row(host, "ThemedLabel \"" + codename + "\""));
            Assert.True(host.WaitUntil(() => !CommsSteps.CommCenter.CheckingMessagingStatus, 5000));
            Assert.Contains("\"" + codename + "\"", CommsSteps.Section(host.Screen, "ChatPage3"));
        }
    }

    /// <summary>The Comms tests' one started app.</summary>
    [CollectionDefinition(CommsApp.Collection)]
    public sealed class CommsCollection : ICollectionFixture<CommsApp>
    {
    }

    /// <summary>One started app for the Comms tests: a new player signed up on it, who has seen the app's walkthroughs.</summary>
    public sealed class CommsApp : IDisposable
    {
        public const string Collection = "Comms";

        public CommsApp()
        {
            App = new RunningApp(start: false);
            App.Start();
            AccountSteps.SignIn(App);
            // The sign-up's welcome in the message bar is read and closed.
            if (CommsSteps.Shown(Host.Screen, "MessageBar"))
            {
                Host.Tap(CommsSteps.Number(Host, "MessageBar", "CloseButtonView"));
            }
            Host.OnMain(() =>
            {
                AppContext.Services.Profile.Settings.DisableAnimations = true;
                // The new player's tour would put its dialogs over the Com Center's pages.
                foreach (WalkthroughFamilyEnum family in Enum.GetValues(typeof(WalkthroughFamilyEnum)))
                {
                    AppContext.Services.Profile.MarkWalkthroughCompleted(family);
                }
            });
        }

        public RunningApp App { get; }

        public DeviceHost Host => App.Host;

        public void Dispose() => App.Dispose();
    }

    /// <summary>Steps the Comms tests share: the start, players on the server, and finding things on the screen.</summary>
    internal static class CommsSteps
    {
        private static int next;

        private static World World => GameServer.Current;

        /// <summary>The Com Center's view model (read it on the main thread).</summary>
        internal static MessagingViewModel CommCenter => AppContext.GameState.CommCenter;

        /// <summary>
        /// Signs a new player of the faction in, with the app's sign-in call (the one LoginViewModel
        /// makes), on the map: what an earlier test left open is closed first (its overlays, the Com
        /// Center), and the chat hub is stopped as closing a page stops it (MapPage.OnPageDismissed),
        /// so that it connects anew as this player.
        /// </summary>
        internal static Zennorio.Server.Account SignIn(DeviceHost host, int factionId) => SignIn(host, NewPlayer(factionId));

        internal static Zennorio.Server.Account SignIn(DeviceHost host, Zennorio.Server.Account player)
        {
            host.OnMain(() => AppContext.Services.Navigation.CloseTopPopup());
            if (Shown(host.Screen, "ChatHubLayout"))
            {
                CloseComCenter(host);
            }
            host.OnMain(() => AppContext.Services.Chat.InitializeAsync());
            Assert.True(host.WaitUntil(() => CommCenter.ChatHubConnectionStatus == ChatConnectionStatusEnum.Disconnected, 5000));
            LoginResponse login = null;
            host.OnMain(() => AppContext.Api.ProfileClient.LoginJwtAsync(player.Codename, AccountSteps.Password, DateTime.UtcNow, null, null, null, response => login = response));
            Assert.True(host.WaitUntil(() => login != null && AppContext.GameState.Hud.PlayerId == player.PlayerId, 5000));
            Assert.True(login.Success);
            return player;
        }

        /// <summary>Another player, made on the server (the password is AccountSteps.Password).</summary>
        internal static Zennorio.Server.Account NewPlayer(int factionId)
        {
            lock (World.Sync)
            {
                return World.NewAccount("Peer" + Environment.ProcessId % 1000 + "x" + (++next), AccountSteps.Password, factionId);
            }
        }

        /// <summary>A player-to-player wire message, put on the server.</summary>
        internal static WireMessage Send(Zennorio.Server.Account from, Zennorio.Server.Account to, string body)
        {
            lock (World.Sync)
            {
                return World.SendDispatch(from, to, MessageCategoryEnum.PlayerToPlayer, body);
            }
        }

        /// <summary>Reads the server's state under its lock.</summary>
        internal static T Locked<T>(Func<T> read)
        {
            lock (World.Sync)
            {
                return read();
            }
        }

        /// <summary>The bodies of a player's wire inbox on the server, newest first.</summary>
        internal static List<string> Inbox(Zennorio.Server.Account account)
        {
            lock (World.Sync)
            {
                return new List<string>(World.Dispatches.Where(m => m.ToId == account.PlayerId && !m.Deleted).OrderByDescending(m => m.SentUtc).Select(m => m.Body));
            }
        }

        /// <summary>The map's COMMS side button (btn_com_notifications while the wire has unread dispatches).</summary>
        internal static void OpenComCenter(DeviceHost host)
        {
            host.Tap(host.Find("image=btn_com"));
            Assert.True(host.WaitUntil(() => !CommCenter.IsRequestingChatRooms && !CommCenter.IsRefreshingDispatches, 5000));
            host.Wait(100);
        }

        /// <summary>The map's ZONE side button: back to the map; the Com Center's pages close and its hub stops.</summary>
        internal static void CloseComCenter(DeviceHost host)
        {
            host.Tap(host.Find("image=btn_zones"));
            Gone(host, "ChatHubLayout");
        }

        /// <summary>The Com Center's wire button (its text is the unread count or the plain label): the wire page.</summary>
        internal static void OpenWire(DeviceHost host)
        {
            host.Tap(Number(host, "ChatHubLayout", Text(host, s => s.Setting35Text2.ToUpper()), "ActionButton"));
            Assert.True(host.WaitUntil(() => !CommCenter.IsRefreshingDispatches, 5000));
            host.Wait(100);
        }

        /// <summary>A text of the app's own (a hidden string: its token), read on the main thread.</summary>
        internal static string Text(DeviceHost host, Func<SettingsStore, string> text) => host.OnMain(() => text(SettingsStore.Instance));

        /// <summary>
        /// The number of the element a finger reaches: the screen is read anew, each text is looked
        /// for after the line of the one before, and the first number at or after the last is taken.
        /// </summary>
        internal static int Number(DeviceHost host, params string[] path)
        {
            var lines = host.Screen.Split('\n');
            var index = -1;
            foreach (var text in path)
            {
                index = Array.FindIndex(lines, index + 1, line => line.Contains(text, StringComparison.Ordinal));
                Assert.True(index >= 0, "Not on the screen: " + string.Join(" > ", path));
            }
            for (; index < lines.Length; index++)
            {
                var mark = lines[index].IndexOf(" #", StringComparison.Ordinal);
                if (mark >= 0)
                {
                    return int.Parse(new string(lines[index].Skip(mark + 2).TakeWhile(char.IsDigit).ToArray()));
                }
            }
            throw new InvalidOperationException("Nothing to tap after " + string.Join(" > ", path));
        }

        /// <summary>Waits until no element of the type is shown (a page closing in the background).</summary>
        internal static void Gone(DeviceHost host, string type) =>
            Assert.True(host.WaitUntil(() => !Shown(host.Screen, type), 5000), type + " is still shown.");

        /// <summary>Whether the screen shows an element of the type (a line of it that is not [hidden]).</summary>
        internal static bool Shown(string screen, string type) => screen.Split('\n').Any(line =>
        {
            var text = line.TrimStart();
            return (text == type || text.StartsWith(type + " ", StringComparison.Ordinal)) && !text.Contains("[hidden]", StringComparison.Ordinal);
        });

        /// <summary>The screen's map line once the camera is on the zone.</summary>
        internal static string Camera(WorldZone zone) =>
            "map camera=" + zone.Latitude.ToString("F5", System.Globalization.CultureInfo.InvariantCulture) + "," + zone.Longitude.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The number of the list row (or other element, by its type) that holds the first line with the text.</summary>
        internal static int Row(DeviceHost host, string text, string kind = "Row #")
        {
            var lines = host.Screen.Split('\n');
            var index = Array.FindIndex(lines, line => line.Contains(text, StringComparison.Ordinal));
            Assert.True(index >= 0, "Not on the screen: " + text);
            for (; index >= 0; index--)
            {
                var mark = lines[index].IndexOf(kind, StringComparison.Ordinal);
                if (mark >= 0)
                {
                    return int.Parse(new string(lines[index].Skip(mark + kind.Length).TakeWhile(char.IsDigit).ToArray()));
                }
            }
            throw new InvalidOperationException("No " + kind + " holds " + text);
        }

        /// <summary>The screen's lines of the first element of the type (an indented block), as text.</summary>
        internal static string Section(string screen, string type)
        {
            var lines = screen.Split('\n');
            var start = Array.FindIndex(lines, line => line.TrimStart().StartsWith(type, StringComparison.Ordinal));
            Assert.True(start >= 0, "Not on the screen: " + type);
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = start + 1;
            while (end < lines.Length && lines[end].Length - lines[end].TrimStart().Length > indent)
            {
                end++;
            }
            return string.Join("\n", lines.Skip(start).Take(end - start));
        }

        /// <summary>The first label in each row of a list section, in order.</summary>
        internal static List<string> Rows(string section)
        {
            var rows = new List<string>();
            var inRow = false;
            foreach (var line in section.Split('\n'))
            {
                if (line.Contains("Row #", StringComparison.Ordinal))
                {
                    inRow = true;
                    continue;
                }
                var quote = line.IndexOf("ThemedLabel \"", StringComparison.Ordinal);
                if (inRow && quote >= 0)
                {
                    rows.Add(line.Substring(quote + 13).TrimEnd('"'));
                    inRow = false;
                }
            }
            return rows;
        }

        /// <summary>How many of a dispatch page's action rows (icon and label) are shown.</summary>
        internal static int VisibleActions(string detail) =>
            detail.Split('\n').Count(line => line.TrimStart() == "ImageLabelRow");
    }
}
