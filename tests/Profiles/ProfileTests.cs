using System;
using System.Linq;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using Zennorio.Tests.Missions;

namespace Zennorio.Tests.Profiles
{
    /// <summary>
    /// Profiles and social: the main slide-out menu, the own profile with its
    /// achievements and ranks, the recruiter code entered later, the recruit link and QR page,
    /// player search, another player's profile, the memorial launch, blocking a player's
    /// messages, inviting a player to a chat room and the signed-on web pages. The seeded world
    /// has Orrin (faction 1), Vex (faction 2) and the fallen Kestrel; the player is in faction 1.
    /// </summary>
    [Collection(SignedInApp.Collection)]
    public class ProfileTests
    {
        private readonly SignedInApp signedIn;

        public ProfileTests(SignedInApp signedIn)
        {
            this.signedIn = signedIn;
            Host.OnMain(() => global::App.AppContext.GameState.Overlay.Messages.Clear());
        }

        private DeviceHost Host => signedIn.App.Host;

        private string Codename => signedIn.Codename;

        private global::App.MapPage Map => (global::App.MapPage)Host.Page;

        private global::App.PlayerViewModel Player => Host.OnMain(() => global::App.AppContext.GameState.Profile);

        /// <summary>What the menu's profile entry does (MapPage.OpenLeftMenu): the own profile slides in.</summary>
        private void OpenOwnProfile()
        {
            Host.OnMain(() => Map.OpenLeftMenu());
            Assert.True(Host.WaitUntil(() => Steps.View<global::App.ProfileView>(Host).TranslationX == 0, 2000));
        }

        /// <summary>
        /// Another player's profile as the leaderboards and chat open it (Navigation.SelectTab: a
        /// PlayerProfilePage over the map), once the server's profile has arrived.
        /// </summary>
        private void ShowPlayer(string codename)
        {
            var id = Steps.Server(Codename, (world, player) => world.FindAccount(codename).PlayerId);
            Host.OnMain(() => global::App.AppContext.Services.Navigation.SelectTab(id));
            Assert.True(Host.WaitUntil(() => Player.SelectedPlayer.Codename == codename && !Player.RefreshingPlayer, 3000));
            Assert.Contains("\"" + codename + "\"", Steps.Section(Host, "PlayerProfilePage", last: true));
        }

