/*
 * Styles the native Android text box behind a LimitedEntry. It makes the background transparent,
 * colors the hint slate gray, loads a typeface from the entry's FontFamily, and sets the text
 * size, vertical centering and left padding. OnElementChanged runs the work once a native control
 * exists. ApplyStyle sets the colors and the font name, and LoadTypeface falls back from an app
 * asset to a file path and then to the default font. An exception during styling is traced and
 * breaks into an attached debugger, and the entry keeps whatever was applied before the failure.
 */
using Android.Widget;
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.LimitedEntry), typeof(App.CustomEntryRenderer))]

namespace App
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            // Control is null when no native EditText exists yet, so after the base call there is
            // nothing to style and the method stops.
            if (base.Control == null)
            {
                return;
            }
            LimitedEntry entry = base.Element as LimitedEntry;
            Android.Widget.EditText editText = base.Control;
            try
            {
                this.ApplyStyle(entry, editText);
                // FontSize is applied in density-independent units, so it scales with the screen
                // density.
                editText.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)entry.FontSize);
                editText.Gravity = Android.Views.GravityFlags.CenterVertical;
                // SetPadding takes pixels, so the text sits 8 pixels from the left edge with no
                // padding on the other sides.
                editText.SetPadding(8, 0, 0, 0);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177423) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }
        private void ApplyStyle(LimitedEntry entry, EditText editText)
        {
            editText.SetBackgroundColor(Android.Graphics.Color.Transparent);
            editText.SetHintTextColor(Android.Graphics.Color.SlateGray);
            // The transparent background and slate gray hint are applied before this check, so an
            // entry without a font family still gets them.
            if (entry == null || string.IsNullOrEmpty(entry.FontFamily))
            {
                return;
            }
            string fontFamily = entry.FontFamily;
            // The name is kept as is only when the last match of the table string starts exactly
            // four characters before its end; for a 10-character name that index must be 6,
            // otherwise the name is passed through the format string.
            if (fontFamily.LastIndexOf(StringTable.GetString(1177427), StringComparison.Ordinal) != fontFamily.Length - 4)
            {
                fontFamily = string.Format(StringTable.GetString(1177429), fontFamily);
            }
            editText.Typeface = this.LoadTypeface(fontFamily);
        }
        /// <summary>
        /// Does not throw: it tries an asset first, then the same prefixed path as a file, and
        /// returns Typeface.Default if both fail, writing each failure to the console.
        /// </summary>
        private Android.Graphics.Typeface LoadTypeface(string fontName)
        {
            try
            {
                return Android.Graphics.Typeface.CreateFromAsset(base.Context.Assets, StringTable.GetString(1177453) + fontName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString(1177442), ex);
                try
                {
                    return Android.Graphics.Typeface.CreateFromFile(StringTable.GetString(1177453) + fontName);
                }
                catch (Exception fileEx)
                {
                    Console.WriteLine(StringTable.GetString(1177478), fileEx);
                    return Android.Graphics.Typeface.Default;
                }
            }
        }
    }
}
