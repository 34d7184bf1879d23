/*
 * A tab-like selector control. Its top row is a bordered strip that splits the width into equal
 * slots, one tappable header per entry, with a highlight bar behind the chosen slot; row 1 holds a
 * divider image and row 2 stacks every entry's content, with only the selected one visible. The
 * constructor builds only the fixed frame. Headers are created on the first SizeChanged with a
 * positive width, because the slot width depends on it. SelectItem records the index, defers
 * either an instant or an animated visual update through the property notifier, and then invokes
 * SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    partial class PageCarousel : Grid
    {
        /// <summary>
        /// Extra height added on Android to both the outer top row and the inner strip row; with
        /// the default itemHeight of 25 the top row is 27 elsewhere and 39 on Android.
        /// </summary>
        private const int selectionIndicatorHeight = 12;
        /// <summary>
        /// Center cell of the bordered inner grid; holds the highlight bar and every header view,
        /// positioned by absolute slot rectangles.
        /// </summary>
        AbsoluteLayout indicatorLayout;
        /// <summary>
        /// Created in BuildItems, so it stays null until the first positive sizing; the apply
        /// methods reach it only through SelectItem, which checks isBuilt.
        /// </summary>
        BoxView selectionIndicator;
        List<ImageView> items;
        /// <summary>
        /// Makes BuildItems run once, on the first positive width; later size changes do not re-lay
        /// out the slots.
        /// </summary>
        bool hasSized;
        /// <summary>
        /// Set only when the list is non-null and non-empty and the whole build loop finishes
        /// without throwing; until then SelectItem ignores every call.
        /// </summary>
        bool isBuilt;
        double availableWidth;

        /// <summary>
        /// Starts at 0, which matches BuildItems hiding the content of every entry except the
        /// first.
        /// </summary>
        public int SelectedIndex { get; private set; }

        int itemHeight;

        /// <summary>
        /// Called synchronously with the new index after each accepted SelectItem, before the
        /// deferred visual update has run.
        /// </summary>
        public Action<int> SelectionChanged
        {
            get { return (Action<int>)GetValue(SelectionChangedProperty); }
            set { SetValue(SelectionChangedProperty, value); }
        }

        public static readonly BindableProperty SelectionChangedProperty = BindableProperty.Create(nameof(SelectionChanged), typeof(Action<int>), typeof(PageCarousel), null, BindingMode.OneWay);

        /// <summary>
        /// The list reference is kept as given and is read again at sizing time and on every
        /// selection.
        /// </summary>
        internal PageCarousel(List<ImageView> profileChooserItems, int height = 25)
        {
            this.itemHeight = height;

            // Failures are logged and swallowed; if the throw comes before SizeChanged is
            // subscribed, the headers are never built and SelectItem stays inert.
            try
            {
                this.items = profileChooserItems;
                BuildLayout();
                this.SizeChanged += OnSizeChanged;
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, "ProfileChooser.px StackTrace=3 " + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        private void BuildLayout()
        {
            // configure the control:
            // - one row to hold the chooser itself with its selection indicator
            // - one row to hold the divider
            // - one row to hold the contents of the chosen profile
            int height = this.itemHeight + 2; // the chosen option text or image is inset from the edges by 2 points either way
            // The chosen text or image needs the 2-point inset, plus room for the indicator on
            // Android.
            if (Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                height = height + selectionIndicatorHeight;
            }

            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(height) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            };

            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            };

            int indicatorRowHeight = this.itemHeight;
            if (Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                indicatorRowHeight = this.itemHeight + selectionIndicatorHeight;
            }

            // A 3x3 grid whose one-unit outer rows and columns form a border around the center
            // cell, where the headers go.
            Grid grid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(indicatorRowHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }, // the border lines are all one pixel wide
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                },
            };

            // The four BoxViews fill the top row, bottom row, left column and right column, each
            // spanning the full opposite dimension.
            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);

            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);

            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);

            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 3, 0, 3);

            this.indicatorLayout = new AbsoluteLayout();

            grid.Children.Add(this.indicatorLayout, 1, 1);

            this.Children.Add(grid, 0, 0);

            var divider = new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            };

            this.Children.Add(divider, 0, 1);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (!this.hasSized)
            {
                if (this.Width > 0)
                {
                    this.hasSized = true;
                    this.availableWidth = this.Width;
                    this.BuildItems();
                }
            }
        }

        /// <summary>
        /// Builds the header slots and attaches every entry's content; the slot width comes from
        /// the width captured at first sizing.
        /// </summary>
        private void BuildItems()
        {
            try
            {
                List<ImageView> profiles = this.items;

                if ((profiles != null))
                {
                    // one text button per profile: the buttons appear evenly spaced
                    int count = this.items.Count;
                    if (count > 0)
                    {
                        // The 2 subtracts the two one-unit border columns; for example, a width of
                        // 302 with 3 items gives 100 per slot, with slot i starting at 100 * i.
                        double itemWidth = (this.availableWidth - 2) / this.items.Count;

                        // create the selection indicator with a width equal to the fixed width for each profile
                        this.selectionIndicator = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary4) };
                        // Added before any header, so it is drawn beneath them; with
                        // HeightProportional a height of 1 fills the full strip height, and its
                        // width equals one slot.
                        indicatorLayout.Children.Add(this.selectionIndicator, new Rectangle(0, 0, itemWidth, 1), AbsoluteLayoutFlags.HeightProportional);

                        for (int index = 0; index < this.items.Count; index++)
                        {
                            // Bound items with an ImageKind get a new cached image, and bound
                            // items with a Source reuse that view directly; unbound items get a
                            // label from ResourceName; a bound item with neither gets no header,
                            // but its content is still added below.
                            if (this.items[index].IsBound)
                            {
                                if (this.items[index].ImageKind != ImageEnum.None)
                                {
                                    var image = new CachedImageView(false)
                                    {
                                        ImageKind = this.items[index].ImageKind,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center,
                                        Margin = new Thickness(5),
                                    };

                                    var container = new ContentView
                                    {
                                        BackgroundColor = Color.FromRgba(0, 0, 0, 0.001),
                                        Content = image,
                                        GestureRecognizers =
                                        {
                                            new TapGestureRecognizer
                                            {
                                                // CommandParameter holds the loop index at creation,
                                                // so each tap passes back its own slot's boxed int;
                                                // taps always select with animation.
                                                Command = new RelayCommand("pro", (obj) => this.SelectItem((int)obj, true)),
                                                CommandParameter = index,
                                            },
                                        },
                                    };

                                    indicatorLayout.Children.Add(container, new Rectangle((index) * itemWidth, 0, itemWidth, 1), AbsoluteLayoutFlags.HeightProportional);
                                }
                                else if (this.items[index].Source != null)
                                {
                                    // make sure the control is smaller than the container
                                    this.items[index].Source.Margin = new Thickness(5);

                                    var container = new ContentView
                                    {
                                        BackgroundColor = Color.FromRgba(0, 0, 0, 0.001),
                                        Content = this.items[index].Source,
                                        GestureRecognizers =
                                        {
                                            new TapGestureRecognizer
                                            {
                                                Command = new RelayCommand("pro", (obj) => this.SelectItem((int)obj, true)),
                                                CommandParameter = index,
                                            },
                                        },
                                    };

                                    this.items[index].Source.HorizontalOptions = LayoutOptions.Center;

                                    // add the button to the visible layout: each button has the same width
                                    indicatorLayout.Children.Add(container, new Rectangle((index) * itemWidth, 0, itemWidth, 1), AbsoluteLayoutFlags.HeightProportional);
                                }
                            }
                            else
                            {
                                // The label is created start-aligned, then both alignments are
                                // overridden to center the text in its slot.
                                var label = LabelFactory.CreateNamedLabel(this.items[index].ResourceName, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                                label.HorizontalTextAlignment = TextAlignment.Center;
                                label.VerticalTextAlignment = TextAlignment.Center;
                                label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new RelayCommand("pro", (obj) => this.SelectItem((int)obj, true)), CommandParameter = index });
                                indicatorLayout.Children.Add(label, new Rectangle(index * itemWidth, 0, itemWidth, 1), AbsoluteLayoutFlags.HeightProportional);
                            }

                            // Hidden so only entry 0 shows at first, in line with SelectedIndex
                            // starting at 0.
                            if (index > 0)
                            {
                                // make the contents initially invisible
                                this.items[index].Content.IsVisible = false;
                            }

                            // All contents share row 2 of the outer grid, in the same cell, so
                            // which one appears depends only on IsVisible.
                            this.Children.Add(this.items[index].Content, 0, 2);
                        }

                        this.isBuilt = true;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ProfileChooser.pq StackTrace=3 " + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Out-of-range indexes and calls made before the build are ignored silently, with no
        /// callback; selecting the current index again still reapplies the visuals and fires the
        /// callback.
        /// </summary>
        public void SelectItem(int index, bool animate = false)
        {
            if (this.isBuilt)
            {
                // update the indicator for the currently selected profile
                if (index >= 0 && index < this.items.Count)
                {
                    this.SelectedIndex = index;

                    if (animate)
                    {
                        // Both branches defer through the notifier under the same key, so the
                        // visual change runs after this method returns.
                        AppContext.Services.PropertyNotifier.Notify(() => this.ApplySelectionAnimated(), "pq.DelayToEnsureSizingIsCompleted");
                    }
                    else
                    {
                        AppContext.Services.PropertyNotifier.Notify(() => this.ApplySelectionImmediately(), "pq.DelayToEnsureSizingIsCompleted");
                    }

                    this.SelectionChanged?.Invoke(this.SelectedIndex);
                }
            }
        }

        // super quick version with no animation
        private void ApplySelectionImmediately()
        {
            // The indicator is one slot wide, so width times index lands on that slot's left edge;
            // for example, a width of 100 and index 2 gives 200.
            this.selectionIndicator.TranslationX = this.selectionIndicator.Width * this.SelectedIndex;

            for (int index = 0; index < this.items.Count; index++)
            {
                // Shows only the selected content and hides every other.
                this.items[index].Content.IsVisible = index == this.SelectedIndex;
            }
        }

        /// <summary>
        /// Slides the indicator and fades in the chosen content; errors thrown inside the try are
        /// logged and ignored rather than raised from this async void method.
        /// </summary>
        async void ApplySelectionAnimated()
        {
            // wait for a bit to allow the control to determine its size
            await Task.Delay(0);

            try
            {
                // animate the movement of the indicator to show the chosen profile
                SafeTaskRunner.RunSafelyWithCallback(this.SlideIndicatorAsync, this.SnapIndicator);

                // hide all of the profile contents except the current selection
                for (int index = 0; index < this.items.Count; index++)
                {
                    // The previous selection is hidden at once; only the new one is faded.
                    if (index != this.SelectedIndex)
                    {
                        this.items[index].Content.IsVisible = false;
                    }
                }

                // Opacity is zeroed before the content becomes visible, so the fade starts from
                // fully transparent rather than flashing at full opacity.
                this.items[this.SelectedIndex].Content.Opacity = 0;
                this.items[this.SelectedIndex].Content.IsVisible = true;
                // The fade runs through the task runner with ShowSelected as its callback.
                SafeTaskRunner.RunSafelyWithCallback(this.FadeInSelectedAsync, this.ShowSelected);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ProfileChooser.per ignoring error from InvokeOnMainThreadAsync " + ex.Message);
            }
        }

        private async Task SlideIndicatorAsync()
        {
            // Animates over 200 ms with CubicInOut to the same target that
            // ApplySelectionImmediately sets directly.
            await this.selectionIndicator.TranslateTo(this.selectionIndicator.Width * this.SelectedIndex, 0, 200, Easing.CubicInOut);
        }

        /// <summary>
        /// Sets the slide's final position without animation.
        /// </summary>
        private void SnapIndicator()
        {
            this.selectionIndicator.TranslationX = this.selectionIndicator.Width * this.SelectedIndex;
        }

        private async Task FadeInSelectedAsync()
        {
            // Fades the selected content to full opacity over 250 ms.
            await this.items[this.SelectedIndex].Content.FadeTo(1, 250);
        }

        private void ShowSelected()
        {
            // Sets the fade's end state directly, so the selected content ends fully opaque
            // without animation.
            this.items[this.SelectedIndex].Content.Opacity = 1;
        }
    }
}
