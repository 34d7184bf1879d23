/*
 * A bordered Xamarin.Forms grid that fills part of its inner area in proportion to a 0–1 progress
 * value and overlays three text labels. Bindable properties created in the static constructor
 * route changes through static callbacks to instance setters, which update the child views.
 * Progress and size changes both start an animation, run through SafeTaskRunner, that resizes a
 * fill view inside a track; on completion, or when animation is disabled, the track is hidden and
 * a separately sized static fill is shown. Placement, fixed at construction, chooses horizontal or
 * vertical growth and the edge it grows from, and for Left and Bottom the labels are rotated.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// A 3-row by 4-column grid: the outer 1-unit rows and columns hold the border boxes, and the
    /// two equal star columns in the middle hold the fill and the labels.
    /// </summary>
    internal class SplitProgressBar : Grid
    {
        /// <summary>
        /// The view moved and resized by LayoutTo during animation; it lives inside animatedTrack.
        /// </summary>
        private AbsoluteLayout fillBar;
        /// <summary>
        /// Container spanning both inner columns; visible only while an animation is running.
        /// </summary>
        private AbsoluteLayout animatedTrack;
        /// <summary>
        /// The four edge boxes in the order top, bottom, left, right; they are shown, hidden and
        /// recoloured together.
        /// </summary>
        private List<BoxView> borderBoxes;
        private Label leftLabel;
        private Label rightLabel;
        private Label centerLabel;
        /// <summary>
        /// Fill shown after animation; it is sized through WidthRequest or HeightRequest, and its
        /// alignment options pin it to the edge the fill grows from.
        /// </summary>
        private AbsoluteLayout staticFill;
        /// <summary>
        /// Set once in the constructor and read by layout, label rotation and both fill paths.
        /// </summary>
        private Placement placement;
        /// <summary>
        /// Last positive size seen, so a repeated SizeChanged with the same size does not restart
        /// the animation; also used as the rotated label size.
        /// </summary>
        private double lastWidth;
        private double lastHeight;
        /// <summary>
        /// All bindable property fields are assigned in the static constructor.
        /// </summary>
        public static readonly BindableProperty IsAnimationEnabledProperty;
        public static readonly BindableProperty AnimationDurationProperty;
        public static readonly BindableProperty ShowSegmentsProperty;
        public static readonly BindableProperty PrimaryTextProperty;
        public static readonly BindableProperty SecondaryTextProperty;
        public static readonly BindableProperty TertiaryTextProperty;
        public static readonly BindableProperty ProgressProperty;
        public static readonly BindableProperty SegmentColorProperty;
        public static readonly BindableProperty FillColorProperty;
        public static readonly BindableProperty LabelFontSizeProperty;

        internal SplitProgressBar(Placement placement = Placement.None)
        {
            this.placement = placement;

            HeightRequest = 20.0;
            HorizontalOptions = LayoutOptions.Fill;
            VerticalOptions = LayoutOptions.Fill;
            Padding = new Thickness(0.0);
            ColumnSpacing = 1.0;
            RowSpacing = 1.0;

            // Rows are a 1-unit top border, a star content row and a 1-unit bottom border; with
            // ColumnSpacing and RowSpacing of 1 this leaves the inner area 4 units smaller than
            // the bar in each direction.
            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute) }
            };

            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Absolute) }
            };

            var topBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground1) };
            var bottomBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground1) };
            var leftBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground1) };
            var rightBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground1) };

            borderBoxes = new List<BoxView>();
            borderBoxes.Add(topBorder);
            borderBoxes.Add(bottomBorder);
            borderBoxes.Add(leftBorder);
            borderBoxes.Add(rightBorder);

            // Arguments are left, right, top and bottom cell bounds, so the top and bottom borders
            // span all four columns and the side borders span all three rows.
            Children.Add(topBorder, 0, 4, 0, 1);
            Children.Add(bottomBorder, 0, 4, 2, 3);
            Children.Add(leftBorder, 0, 1, 0, 3);
            Children.Add(rightBorder, 3, 4, 0, 3);

            animatedTrack = new AbsoluteLayout();

            fillBar = new AbsoluteLayout();
            fillBar.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
            // AbsoluteLayoutFlags.All makes these rectangles fractions of the track;
            // AnimateProgressAsync later moves the fill to absolute pixel bounds with LayoutTo.
            // For None the fill starts at the left edge with zero width and full height.
            if (this.placement == Placement.Left)
            {
                animatedTrack.Children.Add(fillBar,
                    new Rectangle(0.0, 1.0, 0.0, 0.0),
                    AbsoluteLayoutFlags.All);
            }
            else if (this.placement == Placement.Right)
            {
                animatedTrack.Children.Add(fillBar,
                    new Rectangle(1.0, 1.0, 0.0, 1.0),
                    AbsoluteLayoutFlags.All);
            }
            else if (this.placement == Placement.Bottom)
            {
                animatedTrack.Children.Add(fillBar,
                        new Rectangle(0.0, 1.0, 1.0, 1.0),
                        AbsoluteLayoutFlags.All);
            }
            else
            {
                animatedTrack.Children.Add(fillBar,
                    new Rectangle(0.0, 0.0, 0.0, 1.0),
                    AbsoluteLayoutFlags.All);
            }

            // Each static fill starts hidden with a 1-unit request along its growth axis, which
            // ShowStaticFill replaces.
            if (this.placement == Placement.Left)
            {
                staticFill = new AbsoluteLayout()
                {
                    VerticalOptions = LayoutOptions.Start,
                    IsVisible = false,
                    HeightRequest = 1.0
                };
            }
            else if (this.placement == Placement.Right)
            {
                staticFill = new AbsoluteLayout()
                {
                    HorizontalOptions = LayoutOptions.End,
                    IsVisible = false,
                    WidthRequest = 1.0
                };
            }
            else if (this.placement == Placement.Bottom)
            {
                staticFill = new AbsoluteLayout()
                {
                    VerticalOptions = LayoutOptions.End,
                    IsVisible = false,
                    HeightRequest = 1.0
                };
            }
            else
            {
                staticFill = new AbsoluteLayout()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    IsVisible = false,
                    WidthRequest = 1.0
                };
            }
            staticFill.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);

            // The track and the static fill share the same cells; visibility is switched between
            // them.
            Children.Add(animatedTrack, 1, 3, 1, 2);

            Children.Add(staticFill, 1, 3, 1, 2);

            centerLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Micro,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            leftLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Micro,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(2.0, 0.0, 0.0, 0.0)
            };

            rightLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Micro,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0.0, 0.0, 2.0, 0.0)
            };

            // Labels are added after the fills so they draw on top; the centre label spans both
            // inner columns, while the left and right labels take one column each.
            Children.Add(centerLabel, 1, 3, 1, 2);

            Children.Add(leftLabel, 1, 1);

            Children.Add(rightLabel, 2, 1);

            // Fill sizes depend on the current Width and Height, so each size change has to
            // recompute them.
            SizeChanged += new EventHandler(this.OnSizeChanged);
        }

        /// <summary>
        /// Ignores sizes of zero, which occur before the first layout, and sizes equal to the
        /// cached ones.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (Height > 0.0 && Width > 0.0)
            {
                if (lastHeight == Height && lastWidth == Width)
                {
                    return;
                }
                lastHeight = Height;
                lastWidth = Width;
                // For vertical placements each label gets the bar's size, is rotated 90 degrees
                // about its top-left corner, and is shifted right by the bar's width so the
                // rotated text lands back inside the bar.
                if (placement == Placement.Left || placement == Placement.Bottom)
                {
                    foreach (var label in new[] { centerLabel, leftLabel, rightLabel })
                    {
                        label.HeightRequest = lastHeight;
                        label.WidthRequest = lastWidth;
                        label.AnchorX = 0.0;
                        label.AnchorY = 0.0;
                        label.Rotation = 90.0;
                        label.TranslationX = lastWidth;
                    }
                }
                // Restarts the animation so the fill matches the new dimensions.
                this.StartProgressAnimation();
            }
        }

        internal bool IsAnimationEnabled
        {
            get { return (bool)GetValue(IsAnimationEnabledProperty); }
            set { SetValue(IsAnimationEnabledProperty, value); }
        }

        internal int AnimationDuration
        {
            get { return (int)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        internal bool ShowSegments
        {
            get { return (bool)GetValue(ShowSegmentsProperty); }
            set { SetValue(ShowSegmentsProperty, value); }
        }

        /// <summary>
        /// Writes ProgressProperty through SetValue, bypassing the clamp in the Progress setter;
        /// the duration is set to 0 only for the span of that write and the saved value is restored
        /// afterwards.
        /// </summary>
        internal void ResetProgress()
        {
            int duration = AnimationDuration;
            AnimationDuration = 0;
            SetValue(ProgressProperty, 0);
            AnimationDuration = duration;
        }

        /// <summary>
        /// True restores the 1-unit border rows 0 and 2, columns 0 and 3 and the spacing; false
        /// hides the boxes and collapses those tracks and the spacing to zero so the content area
        /// covers the whole bar.
        /// </summary>
        public void UpdateSegmentLayout(bool showSegments)
        {
            if (showSegments)
            {
                foreach (var box in borderBoxes)
                {
                    box.IsVisible = true;
                }
                RowSpacing = 1.0;
                ColumnSpacing = 1.0;
                RowDefinitions[0].Height = new GridLength(1.0, GridUnitType.Absolute);
                RowDefinitions[2].Height = new GridLength(1.0, GridUnitType.Absolute);
                ColumnDefinitions[0].Width = new GridLength(1.0, GridUnitType.Absolute);
                ColumnDefinitions[3].Width = new GridLength(1.0, GridUnitType.Absolute);
                return;
            }
            foreach (var box in borderBoxes)
            {
                box.IsVisible = false;
            }
            RowSpacing = 0.0;
            ColumnSpacing = 0.0;
            RowDefinitions[0].Height = new GridLength(0.0, GridUnitType.Absolute);
            RowDefinitions[2].Height = new GridLength(0.0, GridUnitType.Absolute);
            ColumnDefinitions[0].Width = new GridLength(0.0, GridUnitType.Absolute);
            ColumnDefinitions[3].Width = new GridLength(0.0, GridUnitType.Absolute);
        }

        /// <summary>
        /// Like the other callbacks below, this checks both the target type and the new value's
        /// type before forwarding to the instance setter, and ignores anything else.
        /// </summary>
        private static void OnShowSegmentsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is bool)
                {
                    bar.UpdateSegmentLayout((bool)newValue);
                }
            }
        }

        /// <summary>
        /// Called from both OnSizeChanged and OnProgressChanged; OnProgressAnimationCompleted is
        /// passed as the callback that swaps in the static fill.
        /// </summary>
        private void StartProgressAnimation()
        {
            SafeTaskRunner.RunSafelyWithCallback(AnimateProgressAsync, OnProgressAnimationCompleted);
        }

        public string PrimaryText
        {
            get { return (string)GetValue(PrimaryTextProperty); }
            set { SetValue(PrimaryTextProperty, value); }
        }

        /// <summary>
        /// Clearing first makes the final assignment count as a change even when the new text
        /// equals the current text. Primary text goes to the centre label.
        /// </summary>
        public void SetPrimaryText(string text)
        {
            centerLabel.Text = string.Empty;
            centerLabel.Text = text;
        }

        private static void OnPrimaryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                // Null is accepted, so clearing the property empties the label.
                if (newValue is string || newValue == null)
                {
                    bar.SetPrimaryText((string)newValue);
                }
            }
        }

        public string SecondaryText
        {
            get { return (string)GetValue(SecondaryTextProperty); }
            set { SetValue(SecondaryTextProperty, value); }
        }

        /// <summary>
        /// Secondary text goes to the left label.
        /// </summary>
        public void SetSecondaryText(string text)
        {
            leftLabel.Text = string.Empty;
            leftLabel.Text = text;
        }

        private static void OnSecondaryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is string || newValue == null)
                {
                    bar.SetSecondaryText((string)newValue);
                }
            }
        }

        public string TertiaryText
        {
            get { return (string)GetValue(TertiaryTextProperty); }
            set { SetValue(TertiaryTextProperty, value); }
        }

        /// <summary>
        /// Tertiary text goes to the right label.
        /// </summary>
        public void SetTertiaryText(string text)
        {
            rightLabel.Text = string.Empty;
            rightLabel.Text = text;
        }

        private static void OnTertiaryTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is string || newValue == null)
                {
                    bar.SetTertiaryText((string)newValue);
                }
            }
        }

        /// <summary>
        /// Only this setter clamps: 1.4 is stored as 1.0 and -0.2 as 0.0.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set
            {
                if (value > 1.0)
                {
                    value = 1.0;
                }
                else if (value < 0.0)
                {
                    value = 0.0;
                }
                SetValue(ProgressProperty, value);
            }
        }

        /// <summary>
        /// The argument is not used; the animation reads the Progress property itself.
        /// </summary>
        public void OnProgressChanged(double progress)
        {
            this.StartProgressAnimation();
        }

        private static void OnProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is double)
                {
                    bar.OnProgressChanged((double)newValue);
                }
            }
        }

        public Color SegmentColor
        {
            get { return (Color)GetValue(SegmentColorProperty); }
            set { SetValue(SegmentColorProperty, value); }
        }

        /// <summary>
        /// Recolours all four border boxes at once.
        /// </summary>
        public void SetSegmentColor(Color color)
        {
            foreach (var box in borderBoxes)
            {
                box.Color = color;
            }
        }

        private static void OnSegmentColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is Color)
                {
                    bar.SetSegmentColor((Color)newValue);
                }
            }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        /// <summary>
        /// Both fills are recoloured so the colour matches whichever one is visible.
        /// </summary>
        public void SetFillColor(Color color)
        {
            fillBar.BackgroundColor = color;
            staticFill.BackgroundColor = color;
        }

        private static void OnFillColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(bindable is SplitProgressBar bar)
            {
                if(newValue is Color)
                {
                    bar.SetFillColor((Color)newValue);
                }
            }
        }

        public NamedSize LabelFontSize
        {
            get { return (NamedSize)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        /// <summary>
        /// Each label's size is resolved separately through ThemedLabel.ResolveFontSize.
        /// </summary>
        public void SetLabelFontSize(NamedSize size)
        {
            foreach (var label in new[] { centerLabel, leftLabel, rightLabel })
            {
                label.FontSize = ThemedLabel.ResolveFontSize(size);
            }
        }

        private static void OnLabelFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SplitProgressBar bar)
            {
                if (newValue is NamedSize)
                {
                    bar.SetLabelFontSize((NamedSize)newValue);
                }
            }
        }

        /// <summary>
        /// Defaults: animation on, a duration of 2000 passed to LayoutTo, borders shown, texts
        /// null, progress 0.0, colours matching those set in the instance constructor, and Micro
        /// labels. IsAnimationEnabled and AnimationDuration have no change callbacks, so they take
        /// effect at the next animation.
        /// </summary>
        static SplitProgressBar()
        {
            IsAnimationEnabledProperty = BindableProperty.Create(StringTable.GetString(22914), typeof(bool), typeof(SplitProgressBar), true, BindingMode.OneWay, default, default, default, default, default);
            AnimationDurationProperty = BindableProperty.Create(StringTable.GetString(22967), typeof(int), typeof(SplitProgressBar), 2000, BindingMode.OneWay, default, default, default, default, default);
            ShowSegmentsProperty = BindableProperty.Create(StringTable.GetString(23001), typeof(bool), typeof(SplitProgressBar), true, BindingMode.OneWay, default, OnShowSegmentsChanged, default, default, default);
            PrimaryTextProperty = BindableProperty.Create(StringTable.GetString(22938), typeof(string), typeof(SplitProgressBar), null, BindingMode.OneWay, default, OnPrimaryTextChanged, default, default, default);
            SecondaryTextProperty = BindableProperty.Create(StringTable.GetString(22953), typeof(string), typeof(SplitProgressBar), null, BindingMode.OneWay, default, OnSecondaryTextChanged, default, default, default);
            TertiaryTextProperty = BindableProperty.Create(StringTable.GetString(23021), typeof(string), typeof(SplitProgressBar), null, BindingMode.OneWay, default, OnTertiaryTextChanged, default, default, default);
            ProgressProperty = BindableProperty.Create(StringTable.GetString(22997), typeof(double), typeof(SplitProgressBar), 0.0, BindingMode.OneWay, default, OnProgressPropertyChanged, default, default, default);
            SegmentColorProperty = BindableProperty.Create(StringTable.GetString(22944), typeof(Xamarin.Forms.Color), typeof(SplitProgressBar), SkinColorPalette.GetSkinColor(SkinColors.Foreground1), BindingMode.OneWay, default, OnSegmentColorChanged, default, default, default);
            FillColorProperty = BindableProperty.Create(StringTable.GetString(22972), typeof(Xamarin.Forms.Color), typeof(SplitProgressBar), SkinColorPalette.GetSkinColor(SkinColors.Primary1), BindingMode.OneWay, default, OnFillColorChanged, default, default, default);
            LabelFontSizeProperty = BindableProperty.Create(StringTable.GetString(23015), typeof(Xamarin.Forms.NamedSize), typeof(SplitProgressBar), NamedSize.Micro, BindingMode.OneWay, default, OnLabelFontSizeChanged, default, default, default);
        }

        /// <summary>
        /// Computes target pixel bounds inside the track, subtracting 4 from the bar size for the
        /// two border tracks and three spacing gaps around the inner area. The 4 is subtracted even
        /// when the borders are collapsed.
        /// </summary>
        private async Task AnimateProgressAsync()
        {
            if (!IsAnimationEnabled)
            {
                ShowStaticFill();
                return;
            }
            animatedTrack.IsVisible = true;
            staticFill.IsVisible = false;

            // Left grows downward from the top; Bottom is placed at y = raw minus filled so it
            // grows upward. Example: height 104 and progress 0.5 give raw 100 and filled 50, so
            // Bottom's fill spans y 50 to 100.
            if (placement == Placement.Left || placement == Placement.Bottom)
            {
                double heightRaw = Height - 4.0;
                double heightAdjusted = heightRaw * Progress;

                if (placement == Placement.Left)
                {
                    // Convert.ToUInt32 turns the int duration into the unsigned milliseconds
                    // LayoutTo takes; it throws OverflowException for a negative duration.
                    await fillBar.LayoutTo(
                        new Rectangle(
                            0.0,
                            0.0,
                            animatedTrack.Width,
                            heightAdjusted),
                        Convert.ToUInt32(AnimationDuration),
                        Easing.CubicInOut);
                }
                else
                {
                    await fillBar.LayoutTo(
                        new Rectangle(
                            0.0,
                            heightRaw - heightAdjusted,
                            animatedTrack.Width,
                            heightAdjusted),
                        Convert.ToUInt32(AnimationDuration),
                        Easing.CubicInOut);
                }
            }
            else
            {
                // Example: width 204 and progress 0.25 give raw 200 and filled 50; Right places
                // the fill at x 150 so it ends at the right edge, while None places it at x 0.
                double widthRaw = Width - 4.0;
                double widthAdjusted = widthRaw * Progress;

                if (placement == Placement.Right)
                {
                    await fillBar.LayoutTo(
                        new Rectangle(
                            widthRaw - widthAdjusted,
                            0.0,
                            widthAdjusted,
                            animatedTrack.Height),
                        Convert.ToUInt32(AnimationDuration),
                        Easing.CubicInOut);
                }
                else
                {
                    await fillBar.LayoutTo(
                        new Rectangle(
                            0.0,
                            0.0,
                            widthAdjusted,
                            animatedTrack.Height),
                        Convert.ToUInt32(AnimationDuration),
                        Easing.CubicInOut);
                }
            }
        }

        /// <summary>
        /// Runs after the animation and swaps the animated track for the static fill at the same
        /// size.
        /// </summary>
        private void OnProgressAnimationCompleted()
        {
            ShowStaticFill();
        }

        /// <summary>
        /// Shared by the completion callback and the disabled-animation path. It uses the same
        /// minus-4 formula as the animation, and the alignment set in the constructor keeps the
        /// fill at its origin edge.
        /// </summary>
        private void ShowStaticFill()
        {
            animatedTrack.IsVisible = false;
            staticFill.IsVisible = true;

            if (placement == Placement.Left || placement == Placement.Bottom)
            {
                staticFill.HeightRequest = (Height - 4.0) * Progress;
            }
            else
            {
                staticFill.WidthRequest = (Width - 4.0) * Progress;
            }
        }

        /// <summary>
        /// None and Right fill horizontally; Left and Bottom fill vertically and rotate the labels.
        /// </summary>
        internal enum Placement
        {
            None = 0,
            Left = 1,
            Right = 2,
            Bottom = 3
        }
    }
}
