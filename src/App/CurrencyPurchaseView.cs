/*
 * Shows a centered popup that offers to buy one in-game currency. The constructor either leaves at
 * once for Unspecified, or stores the currency and builds the layout. The layout picks a title
 * text and store image for Cubes, Coins or, for any other value, a default pair, and places them
 * above two buttons in a grid. The back button only calls ScheduleLaunchCheck. The purchase button
 * starts OpenStoreAsync, which awaits CheckLaunchAsync, then opens a StorePage and sets it up with
 * the stored currency.
 */
namespace App;

public class CurrencyPurchaseView : Xamarin.Forms.AbsoluteLayout
{
    /// <summary>
    /// Set only by the constructor, and only when the currency is not Unspecified. OpenStoreAsync
    /// reads it, but that method is reachable only through the purchase button, which exists only
    /// once this field has been set.
    /// </summary>
    private Zennorio.Client.Enums.InGameCurrencyEnum currency;
    
    public CurrencyPurchaseView(Zennorio.Client.Enums.InGameCurrencyEnum currency)
    {
        // An Unspecified currency closes the popup right away and builds no layout, so the view stays
        // empty and the currency field keeps its default value.
        if (currency == Zennorio.Client.Enums.InGameCurrencyEnum.Unspecified)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
            return;
        }
        this.currency = currency;
        this.BuildLayout(currency);
    }
    
    /// <summary>
    /// Called once, from the constructor, with the same value just stored in the currency field; it
    /// creates every child of this view.
    /// </summary>
    private void BuildLayout(Zennorio.Client.Enums.InGameCurrencyEnum selected)
    {
        ActionButton purchaseButton = default(ActionButton);
        ActionButton backButton = default(ActionButton);
        this.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background1);
        // Value22 and IMG_STORE_QREDIT are the fallback pair for any currency other than Cubes and
        // Coins; each branch below replaces both together, so the name and the image always match.
        System.String currencyName = SettingsStore.Instance.Value22;
        Zennorio.Client.Enums.ImageEnum currencyImage = Zennorio.Client.Enums.ImageEnum.IMG_STORE_QREDIT;
        if (selected == Zennorio.Client.Enums.InGameCurrencyEnum.Cubes)
        {
            currencyName = SettingsStore.Instance.Text123;
            currencyImage = Zennorio.Client.Enums.ImageEnum.IMG_STORE_CUBES_10;
        }
        else if (selected == Zennorio.Client.Enums.InGameCurrencyEnum.Coins)
        {
            currencyName = SettingsStore.Instance.SettingText672;
            currencyImage = Zennorio.Client.Enums.ImageEnum.IMG_STORE_COIN_3;
        }
        // Four columns and five rows. The outer tracks are one absolute unit each, so content sits
        // in columns 1–2 and rows 1–3, and the two 0.5-star columns split the remaining width
        // evenly.
        Xamarin.Forms.Grid frame = new Xamarin.Forms.Grid {
                BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
                RowSpacing = 10,
                ColumnSpacing = 10,
            };
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(0.5, Xamarin.Forms.GridUnitType.Star),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(0.5, Xamarin.Forms.GridUnitType.Star),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        Xamarin.Forms.Grid grid = frame;
        DividerDecorator.AddDividers(Zennorio.Client.Enums.SkinColors.Primary1, grid);
        // Spans both content columns in row 1; string.Format inserts the currency name chosen
        // above as format argument 0 of Setting24Text3.
        grid.Children.Add(new ThemedLabel {
                    Text = string.Format(SettingsStore.Instance.Setting24Text3, currencyName),
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    NamedFontSize = Xamarin.Forms.NamedSize.Large,
                }, 1, 3, 1, 2);
        // Spans both content columns in row 2, 100 units tall, with a margin of 10 left and right
        // and 20 above and below.
        grid.Children.Add(new CachedImageView(false) {
                    ImageKind = currencyImage,
                    HeightRequest = 100,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Margin = new Xamarin.Forms.Thickness(10, 20),
                }, 1, 3, 2, 3);
        // Width scales with App2.LayoutScale, so a scale of 800 gives 320. End alignment pushes
        // the button to the right edge of column 2, while the back button sits at the left edge of
        // column 1 in the same row.
        purchaseButton = new ActionButton {
                HeightRequest = 50,
                WidthRequest = App2.LayoutScale * 0.4,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4),
                Content = new ThemedLabel {
                    Text = SettingsStore.Instance.Setting22Text3,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    NamedFontSize = Xamarin.Forms.NamedSize.Large,
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Margin = new Xamarin.Forms.Thickness(0, 10),
                },
                ClickCommand = new RelayCommand(StringTable.GetString(5911), new System.Action<System.Object>(this.OnPurchaseClicked), null, null),
            };
        grid.Children.Add(purchaseButton, 2, 3);
        backButton = new ActionButton {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.Start,
                BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                Content = new ThemedLabel {
                    Text = SettingsStore.Instance.CancelText,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    NamedFontSize = Xamarin.Forms.NamedSize.Medium,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    Margin = new Xamarin.Forms.Thickness(20, 0),
                },
                ClickCommand = new RelayCommand(StringTable.GetString(5930), new System.Action<System.Object>(this.OnBackClicked), null, null),
            };
        grid.Children.Add(backButton, 1, 3);
        // The proportional X, Y and width flags center the grid at 90% of this layout's width (360
        // of 400 units), while AutoSize lets the auto rows decide its height.
        base.Children.Add(grid, new Xamarin.Forms.Rectangle(0.5D, 0.5D, 0.9D, Xamarin.Forms.AbsoluteLayout.AutoSize), Xamarin.Forms.AbsoluteLayoutFlags.XProportional | Xamarin.Forms.AbsoluteLayoutFlags.YProportional | Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
    }
    
    /// <summary>
    /// Uses the same ScheduleLaunchCheck call that the constructor makes for Unspecified, and opens
    /// no store page.
    /// </summary>
    private void OnBackClicked(System.Object parameter)
    {
        AppContext.Services.Navigation.ScheduleLaunchCheck();
    }
    
    /// <summary>
    /// The command takes a synchronous Action&lt;object&gt;, so the async store navigation is
    /// handed to SafeTaskRunner.FireAndForget instead of being awaited here; the parameter is
    /// ignored.
    /// </summary>
    private void OnPurchaseClicked(System.Object parameter)
    {
        SafeTaskRunner.FireAndForget(new System.Func<System.Threading.Tasks.Task>(this.OpenStoreAsync), StringTable.GetString(5923), Zennorio.Client.Enums.LogSeverityEnum.Verbose);
    }
    
    private async System.Threading.Tasks.Task OpenStoreAsync()
    {
        // The store page is created only after CheckLaunchAsync completes.
        await AppContext.Services.Navigation.CheckLaunchAsync();
        StorePage storePage = new StorePage();
        AppContext.Services.Navigation.SetContext(storePage);
        // InitializeForCurrency is called after SetContext, so the store page is already on the
        // stack when it is set up for this currency.
        storePage.InitializeForCurrency(this.currency);
    }
}
