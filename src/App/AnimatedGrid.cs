/*
 * Builds and presents a welcome screen as a single-column, four-row grid with its own callbacks.
 * The constructor only stores three actions and hides the grid. The first ShowWelcome call reads
 * the registration state from the app context, makes it the binding context, builds the child
 * views and binds properties; every call then makes the grid visible and navigates to the first
 * welcome page. BuildLayout creates stacked buttons, a platform-dependent check row, a hidden
 * scroll view holding two overlapping full-size panels, and intro views that start transparent,
 * scaled to zero or hidden. TryAdvance uses the busy, stepping and step fields to decide whether
 * an advance request is absorbed.
 */
using System;

using Xamarin.Forms;

using Zennorio.Client.Enums;
using Zennorio.Client.Events;

namespace App
{
    internal partial class AnimatedGrid : Grid
    {
        #region Private variables

        /// <summary>
        /// Registration state read from the app context on the first ShowWelcome call and also set
        /// as the grid's binding context; it is null until that call.
        /// </summary>
        private RegistrationViewModel faction;
        /// <summary>
        /// Binder created around faction in the same one-time block of ShowWelcome.
        /// </summary>
        private PropertyBinder binder;
        private CachedImageView actionPanel;
        private ActionButton primaryButton;
        private ActionButton secondaryButton;
        private ActionButton errorOverlay;
        private CheckBox infoIcon;
        private StackLayout contentStack;
        private ScrollView contentScroll;
        private Grid mainGrid;
        private Label messageLabel;
        private CachedImageView backgroundImage;
        private Label codeLabel;
        private LimitedEntry codeEntry;
        private ActionButton backButton;
        private Grid actionGrid;
        private ThemedLabel hintLabel;
        private BoxView accentBar;
        private ActionButton closeButton;
        private CachedImageView backdrop;
        private ThemedLabel firstLabel;
        private ThemedLabel firstSlotLabel;
        private ThemedLabel secondSlotLabel;
        private ThemedLabel bottomPane;
        private ThemedLabel extraPane;
        private ThemedLabel fifthSlotLabel;
        private Grid optionsGrid;
        private ThemedLabel footer;
        private ContentView contentHost;
        private ActionButton banner;
        private ScrollView bottomScroll;
        private ThemedLabel descriptionLabel;
        private Grid contentGrid;
        private ThemedLabel checkLabel;
        private CachedImageView backgroundImage2;
        private ThemedLabel bodyLabel;
        private ScrollView bodyScroll;
        private Grid footerGrid;
        private ActionButton cancelButton;
        /// <summary>
        /// Set from the constructor's first parameter and used directly as the execute action of
        /// errorOverlay's command.
        /// </summary>
        private Action PrimaryAction;
        /// <summary>
        /// Hold the constructor's second and third parameters.
        /// </summary>
        private Action SecondaryAction;
        private Action TertiaryAction;
        /// <summary>
        /// Guards the one-time layout build in ShowWelcome; it is set before the build starts, so a
        /// repeated call skips straight to showing and navigating.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// When either isBusy or isStepping is true, TryAdvance returns true at once without taking
        /// any other branch.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Consulted by TryAdvance only when stepIndex is not above zero; when true it leads to
        /// StartIfIdle.
        /// </summary>
        private bool isLoaded2;
        private bool isStepping;
        /// <summary>
        /// TryAdvance checks this before isLoaded2: any value above zero leads to
        /// RefreshIfVisible(0), while zero or a negative value falls through to the isLoaded2
        /// check.
        /// </summary>
        private int stepIndex;
        private string pendingText;
        private int retryCount;
        private string lastError;
        private int pageCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the three callbacks and starts hidden. No child views are created here because
        /// BuildLayout runs on the first ShowWelcome, so the view fields stay null until then.
        /// </summary>
        internal AnimatedGrid
            (
            Action action_skipTour,
            Action action_register,
            Action action_signin
            )
        {
            PrimaryAction = action_skipTour;

            SecondaryAction = action_register;

            TertiaryAction = action_signin;

            // Stays hidden until ShowWelcome sets IsVisible to true.
            IsVisible = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Presents the welcome screen. On the first call it sets isLoaded, loads the registration
        /// state, wraps it in a PropertyBinder, sets it as BindingContext, builds the layout and
        /// binds properties. Later calls skip all of that and reuse the existing children. Every
        /// call then shows the grid and navigates to the WelcomeOne page, passing this grid.
        /// </summary>
        internal void
            ShowWelcome()
        {
            if (!isLoaded)
            {
                isLoaded = true;

                // Read here rather than in the constructor, so the state present at first display
                // is the one that gets bound and kept.
                faction =
                    global::App.AppContext.GameState.Registration2;

                binder = new PropertyBinder(faction);

                BindingContext = faction;

                BuildLayout();

                // Runs after BuildLayout in the same one-time block, once the view fields have
                // been assigned.
                BindReferralProperties();
            }

            IsVisible = true;

            global::App.AppContext.Services.Navigation.NavigateWithResult
                (
                NavPages.WelcomeOne,
                this,
                null
                );
        }

        /// <summary>
        /// Returns false only when nothing blocks and no step applies: not busy, not stepping,
        /// stepIndex not above zero and isLoaded2 false. Example: with isBusy false, isStepping
        /// false and stepIndex 2, it calls RefreshIfVisible(0) and returns true. With stepIndex 0
        /// and isLoaded2 true, it calls StartIfIdle and returns true. With stepIndex 0 and
        /// isLoaded2 false, it returns false with no side effects.
        /// </summary>
        internal bool
            TryAdvance()
        {
            // A busy state reports true without acting, so the request counts as absorbed while
            // work is in progress.
            if (isBusy)
            {
                return
                    true;
            }

            // Same rule as the busy check: a running step absorbs the request.
            if (isStepping)
            {
                return
                    true;
            }

            // A step index above zero takes priority over isLoaded2 and calls RefreshIfVisible
            // with 0.
            if (stepIndex > 0)
            {
                RefreshIfVisible(0);
            }
            else if (isLoaded2)
            {
                StartIfIdle();
            }
            else
            {
                return
                    false;
            }

            return
                true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates and places the child views, called from ShowWelcome's one-time block. The outer
        /// grid has one full-width column and four rows: row 0 fits one large label plus 10, rows 1
        /// and 2 share the remaining height equally, and row 3 is 50 units. Panels and intro views
        /// are created hidden, transparent or with scale 0, and nothing in this method reveals
        /// them; the stored fields and the commands wired here are how they are reached later.
        /// </summary>
        private void
            BuildLayout()
        {
            Margin =
                10;

            ColumnDefinitions =
                new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width =
                            new GridLength(1, GridUnitType.Star)
                    }
                };

            RowDefinitions =
                new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        // A plain number converts to an absolute GridLength, so this row is the
                        // padded large font size plus 10. If that size were 30, the row would be
                        // 40 units high.
                        Height =
                            ThemedLabel.ResolvePaddedFontSize
                                (
                                NamedSize.Large
                                ) + 10
                    },
                    new RowDefinition
                    {
                        Height =
                            new GridLength(0.5, GridUnitType.Star)
                    },
                    new RowDefinition
                    {
                        Height =
                            new GridLength(0.5, GridUnitType.Star)
                    },
                    new RowDefinition
                    {
                        Height =
                            50
                    }
                };

