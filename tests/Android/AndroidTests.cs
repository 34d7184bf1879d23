using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using App;
using Xunit;
using Zennorio.Client.Enums;
using Zennorio.Device;
using Zennorio.Server;
using Zennorio.Tests.SyncLock;

// The folder is tests/Android; the namespace is not ".Android", which would hide the Android
// namespace of the stand-ins from every test namespace under Zennorio.Tests.
namespace Zennorio.Tests.AndroidSide
{
    /// <summary>
    /// The Android side. Push messages and tokens (Firebase), notifications and alarms, the
    /// device's position, and crash and analytics reporting (App Center), through the stand-ins the
    /// device host drives.
    /// </summary>
    [Collection(SignedInDevice.Name)]
    public class AndroidTests
    {
        private readonly SignedInApp fixture;

        public AndroidTests(SignedInApp fixture)
        {
            this.fixture = fixture;
        }

        private DeviceHost host => fixture.Host;

        private static string Key(int id) => Tokens.Of(id);

        /// <summary>A push message's data as the server sends it: title, body and the dialog action.</summary>
        private static Dictionary<string, string> Message(string title, string body, int action) => new Dictionary<string, string>
        {
            [Key(17945)] = title,
            [Key(17951)] = body,
            [Key(17938)] = Key(action),
        };

        private string Dialog()
        {
            var screen = host.Screen;
            var at = screen.IndexOf("MessageDialog", StringComparison.Ordinal);
            return at < 0 ? null : screen.Substring(at);
        }

        /// <summary>
        /// Closes the message dialog with its close button, which closes the top overlay: when the
        /// new player's tutorial has come up over the dialog meanwhile, the back button closes the rest.
        /// </summary>
        private void CloseDialog()
        {
            var screen = host.Screen;
            var dialog = screen.IndexOf("MessageDialog", StringComparison.Ordinal);
            var close = screen.IndexOf("CloseButtonView", dialog, StringComparison.Ordinal);
            var line = screen.IndexOf(" #", close, StringComparison.Ordinal);
            host.Tap(int.Parse(new string(screen.Skip(line + 2).TakeWhile(char.IsDigit).ToArray())));
            for (var i = 0; i < 3 && Dialog() != null; i++)
            {
                host.Back();
            }
            Assert.Null(Dialog());
        }

        private string[] ServerTokens()
        {
            lock (Steps.World.Sync)
            {
                return fixture.Me.PushTokens.ToArray();
            }
        }

        [Fact]
        public void Coming_back_registers_for_push_and_restores_purchases_and_a_new_token_is_sent_too()
        {
            // The map refreshes when the app comes back, and registers with Firebase (PushService):
            // the installation id and the messaging token go to the server. It also signs in
            // again (LoginViewModel), which has billing restore the purchases a little later.
            host.Sleep();
            host.Resume();
            var token = (string)(Java.Lang.String)Firebase.Messaging.FirebaseMessaging.Instance.GetToken().Result;
            // The app keeps the token it registered once the server has taken it.
            Assert.True(host.WaitUntil(() => ServerTokens().Contains(token) && global::App.AppContext.Services.Profile.Settings.LastPushToken == token, 5000));
            Assert.True(host.OnMain(() => global::App.AppContext.Services.Notifications.IsNotificationEnabled));
            Assert.True(host.OnMain(() => global::App.AppContext.Services.Notifications.IsSupported));

            // Firebase hands the messaging service a new token (PushMessageService.OnNewToken).
            host.OnMain(() => new PushMessageService().OnNewToken("renewed-" + token));
            Assert.True(host.WaitUntil(() => ServerTokens().Contains("renewed-" + token) && global::App.AppContext.Services.Profile.Settings.LastPushToken == "renewed-" + token, 5000));

            // Billing connected and found no purchases (it never pays): the store's diagnostics
            // list the steps of BillingManager.RestorePurchasesAsync.
            var store = host.OnMain(() => global::App.AppContext.GameState.Store);
            Assert.True(host.WaitUntil(() => store.StoreDiagnostics.Contains(string.Format(SettingsStore.Instance.SettingText624, 0)), 10000));
            Assert.Contains(SettingsStore.Instance.SettingText524, store.StoreDiagnostics);
            Assert.Contains(string.Format(SettingsStore.Instance.SettingText614, 0), store.StoreDiagnostics);
        }

