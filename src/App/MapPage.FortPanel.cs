namespace App {
    public partial class MapPage : global::Xamarin.Forms.ContentPage, IPopupHost {
        private void BuildLayout2() {
            panelWidth = global::App.App2.LayoutScale * 0.4;
            headerOffset = footerRowHeight + collapsedRowHeight;
            overlayHeight = titleRowHeight + detailRowHeight + actionRowHeight + expandedRowHeight;
            baseHeight = titleRowHeight + detailRowHeight + actionRowHeight + footerRowHeight + collapsedRowHeight + expandedRowHeight;

            bottomLeftPanel = new global::Xamarin.Forms.Grid {
                InputTransparent = true,
                Opacity = 0d,
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                ColumnDefinitions = new global::Xamarin.Forms.ColumnDefinitionCollection {
                    new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(sideBarWidth, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(panelWidth - sideBarWidth, global::Xamarin.Forms.GridUnitType.Absolute) }
                },
                RowDefinitions = new global::Xamarin.Forms.RowDefinitionCollection {
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(titleRowHeight + detailRowHeight + actionRowHeight + footerRowHeight + collapsedRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(expandedRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(bottomRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) }
                }
            };

            detailLayout = new global::Xamarin.Forms.AbsoluteLayout {
                InputTransparent = true,
                HeightRequest = overlayHeight,
                WidthRequest = panelWidth,
                BackgroundColor = global::Xamarin.Forms.Color.FromRgba(0d, 0d, 0d, 0.7),
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.End
            };
            detailLayout.Children.Add(new global::Xamarin.Forms.BoxView { Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1) }, new global::Xamarin.Forms.Rectangle(0d, 0d, 1d, 2d), global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            detailLayout.Children.Add(new global::Xamarin.Forms.BoxView { Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1) }, new global::Xamarin.Forms.Rectangle(0d, 1d, 1d, 2d), global::Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.YProportional);
            detailLayout.Children.Add(new global::Xamarin.Forms.BoxView { Color = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1) }, new global::Xamarin.Forms.Rectangle(1d, 0d, 2d, 1d), global::Xamarin.Forms.AbsoluteLayoutFlags.XProportional | global::Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            bottomLeftPanel.Children.Add(detailLayout, 0, 2, 0, 2);

            bottomRightPanel = new global::Xamarin.Forms.Grid {
                InputTransparent = false,
                BackgroundColor = global::Xamarin.Forms.Color.FromRgba(0d, 0d, 0d, 0.001),
                IsVisible = false,
                Opacity = 0d,
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                ColumnDefinitions = new global::Xamarin.Forms.ColumnDefinitionCollection {
                    new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(panelWidth, global::Xamarin.Forms.GridUnitType.Absolute) }
                },
                RowDefinitions = new global::Xamarin.Forms.RowDefinitionCollection {
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(collapsedRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(expandedRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(bottomRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) }
                }
            };

            detailGrid = new global::Xamarin.Forms.Grid {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                RowDefinitions = new global::Xamarin.Forms.RowDefinitionCollection {
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(titleRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(detailRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(actionRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) },
                    new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(footerRowHeight, global::Xamarin.Forms.GridUnitType.Absolute) }
                },
                ColumnDefinitions = new global::Xamarin.Forms.ColumnDefinitionCollection {
                    new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto },
                    new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(1d, global::Xamarin.Forms.GridUnitType.Star) }
                },
                TranslationY = headerOffset
            };
            bottomLeftPanel.Children.Add(detailGrid, 1, 2, 0, 7);

            detailLabel = new ThemedLabel {
                NamedFontSize = global::Xamarin.Forms.NamedSize.Medium,
                WidthRequest = panelWidth - (sideBarWidth + 7d),
                LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation,
                Margin = new global::Xamarin.Forms.Thickness(0d, 3d, 0d, 0d)
            };
            detailGrid.Children.Add(detailLabel, 0, 2, 1, 2);

            fortPercentLabel = new ThemedLabel {
                NamedFontSize = global::Xamarin.Forms.NamedSize.Small,
                VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
            };
            detailGrid.Children.Add(fortPercentLabel, 1, 2);

            fortCollectionRateLabel = new ThemedLabel {
                NamedFontSize = global::Xamarin.Forms.NamedSize.Small,
                VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                Opacity = 0d
            };
            detailGrid.Children.Add(fortCollectionRateLabel, 1, 3);

            createIcon = new CachedImageView(false) { ImageKind = global::Zennorio.Client.Enums.ImageEnum.ICN_BASECREATE, HeightRequest = 30d, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center };
            createButton = new ActionButton {
                OverlayColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Secondary1),
                BorderColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Secondary1),
                Content = createIcon,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                TranslationY = collapsedRowHeight,
                Margin = new global::Xamarin.Forms.Thickness(10d, 6d),
                HeightRequest = 40d,
                WidthRequest = 50d,
                IsVisible = false,
                Opacity = 0d,
                ClickCommand = new RelayCommand(StringTable.GetString(28912), new global::System.Action(this.OpenStatsPage), null, null)
            };

            trashIcon = new CachedImageView(false) { ImageKind = global::Zennorio.Client.Enums.ImageEnum.ICN_TRASH, HeightRequest = 30d, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center };
            expandToggle = new ActionButton {
                BorderColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1),
                Content = trashIcon,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                TranslationY = collapsedRowHeight,
                Margin = new global::Xamarin.Forms.Thickness(70d, 6d, 10d, 6d),
                HeightRequest = 40d,
                WidthRequest = 50d,
                IsVisible = false,
                Opacity = 0d,
                ClickCommand = new RelayCommand(StringTable.GetString(28921), new global::System.Action(this.TryOpenBuildPage), null, null)
            };

            zoneListIcon = new CachedImageView(false) { ImageKind = global::Zennorio.Client.Enums.ImageEnum.ICN_ZONELIST, HeightRequest = 30d, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center };
            expandButton = new ActionButton {
                BorderColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Primary1),
                Content = zoneListIcon,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                TranslationY = collapsedRowHeight,
                Margin = new global::Xamarin.Forms.Thickness(10d, 6d),
                HeightRequest = 40d,
                WidthRequest = 50d,
                IsVisible = false,
                Opacity = 0d,
                ClickCommand = new RelayCommand(StringTable.GetString(28931), new global::System.Action(this.TryFocusActiveFort), null, null)
            };

            arrowButton2 = new ActionButton {
                BordersVisible = false,
                OverlayColor = global::App.SkinColorPalette.GetSkinColor(global::Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = global::Zennorio.Client.Enums.ImageEnum.ICN_DOUBLE_ARROW, HeightRequest = 10d, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, Rotation = 90d },
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.End,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                Margin = new global::Xamarin.Forms.Thickness(10d, 6d),
                HeightRequest = 15d,
                WidthRequest = 15d,
                ClickCommand = new RelayCommand(StringTable.GetString(28921), new global::System.Action(this.UpdateFortPanel2), null, null)
            };

            bottomRightPanel.Children.Add(createButton, 0, 0);
            bottomRightPanel.Children.Add(expandToggle, 0, 0);
            bottomRightPanel.Children.Add(expandButton, 0, 0);
            bottomRightPanel.Children.Add(arrowButton2, 0, 0);
            bottomRightPanel.GestureRecognizers.Add(new global::Xamarin.Forms.TapGestureRecognizer { Command = new RelayCommand(StringTable.GetString(28936), new global::System.Action(this.UpdateFortPanel2), null, null) });

            rootLayout2.Children.Add(bottomLeftPanel, new global::Xamarin.Forms.Rectangle(0d, 1d, global::Xamarin.Forms.AbsoluteLayout.AutoSize, global::Xamarin.Forms.AbsoluteLayout.AutoSize), global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
            rootLayout2.Children.Add(bottomRightPanel, new global::Xamarin.Forms.Rectangle(0d, 1d, global::Xamarin.Forms.AbsoluteLayout.AutoSize, global::Xamarin.Forms.AbsoluteLayout.AutoSize), global::Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
        }
    }
}
