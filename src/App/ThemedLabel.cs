/*
 * Provides two skinned Xamarin.Forms controls. LimitedEntry is a skin-colored Entry that trims its
 * text whenever it grows past MaxCharacters. ThemedLabel takes its font size from a named size
 * plus the profile's font offset, and its colors from SkinColors values through the skin palette.
 * Its theme getters map the current size or color back to an enum value by linear search. The
 * color bindable properties have change callbacks that apply the palette color, so assignments
 * from code and from bindings both recolor the label. AutoSizing tracks the widest width the label
 * has had and can pin WidthRequest to it.
 */
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    #region Entry
    public class LimitedEntry : Entry
    {
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A MaxCharacters of zero, the default, means no limit.
            if (MaxCharacters > 0)
            {
                Entry entry = sender as Entry;
                string text = entry.Text;
                if (text != null && text.Length > MaxCharacters)
                {
                    // Only the final character is dropped, wherever the cursor is. Assigning Text
                    // raises TextChanged again, so the handler repeats until the text fits. For
                    // example, with MaxCharacters 5, pasting 8 characters trims to 7, then 6, then
                    // 5, and then stops.
                    text = text.Remove(text.Length - 1);
                    entry.Text = text;
                }
            }
        }

        #region editshit

        /// <summary>
        /// A double compared against an integer length; a limit of 10.5 keeps 10 characters,
        /// because 11 &gt; 10.5 triggers a trim.
        /// </summary>
        public double MaxCharacters
        {
            get { return (double)GetValue(MaxCharactersProperty); }
            set { SetValue(MaxCharactersProperty, value); }
        }

        public static readonly BindableProperty MaxCharactersProperty = BindableProperty.Create(
            StringTable.GetString(24166),
            typeof(double),
            typeof(LimitedEntry),
            0.0,
            BindingMode.OneWay);

        public double CharacterWidth
        {
            get { return (double)GetValue(CharacterWidthProperty); }
            set { SetValue(CharacterWidthProperty, value); }
        }

        public static readonly BindableProperty CharacterWidthProperty = BindableProperty.Create(
            StringTable.GetString(24203),
            typeof(double),
            typeof(LimitedEntry),
            0.0,
            BindingMode.OneWay);

        #endregion

        public LimitedEntry()
        {
            TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4);
            HorizontalOptions = LayoutOptions.Fill;
            FontFamily = StringTable.GetString(24151);
            // The handler stays attached for the entry's whole lifetime.
            TextChanged += new System.EventHandler<TextChangedEventArgs>(OnTextChanged);
        }
    }

    #endregion //Entry

    #region Label
    #region base
    public class ThemedLabel : Label
    {
        public ThemedLabel()
        {
            string platform = Xamarin.Forms.Device.RuntimePlatform;
            // Every branch assigns the same family string, so only the platform matching the third
            // string keeps the default Label font.
            if (platform == StringTable.GetString(24197))
            {
                FontFamily = StringTable.GetString(24213);
            }
            else if (platform == StringTable.GetString(24217))
            {
                FontFamily = StringTable.GetString(24213);
            }
            else if (platform != StringTable.GetString(24209))
            {
                FontFamily = StringTable.GetString(24213);
            }

            // Goes through ResolveFontSize so that the profile's font offset applies from the
            // start.
            FontSize = ResolveFontSize(Xamarin.Forms.NamedSize.Default);
            TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            HorizontalTextAlignment = TextAlignment.Start;
            VerticalTextAlignment = TextAlignment.Start;
        }

        public Xamarin.Forms.NamedSize NamedFontSize
        {
            get
            {
                // Reverse lookup: returns the first NamedSize, in enum order, whose resolved size
                // equals FontSize. A FontSize set directly, or a profile offset that changed since
                // the size was set, can match none of them and yields Default.
                System.Array sizes = System.Enum.GetValues(typeof(Xamarin.Forms.NamedSize));
                foreach (object size in sizes)
                {
                    if (FontSize == ResolveFontSize((Xamarin.Forms.NamedSize)size))
                    {
                        return (Xamarin.Forms.NamedSize)size;
                    }
                }

                return Xamarin.Forms.NamedSize.Default;
            }

            set
            {
                FontSize = ResolveFontSize(value);
            }
        }

        public SkinColors ForegroundTheme
        {
            get
            {
                // Returns the first SkinColors member, in declaration order, whose palette color
                // equals TextColor. Members that share a color all report as the earliest one, and
                // no match yields Unknown.
                System.Array colors = System.Enum.GetValues(typeof(SkinColors));
                foreach (object color in colors)
                {
                    if (TextColor == SkinColorPalette.GetSkinColor((SkinColors)color))
                    {
                        return (SkinColors)color;
                    }
                }

                return SkinColors.Unknown;
            }

            set
            {
                SetValue(ForegroundColorProperty, value);
                // The property-change callback runs only when the stored value changes, so this
                // explicit call also reapplies the color when the same value is assigned again
                // after TextColor was changed directly.
                ApplyForeground(value);
            }
        }

        public void ApplyForeground(SkinColors color)
        {
            // The SkinColors member with underlying value zero is ignored, and the current
            // TextColor is kept.
            if (color != 0)
            {
                this.TextColor = SkinColorPalette.GetSkinColor(color);
            }
        }

        private static void OnForegroundChanged(Xamarin.Forms.BindableObject bindable, object oldValue, object newValue)
        {
            ThemedLabel label = (ThemedLabel)bindable;
            // Values that are not SkinColors are ignored, and the color is left unchanged.
            if (newValue is SkinColors color)
            {
                label.ApplyForeground(color);
            }
        }

        public SkinColors BackgroundTheme
        {
            get
            {
                // Same first-match reverse lookup as ForegroundTheme, but against BackgroundColor.
                System.Array colors = System.Enum.GetValues(typeof(SkinColors));
                foreach (object color in colors)
                {
                    if (BackgroundColor == SkinColorPalette.GetSkinColor((SkinColors)color))
                    {
                        return (SkinColors)color;
                    }
                }

                return SkinColors.Unknown;
            }

            set
            {
                SetValue(BackgroundThemeProperty, value);
                ApplyBackground(value);
            }
        }

        public void ApplyBackground(SkinColors color)
        {
            if (color != 0)
            {
                this.BackgroundColor = SkinColorPalette.GetSkinColor(color);
            }
        }

        private static void OnBackgroundChanged(Xamarin.Forms.BindableObject bindable, object oldValue, object newValue)
        {
            ThemedLabel label = (ThemedLabel)bindable;
            if (newValue is SkinColors color)
            {
                label.ApplyBackground(color);
            }
        }

        public bool AutoWidth
        {
            get { return (bool)GetValue(AutoWidthProperty); }
            set { SetValue(AutoWidthProperty, value); }
        }

        public bool AutoSizing
        {
            get
            {
                return autoSizing;
            }

            set
            {
                // The equality guard keeps the handlers from being attached twice. Removing them
                // with new delegate instances works because delegates compare by target and
                // method.
                if (autoSizing == value)
                {
                    return;
                }

                autoSizing = value;
                if (autoSizing)
                {
                    SizeChanged += new System.EventHandler(OnSizeChanged);
                    PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnLabelPropertyChanged);
                }
                else
                {
                    SizeChanged -= new System.EventHandler(OnSizeChanged);
                    PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnLabelPropertyChanged);
                }
            }
        }

        private void OnLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Pins the width again when the property named by this table string changes.
            if (e.PropertyName == StringTable.GetString(24228))
            {
                UpdateWidthRequest();
            }
        }

        public void UpdateWidthRequest()
        {
            // maxWidth starts at 0, so nothing is pinned before the first size change records a
            // positive width. After that, the label keeps its widest width; for example, widths of
            // 80 and then 60 give a WidthRequest of 80.
            if (AutoSizing && maxWidth > 0.0)
            {
                WidthRequest = maxWidth;
            }
        }

        private void OnSizeChanged(object sender, System.EventArgs e)
        {
            // Repeated events with an unchanged width are skipped. maxWidth only grows and is not
            // reset, even when AutoSizing is turned off.
            if (lastWidth != Width)
            {
                lastWidth = Width;
                if (Width > maxWidth)
                {
                    maxWidth = Width;
                }
            }
        }

        internal static double ResolveFontSize(Xamarin.Forms.NamedSize size)
        {
            double offset = 0;
            // Before the profile is ready, the unadjusted base size is used. For example, Medium
            // with an offset of 2 on a platform not matching the table string gives 18 + 2 = 20.
            if (global::App.AppContext.Services.Profile.IsReady)
            {
                offset = global::App.AppContext.Services.Profile.Settings.FontOffset;
            }

            return ResolveBaseFontSize(size) + offset;
        }

        internal static double ResolveBaseFontSize(Xamarin.Forms.NamedSize size)
        {
            switch (size)
            {
                case Xamarin.Forms.NamedSize.Large:
                    // The platform matching this string gets every size 4 units larger, for
                    // example Large 26 instead of 22. Any size not listed falls to the Default
                    // values of 18 or 14.
                    return Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(24251) ? 26 : 22;
                case Xamarin.Forms.NamedSize.Medium:
                    return Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(24251) ? 22 : 18;
                case Xamarin.Forms.NamedSize.Small:
                    return Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(24251) ? 16 : 12;
                case Xamarin.Forms.NamedSize.Micro:
                    return Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(24251) ? 14 : 10;
                case Xamarin.Forms.NamedSize.Default:
                default:
                    return Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(24251) ? 18 : 14;
            }
        }

        internal static double ResolvePaddedFontSize(Xamarin.Forms.NamedSize size)
        {
            // Adds 8 to the resolved size; for example, Default with no offset on the smaller-size
            // platform gives 14 + 8 = 22.
            return ResolveFontSize(size) + 8;
        }

        /// <summary>
        /// The Foreground1 default matches the constructor's TextColor, so the stored value and the
        /// shown color agree before any assignment.
        /// </summary>
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.Create(
            StringTable.GetString(24255),
            typeof(SkinColors),
            typeof(ThemedLabel),
            SkinColors.Foreground1,
            BindingMode.OneWay,
            null,
            new Xamarin.Forms.BindableProperty.BindingPropertyChangedDelegate(OnForegroundChanged),
            null,
            null,
            null);

        /// <summary>
        /// The Transparent default matches the constructor's BackgroundColor in the same way.
        /// </summary>
        public static readonly BindableProperty BackgroundThemeProperty = BindableProperty.Create(
            StringTable.GetString(24269),
            typeof(SkinColors),
            typeof(ThemedLabel),
            SkinColors.Transparent,
            BindingMode.OneWay,
            null,
            new Xamarin.Forms.BindableProperty.BindingPropertyChangedDelegate(OnBackgroundChanged),
            null,
            null,
            null);

        public static readonly BindableProperty AutoWidthProperty = BindableProperty.Create(
            StringTable.GetString(24273),
            typeof(bool),
            typeof(ThemedLabel),
            false,
            BindingMode.OneWay,
            null,
            null,
            null,
            null,
            null);

        private bool autoSizing;

        /// <summary>
        /// The widest width seen while AutoSizing was on; UpdateWidthRequest pins WidthRequest to
        /// it.
        /// </summary>
        private double maxWidth;

        /// <summary>
        /// The last width handled, used to skip size events that did not change the width.
        /// </summary>
        private double lastWidth;
    }

    #endregion //base
    #endregion //Label
}
