/*
 * Runs a chat compose panel built as a Xamarin.Forms Grid. It takes a messaging view model and a
 * map view model from the shared game state, lays out a header, recipient profile, message editor,
 * action bar and emoticon carousel, and keeps them in sync through PropertyBinder callbacks. The
 * editor's text is the single message buffer: emoticon insertion, zone tags, clearing and sending
 * all go through the MessageText property. Initialize must run before any handler, because every
 * control is created there; later calls skip construction and only reset the send state, prefill
 * the text and start a new messaging status check.
 */
using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Layout and behaviour container for composing a message; the controls are created lazily on
    /// the first Initialize call rather than in the constructor.
    /// </summary>
    internal class ChatPage3 : Grid, IDisposable
    {
        /// <summary>
        /// Upper bound on editor text length, enforced in OnEditorTextChanged and shown as the
        /// right side of the counter label.
        /// </summary>
        private const int MaxMessageLength = 500;

        private MessagingViewModel viewModel;
        private PropertyBinder viewModelBinder;
        private MapViewModel mapViewModel;
        private PropertyBinder mapViewModelBinder;
        private StatusBadge badge;
        private Label codenameLabel;
        private Editor messageEditor;
        private Label counterLabel;
        private Label sendingLabel;
        private ImageLabelRow activeZoneButton;
        private ActionButton sendButton;
        private ScrollView disclaimerView;
        private Label statusLabel;
        /// <summary>
        /// Guards the one-time construction in Initialize so that repeat calls reuse the existing
        /// controls and bindings.
        /// </summary>
        private bool initialized;
        private CarouselGrid emoticonCarousel;
        /// <summary>
        /// Lazily filled emoticon grids, one per enabled category that has an icon, index-aligned
        /// with emoticonPageCategories; the trailing "more" carousel page has no entry here.
        /// </summary>
        private List<Grid> emoticonPages;
        private List<string> emoticonPageCategories;
        /// <summary>
        /// Reset to false by each Initialize call so that the first text change afterwards applies
        /// the editor text colour once.
        /// </summary>
        private bool editorColorApplied;
        private EmoticonPanel emoticonPanel;

        internal ChatPage3()
        {
        }

        /// <summary>
        /// Sets up the panel on first use and resets its per-visit state on every call. It must be
        /// called before any other member, since the fields it assigns are read everywhere else.
        /// </summary>
        internal void Initialize()
        {
            if (!initialized)
            {
                initialized = true;
                // mapViewModel is assigned before BuildLayout because the zone button's initial
                // text reads mapViewModel.ActiveZone during layout.
                viewModel = AppContext.GameState.CommCenter;
                BindingContext = viewModel;
                viewModelBinder = new PropertyBinder(viewModel);
                mapViewModel = AppContext.GameState.MapOverlay;
                mapViewModelBinder = new PropertyBinder(mapViewModel);
                // BuildLayout has to precede BindViewModels, since the bound handlers write to
                // controls that only exist after the layout is built.
                BuildLayout();
                BindViewModels();
                // With no categories yet, an upgrade refresh is requested instead; the pages are
                // then built only when the Emoticons or DisabledEmoticonCategories handlers fire.
                if (viewModel.EmoticonCategories != null && viewModel.EmoticonCategories.Count > 0)
                {
                    BuildEmoticonPages();
                }
                else
                {
                    viewModel.refreshChatUpgrades();
                }
                if (viewModel.PrefilledMessage != null)
                {
                    messageEditor.Text = viewModel.PrefilledMessage;
                }
            }

            // Everything from here runs on each call and undoes the state left by a previous send:
            // the send button and editor are usable again and the sending overlay is hidden.
            sendButton.IsVisible = true;
            if (mapViewModel.ShowActiveZoneButton)
            {
                activeZoneButton.Text = mapViewModel.ActiveZone.ZoneName;
                activeZoneButton.IsVisible = true;
            }
            sendingLabel.IsVisible = false;
            messageEditor.IsEnabled = true;
            MessageText = viewModel.PrefilledMessage;
            // Zero means no zone id is attached; InsertZoneTag sets it and ClearMessage resets it
            // the same way.
            viewModel.IncludeZoneIdOnMessage = 0;
            ShowCheckingStatus();
            editorColorApplied = false;
        }

        /// <summary>
        /// Builds a 5x9 outer grid. Columns are 10 margin, 1 border, content, 1 border, 10 margin.
        /// Rows are 10 margin, 1 border, header, profile, editor, action bar, emoticons (star), 1
        /// border, 10 margin. Content goes in column 2, and children are placed with Add(view,
        /// left, right, top, bottom) where right and bottom are exclusive.
        /// </summary>
        private void BuildLayout()
        {
            // The same height drives both the editor row and the editor's HeightRequest, so the
            // two stay equal: 130 by default and 150 on the platform matched below.
            int editorHeight = 130;
            if (Device.RuntimePlatform == StringTable.GetString(5730))
            {
                editorHeight = 150;
            }

            Padding = new Thickness(0, 0, 0, 5);
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) }
            };
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(editorHeight, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) }
            };
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            Grid headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var headerIcon = ImageFactory.CreateImage(ImageEnum.ICN_COM_MESSAGE, false);
            headerGrid.Children.Add(headerIcon, 0, 0);

            Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText078.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            headerGrid.Children.Add(titleLabel, 1, 0);
            // Header occupies column 2, row 2 (the 35-unit row).
            Children.Add(headerGrid, 2, 3, 2, 3);

            var closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(5774), new Action(Close), null, null)
            };
            // The close button spans columns 1-3 and rows 1-3, so it overlaps the header area
            // inside the border frame.
            Children.Add(closeButton, 1, 4, 1, 4);

            Grid profileGrid = new Grid();
            profileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
            // The second profile row is exactly as tall as the small named font size, so it fits
            // one line of the counter label.
            profileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Small), GridUnitType.Absolute) });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            profileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            badge = new StatusBadge(40);
            profileGrid.Children.Add(badge, 0, 1, 0, 2);

            codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            codenameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            profileGrid.Children.Add(codenameLabel, 1, 0);

            // The counter label starts with a fixed table string and is overwritten on the first
            // editor text change.
            counterLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(5734), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            profileGrid.Children.Add(counterLabel, 1, 1);

            var settingsButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_MENU_SETTINGS,
                    WidthRequest = 25,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5)
                },
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(5750), new Action(OpenSettings), null, null)
            };
            // Settings and clear buttons share column 2 across both rows and are both end-aligned;
            // they are told apart only by margins.
            profileGrid.Children.Add(settingsButton, 2, 3, 0, 2);

            var clearButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_CLR,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5)
                },
                Margin = new Thickness(0, 0, 45, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(5758), new Action(ClearMessage), null, null)
            };
            profileGrid.Children.Add(clearButton, 2, 3, 0, 2);
            Children.Add(profileGrid, 2, 3, 3, 4);

            messageEditor = new PlainEditor { HeightRequest = editorHeight };
            // Every text change, including programmatic ones through MessageText, passes through
            // OnEditorTextChanged, which enforces the length limit and updates the counter.
            messageEditor.TextChanged += new EventHandler<TextChangedEventArgs>(OnEditorTextChanged);
            Children.Add(messageEditor, 2, 3, 4, 5);

            AbsoluteLayout actionBar = new AbsoluteLayout();
            actionBar.HeightRequest = 40;

            activeZoneButton = new ImageLabelRow
            {
                Text = mapViewModel.ActiveZone != null ? mapViewModel.ActiveZone.ZoneName : string.Empty,
                Image = ImageEnum.ICN_ATLANTISSCOPE,
                HorizontalOptions = LayoutOptions.Start,
                ClickSoundDisabled = false,
                ClickCommand = new RelayCommand(StringTable.GetString(5764), new Action(InsertZoneTag), null, null)
            };
            // Proportional x 0 pins the zone button to the left edge and proportional height 1
            // fills the 40-unit bar; the send button below uses x 1 to pin it to the right edge.
            actionBar.Children.Add(activeZoneButton, new Rectangle(0, 0.5, AbsoluteLayout.AutoSize, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            sendButton = new ActionButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Content = SettingsStore.Instance.Setting53Value.ToUpper(),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ClickCommand = new RelayCommand(StringTable.GetString(5789), new Action(SendMessage), null, null)
            };
            actionBar.Children.Add(sendButton, new Rectangle(1, 0.5, AbsoluteLayout.AutoSize, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            Children.Add(actionBar, 2, 3, 5, 6);

            sendingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting10Text2.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            sendingLabel.HorizontalTextAlignment = TextAlignment.Center;
            sendingLabel.VerticalTextAlignment = TextAlignment.Center;
            sendingLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            sendingLabel.IsVisible = false;
            // The sending label spans columns 2-3 on the action bar row, covering the zone and
            // send buttons while a send is in progress.
            Children.Add(sendingLabel, 2, 4, 5, 6);

            emoticonCarousel = new CarouselGrid();
            // Switching carousel pages calls ShowEmoticonPage with the new index, which fills that
            // page on first visit; Dispose clears this callback.
            emoticonCarousel.IndexChanged = new Action<int>(ShowEmoticonPage);
            Children.Add(emoticonCarousel, 2, 3, 6, 7);

            // The disclaimer is built up front only when the profile cannot navigate to the
            // disclaimer page; otherwise ShowWireDisclaimer builds it on demand. Either way it
            // sits over rows 5-6, covering the action bar and emoticons.
            if (!AppContext.Services.Profile.CanNavigateTo(NavPages.Wire_Disclaimer))
            {
                BuildWireDisclaimer();
                Children.Add(disclaimerView, 2, 3, 5, 7);
            }

            statusLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting66Value, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // InputTransparent false lets the label take taps, so while it is visible it blocks
            // the editor and everything below it.
            statusLabel.InputTransparent = false;
            statusLabel.HorizontalTextAlignment = TextAlignment.Center;
            statusLabel.VerticalTextAlignment = TextAlignment.Center;
            statusLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
            statusLabel.IsVisible = false;
            statusLabel.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(5781), new Action(OnStatusTapped), null, null)
            });
            // Using Count - 1 as the exclusive end spans columns 1-3 and rows 4-7: from the editor
            // row down to and including the bottom border, but not the outer margins.
            Children.Add(statusLabel, 1, ColumnDefinitions.Count - 1, 4, RowDefinitions.Count - 1);

            // These four 1-unit boxes draw the frame: left border at column 1, right at column 3
            // (both rows 1-7), top at row 1 and bottom at row 7 (both columns 1-3).
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 2, 1, 8);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 3, 4, 1, 8);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 4, 1, 2);
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 4, 7, 8);
        }

        /// <summary>
        /// Builds the disclaimer view into the disclaimerView field but does not add it to the
        /// grid; both callers add it at columns 2, rows 5-6.
        /// </summary>
        private void BuildWireDisclaimer()
        {
            Grid disclaimerGrid = new Grid();
            disclaimerGrid.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            disclaimerGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            disclaimerGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            };

            // Seven text labels stack vertically; the three rule labels are indented 20 units and
            // the rest have a 10-unit top gap.
            StackLayout textStack = new StackLayout { Orientation = StackOrientation.Vertical };

            var introLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting03Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            textStack.Children.Add(introLabel);

            var secondLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting02Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            secondLabel.Margin = new Thickness(0, 10, 0, 0);
            textStack.Children.Add(secondLabel);

            var thirdLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting04Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            thirdLabel.Margin = new Thickness(0, 10, 0, 0);
            textStack.Children.Add(thirdLabel);

            var firstRuleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting05Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            firstRuleLabel.Margin = new Thickness(20, 0, 0, 0);
            textStack.Children.Add(firstRuleLabel);

            var secondRuleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting06Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            secondRuleLabel.Margin = new Thickness(20, 0, 0, 0);
            textStack.Children.Add(secondRuleLabel);

            var thirdRuleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting07Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            thirdRuleLabel.Margin = new Thickness(20, 0, 0, 0);
            textStack.Children.Add(thirdRuleLabel);

            var closingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting08Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            closingLabel.Margin = new Thickness(0, 10, 0, 0);
            textStack.Children.Add(closingLabel);

            var finalLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting09Text, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            finalLabel.Margin = new Thickness(0, 10, 0, 0);
            textStack.Children.Add(finalLabel);

            disclaimerGrid.Children.Add(textStack, 0, 0);

            var acceptButton = new ActionButton
            {
                Content = SettingsStore.Instance.SettingText079.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(5802), new Action(AcceptWireDisclaimer), null, null)
            };
            disclaimerGrid.Children.Add(acceptButton, 0, 1);

            // Wrapping in a ScrollView lets the full text scroll inside the two rows it is given.
            disclaimerView = new ScrollView { Content = disclaimerGrid };
        }

        /// <summary>
        /// Shows the status overlay with the checking text before asking the view model to check.
        /// UpdateMessagingStatus later hides the overlay or replaces its text when
        /// LastMessagingStatusUpdatedUtc changes.
        /// </summary>
        private void ShowCheckingStatus()
        {
            statusLabel.Text = SettingsStore.Instance.Setting66Value;
            statusLabel.IsVisible = true;
            viewModel.checkMessagingStatus();
        }

        /// <summary>
        /// Wires view-model property changes to UI updates. The first five handlers are registered
        /// before InvokeAll; the emoticon, disabled-category, status and active-zone handlers are
        /// registered after it.
        /// </summary>
        private void BindViewModels()
        {
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedBackgroundColor), new Action(ApplyEditorBackground), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedForegroundColor), new Action(OnForegroundColorChanged), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.ToCodename), new Action(UpdateCodename), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.ToImageUrl), new Action(UpdateBadgeImage), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.PrefilledMessage), new Action(ApplyPrefilledMessage), true);
            viewModelBinder.InvokeAll();
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.Emoticons), new Action(OnEmoticonsChanged), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.DisabledEmoticonCategories), new Action(OnDisabledCategoriesChanged), true);
            viewModelBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.LastMessagingStatusUpdatedUtc), new Action(UpdateMessagingStatus), true);
            mapViewModelBinder.BindProperty(PropertyNames.NameOf<MapViewModel>(x => x.ActiveZone), new Action(UpdateActiveZoneButton), true);
        }

        /// <summary>
        /// Sets the editor text colour from the selected foreground hex value, or white when none
        /// is selected. It runs on the first text change after Initialize and whenever
        /// SelectedForegroundColor changes.
        /// </summary>
        private void ApplyEditorTextColor()
        {
            if (Device.RuntimePlatform == StringTable.GetString(5797))
            {
                messageEditor.TextColor = Color.FromHex(StringTable.GetString(5817));
            }
            if (viewModel.SelectedForegroundColor != null)
            {
                messageEditor.TextColor = Color.FromHex(viewModel.SelectedForegroundColor.Value);
                return;
            }
            messageEditor.TextColor = Color.White;
        }

        private void OnStatusTapped()
        {
        }

        private void OpenSettings()
        {
            AppContext.Services.Navigation.CloseAll();
        }

        /// <summary>
        /// Clears both the text and the attached zone id so a later send does not carry a stale
        /// zone.
        /// </summary>
        private void ClearMessage()
        {
            MessageText = string.Empty;
            viewModel.IncludeZoneIdOnMessage = 0;
        }

        /// <summary>
        /// Hides the overlay locally before telling the view model the disclaimer was opened.
        /// </summary>
        private void AcceptWireDisclaimer()
        {
            disclaimerView.IsVisible = false;
            viewModel.openWireDisclaimer();
        }

        /// <summary>
        /// Enforces MaxMessageLength and refreshes the counter. When an edit pushes the length past
        /// 500, for example to 501, the text reverts to OldTextValue and the keyboard is dismissed;
        /// the reverted set raises this handler again.
        /// </summary>
        private void OnEditorTextChanged(object sender, TextChangedEventArgs e)
        {
            Editor editor = sender as Editor;
            if (editor == null || editor.Text == null)
            {
                return;
            }
            if (editor.Text.Length > MaxMessageLength)
            {
                editor.Text = e.OldTextValue;
                editor.Unfocus();
            }
            // Counter reads as length, table separator, limit; for example 42 characters gives
            // "42", the separator and "500".
            counterLabel.Text = editor.Text.Length.ToString() + StringTable.GetString(5809) + MaxMessageLength.ToString();
            if (!editorColorApplied)
            {
                editorColorApplied = true;
                ApplyEditorTextColor();
            }
        }

        /// <summary>
        /// Rebuilds the tab list from scratch, so pages filled earlier are replaced by new empty
        /// grids. Categories that are disabled or have no icon are skipped, which keeps
        /// emoticonPages and emoticonPageCategories index-aligned.
        /// </summary>
        private void BuildEmoticonPages()
        {
            if (viewModel.EmoticonCategories == null)
            {
                return;
            }
            if (emoticonPages == null)
            {
                emoticonPages = new List<Grid>();
            }
            else
            {
                emoticonPages.Clear();
            }
            // A new list replaces the old one rather than clearing it; only emoticonPages is
            // cleared in place.
            emoticonPageCategories = new List<string>();

            List<ImageView> pages = new List<ImageView>();
            foreach (string category in viewModel.EmoticonCategories)
            {
                if (viewModel.isEmoticonCategoryDisabled(category))
                {
                    continue;
                }
                GameItem categoryIcon = viewModel.findEmoticon(category, false);
                if (categoryIcon == null)
                {
                    continue;
                }
                CachedImageView tabImage = new CachedImageView(false)
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    CacheEnabled = true,
                    ImageUri = categoryIcon.Value
                };
                Grid page = new Grid
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                    ColumnSpacing = 5,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) }
                    }
                };
                emoticonPages.Add(page);
                emoticonPageCategories.Add(category);
                // Each carousel item pairs the category icon used as the tab with its still-empty
                // page grid; the grid's children are added later by ShowEmoticonPage.
                pages.Add(new ImageView(tabImage, page));
            }

            StackLayout moreStack = new StackLayout();
            var panelButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingText113.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(5813), new Action(OpenEmoticonPanel), null, null)
            };
            moreStack.Children.Add(panelButton);
            var disclaimerButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.SettingText423.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(5835), new Action(ShowWireDisclaimer), null, null)
            };
            moreStack.Children.Add(disclaimerButton);
            // The last carousel item holds the emoticon panel and disclaimer buttons; its index
            // equals emoticonPages.Count, so ShowEmoticonPage returns early for it.
            pages.Add(new ImageView(ImageEnum.ICN_MORE, moreStack));

            emoticonCarousel.Items = pages;
            // Fills the first page right away; with no usable categories, emoticonPages is empty
            // and index 0 returns at once.
            ShowEmoticonPage(0);
        }

        /// <summary>
        /// Fills an emoticon page on its first visit, laying buttons out five per row. A page that
        /// already has children is left alone. A category with no emoticons leaves the page empty,
        /// so it is tried again on the next visit.
        /// </summary>
        public void ShowEmoticonPage(int index)
        {
            if (index >= emoticonPages.Count)
            {
                return;
            }
            Grid page = emoticonPages[index];
            if (page.Children.Count != 0)
            {
                return;
            }
            List<GameItem> emoticons = viewModel.getEmoticonsByCategory(emoticonPageCategories[index], false);
            if (emoticons == null || emoticons.Count <= 0)
            {
                return;
            }

            int row = 0;
            int column = 0;
            foreach (GameItem emoticon in emoticons)
            {
                // Wraps after column 4 and adds a 35-unit row only when needed. For example, 7
                // emoticons give row 0 columns 0-4 and row 1 columns 0-1, for two row definitions.
                if (column > 4)
                {
                    column = 0;
                    row++;
                    if (page.RowDefinitions.Count < row + 1)
                    {
                        page.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) });
                    }
                }
                var emoticonButton = new ActionButton
                {
                    BordersVisible = false,
                    OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                    Content = new CachedImageView(false)
                    {
                        ImageUri = emoticon.Value,
                        HorizontalOptions = LayoutOptions.Fill,
                        PlaceholderKind = ImageEnum.PLACEHOLDER
                    },
                    HeightRequest = 35,
                    WidthRequest = 35,
                    ClickCommand = new RelayCommand(StringTable.GetString(5824), () => InsertEmoticonText(emoticon.Name), null, null)
                };
                page.Children.Add(emoticonButton, column, row);
                column++;
            }
        }

        /// <summary>
        /// Inserts the emoticon before a marker string if the text contains one, otherwise appends
        /// it at the end. With a marker at index 6, the first six characters, end-trimmed, become
        /// before; the marker and everything after it stay in after; and the suffix separates the
        /// emoticon from the marker.
        /// </summary>
        private void InsertEmoticonText(object value)
        {
            string emoticonText = value as string;
            if (emoticonText == null)
            {
                return;
            }
            int markerIndex = MessageText.IndexOf(StringTable.GetString(5848));
            string before = MessageText;
            string after = string.Empty;
            string prefix = string.Empty;
            string suffix = string.Empty;
            if (markerIndex > -1)
            {
                before = MessageText.Substring(0, markerIndex).TrimEnd();
                after = MessageText.Substring(markerIndex);
                suffix = StringTable.GetString(5854);
                // The prefix is added only when the trimmed text before the marker is non-empty
                // and does not already end with the compared table string.
                if (before.Length > 0 && before.Substring(before.Length - 1) != StringTable.GetString(5852))
                {
                    prefix = StringTable.GetString(5843);
                }
            }
            MessageText = before + prefix + emoticonText + suffix + after;
        }

        /// <summary>
        /// The panel instance is created once and reused, but it is re-initialized on every open
        /// before navigation switches to it.
        /// </summary>
        private void OpenEmoticonPanel()
        {
            if (emoticonPanel == null)
            {
                emoticonPanel = new EmoticonPanel();
            }
            emoticonPanel.Initialize();
            AppContext.Services.Navigation.SetContext(emoticonPanel);
        }

        /// <summary>
        /// Builds and attaches the disclaimer only if BuildLayout did not, so at most one
        /// disclaimer view is added to the grid.
        /// </summary>
        private void ShowWireDisclaimer()
        {
            if (disclaimerView == null)
            {
                BuildWireDisclaimer();
                Children.Add(disclaimerView, 2, 3, 5, 7);
            }
            disclaimerView.IsVisible = true;
        }

        /// <summary>
        /// Attaches the active zone's id to the outgoing message and appends its tag once. If the
        /// tag text is already present, only the FadeIn animation plays and the text is left
        /// unchanged; the zone id is still set.
        /// </summary>
        private void InsertZoneTag()
        {
            if (mapViewModel.ActiveZone == null)
            {
                return;
            }
            viewModel.IncludeZoneIdOnMessage = mapViewModel.ActiveZone.ZoneId;
            string zoneTag = viewModel.getZoneIdTag(mapViewModel.ActiveZone.ZoneId);
            string currentText = MessageText;
            if (currentText.IndexOf(zoneTag) > -1)
            {
                AppContext.Services.Animations.FadeIn();
                return;
            }
            AppContext.Services.Animations.ResetPose();
            // The tag is wrapped on both sides by the same table string.
            MessageText = MessageText + StringTable.GetString(5845) + zoneTag + StringTable.GetString(5845);
        }

        /// <summary>
        /// Ignores an empty editor. Otherwise it locks the editor and shows the sending overlay
        /// until the next Initialize call re-enables them, and sends the text trimmed of outer
        /// whitespace.
        /// </summary>
        private void SendMessage()
        {
            if (!string.IsNullOrEmpty(MessageText))
            {
                messageEditor.IsEnabled = false;
                sendingLabel.IsVisible = true;
                viewModel.sendWireMessage(MessageText.Trim());
            }
        }

        private void Close()
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// Null-coalescing on both sides means callers always read a string and never write null
        /// into the editor.
        /// </summary>
        private string MessageText
        {
            get { return messageEditor.Text ?? string.Empty; }
            set { messageEditor.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Detaches only the carousel callback, so page changes stop calling ShowEmoticonPage.
        /// </summary>
        public void Dispose()
        {
            if (emoticonCarousel != null)
            {
                emoticonCarousel.IndexChanged = null;
            }
        }

        /// <summary>
        /// A null selection leaves the editor's current background in place.
        /// </summary>
        private void ApplyEditorBackground()
        {
            if (viewModel.SelectedBackgroundColor != null)
            {
                messageEditor.BackgroundColor = Color.FromHex(viewModel.SelectedBackgroundColor.Value);
            }
        }

        private void OnForegroundColorChanged()
        {
            ApplyEditorTextColor();
        }

        private void UpdateCodename()
        {
            codenameLabel.Text = viewModel.ToCodename;
        }

        private void UpdateBadgeImage()
        {
            badge.ImageSource = viewModel.ToImageUrl;
        }

        private void ApplyPrefilledMessage()
        {
            if (viewModel.PrefilledMessage != null)
            {
                messageEditor.Text = viewModel.PrefilledMessage;
            }
        }

        private void OnEmoticonsChanged()
        {
            BuildEmoticonPages();
        }

        private void OnDisabledCategoriesChanged()
        {
            BuildEmoticonPages();
        }

        /// <summary>
        /// Acts only once a check has finished. If messaging is enabled, it clears and hides the
        /// overlay. If not, it puts the status text on the overlay; that keeps it visible only if
        /// ShowCheckingStatus already showed it.
        /// </summary>
        private void UpdateMessagingStatus()
        {
            if (!viewModel.CheckingMessagingStatus)
            {
                if (viewModel.MessagingEnabled)
                {
                    statusLabel.Text = string.Empty;
                    statusLabel.IsVisible = false;
                    return;
                }
                statusLabel.Text = viewModel.MessagingStatusText;
            }
        }

        /// <summary>
        /// When ShowActiveZoneButton is true, ActiveZone is read without a null check, so that flag
        /// being true is assumed to mean a zone is set.
        /// </summary>
        private void UpdateActiveZoneButton()
        {
            if (mapViewModel.ShowActiveZoneButton)
            {
                activeZoneButton.Text = mapViewModel.ActiveZone.ZoneName;
                activeZoneButton.IsVisible = true;
                return;
            }
            activeZoneButton.IsVisible = false;
        }
    }
}
