/*
 * Builds the whole visual tree of the launch result view once. A root grid fills the
 * AbsoluteLayout and stacks a title, a zone summary card, a hidden faction card, the selected
 * formation row with its overlapping action controls, a divider, and a scroll area holding the
 * result sections. Most sections start hidden or at zero opacity and are kept in fields, so other
 * members of the partial class can fill in text and reveal them later. The method reads
 * launchState, hud, scopeData and SettingsStore while building, so those must hold values before
 * it runs. Taps, clicks and swipes go through RelayCommand or Action delegates to ResetView,
 * HandleLaunchPress, ConfirmOrder, ConfirmLaunch, UpdateResultText, SendCaptureMessage,
 * SendLeaderMessage and Hide.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal partial class LaunchResultView : AbsoluteLayout, IDisposable
    {
        /// <summary>
        /// Creates every child and adds it without clearing Children first, so a second call would
        /// stack a second root grid and close button over the first and reassign every field to the
        /// new controls.
        /// </summary>
        private void BuildLayout()
        {
            // Background3 is also the background of contentGrid and of the two overlay labels in
            // the action cell, so those labels blend into the surface around them.
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            // A tap on the view itself runs ResetView. The RelayCommand's first argument is a
            // string taken from StringTable, and the two trailing arguments are passed as null.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(27212), new Action(ResetView), null, null)
            });

            // The root grid has one star column and six rows. Its padding is 10 on the left, top
            // and right and 0 on the bottom, so the scroll area in the last row reaches the bottom
            // edge.
            Grid root = new Grid
            {
                Padding = new Thickness(10, 10, 10, 0),
                RowSpacing = 5
            };
            // Row map: 0 title, 1 zoneGrid at a fixed 60, 2 factionGrid, 3 contentGrid, 4 a
            // one-unit divider, 5 the ScrollView. Rows 2 to 4 are Auto. Row 5 is a star row, so
            // the scroll area takes all the height left after the rows above are measured.
            root.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    // The title row height follows the Large named font size plus 3. For example,
                    // if GetNamedSize returns 20, the row is 23 units tall.
                    Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 3, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(60, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                }
            };
            root.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };
            // The title is SettingsStore Value49 in upper case followed by string 27186. It goes
            // in row 0, column 0. Several headers further down use the same 27186 suffix.
            root.Children.Add(LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Value49.ToUpper(), StringTable.GetString(27186)), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 0);

            // zoneGrid is the zone summary card shown in root row 1. It holds a background, an
            // image cell, the zone and region title, and three icon-and-count pairs.
            zoneGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 5
            };
            // Two one-unit edge rows surround a 25-unit title row and a 15-unit count row. The
            // rows total 1+25+15+1 = 42, plus three RowSpacing gaps of 5 = 57, which fits inside
            // the 60-unit root row.
            zoneGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(25, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(15, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            };
            // Nine columns: a 1-unit edge, a 40-unit image cell, then three repeats of a 10-unit
            // icon column and a 0.33 star count column, then a 1-unit edge. The three star columns
            // have equal weights, so they split the leftover width evenly. ColumnSpacing of 10
            // also adds 8 gaps, or 80 units in total.
            zoneGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(40, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                }
            };

            // Which background the card gets depends on whether Device.RuntimePlatform equals a
            // string from StringTable. One branch uses a coloured ColorOverlayLayout and the other
            // a stretched image. Either way the background is added before any other child, so
            // everything added later draws over it.
            if (Device.RuntimePlatform == StringTable.GetString(27188))
            {
                factionHolder = new ColorOverlayLayout
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                    BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                };
                // In Add(view, left, right, top, bottom) the right and bottom values are
                // exclusive. Passing the two Count values (9 and 4) therefore spans every column
                // and row of the grid.
                zoneGrid.Children.Add(factionHolder, 0, zoneGrid.ColumnDefinitions.Count, 0, zoneGrid.RowDefinitions.Count);
            }
            else
            {
                // Only one of factionHolder and backgroundBadge is assigned by this method,
                // depending on the platform check above. Code that touches either field after
                // layout has to allow for the one that was not created here.
                backgroundBadge = new CachedImageView
                (
                    false
                )
                {
                    ImageKind = ImageEnum.BG_BLUE_LG,
                    Aspect = Aspect.Fill
                };
                zoneGrid.Children.Add(backgroundBadge, 0, zoneGrid.ColumnDefinitions.Count, 0, zoneGrid.RowDefinitions.Count);
            }

            // imageBadge covers column 1 and rows 1 to 2, which is the 40-unit cell beside the
            // title and the counts. No ImageKind is set on it here.
            imageBadge = new CachedImageView(false);
            zoneGrid.Children.Add(imageBadge, 1, 2, 1, 3);
            // The title text is the zone's ZoneName, then string 27230, then its RegionName. The
            // label spans columns 2 to 7, over the icon and count columns below it.
            zoneTitleLabel = LabelFactory.CreateNamedLabel(string.Concat(launchState.LaunchResultZone.ZoneName, StringTable.GetString(27230), launchState.LaunchResultZone.RegionName), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            zoneGrid.Children.Add(zoneTitleLabel, 2, 8, 1, 2);
            CachedImageView swarmIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_S_SM
            };
            // The two-argument Add(view, column, row) puts this icon in column 2, row 2. Each pair
            // follows the same pattern: the icon goes in an even 10-unit column and its count
            // label in the next odd star column.
            zoneGrid.Children.Add(swarmIcon, 2, 2);
            // The three count labels start with string 27202 as their text. They are stored in
            // fields, so their values can be set after layout.
            swarmCountLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            zoneGrid.Children.Add(swarmCountLabel, 3, 2);
            CachedImageView legionIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_L_SM
            };
            zoneGrid.Children.Add(legionIcon, 4, 2);
            legionCountLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            zoneGrid.Children.Add(legionCountLabel, 5, 2);
            CachedImageView facelessIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_F_SM
            };
            zoneGrid.Children.Add(facelessIcon, 6, 2);
            // The zoneGrid count label is facelessCountLabel2. facelessCountLabel is the matching
            // label in factionGrid further down, so keep the two names apart when editing either
            // card.
            facelessCountLabel2 = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            zoneGrid.Children.Add(facelessCountLabel2, 7, 2);
            // The card goes in root row 1, whose fixed 60-unit height does not follow the card's
            // content.
            root.Children.Add(zoneGrid, 0, 1);

            // factionGrid starts hidden, so the Auto root row 2 gives it no space until IsVisible
            // is switched on. It sets ColumnSpacing 10 like zoneGrid but no RowSpacing, so the
            // Grid default row spacing applies to it instead of 5.
            factionGrid = new Grid
            {
                IsVisible = false,
                ColumnSpacing = 10
            };
            // The row heights are the same as in zoneGrid, so the two cards have matching inner
            // rows. Change both together to keep them aligned.
            factionGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(25, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(15, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            };
            // The nine columns copy zoneGrid's widths exactly, so the image, title and count cells
            // of the two cards line up vertically when both are visible.
            factionGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(40, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(10, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.33, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                }
            };
            // leftBadge is the card background and is built with true, while the other image views
            // in the two cards use false. It spans the whole card.
            leftBadge = new CachedImageView
            (
                true
            )
            {
                ImageKind = ImageEnum.BG_BLUE_LG,
                Aspect = Aspect.Fill
            };
            // Here the span is written as the literal values 9 and 4, unlike zoneGrid, which uses
            // the definition Counts. Adding a column or row to factionGrid needs this line changed
            // too, or the background stops short of the new cell.
            factionGrid.Children.Add(leftBadge, 0, 9, 0, 4);
            // rightBadge sits in the 40-unit image cell across rows 1 and 2, matching imageBadge's
            // place in zoneGrid.
            rightBadge = new CachedImageView(false);
            factionGrid.Children.Add(rightBadge, 1, 2, 1, 3);
            // tunnelNameLabel starts with empty text and fills the title cell across columns 2 to
            // 7.
            tunnelNameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionGrid.Children.Add(tunnelNameLabel, 2, 8, 1, 2);
            CachedImageView swarmIcon2 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_S_SM
            };
            factionGrid.Children.Add(swarmIcon2, 2, 2);
            // regionLabel, controlLabel and facelessCountLabel sit in count columns 3, 5 and 7.
            // They are placed next to the S, L and F icons, whatever their names suggest.
            regionLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionGrid.Children.Add(regionLabel, 3, 2);
            CachedImageView legionIcon2 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_L_SM
            };
            factionGrid.Children.Add(legionIcon2, 4, 2);
            controlLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionGrid.Children.Add(controlLabel, 5, 2);
            CachedImageView facelessIcon2 = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_F_SM
            };
            factionGrid.Children.Add(facelessIcon2, 6, 2);
            facelessCountLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(27202), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            factionGrid.Children.Add(facelessCountLabel, 7, 2);
            // The faction card goes in root row 2, directly under the zone card.
            root.Children.Add(factionGrid, 0, 2);

            // contentGrid is the selected formation row: two fixed 20-unit rows, 40 units tall in
            // total, matching the 40-unit badge column. Four Auto columns follow for the bot and
            // energy icons and values, and a star column holds the action controls.
            contentGrid = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                Padding = new Thickness(0)
            };
            contentGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(20, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(20, GridUnitType.Absolute)
                }
            };
            contentGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(40, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };
            // badgeTile shows the FormationIcons2 icon for the selected formation's
            // FormationFamily in the Ready status. It spans both rows of column 0.
            badgeTile = ImageFactory.CreateImage(FormationIcons2.GetIcon(launchState.SelectedToLaunch.FormationFamily, FormationIconStatusEnum.Ready), false);
            contentGrid.Children.Add(badgeTile, 0, 1, 0, 2);
            // The upper-cased display name spans columns 1 to 4 of row 0. TailTruncation cuts a
            // long name at its end instead of wrapping it into the fixed 20-unit row.
            nameLabel = LabelFactory.CreateNamedLabel(launchState.SelectedToLaunch.DisplayName.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            contentGrid.Children.Add(nameLabel, 1, 5, 0, 1);
            // The bot and energy icons are 15 by 15 inside the 20-unit row and centred vertically,
            // so they line up with the value labels beside them.
            CachedImageView botIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_BOT_SM,
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Center
            };
            contentGrid.Children.Add(botIcon, 1, 1);
            // The bot cost text is wrapped on both sides by string 27204 and sits in column 2 of
            // row 1, to the right of botIcon.
            botsIndicator = LabelFactory.CreateNamedLabel(string.Concat(StringTable.GetString(27204), launchState.SelectedToLaunch.BotCostText, StringTable.GetString(27204)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            botsIndicator.VerticalOptions = LayoutOptions.Center;
            contentGrid.Children.Add(botsIndicator, 2, 1);
            CachedImageView energyIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_ENERGY_SM,
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.Center
            };
            contentGrid.Children.Add(energyIcon, 3, 1);
            // The energy cost uses the same 27204 wrapping as the bot cost and sits in column 4,
            // after energyIcon in column 3.
            energyIndicator = LabelFactory.CreateNamedLabel(string.Concat(StringTable.GetString(27204), launchState.SelectedToLaunch.EnergyCostText, StringTable.GetString(27204)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            energyIndicator.VerticalOptions = LayoutOptions.Center;
            contentGrid.Children.Add(energyIndicator, 4, 1);
            // busyIndicator is an ActionButton whose caption is SettingsStore Value51 in upper
            // case. Its enabled and disabled colours come from the Secondary skin entries, and
            // pressing it runs HandleLaunchPress. End alignment keeps it against the right edge of
            // the star column.
            busyIndicator = new ActionButton
            {
                Content = SettingsStore.Instance.Value51.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                DisabledForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary2),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                DisabledBorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary2),
                EnabledBackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary3),
                DisabledBackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                HorizontalOptions = LayoutOptions.End,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ClickCommand = new RelayCommand(StringTable.GetString(27206), new Action(HandleLaunchPress), null, null)
            };
            // Five controls share column 5, rows 0 to 1: this button, hiddenOverlay, fadeLayer,
            // bottomPanel and refreshButton. A later child draws over an earlier one, and the four
            // after the button all start hidden. Showing one of the labels, which have opaque
            // Background3 backgrounds, therefore covers the button beneath it.
            contentGrid.Children.Add(busyIndicator, 5, 6, 0, 2);
            // hiddenOverlay is a centred, empty small label with Alert1 text. It is hidden until
            // other code sets its text and visibility.
            hiddenOverlay = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            hiddenOverlay.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            hiddenOverlay.HorizontalTextAlignment = TextAlignment.Center;
            hiddenOverlay.VerticalTextAlignment = TextAlignment.Center;
            hiddenOverlay.IsVisible = false;
            contentGrid.Children.Add(hiddenOverlay, 5, 6, 0, 2);
            // fadeLayer matches hiddenOverlay except that its text colour is Foreground1. Because
            // it is added later, it draws above hiddenOverlay when both are visible.
            fadeLayer = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            fadeLayer.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            fadeLayer.HorizontalTextAlignment = TextAlignment.Center;
            fadeLayer.VerticalTextAlignment = TextAlignment.Center;
            fadeLayer.IsVisible = false;
            contentGrid.Children.Add(fadeLayer, 5, 6, 0, 2);
            // bottomPanel is a hidden SwipeSlider using order icon 20. Completing the swipe calls
            // ConfirmOrder. Its BindingContext is scopeData, so the binding below reads from that
            // object.
            bottomPanel = new SwipeSlider(StringTable.GetString(27223))
            {
                IsVisible = false,
                Image = OrderIcons.GetOrderIcon(20, false),
                Completed = new Action(ConfirmOrder),
                BindingContext = scopeData
            };
            // Text is bound to EnergyRechargeQtyFormatted by a name taken from a lambda on
            // ShopViewModel. Renaming that property therefore updates the binding path instead of
            // silently breaking it.
            bottomPanel.SetBinding(SwipeSlider.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.EnergyRechargeQtyFormatted), BindingMode.Default, null, null);
            contentGrid.Children.Add(bottomPanel, 5, 6, 0, 2);
            // refreshButton is a second hidden SwipeSlider in the same cell. It uses order icon
            // 10, calls ConfirmLaunch on completion, and its Text is bound to
            // BotRefreshQtyFormatted on the same scopeData.
            refreshButton = new SwipeSlider(StringTable.GetString(27247))
            {
                IsVisible = false,
                Image = OrderIcons.GetOrderIcon(10, false),
                Completed = new Action(ConfirmLaunch),
                BindingContext = scopeData
            };
            refreshButton.SetBinding(SwipeSlider.TextProperty, PropertyNames.NameOf<ShopViewModel>(vm => vm.BotRefreshQtyFormatted), BindingMode.Default, null, null);
            contentGrid.Children.Add(refreshButton, 5, 6, 0, 2);
            root.Children.Add(contentGrid, 0, 3);
            // A one-unit Primary1 line in root row 4 separates the fixed upper rows from the
            // scrolling content below.
            root.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 4);

            // headerGrid is the content of the ScrollView. Its 30-unit bottom padding leaves space
            // under the last section when scrolled to the end. Row map: 0 titleLabel, 1
            // contentGrid2, 2 bottomGrid, 3 buttonGrid, 4 footerGrid2, 5 buttonGrid2, 6
            // footerGrid, 7 enemyPanel, 8 actionStack.
            headerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 30)
            };
            // All nine rows are Auto, so each section's height comes from its content, and a
            // hidden section gives up its row.
            headerGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            };
            headerGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };
            // titleLabel starts hidden and empty, centred both as a view and in its text, in
            // headerGrid row 0.
            titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.IsVisible = false;
            headerGrid.Children.Add(titleLabel, 0, 0);

            // The panel below is built only when hud.CurrentXP is under 550. Otherwise
            // contentGrid2, errorLabel and captionLabel are not assigned by this method and
            // headerGrid row 1 stays empty, so any later use of those fields has to allow for that
            // case.
            if (hud.CurrentXP < 550)
            {
                // panelWidth is App2.LayoutScale minus 40. For example, a LayoutScale of 360 gives
                // 320, a text column of 260 (320 − 60), and label widths of 300. The columns then
                // sum to 10 + 40 + 260 + 10 = 320, which equals panelWidth.
                double panelWidth = App2.LayoutScale - 40;
                // The panel starts with IsVisible false and Opacity 0. Revealing it takes both
                // changes; setting only IsVisible would leave it laid out but fully transparent.
                contentGrid2 = new Grid
                {
                    IsVisible = false,
                    Opacity = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Row 0 is a 60-unit header holding the profile image and message. Rows 1 and 3
                // are Auto rows for errorLabel and captionLabel, each followed by a 10-unit gap.
                contentGrid2.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = new GridLength(60, GridUnitType.Absolute)
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(10, GridUnitType.Absolute)
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(10, GridUnitType.Absolute)
                    }
                };
                contentGrid2.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(10, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(40, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(panelWidth - 60, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(10, GridUnitType.Absolute)
                    }
                };
                // panelBackground stretches over all 4 columns and 5 rows. Its ImageKind is chosen
                // by the FactionId branch below.
                CachedImageView panelBackground = new CachedImageView
                (
                    true
                )
                {
                    Aspect = Aspect.Fill
                };
                contentGrid2.Children.Add(panelBackground, 0, 4, 0, 5);
                CachedImageView profileImage = new CachedImageView(true)
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                contentGrid2.Children.Add(profileImage, 1, 0);
                // messageLabel is local, so after this method it can only be reached through
                // contentGrid2's children. It is coloured and filled in by the faction branch.
                Label messageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                messageLabel.VerticalOptions = LayoutOptions.Center;
                contentGrid2.Children.Add(messageLabel, 2, 0);
                // errorLabel and captionLabel span columns 1 to 2, so their total width is 40 +
                // (panelWidth − 60) = panelWidth − 20, the same value given to WidthRequest.
                errorLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                errorLabel.HorizontalTextAlignment = TextAlignment.Center;
                errorLabel.WidthRequest = panelWidth - 20;
                contentGrid2.Children.Add(errorLabel, 1, 3, 1, 2);
                captionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                captionLabel.HorizontalTextAlignment = TextAlignment.Center;
                captionLabel.WidthRequest = panelWidth - 20;
                contentGrid2.Children.Add(captionLabel, 1, 3, 3, 4);
                // FactionId 2, 1 and 3 each choose the message colour, the SettingsStore text plus
                // the 27186 suffix, a profile image and a panel background. Any other value leaves
                // the message empty in its default Foreground1 colour and both images without an
                // ImageKind.
                if (hud.FactionId == 2)
                {
                    messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
                    messageLabel.Text = string.Concat(SettingsStore.Instance.Setting28Text, StringTable.GetString(27186));
                    profileImage.ImageKind = ImageEnum.IMG_ART_KIMYO_PROFILE;
                    panelBackground.ImageKind = ImageEnum.BG_SWARM_LG;
                }
                else if (hud.FactionId == 1)
                {
                    messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
                    messageLabel.Text = string.Concat(SettingsStore.Instance.Setting29Text, StringTable.GetString(27186));
                    profileImage.ImageKind = ImageEnum.IMG_ART_SUNDAY_PROFILE;
                    panelBackground.ImageKind = ImageEnum.BG_LEGION_LG;
                }
                else if (hud.FactionId == 3)
                {
                    messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
                    messageLabel.Text = string.Concat(SettingsStore.Instance.CacheEntry16Text, StringTable.GetString(27186));
                    profileImage.ImageKind = ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                    panelBackground.ImageKind = ImageEnum.BG_FACELESS_LG;
                }
                // Tapping anywhere on the panel runs UpdateResultText, with the RelayCommand again
                // given a StringTable string as its first argument.
                contentGrid2.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new RelayCommand(StringTable.GetString(27236), new Action(UpdateResultText), null, null)
                });
                headerGrid.Children.Add(contentGrid2, 0, 1);
            }

            // bottomGrid starts at Opacity 0, so it still takes layout space while invisible. Its
            // RowDefinitions are empty and it gets no children here; only its six columns are set:
            // 1-unit edges, 50-unit side cells, a star middle and a 42-unit cell.
            bottomGrid = new Grid
            {
                Padding = new Thickness(0, 5),
                Opacity = 0,
                RowSpacing = 1
            };
            bottomGrid.RowDefinitions = new RowDefinitionCollection();
            bottomGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(50, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(50, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(42, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                }
            };
            headerGrid.Children.Add(bottomGrid, 0, 2);

            // buttonGrid holds the stats block. Like bottomGrid it starts at Opacity 0 and stays
            // laid out while invisible.
            buttonGrid = new Grid
            {
                Padding = new Thickness(0, 5),
                Opacity = 0,
                RowSpacing = 1
            };
            buttonGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            };
            // The column weights 0.2, 0.2, 0.35 and 0.25 sum to 1, so each column gets that share
            // of the width. For example, 300 units split into 60, 60, 105 and 75, before spacing.
            // The left two columns hold the progress bars and the right two hold header and value
            // pairs.
            buttonGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(0.2, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.2, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.35, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(0.25, GridUnitType.Star)
                }
            };
            // The first bar's header is SettingsStore Value26 in upper case plus 27186. It sits in
            // column 0, row 0, aligned to the bottom so it rests on the bar beneath.
            Label progressHeader = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Value26.ToUpper(), StringTable.GetString(27186)), NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            progressHeader.VerticalOptions = LayoutOptions.End;
            progressHeader.VerticalTextAlignment = TextAlignment.End;
            buttonGrid.Children.Add(progressHeader, 0, 0);
            primaryColors = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3)
            };
            // primaryColors spans columns 0 to 1 in row 1. It is a SplitProgressBar drawn in
            // Primary3 for both fill and segment.
            buttonGrid.Children.Add(primaryColors, 0, 2, 1, 2);
            // hintLabel is aligned to the bottom right of column 1, row 0, so its text ends above
            // the right end of the primaryColors bar.
            hintLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            hintLabel.HorizontalOptions = LayoutOptions.End;
            hintLabel.VerticalOptions = LayoutOptions.End;
            hintLabel.HorizontalTextAlignment = TextAlignment.End;
            hintLabel.VerticalTextAlignment = TextAlignment.End;
            buttonGrid.Children.Add(hintLabel, 1, 0);
            goldStatusLabel = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Value52.ToUpper(), StringTable.GetString(27186)), NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            goldStatusLabel.VerticalOptions = LayoutOptions.End;
            goldStatusLabel.VerticalTextAlignment = TextAlignment.End;
            buttonGrid.Children.Add(goldStatusLabel, 0, 2);
            // goldBar repeats the same pattern in rows 2 to 3 with Gold colours. Its TertiaryText
            // is fixed here, from the constant 1000000 formatted by
            // NumberFormatter.FormatOrDefault with 1 and string 27272.
            goldBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Gold),
                SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Gold),
                TertiaryText = NumberFormatter.FormatOrDefault(1000000, 1, StringTable.GetString(27272))
            };
            buttonGrid.Children.Add(goldBar, 0, 2, 3, 4);
            // detailLabel takes the place in column 1, row 2, above goldBar that hintLabel takes
            // above primaryColors.
            detailLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            detailLabel.HorizontalOptions = LayoutOptions.End;
            detailLabel.VerticalOptions = LayoutOptions.End;
            detailLabel.HorizontalTextAlignment = TextAlignment.End;
            detailLabel.VerticalTextAlignment = TextAlignment.End;
            buttonGrid.Children.Add(detailLabel, 1, 2);
            // Four header and value pairs fill columns 2 and 3 in rows 0 to 3. Each header is
            // right-aligned so its text ends next to its value label. Only killRatioHeader among
            // the headers is kept in a field, so it is the only header that can be changed after
            // layout.
            Label launchedHeader = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.SettingValue55.ToUpper(), StringTable.GetString(27186)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            launchedHeader.HorizontalOptions = LayoutOptions.End;
            launchedHeader.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(launchedHeader, 2, 0);
            botsLaunchedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            botsLaunchedLabel.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(botsLaunchedLabel, 3, 0);
            Label survivedHeader = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.CacheEntry46Text.ToUpper(), StringTable.GetString(27186)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            survivedHeader.HorizontalOptions = LayoutOptions.End;
            survivedHeader.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(survivedHeader, 2, 1);
            botsSurvivedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            botsSurvivedLabel.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(botsSurvivedLabel, 3, 1);
            Label destroyedHeader = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.SettingValue09.ToUpper(), StringTable.GetString(27186)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            destroyedHeader.HorizontalOptions = LayoutOptions.End;
            destroyedHeader.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(destroyedHeader, 2, 2);
            destroyedCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            destroyedCountLabel.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(destroyedCountLabel, 3, 2);
            killRatioHeader = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.SettingValue52.ToUpper(), StringTable.GetString(27186)), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            killRatioHeader.HorizontalOptions = LayoutOptions.End;
            killRatioHeader.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(killRatioHeader, 2, 3);
            extraLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            extraLabel.VerticalOptions = LayoutOptions.Center;
            buttonGrid.Children.Add(extraLabel, 3, 3);
            // The stats block goes in headerGrid row 3, below bottomGrid.
            headerGrid.Children.Add(buttonGrid, 0, 3);

            // footerGrid2 starts hidden. Its rows are a one-unit line, two Auto text rows, a
            // one-unit line, an Auto consumable row and a closing one-unit line. Its columns are a
            // 15-unit margin, a 75-unit badge cell, an Auto icon cell, a star text cell and a
            // 15-unit margin.
            footerGrid2 = new Grid
            {
                Padding = new Thickness(0, 5),
                IsVisible = false
            };
            footerGrid2.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            };
            footerGrid2.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(15, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(75, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(15, GridUnitType.Absolute)
                }
            };
            footerLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Primary1
            };
            // overlayBadge is 75 by 75 to match its column, with a 5-unit right margin that
            // separates it from the text cells.
            overlayBadge = new CachedImageView(false)
            {
                WidthRequest = 75,
                HeightRequest = 75,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 5, 0)
            };
            prizeMessageLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            consumableLabel = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center
            };
            consumableIcon = new CachedImageView(false)
            {
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center
            };
            // The top and bottom lines span all five columns. The middle line spans only columns 2
            // to 3, so it divides the two text rows from the consumable row without crossing the
            // badge, which spans rows 1 to 4.
            footerGrid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 5, 0, 1);
            footerGrid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 5, 5, 6);
            footerGrid2.Children.Add(footerLabel, 2, 4, 1, 2);
            footerGrid2.Children.Add(overlayBadge, 1, 2, 1, 5);
            footerGrid2.Children.Add(prizeMessageLabel, 2, 4, 2, 3);
            footerGrid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 4, 3, 4);
            // consumableIcon is 25 high in the Auto column 2, and consumableLabel takes the star
            // column 3 of the same row 4.
            footerGrid2.Children.Add(consumableIcon, 2, 4);
            footerGrid2.Children.Add(consumableLabel, 3, 4);
            headerGrid.Children.Add(footerGrid2, 0, 4);

            // buttonGrid2 starts hidden. It frames a title, the zone's region, the faction and a
            // share row between two one-unit lines. Its Auto, star, Auto columns keep the text in
            // the middle column.
            buttonGrid2 = new Grid
            {
                Padding = new Thickness(0, 5),
                IsVisible = false
            };
            buttonGrid2.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            };
            buttonGrid2.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                }
            };
            buttonGrid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            buttonGrid2.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 5, 6);
            // The title is SettingsStore SettingText31 in upper case. It is centred by setting
            // HorizontalTextAlignment after the label is created.
            Label captureTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText31.ToUpper(), NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            captureTitle.HorizontalTextAlignment = TextAlignment.Center;
            buttonGrid2.Children.Add(captureTitle, 1, 1);
            // The region label gets TextAlignment.Center through the factory's fifth argument,
            // where its neighbours set HorizontalTextAlignment afterwards.
            captureRegionLabel = LabelFactory.CreateNamedLabel(launchState.LaunchResultZone.ZoneRegionName, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            buttonGrid2.Children.Add(captureRegionLabel, 1, 2);
            // The faction line is Value53 in upper case, then string 27204, then hud.FactionName
            // in upper case.
            Label captureFactionLabel = LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.Value53.ToUpper(), StringTable.GetString(27204), hud.FactionName.ToUpper()), NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            captureFactionLabel.HorizontalTextAlignment = TextAlignment.Center;
            buttonGrid2.Children.Add(captureFactionLabel, 1, 3);
            // The share row spans all three columns of row 4. Clicking it runs SendCaptureMessage.
            ImageLabelRow captureShareRow = new ImageLabelRow
            {
                HeightRequest = 30,
                Image = ImageEnum.ICN_SHARE_CIRCLE,
                Text = SettingsStore.Instance.CacheEntry36Text.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(27248), new Action(SendCaptureMessage), null, null)
            };
            buttonGrid2.Children.Add(captureShareRow, 0, 3, 4, 5);
            headerGrid.Children.Add(buttonGrid2, 0, 5);

            // footerGrid has the same row, column and line structure as buttonGrid2. It uses
            // ThemedLabel instead of factory labels, and its share row runs SendLeaderMessage.
            footerGrid = new Grid
            {
                Padding = new Thickness(0, 5),
                IsVisible = false
            };
            footerGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            };
            footerGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                }
            };
            footerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            footerGrid.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 5, 6);
            // Value57 in upper case is the title of this section, in the same place the capture
            // section uses SettingText31.
            ThemedLabel leadTitle = new ThemedLabel
            {
                Text = SettingsStore.Instance.Value57.ToUpper(),
                NamedFontSize = NamedSize.Small,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center
            };
            footerGrid.Children.Add(leadTitle, 1, 1);
            // leadRegionLabel shows the same ZoneRegionName as captureRegionLabel and is kept in a
            // field so its text can change.
            leadRegionLabel = new ThemedLabel
            {
                Text = launchState.LaunchResultZone.ZoneRegionName,
                NamedFontSize = NamedSize.Medium,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center
            };
            footerGrid.Children.Add(leadRegionLabel, 1, 2);
            // The faction line is built exactly like the one in buttonGrid2: Value53, string
            // 27204, then hud.FactionName, all upper case.
            ThemedLabel leadFactionLabel = new ThemedLabel
            {
                Text = string.Concat(SettingsStore.Instance.Value53.ToUpper(), StringTable.GetString(27204), hud.FactionName.ToUpper()),
                NamedFontSize = NamedSize.Small,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center
            };
            footerGrid.Children.Add(leadFactionLabel, 1, 3);
            ImageLabelRow leadShareRow = new ImageLabelRow
            {
                HeightRequest = 30,
                Image = ImageEnum.ICN_SHARE_CIRCLE,
                Text = SettingsStore.Instance.CacheEntry36Text.ToUpper(),
                HorizontalOptions = LayoutOptions.Center,
                ClickCommand = new RelayCommand(StringTable.GetString(27248), new Action(SendLeaderMessage), null, null)
            };
            footerGrid.Children.Add(leadShareRow, 0, 3, 4, 5);
            headerGrid.Children.Add(footerGrid, 0, 6);

            // enemyPanel starts hidden and lays out horizontally a fixed header (ConfigValue13
            // plus string 27263) followed by enemyZoneLabel, which starts empty.
            enemyPanel = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal
            };
            enemyPanel.Children.Add(LabelFactory.CreateNamedLabel(string.Concat(SettingsStore.Instance.ConfigValue13.ToUpper(), StringTable.GetString(27263)), NamedSize.Default, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            enemyZoneLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            enemyPanel.Children.Add(enemyZoneLabel);
            headerGrid.Children.Add(enemyPanel, 0, 7);
            // actionStack is visible but gets no children here. Only this field gives access for
            // adding content to headerGrid row 8.
            actionStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            headerGrid.Children.Add(actionStack, 0, 8);
            // Only when launchState.LaunchSuccess is true is UpdateLaunchView handed to
            // PropertyNotifier.Notify with a StringTable key. This comes after every section above
            // is created, so UpdateLaunchView can reach those fields whenever it runs.
            // forcedPrompt is assigned only after this point.
            if (launchState.LaunchSuccess)
            {
                AppContext.Services.PropertyNotifier.Notify(new Action(UpdateLaunchView), StringTable.GetString(27274));
            }

            // The ScrollView lets the nine-row headerGrid grow taller than root row 5.
            // IsClippedToBounds keeps scrolled content from drawing over the divider and the rows
            // above.
            ScrollView scroll = new ScrollView
            {
                IsClippedToBounds = true,
                Content = headerGrid
            };
            root.Children.Add(scroll, 0, 5);
            // With AbsoluteLayoutFlags.All, the rectangle (0, 0, 1, 1) is read as proportional
            // position and size, so the root grid covers the whole view.
            Children.Add(root, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            // forcedPrompt is a CloseButtonView whose click runs Hide. It is added after root, so
            // it draws above everything in the grid.
            forcedPrompt = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(27295), new Action(Hide), null, null)
            };
            // PositionProportional makes only X and Y proportional. Position (1, 0) with AutoSize
            // width and height pins the button's own top-right corner to the view's top-right
            // corner.
            Children.Add(forcedPrompt, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional);
        }
    }
}
