/*
 * Shows one chat message as a Xamarin.Forms list cell with three rows: a header with the sender's
 * codename and like and abuse indicators, a body panel built from the message's lines, and a
 * timestamp row that is hidden until a message asks for it. The constructor builds the control
 * tree once. Header values reach the controls through bindings to ChatMessage properties. Each
 * time OnBindingContextChanged gets a new ChatMessage, it applies the message colors, rebuilds the
 * body through RenderMessage and sets the timestamp. A tap on the grid plays a short scale
 * animation and passes the message to the shared messaging view model. A tap on either star sends
 * a like through the chat service.
 */
namespace  App {
    using System;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    /// <summary>
    /// The control tree is built once, in the constructor. Everything that depends on the message
    /// is applied again in OnBindingContextChanged, which runs for every new BindingContext.
    /// </summary>
    class ChatMessageCell : ViewCell {
        /// <summary>
        /// This is read once in BuildLayout. HandleTap passes the tapped message to it.
        /// </summary>
        MessagingViewModel commCenter;
        Xamarin.Forms.Grid layoutGrid;
        Xamarin.Forms.Label codenameLabel;
        Xamarin.Forms.StackLayout messagePanel;
        CachedImageView likedStar;
        CachedImageView emptyStar;
        Xamarin.Forms.Label likedCountLabel;
        CachedImageView abuseFlag;
        Xamarin.Forms.Label abuseCountLabel;
        Xamarin.Forms.Label overrideLabel;
        Xamarin.Forms.Label timestampLabel;
        /// <summary>
        /// This is copied from the bound message on each binding change.
        /// </summary>
        public int PlayerId { get; set; }
        public int Ordinal { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// This guards DoAnimatedClickAsync. A tap that arrives while the 200 ms scale animation is
        /// running starts no second animation.
        /// </summary>
        protected bool IsAnimating = false;
        /// <summary>
        /// This is the body height measured on the last render. It starts at 0, so the first render
        /// that measures a nonzero height always requests a relayout.
        /// </summary>
        double lastPanelHeight;
        public ChatMessageCell() {
            // Track is paired with the Release call in the finalizer.
            AppContext.Services.Logger.Track(this);
            // If any step of BuildLayout throws, the error is traced and the cell shows a single
            // fallback label instead of the grid. Fields that come after the failing step stay
            // unassigned, and the try blocks in OnBindingContextChanged trace any errors that
            // follow from this.
            try {
                //
                // Layout
                //
                BuildLayout();
            } catch (Exception e) {
                //
                // Logging
                //
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22229) + (e.Message ?? StringTable.GetString(22265)));
                //
                // Fallback layout
                //
                View = new ContentView {
                    Content = new Label {
                        Text = StringTable.GetString(22270)
                    }
                };
            }
        }
        /// <summary>
        /// The finalizer runs whenever the garbage collector reclaims the cell, not at a fixed
        /// point in the list's life.
        /// </summary>
        ~ChatMessageCell() {
            AppContext.Services.Logger.Release(this);
        }
        /// <summary>
        /// The grid has three auto-height rows. Row 0 is the header, spread across five columns.
        /// Row 1 holds the body panel and the override label, which are stacked in the same cells.
        /// Row 2 holds the timestamp. Each binding set here resolves against the ChatMessage that
        /// is later assigned as BindingContext.
        /// </summary>
        void BuildLayout() {
            commCenter = AppContext.GameState.CommCenter;

            // The star-width first column takes whatever width the four auto columns leave over.
            // The auto columns size to their 15-pixel icons and count labels.
            layoutGrid = new  Grid() {
                Margin = new Thickness(0, 3),
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, // For Codename
                    new ColumnDefinition { Width = GridLength.Auto },                      // For like stars
                    new ColumnDefinition { Width = GridLength.Auto },                      // For LikedCount
                    new ColumnDefinition { Width = GridLength.Auto },                      // For abuse flag
                    new ColumnDefinition { Width = GridLength.Auto }                       // For AbuseCount
                }
            };

