/*
 * Builds the map page's bottom bar: a grid of fixed size that sits at the bottom of the root
 * layout, holding a row of map control buttons, a centre coordinate label with two toggle buttons,
 * and a lower panel for base and fort controls. Every row and column size is derived from
 * FooterOffset and App2.LayoutScale, so changing either one resizes the whole bar. The method
 * stores most of the controls it creates, plus slideOffset, in fields of the partial class. It
 * reads viewModel and rootLayout2, so both must be set before it runs, and it adds a new grid on
 * each call.
 */
using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        private void BuildLayout5()
        {
            // slideOffset is kept in a field because it also sets the starting downward shift of
            // the bases panel. Example: FooterOffset 200 gives slideOffset 120, bottomPanelHeight
            // 72, gameDashHeight 80 and a gap of 48.
            slideOffset = FooterOffset * 0.6;

            var bottomPanelHeight = slideOffset * 0.6;
            // On the platform matched by this string, the bottom panel gets a minimum height of
            // 50, which takes space from the gap row rather than growing the bar.
            if (Device.RuntimePlatform == StringTable.GetString(28992))
            {
                bottomPanelHeight = bottomPanelHeight < 50 ? 50 : bottomPanelHeight;
            }

            // The bar's upper part is the FooterOffset height left over after slideOffset. It is
            // split evenly into the button row and the navigator row.
            var gameDashHeight = FooterOffset - slideOffset;

            var mapHeight = gameDashHeight * 0.5;
            var gameNavigatorHeight = gameDashHeight * 0.5;
            // This gap is whatever FooterOffset has left after the upper part and the bottom
            // panel. Because of that, the four row heights always add up to FooterOffset. Without
            // the minimum it is 24% of FooterOffset (48 of 200).
            var totalSpaceBetweenPanels = FooterOffset - gameDashHeight - bottomPanelHeight;
            // The HUD buttons span the first two rows, less 6 units of padding, up to a limit of
            // 40. In the 200 example, 80 − 6 = 74, which is reduced to 40.
            var gameHUDHeight = (mapHeight + gameNavigatorHeight) - 6;

            if (gameHUDHeight > 40)
            {
                gameHUDHeight = 40;
            }

            // The toggle buttons fit in the navigator row with 2 units to spare, up to a limit of
            // 20. In the 200 example, 40 − 2 = 38 becomes 20.
            var toggleButtonHeight = gameNavigatorHeight - 2;

            if (toggleButtonHeight > 20)
            {
                toggleButtonHeight = 20;
            }

            // The centre column takes 5/12 of the width, and each of the four button columns takes
            // 7/48, so the five columns fill LayoutScale exactly. For example, 480 gives 200 + 4 ×
            // 70.
            var halfBanner = App2.LayoutScale * 5d / 12d;
            var buttonWidth = (App2.LayoutScale - halfBanner) / 4;

            // Setting the binding context here lets every child, including the bases grid added
            // later, resolve its bindings against viewModel through inheritance.
            mapGrid = new Grid
            {
                BindingContext = viewModel,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HeightRequest = FooterOffset,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(mapHeight, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(gameNavigatorHeight, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(totalSpaceBetweenPanels, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(bottomPanelHeight, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(halfBanner, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) }
                }
            };

            var bgImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.BOTTOM_PANEL,
                Aspect = Aspect.AspectFit
            };
            bgImage.Aspect = Aspect.Fill;
            // The background is added first, so it sits behind all later children, and it spans
            // every column and row.
            mapGrid.Children.Add(bgImage, 0, 5, 0, 5);

            // The location toggle and infoButton share the centre cell of the navigator row.
            // infoButton starts hidden, so only one of them shows at a time unless other code
            // changes their visibility.
            locationErrorView = new ActionButton()
            {
                HeightRequest = toggleButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 2, 30, 0),
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_ORIGIN,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(2)
                },
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                ClickCommand = new RelayCommand(StringTable.GetString(29044), ResumeMapFlow, null, null)
            };
            mapGrid.Children.Add(locationErrorView, 2, 1);

            infoLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Micro,
                ForegroundTheme = SkinColors.Secondary1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            infoButton = new ActionButton()
            {
                HeightRequest = toggleButtonHeight,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(30, 2, 30, 0),
                Content = infoLabel,
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ClickCommand = new RelayCommand(StringTable.GetString(29010), ShowPromptIfNotActive, null, null),
                IsVisible = false
            };
            mapGrid.Children.Add(infoButton, 2, 1);

            // Each HUD button spans rows 0 and 1 and is anchored to the bottom, so the icon sits
            // at the lower edge of the upper part. A transparent overlay with no borders leaves
            // only the icon visible.
            var buttonZoomOut = new ActionButton()
            {
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                BordersVisible = false,
                HeightRequest = gameHUDHeight,
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_ZOOM_OUT, HeightRequest = gameHUDHeight },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(29026), ToggleMapRotation, null, null)
            };

            mapGrid.Children.Add(buttonZoomOut, 1, 2, 0, 2);

            var buttonZoomIn = new ActionButton()
            {
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                BordersVisible = false,
                HeightRequest = gameHUDHeight,
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_ZOOM_IN, HeightRequest = gameHUDHeight },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(29026), ToggleMapFollow, null, null)
            };

            mapGrid.Children.Add(buttonZoomIn, 0, 1, 0, 2);

            // The icon is kept in a field separately from its button, apparently so its image can
            // be swapped without rebuilding the button.
            baseMapIcon = new CachedImageView(false) { ImageKind = ImageEnum.BTN_MAP_BASE, HeightRequest = gameHUDHeight };

            baseMapButton = new ActionButton()
            {
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                BordersVisible = false,
                HeightRequest = gameHUDHeight,
                Content = baseMapIcon,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(29068), UpdateMapToggles, null, null)
            };

            mapGrid.Children.Add(baseMapButton, 3, 4, 0, 2);

            // The field named mapPinButton holds the image, while sparseMapButton holds the
            // surrounding button.
            mapPinButton = new CachedImageView(false) { ImageKind = ImageEnum.BTN_MAP_SPARSE, HeightRequest = gameHUDHeight };

            sparseMapButton = new ActionButton()
            {
                DisabledBackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                BordersVisible = false,
                HeightRequest = gameHUDHeight,
                Content = mapPinButton,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ClickCommand = new RelayCommand(StringTable.GetString(29038), CancelSelection, null, null)
            };

            mapGrid.Children.Add(sparseMapButton, 4, 5, 0, 2);

            // The label is created with the current LatLonText and then bound, so it shows a value
            // before the first change notification. The alignment lines that follow override the
            // Start/Start values passed to the factory.
            latLonLabel = LabelFactory.CreateNamedLabel(viewModel.LatLonText,
                                                        NamedSize.Micro,
                                                        SkinColors.Foreground1,
                                                        SkinColors.Transparent,
                                                        TextAlignment.Start,
                                                        TextAlignment.Start);
            latLonLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.LatLonText));
            latLonLabel.HorizontalTextAlignment = TextAlignment.Center;
            latLonLabel.VerticalTextAlignment = TextAlignment.Start;
            latLonLabel.FontAttributes = FontAttributes.Bold;
            mapGrid.Children.Add(latLonLabel, 2, 0);

            // The bases panel is inset by 8 on the left, right and bottom. The remaining width is
            // split into three equal columns, for example (480 − 16) / 3 ≈ 154.67. The content row
            // is 8 shorter than the bottom panel, so with the bottom margin the panel exactly
            // fills the gap row plus the bottom panel row it spans.
            var margin = 8;
            var baseColumnWidth = (App2.LayoutScale - 2 * margin) / 3d;
            var baseRowHeight = bottomPanelHeight - margin;

            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.Margin = new Thickness(margin, 0, margin, margin);
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(totalSpaceBetweenPanels, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(baseRowHeight, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(baseColumnWidth, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(baseColumnWidth, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(baseColumnWidth, GridUnitType.Absolute) });
            // The panel starts shifted down by slideOffset + 100 (220 in the 200 example), which
            // places it below its grid cells when first shown.
            grid.TranslationY = slideOffset + 100;
            basesGrid = grid;

            // Column 2 of the bases panel holds the fort summary: a caption in the gap row and a
            // fort button below it. Both are visible only while HasFortEstablished is true.
            var harvestFortsLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Micro,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };
            harvestFortsLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.HarvestFortsText));
            harvestFortsLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.HasFortEstablished));
            basesGrid.Children.Add(harvestFortsLabel, 2, 0);

            // The two halves each subtract 5 from the column width, for example (154.67 − 10) ×
            // 0.5 ≈ 72.33, which leaves room for the button's border and right margin.
            var fortsContainer = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength((baseColumnWidth - 10) * 0.5, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength((baseColumnWidth - 10) * 0.5, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(baseRowHeight, GridUnitType.Absolute) }
                }
            };

            baseIcon = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_BASE,
                HeightRequest = baseRowHeight * 0.7,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(1),
                CacheKeyFactory = new PinnedCacheKeyFactory(StringTable.GetString(29032))
            };
            fortsContainer.Children.Add(baseIcon, 0, 0);

            fortsPercentLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Medium,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 3, 0)
            };
            fortsPercentLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.TotalFortsPercentFullText));
            fortsContainer.Children.Add(fortsPercentLabel, 1, 0);

            fortsItem = new ActionButton
            {
                HeightRequest = baseRowHeight,
                Content = fortsContainer,
                Margin = new Thickness(0, 0, 3, 0),
                ClickCommand = new RelayCommand(StringTable.GetString(29050), RefreshZoneState, null, null)
            };
            fortsItem.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.HasFortEstablished));
            basesGrid.Children.Add(fortsItem, 2, 1);

            var basesAvailableLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Micro,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };
            basesAvailableLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.BasesAvailableCountText));
            basesGrid.Children.Add(basesAvailableLabel, 1, 0);

            // The create button and checkmarkButton share cell (1,1). Each one's visibility comes
            // from its own view-model flag, and both start hidden until the binding updates them.
            createBaseButton = new ActionButton()
            {
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_BASECREATE,
                    HeightRequest = baseRowHeight * 0.7 - 3,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(3, 3, 0, 0)
                },
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = baseRowHeight,
                WidthRequest = baseRowHeight,
                IsVisible = false,
                ClickCommand = new RelayCommand(StringTable.GetString(29061), OpenStatsPage, null, null)
            };
            createBaseButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.ShowCreateBaseButton));
            basesGrid.Children.Add(createBaseButton, 1, 1);

            // Two small checkmark icons rotated 45° and 225° sit in opposite corners of the
            // button, one at the bottom left and one at the top right.
            checkmarkButton = new ActionButton()
            {
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_CHECKMARK_SM,
                    HeightRequest = baseRowHeight * 0.5 - 3,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(5, 2),
                    Rotation = 45,
                    WidthRequest = 15
                },
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = baseRowHeight,
                WidthRequest = baseRowHeight,
                IsVisible = false,
                ClickCommand = new RelayCommand(StringTable.GetString(29061), new Action<object>(OnCheckmarkTapped), null, null)
            };
            checkmarkButton.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_CHECKMARK_SM,
                HeightRequest = baseRowHeight * 0.5 - 3,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 2),
                Rotation = 225,
                WidthRequest = 15
            });
            checkmarkButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.ShowZoomToAllBasesButton));
            basesGrid.Children.Add(checkmarkButton, 1, 1);

            // The bases panel spans all five columns and the gap and bottom rows of the bar. Its
            // own row sizes match those two rows.
            mapGrid.Children.Add(basesGrid, 0, 5, 2, 4);

            // Taps anywhere on the bar go to OnMapTapped through this recognizer.
            mapGrid.GestureRecognizers.Add(new TapGestureRecognizer { Command = new RelayCommand(StringTable.GetString(29018), OnMapTapped, null, null) });

            // The width and height are absolute, and only the position is proportional: X 0.5
            // centres the bar horizontally and Y 1 pins it to the bottom edge.
            rootLayout2.Children.Add(mapGrid, new Rectangle(0.5, 1, App2.LayoutScale, FooterOffset), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Handles the checkmark button's command by asking the MapPins service to schedule forts.
        /// The command parameter is ignored.
        /// </summary>
        private void OnCheckmarkTapped(object parameter)
        {
            AppContext.Services.MapPins.ScheduleForts();
        }

        private void OnMapTapped()
        {
        }
    }
}
