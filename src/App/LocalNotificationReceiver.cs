/*
 * Connects the app's notification interface to Android. PushService gets a Firebase installation
 * ID and messaging token, sends them to the server together once both are known, and saves a
 * successful registration in the profile settings. It also creates the app's notification
 * channels, sets alarms that broadcast to LocalNotificationReceiver at a wall-clock time, and
 * posts notifications that open the main activity. LocalNotificationReceiver reads the title and
 * body that the alarm carried and asks the PushService held by AppContext to post them, but only
 * when the process is not in the foreground. Registration starts from CancelAll, which runs the
 * asynchronous Registrieren on the thread pool without awaiting it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Extensions;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using Firebase;
using Firebase.Installations;
using Firebase.Messaging;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class PushService : ILocalNotifications
    {
        /// <summary>
        /// Messaging token from the latest ShowNow call with a non-empty value. It is also saved as
        /// LastPushToken after the server accepts a registration.
        /// </summary>
        private string pushToken;
        /// <summary>
        /// Installation ID set by CancelPending. While it is null, ShowNow only marks the token as
        /// pending and does not register.
        /// </summary>
        private string installationId;
        private Android.App.Activity activity;
        /// <summary>
        /// Set at the end of Registrieren after the channels are created. If a run throws before
        /// that point, this stays false and a later call tries again.
        /// </summary>
        private bool isRegistered;
        /// <summary>
        /// True when a token arrived before the installation ID. CancelPending clears it and
        /// performs the deferred registration.
        /// </summary>
        private bool isTokenPending;
        private bool isSupported;

        public PushService(Android.App.Activity activity)
        {
            this.activity = activity;
        }

        public void ResetNotifications()
        {

        }

        public bool IsPermitted
        {
            get
            {
                return false;
            }
        }

        public bool IsNotificationEnabled
        {
            get
            {
                // Both identifiers must be non-empty. This does not require that the server
                // accepted them.
                return !string.IsNullOrEmpty(this.pushToken) && !string.IsNullOrEmpty(this.installationId);
            }
        }

        public void CheckPermission()
        {
            try
            {
                // The intent action and the first extra key come from the string table. NewTask
                // lets the screen start outside the current task.
                var intent = new Android.Content.Intent(StringTable.GetString(1171202));
                intent.AddFlags(ActivityFlags.NewTask);
                intent.PutExtra(StringTable.GetString(1171263), Android.App.Application.Context.PackageName);
                intent.PutExtra("app_package", Android.App.Application.Context.PackageName);
                intent.PutExtra("app_uid", Application.Context.ApplicationInfo.Uid);
                activity.StartActivity(intent);
            } catch (Exception)
            {
                // Any failure here is swallowed, such as no activity handling the action. The
                // debugger stops only when one is attached.
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        public void CancelAll()
        {
            // Starts registration on the thread pool and discards the task, so the caller returns
            // at once. Exceptions stay inside Registrieren's own catch.
            var direction = Task.Run(Registrieren);
        }

        public bool CheckRequirements(bool enabled, List<int> types)
        {
            return false;
        }

        private bool IsPlayServicesAvailable()
        {
            try
            {
                // Only ConnectionResult.Success counts as available. Any other code, whether the
                // user can resolve it or not, returns false without prompting.
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(activity);

                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        if (Debugger.IsAttached)
                            Debugger.Break();
                    }

                    return false;
                }
                else
                    return true;
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                return false;
            }
        }

        public void CancelPending(string id)
        {
            // Null or empty IDs are ignored and leave any earlier ID in place.
            if (string.IsNullOrEmpty(id))
                return;

            this.installationId = id;

            // With no waiting token there is nothing to send yet. ShowNow registers when its token
            // arrives.
            if (!isTokenPending)
                return;

            // Cleared before the call so that a second ID does not trigger another registration
            // for the same token.
            isTokenPending = false;

            AppContext.Api.FortClient.RegisterNotifications(this.installationId, this.pushToken, null, false, AppContext.Services.Profile.Settings?.SelectedCulture, OnPushTokenUpdated);
        }

        public void ShowNow(string token)
        {
            if (string.IsNullOrEmpty(token))
                return;

            this.pushToken = token;

            // Only a null ID defers the registration. CancelPending never stores an empty ID, so
            // null means no ID has arrived yet.
            if (this.installationId == null)
            {
                isTokenPending = true;
                return;
            }

            // Sends the ID, the token and the profile's selected culture, which is null when
            // Settings is null. OnPushTokenUpdated receives the reply.
            AppContext.Api.FortClient.RegisterNotifications(this.installationId, this.pushToken, null, false, AppContext.Services.Profile.Settings?.SelectedCulture, OnPushTokenUpdated);
        }

        private void OnPushTokenUpdated(ResponseBase response)
        {
            // A failed response changes nothing, so IsSupported and the saved token keep their
            // previous values.
            if (response.Success)
            {
                IsSupported = true;

                AppContext.Services.Profile.Settings.LastPushTokenSaveEpoch = DateTimeHelper.ToUnixSeconds(DateTime.UtcNow);
                AppContext.Services.Profile.Settings.LastPushToken = pushToken;

                AppContext.Services.Profile.ClearFormations();
            }
        }

        /// <summary>
        /// Create Notification
        /// </summary>
        public void Schedule(LocalNoticationTypeEnum type, string title, string message, DateTime fireTime)
        {
            try
            {
                // Explicit intent to LocalNotificationReceiver. The message and title extras use
                // the same table keys that OnReceive reads back.
                Android.Content.Intent myIntent = new Android.Content.Intent(Android.App.Application.Context, typeof(LocalNotificationReceiver));
                myIntent.PutExtra(StringTable.GetString(1170709), message);
                myIntent.PutExtra(StringTable.GetString(1170700), title);

                // Example: a type with value 1001 gives num 1 and gets the PAYLOAD extra, while
                // 1002 gives 2 and does not.
                int num = ((int)type) - 1000;

                if (num >= 0 && num <= 1)
                    myIntent.PutExtra("payload".ToUpper(), "default");

                // From Android 12 on, a PendingIntent must declare its mutability. UpdateCurrent
                // replaces the extras of an existing matching intent.
                PendingIntentFlags piFlags = Build.VERSION.SdkInt >= BuildVersionCodes.S ?
                    PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable :
                    PendingIntentFlags.UpdateCurrent;

                // The type's value is the request code, so each type has a single alarm slot.
                // Scheduling the same type again replaces the earlier alarm and its text.
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context,
                    (int)type, myIntent, piFlags);

                AlarmManager manager = (AlarmManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1171349));

                long timeInMillis = FromDateTimeToEpoch(fireTime);

                // RtcWakeup takes wall-clock milliseconds since the Unix epoch and wakes the
                // device.
                manager.Set(AlarmType.RtcWakeup, timeInMillis, pendingIntent);
            } catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        /// <summary>
        /// Returns milliseconds since the Unix epoch in UTC. It shifts the value back by the
        /// 62135596800 seconds between DateTime.MinValue and the epoch, then divides the remaining
        /// ticks by 10000.
        /// </summary>
        private long FromDateTimeToEpoch(DateTime dateTime)
        {
            TimeSpan toEpoch = new DateTime(1970, 1, 1) - DateTime.MinValue;

            double epochSeconds = toEpoch.TotalSeconds;

            // Utc values pass through unchanged, while Local and Unspecified values are treated as
            // local time. Example: one second past the epoch in UTC becomes DateTime.MinValue plus
            // one second, which is 10,000,000 ticks, or 1000 ms.
            DateTime dt_UTC = TimeZoneInfo.ConvertTimeToUtc(dateTime);

            // Times before the epoch would fall below DateTime.MinValue and throw. Schedule's
            // catch absorbs that exception.
            DateTime adjustedDt = dt_UTC.AddSeconds(-epochSeconds);

            long ticks = adjustedDt.Ticks / TimeSpan.TicksPerMillisecond;

            return ticks;
        }

        public void RequestPermission()
        {

        }

        public bool IsSupported
        {
            get
            {
                return isSupported;
            }
            private set
            {
                isSupported = value;
            }
        }

        private async Task Registrieren()
        {
            try
            {
                // Does nothing once registered or when Play Services are missing. In the second
                // case isRegistered stays false.
                if (!this.isRegistered && IsPlayServicesAvailable())
                {
                    // Without credentials (offline) no token is requested, but channels are still
                    // created and the instance is marked registered. As a result, tokens are not
                    // fetched by later calls on this instance.
                    if (AppContext.Api.IsConnected)
                    {
                        // Firebase must be initialised before the installation and messaging
                        // instances are used.
                        FirebaseApp.InitializeApp(this.activity);

                        var result = await FirebaseInstallations.Instance.GetId();
                        if (result != null)
                        {
                            var installationsIid = (string)result;

                            // The ID is fetched first so CancelPending can store it. The ShowNow
                            // call below can then register straight away instead of deferring.
                            this.CancelPending(installationsIid);
                        }

                        var resultToken = await FirebaseMessaging.Instance.GetToken();
                        if (resultToken != null)
                        {
                            var messagingToken = (string)resultToken;

                            this.ShowNow(messagingToken);
                        }
                    }

                    CreateNotificationChannels();

                    isRegistered = true;
                }

            } catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        private void CreateNotificationChannels()
        {
            try
            {
                // Channels exist only from Android 8.0 (API 26) on.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    NotificationManager notificationManager = (NotificationManager)Android.App.
                        Application.Context.GetSystemService(StringTable.GetString(1171371));

                    // Creates six channels. Each takes its ID from the string table and its name
                    // and description from SettingsStore.
                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1171366), SettingsStore.Instance.SettingTwentyOneText,
                        SettingsStore.Instance.SettingTwentyText);

                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1170487), SettingsStore.Instance.SettingSeventeenText,
                        SettingsStore.Instance.SettingSixteenText);

                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1171452), SettingsStore.Instance.SettingElevenText,
                        SettingsStore.Instance.SettingTenText);

                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1170450), SettingsStore.Instance.SettingNineteenText,
                        SettingsStore.Instance.SettingEighteenText);

                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1171416), SettingsStore.Instance.SettingFifteenText,
                        SettingsStore.Instance.SettingFourteenText);

                    this.CreateNotificationChannel(notificationManager, StringTable.GetString(1170538), SettingsStore.Instance.SettingThirteenText,
                        SettingsStore.Instance.SettingTwelveText);
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        /// <summary>
        ///  CreateNotificationChannel(NotificationManager notificationManager, String channelId, String channelName, String channelDescription)
        /// </summary>
        private void CreateNotificationChannel(NotificationManager manager, string channelId, string channelName, string channelDescription)
        {
            // Repeats the caller's version check so the method can also be called on its own.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            // The sound is a raw resource, addressed by its numeric ID inside the app's own
            // package.
            Android.Net.Uri soundUri = Android.Net.Uri.Parse("android.resource://"
                + Android.App.Application.Context.PackageName + "/"
                + 2131623951.ToString());

            Android.Media.AudioAttributes audioAttributes = new global::Android.Media.AudioAttributes.Builder()
                .SetContentType(Android.Media.AudioContentType.Sonification)
                .SetUsage(Android.Media.AudioUsageKind.Notification)
                .Build();

            // The name is wrapped as a Java string because the channel constructor takes a Java
            // character sequence.
            Java.Lang.String mChannelName = new Java.Lang.String(channelName);

            Android.App.NotificationChannel notificationChannel = new Android.App.NotificationChannel(channelId, mChannelName, Android.App.NotificationImportance.Max)
            {
                Description = channelDescription,
                LockscreenVisibility = Android.App.NotificationVisibility.Public
            };

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                notificationChannel.SetAllowBubbles(true);
            }
            notificationChannel.SetShowBadge(true);
            notificationChannel.EnableLights(true);
            notificationChannel.LightColor = (int)Android.Graphics.Color.Black;
            notificationChannel.SetVibrationPattern(new long[] { 500, 500, 1000 });
            notificationChannel.EnableVibration(true);

            notificationChannel.SetSound(soundUri, audioAttributes);

            // Android keeps a channel's sound, vibration and lights from its first creation. Later
            // calls with the same ID only update the name and description.
            manager.CreateNotificationChannel(notificationChannel);
        }

        public void ShowNotification(int notificationId, string title, string message)
        {
            try
            {
                // Tapping the notification opens MainActivity with the title and message as
                // extras.
                var intent = new Intent(Application.Context, typeof(Zennorio.Droid.Blue.MainActivity));

                intent.PutExtra("message", message);
                intent.PutExtra("title", title);

                PendingIntentFlags piFlags;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                    piFlags = PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable;
                else
                    piFlags = PendingIntentFlags.UpdateCurrent;

                // The notification ID is also the request code. Notifications that share an ID
                // therefore share one PendingIntent, and UpdateCurrent overwrites its extras.
                var pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, notificationId, intent, piFlags);

                Android.Net.Uri soundUri = Android.Net.Uri.Parse("android.resource://"
                    + Android.App.Application.Context.PackageName + "/"
                    + 2131623951.ToString());

                // On Android 8.0 and later the notification appears only if a channel with this
                // table ID exists, for example one made by CreateNotificationChannels. The sound,
                // vibration, lights and priority set here apply to older versions.
                var notification = new AndroidX.Core.App.NotificationCompat.Builder(Android.App.Application.Context, StringTable.GetString(1170629))
                    .SetVisibility(NotificationCompat.VisibilityPublic)
                    .SetCategory(StringTable.GetString(1170662))
                    .SetStyle(new NotificationCompat.BigTextStyle())
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle(title)
                    .SetContentText(message)
                    .SetSmallIcon(2131165794)
                    .SetDefaults((int)(NotificationDefaults.Sound | NotificationDefaults.Vibrate))
                    .SetSound(soundUri)
                    .SetVibrate(new long[] { 500, 500, 1000 })
                    .SetLights((int)Android.Graphics.Color.Blue, 500, 5000)
                    .SetPriority(NotificationCompat.PriorityMax);
                var finalNotification = notification.Build();

                NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1170592));
                // Posting with an ID that is already shown replaces that notification.
                notificationManager.Notify(notificationId, finalNotification);
            } catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        public void SyncSettings(bool enabled, List<int> types, ResultCallback<ResponseBase> callback)
        {
           
        }

        /// <summary>
        /// CancelAllPendingNotifications
        /// </summary>
        public void Register()
        {
            try
            {
                NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(StringTable.GetString(1170673));
                // Removes notifications the app has already posted. Alarms set through Schedule
                // stay scheduled.
                notificationManager.CancelAll();
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }
    }

    /// <summary>
    /// Alarm Broadcast Receiver
    /// </summary>
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class LocalNotificationReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent != null)
                {
                    var bundle = intent.Extras;

                    if (bundle != null)
                    {
                        var title = intent.GetStringExtra(StringTable.GetString(1170700));

                        int notificationId = 0;

                        // Schedule does not put this extra, so for its alarms noteId is null and
                        // TryParse leaves 0. Every such notification then uses ID 0 and replaces
                        // the previous one.
                        string noteId = intent.GetStringExtra(StringTable.GetString(1170690));

                        int.TryParse(noteId, out notificationId);

                        var body = intent.GetStringExtra(StringTable.GetString(1170709));

                        // The notification is shown only while the process is not in the
                        // foreground. The cast throws if the registered service is not a
                        // PushService, and the catch below handles it.
                        if (this.IsInBackground())
                            ((PushService)AppContext.Services.Notifications).ShowNotification(notificationId, title, body);
                    }
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        private bool IsInBackground()
        {
            try
            {
                ActivityManager.RunningAppProcessInfo myProcess = new ActivityManager.RunningAppProcessInfo();

                ActivityManager.GetMyMemoryState(myProcess);

                // Any importance other than Foreground counts as background.
                return myProcess.Importance != Importance.Foreground;
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            // Reached only after an exception, so a failed check shows no notification.
            return false;
        }
    }
}
