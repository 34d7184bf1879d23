namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using System.Threading.Tasks;
    using Zennorio.Client.Enums;

    /// <summary>
    /// A slider that runs an action once its thumb is swiped to the end.
    /// </summary>
    internal class SwipeSlider : Grid, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="Text"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Text"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            StringTable.GetString(21167),
            typeof(string),
            typeof(SwipeSlider),
            null,
            BindingMode.OneWay,
            null,
            SwipeSlider.OnTextChanged);

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="TextColor"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            StringTable.GetString(21185),
            typeof(Xamarin.Forms.Color),
            typeof(SwipeSlider),
            default(Xamarin.Forms.Color),
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="Image"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Image"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(
            StringTable.GetString(21214),
            typeof(ImageEnum),
            typeof(SwipeSlider),
            ImageEnum.None,
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="BarColor"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="BarColor"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty BarColorProperty = BindableProperty.Create(
            StringTable.GetString(21177),
            typeof(Xamarin.Forms.Color),
            typeof(SwipeSlider),
            default(Xamarin.Forms.Color),
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="LayoutBackgroundColor"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="LayoutBackgroundColor"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty LayoutBackgroundColorProperty = BindableProperty.Create(
            StringTable.GetString(21257),
            typeof(Xamarin.Forms.Color),
            typeof(SwipeSlider),
            default(Xamarin.Forms.Color),
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="ThumbBackgroundColor"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="ThumbBackgroundColor"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty ThumbBackgroundColorProperty = BindableProperty.Create(
            StringTable.GetString(21230),
            typeof(Xamarin.Forms.Color),
            typeof(SwipeSlider),
            default(Xamarin.Forms.Color),
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="OverlayColor"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="OverlayColor"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty OverlayColorProperty = BindableProperty.Create(
            StringTable.GetString(21242),
            typeof(Xamarin.Forms.Color),
            typeof(SwipeSlider),
            default(Xamarin.Forms.Color),
            BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="Completed"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Completed"/> bindable
        /// property.
        /// </value>
        public static readonly BindableProperty CompletedProperty = BindableProperty.Create(
            StringTable.GetString(21173),
            typeof(Action),
            typeof(SwipeSlider),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// The track the thumb slides along.
        /// </summary>
        private AbsoluteLayout track;

        /// <summary>
        /// Overlay over the track that fades in once the swipe completes.
        /// </summary>
        private BoxView overlay;

        /// <summary>
        /// The chevrons' container.
        /// </summary>
        private Grid chevronGrid;

        /// <summary>
        /// The thumb image that is swiped along the track.
        /// </summary>
        private CachedImageView thumb;

        /// <summary>
        /// The views that form the border around the track.
        /// </summary>
        private List<BoxView> borders;

        /// <summary>
        /// An action called when the swipe completes.
        /// </summary>
        private Action completed;

        /// <summary>
        /// The text shown on the track.
        /// </summary>
        private Label label;

        /// <summary>
        /// Pulse animation for the chevrons.
        /// </summary>
        private Animation pulseAnimation;

        /// <summary>
        /// Layer that receives the swipe gestures.
        /// </summary>
        private CustomAbsoluteLayout gestureLayer;

        /// <summary>
        /// First chevron image.
        /// </summary>
        private CachedImageView firstChevron;

        /// <summary>
        /// Second chevron image.
        /// </summary>
        private CachedImageView secondChevron;

        /// <summary>
        /// Third chevron image.
        /// </summary>
        private CachedImageView thirdChevron;

        /// <summary>
        /// Whether or not the pulse animation keeps running.
        /// </summary>
        private bool isPulsing;

        /// <summary>
        /// Whether or not the swipe has completed.
        /// </summary>
        private bool isCompleted;

        /// <summary>
        /// The width of this slider when the thumb was last resized.
        /// </summary>
        private double lastWidth;

        /// <summary>
        /// The x that the thumb is translated to.
        /// </summary>
        private double thumbOffset;

        /// <summary>
        /// Initialize a new instance of the <see cref="SwipeSlider"/> class.
        /// </summary>
        /// <param name="referrer">Telemetry referrer.</param>
        internal SwipeSlider(string referrer)
        {
            this.RowSpacing = 2;
            this.ColumnSpacing = 2;
            // Fixed 2-unit outer rows and columns hold the border boxes, and the star cell holds
            // the track.
            this.RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition() { Height = new GridLength(2) },
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition() { Height = new GridLength(2) }
            };

            base.ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition { Width = new GridLength(2) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2) },
            };

            // add in our box views. they form the border around the track.
            var top = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            var bottom = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            var left = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            var right = new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };

            // The top and bottom bars span all three columns, and the side bars span all three
            // rows, so the corners are covered.
            base.Children.Add(top, 0, 3, 0, 1);
            base.Children.Add(bottom, 0, 3, 2, 3);
            base.Children.Add(left, 0, 1, 0, 3);
            base.Children.Add(right, 2, 3, 0, 3);

            this.borders = new List<BoxView>() { top, bottom, left, right };

            // the track.
            this.track = new AbsoluteLayout()
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
            };
            base.Children.Add(this.track, 1, 1);

            this.label = LabelFactory.CreateNamedLabel(
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start);

            this.label.VerticalOptions = LayoutOptions.Center;

            // The label's position is proportional: 90% across, vertically centred. Its size comes
            // from the text.
            this.track.Children.Add(
                this.label,
                new Rectangle(
                    .9,
                    .5,
                    AbsoluteLayout.AutoSize,
                    AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional);

            this.overlay = new BoxView()
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Success),
                Opacity = 0,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            // The overlay covers the whole track proportionally. It is added after the label, so
            // it draws over the text when it fades in.
            this.track.Children.Add(
                this.overlay,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All);

            // we need columns for the chevrons.
            this.chevronGrid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = new GridLength(0) },
                    new ColumnDefinition() { Width = new GridLength(15) },
                    new ColumnDefinition() { Width = new GridLength(10) },
                    new ColumnDefinition() { Width = new GridLength(10) },
                    new ColumnDefinition() { Width = new GridLength(10) },
                },
            };

            // create the thumb.
            this.thumb = new CachedImageView(false)
            {
                CacheKeyFactory = new PinnedCacheKeyFactory(referrer),
                VerticalOptions = LayoutOptions.Center,
            };

            // The thumb is measured automatically from its image, so the chevron spacer can only
            // be sized after the thumb reports its size.
            this.thumb.SizeChanged += this.HandleThumbSizeChanged;

            this.track.Children.Add(
                this.thumb,
                new Rectangle(
                    0,
                    .5,
                    AbsoluteLayout.AutoSize,
                    .95),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            this.firstChevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            this.firstChevron.VerticalOptions = LayoutOptions.Center;
            this.chevronGrid.Children.Add(this.firstChevron, 2, 0);

            this.secondChevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            this.secondChevron.VerticalOptions = LayoutOptions.Center;
            this.chevronGrid.Children.Add(this.secondChevron, 3, 0);

            this.thirdChevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            this.thirdChevron.VerticalOptions = LayoutOptions.Center;
            this.chevronGrid.Children.Add(this.thirdChevron, 4, 0);

            this.track.Children.Add(
                this.chevronGrid,
                new Rectangle(0, .5, AbsoluteLayout.AutoSize, 1),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            // the layer on top that receives the swipes.
            this.gestureLayer = new CustomAbsoluteLayout();
            // The gesture layer spans all three rows and columns, borders included, and is added
            // last so it sits on top and receives every touch.
            base.Children.Add(this.gestureLayer, 0, 3, 0, 3);

            this.gestureLayer.Changed += this.HandleGestureChanged;
            this.gestureLayer.Selected += this.HandleGestureSelected;

            this.PropertyChanged += this.HandlePropertyChanged;
        }

        /// <summary>
        /// Handle a change in a property of this component.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event that was sent.</param>
        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Showing the slider restarts the chevron pulse. Hiding it only clears the flag, so a
            // running cycle finishes and then does not repeat.
            if (e.PropertyName.Equals(VisualElement.IsVisibleProperty.PropertyName))
            {
                if (this.IsVisible)
                {
                    this.isPulsing = true;
                    this.StartPulse();
                }
                else
                {
                    this.isPulsing = false;
                }
            }
        }

        /// <summary>
        /// Start the pulse animation of the chevrons.
        /// </summary>
        internal void StartPulse()
        {
            try
            {
                // One cycle runs over 0 to 2π so the cosine phases in AnimatePulse end where they
                // start and the loop has no jump.
                this.pulseAnimation = new Animation(
                    this.AnimatePulse,
                    0,
                    2 * Math.PI,
                    null,
                    null);
                // This sets the flag before committing so that CanPulse lets the animation repeat
                // even when StartPulse is called from a gesture handler that had cleared it.
                this.isPulsing = true;
                // The animation runs for 3000 ms at a 16 ms rate and repeats while CanPulse
                // returns true. Clearing isPulsing stops it at the end of the current cycle, not
                // at once.
                this.pulseAnimation.Commit(
                    this.firstChevron,
                    StringTable.GetString(21042),
                    16,
                    3000,
                    Easing.Linear,
                    null,
                    this.CanPulse);
            }
            catch (Exception)
            {
                // A failure to start the pulse is only traced, so the slider keeps working without
                // the hint.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(21066));
            }
        }

        /// <summary>
        /// Move the thumb back to the start and hide the overlay.
        /// </summary>
        internal void ResetOverlay()
        {
            // ResetOverlay is the only shown place that clears isCompleted. Without a call to it,
            // a later swipe will not run the completion action again.
            this.MoveThumb(0);
            this.overlay.Opacity = 0;
            this.isCompleted = false;
        }

        /// <summary>
        /// Handle a change in the size of <paramref name="sender"/>.
        /// </summary>
        /// <param name="sender">The entity that was resized.</param>
        /// <param name="e">The event sent.</param>
        private void HandleThumbSizeChanged(object sender, EventArgs e)
        {
            // This runs only when the slider's own width has changed since the last resize. The
            // first chevron column is then set to the thumb's width, which keeps the chevrons just
            // right of the thumb at rest.
            if (this.lastWidth != this.Width)
            {
                // A zero thumb width, before layout or before an image has loaded, is skipped and
                // the width is not recorded, so the thumb's next size sets the spacer column.
                if (this.thumb.Width > 0)
                {
                    this.lastWidth = this.Width;
                    ((ColumnDefinition)this.chevronGrid.ColumnDefinitions.First()).Width = (GridLength)this.thumb.Width;
                }
            }
        }

        /// <summary>
        /// Get the text.
        /// </summary>
        /// <value>
        /// The text of this component.
        /// </value>
        public string Text
        {
            get => (string)this.GetValue(SwipeSlider.TextProperty);
            set
            {
                this.SetValue(SwipeSlider.TextProperty, value);
                // Assigning through the property also updates the label directly, alongside the
                // property-changed callback, so both paths leave the label showing the value.
                this.SetText(value);
            }
        }

        /// <summary>
        /// Set the text of this component.
        /// </summary>
        /// <param name="text">The new text for this component.</param>
        public void SetText(string text)
        {
            this.label.Text = text;
        }

        /// <summary>
        /// Handle a change in the text.
        /// </summary>
        /// <param name="bindable">
        /// The <see cref="SwipeSlider"/> that the binding belongs to.
        /// </param>
        /// <param name="oldValue">The old value of the bindable property.</param>
        /// <param name="newValue">The new value of the bindable property.</param>
        private static void OnTextChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            var slider = (SwipeSlider)bindable;
            // String values and null are applied, so setting null clears the label.
            if (newValue is string || newValue == null)
            {
                slider.SetText((string)newValue);
            }
        }

        /// <summary>
        /// Get the color of the text.
        /// </summary>
        /// <value>
        /// The colot of the text.
        /// </value>
        public Xamarin.Forms.Color TextColor
        {
            get => (Xamarin.Forms.Color)this.GetValue(SwipeSlider.TextColorProperty);
            set
            {
                this.label.TextColor = value;
                this.SetValue(SwipeSlider.TextColorProperty, value);
            }
        }

        /// <summary>
        /// Get the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public ImageEnum Image
        {
            get => (ImageEnum)this.GetValue(SwipeSlider.ImageProperty);
            set
            {
                this.thumb.ImageKind = value;
                this.SetValue(SwipeSlider.ImageProperty, value);
            }
        }

        /// <summary>
        /// Get teh border color.
        /// </summary>
        /// <value>
        /// The border color.
        /// </value>
        public Xamarin.Forms.Color BarColor
        {
            get => (Xamarin.Forms.Color)this.GetValue(SwipeSlider.BarColorProperty);
            set
            {
                foreach (var item in this.borders)
                {
                    item.Color = value;
                }

                // The bar colour is also applied to the thumb background. Setting
                // ThumbBackgroundColor afterwards overrides it, and the last setter called wins.
                this.thumb.BackgroundColor = value;
                this.SetValue(SwipeSlider.BarColorProperty, value);
            }
        }

        /// <summary>
        /// Get the track color.
        /// </summary>
        /// <value>
        /// The track color.
        /// </value>
        public Xamarin.Forms.Color LayoutBackgroundColor
        {
            get => (Xamarin.Forms.Color)this.GetValue(SwipeSlider.LayoutBackgroundColorProperty);
            set
            {
                this.track.BackgroundColor = value;
                this.SetValue(SwipeSlider.LayoutBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Get the thumb's background color.
        /// </summary>
        /// <value>
        /// The background color of the thumb.
        /// </value>
        public Xamarin.Forms.Color ThumbBackgroundColor
        {
            get => (Xamarin.Forms.Color)this.GetValue(SwipeSlider.ThumbBackgroundColorProperty);
            set
            {
                this.thumb.BackgroundColor = value;
                this.SetValue(SwipeSlider.ThumbBackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// Get the overlay's color.
        /// </summary>
        /// <value>
        /// The color of the overlay.
        /// </value>
        public Xamarin.Forms.Color OverlayColor
        {
            get => (Xamarin.Forms.Color)this.GetValue(SwipeSlider.OverlayColorProperty);
            set
            {
                this.overlay.Color = value;
                this.SetValue(SwipeSlider.OverlayColorProperty, value);
            }
        }

        /// <summary>
        /// Get the action called when the swipe completes.
        /// </summary>
        /// <value>
        /// The action called when the swipe completes.
        /// </value>
        public Action Completed
        {
            get => (Action)this.GetValue(SwipeSlider.CompletedProperty);
            set
            {
                // The action is cached in a field because the gesture handlers read the field, not
                // the bindable property.
                this.completed = value;
                this.SetValue(SwipeSlider.CompletedProperty, value);
            }
        }

        /// <summary>
        /// Handle a change of the swipe on the gesture layer.
        /// </summary>
        /// <param name="sender">The element that was swiped.</param>
        /// <param name="e">The event sent.</param>
        private void HandleGestureChanged(object sender, MeasurementSet e)
        {
            // Gesture events are run through the dispatcher because they change views and start
            // animations.
            global::App.AppContext.Services.PropertyNotifier.Notify(
                () =>
                {
                    if (e.IsEnabled)
                    {
                        // Release rule: a drag let go past half the track width snaps the thumb to
                        // the far end and completes. Otherwise the thumb returns to 0. With a 300
                        // wide track, any offset above 150 completes.
                        if (this.GetThumbOffset() > this.track.Width * .5)
                        {
                            // The far end is track width minus thumb width, so the thumb's right
                            // edge meets the track's right edge and not beyond.
                            this.TranslateThumb(this.track.Width - this.thumb.Width, 500);
                            SafeTaskRunner.RunSafelyWithCallback(
                                async () => await this.overlay.FadeTo(1, 250, Easing.CubicOut),
                                () => this.overlay.Opacity = 1);
                            // isCompleted guards the action so that it runs at most once until
                            // ResetOverlay clears the flag, even if several releases or flicks
                            // land past the threshold.
                            if (this.completed != null && !this.isCompleted)
                            {
                                this.isCompleted = true;
                                this.completed();
                            }
                        }
                        else
                        {
                            this.TranslateThumb(0, 500);
                            SafeTaskRunner.RunSafelyWithCallback(
                                async () => await this.overlay.FadeTo(0, 250, Easing.CubicOut),
                                () => this.overlay.Opacity = 0);
                            // The snap back restarts the chevron hint that the drag had faded out.
                            this.StartPulse();
                        }
                    }
                    else
                    {
                        // While dragging, the pulse stops repeating and the chevrons fade to 0 so
                        // they do not show under the moving thumb.
                        this.isPulsing = false;
                        SafeTaskRunner.RunSafely(
                            async () => await Task.WhenAll(
                                this.firstChevron.FadeTo(0, 250, Easing.CubicOut),
                                this.secondChevron.FadeTo(0, 250, Easing.CubicOut),
                                this.thirdChevron.FadeTo(0, 250, Easing.CubicOut)));

                        var start = this.GetThumbOffset();
                        // e.Weight is subtracted, so a negative weight moves the thumb right. The
                        // new offset is applied only when it lies strictly inside (0, track -
                        // thumb). Above that range the thumb is pinned to the end. At or below 0
                        // the thumb is left where it was.
                        if ((start - e.Weight) > 0 && (start - e.Weight) < (this.track.Width - this.thumb.Width))
                        {
                            this.TranslateThumb(start - e.Weight, 0);
                        }
                        else if ((start - e.Weight) >= (this.track.Width - this.thumb.Width))
                        {
                            this.MoveThumb(this.track.Width - this.thumb.Width);
                        }

                        // The overlay previews completion from the offset before this move. It
                        // fades fully in or out at the half-track mark and does not scale with
                        // distance.
                        double opacity = 0;
                        if (start > this.track.Width * .5)
                        {
                            opacity = 1;
                        }

                        SafeTaskRunner.RunSafelyWithCallback(
                            async () => await this.overlay.FadeTo(opacity, 250, Easing.CubicOut),
                            () => this.overlay.Opacity = opacity);
                    }
                },
                StringTable.GetString(21077));
        }

        /// <summary>
        /// Handle the end of a swipe on the gesture layer.
        /// </summary>
        /// <param name="sender">The element that was swiped.</param>
        /// <param name="e">The event sent.</param>
        private void HandleGestureSelected(object sender, WeightedToggle e)
        {
            // This takes the same dispatch path as the drag handler. The completion logic here
            // mirrors the half-track branch there, so both paths share the isCompleted guard.
            global::App.AppContext.Services.PropertyNotifier.Notify(
                () =>
                {
                    // A release weight above 100 counts as a flick. It completes regardless of how
                    // far the thumb travelled.
                    if (e.Weight > 100f)
                    {
                        this.TranslateThumb(this.track.Width - this.thumb.Width, 500);
                        SafeTaskRunner.RunSafelyWithCallback(
                            async () => await this.overlay.FadeTo(1, 250, Easing.CubicOut),
                            () => this.overlay.Opacity = 1);
                        if (this.completed != null && !this.isCompleted)
                        {
                            this.isCompleted = true;
                            this.completed();
                        }
                    }
                    else
                    {
                        this.TranslateThumb(0, 500);
                        SafeTaskRunner.RunSafelyWithCallback(
                            async () => await this.overlay.FadeTo(0, 250, Easing.CubicOut),
                            () => this.overlay.Opacity = 0);
                        this.StartPulse();
                        // A flick too weak to complete is traced with its weight.
                        TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(21250) + e.Weight.ToString());
                    }
                },
                StringTable.GetString(21118));
        }

        /// <summary>
        /// Set the placement from the left without animating.
        /// </summary>
        /// <param name="offset">The distance from the left.</param>
        private void MoveThumb(double offset)
        {
            // A zero duration makes TranslateTo jump straight to the offset.
            this.TranslateThumb(offset, 0);
        }

        /// <summary>
        /// Set the placement.
        /// </summary>
        /// <param name="offset">The x position to move the thumb.</param>
        /// <param name="duration">The duration of the translate animation.</param>
        private void TranslateThumb(double offset, uint duration)
        {
            // Offsets past the end of the track are clamped to track - thumb so the thumb cannot
            // slide out of the track. A clamp breaks into an attached debugger, which flags that a
            // caller passed an out-of-range offset.
            if (offset > this.track.Width - this.thumb.Width)
            {
                offset = this.track.Width - this.thumb.Width;

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            // The target offset is stored before the animation starts. GetThumbOffset therefore
            // returns where the thumb is heading, not its animated position, and rapid drag events
            // build on the target.
            this.thumbOffset = offset;
            this.thumb.TranslateTo(offset, 0, duration, Easing.CubicOut);
        }

        /// <summary>
        /// Get the placement.
        /// </summary>
        /// <returns>
        /// The placement from the left.
        /// </returns>
        private double GetThumbOffset()
        {
            return this.thumbOffset;
        }

        /// <summary>
        /// Release the handlers of this slider.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Clearing isPulsing lets the pulse end after its current cycle. Clearing the
                // completion action makes any later gesture event skip it.
                this.isPulsing = false;
                this.completed = null;
                // The gesture handlers are detached before the layer reference is dropped. The
                // order matters because the later lines need a non-null layer.
                this.gestureLayer.Changed -= this.HandleGestureChanged;
                this.gestureLayer.Selected -= this.HandleGestureSelected;
                this.gestureLayer = null;
                this.pulseAnimation = null;
                this.SizeChanged -= this.HandleThumbSizeChanged;
            }
            catch (Exception ex)
            {
                // A failure during disposal is traced and ignored so that teardown of the page can
                // continue.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(21147) + ex.Message);

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Animation action for the chevrons.
        /// </summary>
        /// <param name="value">Value for the animation.</param>
        private void AnimatePulse(double value)
        {
            // Three phase-shifted cosines make the chevrons pulse in turn. Each opacity is (cos +
            // 1.3) / 2, so it ranges from 0.15 (cos = -1) to 1.15 (cos = 1) and never fully
            // vanishes. At value 0 the first is 0.15, the second 0.65 and the third 1.15.
            this.firstChevron.Opacity = (Math.Cos(value + Math.PI) + 1.3) / 2;
            this.thirdChevron.Opacity = (Math.Cos(value) + 1.3) / 2;
            this.secondChevron.Opacity = (Math.Cos(value + (Math.PI / 2)) + 1.3) / 2;
        }

        /// <summary>
        /// Get whether or not the pulse animation can run again.
        /// </summary>
        /// <returns>
        /// Whether or not the pulse animation can run.
        /// </returns>
        private bool CanPulse()
        {
            return this.isPulsing;
        }
    }
}
