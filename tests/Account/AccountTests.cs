using System;
using System.Linq;
using System.Text.RegularExpressions;
using App;
using Xunit;
using Zennorio.Device;
using Zennorio.Server;
using AppContext = App.AppContext;

namespace Zennorio.Tests.Account
{
    /// <summary>
    /// The account jobs through the program as it is joined: the welcome
    /// overlay a new device shows, its tour, the faction and registration pages, the sign-in page,
    /// the stored-credential sign-in when the app resumes, and the back key.
    /// </summary>
    public class AccountTests : IDisposable
    {
        private readonly RunningApp app = new RunningApp(start: false);

        public AccountTests()
        {
            app.Start();
        }

        private DeviceHost host => app.Host;

        private static World World => GameServer.Current;

        public void Dispose() => app.Dispose();

        [Fact]
        public void A_new_player_takes_the_tour_picks_a_faction_and_signs_up()
        {
            host.Gps(World.OriginLatitude, World.OriginLongitude);
            AnimationsOff();
            host.Tap(Number("AnimatedGrid", Text(s => s.Setting56Text3.ToUpper())));
            StepThroughTour();

            // The tour checked the zone the device stands in; its card recommends a faction, and the
            // player looks at the factions instead. Legion is picked and enlisted (the enlist button
            // names the faction shown).
            Assert.Equal(World.ZoneAt(World.OriginLatitude, World.OriginLongitude).Name, host.OnMain(() => AppContext.GameState.Registration2.CurrentZoneName));
            host.Tap(Number("AnimatedGrid", Text(s => s.Setting62Text3.ToUpper())));
            host.Tap(Number("FactionSelectionPage", "image=icn_l_sm_lg"));
            host.Tap(Number("FactionSelectionPage", Text(s => s.SettingValue48.ToUpper())));

            // The sign-up page offers the codename the zone check suggested, with the faction picked.
            var page = Section(host.Screen, "RegistrationPage3");
            Assert.Contains("\"" + host.OnMain(() => AppContext.GameState.Registration2.SuggestedCodename) + "\"", page);
            Assert.Contains("image=icn_l_sm_lg", page);

            // Its terms link opens the terms page on the game's site.
            var opened = Android.Content.Context.StartedActivities.Count;
            host.Tap(Number("RegistrationPage3", Text(s => s.CacheEntry52Text)));
            Assert.Equal(host.ServerAddress + "s-17260", Android.Content.Context.StartedActivities.Skip(opened).Single().Data.ToString());

            // A codename of one's own: on to the form. A taken one is refused by the server, and the
            // form says so at the codename; nothing is made.
            host.Tap(Number("RegistrationPage3", Text(s => s.Setting24Text.ToUpper())));
            var accounts = World.Accounts.Count;
            Type("RegistrationPage2", 0, "Orrin");
            Type("RegistrationPage2", 1, "secret1");
            Type("RegistrationPage2", 2, "secret1");
            host.Tap(Number("RegistrationPage2", "CheckBox"));
            host.Tap(Number("RegistrationPage2", "AnimatedImageButton"));
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"That codename is taken.\""), 5000));
            Assert.Contains("\"" + Text(s => s.SettingValue15) + "\"", Section(host.Screen, "RegistrationPage2"));
            Assert.Equal(accounts, World.Accounts.Count);

            // A free one: the account is made with the faction picked; the overlay goes and the HUD
            // shows the new player.
            Type("RegistrationPage2", 0, "Newcomer7");
            host.Tap(Number("RegistrationPage2", "AnimatedImageButton"));
            Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.IsAuthenticated, 5000));
            Assert.Equal("Newcomer7", host.OnMain(() => AppContext.GameState.Hud.Codename));
            Assert.Equal("Newcomer7", host.OnMain(() => AppContext.Services.Profile.Settings.Username));
            var account = World.FindAccount("Newcomer7");
            Assert.Equal("secret1", account.Password);
            Assert.Equal(1, account.FactionId);
            Assert.True(host.WaitUntil(() => !host.Screen.Contains("OverlayLayer"), 2000));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_referral_code_is_checked_on_the_server_and_signs_the_recruit_up_in_the_recruiters_faction()
        {
            // A seeded player recruits (his codename is his code).
            var recruiter = World.FindAccount("Vex");
            AnimationsOff();
            host.Tap(Number("AnimatedGrid", Text(s => s.Setting57Text3.ToUpper())));

            // A code the server doesn't know (typed, then the keyboard's done): its message is shown
            // and nothing is fixed.
            host.Type(Number("AnimatedGrid", "LimitedEntry"), "Nobody7");
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"That referral code is not valid.\""), 5000));
            Assert.False(host.OnMain(() => AppContext.GameState.Registration2.FactionIsLocked));

            // The recruiter's code: accepted, and his faction is fixed for the sign-up.
            host.Type(Number("AnimatedGrid", "LimitedEntry"), recruiter.Codename);
            Assert.True(host.WaitUntil(() => AppContext.GameState.Registration2.FactionIsLocked, 5000));
            Assert.Equal(recruiter.FactionId, host.OnMain(() => AppContext.GameState.Registration2.SelectedFaction));

            // Signing up (what the sign-up form's button runs, past the tour the other test takes):
            // the account is made in the recruiter's faction, with the recruiter.
            host.OnMain(() =>
            {
                var form = AppContext.GameState.Registration2;
                form.Codename = "Recruit8";
                form.Password = form.Confirm = "secret1";
                form.AgeVerified = form.TermsOfServiceVerified = true;
                _ = form.RegisterAsync();
            });
            Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.IsAuthenticated, 5000));
            var account = World.FindAccount("Recruit8");
            Assert.Equal(recruiter.FactionId, account.FactionId);
            Assert.Equal(recruiter.PlayerId, account.RecruiterId);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Stored_credentials_sign_the_player_in_again_when_the_app_resumes()
        {
            var codename = AccountSteps.SignIn(app);

            // Resumed: the map page refreshes, shows the sign-in overlay and signs in with the
            // stored codename and password; on success the overlay goes.
            var before = DateTime.UtcNow;
            host.Sleep();
            host.Resume();
            var resumed = DateTime.UtcNow;
            Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.LastLoginDateUtc >= before && !AppContext.GameState.Login.IsAuthenticating, 5000));
            Assert.True(host.WaitUntil(() => !host.Screen.Contains(" LoginPage\n"), 2000));
            Assert.True(host.OnMain(() => AppContext.GameState.Hud.IsAuthenticated));

            // The password was changed elsewhere: at the next resume the sign-in fails, the player
            // is no longer signed in and the sign-in keeps the server's message.
            World.FindAccount(codename).Password = "changed9";
            SleepAndResumeAfterTheRefreshPause(resumed);
            Assert.True(host.WaitUntil(() => !AppContext.GameState.Hud.IsAuthenticated, 5000));
            Assert.StartsWith("Wrong codename or password.", host.OnMain(() => AppContext.GameState.Login.ErrorText));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_banned_player_is_signed_out_and_sees_the_welcome_again()
        {
            var codename = AccountSteps.SignIn(app);
            World.FindAccount(codename).Banned = true;

            // At the resume the server refuses the stored credentials as banned: the app drops them.
            host.Sleep();
            host.Resume();
            var resumed = DateTime.UtcNow;
            Assert.True(host.WaitUntil(() => AppContext.Services.Profile.Settings.Username == null, 5000));
            Assert.Null(host.OnMain(() => AppContext.Services.Profile.Settings.Password));

            // With no account stored, the next resume shows the welcome.
            SleepAndResumeAfterTheRefreshPause(resumed);
            Assert.Contains("\"" + Text(s => s.Setting58Text3.ToUpper()) + "\"", Section(host.Screen, "AnimatedGrid"));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_sign_in_page_asks_play_integrity_first_and_shows_its_refusal()
        {
            host.Tap(Number("AnimatedGrid", Text(s => s.Setting58Text3.ToUpper())));

            // Reset password: the web password page, through the sign-on route (no one is signed in,
            // so the page gets the fallback token).
            var opened = Android.Content.Context.StartedActivities.Count;
            host.Tap(Number("LoginPage2", Text(s => s.SettingValue33.ToUpper())));
            Assert.True(host.WaitUntil(() => Android.Content.Context.StartedActivities.Count > opened, 5000));
            var page = Android.Content.Context.StartedActivities.Skip(opened).Single().Data.ToString();
            Assert.StartsWith(host.ServerAddress + "s-17305", page);
            Assert.EndsWith("s-18047s-18037", page);

            // Signing in by hand asks Play Integrity for a token first; it refuses on this device, so
            // the page shows the refusal and the player stays signed out.
            host.Type(Number("LoginPage2", "placeholder=\"" + Text(s => s.Text103.ToUpper())), "Agent1");
            host.Type(Number("LoginPage2", "placeholder=\"" + Text(s => s.CacheEntry07Text.ToUpper())), AccountSteps.Password);
            host.Tap(Number("LoginPage2", "AnimatedImageButton"));
            Assert.True(host.WaitUntil(() => AppContext.GameState.Login.ErrorText == SettingsStore.Instance.SettingThirtyFiveText, 5000));
            Assert.Contains("\"" + Text(s => s.SettingThirtyFiveText) + "\"", Section(host.Screen, "LoginPage2"));
            Assert.False(host.OnMain(() => AppContext.GameState.Hud.IsAuthenticated));

            // Back closes the sign-in page; the welcome is there again.
            host.Back();
            Assert.Equal(AppState.Resumed, host.State);
            Assert.Contains("\"" + Text(s => s.Setting58Text3.ToUpper()) + "\"", Section(host.Screen, "AnimatedGrid"));
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void Back_on_the_map_asks_first_and_a_second_back_leaves_the_app()
        {
            AccountSteps.SignIn(app);

            // Back shows the leave panel; its button returns to the map.
            host.Back();
            Assert.Contains("ActionPanel", host.Screen);
            host.Tap(Number("ActionPanel", Text(s => s.Setting14Text.ToUpper())));
            Assert.DoesNotContain("ActionPanel", host.Screen);

            host.Back();
            Assert.Contains("ActionPanel", host.Screen);
            host.Back();
            Assert.Equal(AppState.Background, host.State);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_tours_skip_leads_on_to_the_faction_card()
        {
            AnimationsOff();
            host.Tap(Number("AnimatedGrid", Text(s => s.Setting56Text3.ToUpper())));

            // After the first step, the skip (the next button) shows the steps' end; the next tap
            // goes on to the faction card, as the sixth tap does.
            host.Tap(Number("AnimatedGrid", "ContentView #"));
            host.Tap(Number("AnimatedGrid", "image=btn_nexts"));
            host.Tap(Number("AnimatedGrid", "ContentView #"));
            var card = Text(s => s.ConfigValue602.ToUpper());
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"" + card + "\""), 5000), host.Screen);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void A_banned_sign_in_keeps_the_servers_message_and_the_overlays_buttons()
        {
            // Signed out by a failed sign-in at a resume (the password was changed elsewhere), with
            // the account still stored.
            var account = World.FindAccount(AccountSteps.SignIn(app));
            account.Password = "changed9";
            SleepAndResumeAfterTheRefreshPause(DateTime.UtcNow);
            Assert.True(host.WaitUntil(() => !AppContext.GameState.Hud.IsAuthenticated && !AppContext.GameState.Login.IsAuthenticating, 10000));

            // The account is banned (its password back); the sign-in overlay's retry (what its
            // button runs) signs in again and the server refuses it as banned. Once the sign-in has
            // given up, after its retry pause, the overlay keeps the server's message and its buttons.
            var failures = host.OnMain(() => AppContext.GameState.Login.LoginRetryCount);
            host.OnMain(() =>
            {
                account.Password = AccountSteps.Password;
                account.Banned = true;
                AppContext.GameState.Login.ErrorText = null;
                NavigationManager.CurrentSession.Restart(true);
            });
            Assert.True(host.WaitUntil(() => AppContext.GameState.Login.LoginRetryCount > failures && !AppContext.GameState.Login.IsAuthenticating, 15000));
            Assert.Equal("This account is banned.", host.OnMain(() => AppContext.GameState.Login.ErrorText));
            var overlay = Section(host.Screen, "LoginPage");
            Assert.Contains("\"This account is banned.\"", overlay);
            Assert.Contains("\"" + Text(s => s.Setting41Text3) + "\"", overlay);
            Assert.Empty(host.Crashes);
        }

        [Fact]
        public void The_debug_panels_switch_server_stores_the_target_and_restarts_the_sign_in()
        {
            AccountSteps.SignIn(app);
            // A few seconds after the sign-in the map offers the intro; back closes it.
            var intro = "\"" + Text(s => s.ConfigValue33) + "\"";
            Assert.True(host.WaitUntil(() => host.Screen.Contains(intro), 8000));
            host.Back();
            Assert.DoesNotContain("TutorialOverlay", host.Screen);

            // The settings page; its version's four parts tapped in the sequence build 0 picks
            // (1 4 2 1 3 1 3 4) show the debug button, which opens the debug panel.
            host.Tap(host.Find("image=icn_menu_settingss"));
            var parts = Regex.Matches(Section(host.Screen, "SettingsPage"), "ThemedLabel #(\\d+) \"s-24787")
                .Select(match => int.Parse(match.Groups[1].Value)).ToArray();
            foreach (var part in new[] { 1, 4, 2, 1, 3, 1, 3, 4 })
            {
                host.Tap(parts[part - 1]);
            }
            host.Tap(Number("SettingsPage", Text(s => s.ConfigValue372.ToUpper())));
            try
            {
                // Action 3: target 3 is stored and the map restarts, which signs in again.
                var before = DateTime.UtcNow;
                host.Tap(host.Find("\"" + Text(s => s.ConfigValue402) + "\""));
                Assert.True(host.WaitUntil(() => AppContext.GameState.Hud.LastLoginDateUtc >= before && !AppContext.GameState.Login.IsAuthenticating, 5000));
                Assert.Equal(3, host.OnMain(() => AppContext.Services.Profile.Settings.ServerTargetOverride));
                Assert.True(host.OnMain(() => AppContext.GameState.Hud.IsAuthenticated));
                // Signed in again, the map offers the intro again a few seconds later.
                Assert.True(host.WaitUntil(() => host.Screen.Contains(intro), 8000));
                Assert.Empty(host.Crashes);
            }
            finally
            {
                // The target is static: the next test's app starts at the default one again.
                host.OnMain(() => ApiClientBase.TlsLevel = 1);
            }
        }

        [Fact]
        public void The_block_page_shows_its_message()
        {
            // This device is never blocked: the page is built as App2's block branch builds it
            // (s-7292 is the token of its message, StringTable.GetString(7292)).
            host.OnMain(() => Xamarin.Forms.Application.Current.MainPage = new StatsPage { Message = "s-7292" });
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"s-7292\""), 5000), host.Screen);
            Assert.Empty(host.Crashes);
        }

        /// <summary>
        /// Turns animations off (the settings page's switch). The tour's last card waits on
        /// ScrollView.ScrollToAsync, which the platform stand-in never finishes; with animations off
        /// the tour shows each step at once and skips that wait.
        /// </summary>
        private void AnimationsOff() => host.OnMain(() => AppContext.Services.Profile.Settings.DisableAnimations = true);

        /// <summary>Taps through the tour's six steps to the faction card (seen by its button).</summary>
        private void StepThroughTour(string card = null)
        {
            for (var step = 0; step < 6; step++)
            {
                host.Tap(Number("AnimatedGrid", "ContentView #"));
            }
            card ??= Text(s => s.ConfigValue602.ToUpper());
            Assert.True(host.WaitUntil(() => host.Screen.Contains("\"" + card + "\""), 5000), host.Screen);
        }

        /// <summary>
        /// Sleep and resume once two seconds have passed since the last resume returned: the map
        /// page refreshes (and signs in again) at most once in two seconds.
        /// </summary>
        private void SleepAndResumeAfterTheRefreshPause(DateTime lastResume)
        {
            var wait = lastResume.AddMilliseconds(2100) - DateTime.UtcNow;
            if (wait > TimeSpan.Zero)
            {
                host.Wait((int)wait.TotalMilliseconds);
            }
            host.Sleep();
            host.Resume();
        }

        /// <summary>Types into the N-th entry (0-based) of a page.</summary>
        private void Type(string page, int index, string text)
        {
            var entries = Regex.Matches(Section(host.Screen, page), "LimitedEntry #(\\d+)");
            host.Type(int.Parse(entries[index].Groups[1].Value), text);
        }

        /// <summary>
        /// The number of the first element with the text, on the screen's part that starts with the
        /// page's line (or of the first numbered line after it, as DeviceHost.Find does).
        /// </summary>
        private int Number(string page, string text)
        {
            var lines = Section(host.Screen, page).Split('\n');
            var at = Array.FindIndex(lines, line => line.Contains(text, StringComparison.Ordinal) && !line.Contains("[hidden]"));
            Assert.True(at >= 0, "No " + text + " on " + page + "\n" + host.Screen);
            var numbered = lines.Skip(at).Select(line => Regex.Match(line, " #(\\d+)")).First(match => match.Success);
            return int.Parse(numbered.Groups[1].Value);
        }

        /// <summary>The screen from the page's line to the next line as little indented as it.</summary>
        private static string Section(string screen, string page)
        {
            var lines = screen.Split('\n');
            var start = Array.FindIndex(lines, line => line.Trim() == page || line.Trim().StartsWith(page + " #", StringComparison.Ordinal));
            Assert.True(start >= 0, page + " is not shown\n" + screen);
            var indent = lines[start].Length - lines[start].TrimStart().Length;
            var end = Array.FindIndex(lines, start + 1, line => line.Length > 0 && line.Length - line.TrimStart().Length <= indent);
            return string.Join("\n", lines.Skip(start).Take((end < 0 ? lines.Length : end) - start));
        }

        private string Text(Func<SettingsStore, string> text) => host.OnMain(() => text(SettingsStore.Instance));
    }
}
