// The start (stubs/Device): does the Android host's part for the app, and no more. It makes the
// application (MainApplication, which becomes Application.Context) and the launcher activity
// (MainActivity), and runs the activity's lifecycle as Android would: OnCreate(null), OnStart(),
// OnResume(). MainActivity.OnCreate does the rest, as the app wrote it: ServiceContainer3, AppContext,
// Forms.Init and LoadApplication(new App2()).
// The host owns the app's main thread: every call of this class runs there, and after each command the
// main thread runs its queue until it settles (timers, animations, awaited work; due alarms fire).
// Between commands nothing runs on it, so what the screen shows is fixed until the next command.
// The screen is the page shown as an indented text tree (ScreenText.cs), with a number for each
// element a finger can reach; the commands are the user's part (taps, typing, the back key) and the
// device's (position, push messages, the lifecycle). Program.cs is a command loop over this class, and
// tests start the app through it too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zennorio.Device
{
    /// <summary>Where the app runs and how long the host lets its main thread settle.</summary>
    public sealed class DeviceOptions
    {
        /// <summary>The app's data folder (preferences, files, Firebase ids); null: the setting ZENNORIO_DATA or its default.</summary>
        public string DataDir { get; set; }

        /// <summary>The game server's address (becomes the setting ZENNORIO_SERVER); null: the setting, else http://127.0.0.1:5080/.</summary>
        public string ServerAddress { get; set; }

        /// <summary>Whether to start the game-server stand-in (stubs/Server) in this process, at the server's address.</summary>
        public bool StartServer { get; set; } = true;

        /// <summary>After a command the main thread runs until nothing has run on it for this long...</summary>
        public TimeSpan SettleQuiet { get; set; } = TimeSpan.FromMilliseconds(200);

        /// <summary>...or for this long at most.</summary>
        public TimeSpan SettleLimit { get; set; } = TimeSpan.FromSeconds(1);
    }

    /// <summary>Where the app is in its lifecycle.</summary>
    public enum AppState
    {
        NotStarted,
        Resumed,
        Background,
        Ended,
    }

    /// <summary>
    /// The device: starts the app, shows its screen as text and hands it the user's and the device's
    /// input. Every member may be called from any thread; the work runs on the app's main thread.
    /// </summary>
    public sealed class DeviceHost : IDisposable
    {
        private const string DefaultServerAddress = "http://127.0.0.1:5080/";

        private readonly DeviceOptions options;
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread main;
        private readonly List<Exception> crashes = new List<Exception>();
        private readonly List<AlertArguments> alerts = new List<AlertArguments>();
        private IReadOnlyList<ScreenTarget> targets = Array.Empty<ScreenTarget>();
        private App.MainApplication application;
        private Zennorio.Droid.Blue.MainActivity activity;
        private IAsyncDisposable server;
        private int startedBefore;
        private bool movedToBack;
        private volatile bool processKilled;

        public DeviceHost(DeviceOptions options = null)
        {
            this.options = options ?? new DeviceOptions();
            main = new Thread(() =>
            {
                foreach (var action in work.GetConsumingEnumerable())
                {
                    action();
                }
            })
            {
                IsBackground = true,
                Name = "main",
            };
            main.Start();
        }

        /// <summary>Where the app is in its lifecycle.</summary>
        public AppState State { get; private set; }

        /// <summary>The game server's address the app uses.</summary>
        public string ServerAddress => options.ServerAddress
            ?? (Environment.GetEnvironmentVariable("ZENNORIO_SERVER") is { Length: > 0 } address ? address : DefaultServerAddress);

        /// <summary>The launcher activity, once started.</summary>
        public Zennorio.Droid.Blue.MainActivity Activity => activity;

        /// <summary>The page the app shows (its main page), or null.</summary>
        public Page Page => OnMain(() => Application.Current?.MainPage);

        /// <summary>Whether the app has killed its process (Android.OS.Process.KillProcess); the host then ends it.</summary>
        public bool ProcessKilled => processKilled;

        /// <summary>What the app threw on the main thread (on Android each would crash the app); the host goes on.</summary>
        public IReadOnlyList<Exception> Crashes
        {
            get
            {
                lock (crashes)
                {
                    return crashes.ToList();
                }
            }
        }

        /// <summary>The screen as text: the page as an indented tree, #N for each element a finger can reach.</summary>
        public string Screen => OnMain(() =>
        {
            List<AlertArguments> shownAlerts;
            lock (alerts)
            {
                shownAlerts = alerts.ToList();
            }
            var screen = ScreenText.Render(State, activity, shownAlerts, startedBefore);
            targets = screen.Targets;
            return screen.Text;
        });

        /// <summary>
        /// Reads the screen anew and finds the first line with the text; returns the number on it or,
        /// when it has none (a button's label), on the first line after it that has one; 0 if none.
        /// </summary>
        public int Find(string text)
        {
            var lines = Screen.Split('\n');
            var index = Array.FindIndex(lines, line => line.Contains(text, StringComparison.Ordinal));
            if (index < 0)
            {
                return 0;
            }
            foreach (var line in lines.Skip(index))
            {
                var mark = line.IndexOf(" #", StringComparison.Ordinal);
                if (mark >= 0)
                {
                    return int.Parse(new string(line.Skip(mark + 2).TakeWhile(char.IsDigit).ToArray()), CultureInfo.InvariantCulture);
                }
            }
            return 0;
        }

        /// <summary>
        /// Starts the app as Android would: the game server (unless told not to), the application, then
        /// the launcher activity's OnCreate(null), OnStart() and OnResume().
        /// </summary>
        public void Start() => OnMain(() =>
        {
            if (State != AppState.NotStarted)
            {
                throw new InvalidOperationException("The app has been started already.");
            }
            if (options.DataDir != null)
            {
                Directory.CreateDirectory(options.DataDir);
                Android.App.Application.Context.ApplicationInfo.DataDir = options.DataDir;
            }
            // On Android the app's documents folder (SpecialFolder.MyDocuments) is its own files folder;
            // here too, so the app never reads or clears (SkinManager.ClearCachedSkinsAsync) the user's.
            var files = Path.Combine(Android.App.Application.Context.ApplicationInfo.DataDir, "files");
            Directory.CreateDirectory(files);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            Environment.SetEnvironmentVariable("ZENNORIO_SERVER", ServerAddress);
            if (options.StartServer)
            {
                // Off the main thread: nothing may wait on it for the server's own continuations.
                server = Task.Run(() => Zennorio.Server.GameServer.StartAsync(ServerAddress)).GetAwaiter().GetResult();
            }
            Android.OS.Looper.PrepareMainLooper();
            Android.OS.Process.KillRequested += OnKillRequested;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            startedBefore = Android.Content.Context.StartedActivities.Count;

            application = new App.MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            activity = new Zennorio.Droid.Blue.MainActivity
            {
                Intent = new Android.Content.Intent(application, typeof(Zennorio.Droid.Blue.MainActivity)),
            };
            activity.MovedTaskToBack += OnMovedTaskToBack;
            activity.PerformCreate(null);
            State = AppState.Background;
            Settle();
            activity.PerformStart();
            activity.PerformResume();
            State = AppState.Resumed;
            Settle();
        });

        /// <summary>Taps element #N of the last screen read (for a touch view: at X, Y dp inside it, by default its middle).</summary>
        public void Tap(int number, double? x = null, double? y = null) => Command(() =>
        {
            var target = Target(number);
            target.CheckTap();
            var resumes = target.Kind == TargetKind.Notification && State == AppState.Background;
            App(() => target.Tap(x, y, alert => Remove(alert)));
            if (resumes)
            {
                // A tapped notification brings the app's activity back to the front.
                App(ResumeCore);
            }
        });

        /// <summary>Types the text into entry #N and presses done (for a slider or stepper: sets the number).</summary>
        public void Type(int number, string text) => Command(() =>
        {
            var target = Target(number);
            target.CheckTyping(text);
            App(() => target.Type(text));
        });

        /// <summary>Drags a finger across touch view #N, from X1, Y1 to X2, Y2 (dp inside it), taking the given time.</summary>
        public void Swipe(int number, double x1, double y1, double x2, double y2, int milliseconds = 300) =>
            Command(() =>
            {
                var target = Target(number);
                target.CheckSwipe();
                App(() => target.Swipe(x1, y1, x2, y2, milliseconds, () => RunPending()));
            });

        /// <summary>Presses the back key: the page may handle it; else the app goes to the background.</summary>
        public void Back() => Command(() =>
        {
            RequireResumed();
            movedToBack = false;
            App(activity.OnBackPressed);
            if (movedToBack)
            {
                App(SleepCore);
            }
        });

        /// <summary>Moves the device: every location provider reports the position.</summary>
        public void Gps(double latitude, double longitude) => Command(() =>
        {
            RequireStarted();
            Android.Locations.LocationManager.SetPosition(latitude, longitude);
        });

        /// <summary>
        /// Delivers a push message to the app's messaging service (on a worker thread, as Firebase does),
        /// with the data, and a notification part when a title or body is given; tells whether a service took it.
        /// </summary>
        public bool Push(IDictionary<string, string> data, string title = null, string body = null)
        {
            var delivered = false;
            Command(() =>
            {
                RequireStarted();
                var message = new Firebase.Messaging.RemoteMessage(data, title, body);
                App(() => delivered = Task.Run(() => Firebase.Messaging.FirebaseMessagingService.Deliver(message)).GetAwaiter().GetResult());
            });
            return delivered;
        }

        /// <summary>Lets the time pass on the main thread: its timers, animations and due alarms run.</summary>
        public void Wait(int milliseconds) => OnMain(() =>
        {
            Pump(TimeSpan.FromMilliseconds(milliseconds));
            CheckKilled();
        });

        /// <summary>
        /// Lets the time pass on the main thread until the condition (checked on the main thread) holds,
        /// or the time is up; tells which.
        /// </summary>
        public bool WaitUntil(Func<bool> condition, int milliseconds) => OnMain(() =>
        {
            var end = Now + milliseconds;
            while (true)
            {
                RunPending();
                CheckKilled();
                if (condition())
                {
                    return true;
                }
                if (Now >= end || State == AppState.Ended)
                {
                    return false;
                }
                Thread.Sleep(5);
            }
        });

        /// <summary>Sends the app to the background: the activity's OnPause and OnStop (the app's OnSleep).</summary>
        public void Sleep() => Command(() =>
        {
            RequireResumed();
            App(SleepCore);
        });

        /// <summary>Brings the app back: the activity's OnStart and OnResume (the app's OnResume).</summary>
        public void Resume() => Command(() =>
        {
            if (State != AppState.Background)
            {
                throw new InvalidOperationException("The app is not in the background.");
            }
            App(ResumeCore);
        });

        /// <summary>Closes the app: OnPause and OnStop if it is on the screen, then OnDestroy; its process ends.</summary>
        public void Stop() => OnMain(() =>
        {
            if (State == AppState.Resumed)
            {
                App(SleepCore);
                Settle();
            }
            if (State == AppState.Background)
            {
                App(activity.PerformDestroy);
                End();
            }
        });

        /// <summary>Closes the app if it runs, stops the game server and ends the main thread.</summary>
        public void Dispose()
        {
            if (work.IsAddingCompleted)
            {
                return;
            }
            try
            {
                Stop();
            }
            finally
            {
                OnMain(() =>
                {
                    Android.OS.Process.KillRequested -= OnKillRequested;
                    MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                    if (activity != null)
                    {
                        activity.MovedTaskToBack -= OnMovedTaskToBack;
                    }
                    var stopping = server;
                    server = null;
                    if (stopping != null)
                    {
                        Task.Run(() => stopping.DisposeAsync().AsTask()).GetAwaiter().GetResult();
                    }
                });
                work.CompleteAdding();
                main.Join(TimeSpan.FromSeconds(10));
            }
        }

        private void SleepCore()
        {
            State = AppState.Background;
            activity.PerformPause();
            activity.PerformStop();
        }

        private void ResumeCore()
        {
            State = AppState.Resumed;
            activity.PerformStart();
            activity.PerformResume();
        }

        /// <summary>Runs app code; what it throws is kept as a crash (on Android it would crash the app).</summary>
        private void App(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Crash(e);
            }
        }

        /// <summary>The process ends: nothing queued for the main thread runs any more.</summary>
        private void End()
        {
            State = AppState.Ended;
            Android.OS.Looper.MainLooper.DropPending();
        }

        private void CheckKilled()
        {
            if (processKilled && State != AppState.Ended)
            {
                End();
            }
        }

        private ScreenTarget Target(int number)
        {
            if (number < 1 || number > targets.Count)
            {
                throw new ArgumentException("There is no #" + number + " on the screen read last.");
            }
            return targets[number - 1];
        }

        private void RequireStarted()
        {
            if (State != AppState.Resumed && State != AppState.Background)
            {
                throw new InvalidOperationException("The app is not running.");
            }
        }

        private void RequireResumed()
        {
            if (State != AppState.Resumed)
            {
                throw new InvalidOperationException("The app is not on the screen.");
            }
        }

        /// <summary>Runs the command on the main thread, then lets the main thread settle.</summary>
        private void Command(Action command) => OnMain(() =>
        {
            try
            {
                command();
            }
            finally
            {
                if (State == AppState.Resumed || State == AppState.Background)
                {
                    Settle();
                }
                CheckKilled();
            }
        });

        /// <summary>Runs the main thread's queue until nothing has run for SettleQuiet, or for SettleLimit at most.</summary>
        private void Settle()
        {
            var start = Now;
            var lastRan = start;
            while (true)
            {
                if (RunPending() > 0)
                {
                    lastRan = Now;
                }
                if (processKilled || Now - lastRan >= options.SettleQuiet.TotalMilliseconds || Now - start >= options.SettleLimit.TotalMilliseconds)
                {
                    return;
                }
                Thread.Sleep(5);
            }
        }

        /// <summary>Runs the main thread's queue for the given time.</summary>
        private void Pump(TimeSpan span)
        {
            var end = Now + (long)span.TotalMilliseconds;
            do
            {
                RunPending();
                if (processKilled)
                {
                    return;
                }
                Thread.Sleep((int)Math.Clamp(end - Now, 0, 5));
            }
            while (Now < end);
            RunPending();
        }

        /// <summary>Fires the due alarms and runs every due message; what the app throws is kept as a crash.</summary>
        private int RunPending()
        {
            var ran = 0;
            while (true)
            {
                try
                {
                    ran += Android.App.AlarmManager.FireDueAlarms();
                    ran += Android.OS.Looper.MainLooper.RunPending();
                    return ran;
                }
                catch (Exception e)
                {
                    Crash(e);
                    ran++;
                }
            }
        }

        private static long Now => Environment.TickCount64;

        private void Crash(Exception e)
        {
            lock (crashes)
            {
                crashes.Add(e);
            }
        }

        private void OnKillRequested(int pid)
        {
            if (pid == Environment.ProcessId)
            {
                processKilled = true;
            }
        }

        private void OnMovedTaskToBack(object sender, EventArgs e) => movedToBack = true;

        /// <summary>Page.DisplayAlert asks the platform to show an alert; it stays on the screen until a button is tapped.</summary>
        private void OnAlert(Page sender, AlertArguments arguments)
        {
            lock (alerts)
            {
                alerts.Add(arguments);
            }
        }

        private void Remove(AlertArguments alert)
        {
            lock (alerts)
            {
                alerts.Remove(alert);
            }
        }

        /// <summary>Runs the function on the main thread and returns its result (or throws what it threw).</summary>
        /// <summary>Runs code on the app's main thread and returns its result (tests drive the app's objects this way).</summary>
        public T OnMain<T>(Func<T> function)
        {
            if (Thread.CurrentThread == main)
            {
                return function();
            }
            var result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>Runs code on the app's main thread.</summary>
        public void OnMain(Action action) => OnMain(() =>
        {
            action();
            return 0;
        });
    }
}
