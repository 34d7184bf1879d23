/*
 * Builds a bordered swipe button in which a coloured content block, followed by three pulsing
 * chevrons, can be dragged or flung to the right across a background that shows a title. A gesture
 * layer laid over the whole grid raises drag and fling events. Each event is passed to
 * PropertyNotifier.Notify as a lambda calling ResolveSwipe or ResolveFling, and those move the
 * block through SlideTo, which records the target in slideTarget and animates TranslationX. A
 * finished drag past half the width, or a fling weighing over 100, slides the block to the far
 * end, fades in the overlay and calls the swipe action; otherwise the block goes back to zero and
 * the chevrons pulse again. The action can run again only after ScheduleReset has put the block
 * back and cleared the invoked flag, and Dispose detaches the handlers and stops the pulse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// スワイプで内容物が右にスライドし、半分以上スライドした時点で登録されたアクションを実行するコントロールです。
    /// 半分に満たない場合は元の位置へ戻り、シェブロンのアニメーションを再開します。
    /// </summary>
    internal class SwipeToDismissView : Grid, IDisposable
    {
        /// <summary>
        /// 各要素の間にあるボーダーとパディングの幅の合計
        /// </summary>
        private const int BorderPaddingWidth = 8;

        /// <summary>
        /// ボタンの背景
        /// </summary>
        private AbsoluteLayout background;

        /// <summary>
        /// スワイプ完了時に表示されるオーバーレイ
        /// </summary>
        private BoxView overlay;

        /// <summary>
        /// スライドアニメーションで移動する要素、ボタンの内容物
        /// </summary>
        private ContentView contentView;

        /// <summary>
        /// 境界線として使われるボックス
        /// </summary>
        private List<BoxView> borders;

        /// <summary>
        /// スワイプ完了時に実行されるアクション
        /// </summary>
        private Action swipeAction;

        /// <summary>
        /// ボタン名が入力された先
        /// </summary>
        private Label titleLabel;

        /// <summary>
        /// ジェスチャーを受け取るレイアウト
        /// </summary>
        private CustomAbsoluteLayout gestureLayout;

        /// <summary>
        /// シェブロンを明滅させるアニメーションの処理本体
        /// </summary>
        private Animation spinAnimation;

        /// <summary>
        /// 一つ目のシェブロン
        /// </summary>
        private CachedImageView chevron1;

        /// <summary>
        /// 二つ目のシェブロン
        /// </summary>
        private CachedImageView chevron2;

        /// <summary>
        /// 三つ目のシェブロン
        /// </summary>
        private CachedImageView chevron3;

        /// <summary>
        /// アニメーションの継続状態
        /// </summary>
        private bool isSpinning;

        /// <summary>
        /// アクションが実行済みかを表す
        /// </summary>
        private bool actionInvoked;

        /// <summary>
        /// 最後に記録した高さ
        /// </summary>
        private double lastHeight;

        /// <summary>
        /// ボタンの名前
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(StringTable.GetString(21370), typeof(string), typeof(SwipeToDismissView), null, BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// 境界線と内容物の色
        /// </summary>
        public static readonly BindableProperty AccentColorProperty = BindableProperty.Create(StringTable.GetString(21404), typeof(Color), typeof(SwipeToDismissView), default(Color), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// ボタン自体の背景
        /// </summary>
        public static readonly BindableProperty CanvasColorProperty = BindableProperty.Create(StringTable.GetString(21364), typeof(Color), typeof(SwipeToDismissView), default(Color), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// ラベルの文字色
        /// </summary>
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(StringTable.GetString(21412), typeof(Color), typeof(SwipeToDismissView), default(Color), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// ボタン本体の背景
        /// </summary>
        public static readonly BindableProperty ContentColorProperty = BindableProperty.Create(StringTable.GetString(21429), typeof(Color), typeof(SwipeToDismissView), default(Color), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// オーバーレイの色
        /// </summary>
        public static readonly BindableProperty OverlayColorProperty = BindableProperty.Create(StringTable.GetString(21377), typeof(Color), typeof(SwipeToDismissView), default(Color), BindingMode.OneWay, null, null, null, null, null);

        /// <summary>
        /// スワイプ完了時のアクション
        /// </summary>
        public static readonly BindableProperty SwipeActionProperty = BindableProperty.Create(StringTable.GetString(21416), typeof(Action), typeof(SwipeToDismissView), null, BindingMode.OneWay, null, (b, o, n) => ((SwipeToDismissView)b).swipeAction = (Action)n, null, null, null);

        /// <summary>
        /// スライド先
        /// </summary>
        private double slideTarget;

        /// <summary>
        /// contentHeight fixes the height of the middle row; zero or a negative value leaves that
        /// row Auto so it sizes to its children.
        /// </summary>
        internal SwipeToDismissView(int contentHeight)
        {
            GridLength middleRowHeight = GridLength.Auto;
            // Four is taken off for the two 2-unit border rows, so a contentHeight of 48 gives a
            // middle row of 44.
            if (contentHeight > 0)
                middleRowHeight = new GridLength((double)(contentHeight - 4), GridUnitType.Absolute);

            // The outer grid is 3 by 3: the 2-unit edge rows and columns hold the borders, the
            // centre cell holds the button face, and there are 2 units of spacing between tracks.
            RowSpacing = 2d;
            ColumnSpacing = 2d;
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(2d, GridUnitType.Absolute) },
                new RowDefinition { Height = middleRowHeight },
                new RowDefinition { Height = new GridLength(2d, GridUnitType.Absolute) }
            };
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Absolute) }
            };

            // The four borders start in the Primary1 skin colour; AccentColor later recolours them
            // through the borders list.
            BoxView topBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            BoxView bottomBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            BoxView leftBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            BoxView rightBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };
            // Children.Add takes left, right, top and bottom bounds, so the top and bottom bars
            // span all three columns and the side bars span all three rows, overlapping at the
            // corners.
            Children.Add(topBorder, 0, 3, 0, 1);
            Children.Add(bottomBorder, 0, 3, 2, 3);
            Children.Add(leftBorder, 0, 1, 0, 3);
            Children.Add(rightBorder, 2, 3, 0, 3);

            // Keeps the border boxes together so AccentColor can recolour all four in one loop.
            borders = new List<BoxView>();
            borders.Add(topBorder);
            borders.Add(bottomBorder);
            borders.Add(leftBorder);
            borders.Add(rightBorder);

            background = new AbsoluteLayout
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground3)
            };
            // The background sits in the centre cell only, inside the border frame, and holds the
            // title, the overlay and the sliding strip in that z-order.
            Children.Add(background, 1, 1);

            titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            // PositionProportional places the auto-sized title at 0.9 of the free width and
            // centres it vertically, so it sits near the right side, away from the block's
            // starting place at the left.
            background.Children.Add(titleLabel, new Rectangle(0.9, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);

            // The overlay starts fully transparent; the resolve methods fade it to 1 when the
            // swipe is past halfway and back to 0 otherwise.
            overlay = new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Success),
                Opacity = 0d,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            // AbsoluteLayoutFlags.All makes the 0,0,1,1 rectangle proportional, so the overlay
            // covers the whole background; it is added before the sliding strip and so stays
            // beneath it.
            background.Children.Add(overlay, new Rectangle(0d, 0d, 1d, 1d), AbsoluteLayoutFlags.All);

            // The sliding strip holds the content block in an Auto column, then an empty 15-unit
            // gap column, then three 10-unit columns for the chevrons.
            Grid slideGrid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) }
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(15d, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(10d, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(10d, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(10d, GridUnitType.Absolute) }
                }
            };

            // contentView is the element that translates; OnSizeChanged sets its height and
            // ContentWidth sets its width.
            contentView = new ContentView
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary2),
                Padding = new Thickness(15d, 0d)
            };
            slideGrid.Children.Add(contentView, 0, 0);

            // The chevrons go into columns 2 to 4, leaving column 1 as the gap after the block.
            chevron1 = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            chevron1.VerticalOptions = LayoutOptions.Center;
            slideGrid.Children.Add(chevron1, 2, 0);

            chevron2 = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            chevron2.VerticalOptions = LayoutOptions.Center;
            slideGrid.Children.Add(chevron2, 3, 0);

            chevron3 = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            chevron3.VerticalOptions = LayoutOptions.Center;
            slideGrid.Children.Add(chevron3, 4, 0);

            // Starts the chevron pulse during construction, so the button shows it before any
            // gesture.
            StartSpinner();

            // The strip is pinned to the left edge, vertically centred and full height, and takes
            // its width from its own content.
            background.Children.Add(slideGrid, new Rectangle(0d, 0.5, AbsoluteLayout.AutoSize, 1d), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            // Added last and spanning all nine cells, the gesture layer is topmost and receives
            // the touches for the whole control.
            gestureLayout = new CustomAbsoluteLayout();
            Children.Add(gestureLayout, 0, 3, 0, 3);
            // These subscriptions are the only route from touches to ResolveSwipe and
            // ResolveFling; Dispose removes them.
            gestureLayout.Changed += new CustomAbsoluteLayout.ChangedHandler(OnGestureChanged);
            gestureLayout.Selected += new CustomAbsoluteLayout.SelectedHandler(OnGestureSelected);
            SizeChanged += new EventHandler(OnSizeChanged);
        }

        /// <summary>
        /// シェブロンのアニメーションを開始する
        /// </summary>
        internal void StartSpinner()
        {
            // SpinAsync builds and commits the repeating animation; ResetChevrons is passed as the
            // second delegate and sets all three chevrons back to full opacity.
            SafeTaskRunner.RunSafelyWithCallback(SpinAsync, ResetChevrons);
        }

        /// <summary>
        /// 内容物を元の位置へ戻す処理を予約する
        /// </summary>
        internal void ScheduleReset()
        {
            // ResetPosition is not run here; it is passed to PropertyNotifier.Notify together with
            // a key string.
            AppContext.Services.PropertyNotifier.Notify(ResetPosition, StringTable.GetString(21306));
        }

        /// <summary>
        /// 高さが変わった際に内容物の高さを合わせる
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Layout can raise SizeChanged repeatedly with the same height; the cached value skips
            // those repeats.
            if (lastHeight == Height)
                return;

            lastHeight = Height;
            // The block is kept 10 units shorter than the control, so a height of 60 gives a block
            // 50 high.
            contentView.HeightRequest = Height - 10d;
        }

        /// <summary>
        /// 内容物の幅
        /// </summary>
        public double ContentWidth
        {
            // Returns the laid-out width, which can differ from the WidthRequest set below until
            // layout has run; the slide limits read this value.
            get { return contentView.Width; }
            set { contentView.WidthRequest = value; }
        }

        /// <summary>
        /// スライドする内容物
        /// </summary>
        public View Content
        {
            get { return contentView.Content; }
            set { contentView.Content = value; }
        }

        /// <summary>
        /// ボタンの名前
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // The label text is updated in this setter, and the bindable property stores the
                // same value for bindings and the getter.
                titleLabel.Text = value;
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// 境界線と内容物の色
        /// </summary>
        public Color AccentColor
        {
            get { return (Color)GetValue(AccentColorProperty); }
            set
            {
                // AccentColor paints both the borders and the block, and ContentColor also writes
                // the block's background, so whichever of the two is set last decides that colour.
                foreach (BoxView border in borders)
                {
                    border.Color = value;
                }
                contentView.BackgroundColor = value;
                SetValue(AccentColorProperty, value);
            }
        }

        /// <summary>
        /// ボタン自体の背景
        /// </summary>
        public Color CanvasColor
        {
            get { return (Color)GetValue(CanvasColorProperty); }
            set
            {
                // Colours the area behind the sliding block, where the title and overlay sit, not
                // the border frame.
                background.BackgroundColor = value;
                SetValue(CanvasColorProperty, value);
            }
        }

        /// <summary>
        /// ラベルの文字色
        /// </summary>
        public Color LabelColor
        {
            get { return (Color)GetValue(LabelColorProperty); }
            set
            {
                titleLabel.TextColor = value;
                SetValue(LabelColorProperty, value);
            }
        }

        /// <summary>
        /// ボタン本体の背景
        /// </summary>
        public Color ContentColor
        {
            get { return (Color)GetValue(ContentColorProperty); }
            set
            {
                contentView.BackgroundColor = value;
                SetValue(ContentColorProperty, value);
            }
        }

        /// <summary>
        /// オーバーレイの色
        /// </summary>
        public Color OverlayColor
        {
            get { return (Color)GetValue(OverlayColorProperty); }
            set
            {
                overlay.Color = value;
                SetValue(OverlayColorProperty, value);
            }
        }

        /// <summary>
        /// スワイプ完了時のアクション
        /// </summary>
        public Action SwipeAction
        {
            get { return (Action)GetValue(SwipeActionProperty); }
            set
            {
                // The field used by the gesture handlers is also kept in step with values set
                // through SetValue by the property-changed callback.
                swipeAction = value;
                SetValue(SwipeActionProperty, value);
            }
        }

        private void OnGestureChanged(object sender, MeasurementSet dragArgs)
        {
            // Drag updates are not applied in the event handler; a lambda calling ResolveSwipe
            // with the same arguments is passed to PropertyNotifier.Notify with its own key.
            AppContext.Services.PropertyNotifier.Notify(() => ResolveSwipe(dragArgs), StringTable.GetString(21321));
        }

        private void OnGestureSelected(object sender, WeightedToggle flingArgs)
        {
            // Fling events take the same path and end in ResolveFling.
            AppContext.Services.PropertyNotifier.Notify(() => ResolveFling(flingArgs), StringTable.GetString(21337));
        }

        /// <summary>
        /// ドラッグの状態に応じて内容物を移動し、完了時にはアクションの実行か元の位置への復帰を行う
        /// </summary>
        private void ResolveSwipe(MeasurementSet dragArgs)
        {
            // When IsEnabled is true the block is settled according to its last target; otherwise
            // it follows the drag by Weight.
            if (dragArgs.IsEnabled)
            {
                // The decision uses slideTarget, the last position requested, not the live
                // TranslationX; with a Width of 300 the swipe completes once the target passes
                // 150.
                if (GetSlideTarget() > Width * 0.5)
                {
                    // The far end is the control width minus the block width minus
                    // BorderPaddingWidth, so a Width of 300 and a 100-wide block give 192.
                    SlideTo(Width - contentView.Width - BorderPaddingWidth, 500u);
                    SafeTaskRunner.RunSafelyWithCallback(
                        async () => await overlay.FadeTo(1d, 250u, Easing.CubicOut),
                        () => overlay.Opacity = 1d);
                    // actionInvoked lets the action run once until ResetPosition clears it, so
                    // repeated completing drags or flings do not call it again.
                    if (swipeAction != null && !actionInvoked)
                    {
                        actionInvoked = true;
                        swipeAction.Invoke();
                    }
                    return;
                }

                // Below halfway the block slides back to 0 over 500 ms, the overlay fades out, and
                // the pulse restarts because the drag branch stopped it.
                SlideTo(0d, 500u);
                SafeTaskRunner.RunSafelyWithCallback(
                    async () => await overlay.FadeTo(0d, 250u, Easing.CubicOut),
                    () => overlay.Opacity = 0d);
                StartSpinner();
                TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(21465));
                return;
            }

            // Clearing isSpinning makes ShouldRepeatSpin return false, so the pulse ends after its
            // current cycle while the chevrons fade out during the drag.
            isSpinning = false;
            SafeTaskRunner.RunSafelyWithCallback(
                async () => await Task.WhenAll(
                    chevron1.FadeTo(0d, 250u, Easing.CubicOut),
                    chevron2.FadeTo(0d, 250u, Easing.CubicOut),
                    chevron3.FadeTo(0d, 250u, Easing.CubicOut)),
                () =>
                {
                    chevron1.Opacity = 0d;
                    chevron2.Opacity = 0d;
                    chevron3.Opacity = 0d;
                });

            // position is the target left by the previous update, and maxOffset is the far end,
            // computed the same way as in the settle branch.
            double position = GetSlideTarget();
            double maxOffset = Width - contentView.Width - BorderPaddingWidth;
            TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(21494) + dragArgs.Weight.ToString() + StringTable.GetString(20501) + position.ToString() + StringTable.GetString(20538) + maxOffset.ToString());

            // Weight is subtracted, so a negative Weight moves the block right: position 50 and
            // Weight -30 give 80, and with a maxOffset of 192 the block jumps there at once.
            double newPosition = position - dragArgs.Weight;
            // A result of 0 or less moves nothing and slideTarget keeps its old value; a result at
            // or beyond maxOffset is clamped to it.
            if (newPosition > 0d && newPosition < maxOffset)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20554) + newPosition.ToString());
                MoveTo(newPosition);
            }
            else if (newPosition >= maxOffset)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20567));
                MoveTo(maxOffset);
            }

            // The overlay follows the position from before this update, so it fades in only once
            // the previous target is past half the width.
            if (position > Width * 0.5)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20599));
                SafeTaskRunner.RunSafelyWithCallback(
                    async () => await overlay.FadeTo(1d, 250u, Easing.CubicOut),
                    () => overlay.Opacity = 1d);
                return;
            }

            TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20649));
            SafeTaskRunner.RunSafelyWithCallback(
                async () => await overlay.FadeTo(0d, 250u, Easing.CubicOut),
                () => overlay.Opacity = 0d);
        }

        /// <summary>
        /// フリックの強さに応じてアクションの実行か元の位置への復帰を行う
        /// </summary>
        private void ResolveFling(WeightedToggle flingArgs)
        {
            // A fling weighing more than 100 completes the swipe whatever the current position;
            // anything up to 100, including 100 itself, sends the block back.
            if (flingArgs.Weight > 100f)
            {
                // These are the same completion steps as a finished drag: slide to the far end,
                // show the overlay, and run the action once.
                SlideTo(Width - contentView.Width - BorderPaddingWidth, 500u);
                SafeTaskRunner.RunSafelyWithCallback(
                    async () => await overlay.FadeTo(1d, 250u, Easing.CubicOut),
                    () => overlay.Opacity = 1d);
                if (swipeAction != null && !actionInvoked)
                {
                    actionInvoked = true;
                    swipeAction.Invoke();
                }
                TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20681));
                return;
            }

            // Returns the block to 0 over 500 ms and restarts the pulse.
            SlideTo(0d, 500u);
            SafeTaskRunner.RunSafelyWithCallback(
                async () => await overlay.FadeTo(0d, 250u, Easing.CubicOut),
                () => overlay.Opacity = 1d);
            StartSpinner();
            TraceWriter.WriteTrace(ProgramTraceType.OtherCustomControl, StringTable.GetString(20713));
        }

        /// <summary>
        /// 内容物を即座に指定位置へ移動する
        /// </summary>
        /// <param name="position">移動先</param>
        private void MoveTo(double position)
        {
            // A zero duration makes TranslateTo jump, which the drag path uses so the block tracks
            // each update without easing.
            SlideTo(position, 0u);
        }

        /// <summary>
        /// 内容物を指定位置へスライドさせる
        /// </summary>
        /// <param name="target">移動先</param>
        /// <param name="duration">移動にかかる時間</param>
        private void SlideTo(double target, uint duration)
        {
            // The target is recorded before the animation starts, so GetSlideTarget returns the
            // destination even while the block is still moving.
            slideTarget = target;
            // The second delegate assigns the final TranslationX directly, the same end state the
            // animation reaches.
            SafeTaskRunner.RunSafelyWithCallback(
                async () => await contentView.TranslateTo(target, 0d, duration, Easing.CubicOut),
                () => contentView.TranslationX = target);
        }

        /// <summary>
        /// 現在のスライド先
        /// </summary>
        private double GetSlideTarget()
        {
            return slideTarget;
        }

        /// <summary>
        /// ボタンを使用しなくなった場合にメモリを適切に処理するように動作させる
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Stops the pulse from repeating and drops the action; the resolve methods check
                // it for null before invoking.
                isSpinning = false;
                swipeAction = null;
                // Detaching both handlers ends the path from the gesture layer to the resolve
                // methods.
                gestureLayout.Changed -= OnGestureChanged;
                gestureLayout.Selected -= OnGestureSelected;
                gestureLayout = null;
                spinAnimation = null;
                SizeChanged -= OnSizeChanged;
            }
            catch (Exception ex)
            {
                // Any exception, such as the null gestureLayout met by a second Dispose call, is
                // traced with its message, and execution pauses only when a debugger is attached.
                TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(21334) + ex.Message);
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// シェブロンの明滅を開始する
        /// </summary>
        private async Task SpinAsync()
        {
            // Task.Delay(0) returns an already completed task, so the method continues without
            // yielding.
            await Task.Delay(0);
            isSpinning = true;
            // One cycle sweeps the angle from 0 to 2π.
            spinAnimation = new Animation(UpdateSpin, 0d, 6.283185307179586);
            // Committed on chevron1 with a 16 ms step and a 3000 ms length; ShouldRepeatSpin is
            // asked at the end of each cycle, and the animation repeats while isSpinning is true.
            spinAnimation.Commit(chevron1, StringTable.GetString(21441), 16u, 3000u, Easing.Linear, null, ShouldRepeatSpin);
        }

        /// <summary>
        /// 明滅するアニメーションを現在位置に更新する
        /// </summary>
        /// <param name="angle">アニメーションの現在値</param>
        private void UpdateSpin(double angle)
        {
            // Each opacity is (cos(angle + phase) + 1.3) / 2, ranging from 0.15 to 1.15; the
            // phases π, π/2 and 0 stagger the three, so at angle 0 they are 0.15, 0.65 and 1.15,
            // and Xamarin.Forms coerces Opacity above 1 to 1.
            chevron1.Opacity = (Math.Cos(angle + 3.141592653589793) + 1.3) / 2d;
            chevron2.Opacity = (Math.Cos(angle + 1.5707963267948966) + 1.3) / 2d;
            chevron3.Opacity = (Math.Cos(angle) + 1.3) / 2d;
        }

        /// <summary>
        /// アニメーションを継続するかを表す
        /// </summary>
        private bool ShouldRepeatSpin()
        {
            // Read by the animation at the end of each cycle; SpinAsync sets the flag true, and
            // ResolveSwipe and Dispose set it false.
            return isSpinning;
        }

        /// <summary>
        /// シェブロンの透明度を元に戻す
        /// </summary>
        private void ResetChevrons()
        {
            // Full opacity for all three chevrons, the state passed as the second delegate in
            // StartSpinner.
            chevron1.Opacity = 1d;
            chevron2.Opacity = 1d;
            chevron3.Opacity = 1d;
        }

        /// <summary>
        /// 元の位置へ移動する
        /// </summary>
        private void ResetPosition()
        {
            // slideTarget is zeroed first, so the next drag starts from 0 even before the block is
            // back.
            slideTarget = 0d;
            // The translation and the overlay fade both use a duration of 0, so the block and the
            // overlay snap back instead of animating.
            SafeTaskRunner.RunSafelyWithCallback(SlideBackAsync, SetContentHome);
            // Clearing actionInvoked re-arms the control, so the next completing swipe or fling
            // calls the action again.
            actionInvoked = false;
        }

        private async Task SlideBackAsync()
        {
            await Task.WhenAll(contentView.TranslateTo(0d, 0d, 0u), overlay.FadeTo(0d, 0u));
        }

        private void SetContentHome()
        {
            // Sets the same end state as SlideBackAsync directly.
            contentView.TranslationX = 0d;
            overlay.Opacity = 0d;
        }
    }
}
