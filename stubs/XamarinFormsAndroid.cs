// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android.dll):
// Xamarin.Forms.Forms, Xamarin.Forms.ExportRendererAttribute and Xamarin.Forms.Platform.Android.
// Xamarin.Forms itself is the real package (5.0.0.2662); this is the platform part it hands on to:
// - Forms.Init installs the platform services: main-thread dispatch on Android.OS.Looper.MainLooper
//   (the calling thread becomes the main thread, see Android.cs), timers and the animation ticker on
//   that looper, named font sizes, no named platform colours, text measured by estimate, streams from
//   HTTP, the isolated store in the app's data folder, and an empty system resource dictionary.
// - FormsAppCompatActivity.LoadApplication sets the application and its main page, tells pages when
//   they appear, and keeps a renderer for each view shown whose type has one registered by an
//   [assembly: ExportRenderer] line: made with its (Context) constructor and handed the element, so its
//   OnElementChanged runs. Native views draw nothing.
// Only the members the app calls, plus Platform.GetRenderer for a host.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Installs the platform services; the calling thread becomes the main thread.</summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            global::Android.OS.Looper.PrepareMainLooper();
            Device.PlatformServices = new Platform.Android.PlatformServices();
            Device.Info = new Platform.Android.ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new Platform.Android.LooperTicker());
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    /// <summary>Registers a renderer for a view type: [assembly: ExportRenderer(typeof(View), typeof(Renderer))].</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Xamarin.Forms' services on this device.</summary>
    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly global::Android.OS.Handler main = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);

        public bool IsInvokeRequired => !global::Android.OS.Looper.MainLooper.IsCurrentThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => main.Post(action);

        public Ticker CreateTicker() => new LooperTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>Font sizes in scaled pixels (Xamarin.Forms' unit on Android).</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>This device has no named platform colours.</summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Nothing is drawn, so text is measured by estimate: a character is half as wide as the font
        /// size, a line 1.2 font sizes high, wrapped at the width offered. Other views measure nothing.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var (text, fontSize, wraps) = view switch
            {
                Label label => (label.Text ?? label.FormattedText?.ToString(), label.FontSize, true),
                Button button => (button.Text, button.FontSize, false),
                Entry entry => (string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text, entry.FontSize, false),
                Editor editor => (editor.Text, editor.FontSize, true),
                _ => (null, 0d, false),
            };
            if (string.IsNullOrEmpty(text))
            {
                return new SizeRequest(new Size(0, fontSize * 1.2));
            }
            var widest = text.Split('\n').Max(line => line.Length) * fontSize / 2;
            var width = wraps && widest > widthConstraint ? widthConstraint : widest;
            var lines = text.Split('\n').Sum(line => Math.Max(1, (int)Math.Ceiling(line.Length * fontSize / 2 / Math.Max(width, 1))));
            return new SizeRequest(new Size(width, lines * fontSize * 1.2));
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();

        /// <summary>Opens the address with another app: the intent is kept as started (see Context.StartActivity).</summary>
        public void OpenUriAction(Uri uri) =>
            global::Android.App.Application.Context.StartActivity(
                new global::Android.Content.Intent("android.intent.action.VIEW", global::Android.Net.Uri.Parse(uri.ToString())));

        /// <summary>Marks the activities finishing; the host ends them.</summary>
        public void QuitApplication()
        {
            foreach (var activity in global::Android.App.Activity.Running)
            {
                activity.FinishAffinity();
            }
        }

        /// <summary>Runs the callback on the main looper every interval, as long as it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var milliseconds = (long)interval.TotalMilliseconds;
            void Tick()
            {
                if (callback())
                {
                    main.PostDelayed(Tick, milliseconds);
                }
            }
            main.PostDelayed(Tick, milliseconds);
        }
    }

    /// <summary>The screen, from the display metrics; one dp is one Xamarin.Forms unit.</summary>
    internal sealed class ScreenInfo : DeviceInfo
    {
        private static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;

        public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

        public override double ScalingFactor => Metrics.Density;
    }

    /// <summary>The animation clock: while animations run, a frame every 16 ms on the main looper.</summary>
    internal sealed class LooperTicker : Ticker
    {
        private readonly global::Android.OS.Handler main = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
        private int generation;
        private bool enabled;

        protected override void EnableTimer()
        {
            if (enabled)
            {
                return;
            }
            enabled = true;
            var current = ++generation;
            void Frame()
            {
                if (!enabled || current != generation)
                {
                    return;
                }
                SendSignals();
                main.PostDelayed(Frame, 16);
            }
            main.PostDelayed(Frame, 16);
        }

        protected override void DisableTimer() => enabled = false;
    }

    /// <summary>The system resources: this device adds no styles or values.</summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The application's isolated store: a folder in the app's data folder.</summary>
    internal sealed class IsolatedStore : IIsolatedStorageFile
    {
        private static string Root => Path.Combine(global::Android.App.Application.Context.ApplicationInfo.DataDir, "files");

        private static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>An activity that shows a Xamarin.Forms application.</summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Platform platform;
        private bool started;

        protected void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
            {
                throw new InvalidOperationException("Call Forms.Init before LoadApplication.");
            }
            Application.SetCurrentApplication(application ?? throw new ArgumentNullException(nameof(application)));
            platform?.Dispose();
            platform = new Platform(this, application);
        }

        /// <summary>The application starts with the activity's first start and resumes with each later one.</summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (started)
            {
                Application.Current?.SendResume();
            }
            else
            {
                started = true;
                Application.Current?.SendStart();
            }
        }

        /// <summary>The application sleeps while the activity is stopped.</summary>
        protected override void OnStop()
        {
            base.OnStop();
            Application.Current?.SendSleep();
        }

        /// <summary>The back key goes to the page shown first; a page that does not handle it leaves it to the activity.</summary>
        public override void OnBackPressed()
        {
            if (platform != null && platform.SendBackButtonPressed())
            {
                return;
            }
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// Shows an application in an activity: sets its main page (laid out to the screen; the page appears,
    /// the one it replaces disappears) and keeps the registered renderer of each view under the application.
    /// </summary>
    public sealed class Platform : IDisposable
    {
        private static readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        private readonly global::Android.Content.Context context;
        private readonly Application application;
        private Page shown;

        internal Platform(global::Android.Content.Context context, Application application)
        {
            this.context = context;
            this.application = application;
            application.DescendantAdded += OnDescendantAdded;
            application.DescendantRemoved += OnDescendantRemoved;
            application.PropertyChanged += OnApplicationPropertyChanged;
            Show(application.MainPage);
        }

        /// <summary>The renderer kept for the element, or null.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            lock (renderers)
            {
                return renderers.TryGetValue(element, out var renderer) ? renderer : null;
            }
        }

        /// <summary>Hands the back key to the page shown (the top modal page, if any); tells whether it handled it.</summary>
        internal bool SendBackButtonPressed()
        {
            var page = shown?.Navigation.ModalStack.LastOrDefault() ?? shown;
            return page != null && page.SendBackButtonPressed();
        }

        public void Dispose()
        {
            application.DescendantAdded -= OnDescendantAdded;
            application.DescendantRemoved -= OnDescendantRemoved;
            application.PropertyChanged -= OnApplicationPropertyChanged;
            DetachAll(shown);
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                Show(application.MainPage);
            }
        }

        /// <summary>
        /// The page takes the whole screen and appears; the page it replaces disappears. Views added or
        /// removed under the page later are followed through the application's descendant events.
        /// </summary>
        private void Show(Page page)
        {
            shown?.SendDisappearing();
            DetachAll(shown);
            shown = page;
            if (page != null)
            {
                Attach(page);
                foreach (var element in page.Descendants())
                {
                    Attach(element);
                }
                page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                page.SendAppearing();
            }
        }

        private static void DetachAll(Page page)
        {
            if (page != null)
            {
                Detach(page);
                foreach (var element in page.Descendants())
                {
                    Detach(element);
                }
            }
        }

        private void OnDescendantAdded(object sender, ElementEventArgs e) => Attach(e.Element);

        private void OnDescendantRemoved(object sender, ElementEventArgs e) => Detach(e.Element);

        /// <summary>Every view has a native side (that draws nothing), so Xamarin.Forms measures and lays it out.</summary>
        private void Attach(Element element)
        {
            if (!(element is VisualElement visual))
            {
                return;
            }
            visual.IsPlatformEnabled = true;
            if (visual is IScrollViewController scroller)
            {
                scroller.ScrollToRequested -= OnScrollToRequested;
                scroller.ScrollToRequested += OnScrollToRequested;
            }
            var type = Registrar.Registered.GetHandlerType(visual.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                return;
            }
            lock (renderers)
            {
                if (renderers.ContainsKey(visual))
                {
                    return;
                }
            }
            var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, context);
            lock (renderers)
            {
                renderers[visual] = renderer;
            }
            renderer.SetElement(visual);
        }

        /// <summary>A scroll view scrolls at once (nothing is drawn to animate) and reports that it is done.</summary>
        private static void OnScrollToRequested(object sender, ScrollToRequestedEventArgs e)
        {
            var scroller = (IScrollViewController)sender;
            var target = e.Mode == ScrollToMode.Element
                ? scroller.GetScrollPositionForElement((VisualElement)e.Element, e.Position)
                : new Point(e.ScrollX, e.ScrollY);
            scroller.SetScrolledPosition(target.X, target.Y);
            scroller.SendScrollFinished();
        }

                private static void Detach(Element element)
        {
            if (!(element is VisualElement visual))
            {
                return;
            }
            visual.IsPlatformEnabled = false;
            if (visual is IScrollViewController scroller)
            {
                scroller.ScrollToRequested -= OnScrollToRequested;
            }
            IVisualElementRenderer renderer;
            lock (renderers)
            {
                if (!renderers.Remove(visual, out renderer))
                {
                    return;
                }
            }
            renderer.Dispose();
        }
    }

    /// <summary>The native side of a Xamarin.Forms element.</summary>
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }

        public TElement OldElement { get; }
    }

    /// <summary>A renderer: a native view group that follows its element's changes.</summary>
    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        /// <summary>Follows the new element (null: none); OnElementChanged tells the old and the new.</summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= ElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += ElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void ElementPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= ElementPropertyChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A renderer with a native control (set with SetNativeControl).</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Control?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>An Entry's native control.</summary>
    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(global::Android.Content.Context context) : base(context)
        {
        }
    }

    /// <summary>Renders an Entry as an edit text.</summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new FormsEditText(Context));
            }
            base.OnElementChanged(e);
        }
    }

    /// <summary>Renders a Label as a text view.</summary>
    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new global::Android.Widget.TextView(Context));
            }
            base.OnElementChanged(e);
        }
    }

    public static class ColorExtensions
    {
        /// <summary>The colour packed as Android's ARGB int; Color.Default (no colour) gives transparent.</summary>
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            int Channel(double value) => (int)Math.Round(Math.Clamp(value, 0, 1) * 255);
            return new global::Android.Graphics.Color(Channel(self.A) << 24 | Channel(self.R) << 16 | Channel(self.G) << 8 | Channel(self.B));
        }
    }
}
