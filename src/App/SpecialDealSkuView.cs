/*
 * Builds a store tile for a special-deal Sku: a best-value banner, the display name, an image and
 * a price button, all placed in the central column of one grid. Unlike the quantity tile it has no
 * quantity or savings rows, so the button sits directly under the image. The banner's visibility
 * is bound to the Sku's IsSpecialDeal flag through the BindingContext. The name and price are
 * copied once, at construction.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public class SpecialDealSkuView : Grid
    {
        private Sku Sku { get; set; }

        public SpecialDealSkuView(Sku sku, ImageEnum image)
        {        
            Sku = sku;

            BindingContext = sku;

			// The name label is built before the rows are defined and is added only after they
			// exist. Its text is read from the Sku once and does not update afterwards.
			var label = new ThemedLabel
			{
				Text = sku.DisplayName,
                FontSize = 35,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 10)
			};

			#region Main Grid

			ColumnSpacing = 0;
			RowSpacing = 0;
            Margin = new Thickness(5, 10);

            // Seven rows: one-unit frame rows at 0 and 6, the banner at 1, the name at 2, a fixed
            // 60-unit image row at 3, the button at 4, and a 5-unit spacer at 5 before the bottom
            // frame.
            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) },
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

            var bestValueLabel = new ThemedLabel
            {
                Text = SettingsStore.Strings.BestValueLabel,
                NamedFontSize = NamedSize.Large,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                BackgroundTheme = SkinColors.Alert2,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Visibility follows IsSpecialDeal on the Sku set as BindingContext above; this is the
            // only value in the tile that is bound rather than copied.
            bestValueLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<Sku>(x => x.IsSpecialDeal));

            var mainImage = new CachedImageView(false)
            {
                ImageKind = image,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50,
                Margin = new Thickness(0, 0, 0, 10)
            };

            Children.Add(bestValueLabel, 1, 1);
            Children.Add(label, 1, 2);
            Children.Add(mainImage, 1, 3);

            #endregion

            #region buy button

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


            Children.Add(button, 1, 4);
            #endregion

            // Runs when the button is pressed and starts the purchase with the payment provider id
            // that arrived as the command parameter.
            void OnBuyClick(object attr)
			{
				AppContext.GameState.Store.BeginPurchase(attr.ToString());
			}
		}
    }
}