            // Create Codename
            codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // The binding path is the ChatMessage property named by the lambda, so renaming that
            // property keeps this binding in step.
            codenameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<ChatMessage>(m => m.Codename));
            layoutGrid.Children.Add(codenameLabel, 0, 0);

            // Like stars
            likedStar = new CachedImageView(false) { ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_COM_STAR_LIKED, WidthRequest = 15, HeightRequest = 15 };
            likedStar.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowLikeCount));
            // Tapping the filled star runs LikeMessage for the currently bound message.
            likedStar.GestureRecognizers.Add(new TapGestureRecognizer() {
                Command = new RelayCommand(StringTable.GetString(22279), LikeMessage, null, null)
            });
            layoutGrid.Children.Add(likedStar, 1, 0);
            // Both stars share one grid cell. Their visibility bindings decide which star shows,
            // and either star accepts a like tap.
            this.emptyStar = new CachedImageView(false) { ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_COM_STAR_UNFILLED, WidthRequest = 15, HeightRequest = 15 };
            emptyStar.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowEmptyLikeImage));
            emptyStar.GestureRecognizers.Add(new TapGestureRecognizer() {
                Command = new RelayCommand(StringTable.GetString(22279), LikeMessage, null, null)
            });
            layoutGrid.Children.Add(emptyStar, 1, 0);

            // The count label sits next to the stars. It shares their ShowLikeCount visibility, so
            // the count and the filled star appear and disappear together.
            likedCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Primary1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            likedCountLabel.VerticalOptions = LayoutOptions.Center;
            likedCountLabel.VerticalTextAlignment = TextAlignment.Center;
            likedCountLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<ChatMessage>(m => m.LikedCount));
            likedCountLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowLikeCount));
            layoutGrid.Children.Add(likedCountLabel, 2, 0);

            // Abuse display
            abuseFlag = new CachedImageView(false) { IsVisible = false, ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_FLAG_SM, WidthRequest = 15, HeightRequest = 15 };
            // The initializer sets IsVisible to false, so the flag stays hidden until a message is
            // bound. From then on this binding controls it.
            abuseFlag.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowAbuseCount));
            layoutGrid.Children.Add(abuseFlag, 3, 0);
            abuseCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Primary1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            abuseCountLabel.VerticalOptions = LayoutOptions.Center;
            abuseCountLabel.VerticalTextAlignment=TextAlignment.Center;
            abuseCountLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ChatMessage>(m => m.AbuseCount));
            abuseCountLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowAbuseCount));
            layoutGrid.Children.Add(abuseCountLabel,4,0);

            // Message content panel
            messagePanel = new StackLayout() {
                BackgroundColor = Color.Blue,
                Orientation = StackOrientation.Vertical,
                Margin= new Thickness(40, 0,15,5),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 5,
            };
            // The panel and overrideLabel are both driven by ShowOverrideMessage. The panel's
            // value passes through BindingConverter first, and overrideLabel's does not. The two
            // controls occupy the same grid cells.
            messagePanel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowOverrideMessage), BindingMode.Default, new BindingConverter());
            // Grid.Children.Add(view, left, right, top, bottom) treats right and bottom as
            // exclusive. So 0, 4, 1, 2 covers columns 0 to 3 of row 1, leaving the abuse-count
            // column free.
            layoutGrid.Children.Add(messagePanel,0,4,1,2);

            // The override label binds the same OverrideMessage text that RenderMessage also
            // places inside the panel when that text is non-empty.
            this.overrideLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            overrideLabel.Margin = new Thickness(40, 0, 15, 0);
            overrideLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(m => m.ShowOverrideMessage));
            overrideLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<ChatMessage>(m => m.OverrideMessage));
            layoutGrid.Children.Add(overrideLabel, 0, 4, 1, 2);

            // Timestamp
            timestampLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground2, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            timestampLabel.HorizontalTextAlignment = TextAlignment.Center;
            // The timestamp stays hidden until OnBindingContextChanged finds ShowTimestamp set on
            // the bound message.
            timestampLabel.IsVisible = false;
            layoutGrid.Children.Add(timestampLabel, 0, 4, 2, 3);

            //
            // Designate layout for visualization
            //
            View = layoutGrid;
            // This recognizer sits on the whole grid. The star recognizers are separate ones on
            // the star images.
            layoutGrid.GestureRecognizers.Add(new TapGestureRecognizer() {
                Command = new RelayCommand(StringTable.GetString(22300), HandleTap, null, null)
            });
        }
        /// <summary>
        /// Starts the press animation without awaiting it, so the selection below happens at once.
        /// Any exception is traced, and execution breaks into the debugger when one is attached.
        /// </summary>
        void HandleTap() {
            try {
                SafeTaskRunner.RunSafely(new Func<Task>(DoAnimatedClickAsync));
                // With no bound context there is nothing to select. A context that is not a
                // ChatMessage gives null from the as cast and is also skipped.
                if (BindingContext == null) {
                    return;
                }
                var message = BindingContext as ChatMessage;
                if (message != null) {
                    commCenter.selectChatMessage(message);
                }
            } catch (Exception e) {
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22293) + e.Message);
                if (Debugger.IsAttached) {
                    Debugger.Break();
                }
            }
        }
        /// <summary>
        /// Event handler for animation click
        /// </summary>
        protected async virtual Task DoAnimatedClickAsync() {
            // Reading and setting IsAnimating happen on the tap's thread before the first await,
            // so a second tap sees the flag already set.
            try {
                if(IsAnimating) {
                    return;
                }
                IsAnimating = true;
                // The grid snaps to 90 percent of its size and then eases back to full size over
                // 200 ms, which gives a press-and-release effect.
                layoutGrid.ScaleX = 0.9;
                layoutGrid.ScaleY = 0.9;
                await layoutGrid.ScaleTo(1.0, (uint)200, Easing.CubicInOut);
            } catch (Exception) {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            // This line runs after the animation finishes and also after a caught exception, so a
            // failed animation does not block later taps.
            IsAnimating = false;
        }

        /// <summary>
        /// Sends a like only when the message's room key, codename and reverse-timestamp key are
        /// all non-empty. The member passed to the chat service is the current player's HUD
        /// codename, not the codename shown on the message. The returned task is not awaited, so
        /// the tap returns without waiting for the server.
        /// </summary>
        void LikeMessage() {
            //
            // Message Sent to Server
            //
            var px = BindingContext as ChatMessage;
            if (px != null) {
                if (!string.IsNullOrEmpty(px.FullRoomKey)) {
                    if (!string.IsNullOrEmpty(px.Codename)) {
                        if (!string.IsNullOrEmpty(px.MessageReverseTimestampKey)) {
                            AppContext.Services.Chat.UpdateMemberAsync(px.FullRoomKey, AppContext.GameState.Hud.Codename, px.MessageReverseTimestampKey);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The base call comes first so the bound properties update. The outer try covers the cast,
        /// and the inner try covers the view updates. Both trace the same message and break into an
        /// attached debugger.
        /// </summary>
        protected override void OnBindingContextChanged() {
            try {
                base.OnBindingContextChanged();
                var d = BindingContext as ChatMessage;
                if (d == null) {
                    return;
                }
                this.PlayerId = d.PlayerId;
                try {
                    // Assign Textcolor
                    if (IsValidColor(d.Foreground)) {
                        // If Foreground passes IsValidColor, overrideLabel and codenameLabel both
                        // take Color.FromHex of it. Otherwise, for example when it is null or
                        // empty, both fall back to the skin's Foreground1 color.
                        this.overrideLabel.TextColor = Color.FromHex(d.Foreground);
                        if (IsValidColor(d.Foreground)) {
                            this.codenameLabel.TextColor = Color.FromHex(d.Foreground);
                        } else {
                            this.codenameLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                        }
                    } else {
                        this.overrideLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                        if (IsValidColor(d.Foreground)) {
                            this.codenameLabel.TextColor = Color.FromHex(d.Foreground);
                        } else {
                            this.codenameLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                        }
                    }
                    // The background is set on every binding change, to either the message color
                    // or Transparent, so the previous message's background is not left on the
                    // grid.
                    if (IsValidColor(d.Background)) {
                        this.layoutGrid.BackgroundColor = Color.FromHex(d.Background);
                    } else {
                        this.layoutGrid.BackgroundColor = Color.Transparent;
                    }
                    //
                    // Render message content
                    //
                    this.RenderMessage(d);
                    // Handle timestamp
                    if (d.ShowTimestamp) {
                        //
                        // Set timestamp
                        //
                        this.timestampLabel.Text = d.TimestampText;
                        //
                        // Show timestamp
                        //
                        this.timestampLabel.IsVisible = true;
                    } else {
                        // Hide timestamp
                        this.timestampLabel.IsVisible = false;
                    }
                } catch (Exception r) {
                    // This traces failures from setting colors, rendering or the timestamp. By
                    // then the PlayerId of the new message is already set.
                    TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22329) + r.Message);
                    if (Debugger.IsAttached) {
                        Debugger.Break();
                    }
                }
            } catch (Exception e) {
                //
                // Error Handling
                //
                TraceWriter.WriteTrace(Zennorio.Client.Enums.ProgramTraceType.OkToIgnore, StringTable.GetString(22329) + e.Message);
                if (Debugger.IsAttached) {
                    Debugger.Break();
                }
            }
        }
        /// <summary>
        /// A null or empty color is not valid (Regex.IsMatch would throw on null).
        /// </summary>
        public bool IsValidColor(string cl) {
            // Every Color.FromHex call on a message color in this class is guarded by this check,
            // so FromHex only receives strings that the string-table pattern accepts.
            return !string.IsNullOrEmpty(cl) && Regex.IsMatch(cl, StringTable.GetString(22349));
        }
        /// <summary>
        /// Rebuilds messagePanel from scratch. A non-empty override message replaces all other
        /// content. Otherwise each entry of d.Broken, in order, becomes one of these: an inline
        /// icon, a linked image, a picture card, a text link, a price line split into three labels,
        /// or wrapped plain text. Whitespace-only lines add nothing.
        /// </summary>
        void RenderMessage(ChatMessage d) {
            StackLayout iconRow = null;
            // Clearing first keeps children from the previous message from piling up in the panel.
            messagePanel.Children.Clear();
            // The early return also skips the height check at the end, so lastPanelHeight keeps
            // the value from the last full render.
            if (!string.IsNullOrEmpty(d.OverrideMessage)) {
                var overrideText = LabelFactory.CreateNamedLabel(d.OverrideMessage, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                if (IsValidColor(d.Foreground)) {
                    overrideText.TextColor = Color.FromHex(d.Foreground);
                }
                messagePanel.Children.Add(overrideText);
                return;
            }
            // A prefix test of IndexOf(...) == 0 means the marker must start the line. A marker
            // that appears later in the line falls through to the text branches.
            for (int index = 0; index < d.Broken.Length; index++) {
                string line = d.Broken[index];
                if (line.IndexOf(StringTable.GetString(22367)) == 0) {
                    // Inline icon
                    if (iconRow == null) {
                        iconRow = new StackLayout() {
                            Orientation = StackOrientation.Horizontal
                        };
                        iconRow.HeightRequest = 30;
                    }
                    // Replace removes every occurrence of both markers, not just the leading one.
                    // The remainder is the name passed to the image factory.
                    var iconName = line.Replace(StringTable.GetString(22367), "").Replace(StringTable.GetString(22352), "");
                    var icon = ImageFactory.CreateNamedImage(iconName, true);
                    // Icons are 25 by 25 inside a row that requests a height of 30, and they are
                    // centered vertically.
                    icon.HeightRequest = 25;
                    icon.WidthRequest = 25;
                    icon.HorizontalOptions = LayoutOptions.Start;
                    icon.VerticalOptions = LayoutOptions.Center;
                    try {
                        iconRow.Children.Add(icon);
                    } catch (Exception) {
                    }
                } else if (line.IndexOf(StringTable.GetString(22354)) == 0 && line.Length >= 7) {
                    // The last five characters, lowercased, are compared with three endings from
                    // the string table. The Length >= 7 guard keeps Substring in range. A
                    // 20-character line, for example, gives Substring(15).
                    string ending = line.Substring(line.Length - 5).ToLower();
                    if (ending == StringTable.GetString(22358) || ending == StringTable.GetString(22380) || ending == StringTable.GetString(22370)) {
                        // Linked image
                        var imageUrl = line.Replace(StringTable.GetString(22354), "").Replace(StringTable.GetString(22352), "");
                        // The image takes the line with its markers removed as its source. Its
                        // width is 0.75 times App2.LayoutScale.
                        var image = ImageFactory.CreateNamedImage(imageUrl, true);
                        image.Aspect = Aspect.AspectFit;
                        image.WidthRequest = App2.LayoutScale * 0.75;
                        // The lambda captures imageUrl, which is a new local on each loop pass, so
                        // each image opens its own URL.
                        image.GestureRecognizers.Add(new TapGestureRecognizer() {
                            Command = new RelayCommand(StringTable.GetString(22392), () => AppContext.Services.Navigation.NavigateToUrl(imageUrl), null, null)
                        });
                        messagePanel.Children.Add(image);
                    } else {
                        // Text link
                        var linkLabel = LabelFactory.CreateTappableLabel(line, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Action1, () => AppContext.Services.Navigation.NavigateToUrl(line), true, false);
                        // In this branch the line is not stripped, so the label shows and opens
                        // the whole line, marker included.
                        messagePanel.Children.Add(linkLabel);
                    }
                } else if (line.IndexOf(StringTable.GetString(22398)) == 0 && line.Length >= 7) {
                    // The card marker gets the same length guard and ending test as the link
                    // marker above.
                    string ending = line.Substring(line.Length - 5).ToLower();
                    if (ending == StringTable.GetString(22358) || ending == StringTable.GetString(22380) || ending == StringTable.GetString(22370)) {
                        // Picture card
                        var parts = line.Replace(StringTable.GetString(22398), "").Replace(StringTable.GetString(22352), "").Replace(StringTable.GetString(22389), StringTable.GetString(22412)).Replace(StringTable.GetString(22407), StringTable.GetString(22431)).Split(new string[] {
                            StringTable.GetString(22423)
                        }, StringSplitOptions.None);
                        // Only exactly three parts, in the order title, caption and URL, build a
                        // card. Any other count adds no child for this line.
                        if (parts.Length == 3) {
                            string title = parts[0];
                            string caption = parts[1];
                            string imageUrl = parts[2];
                            // The card's rows are title in row 0, image in row 1 and caption in
                            // row 2, on a Foreground2 background. The children are added out of
                            // row order, but their placement is set by the row arguments.
                            var card = new Xamarin.Forms.Grid {
                                BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground2),
                                RowSpacing = 0,
                                RowDefinitions = {
                                    new RowDefinition { Height = GridLength.Auto },
                                    new RowDefinition { Height = GridLength.Auto },
                                    new RowDefinition { Height = GridLength.Auto }
                                },
                                ColumnDefinitions = {
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                }
                            };
                            var titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Background3, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            titleLabel.VerticalOptions = LayoutOptions.Center;
                            titleLabel.HorizontalOptions = LayoutOptions.Center;
                            card.Children.Add(titleLabel, 0, 0);
                            var captionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Background3, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            captionLabel.VerticalOptions = LayoutOptions.Center;
                            captionLabel.HorizontalOptions = LayoutOptions.Center;
                            card.Children.Add(captionLabel, 0, 2);
                            var image = ImageFactory.CreateNamedImage(imageUrl, true);
                            image.Aspect = Aspect.AspectFit;
                            image.WidthRequest = App2.LayoutScale * 0.75;
                            image.GestureRecognizers.Add(new TapGestureRecognizer() {
                                Command = new RelayCommand(StringTable.GetString(22443), () => AppContext.Services.Navigation.NavigateToUrl(imageUrl), null, null)
                            });
                            card.Children.Add(image, 0, 1);
                            // Title and caption are set only when they contain non-whitespace
                            // text. Blank parts leave empty labels in auto-height rows.
                            if (title.Trim().Length > 0) {
                                titleLabel.Text = title;
                            }
                            if (caption.Trim().Length > 0) {
                                captionLabel.Text = caption;
                            }
                            messagePanel.Children.Add(card);
                        }
                    } else {
                        // Text link
                        var linkLabel = LabelFactory.CreateTappableLabel(line, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Action1, () => AppContext.Services.Navigation.NavigateToUrl(line), true, false);
                        messagePanel.Children.Add(linkLabel);
                    }
                } else if (!string.IsNullOrWhiteSpace(line)) {
                    // When the line contains the price marker, it is split around the first
                    // occurrence.
                    if (line.Contains(StringTable.GetString(22435))) {
                        // Price
                        int priceIndex = line.IndexOf(StringTable.GetString(22435));
                        string rest = line.Substring(priceIndex + 1);
                        string amountText = rest.Split(' ')[0];
                        int amount;
                        // If the amount text is not an integer, the whole line is shown as
                        // ordinary wrapped text instead.
                        if (int.TryParse(amountText, out amount)) {
                            var before = LabelFactory.CreateNamedLabel(line.Substring(0, priceIndex), NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            before.LineBreakMode = LineBreakMode.WordWrap;
                            if (IsValidColor(d.Foreground)) {
                                before.TextColor = Color.FromHex(d.Foreground);
                            }
                            messagePanel.Children.Add(before);
                            // The price label uses Primary1 and is not recolored by the message's
                            // Foreground color. It is created tappable but with no action.
                            var price = LabelFactory.CreateTappableLabel(line.Substring(priceIndex, amountText.Length + 1), NamedSize.Default, Zennorio.Client.Enums.SkinColors.Primary1, null, true, false);
                            messagePanel.Children.Add(price);
                            var after = LabelFactory.CreateNamedLabel(line.Substring(priceIndex + (amountText.Length + 1)), NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            after.LineBreakMode = LineBreakMode.WordWrap;
                            if (IsValidColor(d.Foreground)) {
                                after.TextColor = Color.FromHex(d.Foreground);
                            }
                            messagePanel.Children.Add(after);
                        } else {
                            var text = LabelFactory.CreateNamedLabel(line, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            text.LineBreakMode = LineBreakMode.WordWrap;
                            if (IsValidColor(d.Foreground)) {
                                text.TextColor = Color.FromHex(d.Foreground);
                            }
                            messagePanel.Children.Add(text);
                        }
                    } else {
                        var text = LabelFactory.CreateNamedLabel(line, NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                        text.LineBreakMode = LineBreakMode.WordWrap;
                        if (IsValidColor(d.Foreground)) {
                            text.TextColor = Color.FromHex(d.Foreground);
                        }
                        messagePanel.Children.Add(text);
                    }
                }
            }

            // Icons gathered from any position in the message are shown together below all the
            // other content.
            if (iconRow != null) {
                messagePanel.Children.Add(iconRow);
            }
            // The panel is measured with its new children at its width; relayout and a new cell
            // size are asked for only when that height differs from the last bind's. Relaying out
            // every bound cell would be costly in a scrolling list, and a cell whose height is
            // unchanged needs no new size.
            double panelHeight = messagePanel.Measure(messagePanel.Width, double.PositiveInfinity).Request.Height;
            if (lastPanelHeight != panelHeight) {
                // ForceLayout rearranges the panel's new children. ForceUpdateSize asks the list
                // to measure this cell's row again.
                messagePanel.ForceLayout();
                ForceUpdateSize();
            }
            lastPanelHeight = panelHeight;
        }
    }
}
