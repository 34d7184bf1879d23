// Stand-in for Mono.Android's Android.* namespaces (the Android framework), which can't be had off a
// device: the application model (Android, Android.App, Android.Content, Android.Content.PM/.Res,
// Android.OS, Android.Runtime, Android.Accounts, Android.Preferences, Android.Provider,
// Android.Telephony, Android.Net, Android.Util). Views, graphics and text are in AndroidViews.cs,
// location in AndroidLocations.cs, audio in AndroidMedia.cs. Only the members the app calls, plus the
// few a host needs to play the device's part (stubs/Device, tests); those say so.
//
// The main thread: Looper.MainLooper is a message queue. The thread that prepares it (the host, or
// Forms.Init on the thread that runs the activity) is the main thread, and messages run only while
// that thread pumps the queue (Looper.RunPending/RunFor/RunUntil). What runs, and in which order, is
// fixed by the order of posting and the due times, which keeps a text-screen host and tests
// deterministic. The main thread's SynchronizationContext posts to the same queue, so an await on
// the main thread resumes there, as on Android.
// A process ends with its main thread, and so does the work it left scheduled: each message keeps the
// main thread its work started from (flowed with the ExecutionContext through tasks, continuations,
// timers and thread-pool work; an await's continuation keeps the thread that awaited), and one from an
// earlier main thread (an app closed before a new start in the same host process) is dropped unrun.
//
// System services: the app names them by hidden strings (tokens it passes to GetSystemService), which
// this stand-in cannot read. So each system-service type here is an interface, and the device's one
// system-service object implements them all: GetSystemService hands it back whatever the name, and the
// caller's cast picks the service. Each service keeps its state in its interface's static fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Runtime
{
    /// <summary>Marks code the Android linker must keep; nothing strips code here, so it only marks.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    /// <summary>Marks a parameter whose Java int was bound as an enum; only marks.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Who owns a Java handle; there are no Java handles here.</summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}

namespace Android.OS
{
    /// <summary>Typed key/value extras (of an Intent, or saved state).</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal void Put(string key, object value) => values[key] = value;

        internal bool ContainsKey(string key) => values.ContainsKey(key);

        /// <summary>The string under the key; null when there is none or it is not a string.</summary>
        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

        public ICollection<string> KeySet() => values.Keys.ToList();
    }

    /// <summary>This device: a stand-in running Android 12 (API 31).</summary>
    public static class Build
    {
        public static string Fingerprint => "zennorio/stand-in/device:12/SP1A/1:user/release-keys";
        public static string Hardware => "stand-in";
        public static string Manufacturer => "Zennorio";
        public static string Model => "Device stand-in";

        public static class VERSION
        {
            public static string Release => "12";
            public static BuildVersionCodes SdkInt => BuildVersionCodes.S;
        }
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18,
        Lollipop = 21,
        M = 23,
        O = 26,
        Q = 29,
        S = 31,
    }

    public static class Debug
    {
        /// <summary>A process's memory use; TotalPss in kilobytes.</summary>
        public class MemoryInfo : Java.Lang.Object
        {
            public int TotalPss { get; internal set; }
        }
    }

    /// <summary>A window token.</summary>
    public interface IBinder
    {
    }

    /// <summary>The main thread's message queue (see the top of this file).</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper main = new Looper();
        private static readonly AsyncLocal<Thread> origin = new AsyncLocal<Thread>();
        private readonly object gate = new object();
        private readonly List<(long Due, Action Action, Thread From)> queue = new List<(long, Action, Thread)>();
        private readonly AutoResetEvent posted = new AutoResetEvent(false);
        private Thread thread;

        private Looper()
        {
        }

        public static Looper MainLooper => main;

        /// <summary>The calling thread's looper: the main looper on the main thread, else null.</summary>
        public static Looper MyLooper() => main.thread == Thread.CurrentThread ? main : null;

        /// <summary>
        /// Host: makes the calling thread the main thread. Preparing again from another thread moves the
        /// main thread there (a new start of the host, or another test); the earlier main thread's work
        /// is then dropped (see the top of this file).
        /// </summary>
        public static void PrepareMainLooper()
        {
            lock (main.gate)
            {
                main.thread = Thread.CurrentThread;
            }
            origin.Value = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(main, Thread.CurrentThread));
        }

        public bool IsCurrentThread => thread == Thread.CurrentThread;

        internal static long Now => Environment.TickCount64;

        /// <summary>Queues the action after those due no later than it, for the main thread the posting work started from.</summary>
        internal void Post(Action action, long delayMillis, Thread from = null)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            lock (gate)
            {
                var due = Now + Math.Max(0, delayMillis);
                var index = queue.FindIndex(m => m.Due > due);
                queue.Insert(index < 0 ? queue.Count : index, (due, action, from ?? origin.Value));
            }
            posted.Set();
        }

        private Action TakeDue()
        {
            lock (gate)
            {
                while (queue.Count > 0 && queue[0].Due <= Now)
                {
                    var (_, action, from) = queue[0];
                    queue.RemoveAt(0);
                    if (from == null || from == thread)
                    {
                        return action;
                    }
                }
                return null;
            }
        }

        private void CheckThread()
        {
            if (!IsCurrentThread)
            {
                throw new InvalidOperationException("Only the main thread pumps the main looper.");
            }
        }

        /// <summary>Host: runs every message that is due, until none is; returns how many ran.</summary>
        public int RunPending()
        {
            CheckThread();
            var count = 0;
            for (var action = TakeDue(); action != null; action = TakeDue())
            {
                action();
                count++;
            }
            return count;
        }

        /// <summary>Host: pumps the queue until the condition holds or the timeout ends; tells which.</summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            CheckThread();
            var end = Now + (long)timeout.TotalMilliseconds;
            while (true)
            {
                RunPending();
                if (condition())
                {
                    return true;
                }
                long wait;
                lock (gate)
                {
                    wait = Math.Min(end, queue.Count > 0 ? queue[0].Due : end) - Now;
                }
                if (Now >= end)
                {
                    return false;
                }
                if (wait > 0)
                {
                    posted.WaitOne((int)Math.Min(wait, int.MaxValue));
                }
            }
        }

        /// <summary>Host: pumps the queue for the given time.</summary>
        public void RunFor(TimeSpan duration) => RunUntil(() => false, duration);

        /// <summary>Host: drops every queued message (the app's process has ended); returns how many.</summary>
        public int DropPending()
        {
            lock (gate)
            {
                var count = queue.Count;
                queue.Clear();
                return count;
            }
        }
    }

    /// <summary>Posts work to a looper's queue.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
            Looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Looper.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.Post(action, delayMillis);
            return true;
        }
    }

    /// <summary>The main thread's SynchronizationContext: posts to the main looper.</summary>
    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper looper;
        private readonly Thread thread;

        public LooperSynchronizationContext(Looper looper, Thread thread)
        {
            this.looper = looper;
            this.thread = thread;
        }

        public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state), 0, thread);

        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>The power service: this device is never in power-save mode.</summary>
    public interface PowerManager
    {
        bool IsPowerSaveMode => false;
    }

    public static class Process
    {
        /// <summary>Host: raised when the app kills a process; killing the one process here is the host's to do.</summary>
        public static event Action<int> KillRequested;

        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid) => KillRequested?.Invoke(pid);
    }
}

