/*
 * Applies the app's font and text styling to the native TextView behind a ThemedLabel.
 * ApplyFormatting runs when the element is attached and again whenever the font family, text,
 * formatted text or text color changes. It picks one of two asset typefaces by the Bold attribute,
 * underlines the text when AutoWidth is set, and rebuilds formatted text as a string with colored
 * spans. Failures are traced as ignorable and break into an attached debugger instead of
 * propagating.
 */
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.ThemedLabel), typeof(App.CustomLabelRenderer))]

namespace App
{
    public class CustomLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        /// <summary>
        /// Kept from the constructor so that asset typefaces can be loaded from its Assets.
        /// </summary>
        private Context context;
        public CustomLabelRenderer(Context context) : base(context)
        {
            this.context = context;
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            this.ApplyFormatting();
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            ThemedLabel label = (ThemedLabel)base.Element;
            // Changes to other properties, such as FontAttributes or AutoWidth, do not reformat
            // here; they take effect the next time one of these four changes.
            if (e.PropertyName == Xamarin.Forms.Label.FontFamilyProperty.PropertyName
                || e.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName
                || e.PropertyName == Xamarin.Forms.Label.FormattedTextProperty.PropertyName
                || e.PropertyName == Xamarin.Forms.Label.TextColorProperty.PropertyName)
            {
                this.ApplyFormatting();
            }
        }
        private void ApplyFormatting()
        {
            try
            {
                // If the element is not a ThemedLabel, this cast throws and the outer catch traces
                // the error.
                ThemedLabel label = (ThemedLabel)base.Element;
                // The typeface is replaced outright from an asset, so the Forms FontFamily value
                // does not choose the font here.
                if (label.FontAttributes.HasFlag(Xamarin.Forms.FontAttributes.Bold))
                {
                    base.Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(context.Assets, StringTable.GetString(1177528));
                }
                else
                {
                    base.Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(context.Assets, StringTable.GetString(1177536));
                }
                if (label.AutoWidth)
                {
                    // The underline flag is ORed into the existing paint flags, and nothing in
                    // this method clears it.
                    base.Control.PaintFlags = base.Control.PaintFlags | Android.Graphics.PaintFlags.UnderlineText;
                }
                if (label.FormattedText != null)
                {
                    try
                    {
                        SpannableStringBuilder builder = new SpannableStringBuilder();
                        foreach (Xamarin.Forms.Span span in label.FormattedText.Spans)
                        {
                            builder.Append(span.Text);
                            ForegroundColorSpan colorSpan = new ForegroundColorSpan(Xamarin.Forms.Platform.Android.ColorExtensions.ToAndroid(span.ForegroundColor));
                            // Each span's color covers only the text it just appended: for spans
                            // "ab" then "cde", the ranges are 0 to 2 and 2 to 5.
                            // ExclusiveExclusive keeps text inserted later at either edge from
                            // taking the color.
                            builder.SetSpan(colorSpan, builder.Length() - span.Text.Length, builder.Length(), SpanTypes.ExclusiveExclusive);
                        }
                        base.Control.SetText(builder, Android.Widget.TextView.BufferType.Normal);
                    }
                    catch (Exception)
                    {
                        // A failure while building spans is caught here with no trace entry, and
                        // the typeface and underline set earlier stay in place.
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(1177581) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }
    }
}
