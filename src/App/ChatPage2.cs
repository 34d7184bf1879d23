/*
 * Builds and runs a chat compose panel: a grid with a header, a room bar for the selected chat
 * room, a 140-character text editor, a bottom bar with zone-tag and send buttons, and a carousel
 * of emoticon categories. The first call to Initialize does the one-time setup: it fetches the
 * messaging and map view models from AppContext, builds the layout and wires property bindings.
 * Every call to Initialize sets the close callback, the prefilled text and visibility. Binding
 * callbacks keep the room image, room name, editor colors, zone row and emoticon pages in step
 * with the view models. Emoticon pages are created empty and filled the first time the carousel
 * shows them. Sending or closing passes the editor text to the close callback, navigates back to
 * the chat page and hides the panel.
 */
namespace App
{
    internal class ChatPage2 : global::Xamarin.Forms.Grid, global::System.IDisposable
    {
        #region Fields
        /// <summary>
        /// Chat state from AppContext.GameState.CommCenter; it supplies the selected room, colors
        /// and emoticon data, and it receives outgoing messages.
        /// </summary>
        private MessagingViewModel messaging;
        /// <summary>
        /// Watches property changes on messaging and runs the callbacks registered in
        /// BindViewModels.
        /// </summary>
        private PropertyBinder messagingBinder;
        /// <summary>
        /// Map state from AppContext.GameState.MapOverlay; its ActiveZone drives the zone row and
        /// the zone tag.
        /// </summary>
        private MapViewModel map;
        private PropertyBinder mapBinder;
        private global::App.CachedImageView roomImage;
        global::Xamarin.Forms.Label roomNameLabel;
        global::Xamarin.Forms.Editor messageEditor;
        global::Xamarin.Forms.Label charCountLabel;
        ImageLabelRow zoneRow;
        global::App.ActionButton sendButton;
        /// <summary>
        /// Set on the first Initialize call so the layout and bindings are built only once per
        /// instance.
        /// </summary>
        bool isInitialized;
        /// <summary>
        /// Replaced on every Initialize call. Close passes it the editor text, and Dispose clears
        /// it.
        /// </summary>
        global::System.Action<string> onClosed;
        global::App.CarouselGrid categoryCarousel;
        /// <summary>
        /// One grid per enabled emoticon category, in carousel page order. It runs parallel to
        /// categoryIndexes.
        /// </summary>
        global::System.Collections.Generic.List<global::Xamarin.Forms.Grid> categoryGrids;
        /// <summary>
        /// For each carousel page, the position of its category in the full EmoticonCategories
        /// list, counting disabled and skipped categories.
        /// </summary>
        global::System.Collections.Generic.List<int> categoryIndexes;
        global::App.EmoticonPanel emoticonPanel;
        #endregion
        #region Constructors

        /// <summary>
        /// Creates nothing. All layout and binding work waits for the first Initialize call, so the
        /// fields stay null until then.
        /// </summary>
        internal ChatPage2()
        {


        }

        #endregion
        /// <summary>
        /// Can be called again each time the panel is reopened. Only the first call builds the UI,
        /// and later calls reuse the existing controls.
        /// </summary>
        internal void Initialize(string text, global::System.Action<string> closed)
        {
            this.onClosed = closed;

            if (!this.isInitialized)
            {
                this.isInitialized = true;

                // The page is bound to the messaging view model, and the binders are created
                // before BuildLayout and BindViewModels, which both rely on them.
                this.messaging = App.AppContext.GameState.CommCenter;
                this.BindingContext = this.messaging;

                this.messagingBinder = new global::App.PropertyBinder(this.messaging);

                this.map = App.AppContext.GameState.MapOverlay;
                this.mapBinder = new global::App.PropertyBinder(this.map);

                this.BuildLayout();

                this.BindViewModels();

                // If no categories are loaded yet, an upgrade refresh is requested instead. The
                // Emoticons and DisabledEmoticonCategories bindings then rebuild the pages when
                // the data changes.
                if (this.messaging.EmoticonCategories == null || this.messaging.EmoticonCategories.Count <= 0)
                    this.messaging.refreshChatUpgrades();
                else
                    this.BuildEmoticonCategories();
            }

            // The zone row is shown only when the zone has a non-empty name and a non-zero id.
            // This call never hides the row; the ActiveZone binding does that.
            if (this.map.ActiveZone != null && !string.IsNullOrEmpty(this.map.ActiveZone.ZoneName) && this.map.ActiveZone.ZoneId != 0)
            {
                this.zoneRow.IsVisible = true;
                this.zoneRow.Text = this.map.ActiveZone.ZoneName;
            }

            // Replaces any leftover text. Setting it raises TextChanged, so the character counter
            // is refreshed for the new text.
            this.MessageText = text;

            this.IsVisible = true;

            App.AppContext.Services.Navigation.ShowPage(global::Zennorio.Client.Events.NavPages.Wire_Compose);
        }

