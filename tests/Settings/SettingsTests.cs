using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using App;
using Xamarin.Forms;
using Xunit;
using Zennorio.Client.Models.Storage;
using Zennorio.Client.Models.Svc;
using Zennorio.Device;
using Zennorio.Tests.Store;

namespace Zennorio.Tests.Settings
{
    /// <summary>
    /// Settings and the rest: the settings page from the main menu and what it opens
    /// (language, notifications, skins, account web pages, the hidden debug panel), device
    /// verification (Play Integrity refuses) and help.
    /// </summary>
    [Collection(SignedInCollection.Name)]
    public class SettingsTests
    {
        private readonly SignedInApp app;

        public SettingsTests(SignedInApp app)
        {
            this.app = app;
            app.Home();
        }

        private DeviceHost Host => app.Host;

        private static AppSettings Settings => global::App.AppContext.Services.Profile.Settings;

        private static SettingsStore Text => SettingsStore.Instance;

        private static string Quoted(string text) => "\"" + text + "\"";

        private void OpenSettings()
        {
            app.Tap("icn_menu_settingss");
            Assert.Contains("\n      SettingsPage\n", app.Overlays);
        }

        /// <summary>Taps a link or button of the settings page and returns what the app sent to other apps meanwhile.</summary>
        private Android.Content.Intent[] TapAndCollectIntents(string text)
        {
            var sent = Android.Content.Context.StartedActivities.Count;
            app.TapAfter("SettingsPage", text);
            Host.WaitUntil(() => Android.Content.Context.StartedActivities.Count > sent, 3000);
            return Android.Content.Context.StartedActivities.Skip(sent).ToArray();
        }

