/*
 * Builds a store tile for a quantity-based Sku inside one grid: a best-value banner, the display
 * name, an image, the quantity text, an optional savings line and a price button. The Sku is set
 * as the BindingContext, but only the banner's visibility is bound to it. Every other text is
 * copied from the Sku once, at construction. Pressing the button passes the Sku's payment provider
 * id, as the command parameter, to the local OnBuyClick, which starts the purchase in the game
 * store.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public class QuantitySkuView : Grid
    {
        private Sku Sku { get; set; }

        public QuantitySkuView(Sku sku, ImageEnum image)
        {
            Sku = sku;

            // Setting the binding context here lets the banner's IsVisible binding resolve against
            // this Sku once the banner joins the grid, because children inherit the grid's
            // context.
            BindingContext = sku;

            #region Main Grid

            RowSpacing = 0;
            ColumnSpacing = 0;
            this.Margin = new Thickness(5, 10);

            // Rows 0 and 8 and columns 0 and 2 are one unit thick and hold no content, framing
            // column 1, where every child goes. An Auto row left empty, such as row 5 when there
            // is no saving, collapses to zero height.
            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) },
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

            DividerDecorator.AddDividers(SkinColors.Primary1, this);

            // inner top label
            var bestValueLabel = new ThemedLabel
            {
                Text = SettingsStore.Strings.BestValueLabel,
                NamedFontSize = NamedSize.Large,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                BackgroundTheme = SkinColors.Alert2,
                HorizontalTextAlignment = TextAlignment.Center
            };

            bestValueLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<Sku>(x => x.IsSpecialDeal));

            Children.Add(bestValueLabel, 1, 1);

			var label = new ThemedLabel
			{
				Text = sku.DisplayName,
                FontSize = 35,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 10)
            };

            Children.Add(label, 1, 2);

            var mainImage = new CachedImageView(false)
            {
                ImageKind = image,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50,
            };

            Children.Add(mainImage, 1, 3);

            var quantityLabel = new ThemedLabel
            {
                Text = sku.QuantityAndLabel,
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 3)
            };

            Children.Add(quantityLabel, 1, 4);

            #endregion

            #region sku Savings

            // The depot price is rounded to a whole number, with midpoints going to the even
            // neighbour, then multiplied by 4 and converted to int. For example, 9.6 rounds to 10,
            // which gives 40.
            int DepotPriceZUS = Convert.ToInt32(Math.Round(Sku.DepotPriceUSD, 0) * 4);

            // Only a positive difference is shown as a saving. With 40 from the line above and a
            // Quantity of 30, the saving is 10; a zero or negative result adds no label, so row 5
            // stays empty.
            var savingUSD = DepotPriceZUS - sku.Quantity;

            if (savingUSD > 0)
            {
                Children.Add(new ThemedLabel { Text = string.Format(SettingsStore.Strings.StoreSku051, savingUSD), HorizontalTextAlignment = TextAlignment.Center }, 1, 5);
            }
            #endregion

            #region buy button

            // The command parameter carries the Sku's payment provider id, and RelayCommand hands
            // it to OnBuyClick as its argument, so the handler does not need the Sku itself.
            var button = new ActionButton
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

            Children.Add(button, 1, 6);
            #endregion

            // Local function called by the button's command; it turns the parameter into a string
            // id and starts the purchase in the store of the shared game state.
            void OnBuyClick(object attr)
			{
				AppContext.GameState.Store.BeginPurchase(attr.ToString());
			}
		}
    }
}
