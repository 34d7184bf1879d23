/*
 * Builds a tabbed carousel: a bordered, horizontally scrolling strip of 80-wide tab icons with a
 * sliding indicator bar, a divider image, and a scrolling area below that shows the selected tab's
 * page. The tab list arrives through Items, whose setter calls createUi to build the strip and
 * show tab 0. MoveTo does nothing until createUi has run. A tap on a tab cell, or a parent's call
 * to MoveTo, updates the old and new index fields, passes either the instant tap update or the
 * animated swipe update to the property notifier, and reports the new index through IndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    partial class CarouselGrid : Grid, IDisposable
    {
        //----------------------------------------------------------------------
        private const int BAR_HEIGHT = 12;
        /// <summary>
        /// Height of the tab strip and of each tab cell; on Android BAR_HEIGHT is added on top of
        /// it for the frame row.
        /// </summary>
        private const int SCROLLBAR_HEIGHT = 40;
        /// <summary>
        /// Width of each tab cell and of the indicator, so tab i starts at x = i * 80.
        /// </summary>
        private const int ICON_SIZE = 80;

        //----------------------------------------------------------------------
        private MessagingViewModel _src;
        private PropertyBinder _binder;

        /// <summary>
        /// No property-changed callback is registered, so the strip is rebuilt only through the CLR
        /// Items setter, not by a value set straight through SetValue.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(List<ImageView>), typeof(CarouselGrid), null, BindingMode.OneWay);

        private ScrollView _menuBarScroll;
        private AbsoluteLayout _menuBar;
        private BoxView _userIconIndicator;
        private List<ImageView> _tabElements = null;
        /// <summary>
        /// Reports the index most recently accepted by MoveTo, or 0 after a build.
        /// </summary>
        public int CurrentIndex => _iNewIconIndicatorPos;
        private double _dWidth;
        /// <summary>
        /// Last grid width seen by the divider's size handler, used to ignore repeated events at an
        /// unchanged width.
        /// </summary>
        private double _dLastWidth;

        private int _iNewIconIndicatorPos = 0;
        /// <summary>
        /// Previous index, kept so the swipe animation can fade out the page being left.
        /// </summary>
        private int _iOldIconIndicatorPos = 0;
        /// <summary>
        /// Set at the start of createUi, even when that call then returns early on a null or empty
        /// list; it gates MoveTo and the size handler's build.
        /// </summary>
        private bool _bHasLoaded = false;

        private ScrollView _narrowContent;
        private Action<int> _onTap;

        //----------------------------------------------------------------------
        internal CarouselGrid()
        {
            _src = AppContext.GameState.CommCenter;
            _binder = new PropertyBinder(_src);

            LoadUi();
        }

        /// <summary>
        /// Holds a single delegate, and assigning replaces any earlier one. It is called after
        /// every accepted MoveTo, including a move to the index already shown.
        /// </summary>
        public Action<int> IndexChanged
        {
            get => _onTap;
            set => _onTap = value;
        }

        //----------------------------------------------------------------------
        private void LoadUi()
        {
            // Outer row 0 holds the frame: the scroll height plus 2 for the frame's two 1-unit
            // border rows, plus BAR_HEIGHT on Android, giving 54 there and 42 elsewhere.
            var barHeight = Device.RuntimePlatform == Device.Android ? SCROLLBAR_HEIGHT + 2 + BAR_HEIGHT : SCROLLBAR_HEIGHT + 2;

            RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(barHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1f, GridUnitType.Star) }
                };


            ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) }
                };

            // Middle row of the frame, which is barHeight minus the two border rows: 52 on
            // Android, 40 elsewhere.
            var height = Device.RuntimePlatform == Device.Android ? SCROLLBAR_HEIGHT + BAR_HEIGHT : SCROLLBAR_HEIGHT;

            // 3 by 3 grid whose 1-unit outer rows and columns carry the border and whose centre
            // cell holds the scroll view.
            var menuFrame = new Xamarin.Forms.Grid
            {
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(height,GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength(1,GridUnitType.Absolute) },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) } }
            };

            // menu bar separators
            menuFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }
                                    , 0, 3, 0, 1);
            menuFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }
                                    , 0, 3, 2, 3);
            menuFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }
                                    , 0, 1, 0, 3);
            menuFrame.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }
                                    , 2, 3, 0, 3);

            _menuBarScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HeightRequest = SCROLLBAR_HEIGHT
            };

            // menu bar scroll
            menuFrame.Children.Add(_menuBarScroll, 1, 1);

            Children.Add(menuFrame, 0, 0);

            // IMG shadow
            var divider = new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill };
            // The handler reads the grid's own Width, not the divider's.
            divider.SizeChanged += _dividerSizeChanged;
            Children.Add(divider, 0, 1);

            // REP main content
            _narrowContent = new ScrollView();
            this.Children.Add(_narrowContent, 0, 2);
        }

        private void _dividerSizeChanged(object Sender, EventArgs Args)
        {
            // Repeated events at an unchanged width stop here. _dLastWidth is updated before the
            // loaded check, so after a build, later widths are recorded but the strip is not
            // resized.
            if (_dLastWidth == Width)
                return;

            _dLastWidth = Width;

            if (_bHasLoaded)
                return;

            if (Width <= 0)
                return;

            _dWidth = Width;
            // Minus 2 for the frame's two 1-unit border columns; a width of 360 gives a 358-wide
            // strip.
            _menuBarScroll.WidthRequest = _dWidth - 2;

            if (_tabElements == null)
                return;

            if (_tabElements.Count <= 0)
                return;

            createUi();
        }

        //----------------------------------------------------------------------
        // Interface to parent
        //----------------------------------------------------------------------
        public void MoveTo(int iNewPos, bool IsSwipe = false)
        {
            try
            {
                if (!_bHasLoaded)
                    return;

                // Out-of-range indices are ignored without touching state or raising IndexChanged;
                // with 4 tabs only 0 to 3 are accepted.
                if (iNewPos < 0 || iNewPos >= _tabElements.Count)
                    return;

                _iOldIconIndicatorPos = _iNewIconIndicatorPos;

                _iNewIconIndicatorPos = iNewPos;

                // The method itself is passed, not its result; both methods read the index fields,
                // which is why these are set before the hand-off.
                if (IsSwipe)
                {
                    AppContext.Services.PropertyNotifier.Notify(_swipeAnimation, "IndicatePosition");
                }
                else
                {
                    AppContext.Services.PropertyNotifier.Notify(_tapAnimation, "IndicatePosition");
                }

                IndexChanged?.Invoke(_iNewIconIndicatorPos);
            }
            catch (Exception)
            {
                // Exceptions are swallowed here; only an attached debugger stops.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }

        }


        //----------------------------------------------------------------------
        private void _tapAnimation()
        {
            // Jumps the indicator without animation; with the 80-wide indicator and index 2 it
            // lands at x = 160, the left edge of tab 2.
            _userIconIndicator.TranslationX = _userIconIndicator.Width * _iNewIconIndicatorPos;

            // These checks let a tab with no page still be selected; if its Content is null, the
            // content area is emptied.
            if (_tabElements[_iNewIconIndicatorPos] != null)
            {
                if (_tabElements[_iNewIconIndicatorPos].Content != null)
                    _tabElements[_iNewIconIndicatorPos].Content.Opacity = 1;
                _narrowContent.Content = _tabElements[_iNewIconIndicatorPos].Content;
            }
        }

        //----------------------------------------------------------------------
        private void _swipeAnimation()
        {
            try
            {
                // Starts _swipeAnimationAsync through the runner with _finishSwipe passed
                // alongside; an exception thrown while starting is traced and ignored.
                SafeTaskRunner.RunSafelyWithCallback(_swipeAnimationAsync, _finishSwipe);
            }
            catch (Exception Ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "_swipeAnimation caused " + Ex.Message);
            }
        }

        private async Task _swipeAnimationAsync()
        {
            // Slides the indicator for 200 ms, fades the old page out for 250 ms, swaps in the new
            // page at opacity 0, then fades it in for 250 ms, about 700 ms in all. Both pages'
            // Content must be non-null here.
            await _userIconIndicator.TranslateTo(_userIconIndicator.Width * _iNewIconIndicatorPos, 0, 200, Easing.CubicInOut);

            await _tabElements[_iOldIconIndicatorPos].Content.FadeTo(0, 250);

            _tabElements[_iNewIconIndicatorPos].Content.Opacity = 0;
            _narrowContent.Content = _tabElements[_iNewIconIndicatorPos].Content;

            await _tabElements[_iNewIconIndicatorPos].Content.FadeTo(1, 250);
        }

        private void _finishSwipe()
        {
            // Sets directly the end state the animated sequence reaches: indicator at width times
            // index, new page shown at full opacity.
            _userIconIndicator.TranslationX = _userIconIndicator.Width * _iNewIconIndicatorPos;

            // The old page is left at zero opacity; the tap path sets a page back to 1 when it
            // shows it, and the swipe path sets it before fading in.
            _tabElements[_iOldIconIndicatorPos].Content.Opacity = 0;
            _narrowContent.Content = _tabElements[_iNewIconIndicatorPos].Content;
            _tabElements[_iNewIconIndicatorPos].Content.Opacity = 1;
        }

        //----------------------------------------------------------------------
        public List<ImageView> Items
        {
            get => (List<ImageView>)GetValue(ItemsProperty);

            set
            {
                // Stored before building, because createUi reads _tabElements rather than the
                // bindable value.
                _tabElements = value;

                createUi();

                SetValue(ItemsProperty, value);
            }
        }

        private void createUi()
        {
            try
            {
                _bHasLoaded = true;

                if (_tabElements == null)
                    return;

                if (_tabElements.Count <= 0)
                    return;

                // Detaches the previous strip; each build creates a fresh AbsoluteLayout and a
                // fresh indicator.
                _menuBarScroll.Content = null;

                _menuBar = new AbsoluteLayout { HeightRequest = SCROLLBAR_HEIGHT };

                _userIconIndicator = new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary4)
                };
                // The indicator is ICON_SIZE wide at x 0; with HeightProportional, its height of 1
                // means the full strip height.
                _menuBar.Children.Add(_userIconIndicator, new Rectangle(0, 0, ICON_SIZE, 1), AbsoluteLayoutFlags.HeightProportional);

                for (int i = 0; i < _tabElements.Count; i++)
                {
                    // A kind other than None gets a new cached image. Otherwise the item's own
                    // Source view is reused, with its margin and alignment changed in place. An
                    // item with neither gets no cell, leaving an empty 80-wide gap, but it still
                    // keeps its index.
                    if (_tabElements[i].ImageKind != ImageEnum.None)
                    {
                        var image = new CachedImageView(false)
                        {
                            ImageKind = _tabElements[i].ImageKind,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = 5
                        };

                        // The almost fully transparent background stays invisible but still paints
                        // the whole 80 by 40 cell.
                        var contentView = new ContentView
                        {
                            BackgroundColor = Color.FromRgba(0, 0, 0, 0.001),
                            Content = image
                        };

                        // The loop index is stored as CommandParameter, so each cell passes its
                        // own index to MoveTo.
                        contentView.GestureRecognizers.Add(
                            new TapGestureRecognizer
                            {
                                Command = new RelayCommand("CarouselGrid.TabTapped", (obj) => MoveTo((int)obj), null, null),
                                CommandParameter = i
                            });

                        // Cells sit side by side at i * 80, so 6 tabs span 480 units; past the
                        // strip width, the scroll view scrolls.
                        _menuBar.Children.Add(contentView, new Rectangle(i * ICON_SIZE, 0, ICON_SIZE, SCROLLBAR_HEIGHT), AbsoluteLayoutFlags.None);
                    }
                    else if (_tabElements[i].Source != null)
                    {
                        _tabElements[i].Source.Margin = 5;

                        _tabElements[i].Source.HorizontalOptions = LayoutOptions.Center;
                        _tabElements[i].Source.VerticalOptions = LayoutOptions.Center;

                        var contentView = new ContentView
                        {
                            BackgroundColor = Color.FromRgba(0, 0, 0, 0.001),
                            Content = _tabElements[i].Source
                        };

                        contentView.GestureRecognizers.Add(
                            new TapGestureRecognizer
                            {
                                Command = new RelayCommand("CarouselGrid.TabTapped", (obj) => MoveTo((int)obj), null, null),
                                CommandParameter = i
                            });

                        _menuBar.Children.Add(contentView, new Rectangle(i * ICON_SIZE, 0, ICON_SIZE, SCROLLBAR_HEIGHT), AbsoluteLayoutFlags.None);
                    }
                }

                _menuBarScroll.Content = _menuBar;

                // Building always shows the first tab's page, and the current index fields are
                // reset to match it.
                _iNewIconIndicatorPos = 0;
                _iOldIconIndicatorPos = 0;
                // Tab 0's Content is shown even if it is null.
                _narrowContent.Content = _tabElements[0].Content;
            }
            catch (Exception Ex)
            {
                // Build failures are traced and otherwise ignored, and _bHasLoaded stays true.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "createUi caused " + Ex.Message);
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
        }

        //----------------------------------------------------------------------
        public void Dispose()
        {
        }
    }
}
