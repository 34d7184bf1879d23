/*
 * Builds a three-row heads-up strip for the game screen and keeps it in step with the player state
 * held in AppContext.GameState.Hud. The constructor lays out every view first and only then wires
 * the bindings, because the change handlers write into the labels and bars that BuildUI creates.
 * Plain text values use Xamarin.Forms bindings, while the counters, bars, heat tint and chatter go
 * through PropertyBinder callbacks. When qredits or cubes rise, a fire-and-forget animation shows
 * the gain in a framed overlay and counts it into the total label. A new chatter message reveals a
 * chat strip, which then fades out over five seconds.
 */
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// A Grid whose three row heights are reused by the nested chat and collect grids, so those
    /// overlays line up with the status bars beneath them.
    /// </summary>
    internal class HudPanel : Grid
    {
        #region Constructors

        internal HudPanel()
        {
            //Custom Initialization
            _vm = AppContext.GameState.Hud;
            _vmBinder = new PropertyBinder(_vm);
            _overlay = AppContext.GameState.Overlay;
            _vmMapOverlay = new PropertyBinder(_overlay);

            // BuildUI has to run before ConfigureBindings, because the handlers dereference
            // _codename, _qredits, _botBackground and the other fields it assigns, and a handler
            // run during binding setup would otherwise find them null.
            BuildUI();
            ConfigureBindings();
        }

        #endregion Constructors

        #region Methods

        private void BuildUI()
        {
            #region HudPanel

            // These are the heights of the top, status and bottom rows. 16/14/14 gives a 44-unit
            // strip, and on the platform matched below, 18/16/16 gives 50.
            int rd = 16;
            int rs = 14;
            int rb = 14;

            if (Device.RuntimePlatform == StringTable.GetString(24314))
            {
                rd = 18;
                rs = 16;
                rb = 16;
            }

            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            ColumnSpacing = 0;
            RowSpacing = 0;

            RowDefinitions = new RowDefinitionCollection()
                                 {
                                  new RowDefinition() { Height=new GridLength(rd, GridUnitType.Absolute) },
                                  new RowDefinition() { Height=new GridLength(rs, GridUnitType.Absolute) },
                                  new RowDefinition() { Height=new GridLength(rb, GridUnitType.Absolute) }
                                 };

            // Column 0 holds the help button and sizes to it, and column 1 stretches for the
            // codename and the bars. Columns 2 to 7 alternate an rd-wide column (level caption,
            // qredit icon, cube icon) with a fixed-width value column of 25, 60 and 35.
            ColumnDefinitions = new ColumnDefinitionCollection()
                                    {
                                        new ColumnDefinition() {Width=GridLength.Auto},
                                        new ColumnDefinition() {Width=new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition() {Width=new GridLength(rd, GridUnitType.Absolute) },
                                        new ColumnDefinition() {Width=new GridLength(25, GridUnitType.Absolute) },
                                        new ColumnDefinition() {Width=new GridLength(rd, GridUnitType.Absolute) },
                                        new ColumnDefinition() {Width=new GridLength(60, GridUnitType.Absolute) },
                                        new ColumnDefinition() {Width=new GridLength(rd, GridUnitType.Absolute) },
                                        new ColumnDefinition() {Width=new GridLength(35, GridUnitType.Absolute) }
                                    };

            #endregion // HudPanel

            #region Codename
            _codename = new ThemedLabel() { NamedFontSize = NamedSize.Micro, ForegroundTheme = SkinColors.Foreground1, VerticalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
            Children.Add(_codename, 1, 0);

            // The energy image shares the codename cell and is pushed to its right edge by End
            // alignment and the padding. BindingChanged_CommunicationService toggles its
            // visibility.
            _energyImage = ImageFactory.CreateImage(ImageEnum.ICN_NETWORKINDICATOR, false);
            _energyImage.HorizontalOptions = LayoutOptions.End;

            Children.Add(new ContentView() { Padding = new Thickness(0, 4, 10, 4), Content = _energyImage }, 1, 0);
            #endregion // Codename

            #region Own Level
            ThemedLabel levelLabel = new ThemedLabel() { Text = SettingsStore.Instance.Value50, NamedFontSize = NamedSize.Micro, ForegroundTheme = SkinColors.Primary1, VerticalTextAlignment = TextAlignment.Center };
            Children.Add(levelLabel, 2, 0);

            _currentLevel = new ThemedLabel { NamedFontSize = NamedSize.Micro, ForegroundTheme = SkinColors.Foreground1, VerticalTextAlignment = TextAlignment.Center };
            Children.Add(_currentLevel, 3, 0);
            #endregion // Own Level

            #region Qredits

            CachedImageView qreditImage = new CachedImageView(false) { ImageKind = ImageEnum.ICN_QREDIT_SM, Margin = new Thickness(0, 2, 5, 2) };

            Children.Add(qreditImage, 4, 0);

            // Starts with a string-table text, which the Qredits handler replaces with
            // QreditsText.
            _qredits = new ThemedLabel() { Text = StringTable.GetString(24318), NamedFontSize = NamedSize.Micro, ForegroundTheme = SkinColors.Foreground1, VerticalTextAlignment = TextAlignment.Center };
            Children.Add(_qredits, 5, 0);

            #endregion

            #region Cubes

            CachedImageView cubesImage = new CachedImageView(false) { ImageKind = ImageEnum.ICN_CUBE_SM, Margin = new Thickness(0, 2, 5, 2) };

            Children.Add(cubesImage, 6, 0);

            _cubes = new ThemedLabel() { Text = StringTable.GetString(24318), NamedFontSize = NamedSize.Micro, ForegroundTheme = SkinColors.Foreground1, VerticalTextAlignment = TextAlignment.Center };
            Children.Add(_cubes, 7, 0);

            #endregion

            #region Status
            // The heat layer spans both status rows. Its red tint and the heat label both take
            // their opacity from HeatOpacity.
            _heatIndicator = new AbsoluteLayout();
            Children.Add(_heatIndicator, 1, 8, 1, 3);
            _heatLevel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry06Text.ToUpper(), NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _heatLevel.VerticalTextAlignment = TextAlignment.Center;
            _heatLevel.HorizontalTextAlignment = TextAlignment.End;
            // The heat label covers the same cells with end-aligned text. It is added before the
            // bars, so the bars draw above it.
            Children.Add(_heatLevel, 1, 8, 1, 3);

            // The bot bar sits in row 1 and the energy bar in row 2. Their ScaleFactor follows
            // BotBarWidth and EnergyBarWidth, and their Text follows BotText and EnergyText.
            _botBackground = new TextScaleLayout() { HeightRequest = rs, FillColor = SkinColorPalette.GetSkinColor(SkinColors.BotBar), Padding = new Thickness(0, 2, 0, 2) };
            Children.Add(_botBackground, 1, 8, 1, 2);

            _energyBackground = new TextScaleLayout() { HeightRequest = rb, FillColor = SkinColorPalette.GetSkinColor(SkinColors.EnergyBar), Padding = new Thickness(0, 2, 0, 2) };
            Children.Add(_energyBackground, 1, 8, 2, 3);

            #endregion Status

            #region Help

            CachedImageView helpGradient = new CachedImageView(false) { ImageKind = ImageEnum.ICN_HELP_GRADIENT };
            Children.Add(helpGradient, 0, 1, 1, 3);

            // Sized to rs + rb so the diagonal image covers exactly the two status rows it spans,
            // 28 units by default.
            CachedImageView helpDiagonal = new CachedImageView(false) { HeightRequest = rs + rb, ImageKind = ImageEnum.ICN_HELP_DIAGONAL, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            Children.Add(helpDiagonal, 1, 2, 1, 3);

            // The button is (rd + rs + rb - 10) square, 34 by default. With the 5-unit padding of
            // its ContentView it fills the 44-unit height of the strip, and that also sets the
            // width of the Auto column 0.
            _helpButton = new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_HELP },
                HeightRequest = rd + rs + rb - 10,
                WidthRequest = rd + rs + rb - 10,
                ClickCommand = new RelayCommand(StringTable.GetString(24304), new Action(ShowHelp), null, null)
            };

            Children.Add(new ContentView() { Content = _helpButton, Padding = new Thickness(5), HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center }, 0, 1, 0, 3);

            #endregion // Help

            #region Chatter

            // The chat strip covers everything right of the help button. It is added after the
            // status views, so it draws on top of them. It starts at opacity 0, and
            // BindingChanged_ChatterMessage reveals it.
            _helpHolder = new Grid() { HeightRequest = rd + rs + rb, Opacity = 0.0 };
            _helpHolder.RowDefinitions = new RowDefinitionCollection
                                        {
                                            new RowDefinition() { Height=new GridLength(rd, GridUnitType.Absolute) },
                                            new RowDefinition() { Height=new GridLength(rs, GridUnitType.Absolute) },
                                            new RowDefinition() { Height=new GridLength(rb, GridUnitType.Absolute) }
                                        };

            _helpHolder.ColumnDefinitions = new ColumnDefinitionCollection
                                           {
                                               new ColumnDefinition() { Width=new GridLength(1, GridUnitType.Star)},
                                               new ColumnDefinition() { Width=new GridLength(App2.LayoutScale / 3d, GridUnitType.Absolute) },
                                               new ColumnDefinition() { Width=GridLength.Auto}
                                           };

            // The colored background spans only the top row of the strip, so the status rows below
            // show through.
            _helpHolder.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary4) }, 0, 3, 0, 1);

            StackLayout chatter = new StackLayout { Orientation = StackOrientation.Horizontal };

            _chatterCodename = LabelFactory.CreateNamedLabel(String.Empty, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _chatterCodename.FontAttributes = FontAttributes.Bold;
            _chatterMessage = LabelFactory.CreateNamedLabel(String.Empty, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            chatter.Children.Add(_chatterCodename);
            chatter.Children.Add(LabelFactory.CreateNamedLabel(StringTable.GetString(24329), NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            chatter.Children.Add(_chatterMessage);

            _helpHolder.Children.Add(chatter, 0, 2, 0, 1);

            _helpHolder.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_CHAT_OPEN, HeightRequest = rd, Opacity = 0 }, 2, 3, 0, 3);

            // A black box at opacity 0.01 covers columns 1 and 2 of the chat strip across all
            // three rows.
            _boxCloseChat = new BoxView() { Color = Color.Black, Opacity = 0.01 };
            _helpHolder.Children.Add(_boxCloseChat, 1, 3, 0, 3);

            Children.Add(_helpHolder, 1, 8, 0, 3);

            #endregion // Chatter

            #region Collect

            // The collect overlay is a bordered grid over columns 4 to 7 of the two status rows.
            // It is painted with the panel background and stays at opacity 0 until an animation
            // fades it in.
            _cubesHolder = new Grid() { Opacity = 0.0, RowSpacing = 0, HorizontalOptions = LayoutOptions.Fill, BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3) };
            _cubesHolder.ColumnDefinitions = new ColumnDefinitionCollection
                                           {
                                               new ColumnDefinition() { Width=new GridLength(1, GridUnitType.Absolute)},
                                               new ColumnDefinition() { Width=new GridLength(20, GridUnitType.Absolute)},
                                               new ColumnDefinition() { Width=new GridLength(1, GridUnitType.Star)},
                                               new ColumnDefinition() { Width=new GridLength(1, GridUnitType.Absolute)}
                                           };
            // The middle row is rs + rb - 2, so together with the two 1-unit border rows the grid
            // fills the status rows exactly: 14 + 14 - 2 + 1 + 1 = 28 by default.
            _cubesHolder.RowDefinitions = new RowDefinitionCollection
                                        {
                                            new RowDefinition() { Height=new GridLength(1, GridUnitType.Absolute) },
                                            new RowDefinition() { Height=new GridLength(rs+rb-2, GridUnitType.Absolute) },
                                            new RowDefinition() { Height=new GridLength(1, GridUnitType.Absolute) }
                                        };

            // Four Primary1 boxes along the first and last rows and columns draw a 1-unit frame.
            // Using the definition counts keeps them on the edges if rows or columns are added.
            _cubesHolder.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, _cubesHolder.ColumnDefinitions.Count, 0, 1);
            _cubesHolder.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, _cubesHolder.ColumnDefinitions.Count, _cubesHolder.RowDefinitions.Count - 1, _cubesHolder.RowDefinitions.Count);
            _cubesHolder.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, _cubesHolder.RowDefinitions.Count);
            _cubesHolder.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, _cubesHolder.ColumnDefinitions.Count - 1, _cubesHolder.ColumnDefinitions.Count, 0, _cubesHolder.RowDefinitions.Count);

            // Each animation sets this image to the cube or qredit icon before the overlay fades
            // in.
            _questionOverlay = new CachedImageView(false) { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

            _cubesHolder.Children.Add(_questionOverlay, 1, 1);

            _helpText = LabelFactory.CreateNamedLabel(String.Empty, NamedSize.Large, SkinColors.Success, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            _helpText.HorizontalTextAlignment = TextAlignment.Center;
            _helpText.VerticalTextAlignment = TextAlignment.Center;
            _helpText.LineBreakMode = LineBreakMode.NoWrap;

            _cubesHolder.Children.Add(_helpText, 2, 1);

            Children.Add(_cubesHolder, 4, 8, 1, 3);

            #endregion // Collect
        }

        private void ConfigureBindings()
        {
            // Setting BindingContext makes the SetBinding paths below resolve against the player
            // state.
            BindingContext = _vm;

            #region Binding

            #region Codename
            _codename.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(x => x.Codename));
            #endregion Codename

            #region CurrentLevel
            _currentLevel.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(x => x.CurrentLevel));
            #endregion CurrentLevel

            #region Qredits
            // Qredits and Cubes go through handlers instead of a binding, so an increase can be
            // animated rather than written straight to the label.
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.Qredits), BindingChanged_Qredits, true);
            #endregion Qredits

            #region Cubes

            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.Cubes), BindingChanged_Cubes, true);

            #endregion Cubes

            #region BotText
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.BotText), BindingChanged_BotText, true);
            #endregion BotText

            #region EnergyText
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.EnergyText), BindingChanged_EnergyText, true);
            #endregion EnergyText

            #region CurrentBotCount
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.CurrentBotCount), BindingChanged_BotCount, true);
            #endregion CurrentBotCount

            #region CurrentEnergyCount
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.CurrentEnergyCount), BindingChanged_EnergyCount, true);
            #endregion CurrentEnergyCount

            #region HeatOpacity
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.HeatOpacity), BindingChanged_HeatOpacity, true);
            #endregion HeatOpacity

            // InvokeAll follows the first group of registrations. The communication and
            // chatter-message bindings are registered only after it. BindingChanged_ChatterMessage
            // reveals the chat strip and starts its fade every time it runs.
            _vmBinder.InvokeAll();

            #region CommunicationService
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.IsCommunicating), BindingChanged_CommunicationService, true);
            #endregion CommunicationService

            #region ChatterCodename
            _chatterCodename.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(x => x.ChatterCodename));
            #endregion // ChatterCodename

            #region ChatterMessage

            // ChatterMessage is both bound to the label text and watched by a handler. The binding
            // updates the words, and the handler shows and fades the strip.
            _chatterMessage.SetBinding(Label.TextProperty, PropertyNames.NameOf<PlayerState>(x => x.ChatterMessage));
            _vmBinder.BindProperty(PropertyNames.NameOf<PlayerState>(x => x.ChatterMessage), BindingChanged_ChatterMessage, true);

            #endregion // ChatterMessage

            #endregion Binding
        }

        private void ShowHelp()
        {
            _overlay.ShowHelp = true;
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Player state read by every handler and animation.
        /// </summary>
        private readonly PlayerState _vm;
        private readonly PropertyBinder _vmBinder;
        private readonly HudViewModel _overlay;
        private readonly PropertyBinder _vmMapOverlay;

        private ActionButton _helpButton;

        /// <summary>
        /// Becomes true once a nonzero qredit count has been seen. Until then, increases are shown
        /// without animation.
        /// </summary>
        private bool _qreditsAnimated;

        /// <summary>
        /// Same role as _qreditsAnimated, for cubes.
        /// </summary>
        private bool _cubesAnimated;

        private CachedImageView _energyImage;

        private ThemedLabel _codename;

        private ThemedLabel _cubes;

        private ThemedLabel _qredits;

        private ThemedLabel _heatLevel;

        private ThemedLabel _currentLevel;

        private ThemedLabel _chatterCodename;

        private ThemedLabel _chatterMessage;

        private AbsoluteLayout _heatIndicator;

        private Grid _helpHolder;

        private Grid _cubesHolder;

        private CachedImageView _questionOverlay;

        private Label _helpText;

        private TextScaleLayout _botBackground;

        private TextScaleLayout _energyBackground;

        private BoxView _boxCloseChat;

        /// <summary>
        /// The last qredit and cube counts shown in full. An increase above these starts the
        /// collect animation, and the animations bring them up to date when they finish.
        /// </summary>
        private int _heldQreditCount;
        private int _heldCubesCount;

        #endregion

        #region Bind Methods

        /// <summary>
        /// Suppose the counts come in as 0 and then 100. Both calls take the else branch, so 100
        /// appears without animation and the flag is set. A later rise to 150 animates a gain of
        /// 50. Increases within two seconds after LastLoginDateUtc are written directly, and so are
        /// decreases.
        /// </summary>
        private void BindingChanged_Qredits()
        {
            if (_qreditsAnimated && _vm.Qredits > _heldQreditCount && (_vm.LastLoginDateUtc < DateTime.UtcNow.AddSeconds(-2)))
            {
                // The animation runs detached and the held count is not changed here, so
                // AnimateQreditsCollect works out the gain itself from _heldQreditCount and the
                // current Qredits.
                SafeTaskRunner.FireAndForget(() => AnimateQreditsCollect(), StringTable.GetString(24335), LogSeverityEnum.Verbose);
            }
            else
            {
                _qreditsAnimated = _qreditsAnimated || _vm.Qredits > 0;
                _heldQreditCount = _vm.Qredits;
                _qredits.Text = _vm.QreditsText;
            }
        }

        /// <summary>
        /// Follows the same rules as BindingChanged_Qredits, applied to cubes.
        /// </summary>
        private void BindingChanged_Cubes()
        {
            if (_cubesAnimated && _vm.Cubes > _heldCubesCount && (_vm.LastLoginDateUtc < DateTime.UtcNow.AddSeconds(-2)))
            {
                SafeTaskRunner.FireAndForget(() => AnimateCubesCollect(), StringTable.GetString(24339), LogSeverityEnum.Verbose);
            }
            else
            {
                _cubesAnimated = _cubesAnimated || _vm.Cubes > 0;
                _heldCubesCount = _vm.Cubes;
                _cubes.Text = _vm.CubesText;
            }
        }

        private void BindingChanged_BotText()
        {
            _botBackground.Text = _vm.BotText;
        }

        private void BindingChanged_EnergyText()
        {
            _energyBackground.Text = _vm.EnergyText;
        }

        /// <summary>
        /// An exception while reading BotBarWidth or setting the scale is traced and not rethrown.
        /// The debugger breaks only when one is attached.
        /// </summary>
        private void BindingChanged_BotCount()
        {
            try
            {
                _botBackground.ScaleFactor = _vm.BotBarWidth;
            }
            catch (Exception e)
            {
                TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(24357) + e.Message);
                if (Debugger.IsAttached) { Debugger.Break(); }
            }
        }

        /// <summary>
        /// Guarded in the same way as the bot bar.
        /// </summary>
        private void BindingChanged_EnergyCount()
        {
            try
            {
                _energyBackground.ScaleFactor = _vm.EnergyBarWidth;
            }
            catch (Exception e)
            {
                TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, StringTable.GetString(24393) + e.Message);
                if (Debugger.IsAttached) { Debugger.Break(); }
            }
        }

        /// <summary>
        /// The red tint's alpha and the label's opacity both follow HeatOpacity, so the heat
        /// warning fades in and out as one.
        /// </summary>
        private void BindingChanged_HeatOpacity()
        {
            _heatIndicator.BackgroundColor = Color.FromRgba(255, 0, 0, (_vm.HeatOpacity));
            _heatLevel.Opacity = _vm.HeatOpacity;
        }

        private void BindingChanged_CommunicationService()
        {
            _energyImage.IsVisible = _vm.IsCommunicating;
        }

        /// <summary>
        /// Each message change makes the strip fully opaque again. It then hands StartTimedClose to
        /// the property notifier instead of calling it directly.
        /// </summary>
        private void BindingChanged_ChatterMessage()
        {
            _helpHolder.Opacity = 1;

            AppContext.Services.PropertyNotifier.Notify(new Action(StartTimedClose), StringTable.GetString(24413));
        }

        #endregion

        #region Animations

        /// <summary>
        /// TimedClose fades the strip. HideHelpHolder is passed as the callback and sets the
        /// opacity to 0 outright.
        /// </summary>
        private void StartTimedClose()
        {
            SafeTaskRunner.RunSafelyWithCallback(TimedClose, HideHelpHolder);
        }

        /// <summary>
        /// A five-second CubicInOut fade to transparent.
        /// </summary>
        private async Task TimedClose()
        {
            await _helpHolder.FadeTo(0, 5000, Easing.CubicInOut);
        }

        private void HideHelpHolder()
        {
            _helpHolder.Opacity = 0;
        }

        /// <summary>
        /// The gain is the current cube count minus the last count shown. A gain of zero or less
        /// only refreshes the label.
        /// </summary>
        private async Task AnimateCubesCollect()
        {
            int _addCount = _vm.Cubes - _heldCubesCount;
            if (_addCount > 0)
            {
                _questionOverlay.ImageKind = ImageEnum.ICN_CUBE_SM;
                _helpText.Text = _addCount.ToString();
                // Fades the overlay in with the default FadeTo length and shows the whole gain for
                // two seconds before counting it down.
                await _cubesHolder.FadeTo(1);
                await System.Threading.Tasks.Task.Delay(2000);

                int _animTime = 3000;

                // The counting time depends on the gain. Under 25 takes 1000 ms, 25 to 98 takes
                // 2000 ms, and 99 or more takes 3000 ms.
                if (_addCount == 0) { _animTime = 0; } else if (_addCount < 25) { _animTime = 1000; } else if (_addCount < 99) { _animTime = 2000; }

                DateTime _endTime = DateTime.UtcNow.AddMilliseconds(_animTime);
                // Each pass works out the part still to move from the time left. With a gain of 30
                // over 2000 ms and 1000 ms left, the overlay shows 15 and the label shows Cubes
                // minus 15. The overlay counts down to 0 while the total climbs to Cubes.
                while (_endTime > DateTime.UtcNow)
                {
                    var _leftTime = _endTime - DateTime.UtcNow;
                    int _firedCubes = System.Convert.ToInt32(_addCount * (_leftTime.TotalMilliseconds / _animTime));
                    int _remainCubes = _vm.Cubes - _firedCubes;
                    _helpText.Text = _firedCubes.ToString();
                    _cubes.Text = NumberFormatter.FormatOrDefault(_remainCubes, 1, StringTable.GetString(24443));
                    // The pause between frames is 75 ms on the platform matched by this string and
                    // 20 ms elsewhere.
                    if (Device.RuntimePlatform == StringTable.GetString(24419))
                    {
                        await System.Threading.Tasks.Task.Delay(75);
                    }
                    else
                    {
                        await System.Threading.Tasks.Task.Delay(20);
                    }
                }
                // The exact text from the player state replaces the last interpolated value. The
                // held count catches up, so the next increase is measured from here.
                _cubes.Text = _vm.CubesText;
                _helpText.Text = StringTable.GetString(24443);
                _heldCubesCount = _vm.Cubes;
                // Holds for half a second, then fades the overlay out over 250 ms.
                await System.Threading.Tasks.Task.Delay(500);
                await _cubesHolder.FadeTo(0, 250);
            }
            else { _cubes.Text = _vm.CubesText; }
        }
        /// <summary>
        /// Runs the same sequence as AnimateCubesCollect for qredits, with wider time bands and a
        /// fixed 30 ms frame delay. It uses the same overlay grid, icon and text label as the cube
        /// animation.
        /// </summary>
        private async Task AnimateQreditsCollect()
        {
            int _addCount = _vm.Qredits - _heldQreditCount;
            if (_addCount > 0)
            {
                _questionOverlay.ImageKind = ImageEnum.ICN_QREDIT_SM;
                _helpText.Text = _addCount.ToString();
                await _cubesHolder.FadeTo(1);
                await System.Threading.Tasks.Task.Delay(2000);

                int _animTime = 3000;

                // Under 400 takes 1000 ms, 400 to 799 takes 2000 ms, and 800 or more takes 3000
                // ms. For example, a gain of 500 counts down over 2000 ms.
                if (_addCount == 0) { _animTime = 0; } else if (_addCount < 400) { _animTime = 1000; } else if (_addCount < 800) { _animTime = 2000; }

                DateTime _endTime = DateTime.UtcNow.AddMilliseconds(_animTime);
                while (_endTime > DateTime.UtcNow)
                {
                    var _leftTime = _endTime - DateTime.UtcNow;
                    // With a gain of 500 and 500 ms of a 2000 ms run left, this gives 125 still to
                    // move, and the label shows Qredits minus 125.
                    int _firedCredits = Convert.ToInt32(_addCount * (_leftTime.TotalMilliseconds / _animTime));

                    int _remainCredits = _vm.Qredits - _firedCredits;
                    _helpText.Text = _firedCredits.ToString();
                    _qredits.Text = NumberFormatter.FormatOrDefault(_remainCredits, 1, StringTable.GetString(24445));
                    await System.Threading.Tasks.Task.Delay(30);
                }

                // Ends on the exact text from the player state and moves the held count up to it.
                _qredits.Text = _vm.QreditsText;
                _helpText.Text = StringTable.GetString(24445);

                _heldQreditCount = _vm.Qredits;

                await System.Threading.Tasks.Task.Delay(500);
                await _cubesHolder.FadeTo(0, 250);
            }
            else { _qredits.Text = _vm.QreditsText; }
        }

        #endregion // Animations
    }
}
