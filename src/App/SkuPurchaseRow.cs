/*
 * Shows one store offer as a grid bound to a Sku: a banner shown only for special deals, the
 * quantity text, an image, and a button that shows the cube cost. The grid's binding context is
 * the sku, so each child binding below reads its value from that sku's properties. Pressing the
 * button passes the cost to OnPurchaseClicked. That method either exchanges at once or opens a
 * confirm dialog, whose callback, held in a PurchaseContext, runs the exchange only when the user
 * confirms.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public class SkuPurchaseRow : Grid
    {
        private Sku currentSku;

        public SkuPurchaseRow(Sku sku)
        {
            currentSku = sku;

            var titleLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting17Text3,
                NamedFontSize = NamedSize.Large,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                BackgroundTheme = SkinColors.Alert2,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The banner is shown only while IsSpecialDeal is true. The path is resolved against
            // the BindingContext that is set at the end of the constructor.
            titleLabel.SetBinding(IsVisibleProperty, PropertyNames.NameOf<Sku>(p => p.IsSpecialDeal));
            // Arguments are column then row. Every view sits in the star-sized middle column,
            // between the 1-unit edge columns.
            Children.Add(titleLabel, 1, 1);

            base.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.IMG_STORE_QREDIT,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 50.0,
                Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
            }, 1, 3);

            var quantityLabel = new ThemedLabel()
            {
                FontSize = 35.0,
                FontAttributes = FontAttributes.Bold,
                ForegroundTheme = SkinColors.Foreground1,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0.0, 10.0)
            };
            // Quantity text and label come from a single sku property, so no formatting is done
            // here.
            quantityLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<Sku>(p => p.QuantityAndLabel));
            Children.Add(quantityLabel, 1, 2);

            var costLabel = new ThemedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                NamedFontSize = NamedSize.Large,
                FontAttributes = FontAttributes.Bold,
            };
            costLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<Sku>(p => p.CubeCost));

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CachedImageView(false)
                    {
                        ImageKind = ImageEnum.ICN_CUBE_SM,
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 25.0
                    },
                    costLabel
                },
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Center
            };

            // Width is half of App2.LayoutScale.
            var button = new ActionButton()
            {
                HeightRequest = 50.0,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = App2.LayoutScale / 2.0,
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4),
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                Content = stackLayout,
                CommandParameter = sku.CubeCost,
                ClickCommand = new RelayCommand(StringTable.GetString(4828), new System.Action<object>(OnPurchaseClicked))
            };
            // Whether the button is active follows HasEnoughCubesForExchange.
            button.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf<Sku>(p => p.HasEnoughCubesForExchange));

            Children.Add(button, 1, 4);

            // Rows from top: 1-unit edge, banner, quantity, 60-unit image row, button, 5-unit gap,
            // 1-unit edge. The image goes in row 3 and the button in row 4.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1.0)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(60.0)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(5.0)
                },
                new RowDefinition
                {
                    Height = new GridLength(1.0)
                }
            };
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1.0)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1.0)
                }
            };
            DividerDecorator.AddDividers(SkinColors.Primary1, this);
            Margin = new Thickness(5.0, 10.0);
            base.RowSpacing = 0.0;
            ColumnSpacing = 0.0;
            // This is set last, after every SetBinding call, so all of those bindings read from
            // currentSku.
            base.BindingContext = currentSku;
        }

        /// <summary>
        /// Receives the CommandParameter, which is the cube cost, and treats it as the quantity to
        /// exchange.
        /// </summary>
        private void OnPurchaseClicked(object parameter)
        {
            var context = new PurchaseContext();
            context.Quantity = (int)parameter;

            // Small amounts skip confirmation. For example, 3 is exchanged immediately, while 5 or
            // more opens the dialog first.
            if (context.Quantity < 5)
            {
                AppContext.GameState.Store.ExchangeCubesForQredits(context.Quantity);
                return;
            }

            // The quantity is put into the prompt text. The dialog's bool result goes to
            // context.OnConfirmed, which keeps the quantity for later.
            AppContext.Services.Navigation.SetContext(new ConfirmDialog(string.Format(SettingsStore.Instance.SettingText393, context.Quantity), SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, new System.Action<bool>(context.OnConfirmed)));
        }

        /// <summary>
        /// Carries the quantity from the click to the dialog callback, which only receives a bool.
        /// </summary>
        private sealed class PurchaseContext
        {
            public int Quantity;

            internal void OnConfirmed(bool confirmed)
            {
                var navigator = AppContext.Services.Navigation;
                // The launch check is scheduled on both outcomes, before the confirmed flag is
                // looked at.
                navigator.ScheduleLaunchCheck();
                if (!confirmed)
                {
                    return;
                }
                AppContext.GameState.Store.ExchangeCubesForQredits(Quantity);
            }
        }
    }
}
