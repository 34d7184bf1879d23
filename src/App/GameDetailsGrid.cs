/*
 * Builds a game-over details panel as a Xamarin.Forms Grid whose own visibility and many child
 * values are bound to the ShooterGameHud passed in. The constructor lays out three outer rows: a
 * header with a navigation button, a title and a help button; a subtitle between two thin lines;
 * and a scrolling content grid that takes the remaining height. The content grid sets the player's
 * data from AppContext.GameState.Hud beside the overlay's join-game data, then shows per-stat
 * values and pass/fail icon pairs built by ChooseOnHudButton. Text from SettingsStore and the HUD
 * is copied once at construction, while bound values are resolved through the overlay as the
 * binding context.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App {
    public class GameDetailsGrid : Grid {
        /// <summary>
        /// Kept so ChooseOnHudButton can set each check icon's BindingContext explicitly.
        /// </summary>
        private readonly ShooterGameHud overlay;

        public GameDetailsGrid(ShooterGameHud overlay) {
            // Must be assigned before the ChooseOnHudButton calls further down, because they read
            // this field.
            this.overlay = overlay;

            // Child bindings below that name overlay properties, such as ShowGameOver,
            // SyncProtectionPassed and GoPassedDistanceCheck, resolve against this context.
            // contentGrid and its children inherit it through the ScrollView.
            BindingContext = overlay;
            // The whole panel, including every child, is hidden unless ShowGameOver on the overlay
            // is true. The binding resolves against the context set just above.
            this.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowGameOver));
            // Codename and ImageUrl are read from this snapshot and assigned, not bound, so later
            // changes to GameState.Hud do not update the panel.
            PlayerState hud = AppContext.GameState.Hud;

            // Both portrait images request this height plus 20. For example, a ReferenceWidth of
            // 400 gives 100, so each image asks for 120.
            double imageHeight = App2.ReferenceWidth * 0.25;
            Padding = 10;
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            // Two equal star columns around a fixed 20-unit gap. With a width of 400 and padding
            // of 10 on each side, 380 remains; subtracting the gap leaves 360, so each half gets
            // 180.
            ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition {
                    Width = new GridLength(1, GridUnitType.Star),
                },
                new ColumnDefinition {
                    Width = new GridLength(20, GridUnitType.Absolute),
                },
                new ColumnDefinition {
                    Width = new GridLength(1, GridUnitType.Star),
                },
            };
            // The header and divider rows size to their content, and the star row gives everything
            // left to the scroll view.
            RowDefinitions = new RowDefinitionCollection {
                new RowDefinition {
                    Height = GridLength.Auto,
                },
                new RowDefinition {
                    Height = GridLength.Auto,
                },
                new RowDefinition {
                    Height = new GridLength(1, GridUnitType.Star),
                },
            };

            // Sits at the top-left of a cell spanning all three columns. Clicking it asks the
            // navigation service to schedule a launch check, and the command's first argument is a
            // string-table entry.
            ActionButton overlayDoubleArrow = new ActionButton {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40,
                HeightRequest = 30,
                Content = new CachedImageView(false) {
                    ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5),
                },
                ClickCommand = new RelayCommand(StringTable.GetString(26543), _ => { AppContext.Services.Navigation.ScheduleLaunchCheck(); }, null, null),
            };

            // The four-number overload takes left, right, top and bottom, where right and bottom
            // are exclusive, so 0, 3, 0, 1 spans all columns of row 0.
            Children.Add(overlayDoubleArrow, 0, 3, 0, 1);

            // The 40-unit horizontal margin matches the 40-wide button on the left, so the
            // centered title does not run under either header button.
            ThemedLabel infoText = new ThemedLabel {
                Text = SettingsStore.Instance.Setting45Value3.ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(40, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            // Shares row 0 with the arrow button. Because it is added later, it is drawn above
            // that button wherever they overlap.
            Children.Add(infoText, 0, 3, 0, 1);

            // Shows the help icon. Its command sets ShowHelp on AppContext.GameState.Overlay,
            // which is reached through global state rather than through the overlay field.
            ActionButton closeButton = new ActionButton {
                BordersVisible = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 30,
                HeightRequest = 30,
                Content = new CachedImageView(false) {
                    ImageKind = ImageEnum.ICN_HELP,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                },
                ClickCommand = new RelayCommand(StringTable.GetString(26492), _ => { AppContext.GameState.Overlay.ShowHelp = true; }, null, null),
            };

            // The two-number overload takes column and row, so this is column 2 of row 0. End
            // alignment pins the button to the right edge.
            Children.Add(closeButton, 2, 0);
            // This line and the next frame row 1 with 1-unit rules at its top and bottom. The row
            // is Auto-sized, so its height comes from the subtitle label and that label's 15/5
            // margins.
            Children.Add(new BoxView {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 0),
            }, 0, 3, 1, 2);
            Children.Add(new BoxView {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.End,
            }, 0, 3, 1, 2);
            // Spans row 1 between the two rules. Its text is read from settings once and
            // upper-cased.
            Children.Add(new ThemedLabel {
                Text = SettingsStore.Instance.Setting50Value3.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 15, 0, 5),
            }, 0, 3, 1, 2);

            // Five columns: two star halves around a 30/20/30 center strip. Pass/fail icons go in
            // columns 1 and 3, and column 2 is the gap. Rows 0–10 size to content, and row 11 is a
            // star filler.
            Grid contentGrid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition {
                        Width = new GridLength(1, GridUnitType.Star),
                    },
                    new ColumnDefinition {
                        Width = new GridLength(30, GridUnitType.Absolute),
                    },
                    new ColumnDefinition {
                        Width = new GridLength(20, GridUnitType.Absolute),
                    },
                    new ColumnDefinition {
                        Width = new GridLength(30, GridUnitType.Absolute),
                    },
                    new ColumnDefinition {
                        Width = new GridLength(1, GridUnitType.Star),
                    },
                },
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = GridLength.Auto,
                    },
                    new RowDefinition {
                        Height = new GridLength(1, GridUnitType.Star),
                    },
                },
            };

            // Spans columns 0 and 1, so the player's codename is centered over the left half plus
            // its icon column.
            contentGrid.Children.Add(new ThemedLabel {
                Text = hud.Codename,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 0, 2, 0, 1);
            // The player's portrait sits under the codename in the same two columns.
            CachedImageView HudImageView = new CachedImageView(false) {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = imageHeight + 20,
                ImageUri = hud.ImageUrl,
                Margin = new Thickness(10, 0),
            };
            contentGrid.Children.Add(HudImageView, 0, 2, 1, 2);

            // This is the mirror of the player's header in columns 3 and 4. The value is read from
            // the overlay once, not bound.
            contentGrid.Children.Add(new ThemedLabel {
                Text = overlay.JoinGameCodename,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 3, 5, 0, 1);
            // The join-game portrait, which mirrors the player's portrait on the right side.
            CachedImageView codenameImage = new CachedImageView(false) {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = imageHeight + 20,
                ImageUri = overlay.JoinGameImageUrl,
                Margin = new Thickness(10, 0),
            };

            contentGrid.Children.Add(codenameImage, 3, 5, 1, 2);

            // Both status labels open with the same Setting49 line. This one adds Setting57 in the
            // Success color, and the next adds Setting54 in Alert1.
            ThemedLabel SignInNotVisibleLabel = new ThemedLabel {
                Text = SettingsStore.Instance.Setting49Value3 + "\n" + SettingsStore.Instance.Setting57Value3,
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Success,
                NamedFontSize = NamedSize.Large,
            };

            ThemedLabel SignInVisibleLabel = new ThemedLabel {
                Text = SettingsStore.Instance.Setting49Value3 + "\n" + SettingsStore.Instance.Setting54Value3,
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Alert1,
                NamedFontSize = NamedSize.Large,
            };

            // Both status labels share row 2 and read SyncProtectionPassed. Only the second one
            // goes through BindingConverter, so each label's visibility is tied to a different
            // form of the same value.
            SignInNotVisibleLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.SyncProtectionPassed));
            SignInVisibleLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.SyncProtectionPassed), BindingMode.OneWay, new BindingConverter());

            // Both labels fill the full width of row 2 in the same cell.
            contentGrid.Children.Add(SignInNotVisibleLabel, 0, 5, 2, 3);
            contentGrid.Children.Add(SignInVisibleLabel, 0, 5, 2, 3);

            // Starts at column 2, so it sits to the right of the icon pair that ChooseOnHudButton
            // places in column 1 of row 3.
            contentGrid.Children.Add(new ThemedLabel {
                Text = SettingsStore.Instance.Value39,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
            }, 2, 5, 3, 4);
            // The icon pair in column 1 of row 3 tracks GoPassedDistanceCheck. The label on row 4
            // is shown through the same property passed through BindingConverter.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPassedDistanceCheck), 1, 3);
            // Spans the full width of row 4, below the distance row.
            ThemedLabel chooseHudLabel = new ThemedLabel {
                HorizontalTextAlignment = TextAlignment.Center,
            };
            // The label shows why the distance check failed.
            chooseHudLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoDistFailedReason));
            chooseHudLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPassedDistanceCheck), BindingMode.Default, new BindingConverter());
            contentGrid.Children.Add(chooseHudLabel, 0, 5, 4, 5);

            // Header for rows 6; rows 7 and 9 head rows 8 and 10 the same way.
            contentGrid.Children.Add(new ThemedLabel {
                Text = SettingsStore.Instance.SettingValue61,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 0, 5, 5, 6);
            // In each stat row, the player's value is end-aligned in column 0 next to its icon in
            // column 1. The partner's value sits in column 4 after its icon in column 3, so the
            // values mirror around the center gap.
            ThemedLabel chooseOnMapLabel = new ThemedLabel {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
            };
            chooseOnMapLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMeLevel));

            // Column 0, row 6.
            contentGrid.Children.Add(chooseOnMapLabel, 0, 6);
            // Player level check icons, placed in column 1 of row 6.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMePassedLevelCheck), 1, 6);

            ThemedLabel chooseOnSignInCSRLabel = new ThemedLabel {
                VerticalTextAlignment = TextAlignment.Center,
            };
            // Left at the default horizontal alignment, so the partner's value hugs its icon
            // column.
            chooseOnSignInCSRLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerLevel));
            contentGrid.Children.Add(chooseOnSignInCSRLabel, 4, 6);
            // Partner level check icons, placed in column 3 of row 6.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerPassedLevelCheck), 3, 6);

            // Header for the damage comparison on row 8.
            contentGrid.Children.Add(new ThemedLabel {
                Text = SettingsStore.Instance.Setting59Value3,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 0, 5, 7, 8);
            // The player's damage value, end-aligned toward its icon column.
            ThemedLabel chooseOnHudLabel = new ThemedLabel {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
            };
            chooseOnHudLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMeDamage));
            contentGrid.Children.Add(chooseOnHudLabel, 0, 8);
            // Player damage check icons, placed in column 1 of row 8.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMePassedDamageCheck), 1, 8);

            ThemedLabel chooseOnSignInLabel = new ThemedLabel {
                VerticalTextAlignment = TextAlignment.Center,
            };
            chooseOnSignInLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerDamage));
            contentGrid.Children.Add(chooseOnSignInLabel, 4, 8);
            // Partner damage check icons, placed in column 3 of row 8.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerPassedDamageCheck), 3, 8);

            // Header for the shield comparison on row 10.
            contentGrid.Children.Add(new ThemedLabel {
                Text = SettingsStore.Instance.Setting61Value3,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 0, 5, 9, 10);
            ThemedLabel chooseSRLabel = new ThemedLabel {
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The player's shield value. Its icons are bound to GoMePassedStarCheck.
            chooseSRLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMeShield));
            contentGrid.Children.Add(chooseSRLabel, 0, 10);
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoMePassedStarCheck), 1, 10);

            ThemedLabel chooseOnSignInSRLabel = new ThemedLabel {
                VerticalTextAlignment = TextAlignment.Center,
            };
            chooseOnSignInSRLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerShield));
            contentGrid.Children.Add(chooseOnSignInSRLabel, 4, 10);
            // Partner shield check icons, placed in column 3 of row 10.
            ChooseOnHudButton(contentGrid, PropertyNames.NameOf<ShooterGameHud>(x => x.GoPartnerPassedStarCheck), 3, 10);

            // The eleven content rows can be taller than the outer star row, so vertical scrolling
            // keeps the lower stat rows reachable.
            ScrollView scrollview = new ScrollView {
                Content = contentGrid,
                Orientation = ScrollOrientation.Vertical,
            };
            // Placed in the outer star row, spanning all three columns below the divider.
            Children.Add(scrollview, 0, 3, 2, 3);
        }

        /// <summary>
        /// Puts a check icon and a cancel icon in the same cell, both bound to propertyName. The
        /// cancel icon goes through BindingConverter, so the check icon follows the raw value and
        /// the cancel icon follows the converted one. Callers pass the name of one of overlay's
        /// pass/fail properties, which is used as the binding path.
        /// </summary>
        void ChooseOnHudButton(Grid grid, string propertyName, int column, int row) {
            // Both icons are 20 high and centered, so they fit inside the 30-wide icon columns of
            // the content grid.
            CachedImageView checkImage = new CachedImageView(false) {
                ImageKind = ImageEnum.BTN_CONFIRM,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
            };
            CachedImageView cancelImage = new CachedImageView(false) {
                ImageKind = ImageEnum.BTN_CANCEL,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
            };
            // The path is a plain string, so a wrong name fails only at run time. Callers build it
            // with NameOf lambdas to keep it tied to real members.
            checkImage.SetBinding(IsVisibleProperty, propertyName);
            // Uses the same path as the check icon, but the value passes through BindingConverter,
            // so which icon appears depends on both forms of the value.
            cancelImage.SetBinding(IsVisibleProperty, propertyName, BindingMode.Default, new BindingConverter());
            // Only the check icon gets an explicit context. The cancel icon inherits its context
            // from the grid it is added to, which here traces back to the overlay through
            // contentGrid and the ScrollView.
            checkImage.BindingContext = overlay;
            // Both icons occupy one cell. The cancel icon, added second, is drawn on top if both
            // are visible at once.
            grid.Children.Add(checkImage, column, row);
            grid.Children.Add(cancelImage, column, row);
        }
    }
}
