/*
 * Builds and drives the map page's zone information panel, which sits at the bottom-left of
 * rootLayout2. BuildLayout3 stacks two grids there: fadePanel holds a translucent bordered
 * backdrop and the zone text rows, and actionGrid overlays it with two hidden action buttons,
 * three coloured progress bars with icons, and an arrow button. SelectZone and HandleZoneAction
 * are the button commands; both read viewModel.ActiveZone and ignore anything that is not a Zone.
 * UpdateFortPanel2 flips the shared isPanelOpen and isExpanded flags to choose a collapse, reveal
 * or header-reset step, and AnimatePanels puts the fort panel controls straight back into their
 * hidden state. BuildLayout3 reads the row heights, sideBarWidth and rootLayout2 from fields, so
 * those must be set before it runs.
 */
using Xamarin.Forms;

using global::Zennorio.Client.Enums;
using global::Zennorio.Client.Models.Svc;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        /// <summary>
        /// Builds both grids from the row-height fields and stores the panel sizes derived from
        /// them in fields.
        /// </summary>
        private void BuildLayout3()
        {
            double leftColumnWidth;
            double rightColumnWidth;

            // The panel takes 40% of App2.LayoutScale. Every width below is derived from this
            // value and sideBarWidth.
            panelWidth = App2.LayoutScale * 0.4;

            // This offset pushes infoGrid down so that its first two rows end exactly at the
            // bottom of fadePanel's first row. For example, with row1 20, row2 30, rows 3-5 at 20
            // each, panelOffset 10 and detailRow1 40, the offset is 110 and the first row is 160,
            // so infoGrid's rows 1-2 fill 110-160.
            bottomTranslation = row3Height + row4Height + row5Height + panelOffset + detailRow1Height;
            // This is the backdrop's height. It covers infoGrid's two visible rows plus detail
            // rows 2-5.
            collapsedHeight = row1Height + row2Height + detailRow2Height + detailRow3Height + detailRow4Height + detailRow5Height;
            // Equals the combined height of fadePanel's rows 0-4.
            expandedHeight = row1Height + row2Height + row3Height + row4Height + row5Height + panelOffset + detailRow1Height + detailRow2Height + detailRow3Height + detailRow4Height + detailRow5Height;

            // fadePanel starts fully transparent and ignores input, so touches fall through to
            // actionGrid, which is stacked on top of it. Its first row merges the info rows with
            // the first detail row, so the detail rows 2-6 line up with actionGrid's rows.
            fadePanel = new Grid
            {
                InputTransparent = true,
                Opacity = 0,

                RowSpacing = 0,
                ColumnSpacing = 0,

                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(sideBarWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(panelWidth - sideBarWidth, GridUnitType.Absolute) },
                },

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(row1Height + row2Height + row3Height + row4Height + row5Height + panelOffset + detailRow1Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow2Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow3Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow4Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow5Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow6Height, GridUnitType.Absolute) },
                }
            };

            // The backdrop is End-aligned inside rows 0-4, so its top lands at bottomTranslation,
            // level with infoGrid's top edge.
            var overlay = new AbsoluteLayout();
            overlay.InputTransparent = true;
            overlay.HeightRequest = collapsedHeight;
            overlay.WidthRequest = panelWidth;
            overlay.BackgroundColor = Color.FromRgba(0, 0, 0, 0.7);
            overlay.VerticalOptions = LayoutOptions.End;
            overlayLayout = overlay;

            // Adds a 2-unit border line across the full width at the top.
            overlayLayout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, new Rectangle(0, 0, 1, 2),
                AbsoluteLayoutFlags.WidthProportional);

            // A proportional Y of 1 pins this second full-width line to the bottom edge.
            overlayLayout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, new Rectangle(0, 1, 1, 2),
                AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            // A proportional X of 1 and full proportional height draw a 2-unit vertical line on
            // the right edge.
            overlayLayout.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, new Rectangle(1, 0, 2, 1),
                AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.HeightProportional);

            // Spans both columns and rows 0-4 but leaves row 5, detailRow6, outside the backdrop.
            fadePanel.Children.Add(overlayLayout, 0, 2, 0, 5);

            // The two columns together with the sideBarWidth left margin add up to panelWidth.
            // With sideBarWidth 10 and panelWidth 160, the columns are 20 and 130, and 10 + 20 +
            // 130 = 160.
            leftColumnWidth = sideBarWidth * 2;
            rightColumnWidth = panelWidth - sideBarWidth * 3;

            // Alpha 0.001 keeps the grid visually clear while giving it a background that is not
            // fully transparent. The grid itself starts at opacity 0.
            actionGrid = new Grid
            {
                InputTransparent = false,

                BackgroundColor = Color.FromRgba(0, 0, 0, 0.001),
                Opacity = 0,

                RowSpacing = 0,
                ColumnSpacing = 0,

                Margin = new Thickness(sideBarWidth, 0, 0, 0),

                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(leftColumnWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(rightColumnWidth, GridUnitType.Absolute) },
                },

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(detailRow1Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow2Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow3Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow4Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow5Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(detailRow6Height, GridUnitType.Absolute) },
                }
            };

            // The Auto column holds the icons and the star column holds the text. The last row
            // reuses panelOffset as its height.
            infoGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,

                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(row1Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(row2Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(row3Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(row4Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(row5Height, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(panelOffset, GridUnitType.Absolute) }
                },

                TranslationY = bottomTranslation
            };

            // Placed in column 1 so that it starts to the right of the sideBarWidth column.
            fadePanel.Children.Add(infoGrid, 1, 2, 0, 7);

            // The width subtracts the sidebar plus 7 units of padding, so long names are truncated
            // at the tail instead of widening the panel.
            zoneNameLabel = new ThemedLabel { NamedFontSize = NamedSize.Medium, WidthRequest = panelWidth - (sideBarWidth + 7), LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(0, 3, 0, 0) };

            infoGrid.Children.Add(zoneNameLabel, 0, 2, 1, 2);
            // The icons and labels below all start transparent. Row 2 pairs bottomIcon with
            // titleLabel and row 3 pairs leaderboardIcon with subtitleLabel. countLabel and
            // distanceLabel take rows 4 and 5 of the text column.
            bottomIcon = new CachedImageView(false) { ImageKind = ImageEnum.ICN_CAPTURE, Opacity = 0, HeightRequest = 18, Margin = new Thickness(0, 0, 5, 0) };

            infoGrid.Children.Add(bottomIcon, 0, 2);
            titleLabel = new ThemedLabel { NamedFontSize = NamedSize.Small, VerticalTextAlignment = TextAlignment.Center, Opacity = 0, LineBreakMode = LineBreakMode.TailTruncation };

            infoGrid.Children.Add(titleLabel, 1, 2);
            leaderboardIcon = new CachedImageView(false) { ImageKind = ImageEnum.ICN_LEADERBOARD_SM, Opacity = 0, HeightRequest = 18, Margin = new Thickness(0, 0, 5, 0) };

            infoGrid.Children.Add(leaderboardIcon, 0, 3);
            subtitleLabel = new ThemedLabel { NamedFontSize = NamedSize.Small, VerticalTextAlignment = TextAlignment.Center, Opacity = 0, LineBreakMode = LineBreakMode.TailTruncation };

            infoGrid.Children.Add(subtitleLabel, 1, 3);
            countLabel = new ThemedLabel { NamedFontSize = NamedSize.Small, VerticalTextAlignment = TextAlignment.Center, Opacity = 0, LineBreakMode = LineBreakMode.NoWrap };

            infoGrid.Children.Add(countLabel, 1, 4);
            var distance = new ThemedLabel { NamedFontSize = NamedSize.Small, VerticalTextAlignment = TextAlignment.Center, Opacity = 0 };

            distanceLabel = distance;
            infoGrid.Children.Add(distanceLabel, 1, 5);

            distanceView = new CachedImageView(false) { ImageKind = ImageEnum.PIN_U_HIGHLIGHT, HeightRequest = 30, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            // Starts hidden and shifted down by detailRow1Height, so it sits below the first
            // detail row. It is aligned right and runs SelectZone.
            highlightButton = new ActionButton { BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1), Content = distanceView, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.End, Opacity = 0, TranslationY = detailRow1Height, Margin = new Thickness(0, 6, 10, 6), HeightRequest = 40, WidthRequest = 50, IsVisible = false, ClickCommand = new RelayCommand(StringTable.GetString(28951), SelectZone) };

            favoriteIcon = new CachedImageView(false) { ImageKind = ImageEnum.ICN_PINNED, HeightRequest = 30, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            // Mirrors highlightButton on the left side and runs HandleZoneAction. Both buttons
            // span the whole grid and are kept apart only by their horizontal alignment.
            closeButton = new ActionButton { BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1), Content = favoriteIcon, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start, Opacity = 0, TranslationY = detailRow1Height, Margin = new Thickness(0, 6), HeightRequest = 40, WidthRequest = 50, IsVisible = false, ClickCommand = new RelayCommand(StringTable.GetString(28935), HandleZoneAction) };

            actionGrid.Children.Add(highlightButton, 0, 2, 0, 6);
            actionGrid.Children.Add(closeButton, 0, 2, 0, 6);

            // The three bars share every setting except FillColor. Each is 40 units narrower than
            // the right column.
            legionBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                Margin = new Thickness(10, 2, 0, 2),

                InputTransparent = true,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1),

                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = rightColumnWidth - 40,
                HeightRequest = 14,

                ShowSegments = false,
                SecondaryText = StringTable.GetString(28973),
                AnimationDuration = 500,
            };

            // The bars take rows 1-3 of column 1. The icon views added later take the same rows in
            // column 0, so each icon lines up with its bar.
            actionGrid.Children.Add(legionBar, 1, 1);
            primaryBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                Margin = new Thickness(10, 2, 0, 2),

                InputTransparent = true,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1),

                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = rightColumnWidth - 40,
                HeightRequest = 14,

                ShowSegments = false,
                SecondaryText = StringTable.GetString(28973),
                AnimationDuration = 500,
            };

            actionGrid.Children.Add(primaryBar, 1, 2);
            facelessBar = new SplitProgressBar(SplitProgressBar.Placement.None)
            {
                Margin = new Thickness(10, 2, 0, 2),

                InputTransparent = true,
                FillColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1),

                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = rightColumnWidth - 40,
                HeightRequest = 14,

                ShowSegments = false,
                SecondaryText = StringTable.GetString(28973),
                AnimationDuration = 500,
            };

            actionGrid.Children.Add(facelessBar, 1, 3);

            // The double-arrow image is rotated 90 degrees. The button sits in the bottom-right of
            // rows 2-3 of column 1, and it calls the same RefreshFavorites that a tap anywhere on
            // actionGrid triggers.
            arrowButton = new ActionButton
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_DOUBLE_ARROW, HeightRequest = 10, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Rotation = 90 },
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(10, 6),
                HeightRequest = 15,
                WidthRequest = 15,
                ClickCommand = new RelayCommand(StringTable.GetString(28956), RefreshFavorites)
            };

            actionGrid.Children.Add(arrowButton, 1, 2, 2, 4);

            var legionImage = ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false);
            // Icons are 12 units tall, or 16 on the platform named by that string.
            int iconSize = 12;

            if (Device.RuntimePlatform == StringTable.GetString(28975))
            {
                iconSize = 16;
            }

            legionImage.HeightRequest = iconSize;
            // Only the width follows iconSize. The view's height stays 12 even when the image
            // inside requests 16.
            var legionView = new ContentView
            {
                InputTransparent = true,
                WidthRequest = iconSize,
                HeightRequest = 12,

                Content = legionImage,
                VerticalOptions = LayoutOptions.Center
            };

            actionGrid.Children.Add(legionView, 0, 1);

            var swarmImage = ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false);
            swarmImage.HeightRequest = iconSize;
            var swarmView = new ContentView
            {
                InputTransparent = true,
                WidthRequest = iconSize,
                HeightRequest = 12,

                Content = swarmImage,
                VerticalOptions = LayoutOptions.Center
            };

            actionGrid.Children.Add(swarmView, 0, 2);

            var facelessImage = ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false);
            facelessImage.HeightRequest = iconSize;
            var facelessView = new ContentView
            {
                InputTransparent = true,
                WidthRequest = iconSize,
                HeightRequest = 12,

                Content = facelessImage,
                VerticalOptions = LayoutOptions.Center
            };

            actionGrid.Children.Add(facelessView, 0, 3);

            // A tap anywhere on actionGrid's surface runs RefreshFavorites.
            actionGrid.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(28963), RefreshFavorites),
            });

            // A proportional position of (0,1) with auto size anchors the panel to the bottom-left
            // corner of rootLayout2.
            rootLayout2.Children.Add(fadePanel, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional);

            // actionGrid is added after fadePanel at the same anchor, so it draws above the
            // input-transparent fadePanel.
            rootLayout2.Children.Add(actionGrid, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Passes the active zone to the view model. The as-cast yields null, and the method
        /// returns early, when the active item is not a Zone.
        /// </summary>
        private void SelectZone()
        {
            var zone = viewModel.ActiveZone.Zone as Zone;

            if (zone == null)
            {
                return;
            }

            viewModel.ApplyZoneSelection(zone);
        }

        private void HandleZoneAction()
        {
            // The pattern match both checks the type and binds zone, so only real Zone objects
            // reach the favourite load.
            if (!(viewModel.ActiveZone.Zone is Zone zone))
            {
                return;
            }

            // Loads the favourite by zone id, then calls Dismiss(3).
            AppContext.GameState.ZoneList.LoadZoneFavorite(zone.ZoneId);
            Dismiss(3);
        }

        /// <summary>
        /// Toggles the fort panel and picks one of three outcomes: hide, reveal, or reset the
        /// header.
        /// </summary>
        private void UpdateFortPanel2()
        {
            // A closed panel opens only when a fort is active, but an open panel can always close.
            if (viewModel.ActiveFort == null && !isPanelOpen)
            {
                return;
            }

            // On every platform except the one named by that string, the expanded state is cleared
            // here. On those platforms the reveal branch below is therefore always taken when
            // opening.
            if (Device.RuntimePlatform != StringTable.GetString(28986))
            {
                isExpanded = false;
            }

            // The flag is flipped before branching, so from here on isPanelOpen describes the
            // target state.
            isPanelOpen = !isPanelOpen;

            if (!isPanelOpen)
            {
                // Closing hands CollapseHideSequence to SafeTaskRunner with RefreshZones as its
                // callback.
                SafeTaskRunner.RunSafelyWithCallback(CollapseHideSequence, RefreshZones);
                return;
            }

            // The toggle shows only while a fort is active, while expandButton always shows when
            // the panel opens.
            expandToggle.IsVisible = viewModel.ActiveFort != null;
            expandButton.IsVisible = true;

            if (!isExpanded)
            {
                // Opening unexpanded hands ExpandRevealSequence to SafeTaskRunner with ReloadZones
                // as its callback.
                SafeTaskRunner.RunSafelyWithCallback(ExpandRevealSequence, ReloadZones);
                return;
            }

            // This path is reached only when isExpanded survived the platform check above. It
            // clears the flag and resets the header instead of revealing the panel.
            isExpanded = false;
            AnimateHeaderReset();
        }

        /// <summary>
        /// Assigns the collapsed positions, zero opacity and hidden visibility directly, with no
        /// animation call. The three buttons are each moved down by collapsedRowHeight.
        /// </summary>
        private void AnimatePanels()
        {
            detailGrid.TranslationY = headerOffset;
            detailLayout.HeightRequest = overlayHeight;
            fortCollectionRateLabel.Opacity = 0;

            createButton.TranslationY = collapsedRowHeight;
            createButton.Opacity = 0;

            expandToggle.TranslationY = collapsedRowHeight;
            expandToggle.Opacity = 0;

            expandButton.TranslationY = collapsedRowHeight;
            expandButton.Opacity = 0;

            createButton.IsVisible = false;
            expandToggle.IsVisible = false;
            expandButton.IsVisible = false;

            // The arrow is set back to zero rotation.
            arrowButton2.Rotation = 0;
        }
    }
}