namespace Android.Content
{
    /// <summary>The application's environment: here, the process and the app's data folder.</summary>
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string InputMethodService = "input_method";

        private static readonly PM.ApplicationInfo applicationInfo = new PM.ApplicationInfo();
        private static readonly List<Intent> startedActivities = new List<Intent>();

        /// <summary>Host: the intents the app started that no activity of the app handles (no other app is installed).</summary>
        public static IReadOnlyList<Intent> StartedActivities
        {
            get
            {
                lock (startedActivities)
                {
                    return startedActivities.ToList();
                }
            }
        }

        public PM.ApplicationInfo ApplicationInfo => applicationInfo;

        public Res.AssetManager Assets { get; } = new Res.AssetManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        public string PackageName => "zennorio.droid.blue";

        public Res.Resources Resources => Res.Resources.System;

        /// <summary>The device's system-service object, whatever the name (see the top of this file).</summary>
        public Java.Lang.Object GetSystemService(string name) => SystemService.Instance;

        public virtual void StartActivity(Intent intent)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }
            lock (startedActivities)
            {
                startedActivities.Add(intent);
            }
        }
    }

    /// <summary>The one object that is every system service (see the top of this file).</summary>
    internal sealed class SystemService : Java.Lang.Object,
        Android.App.ActivityManager, Android.App.AlarmManager, Android.App.NotificationManager,
        ClipboardManager, Android.Locations.LocationManager, Android.Media.AudioManager,
        Android.Net.ConnectivityManager, Android.OS.PowerManager, Android.Telephony.TelephonyManager,
        Android.Views.LayoutInflater, Android.Views.InputMethods.InputMethodManager
    {
        public static readonly SystemService Instance = new SystemService();

        private SystemService()
        {
        }
    }

    /// <summary>Access to content providers and settings.</summary>
    public class ContentResolver : Java.Lang.Object
    {
    }

    /// <summary>The clipboard service: holds one text.</summary>
    public interface ClipboardManager
    {
        private static string text;

        string Text
        {
            get => Volatile.Read(ref text);
            set => Volatile.Write(ref text, value);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }

    /// <summary>A message to start an activity or reach a receiver: an action or a target class, data and extras.</summary>
    public class Intent : Java.Lang.Object
    {
        private Android.OS.Bundle extras;

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        /// <summary>The class the intent is addressed to (an activity or a receiver of the app), if any.</summary>
        public Type ComponentType { get; }

        public ActivityFlags Flags { get; private set; }

        public string Type { get; private set; }

        /// <summary>The extras; null until one is put.</summary>
        public Android.OS.Bundle Extras => extras;

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent("android.intent.action.CHOOSER").Put("android.intent.extra.INTENT", target).Put("android.intent.extra.TITLE", title);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, string[] value) => Put(name, value);

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        private Intent Put(string name, object value)
        {
            (extras ??= new Android.OS.Bundle()).Put(name, value);
            return this;
        }
    }

    /// <summary>Receives broadcast intents (here: the app's alarms).</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();

        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        bool Commit();

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>Shared preferences kept as a JSON file (string values) in the app's data folder.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly string path;
        private readonly Dictionary<string, string> values;

        private SharedPreferences(string path)
        {
            this.path = path;
            values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        /// <summary>The preferences kept in the named file; one object per file, as on Android.</summary>
        internal static SharedPreferences Get(Context context, string name)
        {
            var path = Path.Combine(context.ApplicationInfo.DataDir, "shared_prefs", name + ".json");
            lock (open)
            {
                if (!open.TryGetValue(path, out var preferences))
                {
                    open[path] = preferences = new SharedPreferences(path);
                }
                return preferences;
            }
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var value) ? value : defValue;
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences preferences;
            private readonly List<(string Key, string Value, bool Remove)> changes = new List<(string, string, bool)>();

            public Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes.Add((key, value, false));
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                changes.Add((key, null, true));
                return this;
            }

            /// <summary>Applies the changes and writes the file before returning.</summary>
            public bool Commit()
            {
                lock (preferences.values)
                {
                    foreach (var (key, value, remove) in changes)
                    {
                        if (remove)
                        {
                            preferences.values.Remove(key);
                        }
                        else
                        {
                            preferences.values[key] = value;
                        }
                    }
                    changes.Clear();
                    Directory.CreateDirectory(Path.GetDirectoryName(preferences.path));
                    var temporary = preferences.path + ".tmp";
                    File.WriteAllText(temporary, JsonSerializer.Serialize(preferences.values));
                    File.Move(temporary, preferences.path, true);
                }
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public int Uid => 10100;

        /// <summary>
        /// The app's data folder (preferences, Firebase ids): the setting ZENNORIO_DATA, by default a
        /// folder under the temporary folder. A host or test may point it elsewhere before the app starts.
        /// </summary>
        public string DataDir { get; set; } =
            Environment.GetEnvironmentVariable("ZENNORIO_DATA") is { Length: > 0 } folder
                ? folder
                : Path.Combine(Path.GetTempPath(), "zennorio-device", "data");
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    /// <summary>The installed packages: only the app, version 1.0 (its manifest is not in the source).</summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Android.App.Application.Context.PackageName)
            {
                throw new ArgumentException("Package not found: " + packageName, nameof(packageName));
            }
            return new PackageInfo { VersionName = "1.0" };
        }
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's bundled assets; they are not in the source.</summary>
    public class AssetManager : Java.Lang.Object
    {
    }

    /// <summary>The app's resources; here only the display metrics.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        /// <summary>The screen: 1080 x 2280 pixels at density 2.75 (440 dpi). A host may change the values.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 2280,
            Density = 2.75f,
            Xdpi = 440f,
            Ydpi = 440f,
        };
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        private readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>Made by the host (stubs/Device) as Android would; it becomes the application context.</summary>
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
            Context = this;
        }

        /// <summary>The application context: the Application once the host has made it.</summary>
        public static Android.Content.Context Context { get; set; } = new Android.Content.Context();

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
            {
                callbacks.Add(callback);
            }
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
            {
                callbacks.Remove(callback);
            }
        }

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            if (Context is Application application)
            {
                IActivityLifecycleCallbacks[] registered;
                lock (application.callbacks)
                {
                    registered = application.callbacks.ToArray();
                }
                foreach (var callback in registered)
                {
                    call(callback);
                }
            }
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>
    /// A screen of the app. The host runs its lifecycle through the Perform* methods, as Android's
    /// framework would; the base On* methods tell the application's lifecycle callbacks.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        private static readonly List<Activity> running = new List<Activity>();
        private static int resumedCount;

        /// <summary>The activities created and not yet destroyed.</summary>
        internal static Activity[] Running
        {
            get
            {
                lock (running)
                {
                    return running.ToArray();
                }
            }
        }

        internal static bool AnyResumed => Volatile.Read(ref resumedCount) > 0;

        public Android.Views.View CurrentFocus => null;

        public FragmentManager FragmentManager { get; } = new FragmentManager();

        public Android.Content.Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public Android.Views.IWindowManager WindowManager { get; } = new Android.Views.Display.WindowManager();

        public void FinishAffinity() => IsFinishing = true;

        /// <summary>
        /// The back key. On Android 12 it does not finish a root activity: the activity's task moves to
        /// the background (MoveTaskToBack), and the host pauses and stops the activity.
        /// </summary>
        public virtual void OnBackPressed() => MoveTaskToBack(true);

        /// <summary>Moves the activity's task to the background: the host is told (MovedTaskToBack) and stops the activity.</summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            MovedTaskToBack?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Host: raised when the activity's task asks to go to the background; pausing and stopping it is the host's to do.</summary>
        public event EventHandler MovedTaskToBack;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart()
        {
            Application.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnResume()
        {
            Application.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPause()
        {
            Application.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected virtual void OnNewIntent(Android.Content.Intent intent)
        {
        }

        /// <summary>Host: creates the activity (the intent that started it is in Intent).</summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            lock (running)
            {
                running.Add(this);
            }
            OnCreate(savedInstanceState);
        }

        public void PerformStart() => OnStart();

        public void PerformResume()
        {
            Interlocked.Increment(ref resumedCount);
            OnResume();
        }

        public void PerformPause()
        {
            Interlocked.Decrement(ref resumedCount);
            OnPause();
        }

        public void PerformStop() => OnStop();

        public void PerformDestroy()
        {
            lock (running)
            {
                running.Remove(this);
            }
            OnDestroy();
        }

        /// <summary>Host: hands a running activity a new intent (launch mode SingleTask).</summary>
        public void PerformNewIntent(Android.Content.Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public string Icon { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    /// <summary>The activity service: memory figures of this process and its importance.</summary>
    public interface ActivityManager
    {
        /// <summary>Fills in the importance: foreground while an activity of the app is resumed.</summary>
        static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            outState.Importance = Activity.AnyResumed ? Importance.Foreground : Importance.Cached;
        }

        void GetMemoryInfo(MemoryInfo outInfo)
        {
            outInfo.TotalMem = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        }

        Android.OS.Debug.MemoryInfo[] GetProcessMemoryInfo(int[] pids)
        {
            return pids.Select(pid => new Android.OS.Debug.MemoryInfo
            {
                TotalPss = pid == Environment.ProcessId ? (int)(Environment.WorkingSet / 1024) : 0,
            }).ToArray();
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
        Cached = 400,
    }

    /// <summary>
    /// The alarm service: keeps the alarms set (one per pending intent) until the host fires them;
    /// trigger times are wall-clock milliseconds since 1970 (UTC).
    /// </summary>
    public interface AlarmManager
    {
        private static readonly List<(long TriggerAtMillis, PendingIntent Operation)> alarms = new List<(long, PendingIntent)>();

        /// <summary>Host: the alarms set and not yet fired, earliest first.</summary>
        static IReadOnlyList<(long TriggerAtMillis, PendingIntent Operation)> Alarms
        {
            get
            {
                lock (alarms)
                {
                    return alarms.OrderBy(a => a.TriggerAtMillis).ToList();
                }
            }
        }

        void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation == operation);
                alarms.Add((triggerAtMillis, operation));
            }
        }

        /// <summary>Host: fires (sends) every alarm due by now, earliest first; returns how many. Call it on the main thread.</summary>
        static int FireDueAlarms()
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            List<PendingIntent> due;
            lock (alarms)
            {
                due = alarms.Where(a => a.TriggerAtMillis <= now).OrderBy(a => a.TriggerAtMillis).Select(a => a.Operation).ToList();
                alarms.RemoveAll(a => a.TriggerAtMillis <= now);
            }
            due.ForEach(operation => operation.Send());
            return due.Count;
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
    }

    public class Dialog : Java.Lang.Object
    {
        public bool IsShowing { get; private set; }

        public void Show() => IsShowing = true;
    }

    public class AlertDialog : Dialog
    {
        public string Message { get; private set; }

        public string Title { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog = new AlertDialog();

            public Builder(Android.Content.Context context)
            {
            }

            public AlertDialog Create() => dialog;

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }
        }
    }

    public class Fragment : Java.Lang.Object
    {
    }

    /// <summary>
    /// The activity's fragments. The app's layout resources are not in the source; the one fragment
    /// they hold is the map's, so every id finds the activity's MapFragment.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly Android.Gms.Maps.MapFragment map = new Android.Gms.Maps.MapFragment();

        public Fragment FindFragmentById(int id) => map;
    }

    /// <summary>A built notification: what it shows and the intent it sends when tapped.</summary>
    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
        }

        public string Description { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }

        // Nothing lights, buzzes, sounds or shows a badge here: these settings are not kept.
        public void EnableLights(bool lights)
        {
        }

        public void EnableVibration(bool vibration)
        {
        }

        public void SetAllowBubbles(bool allowBubbles)
        {
        }

        public void SetShowBadge(bool showBadge)
        {
        }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
        }

        public void SetVibrationPattern(long[] pattern)
        {
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
    }

    public enum NotificationImportance
    {
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Public = 1,
    }

    /// <summary>
    /// The notification service: keeps the notifications shown (by id), for the host to show. Channels
    /// only set how notifications look and sound, so they are not kept.
    /// </summary>
    public interface NotificationManager
    {
        private static readonly SortedDictionary<int, Notification> shown = new SortedDictionary<int, Notification>();

        /// <summary>Host: the notifications shown, by id.</summary>
        static IReadOnlyDictionary<int, Notification> Shown
        {
            get
            {
                lock (shown)
                {
                    return new SortedDictionary<int, Notification>(shown);
                }
            }
        }

        void CancelAll()
        {
            lock (shown)
            {
                shown.Clear();
            }
        }

        void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        void Notify(int id, Notification notification)
        {
            lock (shown)
            {
                shown[id] = notification;
            }
        }
    }

    /// <summary>An intent the app hands to the system to send later (by an alarm, or a notification tap).</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> made = new List<PendingIntent>();
        private readonly bool broadcast;
        private readonly int requestCode;

        private PendingIntent(bool broadcast, int requestCode, Android.Content.Intent intent)
        {
            this.broadcast = broadcast;
            this.requestCode = requestCode;
            Intent = intent;
        }

        public Android.Content.Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) =>
            Get(false, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags) =>
            Get(true, requestCode, intent, flags);

        /// <summary>
        /// One pending intent per kind, request code and target (as Android matches them); asking again
        /// returns it, with the new extras when UpdateCurrent is given.
        /// </summary>
        private static PendingIntent Get(bool broadcast, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags)
        {
            lock (made)
            {
                var existing = made.Find(p => p.broadcast == broadcast && p.requestCode == requestCode
                    && p.Intent.ComponentType == intent.ComponentType && p.Intent.Action == intent.Action);
                if (existing == null)
                {
                    made.Add(existing = new PendingIntent(broadcast, requestCode, intent));
                }
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                {
                    existing.Intent = intent;
                }
                return existing;
            }
        }

        /// <summary>
        /// Sends the intent: a broadcast reaches a new instance of its receiver class; an activity
        /// intent reaches the running activity of its class, else it is kept as started.
        /// </summary>
        public void Send()
        {
            var target = Intent.ComponentType;
            if (broadcast)
            {
                var receiver = (Android.Content.BroadcastReceiver)System.Activator.CreateInstance(target);
                receiver.OnReceive(Application.Context, Intent);
                return;
            }
            var activity = Activity.Running.FirstOrDefault(a => target != null && target.IsInstanceOfType(a));
            if (activity != null)
            {
                activity.PerformNewIntent(Intent);
            }
            else
            {
                Application.Context.StartActivity(Intent);
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x02000000,
        UpdateCurrent = 0x08000000,
    }

    public enum Result
    {
        Ok = -1,
        Canceled = 0,
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public string Type { get; }
    }

    /// <summary>The device's accounts. This device has none unless its host adds one.</summary>
    public class AccountManager : Java.Lang.Object
    {
        private static readonly AccountManager Instance = new AccountManager();
        private readonly List<Account> accounts = new List<Account>();

        public static AccountManager Get(Android.Content.Context context) => Instance;

        public void AddAccountExplicitly(Account account) => accounts.Add(account);

        public Account[] GetAccounts() => accounts.ToArray();

        public Account[] GetAccountsByType(string type) => accounts.FindAll(a => a.Type == type).ToArray();
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>The app's default preferences, kept in the app's data folder.</summary>
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
            Android.Content.SharedPreferences.Get(context, context.PackageName + "_preferences");
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        /// <summary>
        /// The secure system settings. The app asks for them by hidden names, so the stand-in can't
        /// tell them apart: every name reads as this device's Android id (64 random bits in hex, made
        /// on first use and kept in the data folder). The settings the app reads as flags don't parse
        /// from it and so read as unset.
        /// </summary>
        public static class Secure
        {
            private static readonly object idLock = new object();

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                var path = System.IO.Path.Combine(Android.App.Application.Context.ApplicationInfo.DataDir, "android_id");
                lock (idLock)
                {
                    if (!System.IO.File.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                        System.IO.File.WriteAllText(path, Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(8)).ToLowerInvariant());
                    }
                    return System.IO.File.ReadAllText(path);
                }
            }
        }
    }
}