        private static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        [Fact]
        public void Switches_are_saved_and_simplified_launch_stays_on_while_animations_are_off()
        {
            OpenSettings();

            // Kilometres: the setting changes, is saved to the app's storage and the distances follow.
            Assert.False(app.OnMain(() => Settings.UseKilometersUOM));
            app.TapAfter(Quoted(Text.CacheEntry62Text), "Switch");
            Assert.True(app.OnMain(() => Settings.UseKilometersUOM));
            Assert.True(Host.WaitUntil(() => DistanceDisplay.UseMetric, 3000));
            Assert.Equal(SettingsStore.Strings.STR_KILOMETERS, DistanceDisplay.DistanceUnit);
            var saved = Host.OnMain(() => new AppStorage(Android.App.Application.Context).LoadSettingsAsync()).GetAwaiter().GetResult();
            Assert.True(saved.UseKilometersUOM);

            // Animations off forces simplified launch on, and it can't be turned off while they stay off.
            app.TapAfter(Quoted(Text.Setting26Value3), "Switch");
            Assert.True(app.OnMain(() => Settings.DisableAnimations));
            Assert.True(app.OnMain(() => Settings.UseSimplifiedLaunch));
            app.TapAfter(Quoted(Text.SettingText072), "Switch");
            Assert.True(app.OnMain(() => Settings.UseSimplifiedLaunch));
            Assert.Matches(Quoted(Text.SettingText072) + "\n *Switch #\\d+ on\n", app.Overlays);
            Assert.True(Host.WaitUntil(() => app.Overlays.Contains(Quoted(Text.Setting27Value3)), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_language_chosen_from_the_picker_is_kept_and_sent_to_the_server()
        {
            OpenSettings();
            var options = SettingsStore.Providers;
            var current = options.Single(option => option.Title == Text.Locale);
            var choice = options.FindIndex(option => option != current);

            // The language button shows the current language and opens the picker, a row a language.
            app.TapAfter("SettingsPage", Quoted(current.Description));
            var rows = app.Overlays.Split('\n').Where(line => line.TrimStart().StartsWith("Row #", StringComparison.Ordinal)).ToArray();
            Assert.Equal(options.Count, rows.Length);
            Host.Tap(int.Parse(rows[choice].Trim().Substring("Row #".Length).Split(' ')[0]));

            // The choice is kept on the device, sent to the server, shown on the button, and confirmed.
            Assert.DoesNotContain("SelectionLayout", app.Overlays);
            Assert.Equal(options[choice].Title, app.OnMain(() => Settings.SelectedCulture));
            Assert.True(Host.WaitUntil(() => app.Server(p => p.Culture) == options[choice].Title, 5000));
            Assert.Contains(Quoted(options[choice].Description), app.Overlays);
            Assert.True(Host.WaitUntil(() => app.Overlays.Contains(Quoted(Text.Setting54Text)), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Without_push_registration_notification_settings_offer_the_systems_settings()
        {
            // The push token is fetched only by a start with stored credentials; this session signed up.
            Assert.False(app.OnMain(() => global::App.AppContext.Services.Notifications.IsNotificationEnabled));
            OpenSettings();
            app.TapAfter("SettingsPage", Quoted(Text.SettingTwentyThreeText));

            var page = app.Overlays.Substring(app.Overlays.IndexOf("NotificationSettingsPage", StringComparison.Ordinal));
            Assert.Contains(Quoted(Text.SettingTwentySixText), page);
            Assert.DoesNotContain("Switch #", page);
            Assert.DoesNotContain(Quoted(Text.Setting38Text2), page);

            // Its settings button closes the page and opens the system's notification settings for this app.
            var sent = Android.Content.Context.StartedActivities.Count;
            app.TapAfter("NotificationSettingsPage", Quoted(Text.SettingTwentyFourText));
            var intent = Android.Content.Context.StartedActivities.Skip(sent).Single();
            Assert.Equal(Android.App.Application.Context.PackageName, intent.GetStringExtra("app_package"));
            Assert.DoesNotContain("NotificationSettingsPage", app.Overlays);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void A_skin_is_downloaded_by_name_and_an_unknown_name_shows_the_servers_answer()
        {
            // The app keeps skins in its documents folder (on Android, the app's own files folder).
            var documents = Path.Combine(Path.GetTempPath(), "zennorio-documents-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(documents);
            var before = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);
            try
            {
                OpenSettings();
                app.TapAfter("SettingsPage", Quoted(Text.Setting13Value3));
                Assert.Contains("SkinPage", app.Overlays);

                Host.Type(Host.Find("LimitedEntry"), "Sunset");
                app.TapAfter("SkinPage", Quoted(Text.Setting06Value3));
                Assert.True(Host.WaitUntil(() => app.Overlays.Contains("\"Unknown skin.\""), 5000));
                Assert.Null(app.OnMain(() => global::App.AppContext.Services.Skins.SkinDefinition));

                Host.Type(Host.Find("LimitedEntry"), "Night");
                app.TapAfter("SkinPage", Quoted(Text.Setting06Value3));
                Assert.True(Host.WaitUntil(() => Settings.SelectedSkin == "Night", 5000));
                Assert.Equal("Zennorio", app.OnMain(() => global::App.AppContext.Services.Skins.SkinDefinition.Author));
                Assert.Single(Directory.GetFiles(documents));
                Host.Wait(300);
                var page = app.Overlays.Substring(app.Overlays.IndexOf("SkinPage", StringComparison.Ordinal));
                Assert.Contains(Quoted(Text.SettingText792), page);
                Assert.Contains(Quoted(Text.SettingOneText), page);
                Assert.Empty(Host.Crashes);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", before);
                Directory.Delete(documents, true);
            }
        }

        [Fact]
        public void Account_pages_open_signed_on_with_a_fresh_token_and_public_pages_without()
        {
            OpenSettings();

            var before = app.Server(p => p.SsoToken);
            var intent = TapAndCollectIntents(Quoted(Text.Text97)).Single();
            var token = app.Server(p => p.SsoToken);
            Assert.NotEqual(before, token);
            Assert.Equal("android.intent.action.VIEW", intent.Action);
            Assert.EndsWith(token, intent.Data.ToString());
            Assert.Contains(app.Codename, intent.Data.ToString());

            intent = TapAndCollectIntents(Quoted(Text.CacheEntry52Text)).Single();
            Assert.Equal("android.intent.action.VIEW", intent.Action);
            Assert.DoesNotContain(token, intent.Data.ToString());
            Assert.Equal(token, app.Server(p => p.SsoToken));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void The_debug_panel_appears_after_the_version_tap_sequence_only()
        {
            OpenSettings();
            var debug = Text.ConfigValue372.ToUpper();
            Assert.DoesNotContain(Quoted(debug), app.Overlays);

            // The four parts of the version number, tapped in the sequence its build number picks
            // (build 0: 1 4 2 1 3 1 3 4); a wrong tap starts the sequence again.
            void TapVersion(params int[] parts) => Host.OnMain(() =>
            {
                var page = Descendants(Application.Current.MainPage).OfType<SettingsPage>().Single();
                var labels = Descendants(page).OfType<Label>()
                    .Where(label => label.GestureRecognizers.Any() && label.Parent is StackLayout row && row.Children.Count == 7).ToArray();
                Assert.Equal(4, labels.Length);
                foreach (var part in parts)
                {
                    labels[part - 1].GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
                }
            });
            Assert.Equal("0", App2.VersionBuild);
            TapVersion(1, 4, 2, 1, 3, 1, 3, 3);
            Assert.DoesNotContain(Quoted(debug), app.Overlays);
            TapVersion(1, 4, 2, 1, 3, 1, 3, 4);
            Assert.Contains(Quoted(debug), app.Overlays);

            app.TapAfter("SettingsPage", Quoted(debug));
            var report = app.OnMain(() => global::App.AppContext.Services.Logger.GetTypeCountsReport());
            Assert.Contains(Quoted(report), app.Overlays);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Device_verification_gets_the_servers_nonce_and_stops_at_play_integritys_refusal()
        {
            var verification = app.OnMain(() => new VerificationViewModel());
            System.Threading.Tasks.Task verifying = null;
            Host.OnMain(() => verifying = verification.VerifyAsync());
            Assert.True(Host.WaitUntil(() => verifying.IsCompleted, 5000));

            // The nonce came (else the status would be the no-nonce text); the token request failed,
            // so nothing was submitted, the check did not pass and may be tried again.
            Assert.False(verification.VerificationPassed);
            Assert.Equal(Text.SettingText464, verification.Status1);
            Assert.StartsWith("ApiException", verification.Status2);
            Assert.True(verification.IsVerifyEnabled);
            Assert.False(verification.UnsafeDevice);
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Help_shows_the_tutorial_overlay_and_the_menus_help_starts_the_tour()
        {
            // A new player was offered the intro after signing in.
            Assert.True(app.IntroOffered);

            // A page with help (the bank) offers its steps: its help button opens the tutorial
            // overlay at the first, the close button ends it.
            app.Tap("icn_menu_banks");
            app.TapAfter("StorePage", "image=icn_helps-");
            Assert.Contains("\n      TutorialHud\n", app.Overlays);
            Assert.Contains(Quoted(Text.SettingText66), app.Overlays);
            app.TapAfter("TutorialHud", "icn_close");
            Assert.DoesNotContain("TutorialHud", app.Overlays);
            Assert.False(app.OnMain(() => global::App.AppContext.GameState.Overlay.ShowHelp));

            // The menu's help item starts the tour; skipping its introduction offers the guide.
            app.Home();
            app.Tap("icn_menu_helps");
            Assert.Contains(Quoted(Text.ConfigValue54), app.Overlays);
            app.TapAfter("TutorialOverlay", "btn_cancel");
            Assert.True(Host.WaitUntil(() => app.Overlays.Contains(Quoted(Text.ConfigValue582)), 3000));
            Assert.Empty(Host.Crashes);
        }

        [Fact]
        public void Awards_among_a_responses_statuses_become_reward_panels_and_the_rest_message_rows()
        {
            // What every server answer does with its statuses: a medal (2000-2999) and a rank-up
            // (3000-3999) award get their own panels, the information goes to the message bar.
            Host.OnMain(() => global::App.AppContext.GameState.Overlay.DisplayResults(new List<CommandResult>
            {
                new CommandResult { MessageType = MessageTypes.Award, Code = 2004, Title = "Medal", Message = "Sharpshooter" },
                new CommandResult { MessageType = MessageTypes.Award, Code = 3002, Title = "Rank", Message = "Corporal" },
                new CommandResult { MessageType = MessageTypes.Information, Message = "Zone captured." },
            }));
            Host.Wait(300);

            var overlays = app.Overlays;
            Assert.Equal(2, Regex.Matches(overlays, "\n      MissionRewardView").Count);
            Assert.Contains("\"Sharpshooter\"", overlays);
            Assert.Contains("\"Corporal\"", overlays);
            var bar = overlays.Substring(overlays.IndexOf("MessageBar", StringComparison.Ordinal));
            Assert.Contains("\"Zone captured.\"", bar);
            Assert.DoesNotContain("Sharpshooter", bar);
            Assert.Equal(new[] { "Zone captured." }, app.OnMain(() => global::App.AppContext.GameState.Overlay.Messages.Select(m => m.Message).ToArray()));
            Assert.Empty(Host.Crashes);
        }
    }
}
