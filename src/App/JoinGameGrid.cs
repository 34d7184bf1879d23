/*
 * Builds the join-game screen as a single-column Xamarin.Forms grid and wires its controls to a
 * ShooterGameHud. The constructor stores that hud and then builds the whole layout once. Codename
 * and image are copied from the hud once at build time. GPS, cost, balance, error and
 * button-visibility values come through bindings, so they follow the grid's BindingContext. The
 * four handlers either delegate to the hud (joining) or act on AppContext services and overlay
 * state (reloading, help, leaving).
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public class JoinGameGrid : Grid
    {
        /// <summary>
        /// Read during BuildLayout for the initial GPS text, codename and image URL, and later by
        /// OnOk to start the join.
        /// </summary>
        private ShooterGameHud vm;
        private ActionButton buyTokenButton;
        private ActionButton okButton;

        /// <summary>
        /// vm is assigned before BuildLayout runs because layout reads its properties directly; a
        /// null vm throws a NullReferenceException during construction.
        /// </summary>
        internal JoinGameGrid(ShooterGameHud vm)
        {
            this.vm = vm;
            BuildLayout();
        }

        /// <summary>
        /// Eleven rows are defined (0 to 10). Rows 6, 9 and 10 have equal star weight 2, so they
        /// split the leftover height into thirds. Rows 4 and 5 receive no children.
        /// </summary>
        private void BuildLayout()
        {
            // Row 8 is fixed at this height; for example a ReferenceWidth of 400 gives 100 units,
            // and the image placed there requests 120.
            var imageSize = (App2.ReferenceWidth * 0.25);

            Padding = 10;
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(imageSize, GridUnitType.Absolute) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });

            var backButton = new ActionButton()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40,
                HeightRequest = 30,
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_DOUBLE_ARROW,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5d),
                },
                ClickCommand = new RelayCommand(StringTable.GetString(25960), OnCancel, null, null),
            };
            // The back button, the title label and the help button all share cell (0,0); their
            // horizontal options (Start, centered text, End) keep them apart. The title's 40-unit
            // side margins clear the 40-wide back button.
            Children.Add(backButton, 0, 0);

            // ToUpper is called on the setting value, so that value must be non-null or
            // construction throws.
            Children.Add(new ThemedLabel()
            {
                Text = SettingsStore.Instance.Setting49Value3.ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(40, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            }, 0, 0);

            var helpImage = new ActionButton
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
                    VerticalOptions = LayoutOptions.Center,
                },
                ClickCommand = new RelayCommand(StringTable.GetString(25985), OnHelp, null, null),
            };

            Children.Add(helpImage, 0, 0);

            // These two 1-unit lines sit at the top and bottom of row 1, framing the subtitle
            // label placed in the same cell.
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 10, 0, 0) }, 0, 1);
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 0, 1);

            Children.Add(new ThemedLabel()
            {
                Text = SettingsStore.Instance.Setting50Value3.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 15, 0, 5),
            }, 0, 1);

            // Text is seeded from vm right away. The binding on the next line then updates it from
            // the GpsAccuracyScore property of the grid's BindingContext.
            var gpsLabel = new ThemedLabel()
            {
                Text = vm.GpsAccuracyScore,
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            gpsLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GpsAccuracyScore));
            Children.Add(gpsLabel, 0, 2);

            // No initial text; the label stays empty until the BindingContext supplies
            // GpsTimeScore.
            var statusLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            statusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.GpsTimeScore));
            Children.Add(statusLabel, 0, 3);

            // Row 6 is a star row, so end-aligned text pushes this heading down against the
            // codename row below it.
            Children.Add(new ThemedLabel()
            {
                Text = SettingsStore.Instance.Setting51Value3.ToUpper(),
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 0, 5),
            }, 0, 6);

            // Set once from vm with no binding, so later changes to JoinGameCodename are not
            // reflected.
            Children.Add(new ThemedLabel()
            {
                Text = vm.JoinGameCodename,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                NamedFontSize = NamedSize.Large,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            }, 0, 7);

            // Also set once from vm; the image URL is not bound.
            Children.Add(new CachedImageView(false)
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = imageSize + 20,
                ImageUri = vm.JoinGameImageUrl,
                Margin = new Thickness(10d),
            }, 0, 8);

            // Nested two-row grid with equal halves: the cost text is bottom-aligned in the top
            // half and the balance text top-aligned in the bottom half, so they meet at the
            // middle.
            var costLayout = new Grid();
            costLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            costLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            costLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            var costLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Large,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            costLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.StatusText1));
            costLayout.Children.Add(costLabel, 0, 0);

            var balanceLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Large,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            balanceLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.StatusText2));
            costLayout.Children.Add(balanceLabel, 0, 1);

            var alertLabel = new ThemedLabel()
            {
                NamedFontSize = NamedSize.Medium,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                ForegroundTheme = SkinColors.Alert1,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            alertLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.JoinError));
            // The arguments left 0, right 1, top 0, bottom 2 make the error label span both rows,
            // overlaying the cost and balance labels rather than taking a row of its own.
            costLayout.Children.Add(alertLabel, 0, 1, 0, 2);
            Children.Add(costLayout, 0, 9);

            buyTokenButton = new ActionButton()
            {
                Content = SettingsStore.Instance.Setting57Text,
                ClickCommand = new RelayCommand(StringTable.GetString(25964), OnBalance, null, null),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            // Visibility binds to a property whose name comes from the string table rather than
            // from PropertyNames.NameOf.
            buyTokenButton.SetBinding(IsVisibleProperty, StringTable.GetString(25957));
            Children.Add(buyTokenButton, 0, 10);

            okButton = new ActionButton()
            {
                Content = SettingsStore.Instance.Setting42Value3,
                ClickCommand = new RelayCommand(StringTable.GetString(25991), OnOk, null, null),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            okButton.SetBinding(IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowStartButton));
            // Shares cell (0,10) with the buy-token button; only their visibility bindings keep
            // them from drawing over each other.
            Children.Add(okButton, 0, 10);
        }

        /// <summary>
        /// Ignores the command parameter and asks navigation to reload the current screen.
        /// </summary>
        private void OnBalance(object parameter)
        {
            AppContext.Services.Navigation.ReloadScreen();
        }

        /// <summary>
        /// The join itself, including any error that fills JoinError, is handled by the hud.
        /// </summary>
        private void OnOk(object parameter)
        {
            vm.JoinGame();
        }

        /// <summary>
        /// Only raises the overlay's ShowHelp flag; whatever reads that flag is responsible for
        /// showing the help.
        /// </summary>
        private void OnHelp(object parameter)
        {
            AppContext.GameState.Overlay.ShowHelp = true;
        }

        /// <summary>
        /// Leaves the screen by scheduling a navigation launch check rather than by popping a page
        /// directly.
        /// </summary>
        private void OnCancel(object parameter)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }
    }
}