        /// <summary>
        /// Lays out five rows: a 35 header, a 40 room bar, the editor (150 on iOS, 130 elsewhere),
        /// a 40 bottom bar, and a star row holding the emoticon carousel. Three columns put content
        /// in a star middle column between two 10-unit margins.
        /// </summary>
        private void BuildLayout()
        {
            // The same value sets both the editor row height and the editor's HeightRequest, so
            // the two stay matched.
            double messageCenterHeight = global::Xamarin.Forms.Device.RuntimePlatform == "iOS" ? 150 : 130;

            this.Padding = new global::Xamarin.Forms.Thickness(0, 0, 0, 5);

            global::Xamarin.Forms.ColumnDefinitionCollection x_cols = new global::Xamarin.Forms.ColumnDefinitionCollection();

            x_cols.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(10, global::Xamarin.Forms.GridUnitType.Absolute),
            });

            x_cols.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star),
            });

            x_cols.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(10, global::Xamarin.Forms.GridUnitType.Absolute),
            });

            this.ColumnDefinitions = x_cols;

            global::Xamarin.Forms.RowDefinitionCollection x_rows = new global::Xamarin.Forms.RowDefinitionCollection();

            x_rows.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(35, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            x_rows.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(40, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            x_rows.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(messageCenterHeight, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            x_rows.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(40, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            x_rows.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star)
            });

            this.RowDefinitions = x_rows;

            this.BackgroundColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background3);

            this.GestureRecognizers.Add(new global::Xamarin.Forms.TapGestureRecognizer()
            {
                Command = new global::App.RelayCommand(App.StringTable.GetString(4186), () => this.OnBackgroundTapped()),
            });

            // The header is a nested grid with a 25-wide icon column and a star column for the
            // upper-cased title.
            var top_head = new global::Xamarin.Forms.Grid();

            top_head.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(35, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            top_head.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(25, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            top_head.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star)
            });

            global::Xamarin.Forms.Grid headBar = top_head;

            var head_icon = App.ImageFactory.CreateImage(global::Zennorio.Client.Enums.ImageEnum.ICN_COM_MESSAGE, false);

            headBar.Children.Add(head_icon, 0, 0);

            global::Xamarin.Forms.Label head_lbl = App.LabelFactory.CreateNamedLabel(App.SettingsStore.Instance.SettingText078.ToUpper(), global::Xamarin.Forms.NamedSize.Large, global::Zennorio.Client.Enums.SkinColors.Primary1, global::Zennorio.Client.Enums.SkinColors.Transparent, global::Xamarin.Forms.TextAlignment.Start, global::Xamarin.Forms.TextAlignment.Start);

            head_lbl.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;

            headBar.Children.Add(head_lbl, 1, 0);

            // Placed in the middle content column, row 0.
            this.Children.Add(headBar, 1, 0);

            #region chat header
            // The room bar uses two rows (25, then the small named font size) and Auto, star and
            // Auto columns, so the image and the settings controls take only their own width.
            var roomBar = new global::Xamarin.Forms.Grid();

            roomBar.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(25, global::Xamarin.Forms.GridUnitType.Absolute)
            });

            roomBar.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition()
            {
                Height = new global::Xamarin.Forms.GridLength(App.LabelFactory.GetNamedSize(global::Xamarin.Forms.NamedSize.Small), global::Xamarin.Forms.GridUnitType.Absolute)
            });

            roomBar.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = global::Xamarin.Forms.GridLength.Auto
            });

            roomBar.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star)
            });

            roomBar.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition()
            {
                Width = global::Xamarin.Forms.GridLength.Auto
            });

            this.roomImage = new global::App.CachedImageView(false);
            // The (left, right, top, bottom) overload puts the image in column 0 and lets it span
            // both rows.
            roomBar.Children.Add(this.roomImage, 0, 1, 0, 2);

            this.roomNameLabel = App.LabelFactory.CreateNamedLabel(string.Empty, global::Xamarin.Forms.NamedSize.Medium, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, global::Xamarin.Forms.TextAlignment.Start, global::Xamarin.Forms.TextAlignment.Start);
            this.roomNameLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center;
            this.roomNameLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
            // Spans both rows of column 1. Tail truncation keeps long room names from pushing out
            // the right-hand column.
            roomBar.Children.Add(this.roomNameLabel, 1, 2, 0, 2);

            var settingsButton = new global::App.ActionButton()
            {
                BordersVisible = false,
                OverlayColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new global::App.CachedImageView(false)
                {
                    ImageKind = global::Zennorio.Client.Enums.ImageEnum.ICN_MENU_SETTINGS,
                    WidthRequest = 25,
                    HeightRequest = 25,
                },
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                ClickCommand = new global::App.RelayCommand(App.StringTable.GetString(4162), () => this.OpenSettings()),
            };
            // The settings icon sits in the top right cell, above the character counter.
            roomBar.Children.Add(settingsButton, 2, 0);

            // Its initial text comes from the string table. OnMessageTextChanged overwrites it
            // with "n / 140" on every text change.
            this.charCountLabel = App.LabelFactory.CreateNamedLabel(App.StringTable.GetString(4149), global::Xamarin.Forms.NamedSize.Small, global::Zennorio.Client.Enums.SkinColors.Foreground1, global::Zennorio.Client.Enums.SkinColors.Transparent, global::Xamarin.Forms.TextAlignment.Start, global::Xamarin.Forms.TextAlignment.Start);
            this.charCountLabel.VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
            this.charCountLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
            roomBar.Children.Add(this.charCountLabel, 2, 1);

            this.Children.Add(roomBar, 1, 1);

            this.messageEditor = new global::App.PlainEditor() { HeightRequest = messageCenterHeight };
            // Enforces the 140-character limit and updates the counter.
            this.messageEditor.TextChanged += this.OnMessageTextChanged;
            this.Children.Add(this.messageEditor, 1, 2);

            var closeButton = new global::App.CloseButtonView()
            {
                ClickCommand = new global::App.RelayCommand(App.StringTable.GetString(4159), () => this.Close()),
            };
            // The (1, 3, 0, 2) span covers columns 1 and 2 and rows 0 and 1, so the close button
            // overlays the header and room bar area over the right margin.
            this.Children.Add(closeButton, 1, 3, 0, 2);
            #endregion

            #region chat bottom
            this.zoneRow = new App.ImageLabelRow()
            {
                IsVisible = false,
                Image = global::Zennorio.Client.Enums.ImageEnum.ICN_ATLANTISSCOPE,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                ClickCommand = new global::App.RelayCommand(App.StringTable.GetString(4173), () => this.InsertZoneTag()),
            };

            // The row text is filled here even though the row stays hidden until a zone with a
            // name and a non-zero id is seen.
            if (this.map.ActiveZone != null)
            {
                this.zoneRow.Text = this.map.ActiveZone.ZoneName;

            }

            var chatBottomBar = new global::Xamarin.Forms.AbsoluteLayout() { HeightRequest = 40 };
            // With proportional position and height, (0, 0.5, AutoSize, 1) places the zone row at
            // the left edge, vertically centred, at full bar height and its natural width.
            chatBottomBar.Children.Add(this.zoneRow, new global::Xamarin.Forms.Rectangle(0, 0.5, global::Xamarin.Forms.AbsoluteLayout.AutoSize, 1), global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            this.sendButton = new App.ActionButton()
            {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Content = App.SettingsStore.Instance.Setting53Value.ToUpper(),
                BorderColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Secondary1),
                BackgroundColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Secondary4),
                ForegroundColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Foreground1),
                OverlayColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Secondary1),
                ClickCommand = new App.RelayCommand(App.StringTable.GetString(4178), () => this.SendMessage())
            };

            // The same rectangle with x = 1 pins the send button to the right edge of the bar.
            chatBottomBar.Children.Add(this.sendButton, new global::Xamarin.Forms.Rectangle(1, 0.5, global::Xamarin.Forms.AbsoluteLayout.AutoSize, 1), global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);

            this.Children.Add(chatBottomBar, 1, 3);

            this.categoryCarousel = new App.CarouselGrid();
            // Each page change calls ShowCategory, which fills that page's emoticon grid the first
            // time it is shown.
            this.categoryCarousel.IndexChanged = this.ShowCategory;

            this.Children.Add(this.categoryCarousel, 1, 4);
            #endregion
        }

        /// <summary>
        /// Registers callbacks on both binders. The room and color callbacks update existing
        /// controls, the emoticon callbacks rebuild the carousel, and the ActiveZone callback shows
        /// or hides the zone row.
        /// </summary>
        private void BindViewModels()
        {
            this.messagingBinder.BindProperty(
                global::App.PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedChatRoom),
                () =>
                {
                    // With no selected room, the image and name keep their previous values. A room
                    // without an image URL clears the image, and an empty name leaves the label
                    // unchanged.
                    if (this.messaging.SelectedChatRoom != null)
                    {
                        if (!string.IsNullOrEmpty(this.messaging.SelectedChatRoom.ImageUrl))
                            this.roomImage.ImageUri = this.messaging.SelectedChatRoom.ImageUrl;
                        else
                            this.roomImage.ImageKind = global::Zennorio.Client.Enums.ImageEnum.None;

                        if (!string.IsNullOrEmpty(this.messaging.SelectedChatRoom.Name))
                            this.roomNameLabel.Text = this.messaging.SelectedChatRoom.Name;
                    }
                },
                true);

            this.messagingBinder.BindProperty(
                global::App.PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedBackgroundColor),
                () =>
                {
                    // The color values are passed to Color.FromHex, so they are expected to be hex
                    // color strings.
                    if (this.messaging.SelectedBackgroundColor != null)
                        this.messageEditor.BackgroundColor = global::Xamarin.Forms.Color.FromHex(this.messaging.SelectedBackgroundColor.Value);
                },
                true);

            this.messagingBinder.BindProperty(
                global::App.PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedForegroundColor),
                () =>
                {
                    if (this.messaging.SelectedForegroundColor != null)
                        this.messageEditor.TextColor = global::Xamarin.Forms.Color.FromHex(this.messaging.SelectedForegroundColor.Value);
                },
                true);

            // Runs after only the room and color callbacks are registered. The emoticon callbacks
            // are added afterwards, and Initialize decides separately whether to build the
            // categories at once.
            this.messagingBinder.InvokeAll();

            this.messagingBinder.BindProperty(
                global::App.PropertyNames.NameOf<MessagingViewModel>(x => x.Emoticons),
                () => this.BuildEmoticonCategories(),
                true);

            this.messagingBinder.BindProperty(
                global::App.PropertyNames.NameOf<MessagingViewModel>(x => x.DisabledEmoticonCategories),
                () => this.BuildEmoticonCategories(),
                true);


            this.mapBinder.BindProperty(
                global::App.PropertyNames.NameOf<MapViewModel>(x => x.ActiveZone),
                () =>
                {
                    // Uses the same test as Initialize, but it also hides the row when the zone is
                    // missing, unnamed or has id 0.
                    if (this.map.ActiveZone != null && !string.IsNullOrEmpty(this.map.ActiveZone.ZoneName) && this.map.ActiveZone.ZoneId != 0)
                    {
                        this.zoneRow.IsVisible = true;
                        this.zoneRow.Text = this.map.ActiveZone.ZoneName;
                    }
                    else
                    {
                        this.zoneRow.IsVisible = false;
                    }
                },
                true);
        }

        /// <summary>
        /// The background tap gesture is routed here, and the body is empty, so a tap does nothing.
        /// </summary>
        private void OnBackgroundTapped()
        {
        }


        /// <summary>
        /// Limits the editor to 140 characters. For example, typing a 141st character restores
        /// OldTextValue and drops focus.
        /// </summary>
        void OnMessageTextChanged(object sender, global::Xamarin.Forms.TextChangedEventArgs args)
        {
            var message_editor = sender as global::Xamarin.Forms.Editor;

            // Ignores events from anything other than an Editor, and null text.
            if (message_editor == null || message_editor.Text == null)
            {
                return;
            }

            if (message_editor.Text.Length > 140)
            {
                // Setting Text here raises TextChanged again with the restored text, which passes
                // the length check. Either way the counter below reads the restored length, so it
                // shows 140 / 140.
                message_editor.Text = args.OldTextValue;
                message_editor.Unfocus();
            }

            // Regardles message length, update char counter.
            this.charCountLabel.Text = message_editor.Text.Length + " / 140";
        }

        /// <summary>
        /// The settings button's only action is to close every navigation page.
        /// </summary>
        void OpenSettings()
        {
            App.AppContext.Services.Navigation.CloseAll();
        }

        /// <summary>
        /// Rebuilds the carousel from EmoticonCategories. It adds one empty grid and tab icon per
        /// usable category, then a final "more" page. Nothing happens while the category list is
        /// null.
        /// </summary>
        void BuildEmoticonCategories()
        {
            if (this.messaging.EmoticonCategories != null)
            {
                if (this.categoryGrids == null)
                {
                    this.categoryGrids = new global::System.Collections.Generic.List<global::Xamarin.Forms.Grid>();
                }

                // The grid list is reused but emptied, while categoryIndexes is replaced. The old
                // grids are discarded, so emoticons are loaded again on demand.
                this.categoryGrids.Clear();

                this.categoryIndexes = new global::System.Collections.Generic.List<int>();
                var categoryIndex = -1;

                var rows = new global::System.Collections.Generic.List<global::App.ImageView>();

                foreach (var item in this.messaging.EmoticonCategories)
                {
                    // This counts every category, including skipped ones. For example, with
                    // categories A, B and C and B disabled, the pages are A and C and
                    // categoryIndexes holds [0, 2].
                    ++categoryIndex;

                    if (this.messaging.isEmoticonCategoryDisabled(item))
                    {
                        continue;
                    }

                    // The category's tab icon URI comes from this lookup. A category with no icon
                    // entry gets no page.
                    var categoryEmoticons = this.messaging.findEmoticon(item, false);

                    if (categoryEmoticons == null)
                    {
                        continue;
                    }
                    
                    var categoryImage = new global::App.CachedImageView(false)
                    {
                        WidthRequest = 30,
                        HeightRequest = 30,
                        CacheEnabled = true,
                        ImageUri = categoryEmoticons.Value,
                    };

                    var thisGridRow = new global::Xamarin.Forms.Grid();
                    thisGridRow.BackgroundColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Background3);
                    thisGridRow.ColumnDefinitions = new global::Xamarin.Forms.ColumnDefinitionCollection() {
                        new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(0.2, global::Xamarin.Forms.GridUnitType.Star) },
                        new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(0.2, global::Xamarin.Forms.GridUnitType.Star) },
                        new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(0.2, global::Xamarin.Forms.GridUnitType.Star) },
                        new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(0.2, global::Xamarin.Forms.GridUnitType.Star) },
                        new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(0.2, global::Xamarin.Forms.GridUnitType.Star) },
                    };

                    // Starts with one Auto row. ShowCategory adds more rows as emoticons wrap.
                    thisGridRow.RowDefinitions = new global::Xamarin.Forms.RowDefinitionCollection()
                        {
                            new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Auto) },
                        };
                    this.categoryGrids.Add(thisGridRow);
                    this.categoryIndexes.Add(categoryIndex);

                    rows.Add(new App.ImageView(categoryImage, thisGridRow));
                }

                var moreButton = new global::App.ActionButton()
                {
                    HeightRequest = 30,
                    Content = App.SettingsStore.Instance.SettingText113.ToUpper(),
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    ClickCommand = new global::App.RelayCommand(App.StringTable.GetString(4218), () => this.ShowMoreEmoticons()),
                };

                // The trailing "more" page has no entry in categoryGrids, so ShowCategory does
                // nothing for its index.
                rows.Add(new App.ImageView(global::Zennorio.Client.Enums.ImageEnum.ICN_MORE, (global::Xamarin.Forms.View)moreButton));

                this.categoryCarousel.Items = rows;

                // Fills the first page at once instead of waiting for a carousel index change.
                this.ShowCategory(0);
            }
        }

        /// <summary>
        /// Fills a category page with emoticon buttons on its first display. A page that already
        /// has children is left as is.
        /// </summary>
        public void ShowCategory(int index)
        {
            try
            {
                // An index equal to the grid count is the "more" page, which has no grid to fill.
                if (index < this.categoryGrids.Count)
                {
                    var thisGridRow = this.categoryGrids[index];

                    if (thisGridRow.Children.Count == 0)
                    {
                        // Maps the page index back to the full category list through
                        // categoryIndexes before fetching that category's emoticons.
                        var emoticons = this.messaging.getEmoticonsByCategory(this.messaging.EmoticonCategories[this.categoryIndexes[index]], false);

                        if (emoticons != null && emoticons.Count > 0)
                        {
                            var thisCol = 0;
                            var thisRow = 0;

                            foreach (var emoticon in emoticons)
                            {
                                // Wraps after five columns, adding an Auto row when needed. For
                                // example, seven emoticons fill (0,0) to (4,0), then (0,1) and
                                // (1,1).
                                if (thisCol > 4)
                                {
                                    thisCol = 0;
                                    ++thisRow;
                                    if (thisGridRow.RowDefinitions.Count < thisRow + 1)
                                    {
                                        thisGridRow.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Auto) });
                                    }
                                }

                                var thisEmoticon = new App.ActionButton()
                                {
                                    BordersVisible = false,
                                    OverlayColor = App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent),
                                    Content = new global::App.CachedImageView(false)
                                    {
                                        ImageUri = emoticon.Value,
                                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill,
                                        PlaceholderKind = global::Zennorio.Client.Enums.ImageEnum.PLACEHOLDER,
                                    },
                                    HeightRequest = 35,
                                    WidthRequest = 35,
                                    ClickCommand = new global::App.RelayCommand(App.StringTable.GetString(4233), () => this.AppendText(emoticon.Name)),
                                };

                                thisGridRow.Children.Add(thisEmoticon, thisCol, thisRow);
                                ++thisCol;
                            }
                        }
                    }
                }
            }
            catch (global::System.Exception)
            {
                // Any exception while building a page is swallowed. The page stays partly filled
                // or empty, and a debugger is broken into when one is attached.
                if (global::System.Diagnostics.Debugger.IsAttached)
                    global::System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Creates the full emoticon panel on first use and reuses it afterwards. It is
        /// re-initialized before each display and handed to navigation as the context.
        /// </summary>
        void ShowMoreEmoticons()
        {
            if (this.emoticonPanel == null)
            {
                this.emoticonPanel = new EmoticonPanel();
            }

            this.emoticonPanel.Initialize();

            App.AppContext.Services.Navigation.SetContext(this.emoticonPanel);
        }

        /// <summary>
        /// Appends the value to the editor text only when it is a string. Other values are ignored,
        /// and the 140-character limit still applies through TextChanged.
        /// </summary>
        void AppendText(object value)
        {
            var str = value as string;

            if (str != null)
            {
                this.MessageText += str;
            }
        }

        /// <summary>
        /// Appends a zone tag of the form " [z:&lt;id&gt;" for the active zone. If the tag is
        /// already present, it plays the FadeIn animation and leaves the text unchanged.
        /// </summary>
        void InsertZoneTag()
        {
            var zone = this.map.ActiveZone;

            if (zone != null)
            {
                // Only the opening part, without a closing bracket, is built, and the duplicate
                // check searches for that same string.
                string zoneLabel = " [z:" + this.map.ActiveZone.ZoneId;
                string message = this.MessageText;

                if (message.IndexOf(zoneLabel) > -1)
                {
                    App.AppContext.Services.Animations.FadeIn();
                    return;
                }

                App.AppContext.Services.Animations.ResetPose();

                message = this.MessageText;
                // The tag already starts with a space, so for "hi" and zone 12 the result is "hi
                // [z:12 " with two spaces before the tag.
                message = message + " " + zoneLabel + " ";

                this.MessageText = message;
            }
        }

        /// <summary>
        /// Does nothing for empty text. Otherwise it clears the editor before sending and closing,
        /// so onClosed receives an empty string after a send.
        /// </summary>
        void SendMessage()
        {
            var message = this.MessageText;

            if (!string.IsNullOrEmpty(message))
            {
                this.MessageText = string.Empty;

                this.messaging.sendChatMessageText(message);

                this.Close();
            }
        }

        /// <summary>
        /// Passes the current text to the close callback, returns navigation to the chat page and
        /// hides the panel.
        /// </summary>
        void Close()
        {
            if (this.onClosed != null)
            {
                try
                {
                    this.onClosed(this.MessageText);
                }
                catch (global::System.Exception ex)
                {
                    // An exception from the callback is traced and dropped, so navigation and
                    // hiding still run.
                    App.TraceWriter.WriteTrace(global::Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, "Error in Compose Message popup: " + ex.Message);
                }
            }

            App.AppContext.Services.Navigation.ShowPage(global::Zennorio.Client.Events.NavPages.Chat);

            this.IsVisible = false;
        }

        string MessageText
        {
            // Never returns null, so callers can use string methods such as IndexOf without a null
            // check.
            get { return this.messageEditor.Text ?? string.Empty; }
            set { this.messageEditor.Text = value; }
        }

        /// <summary>
        /// Drops the close callback and the carousel's index handler, so a disposed panel no longer
        /// calls back into its creator or reacts to page changes.
        /// </summary>
        public void Dispose()
        {
            this.onClosed = null;

            if (this.categoryCarousel != null)
                this.categoryCarousel.IndexChanged = null;
        }
    }
}
