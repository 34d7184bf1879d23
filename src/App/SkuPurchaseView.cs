/*
 * Builds a purchase confirmation panel for one store SKU. The constructor looks up the SKU by
 * payment-provider ID, then lays out a scrollable grid with a title, terms and privacy links, a
 * price line, notice lines, and purchase and cancel buttons. Purchase hands PurchaseAsync to
 * SafeTaskRunner to run without awaiting.
 */
using Zennorio.Client.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    public class SkuPurchaseView : AbsoluteLayout
    {
        public SkuPurchaseView(String skuId)
        {
            // Must run before InitializeComponent, which reads storeSku to format the price label;
            // FirstOrDefault yields null when no SKU's payment-provider ID equals skuId.
            storeSku = AppContext.GameState.Store.MobileStoreSkuList.Where(childExpr).FirstOrDefault();

            InitializeComponent();

            bool childExpr(Zennorio.Client.Models.Svc.Sku sku)
            {
                return sku.PaymentProviderSkuId == skuId;
            }
        }

        /// <summary>
        /// The grid has 4 columns and 11 rows, with 1-unit edges on each side. Content sits in the
        /// two half-width middle columns (1 and 2), and rows 1 through 9 hold the content.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // Build the content view
            Grid grid = new Grid();
            grid.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            grid.RowSpacing = 10;
            grid.ColumnSpacing = 10;
            grid.Margin = new Thickness(0, 15);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            DividerDecorator.AddDividers(SkinColors.Primary1, grid);

            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText174, HorizontalTextAlignment = TextAlignment.Center, NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1 }, 1, 3, 1, 2);

            var termsLabel = LabelFactory.CreateTappableLabel(SettingsStore.Instance.CacheEntry52Text, NamedSize.Small, SkinColors.Primary1, new Action(OpenTermsOfUse), true, false);
            termsLabel.VerticalOptions = LayoutOptions.Center;
            termsLabel.Margin = new Thickness(0, 0, 0, 15);
            grid.Children.Add(termsLabel, 1, 2);

            var privacyLabel = LabelFactory.CreateTappableLabel(SettingsStore.Instance.CacheEntry13Text, NamedSize.Small, SkinColors.Primary1, new Action(OpenPrivacyPolicy), true, false);
            privacyLabel.VerticalOptions = LayoutOptions.Center;
            privacyLabel.HorizontalOptions = LayoutOptions.End;
            privacyLabel.Margin = new Thickness(0, 0, 0, 15);
            grid.Children.Add(privacyLabel, 2, 2);

            grid.Children.Add(new ThemedLabel { Text = string.Format(SettingsStore.Instance.SettingText184, storeSku.LocalizedPriceTextWithFailover), HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 3, 4);
            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText194, HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 4, 5);
            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText274, HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 5, 6);
            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText204, HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 6, 7);
            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText214, HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 7, 8);
            grid.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText224, HorizontalTextAlignment = TextAlignment.Center, ForegroundTheme = SkinColors.Foreground1 }, 1, 3, 8, 9);

            grid.Children.Add(new ActionButton { HeightRequest = 50, WidthRequest = App2.LayoutScale * 0.4D, HorizontalOptions = LayoutOptions.End, BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1), BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4), Content = new ThemedLabel { Text = SettingsStore.Instance.SettingText134, VerticalOptions = LayoutOptions.Center, NamedFontSize = NamedSize.Large, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 10) }, ClickCommand = new RelayCommand(StringTable.GetString(30721), OnPurchaseClicked) }, 2, 9);
            grid.Children.Add(new ActionButton { HorizontalOptions = LayoutOptions.Start, BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1), Content = new ThemedLabel { Text = SettingsStore.Instance.CancelText, VerticalOptions = LayoutOptions.Center, NamedFontSize = NamedSize.Medium, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(20, 0) }, ClickCommand = new RelayCommand(StringTable.GetString(30728), OnCloseClicked) }, 1, 9);

            var scrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };
            scrollView.Content = grid;
            Children.Add(scrollView, new Rectangle(0.5, 0.5, 0.9, 1), AbsoluteLayoutFlags.All);
        }

        private void OpenPrivacyPolicy()
        {
            AppContext.Services.Navigation.NavigateTo(Zennorio.Client.Events.NavPages.PrivacyPolicy, 0, null);
        }

        private void OpenTermsOfUse()
        {
            AppContext.Services.Navigation.NavigateTo(Zennorio.Client.Events.NavPages.TermsOfUse, 0, null);
        }

        private void OnCloseClicked(Object parameter)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        private void OnPurchaseClicked(Object parameter)
        {
            SafeTaskRunner.FireAndForget(new Func<Task>(PurchaseAsync), StringTable.GetString(30724), Zennorio.Client.Enums.LogSeverityEnum.Verbose);
        }

        /// <summary>
        /// Set once in the constructor, then read by the price label and by PurchaseAsync.
        /// </summary>
        private Zennorio.Client.Models.Svc.Sku storeSku;

        private async Task PurchaseAsync()
        {
            // The store call is made only when CheckLaunchAsync returns true.
            if (await AppContext.Services.Navigation.CheckLaunchAsync())
            {
                AppContext.GameState.Store.BeginPurchase(storeSku.PaymentProviderSkuId);
            }
        }
    }
}