        [Fact]
        public void The_menu_slides_in_and_opens_the_own_profile_with_achievements_and_ranks()
        {
            var menu = Steps.View<global::App.PlayerHudView>(Host);
            Steps.Tap(Host, "btn_menus");
            Assert.Equal(-1, Host.OnMain(() => menu.TranslationX));

            Steps.Tap(Host, "icn_profiles");

            // The menu slid away and the own profile is shown with the server's achievements.
            Assert.Equal(-global::App.App2.LayoutScale, Host.OnMain(() => menu.TranslationX));
            Assert.True(Steps.SlidIn(Host, Steps.View<global::App.ProfileView>(Host)));
            var profile = Steps.Section(Host, "    ProfileView");
            Assert.Contains("\"" + Codename + "\"", profile);
            Assert.Equal(6, profile.Split('\n').Count(l => l.Contains("Row #")));
            Assert.Contains("\"FIRST LAUNCH\"", profile);
            Assert.Contains("\"RECRUIT A PLAYER\"", profile);

            // The ranks page loads the ranks when first shown.
            var hud = Host.OnMain(() => global::App.AppContext.GameState.Hud);
            Steps.Tap(Host, "\"SETTINGTEXT039\"", "    ProfileView");
            Assert.True(Host.WaitUntil(() => hud.PlayerRanks.Count > 0, 3000));
            var ranks = Steps.Server(Codename, (world, player) => world.PlayerRanks(player).Ranks.Select(r => r.Name).ToList());
            Assert.Equal(ranks, Host.OnMain(() => hud.PlayerRanks.Select(r => r.Name).ToList()));
            Assert.Contains("\"" + ranks.Last().ToUpperInvariant() + "\"", Steps.Section(Host, "    ProfileView"));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_recruiter_code_entered_later_is_checked_and_saved_once()
        {
            OpenOwnProfile();
            Steps.Tap(Host, "\"S-34242\"", "    ProfileView");
            var recruiting = Steps.Section(Host, "    ProfileView");
            Assert.Contains("LimitedEntry #", recruiting);

            // A recruiter of another faction is refused: the server says why, the entry stays.
            Host.Type(Steps.Number(Host, "LimitedEntry", "    ProfileView"), "Vex");
            Steps.Tap(Host, "\"SETTING38TEXT2\"", "    ProfileView");
            Assert.True(Host.WaitUntil(() => Steps.Messages(Host).Contains("The recruiter is in another faction."), 3000));
            Assert.Contains("LimitedEntry #", Steps.Section(Host, "    ProfileView"));
            Assert.Equal(0, Steps.Server(Codename, (w, p) => p.RecruiterId));

            // A recruiter of the own faction is saved, rewarded, and shown instead of the entry.
            var orrin = Steps.Server(Codename, (w, p) => (w.FindAccount("Orrin").PlayerId, w.FindAccount("Orrin").Cubes));
            Host.Type(Steps.Number(Host, "LimitedEntry", "    ProfileView"), "Orrin");
            Steps.Tap(Host, "\"SETTING38TEXT2\"", "    ProfileView");
            Assert.Equal(orrin.PlayerId, Steps.Server(Codename, (w, p) => p.RecruiterId));
            Assert.Equal(orrin.Cubes + 1, Steps.Server(Codename, (w, p) => w.FindAccount("Orrin").Cubes));
            recruiting = Steps.Section(Host, "    ProfileView");
            Assert.DoesNotContain("LimitedEntry #", recruiting);
            Assert.Contains("\"Orrin\"", recruiting);
            Assert.False(Host.OnMain(() => global::App.AppContext.GameState.Hud.ShowEnterRecruiter));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void The_recruit_link_opens_signed_on_and_the_QR_page_shows_the_players_code()
        {
            OpenOwnProfile();
            Steps.Tap(Host, "\"S-34242\"", "    ProfileView");
            var browsed = Steps.Browsed().Count;

            Steps.Tap(Host, "icn_share_circles", "    ProfileView");

            // The browser gets the recruit page for the player, signed on with the server's token.
            Assert.True(Host.WaitUntil(() => Steps.Browsed().Count > browsed, 3000));
            var link = Steps.Browsed().Last();
            Assert.Contains(Uri.EscapeDataString(Codename), link);
            Assert.EndsWith(Steps.Server(Codename, (w, p) => p.SsoToken), link);

            // The layout page shows the player's QR code picture.
            Steps.Tap(Host, "\"S-130924\"", "    ProfileView");
            var page = Steps.Section(Host, "HudLayout");
            Assert.Contains("image=" + Host.ServerAddress + Codename + "_QR.png", page);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Search_finds_players_and_opens_another_players_profile()
        {
            Steps.Tap(Host, "btn_menus");
            Steps.Tap(Host, "icn_menu_searchs");
            Host.Type(Steps.Number(Host, "LimitedEntry", "ProfileSearchPanel"), "e");
            Steps.Tap(Host, "btn_sends", "ProfileSearchPanel");

            // The server's matches are listed (codenames with an "e").
            var found = Steps.Section(Host, "ProfileSearchPanel");
            Assert.Contains("\"Vex\"", found);
            Assert.Contains("\"Kestrel\"", found);
            Assert.DoesNotContain("\"Orrin\"", found);

            Steps.TapRow(Host, "Vex");

            // Vex's profile: the server's level and rank, the actions for a living player, and
            // the achievements once their page is shown.
            Assert.True(Host.WaitUntil(() => Player.SelectedPlayer.Codename == "Vex" && !Player.RefreshingPlayer, 3000));
            var profile = Steps.Section(Host, "PlayerProfilePage", last: true);
            var vex = Steps.Server(Codename, (world, player) => world.Profile(world.FindAccount("Vex")));
            Assert.Contains("\"" + vex.Level + "\"", profile);
            Assert.Contains("\"" + vex.RankName + "\"", profile);
            Assert.Contains("icn_com_message_sms", profile);
            Steps.Tap(Host, "\"S-45764\"", "PlayerProfilePage", last: true);
            Assert.True(Host.WaitUntil(() => Player.Achievements.Count == 6, 3000));
            Assert.Contains("\"FIRST LAUNCH\"", Steps.Section(Host, "PlayerProfilePage", last: true));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_fallen_players_memorial_takes_a_salute_launch_and_opens_the_memorial_page()
        {
            ShowPlayer("Kestrel");
            var profile = Steps.Section(Host, "PlayerProfilePage", last: true);
            Assert.DoesNotContain("icn_com_message_sms", profile);

            // The launch button salutes the fallen player: the server counts it (a success shows no message).
            Steps.Tap(Host, "\"s-144010\"", "PlayerProfilePage", last: true);
            Assert.True(Host.WaitUntil(() => !Player.IsLaunching, 3000));
            Assert.Equal(1, Steps.Server(Codename, (w, p) => w.FindAccount("Kestrel").MemorialLaunches));

            // The memorial page opens in the browser, signed on.
            var browsed = Steps.Browsed().Count;
            Steps.Tap(Host, "\"s-144046\"", "PlayerProfilePage", last: true);
            Assert.True(Host.WaitUntil(() => Steps.Browsed().Count > browsed, 3000));
            Assert.Contains("Kestrel", Uri.UnescapeDataString(Steps.Browsed().Last()));

            // A living player has no memorial: the server refuses a salute.
            Host.OnMain(() => Player.ApplyPlayerProfile(new Zennorio.Client.Models.Svc.PlayerProfile { Codename = "Vex" }));
            Host.OnMain(() => Player.Launch());
            Assert.True(Host.WaitUntil(() => Steps.Messages(Host).Contains("Vex has no memorial."), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Messages_from_a_player_are_blocked_and_unblocked()
        {
            ShowPlayer("Vex");
            var vexId = Steps.Server(Codename, (w, p) => w.FindAccount("Vex").PlayerId);
            var messaging = Host.OnMain(() => global::App.AppContext.GameState.CommCenter);

            // The first tap asks the server whether messaging is allowed; the next ones block and unblock.
            Steps.Tap(Host, "btn_cancels", "PlayerProfilePage", last: true);
            Assert.True(Host.OnMain(() => messaging.MessagingEnabled));
            Steps.Tap(Host, "btn_cancels", "PlayerProfilePage", last: true);
            Assert.Contains(vexId, Steps.Server(Codename, (w, p) => p.Blocked.ToList()));
            Assert.False(Host.OnMain(() => messaging.MessagingEnabled));
            Assert.Contains("\"SETTING42TEXT2\"", Steps.Section(Host, "PlayerProfilePage", last: true));

            Steps.Tap(Host, "btn_cancels", "PlayerProfilePage", last: true);
            Assert.DoesNotContain(vexId, Steps.Server(Codename, (w, p) => p.Blocked.ToList()));
            Assert.True(Host.OnMain(() => messaging.MessagingEnabled));
            Assert.Equal(new[] { "Vex is unblocked.", "Vex is blocked." }, Steps.Messages(Host).Take(2));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_player_is_invited_to_a_room_the_player_moderates()
        {
            ShowPlayer("Vex");

            // With no room to invite to, the page says so and offers the web page that makes one.
            Steps.Tap(Host, "icn_signals", "PlayerProfilePage", last: true);
            var page = Steps.Section(Host, "        ProfilePage", last: true);
            Assert.Contains("\"ConfigValue21\"", page);
            Assert.Contains("AnimatedTapView #", page);

            // Once the player moderates Thames Ops, the room can be picked and the invite sent.
            Steps.Server(Codename, (world, player) => world.Rooms.First(r => r.Name == "Thames Ops").Members[player.PlayerId] = ChatRoomStatusEnum.Moderator);
            Steps.Tap(Host, "icn_signals", "PlayerProfilePage", last: true);
            Steps.Tap(Host, "Grid #", "        ProfilePage", last: true);
            Steps.Tap(Host, "Row #", "SelectionLayout");
            Assert.Contains("\"Thames Ops\"", Steps.Section(Host, "        ProfilePage", last: true));
            Steps.Tap(Host, "btn_confirms", "        ProfilePage", last: true);
            System.IO.File.WriteAllText("/tmp/w3h-inv.txt", Host.Screen + string.Join("|", Steps.Messages(Host)) + Host.OnMain(() => global::App.AppContext.GameState.CommCenter.InviteMessage));

            Assert.Equal(ChatRoomStatusEnum.Invited, Steps.Server(Codename, (world, player) =>
                world.Rooms.First(r => r.Name == "Thames Ops").Members[world.FindAccount("Vex").PlayerId]));
            Assert.True(Host.OnMain(() => global::App.AppContext.GameState.CommCenter.InviteSuccess));
            Assert.Contains("\"Vex is invited.\"", Steps.Section(Host, "        ProfilePage", last: true));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void The_portal_and_the_sync_location_pages_open_signed_on()
        {
            var browsed = Steps.Browsed().Count;
            Steps.Tap(Host, "btn_menus");
            Steps.Tap(Host, "icn_menu_portals");
            Assert.True(Host.WaitUntil(() => Steps.Browsed().Count > browsed, 3000));
            Assert.StartsWith(Host.ServerAddress, Steps.Browsed().Last());
            Assert.EndsWith(Steps.Server(Codename, (w, p) => p.SsoToken), Steps.Browsed().Last());

            ShowPlayer("Vex");
            Steps.Tap(Host, "\"S-35042\"", "PlayerProfilePage", last: true);
            Assert.True(Host.WaitUntil(() => Steps.Browsed().Count > browsed + 1, 3000));
            Assert.Contains("Vex", Uri.UnescapeDataString(Steps.Browsed().Last()));
            Assert.Empty(Host.Crashes);
        }
    }
}