            actionPanel =
                new CachedImageView(false)
                {
                    ImageKind =
                        ImageEnum.ICN_LOGO2,

                    VerticalOptions =
                        LayoutOptions.Center
                };

            // Children.Add(view, left, top) places the logo at column 0, row 1, the first
            // half-height star row.
            Children.Add
                (
                actionPanel,
                0,
                1
                );

            #region Buttons

            // Three buttons share the span of rows 2 and 3 and are stacked by top margin rather
            // than by separate rows. Each is 50 high and aligned to the top of the span, so
            // primaryButton sits at 0–50, secondaryButton at 70–120 and this one at 140–190, with
            // 20-unit gaps. Its command runs PrimaryAction directly.
            errorOverlay =
                new ActionButton
                {
                    HeightRequest =
                        50,

                    Margin =
                        new Thickness(0, 140, 0, 0),

                    VerticalOptions =
                        LayoutOptions.Start,

                    Content =
                        SettingsStore.Instance.Setting58Text3.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30918),
                            PrimaryAction,
                            null,
                            null
                            )
                };

            // Add(view, left, right, top, bottom) covers column 0 and rows 2 up to but not
            // including 4, which means rows 2 and 3.
            Children.Add
                (
                errorOverlay,
                0, 1,
                2, 4
                );

            // Runs ShowStatusMessage when clicked. Its top margin of 70 places it below
            // primaryButton.
            secondaryButton =
                new ActionButton
                {
                    HeightRequest =
                        50,

                    Margin =
                        new Thickness(0, 70, 0, 0),

                    VerticalOptions =
                        LayoutOptions.Start,

                    Content =
                        SettingsStore.Instance.Setting57Text3.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30918),
                            ShowStatusMessage,
                            null,
                            null
                            )
                };

            Children.Add
                (
                secondaryButton,
                0, 1,
                2, 4
                );

            // Has no top margin, so it is the topmost of the three; it runs ResetReferralState.
            primaryButton =
                new ActionButton
                {
                    HeightRequest =
                        50,

                    VerticalOptions =
                        LayoutOptions.Start,

                    Content =
                        SettingsStore.Instance.Setting56Text3.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30918),
                            ResetReferralState,
                            null,
                            null
                            )
                };

            Children.Add
                (
                primaryButton,
                0, 1,
                2, 4
                );

            #endregion

            #region Check row

            // The check row exists only on the platform whose name matches table entry 30942. On
            // any other platform contentStack, infoIcon and the help button are never created and
            // those fields stay null, so code touching them must allow for that.
            if (Device.RuntimePlatform == StringTable.GetString(30942))
            {
                contentStack =
                    new StackLayout
                    {
                        Orientation =
                            StackOrientation.Horizontal,

                        Margin =
                            new Thickness(5, 20, 0, 0)
                    };

                // A fixed 20 by 20 checkbox with press scaling turned off; clicking it runs
                // ApplyAnimationSettings.
                infoIcon =
                    new CheckBox
                    {
                        HeightRequest =
                            20,

                        WidthRequest =
                            20,

                        ScaleFeedbackDisabled =
                            true
                    };

                infoIcon.VerticalOptions =
                    LayoutOptions.Center;

                infoIcon.ClickCommand =
                    new RelayCommand
                        (
                        StringTable.GetString(30918),
                        ApplyAnimationSettings,
                        null,
                        null
                        );

                contentStack.Children.Add(infoIcon);

                // The horizontal stack order is checkbox, then this label, then the help button.
                contentStack.Children.Add
                    (
                    new ThemedLabel
                    {
                        Text =
                            SettingsStore.Instance.Setting24Value3,

                        VerticalTextAlignment =
                            TextAlignment.Center
                    }
                    );

                // Kept only in a local variable, with no field. It runs ShowOverlayMessage and
                // sits 3 units to the right of the label.
                ActionButton helpButton =
                    new HelpIconButton
                    {
                        Margin =
                            new Thickness(3, 0, 0, 0),

                        ScaleFeedbackDisabled =
                            true,

                        ClickCommand =
                            new RelayCommand
                                (
                                StringTable.GetString(30918),
                                ShowOverlayMessage,
                                null,
                                null
                                )
                    };

                contentStack.Children.Add(helpButton);

                // Placed at column 0, row 3, the 50-unit bottom row, which the three-button span
                // also covers.
                Children.Add
                    (
                    contentStack,
                    0,
                    3
                    );
            }

            #endregion

            // Both panels below are added here with proportional bounds (0, 0, 1, 1) and every
            // flag proportional, so each fills the whole layout and they overlap. The confirmation
            // panel, added later, draws above the referral panel.
            var absolutelayout_1 =
                new AbsoluteLayout();

            #region Referral code panel

            // Referral code panel, hidden and fully transparent at creation, so both IsVisible and
            // Opacity must change before it can be seen. It has two columns (star and auto) and
            // three rows: two rows each one padded default-size line high, then a 40-unit row for
            // the entry and its button.
            mainGrid =
                new Grid
                {
                    BackgroundColor =
                        SkinColorPalette.GetSkinColor(SkinColors.Background1),

                    Padding =
                        new Thickness(10),

                    IsVisible =
                        false,

                    Opacity =
                        0
                };

            mainGrid.ColumnDefinitions.Add
                (
                new ColumnDefinition
                {
                    Width =
                        new GridLength(1, GridUnitType.Star)
                }
                );

            mainGrid.ColumnDefinitions.Add
                (
                new ColumnDefinition
                {
                    Width =
                        GridLength.Auto
                }
                );

            mainGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        new GridLength
                            (
                            ThemedLabel.ResolvePaddedFontSize(NamedSize.Default),
                            GridUnitType.Absolute
                            )
                }
                );

            mainGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        new GridLength
                            (
                            ThemedLabel.ResolvePaddedFontSize(NamedSize.Default),
                            GridUnitType.Absolute
                            )
                }
                );

            mainGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        new GridLength(40, GridUnitType.Absolute)
                }
                );

            // Message line spanning both columns of row 0; like its panel, it starts hidden and
            // transparent.
            messageLabel =
                new ThemedLabel
                {
                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    IsVisible =
                        false,

                    Opacity =
                        0
                };

            mainGrid.Children.Add
                (
                messageLabel,
                0, 2,
                0, 1
                );

            // Prompt text made from a setting plus table entry 30947. It spans both columns of row
            // 1 and is aligned to the bottom, so it sits just above the entry row.
            mainGrid.Children.Add
                (
                new ThemedLabel
                {
                    Text =
                        string.Concat
                            (
                            SettingsStore.Instance.Setting59Text3,
                            StringTable.GetString(30947)
                            ),

                    VerticalTextAlignment =
                        TextAlignment.End
                },
                0, 2,
                1, 2
                );

            // The entry is taken from the toolbar's Header rather than created here, so codeEntry
            // and that header are the same object.
            var toolbar =
                new ToolbarGrid();

            codeEntry =
                toolbar.Header;

            codeEntry.Placeholder =
                SettingsStore.Instance.Text103.ToUpper();

            // Finishing input on the keyboard raises Completed, which runs OnRefreshRequested.
            codeEntry.Completed +=
                OnRefreshRequested;

            // The toolbar goes in column 0 (star width) of row 2; the button beside it takes the
            // auto-width column 1.
            mainGrid.Children.Add
                (
                toolbar,
                0,
                2
                );

            // Runs UpdateStatusLabel when clicked.
            backButton =
                new ActionButton
                {
                    Content =
                        SettingsStore.Instance.CacheEntry65Text.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30934),
                            UpdateStatusLabel,
                            null,
                            null
                            )
                };

            mainGrid.Children.Add
                (
                backButton,
                1,
                2
                );

            absolutelayout_1.Children.Add
                (
                mainGrid,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All
                );

            #endregion

            #region Confirmation panel

            // Confirmation panel, also hidden and transparent at creation. It has two equal
            // half-width columns and rows of 40, auto and auto.
            actionGrid =
                new Grid
                {
                    BackgroundColor =
                        SkinColorPalette.GetSkinColor(SkinColors.Background1),

                    Padding =
                        new Thickness(10),

                    IsVisible =
                        false,

                    Opacity =
                        0
                };

            actionGrid.ColumnDefinitions.Add
                (
                new ColumnDefinition
                {
                    Width =
                        new GridLength(0.5, GridUnitType.Star)
                }
                );

            actionGrid.ColumnDefinitions.Add
                (
                new ColumnDefinition
                {
                    Width =
                        new GridLength(0.5, GridUnitType.Star)
                }
                );

            actionGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        new GridLength(40, GridUnitType.Absolute)
                }
                );

            actionGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        GridLength.Auto
                }
                );

            actionGrid.RowDefinitions.Add
                (
                new RowDefinition
                {
                    Height =
                        GridLength.Auto
                }
                );

            // A 75-unit-wide image spanning rows 0 and 1 of the left column. The labels beside it
            // use a 90-unit left margin, so their text starts 15 units past the image.
            backgroundImage =
                new CachedImageView(false)
                {
                    HorizontalOptions =
                        LayoutOptions.Start,

                    VerticalOptions =
                        LayoutOptions.Center,

                    WidthRequest =
                        75
                };

            actionGrid.Children.Add
                (
                backgroundImage,
                0, 1,
                0, 2
                );

            // Starts with empty text, and nothing in this method fills it.
            codeLabel =
                LabelFactory.CreateNamedLabel
                    (
                    string.Empty,
                    NamedSize.Large,
                    SkinColors.Foreground1,
                    SkinColors.Transparent,
                    TextAlignment.Start,
                    TextAlignment.Center
                    );

            codeLabel.Margin =
                new Thickness(90, 0, 0, 0);

            actionGrid.Children.Add
                (
                codeLabel,
                0, 2,
                0, 1
                );

            // Description spanning both columns of row 1. It word-wraps and is indented like
            // codeLabel to clear the image.
            actionGrid.Children.Add
                (
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting60Text3,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    LineBreakMode =
                        LineBreakMode.WordWrap,

                    Margin =
                        new Thickness(90, 0, 0, 0)
                },
                0, 2,
                1, 2
                );

            // Bottom-left cell, runs SubmitReferral. It is kept only in a local variable, so it is
            // reachable only through the panel's children.
            var confirmButton =
                new ActionButton
                {
                    Content =
                        SettingsStore.Instance.ConfigValue222.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30957),
                            SubmitReferral,
                            null,
                            null
                            )
                };

            actionGrid.Children.Add
                (
                confirmButton,
                0,
                2
                );

            // Bottom-right cell; runs UpdatePanelVisibility.
            var dismissButton =
                new ActionButton
                {
                    Content =
                        SettingsStore.Instance.ConfirmText.ToUpper(),

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30975),
                            UpdatePanelVisibility,
                            null,
                            null
                            )
                };

            actionGrid.Children.Add
                (
                dismissButton,
                1,
                2
                );

            absolutelayout_1.Children.Add
                (
                actionGrid,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.All
                );

            #endregion

            #region ScrollView

            // The scroll view holding both panels starts hidden and sits in row 2, the second
            // half-height row.
            contentScroll =
                new ScrollView
                {
                    IsVisible =
                        false,

                    Content =
                        absolutelayout_1,
                };

            Children.Add
                (
                contentScroll,
                0,
                2
                );

            #endregion

            #region Intro

            // Vertical offset shared by hintLabel and accentBar: half of App2.ReferenceWidth minus
            // one padded large line. With a ReferenceWidth of 400 and a padded size of 30, it is
            // 200 − 30 = 170, which pushes both views 170 units below their place in row 0.
            var hintOffset =
                App2.ReferenceWidth / 2 - ThemedLabel.ResolvePaddedFontSize(NamedSize.Large);

            // Large centred heading in row 0, hidden and transparent at creation.
            hintLabel =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting17Text.ToUpper(),

                    NamedFontSize =
                        NamedSize.Large,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    Opacity =
                        0,

                    IsVisible =
                        false,

                    TranslationY =
                        hintOffset
                };

            Children.Add
                (
                hintLabel,
                0,
                0
                );

            // A one-unit line along the bottom of row 0 under the heading. With Scale 0 it draws
            // at zero size until its scale is raised.
            accentBar =
                new BoxView
                {
                    Color =
                        SkinColorPalette.GetSkinColor(SkinColors.Primary1),

                    HeightRequest =
                        1,

                    VerticalOptions =
                        LayoutOptions.End,

                    Scale =
                        0,

                    TranslationY =
                        hintOffset
                };

            Children.Add
                (
                accentBar,
                0,
                0
                );

            // Small borderless button at the left of row 0 showing a double-arrow icon. It runs
            // ResetToFirst and starts hidden and transparent.
            closeButton =
                new ActionButton
                {
                    HorizontalOptions =
                        LayoutOptions.Start,

                    WidthRequest =
                        40,

                    HeightRequest =
                        30,

                    BordersVisible =
                        false,

                    OverlayColor =
                        Color.Transparent,

                    Content =
                        new CachedImageView(false)
                        {
                            ImageKind =
                                ImageEnum.ICN_DOUBLE_ARROW,

                            HorizontalOptions =
                                LayoutOptions.Center,

                            VerticalOptions =
                                LayoutOptions.Center,

                            Margin =
                                new Thickness(5)
                        },

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30949),
                            ResetToFirst,
                            null,
                            null
                            ),

                    Opacity =
                        0,

                    IsVisible =
                        false
                };

            Children.Add
                (
                closeButton,
                0,
                0
                );

            // Welcome artwork centred in row 1. It is transparent at creation but not hidden, so
            // only an opacity change is needed to show it.
            backdrop =
                new CachedImageView(false)
                {
                    ImageKind =
                        ImageEnum.IMG_ART_WELCOME,

                    HorizontalOptions =
                        LayoutOptions.Center,

                    Opacity =
                        0
                };

            Children.Add
                (
                backdrop,
                0,
                1
                );

            // Bottom-aligned strip with a half-transparent black background, one auto column and
            // two auto rows. It spans rows 1 and 2 of the outer grid and is added after backdrop,
            // so it draws over it where they meet. It starts hidden.
            optionsGrid =
                new Grid
                {
                    ColumnDefinitions =
                        new ColumnDefinitionCollection
                        {
                            new ColumnDefinition
                            {
                                Width =
                                    GridLength.Auto
                            }
                        },

                    RowDefinitions =
                        new RowDefinitionCollection
                        {
                            new RowDefinition
                            {
                                Height =
                                    GridLength.Auto
                            },
                            new RowDefinition
                            {
                                Height =
                                    GridLength.Auto
                            }
                        },

                    BackgroundColor =
                        Color.FromRgba(0, 0, 0, 0.5),

                    VerticalOptions =
                        LayoutOptions.End,

                    Margin =
                        new Thickness(0, 0, 0, 10),

                    Padding =
                        new Thickness(0, 10),

                    IsVisible =
                        false
                };

            // Six medium, centred labels are built the same way, each shifted horizontally by
            // App2.LayoutScale through TranslationX.
            firstLabel =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.CacheEntry43Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            firstSlotLabel =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.CacheEntry44Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            secondSlotLabel =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting12Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            bottomPane =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting13Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            extraPane =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting52Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            fifthSlotLabel =
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting53Text,

                    NamedFontSize =
                        NamedSize.Medium,

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    VerticalTextAlignment =
                        TextAlignment.Center,

                    TranslationX =
                        App2.LayoutScale
                };

            // Footer text joins table entries 30971 and 30973 around a setting value. It starts
            // transparent and sits in row 0 of the strip.
            footer =
                new ThemedLabel
                {
                    Text =
                        string.Concat
                            (
                            StringTable.GetString(30971),
                            SettingsStore.Instance.SettingText069,
                            StringTable.GetString(30973)
                            ),

                    HorizontalTextAlignment =
                        TextAlignment.Center,

                    Margin =
                        new Thickness(0, 0, 0, 10),

                    Opacity =
                        0
                };

            // All six labels share column 0, row 1 and overlap. A label added later draws higher,
            // so firstLabel, added last, is on top and fifthSlotLabel is at the bottom; the footer
            // alone takes row 0.
            optionsGrid.Children.Add(fifthSlotLabel, 0, 1);
            optionsGrid.Children.Add(extraPane, 0, 1);
            optionsGrid.Children.Add(bottomPane, 0, 1);
            optionsGrid.Children.Add(secondSlotLabel, 0, 1);
            optionsGrid.Children.Add(firstSlotLabel, 0, 1);
            optionsGrid.Children.Add(firstLabel, 0, 1);
            optionsGrid.Children.Add(footer, 0, 0);

            // Spans rows 1 and 2 of the outer grid; with its End alignment it hugs the bottom of
            // that span, raised 10 units by its margin.
            Children.Add
                (
                optionsGrid,
                0, 1,
                1, 3
                );

            // Content for the banner button: a caption in a star column, aligned to the right so
            // it sits against the 50 by 50 next-arrow image in the fixed column.
            var nextGrid =
                new Grid
                {
                    ColumnDefinitions =
                        new ColumnDefinitionCollection
                        {
                            new ColumnDefinition
                            {
                                Width =
                                    new GridLength(1, GridUnitType.Star)
                            },
                            new ColumnDefinition
                            {
                                Width =
                                    new GridLength(50, GridUnitType.Absolute)
                            }
                        },

                    RowDefinitions =
                        new RowDefinitionCollection
                        {
                            new RowDefinition
                            {
                                Height =
                                    new GridLength(50, GridUnitType.Absolute)
                            }
                        }
                };

            nextGrid.Children.Add
                (
                new ThemedLabel
                {
                    Text =
                        SettingsStore.Instance.Setting55Text3.ToUpper(),

                    HorizontalTextAlignment =
                        TextAlignment.End,

                    VerticalTextAlignment =
                        TextAlignment.Center
                },
                0,
                0
                );

            nextGrid.Children.Add
                (
                new CachedImageView(false)
                {
                    ImageKind =
                        ImageEnum.BTN_NEXT
                },
                1,
                0
                );

            // Borderless button with a transparent overlay that wraps nextGrid. It runs
            // EnsureAnimated and starts hidden and transparent.
            banner =
                new ActionButton
                {
                    Content =
                        nextGrid,

                    BordersVisible =
                        false,

                    OverlayColor =
                        Color.Transparent,

                    ClickCommand =
                        new RelayCommand
                            (
                            StringTable.GetString(30967),
                            EnsureAnimated,
                            null,
                            null
                            ),

                    Opacity =
                        0,

                    IsVisible =
                        false
                };

            // Sits in row 3, which it shares with the three-button span and, on the matching
            // platform, the check row.
            Children.Add
                (
                banner,
                0,
                3
                );

            #endregion
        }

        #endregion
    }
}