        [Fact]
        public void A_push_message_shows_its_dialog_whose_button_runs_its_action()
        {
            // The link action: the dialog's button opens the message's address in the browser.
            var data = Message("Orders", "Hold the river", 18005);
            data[Key(18026)] = "https://example.org/orders";
            Assert.True(host.Push(data, "Orders", "Hold the river"));

            var dialog = Dialog();
            Assert.NotNull(dialog);
            Assert.Contains("\"Orders\"", dialog);
            Assert.Contains("\"Hold the river\"", dialog);
            var started = Android.Content.Context.StartedActivities.Count;
            host.Tap(host.Find("\"" + SettingsStore.Instance.SettingEightText + "\""));
            Assert.Contains(Android.Content.Context.StartedActivities.Skip(started), intent => intent.Data?.ToString() == "https://example.org/orders");
            if (Dialog() != null)
            {
                CloseDialog();
            }
        }

        [Fact]
        public void Push_messages_without_a_dialog_leave_the_screen_alone_or_set_the_notice()
        {
            // A data-only message (no notification part) shows its dialog from the data's title and body.
            Assert.True(host.Push(Message("Orders", "Data only", 17955)));
            var dialog = Dialog();
            Assert.NotNull(dialog);
            Assert.Contains("\"Data only\"", dialog);
            CloseDialog();

            // The ignored action is dropped.
            Assert.True(host.Push(Message("Ignored", "Quiet", 17965), "Ignored", "Quiet"));
            Assert.Null(Dialog());

            // An OverlayView message becomes the HUD's notice, with no dialog.
            Assert.True(host.Push(new Dictionary<string, string> { ["OverlayView"] = "Atlantis opens at noon" }, "Notice", "Atlantis"));
            Assert.Equal("Atlantis opens at noon", host.OnMain(() => global::App.AppContext.GameState.Overlay.NoticeText));
            Assert.True(host.OnMain(() => global::App.AppContext.GameState.Overlay.HasNotice));
            Assert.Null(Dialog());
            host.OnMain(() => global::App.AppContext.GameState.Overlay.ClearNotice());
        }

        [Fact]
        public void A_tapped_notification_brings_the_app_back_with_the_messages_dialog()
        {
            host.Sleep();
            // The system shows the push message; tapping it sends its data as the activity's extras
            // (MainActivity is SingleTask, so the running activity gets OnNewIntent), then resumes it.
            var intent = new Android.Content.Intent(host.Activity, typeof(Zennorio.Droid.Blue.MainActivity));
            intent.PutExtra(Key(1177328), "1");
            foreach (var pair in Message("Wire", "A new dispatch", 17955))
            {
                intent.PutExtra(pair.Key, pair.Value);
            }
            host.OnMain(() => host.Activity.PerformNewIntent(intent));
            host.Resume();

            var dialog = Dialog();
            Assert.NotNull(dialog);
            Assert.Contains("\"Wire\"", dialog);
            Assert.Contains("\"A new dispatch\"", dialog);
            CloseDialog();

            // An intent without the notification's action extra (a plain launcher start) shows nothing.
            var plain = new Android.Content.Intent(host.Activity, typeof(Zennorio.Droid.Blue.MainActivity));
            foreach (var pair in Message("Wire", "Again", 17955))
            {
                plain.PutExtra(pair.Key, pair.Value);
            }
            host.OnMain(() => host.Activity.PerformNewIntent(plain));
            host.Wait(300);
            Assert.Null(Dialog());
        }

