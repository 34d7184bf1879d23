// Stand-in for Mono.Android's view, widget, graphics and text namespaces (Android.Views,
// Android.Views.InputMethods, Android.Widget, Android.Graphics, Android.Text, Android.Text.Style).
// Nothing is drawn: views keep their properties, and a host may hand a view touch events
// (View.DispatchTouchEvent). Only the members the app calls, plus those a host needs; those say so.
using System;
using System.Text;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public event EventHandler<TouchEventArgs> Touch;

        public Android.Content.Context Context { get; }

        public int Height { get; set; }

        public int Width { get; set; }

        /// <summary>Views are not attached to a window here.</summary>
        public Android.OS.IBinder WindowToken => null;

        /// <summary>Nothing is drawn here, so the look of a view is not kept.</summary>
        public void SetBackgroundColor(Android.Graphics.Color color)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>Host: whether the view takes touches (a Touch handler is set).</summary>
        public bool HasTouchListeners => Touch != null;

        /// <summary>Host: hands the view a touch event; the Touch handlers see it.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            Touch?.Invoke(this, args);
            return Touch != null && args.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Android.Content.Context context) : base(context)
        {
        }
    }

    /// <summary>A touch: its action, position in pixels and time in milliseconds.</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float x;
        private readonly float y;

        private MotionEvent(long eventTime, MotionEventActions action, float x, float y)
        {
            EventTime = eventTime;
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public long EventTime { get; }

        /// <summary>Host: makes a touch event.</summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
            new MotionEvent(eventTime, action, x, y);

        public float GetX() => x;

        public float GetY() => y;
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    /// <summary>
    /// Turns touch events into gestures for its listener: a press that stays within a few pixels is a
    /// tap, a move beyond them scrolls, and a release moving fast enough is a fling.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        private const float TouchSlop = 16f;
        private const float MinimumFlingVelocity = 100f;
        private readonly IOnGestureListener listener;
        private MotionEvent down;
        private MotionEvent last;
        private bool scrolling;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = last = e;
                    scrolling = false;
                    return listener.OnDown(e);
                case MotionEventActions.Move when down != null:
                    var moved = scrolling || Math.Abs(e.GetX() - down.GetX()) > TouchSlop || Math.Abs(e.GetY() - down.GetY()) > TouchSlop;
                    var handled = false;
                    if (moved)
                    {
                        scrolling = true;
                        handled = listener.OnScroll(down, e, last.GetX() - e.GetX(), last.GetY() - e.GetY());
                    }
                    last = e;
                    return handled;
                case MotionEventActions.Up when down != null:
                    var start = down;
                    down = null;
                    if (!scrolling)
                    {
                        var tapped = listener.OnSingleTapUp(e);
                        if (listener is IOnDoubleTapListener taps)
                        {
                            tapped |= taps.OnSingleTapConfirmed(e);
                        }
                        return tapped;
                    }
                    var seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    var velocityX = (e.GetX() - start.GetX()) / seconds;
                    var velocityY = (e.GetY() - start.GetY()) / seconds;
                    return Math.Abs(velocityX) + Math.Abs(velocityY) > MinimumFlingVelocity
                        && listener.OnFling(start, e, velocityX, velocityY);
                default:
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener
        {
            bool OnDoubleTap(MotionEvent e);
            bool OnDoubleTapEvent(MotionEvent e);
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        /// <summary>A listener that handles nothing; subclasses pick the gestures they want.</summary>
        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnDoubleTap(MotionEvent e) => false;
            public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 16,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 32,
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The screen: its real metrics are the resources' display metrics (no system bars here).</summary>
    public class Display : Java.Lang.Object
    {
        public void GetRealMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
            outMetrics.Density = metrics.Density;
            outMetrics.HeightPixels = metrics.HeightPixels;
            outMetrics.WidthPixels = metrics.WidthPixels;
            outMetrics.Xdpi = metrics.Xdpi;
            outMetrics.Ydpi = metrics.Ydpi;
        }

        internal sealed class WindowManager : Java.Lang.Object, IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    /// <summary>
    /// The layout inflater service. The app's layout resources are not in the source: every layout
    /// inflates to an empty LinearLayout.
    /// </summary>
    public interface LayoutInflater
    {
        View Inflate(int resource, ViewGroup root) => new Android.Widget.LinearLayout(Android.App.Application.Context);
    }

    /// <summary>The activity's window; there is no on-screen keyboard to make room for.</summary>
    public class Window : Java.Lang.Object
    {
        public void SetSoftInputMode(SoftInput mode)
        {
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    /// <summary>The input method service: there is no on-screen keyboard here, so there is none to hide.</summary>
    public interface InputMethodManager
    {
        bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Android.Content.Context context) : base(context)
        {
        }

        public Android.Views.GravityFlags Gravity { get; set; }

        public Android.Graphics.PaintFlags PaintFlags { get; set; }

        public Android.Graphics.Typeface Typeface { get; set; }

        public string Text { get; private set; }

        public void SetHintTextColor(Android.Graphics.Color color)
        {
        }

        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
        }

        public enum BufferType
        {
            Normal = 0,
        }
    }

    public class EditText : TextView
    {
        public EditText(Android.Content.Context context) : base(context)
        {
        }
    }

    public class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Android.Content.Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : Android.Views.ViewGroup
    {
        public RelativeLayout(Android.Content.Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics
{
    /// <summary>An image in memory; here it has a size in pixels and no pixels: nothing is drawn.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height);

        /// <summary>A bitmap of the given size; as on Android, both sides must be above 0.</summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            return new Bitmap(width, height);
        }

        /// <summary>The source scaled to the given size; as on Android, both sides must be above 0.</summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            CreateBitmap(dstWidth, dstHeight, Config.Argb8888);

        public sealed class Config : Java.Lang.Object
        {
            private Config()
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The side of a drawable in dp: every marker drawable in src/Resources/drawable declares 24dp x 24dp.</summary>
        private const float DrawableSizeDp = 24f;

        /// <summary>
        /// An image from encoded bytes; null when there are none. A PNG has the size its header gives;
        /// other data is not decoded here, and counts as a drawable's size (DecodeResource).
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (length <= 0)
            {
                return null;
            }
            var bytes = data.AsSpan(offset, length);
            ReadOnlySpan<byte> pngSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (bytes.Length >= 24 && bytes.StartsWith(pngSignature))
            {
                // The IHDR chunk comes first: width and height are big-endian ints at bytes 16 and 20.
                var width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(bytes.Slice(16, 4));
                var height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(bytes.Slice(20, 4));
                if (width > 0 && height > 0)
                {
                    return new Bitmap(width, height);
                }
            }
            return DecodeResource(Android.Content.Res.Resources.System, 0);
        }

        /// <summary>
        /// A drawable of the app. Its file is not read: every drawable of the app declares 24dp x 24dp,
        /// so the bitmap is that size in pixels at the resources' density.
        /// </summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var side = (int)(DrawableSizeDp * res.DisplayMetrics.Density + 0.5f);
            return new Bitmap(side, side);
        }
    }

    /// <summary>Draws into a bitmap; nothing is drawn here, so the bitmap keeps only its size.</summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }
    }

    /// <summary>How to draw; nothing is drawn here, so a filter set on it changes nothing.</summary>
    public class Paint : Java.Lang.Object
    {
        public ColorFilter SetColorFilter(ColorFilter filter) => filter;
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    /// <summary>A 4x5 colour matrix: a row per output channel (R, G, B, A), the offset in the last column.</summary>
    public class ColorMatrix : Java.Lang.Object
    {
        private readonly float[] values = new float[20];

        /// <summary>Copies the first 20 values; as on Android, fewer than 20 throw.</summary>
        public ColorMatrix(float[] src)
        {
            Array.Copy(src, values, 20);
        }
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
        }
    }

    /// <summary>A colour as Android packs it: alpha, red, green, blue in one int.</summary>
    public readonly struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color SlateGray => new Color(unchecked((int)0xFF708090));
        public static Color Transparent => new Color(0);

        public static implicit operator int(Color color) => color.argb;
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }

    /// <summary>A font, known by the asset or file it comes from; nothing is rendered, so it is not read.</summary>
    public sealed class Typeface : Java.Lang.Object
    {
        private Typeface(string source)
        {
            Source = source;
        }

        public static Typeface Default { get; } = new Typeface(null);

        public string Source { get; }

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface("asset:" + path);

        public static Typeface CreateFromFile(string path) => new Typeface(path);
    }
}

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
    }

    /// <summary>Text with marked-up ranges (spans).</summary>
    public class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly StringBuilder text = new StringBuilder();

        public SpannableStringBuilder Append(string text)
        {
            this.text.Append(text);
            return this;
        }

        public int Length() => text.Length;

        /// <summary>Marks up a range; nothing is drawn, so only the range is checked.</summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end < start || end > text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(end), "Span " + start + "..." + end + " is outside the text.");
            }
        }

        public override string ToString() => text.ToString();
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }
}
