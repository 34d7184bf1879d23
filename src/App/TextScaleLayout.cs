/*
 * Draws a horizontal bar whose filled part shows a fraction, with a centred text label on top. The
 * constructor nests a fill view inside a full-size track view and lays the label over both.
 * ScaleFactor sets the fill width as a fraction of the track width. That width is recomputed when
 * the factor is set and when the control's size changes. The Text and FillColor setters push their
 * values straight to the label and the fill, besides storing them in bindable properties.
 */
namespace App
{
    internal class TextScaleLayout : global::Xamarin.Forms.AbsoluteLayout
    {
        private global::Xamarin.Forms.AbsoluteLayout track;

        private global::Xamarin.Forms.AbsoluteLayout fill;

        private global::Xamarin.Forms.Label label;

        /// <summary>
        /// Size seen at the last fill update, so SizeChanged events that repeat the same size are
        /// ignored.
        /// </summary>
        private double lastWidth;

        private double lastHeight;

        public static readonly global::Xamarin.Forms.BindableProperty TextProperty;

        public static readonly global::Xamarin.Forms.BindableProperty ScaleFactorProperty;

        public static readonly global::Xamarin.Forms.BindableProperty FillColorProperty;

        internal TextScaleLayout()
        {
            this.track = new global::Xamarin.Forms.AbsoluteLayout();
            this.Children.Add(this.track, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d), global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            this.fill = new global::Xamarin.Forms.AbsoluteLayout();
            // The fill's height follows the track, but its width is absolute and starts at one
            // unit until UpdateFill sets it from ScaleFactor.
            this.track.Children.Add(this.fill, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 1d), global::Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            this.fill.BackgroundColor = SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Foreground1);

            // On the platform named by this string table entry the label gets a fixed 8-point
            // font; on every other platform it uses the Micro named size.
            if (global::Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(23916))
            {
                this.label = LabelFactory.CreateSizedLabel(string.Empty, 8d, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, global::Xamarin.Forms.TextAlignment.Start, global::Xamarin.Forms.TextAlignment.Start);
            }
            else
            {
                this.label = LabelFactory.CreateNamedLabel(string.Empty, global::Xamarin.Forms.NamedSize.Micro, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, global::Xamarin.Forms.TextAlignment.Start, global::Xamarin.Forms.TextAlignment.Start);
            }

            this.label.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            this.label.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            // The label is added after the track, so it is drawn above the fill.
            this.Children.Add(this.label, new global::Xamarin.Forms.Rectangle(0.5, 0.5, 1d, 1d), global::Xamarin.Forms.AbsoluteLayoutFlags.All);
            this.SizeChanged += this.OnSizeChanged;
        }

        private void OnSizeChanged(object sender, global::System.EventArgs e)
        {
            // The comparison is exact, so any change in either dimension triggers a recompute.
            if (this.lastHeight != this.Height || this.lastWidth != this.Width)
            {
                this.lastHeight = this.Height;
                this.lastWidth = this.Width;
                this.UpdateFill();
            }
        }

        private void UpdateFill()
        {
            try
            {
                // For example, a 200-wide track with ScaleFactor 0.35 gives 70. A factor of zero
                // or below is clamped to 1 just below, and a factor above 1 makes the fill wider
                // than the track.
                double width = this.track.Width * this.ScaleFactor;
                if (width < 1d)
                {
                    width = 1d;
                }

                this.fill.WidthRequest = width;
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)this.track.Children).Remove(this.fill);
                this.track.Children.Add(this.fill, new global::Xamarin.Forms.Rectangle(0d, 0d, width, 1d), global::Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
                this.ForceLayout();
            }
            catch (global::System.Exception ex)
            {
                // Failures are traced as ignorable and not rethrown.
                TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(23904) + ex.Message);
            }
        }

        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }
            set
            {
                // The label text is set directly in the setter, before the value is stored.
                this.label.Text = value;
                this.SetValue(TextProperty, value);
            }
        }

        public double ScaleFactor
        {
            get
            {
                return (double)this.GetValue(ScaleFactorProperty);
            }
            set
            {
                // The value is stored before UpdateFill runs, because UpdateFill reads it back
                // through the getter.
                this.SetValue(ScaleFactorProperty, value);
                this.UpdateFill();
            }
        }

        public global::Xamarin.Forms.Color FillColor
        {
            get
            {
                return (global::Xamarin.Forms.Color)this.GetValue(FillColorProperty);
            }
            set
            {
                this.fill.BackgroundColor = value;
                this.SetValue(FillColorProperty, value);
            }
        }

        static TextScaleLayout()
        {
            // Property names come from the string table. The defaults are null text, a factor of 0
            // and the default Color, and all three bindings are one-way.
            TextProperty = global::Xamarin.Forms.BindableProperty.Create(StringTable.GetString(23924), typeof(string), typeof(TextScaleLayout), null, global::Xamarin.Forms.BindingMode.OneWay);
            ScaleFactorProperty = global::Xamarin.Forms.BindableProperty.Create(StringTable.GetString(23938), typeof(double), typeof(TextScaleLayout), 0d, global::Xamarin.Forms.BindingMode.OneWay);
            FillColorProperty = global::Xamarin.Forms.BindableProperty.Create(StringTable.GetString(23947), typeof(global::Xamarin.Forms.Color), typeof(TextScaleLayout), default(global::Xamarin.Forms.Color), global::Xamarin.Forms.BindingMode.OneWay);
        }
    }
}
