// The screen as text (part of the start, stubs/Device): the page the app shows, as an indented tree
// of its elements (the main page, then modal pages), each line the element's type, its text (label,
// button, entry text or placeholder, image file, switch state...), [hidden] for an element that is
// not visible (its subtree folded to one line), [disabled], and [transparent] for opacity 0 (still
// tappable, as on Android). A BoxView (a coloured rectangle) is listed only when it takes taps. Whether
// another element covers one is not worked out. Then come the map (camera and markers), the
// alert dialogs the app shows, the notifications and the intents the app has sent to other apps.
// Each element a finger can reach has a number, #N: buttons, views with tap gestures, entries and
// editors, switches and check boxes, sliders and steppers, views whose native side takes touches,
// list rows, map markers, alert buttons and notifications. What a tap or typing does to each is in
// ScreenTarget.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Zennorio.Device
{
    internal enum TargetKind
    {
        Button,
        Gesture,
        Input,
        Toggle,
        Value,
        Touch,
        Row,
        Marker,
        AlertButton,
        Notification,
    }

    /// <summary>One screen, rendered: its text and what each number stands for.</summary>
    internal sealed class ScreenText
    {
        private const int LongestText = 100;

        private readonly StringBuilder text = new StringBuilder();
        private readonly List<ScreenTarget> targets = new List<ScreenTarget>();

        private ScreenText()
        {
        }

        public string Text => text.ToString();

        public IReadOnlyList<ScreenTarget> Targets => targets;

        internal static ScreenText Render(AppState state, Android.App.Activity activity, IReadOnlyList<AlertArguments> alerts, int startedBefore)
        {
            var screen = new ScreenText();
            switch (state)
            {
                case AppState.NotStarted:
                    screen.Line(0, "(the app is not started)");
                    return screen;
                case AppState.Ended:
                    screen.Line(0, "(the app has ended)");
                    return screen;
                case AppState.Background:
                    screen.Line(0, "(the app is in the background: resume brings it back)");
                    break;
                default:
                    screen.Foreground(activity, alerts);
                    break;
            }
            screen.Notifications();
            screen.Started(startedBefore);
            return screen;
        }

        /// <summary>The pages, the map and the alerts; while an alert is shown only its buttons take taps.</summary>
        private void Foreground(Android.App.Activity activity, IReadOnlyList<AlertArguments> alerts)
        {
            var blocked = alerts.Count > 0;
            var page = Application.Current?.MainPage;
            if (page == null)
            {
                Line(0, "(no page)");
            }
            else
            {
                var modals = page.Navigation.ModalStack.ToList();
                Walk(page, 0, !blocked && modals.Count == 0);
                for (var i = 0; i < modals.Count; i++)
                {
                    Line(0, "modal:");
                    Walk(modals[i], 1, !blocked && i == modals.Count - 1);
                }
            }
            var map = (activity?.FragmentManager.FindFragmentById(Zennorio.Droid.Resource.Id.map) as Android.Gms.Maps.MapFragment)?.Map;
            if (map != null)
            {
                var camera = map.CameraPosition;
                var line = new StringBuilder("map");
                if (camera != null)
                {
                    line.Append(" camera=").Append(Position(camera.Target)).Append(" zoom=").Append(Number(camera.Zoom));
                }
                Line(0, line.Append(" markers=").Append(map.Markers.Count).ToString());
                foreach (var marker in map.Markers)
                {
                    var markerLine = new StringBuilder("Marker");
                    Number(markerLine, !blocked, new ScreenTarget(TargetKind.Marker) { Map = map, Marker = marker });
                    markerLine.Append(' ').Append(Position(marker.Position));
                    Quoted(markerLine, marker.Snippet);
                    Line(1, markerLine.ToString());
                }
            }
            for (var i = 0; i < alerts.Count; i++)
            {
                var alert = alerts[i];
                var line = new StringBuilder("alert");
                Quoted(line, alert.Title);
                Quoted(line, alert.Message);
                Line(0, line.ToString());
                foreach (var (label, accept) in new[] { (alert.Accept, true), (alert.Cancel, false) })
                {
                    if (label != null)
                    {
                        var button = new StringBuilder("Button");
                        Number(button, i == alerts.Count - 1, new ScreenTarget(TargetKind.AlertButton) { Alert = alert, Accept = accept });
                        Quoted(button, label);
                        Line(1, button.ToString());
                    }
                }
            }
        }

        /// <summary>The notifications shown; a tap sends the notification's intent.</summary>
        private void Notifications()
        {
            var shown = Android.App.NotificationManager.Shown;
            if (shown.Count == 0)
            {
                return;
            }
            Line(0, "notifications");
            foreach (var notification in shown.Values)
            {
                var line = new StringBuilder("Notification");
                Number(line, true, new ScreenTarget(TargetKind.Notification) { Notification = notification });
                Quoted(line, notification.ContentTitle);
                Quoted(line, notification.ContentText);
                Line(1, line.ToString());
            }
        }

        /// <summary>The intents the app sent to other apps (a web page opened, a share) since the device started it.</summary>
        private void Started(int startedBefore)
        {
            var started = Android.Content.Context.StartedActivities.Skip(startedBefore).ToList();
            if (started.Count == 0)
            {
                return;
            }
            Line(0, "sent to other apps");
            foreach (var intent in started)
            {
                var line = new StringBuilder("Intent");
                if (intent.Action != null)
                {
                    line.Append(' ').Append(intent.Action);
                }
                if (intent.Data != null)
                {
                    line.Append(' ').Append(intent.Data);
                }
                if (intent.ComponentType != null)
                {
                    line.Append(' ').Append(intent.ComponentType.Name);
                }
                Line(1, line.ToString());
            }
        }

        /// <summary>One element and what is under it; reachable: a finger can reach it (nothing covers or blocks it).</summary>
        private void Walk(Element element, int depth, bool reachable)
        {
            var line = new StringBuilder(TypeName(element.GetType()));
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible)
            {
                if (element is BoxView)
                {
                    return;
                }
                line.Append(" [hidden]");
                var inside = ((IElementController)element).Descendants().Count();
                if (inside > 0)
                {
                    line.Append(" (").Append(inside).Append(" inside)");
                }
                Line(depth, line.ToString());
                return;
            }
            var enabled = visual == null || visual.IsEnabled;
            var transparent = visual != null && visual.InputTransparent;
            var kind = KindOf(element);
            if (kind == null && element is BoxView)
            {
                // A coloured rectangle shows no text: it is on the screen only when it takes taps.
                return;
            }
            if (kind != null)
            {
                Number(line, reachable && enabled && !transparent, new ScreenTarget(kind.Value) { Element = element });
            }
            if (!enabled)
            {
                line.Append(" [disabled]");
            }
            if (visual != null && visual.Opacity <= 0)
            {
                line.Append(" [transparent]");
            }
            Describe(element, line);
            Line(depth, line.ToString());

            // An input-transparent layout passes touches through to its children unless it cascades.
            var childrenReachable = reachable && enabled && !(transparent && (!(element is Layout layout) || layout.CascadeInputTransparent));
            if (element is ListView list)
            {
                Rows(list, depth + 1, childrenReachable);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, depth + 1, childrenReachable);
            }
        }

        /// <summary>A list's rows: each row takes taps (the list's ItemTapped), and its cell's view is walked.</summary>
        private void Rows(ListView list, int depth, bool reachable)
        {
            var items = list.TemplatedItems;
            for (var row = 0; row < items.Count; row++)
            {
                var cell = items[row];
                var line = new StringBuilder("Row");
                Number(line, reachable && cell.IsEnabled, new ScreenTarget(TargetKind.Row) { List = list, Row = row, Cell = cell });
                if (cell is TextCell textCell)
                {
                    Quoted(line, textCell.Text);
                    Quoted(line, textCell.Detail);
                }
                Line(depth, line.ToString());
                if (cell is ViewCell viewCell && viewCell.View != null)
                {
                    Walk(viewCell.View, depth + 1, reachable);
                }
            }
        }

        /// <summary>What a tap does to the element, if anything.</summary>
        private static TargetKind? KindOf(Element element)
        {
            switch (element)
            {
                case Button _:
                case ImageButton _:
                    return TargetKind.Button;
                case Entry _:
                case Editor _:
                case SearchBar _:
                    return TargetKind.Input;
                case Switch _:
                case CheckBox _:
                    return TargetKind.Toggle;
                case Slider _:
                case Stepper _:
                    return TargetKind.Value;
            }
            if (element is VisualElement visual && ScreenTarget.NativeControl(visual) is { HasTouchListeners: true })
            {
                return TargetKind.Touch;
            }
            if (element is View view && view.GestureRecognizers.Any(g => g is TapGestureRecognizer || g is ClickGestureRecognizer))
            {
                return TargetKind.Gesture;
            }
            return null;
        }

        /// <summary>The element's text and state.</summary>
        private static void Describe(Element element, StringBuilder line)
        {
            switch (element)
            {
                case Page page:
                    Quoted(line, page.Title);
                    break;
                case Label label:
                    Quoted(line, label.Text ?? label.FormattedText?.ToString());
                    break;
                case Button button:
                    Quoted(line, button.Text);
                    Image(line, button.ImageSource);
                    break;
                case ImageButton imageButton:
                    Image(line, imageButton.Source);
                    break;
                case Entry entry:
                    Quoted(line, entry.Text ?? string.Empty);
                    Field(line, "placeholder", entry.Placeholder);
                    break;
                case Editor editor:
                    Quoted(line, editor.Text ?? string.Empty);
                    Field(line, "placeholder", editor.Placeholder);
                    break;
                case SearchBar searchBar:
                    Quoted(line, searchBar.Text ?? string.Empty);
                    Field(line, "placeholder", searchBar.Placeholder);
                    break;
                case Switch toggle:
                    line.Append(toggle.IsToggled ? " on" : " off");
                    break;
                case CheckBox checkBox:
                    line.Append(checkBox.IsChecked ? " checked" : " unchecked");
                    break;
                case Slider slider:
                    line.Append(" value=").Append(Number(slider.Value));
                    break;
                case Stepper stepper:
                    line.Append(" value=").Append(Number(stepper.Value));
                    break;
                case Image image:
                    Image(line, image.Source);
                    break;
                case ActivityIndicator indicator:
                    line.Append(indicator.IsRunning ? " running" : " idle");
                    break;
                case ProgressBar progress:
                    line.Append(" progress=").Append(Number(progress.Progress));
                    break;
            }
        }

        private void Number(StringBuilder line, bool reachable, ScreenTarget target)
        {
            if (reachable)
            {
                targets.Add(target);
                line.Append(" #").Append(targets.Count);
            }
        }

        private void Line(int depth, string content) => text.Append(' ', depth * 2).Append(content).Append('\n');

        private static void Field(StringBuilder line, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                line.Append(' ').Append(name).Append('=');
                Quoted(line, value, false);
            }
        }

        private static void Image(StringBuilder line, ImageSource source)
        {
            var name = source switch
            {
                FileImageSource file => file.File,
                UriImageSource uri => uri.Uri?.ToString(),
                FontImageSource font => "font:" + font.Glyph,
                StreamImageSource _ => "(stream)",
                _ => null,
            };
            if (name != null)
            {
                line.Append(" image=").Append(name);
            }
        }

        /// <summary>Text in quotes on one line, cut after LongestText characters.</summary>
        private static void Quoted(StringBuilder line, string value, bool space = true)
        {
            if (value == null)
            {
                return;
            }
            var shown = value.Replace("\r", string.Empty).Replace("\n", "\\n");
            if (shown.Length > LongestText)
            {
                shown = shown.Substring(0, LongestText) + "...";
            }
            if (space)
            {
                line.Append(' ');
            }
            line.Append('"').Append(shown).Append('"');
        }

        private static string Number(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);

        private static string Position(Android.Gms.Maps.Model.LatLng position) =>
            position == null ? "?" : position.Latitude.ToString("0.00000", CultureInfo.InvariantCulture) + "," + position.Longitude.ToString("0.00000", CultureInfo.InvariantCulture);

        private static string TypeName(Type type)
        {
            var name = type.Name;
            var tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }
    }

    /// <summary>An element of the screen that takes taps, typing or swipes, and what each does to it.</summary>
    internal sealed class ScreenTarget
    {
        public ScreenTarget(TargetKind kind)
        {
            Kind = kind;
        }

        public TargetKind Kind { get; }

        public Element Element { get; set; }

        public ListView List { get; set; }

        public int Row { get; set; }

        public Cell Cell { get; set; }

        public Android.Gms.Maps.GoogleMap Map { get; set; }

        public Android.Gms.Maps.Model.Marker Marker { get; set; }

        public AlertArguments Alert { get; set; }

        public bool Accept { get; set; }

        public Android.App.Notification Notification { get; set; }

        /// <summary>The native view of the element's renderer (ViewRenderer.Control), if it has one.</summary>
        internal static Android.Views.View NativeControl(VisualElement element)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(element);
            var control = renderer?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == "Control" && typeof(Android.Views.View).IsAssignableFrom(p.PropertyType));
            return control?.GetValue(renderer) as Android.Views.View;
        }

        /// <summary>Throws when a tap does nothing to this element.</summary>
        public void CheckTap()
        {
            if (Kind == TargetKind.Value)
            {
                throw new InvalidOperationException("A tap does nothing to this element; type a number instead.");
            }
        }

        /// <summary>Throws when this element takes no typing, or takes a number and the text is none.</summary>
        public void CheckTyping(string text)
        {
            if (Kind != TargetKind.Input && Kind != TargetKind.Value)
            {
                throw new InvalidOperationException("This element takes no typing.");
            }
            if (Kind == TargetKind.Value && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                throw new FormatException("This element takes a number.");
            }
        }

        /// <summary>Throws when this element takes no swipes.</summary>
        public void CheckSwipe()
        {
            if (Kind != TargetKind.Touch)
            {
                throw new InvalidOperationException("Only a touch view takes swipes.");
            }
        }

        /// <summary>A tap: as the platform's renderer would pass it on to the element.</summary>
        public void Tap(double? x, double? y, Action<AlertArguments> dismiss)
        {
            switch (Kind)
            {
                case TargetKind.Button when Element is Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case TargetKind.Button when Element is ImageButton imageButton:
                    imageButton.SendPressed();
                    imageButton.SendReleased();
                    imageButton.SendClicked();
                    break;
                case TargetKind.Gesture:
                    var view = (View)Element;
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                    foreach (var tap in single.Count > 0 ? single : taps)
                    {
                        tap.SendTapped(view);
                    }
                    foreach (var click in view.GestureRecognizers.OfType<ClickGestureRecognizer>().ToList())
                    {
                        click.SendClicked(view, ButtonsMask.Primary);
                    }
                    break;
                case TargetKind.Input:
                    ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    break;
                case TargetKind.Toggle when Element is Switch toggle:
                    ((IElementController)toggle).SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                    break;
                case TargetKind.Toggle when Element is CheckBox checkBox:
                    ((IElementController)checkBox).SetValueFromRenderer(CheckBox.IsCheckedProperty, !checkBox.IsChecked);
                    break;
                case TargetKind.Touch:
                    var visual = (VisualElement)Element;
                    var point = Pixels(x ?? visual.Width / 2, y ?? visual.Height / 2);
                    var control = NativeControl(visual);
                    var down = Environment.TickCount64;
                    control.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(down, down, Android.Views.MotionEventActions.Down, point.X, point.Y, 0));
                    control.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(down, down + 80, Android.Views.MotionEventActions.Up, point.X, point.Y, 0));
                    break;
                case TargetKind.Row:
                    List.NotifyRowTapped(Row, Cell);
                    break;
                case TargetKind.Marker:
                    Map.PerformMarkerClick(Marker);
                    break;
                case TargetKind.AlertButton:
                    dismiss(Alert);
                    Alert.SetResult(Accept);
                    break;
                case TargetKind.Notification:
                    Notification.ContentIntent?.Send();
                    break;
            }
        }

        /// <summary>Typing: the entry takes focus, gets the text, and done is pressed (it loses focus, Completed); a slider or stepper takes the number.</summary>
        public void Type(string text)
        {
            var controller = Element as IElementController;
            switch (Element)
            {
                case Entry entry:
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(Entry.TextProperty, text);
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    entry.SendCompleted();
                    break;
                case Editor editor:
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    controller.SetValueFromRenderer(Editor.TextProperty, text);
                    controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    editor.SendCompleted();
                    break;
                case SearchBar searchBar:
                    controller.SetValueFromRenderer(SearchBar.TextProperty, text);
                    searchBar.OnSearchButtonPressed();
                    break;
                case Slider _:
                    controller.SetValueFromRenderer(Slider.ValueProperty, double.Parse(text, CultureInfo.InvariantCulture));
                    break;
                case Stepper _:
                    controller.SetValueFromRenderer(Stepper.ValueProperty, double.Parse(text, CultureInfo.InvariantCulture));
                    break;
            }
        }

        /// <summary>A finger dragged across a touch view: down, a move every 16 ms, up; between events the main thread runs.</summary>
        public void Swipe(double x1, double y1, double x2, double y2, int milliseconds, Action between)
        {
            var control = NativeControl((VisualElement)Element);
            var from = Pixels(x1, y1);
            var to = Pixels(x2, y2);
            var steps = Math.Max(1, milliseconds / 16);
            var down = Environment.TickCount64;
            control.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(down, down, Android.Views.MotionEventActions.Down, from.X, from.Y, 0));
            for (var step = 1; step <= steps; step++)
            {
                between();
                var share = (float)step / steps;
                control.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(down, down + (long)milliseconds * step / steps, Android.Views.MotionEventActions.Move,
                    from.X + (to.X - from.X) * share, from.Y + (to.Y - from.Y) * share, 0));
            }
            between();
            control.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(down, down + milliseconds, Android.Views.MotionEventActions.Up, to.X, to.Y, 0));
        }

        /// <summary>A point in dp (Xamarin.Forms units) inside the element, in the screen's pixels.</summary>
        private static (float X, float Y) Pixels(double x, double y)
        {
            var density = Android.App.Application.Context.Resources.DisplayMetrics.Density;
            return ((float)(x * density), (float)(y * density));
        }
    }
}
