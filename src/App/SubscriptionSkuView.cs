/*
 * Builds the store's subscription tile: a title over a coloured block, an image, two description
 * lines and a bottom area whose content depends on the player's subscription state. That state is
 * read once, while the constructor runs. A subscriber sees the active price and an
 * already-subscribed note. A player blocked because another player holds a subscription on the
 * same Google Play account sees a cannot-buy message, and anyone else gets a price button. The
 * button passes the Sku's payment provider id to OnBuyClick, which opens a purchase view on
 * Android and starts the purchase directly elsewhere.
 */
namespace App
{
    using Zennorio.Client.Enums;
    using Zennorio.Client.Models.Svc;
    using System;
    using Xamarin.Forms;

    public class SubscriptionSkuView : Grid
    {
        private Sku Sku { get; set; }

        public SubscriptionSkuView(Sku sku, ImageEnum image)
        {
            Sku = sku;

            BindingContext = sku;

            // The title text comes from the localized strings rather than the Sku, and it
            // word-wraps, so its Auto row grows with the length of the text.
            var title = new ThemedLabel
            {
                Text = SettingsStore.Strings.StoreUnlockDozensBadgeEffectsMore,
                FontSize = 35,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 20),
                LineBreakMode = LineBreakMode.WordWrap
            };

            ColumnSpacing = 0;
            RowSpacing = 0;
            this.Margin = new Thickness(5, 10);

            #region Main Grid

            // Eleven rows: frame rows at 0 and 10, the title at 1, an empty Auto row at 2, the
            // image at 3 in a fixed 60 units, the descriptions at 4 and 5, the active-price line
            // at 6, and the button or a message at 8, then a 5-unit spacer. Rows 2 and 7 receive
            // no child and collapse.
            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
            };

            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
            };

            // The BoxView and the title share cell (1,1). The title is added later, so it is drawn
            // over the coloured box, which acts as its background.
            Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1) }, 1, 1);

            var paidDescription = new ThemedLabel
            {
                Text = SettingsStore.Strings.ShopSubscriptionPaidDescription,
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 3)
            };

            var mainImage = new CachedImageView(false)
            {
                ImageKind = image,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0)
            };

            var label = new ThemedLabel
            {
                Text = SettingsStore.Strings.SubscriptionRenewsEveryMonth,
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 3)
            };

            Children.Add(title, 1, 1);
            Children.Add(mainImage, 1, 3);
            Children.Add(paidDescription, 1, 4);
            Children.Add(label, 1, 5);

            #endregion

            #region buy button

            // Only one of the three branches runs, and the choice is made only here, so a change
            // in subscription state after construction does not show until a new tile is built.
            if (AppContext.GameState.Hud.IsSubscriber)
            {
                // Only the subscriber branch fills row 6; in the other branches that Auto row
                // stays empty and collapses.
                Children.Add(new ThemedLabel { Text = string.Format(SettingsStore.Strings.SubscriptionActivePriceFormat, sku.LocalizedPriceTextWithFailover), HorizontalTextAlignment = TextAlignment.Center }, 1, 6);
                Children.Add(new ThemedLabel { Text = SettingsStore.Strings.PlayerIsAlreadySubscribed, HorizontalTextAlignment = TextAlignment.Center }, 1, 8);
            }
            else if(AppContext.GameState.Store.AnotherPlayersHasSubscriptionOnSameGooglePlayAccount)
            {
                Children.Add(new ThemedLabel { Text = SettingsStore.Strings.StoreSkuCantBeBought, HorizontalTextAlignment = TextAlignment.Center }, 1, 8);
            }
            else
            {
                var buyButton = new ActionButton
                {
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = App2.LayoutScale / 2,
                    BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                    OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                    CommandParameter = sku.PaymentProviderSkuId,
                    Content = new ThemedLabel
                    {
                        Text = sku.LocalizedPriceTextWithFailover,
                        VerticalOptions = LayoutOptions.Center,
                        NamedFontSize = NamedSize.Large,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center
                    },
                    ClickCommand = new RelayCommand("ClickButton", (x) => OnBuyClick(x), null, null),
                };

                Children.Add(buyButton, 1, 8);
            }

            DividerDecorator.AddDividers(SkinColors.Primary1, this);

            #endregion

            // On Android the id string goes into a separate SkuPurchaseView, which is set as the
            // navigation context. Other platforms call BeginPurchase with the same id.
            void OnBuyClick(object attr)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    AppContext.Services.Navigation.SetContext(new SkuPurchaseView(attr.ToString()));
                }
                else
                {
                    AppContext.GameState.Store.BeginPurchase(attr.ToString());
                }
            }
        }
    }
}
