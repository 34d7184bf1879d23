/*
 * Builds the pre-battle join screen as a Xamarin.Forms Grid: a title row with a help button, a
 * ruled subtitle row, and a scrolling inner grid. The inner grid shows the game held in
 * AppContext.GameState.Hud in the left column and the hud's JoinGame values in the right. Most
 * labels get their text or visibility through bindings to ShooterGameHud properties. These resolve
 * once the constructor sets BindingContext to that hud at its end, and nested children inherit it.
 * The page is visible only while the hud's IsPreBattle is true, and the two bottom buttons hide
 * themselves before handing off to the hud.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public class JoinGamePage : Grid
    {
        /// <summary>
        /// Used both as the height of inner row 3 and as each image's HeightRequest, so both images
        /// fill that fixed row.
        /// </summary>
        const int GAME_IMG_SIZE = 75;
        /// <summary>
        /// Serves as the binding context for every bound label and receives the abort and leave
        /// calls.
        /// </summary>
        private ShooterGameHud hud;
        /// <summary>
        /// Both buttons are kept as fields so the command handlers can hide them.
        /// </summary>
        private ActionButton cancelButton;
        private ActionButton confirmButton;

        public JoinGamePage(ShooterGameHud shooterGameHud)
        {
            hud = shooterGameHud;
            // Read from the global game state rather than from the hud argument, and feeds only
            // the left column's codename and image.
            var joinGame = AppContext.GameState.Hud;

            Padding = 10;
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            // Two equal star columns with a 20-unit gutter; the inner grid repeats this pattern so
            // its left and right values line up under the header.
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(20) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };
            // The header and subtitle rows size to their content, and the star row gives all
            // remaining height to the scroll view.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            };

            var checkingName = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting49Value3.ToUpper().ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(40, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // In this Add overload the right and bottom bounds are exclusive, so 0, 3, 0, 1 spans
            // columns 0 to 2 of row 0.
            Children.Add(checkingName, 0, 3, 0, 1);

            var helpButton = new ActionButton
            {
                BordersVisible = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 30,
                HeightRequest = 30,
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_HELP,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                },
                ClickCommand = new RelayCommand(StringTable.GetString(25617), ShowHelp, null, null)
            };
            // Shares the title's cell at the right edge; the title's 40-unit side margin is wider
            // than this 30-unit button, so the label's area stays clear of it.
            Children.Add(helpButton, 2, 0);

            // Two 1-unit rules share row 1: this one sits at the top after a 10-unit margin, and
            // the next sits at the bottom, framing the subtitle label added to the same cell.
            Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 10, 0, 0)}, 0, 3, 1, 2);
            Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End}, 0, 3, 1, 2);
            // The 15 top and 5 bottom margins make up part of row 1's auto height, which sets the
            // gap between the two rules.
            Children.Add(new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingText234.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 15, 0, 5)
            }, 0, 3, 1, 2);

            // Inner rows: 0 holds the status, 1 the detail, 2 the codenames, 3 the images, 4 and 6
            // the headers, 5, 7 and 8 the paired values, and 9 the buttons.
            Grid theGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GAME_IMG_SIZE },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
            };

            var successLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting57Value3,
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Success,
                NamedFontSize = NamedSize.Large
            };
            var errorLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Alert1,
                NamedFontSize = NamedSize.Large
            };
            // The success and error labels occupy the same cell. Success visibility binds
            // PrecheckDistancePassed directly, while error visibility binds the same property
            // through BindingConverter.
            successLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckDistancePassed));
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckDistancePassed), BindingMode.OneWay, new BindingConverter());
            // The error text also passes through a BindingConverter instead of binding
            // PrecheckDistanceCheckStatus directly.
            errorLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckDistanceCheckStatus), BindingMode.OneWay, new BindingConverter());
            theGrid.Children.Add(successLabel, 0, 3, 0, 1);
            theGrid.Children.Add(errorLabel, 0, 3, 0, 1);

            var detailLabel = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            // The detail label's visibility uses the same converted PrecheckDistancePassed binding
            // as the error label.
            detailLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckSeparateByMetersText));
            detailLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckDistancePassed), BindingMode.OneWay, new BindingConverter());
            theGrid.Children.Add(detailLabel, 0, 3, 1, 2);

            // In the two-number Add overload the values are column then row, so this label sits in
            // column 0 of row 2.
            theGrid.Children.Add(new ThemedLabel
            {
                Text = joinGame.Codename,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            }, 0, 2);
            theGrid.Children.Add(new CachedImageView(false) {HorizontalOptions = LayoutOptions.Center, HeightRequest = GAME_IMG_SIZE, ImageUri = joinGame.ImageUrl}, 0, 3);
            // The right column takes its codename and image from the hud's JoinGame properties.
            theGrid.Children.Add(new ThemedLabel
            {
                Text = hud.JoinGameCodename,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            }, 2, 2);
            theGrid.Children.Add(new CachedImageView(false) {HorizontalOptions = LayoutOptions.Center, HeightRequest = GAME_IMG_SIZE, ImageUri = hud.JoinGameImageUrl}, 2, 3);
            // This header spans all three columns of row 4, above the accuracy pair in row 5.
            theGrid.Children.Add(new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting55Value3,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large
            }, 0, 3, 4, 5);

            var playerDetail1Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            // Left-column labels bind the hud's My texts and right-column labels bind its Join
            // texts, pairing the values row by row.
            playerDetail1Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckMyAccuracyText));
            theGrid.Children.Add(playerDetail1Label, 0, 5);
            var gameDetail1Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            gameDetail1Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckJoinAccuracyText));
            theGrid.Children.Add(gameDetail1Label, 2, 5);

            theGrid.Children.Add(new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting56Value3,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large
            }, 0, 3, 6, 7);

            var playerDetail2Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            // Rows 7 and 8 hold two latency pairs under the single header in row 6.
            playerDetail2Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckMyLatencyText));
            theGrid.Children.Add(playerDetail2Label, 0, 7);
            var gameDetail2Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            gameDetail2Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckJoinLatencyText));
            theGrid.Children.Add(gameDetail2Label, 2, 7);
            var playerDetail3Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            playerDetail3Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckMyLatencySecText));
            theGrid.Children.Add(playerDetail3Label, 0, 8);
            var gameDetail3Label = new ThemedLabel { HorizontalTextAlignment = TextAlignment.Center };
            gameDetail3Label.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckJoinLatencySecText));
            theGrid.Children.Add(gameDetail3Label, 2, 8);

            confirmButton = new ActionButton
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.Setting42Value3.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(25768), LeaveGame, null, null),
                Margin = new Thickness(0, 10, 0, 20),
                VerticalOptions = LayoutOptions.End,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4)
            };

            // Placed in column 2 of row 9, the last inner row, with End alignment and a bottom
            // margin.
            theGrid.Children.Add(confirmButton, 2, 9);

            var cancelButtonText = new ThemedLabel
            {
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(15, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The cancel button's text comes from a binding, so the hud can change its wording
            // without this page.
            cancelButtonText.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PrecheckAbortButtonText));
            cancelButton = new ActionButton
            {
                HeightRequest = 30,
                Content = cancelButtonText,
                ClickCommand = new RelayCommand(StringTable.GetString(25885), AbortGame, null, null),
                Margin = new Thickness(0, 10, 0, 20),
                VerticalOptions = LayoutOptions.End
            };
            theGrid.Children.Add(cancelButton, 0, 9);

            // The scroll view fills the outer star row, so the inner grid scrolls when it is
            // taller than the space left under the header.
            Children.Add(new ScrollView { Content = theGrid, Orientation = ScrollOrientation.Vertical }, 0, 3, 2, 3);


            // Set after all children are added; the bindings on theGrid's labels resolve through
            // inheritance from here, including through the ScrollView.
            BindingContext = hud;

            // Ties the whole page's visibility to the hud, so it appears and disappears without
            // other calls.
            this.SetBinding(IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.IsPreBattle));
        }

        /// <summary>
        /// The command parameter is ignored; the method only raises a flag on the global overlay
        /// state.
        /// </summary>
        private void ShowHelp(object obj)
        {
            AppContext.GameState.Overlay.ShowHelp = true;
        }

        void AbortGame(object nullObject)
        {
            // Both buttons are hidden before the hud call, so neither can be tapped again while
            // the request is handled. Nothing in this class makes them visible again.
            confirmButton.IsVisible = false;
            cancelButton.IsVisible = false;
            hud.BeginAbort();
        }

        void LeaveGame(object nullObject)
        {
            // Hides both buttons in the same order as AbortGame before calling the hud's
            // LeaveGame.
            confirmButton.IsVisible = false;
            cancelButton.IsVisible = false;
            hud.LeaveGame();
        }
    }
}