        [Fact]
        public void A_local_alarm_shows_its_notification_only_in_the_background_and_a_tap_reopens_the_app()
        {
            var notifications = host.OnMain(() => global::App.AppContext.Services.Notifications);

            // Due while the app is on the screen: the receiver drops it.
            var before = Android.App.NotificationManager.Shown.Values.ToArray();
            host.OnMain(() => notifications.Schedule(LocalNoticationTypeEnum.BasesFull, "Bases full", "Harvest now", DateTime.Now));
            host.Wait(200);
            Assert.Empty(Android.App.AlarmManager.Alarms);
            Assert.Equal(before, Android.App.NotificationManager.Shown.Values.ToArray());

            // Due while it is in the background: the notification shows the alarm's title and text.
            host.OnMain(() => notifications.Schedule(LocalNoticationTypeEnum.ScopeFull, "Scope full", "Your scope is charged", DateTime.Now.AddMilliseconds(500)));
            Assert.Single(Android.App.AlarmManager.Alarms);
            host.Sleep();
            host.Wait(800);
            Assert.Empty(Android.App.AlarmManager.Alarms);
            var shown = Android.App.NotificationManager.Shown.Values.Single(n => !before.Contains(n));
            Assert.Equal("Scope full", shown.ContentTitle);
            Assert.Equal("Your scope is charged", shown.ContentText);

            // Tapping it brings the app back.
            host.Tap(host.Find("Notification"));
            Assert.Equal(AppState.Resumed, host.State);
        }

        [Fact]
        public void The_position_follows_the_device_only_while_the_app_is_on_the_screen()
        {
            var tracker = host.OnMain(() => global::App.AppContext.Services.Location);
            host.Gps(51.5307, -0.0796);
            Assert.True(host.WaitUntil(() => tracker.Latitude == 51.5307 && tracker.Longitude == -0.0796, 3000));

            // In the background the tracker stops listening (App2.OnSleep).
            host.Sleep();
            host.Gps(51.4707, -0.1696);
            host.Wait(300);
            Assert.Equal(51.5307, tracker.Latitude);

            // Back on the screen it takes the device's last known position.
            host.Resume();
            Assert.True(host.WaitUntil(() => tracker.Latitude == 51.4707 && tracker.Longitude == -0.1696, 3000));
        }

        [Fact]
        public void Sign_up_is_reported_to_analytics_and_an_unobserved_task_error_to_crash_reporting()
        {
            // The sign-up recorded its flags as an analytics event with the player's codename.
            Assert.Contains(Microsoft.AppCenter.Analytics.Analytics.Events,
                e => e.Name == Key(19959) && e.Properties != null && e.Properties.TryGetValue(Key(19858), out var codename) && codename == fixture.Me.Codename);

            // A task whose error nobody observes reaches MainActivity's handler, which reports it.
            var error = new InvalidOperationException("lost in the background");
            Fault(error);
            Assert.True(host.WaitUntil(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return Microsoft.AppCenter.Crashes.Crashes.Errors.Any(e => e.Error is AggregateException a && a.InnerExceptions.Contains(error));
            }, 5000));
            var report = Microsoft.AppCenter.Crashes.Crashes.Errors.Last(e => e.Error is AggregateException a && a.InnerExceptions.Contains(error));
            Assert.Equal(fixture.Me.Codename, report.Properties[Key(1177266)]);
            Assert.True(report.Properties.ContainsKey(Key(1177293)));

            // A crash report carries the codename as an attachment.
            var attachments = Microsoft.AppCenter.Crashes.Crashes.GetErrorAttachments(null).ToArray();
            Assert.Equal(3, attachments.Length);
            Assert.Contains(attachments, a => a.Text == fixture.Me.Codename || a.FileName == fixture.Me.Codename);
        }

        [Fact]
        public void Music_paused_by_a_lost_audio_focus_plays_again_when_the_focus_comes_back()
        {
            var audio = host.OnMain(() => (AudioPlayer)global::App.AppContext.Services.Animations);
            var music = typeof(AudioPlayer).GetField("musicPlayer", BindingFlags.NonPublic | BindingFlags.Instance);
            bool Playing() => host.OnMain(() => ((Android.Media.MediaPlayer)music.GetValue(audio))?.IsPlaying == true);
            var volume = host.OnMain(() => audio.Speed);
            var listener = new Zennorio.Droid.Blue.Helpers.ZennorioAudioListener(null);
            try
            {
                host.OnMain(() => audio.Speed = 1);
                Assert.True(Playing());
                host.OnMain(() => listener.OnAudioFocusChange(Android.Media.AudioFocus.LossTransient));
                Assert.False(Playing());
                host.OnMain(() => listener.OnAudioFocusChange(Android.Media.AudioFocus.Gain));
                Assert.True(Playing());
            }
            finally
            {
                host.OnMain(() => audio.Speed = volume);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Fault(Exception error) => Task.Run(() => throw error);
    }
}
