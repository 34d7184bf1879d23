// Stand-in for AndroidX (Xamarin.AndroidX.Core, .Core.SplashScreen): AndroidX.Core.App,
// AndroidX.Core.Content, AndroidX.Core.SplashScreen. The user of this device grants every permission
// the app asks for. Only the members the app calls.
using System;
using System.Linq;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>Asks the user; the answer (all granted) reaches the activity on the main looper.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => AndroidX.Core.Content.ContextCompat.CheckSelfPermission(activity, p)).ToArray();
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults);
        }
    }

    public static class NotificationCompat
    {
        public const int PriorityMax = 2;
        public const int VisibilityPublic = 1;

        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
        }

        /// <summary>Builds a notification; the look, sound and light settings are not kept (nothing shows here).</summary>
        public class Builder : Java.Lang.Object
        {
            private readonly Android.App.Notification notification = new Android.App.Notification();

            public Builder(Android.Content.Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Android.App.Notification Build() => notification;

            public Builder SetCategory(string category) => this;

            public Builder SetContentIntent(Android.App.PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.ContentText = text;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.ContentTitle = title;
                return this;
            }

            public Builder SetDefaults(int defaults) => this;

            public Builder SetLights(int argb, int onMs, int offMs) => this;

            public Builder SetPriority(int priority) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetSound(Android.Net.Uri sound) => this;

            public Builder SetStyle(Style style) => this;

            public Builder SetVibrate(long[] pattern) => this;

            public Builder SetVisibility(int visibility) => this;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>Every permission is granted on this device.</summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Android.Content.Context context, string permission) =>
            Android.Content.PM.Permission.Granted;
    }
}

namespace AndroidX.Core.SplashScreen
{
    /// <summary>The start-up screen; nothing is shown, so there is nothing to hand over.</summary>
    public sealed class SplashScreen : Java.Lang.Object
    {
        private SplashScreen()
        {
        }

        public static SplashScreen InstallSplashScreen(Android.App.Activity activity) => new SplashScreen();
    }
}
