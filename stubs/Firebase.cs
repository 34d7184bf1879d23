// Stand-in for Firebase (Xamarin.Firebase.Common, .Installations, .Messaging): Firebase,
// Firebase.Installations, Firebase.Messaging. The installation id and the messaging token are made
// on this device (random, kept in the app's data folder); no server is asked. The host delivers a
// push message with FirebaseMessagingService.Deliver, which hands it to the app's messaging service.
// Only the members the app calls, plus that entry point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        private static readonly object storeLock = new object();
        private static FirebaseApp instance;

        private FirebaseApp()
        {
        }

        public static FirebaseApp InitializeApp(Android.Content.Context context) => instance ??= new FirebaseApp();

        /// <summary>A value kept in the app's data folder under the name, made by make on first use.</summary>
        internal static string Stored(string name, Func<string> make)
        {
            var path = Path.Combine(Android.App.Application.Context.ApplicationInfo.DataDir, "firebase", name);
            lock (storeLock)
            {
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, make());
                }
                return File.ReadAllText(path);
            }
        }

        /// <summary>Random bytes as URL-safe base64 text.</summary>
        internal static string RandomText(int bytes) =>
            Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}

namespace Firebase.Installations
{
    public sealed class FirebaseInstallations : Java.Lang.Object
    {
        private FirebaseInstallations()
        {
        }

        public static FirebaseInstallations Instance { get; } = new FirebaseInstallations();

        /// <summary>This installation's id (a Java string), made once per data folder.</summary>
        public Android.Gms.Tasks.Task GetId() =>
            Android.Gms.Tasks.Task.FromResult(new Java.Lang.String(FirebaseApp.Stored("installation_id", () => FirebaseApp.RandomText(16))));
    }

    public sealed class InstallationTokenResult : Java.Lang.Object
    {
        private InstallationTokenResult()
        {
        }

        public string Token { get; }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>This device's messaging token (a Java string): the installation id and a random part.</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            var id = (string)Installations.FirebaseInstallations.Instance.GetId().Result;
            return Android.Gms.Tasks.Task.FromResult(new Java.Lang.String(FirebaseApp.Stored("messaging_token", () => id + ":" + FirebaseApp.RandomText(48))));
        }
    }

    /// <summary>The app's receiver of push messages (declared with the MESSAGING_EVENT intent filter).</summary>
    public abstract class FirebaseMessagingService : Android.Content.Context
    {
        private const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }

        /// <summary>
        /// Host: delivers a push message, on the calling thread, to a new instance of each service of
        /// the app that declares the messaging intent filter, as Android would; tells whether one did.
        /// </summary>
        public static bool Deliver(RemoteMessage message)
        {
            var services = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(LoadableTypes)
                .Where(t => t.IsSubclassOf(typeof(FirebaseMessagingService)) && !t.IsAbstract
                    && t.GetCustomAttributes<Android.App.IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)))
                .ToList();
            foreach (var service in services)
            {
                ((FirebaseMessagingService)Activator.CreateInstance(service)).OnMessageReceived(message);
            }
            return services.Count > 0;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }

    /// <summary>A push message: its data, and a notification part when it has a title or body.</summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification notification;

        /// <summary>Host: makes a message to deliver.</summary>
        public RemoteMessage(IDictionary<string, string> data, string title = null, string body = null)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            notification = title == null && body == null ? null : new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Body { get; }

            public string Title { get; }
        }
    }
}