namespace Android.Telephony
{
    /// <summary>The telephony service: this device has no phone (no device id, no IMEI, no operator).</summary>
    public interface TelephonyManager
    {
        string DeviceId => null;

        string Imei => null;

        string NetworkOperatorName => string.Empty;
    }
}

namespace Android.Net
{
    /// <summary>The connectivity service: the device is online through Wi-Fi (the host's network).</summary>
    public interface ConnectivityManager
    {
        NetworkInfo ActiveNetworkInfo => new NetworkInfo();
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => true;

        public ConnectivityType Type => ConnectivityType.Wifi;
    }

    /// <summary>An address as Android parses it: kept as its text.</summary>
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    /// <summary>The system log: lines go to System.Diagnostics.Trace (a host may listen).</summary>
    public static class Log
    {
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        public static int Info(string tag, string msg) => Write("I", tag, msg);

        private static int Write(string priority, string tag, string msg)
        {
            var line = priority + "/" + tag + ": " + msg;
            System.Diagnostics.Trace.WriteLine(line);
            return line.Length;
        }
    }

    public static class Patterns
    {
        public static Java.Util.Regex.Pattern EmailAddress { get; } =
            new Java.Util.Regex.Pattern(@"[a-zA-Z0-9+._%\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+");
    }
}
