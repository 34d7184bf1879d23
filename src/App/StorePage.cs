/*
 * Builds and runs an in-game store screen for one currency at a time. The first call to
 * InitializeForCurrency loads the store model, lays out a header, a scrolling SKU list and
 * overlays, and registers property-change handlers; every call then navigates to the bank page.
 * The MobileStore instance is both the page's BindingContext and the object the binder watches.
 * Labels and the busy overlay therefore follow its properties, while the SKU list is rebuilt in
 * code. Each rebuild filters the store's SKUs by the current currency and groups them into
 * sections. A change to the last purchase time shows a status banner, which a timed sequence hides
 * again before resetting the store's purchase status.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public class StorePage : Grid
    {
        /// <summary>
        /// Shared store model, assigned once on first initialization and used as the binding
        /// source, the binder target and the source of SKUs.
        /// </summary>
        private MobileStore store;
        private PropertyBinder binder;
        /// <summary>
        /// Guards the one-time build, so later calls only update the currency, refresh in debug and
        /// navigate.
        /// </summary>
        private bool initialized;
        private ScrollView skuScroller;
        private PlayerState playerState;
        private ThemedLabel purchaseStatusLabel;
        /// <summary>
        /// Currency from the latest InitializeForCurrency call. It is read when the SKU-list
        /// handler rebuilds the list, not at the moment it is assigned.
        /// </summary>
        private InGameCurrencyEnum currency;
        private ContentView busyOverlay;
        /// <summary>
        /// Stays null unless the platform check in BuildLayout passes. Once shown, only its own
        /// close button hides it.
        /// </summary>
        private Grid depotNotice;

        internal void InitializeForCurrency(InGameCurrencyEnum currencyType)
        {
            // The debug catalog refresh sits outside the one-time guard, so it runs on every call.
            if (AppContext.Services.IsDebug)
            {
                AppContext.Services.Catalog.Refresh();
            }

            currency = currencyType;
            // Order matters here. The store must be assigned before the binder wraps it.
            // BindingContext must be set before BuildLayout so that its SetBinding calls resolve
            // against the store. BindStore comes last because its handlers use skuScroller and
            // purchaseStatusLabel, which BuildLayout creates.
            if (!initialized)
            {
                initialized = true;
                store = AppContext.GameState.Store;
                store.LoadStoreContent();
                store.IsCommunicatingWithZennorioServerOrVerifyPurchase = false;
                binder = new PropertyBinder(store);
                playerState = AppContext.GameState.Hud;
                BindingContext = store;
                BuildLayout();
                BindStore();
            }

            // Runs on every call, including the first, after any one-time setup has finished.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.Bank, this, null);
        }

        private void BuildLayout()
        {
            Padding = 10;
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star),
                },
            };
            // Five rows: row 0 is the title bar, row 1 the resource bar, row 2 has no child, row 3
            // the divider, and row 4 takes the remaining height for the list and its overlays.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition {Height = GridLength.Auto},
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star),
                },
            };
            ActionButton exitButton = new ActionButton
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
                    Margin = new Thickness(5),
                },
                ClickCommand = new RelayCommand(StringTable.GetString(4755), GoBack),
            };
            Children.Add(exitButton, 0, 0);
            // The 40-unit side margins keep the centered title clear of the 40-wide back button
            // and the 30-wide help button that share row 0.
            ThemedLabel titleLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting18Text3.ToUpper(),
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                Margin = new Thickness(40, 0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            Children.Add(titleLabel, 0, 0);
            ActionButton helpButton = new ActionButton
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
                ClickCommand = new RelayCommand(StringTable.GetString(4740), ShowHelp),
            };
            Children.Add(helpButton, 0, 0);
            Children.Add(new ResourceBar(), 0, 1);
            // Also placed in row 0 and added after the buttons, so while visible it lies over the
            // title bar. It starts hidden, and only the LastPurchaseUtc handler shows it.
            purchaseStatusLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                NamedFontSize = NamedSize.Medium,
                IsVisible = false,
            };
            purchaseStatusLabel.SetBinding(Label.TextProperty,
                PropertyNames.NameOf<MobileStore>(store => store.LastPurchaseStatus));
            purchaseStatusLabel.SetBinding(BackgroundColorProperty,
                PropertyNames.NameOf<MobileStore>(store => store.LastPurchaseBackgroundSkinColor),
                converter: new SkinColorConverter3());
            Children.Add(purchaseStatusLabel, 0, 0);
            CachedImageView divider = new CachedImageView(false)
            {
                ImageKind = ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill,
            };
            Children.Add(divider, 0, 3);
            skuScroller = new ScrollView();
            Children.Add(skuScroller, 0, 4);
            ThemedLabel loadingLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            loadingLabel.SetBinding(Label.TextProperty,
                PropertyNames.NameOf<MobileStore>(store => store.LoadingStatus));
            // Shares row 4 with the scroller. Because it is added later, it covers the list
            // whenever the store's IsBusy binding is true.
            busyOverlay = new ContentView
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                Content = loadingLabel,
            };
            busyOverlay.SetBinding(IsVisibleProperty,
                PropertyNames.NameOf<MobileStore>(store => store.IsBusy));
            Children.Add(busyOverlay, 0, 4);
            // The depot notice is built only when the runtime platform equals this string-table
            // entry. Otherwise layout ends here and depotNotice stays null.
            if (Device.RuntimePlatform != StringTable.GetString(4765))
            {
                return;
            }

            // Added last to row 4, so the notice sits above both the list and the busy overlay
            // until HideDepotNotice hides it.
            depotNotice = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Star),
                    },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                },
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
            };
            ThemedLabel updateLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting64Value3,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            ActionButton visitWebDepotButton = new ActionButton
            {
                Content = SettingsStore.Instance.Setting62Value3,
                BordersVisible = true,
                ClickCommand = new RelayCommand(StringTable.GetString(4748), OpenWebDepot),
            };
            ActionButton closeNoticeButton = new ActionButton
            {
                Content = SettingsStore.Instance.Setting63Value3,
                BordersVisible = true,
                ClickCommand = new RelayCommand(StringTable.GetString(4748), HideDepotNotice),
            };
            // The two buttons take the first two auto rows and the wrapped text goes below them,
            // leaving the star row empty.
            depotNotice.Children.Add(visitWebDepotButton, 0, 0);
            depotNotice.Children.Add(closeNoticeButton, 0, 1);
            depotNotice.Children.Add(updateLabel, 0, 2);
            Children.Add(depotNotice, 0, 4);
        }

        private void OpenWebDepot()
        {
            AppContext.Services.Navigation.NavigateTo(NavPages.WebDepot, 0);
        }

        private void HideDepotNotice()
        {
            // Reachable only through the notice's own button, which exists only when depotNotice
            // was created.
            depotNotice.IsVisible = false;
        }

        private void ShowHelp(object parameter)
        {
            AppContext.GameState.Overlay.ShowHelp = true;
        }

        private void GoBack(object parameter)
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// The SKU-list handler replaces the scroller's whole content with a fresh list built for
        /// the stored currency. The purchase-time handler makes the banner visible and starts the
        /// timed hide.
        /// </summary>
        private void BindStore()
        {
            binder.BindProperty(PropertyNames.NameOf<MobileStore>(store => store.MobileStoreSkuList),
                delegate
                {
                    skuScroller.Content = BuildSkuList(currency);
                },
                true);
            binder.BindProperty(PropertyNames.NameOf<MobileStore>(store => store.LastPurchaseUtc),
                delegate
                {
                    purchaseStatusLabel.IsVisible = true;
                    RefreshAsync();
                },
                true);
            binder.InvokeAll();
        }

        /// <summary>
        /// Passes a faded version and an unanimated version of the same show-then-hide sequence to
        /// SafeTaskRunner. Both end with the label hidden and the store's purchase status reset.
        /// </summary>
        internal void RefreshAsync()
        {
            SafeTaskRunner.RunSafelyWithFallback(FadePurchaseStatusAsync, ShowPurchaseStatusAsync);
        }

        /// <summary>
        /// Takes about five seconds in total: a 1000 ms fade in, a 3000 ms hold, then a 1000 ms
        /// fade out.
        /// </summary>
        private async Task FadePurchaseStatusAsync()
        {
            await purchaseStatusLabel.FadeTo(1, 1000, Easing.CubicInOut);
            await Task.Delay(3000);
            await purchaseStatusLabel.FadeTo(0, 1000, Easing.CubicInOut);
            // Hiding after the fade stops the transparent banner from remaining in row 0 over the
            // title bar.
            purchaseStatusLabel.IsVisible = false;
            store.ResetPurchaseStatus();
        }

        /// <summary>
        /// Same sequence in about three seconds, with opacity switched instantly instead of
        /// animated.
        /// </summary>
        private async Task ShowPurchaseStatusAsync()
        {
            purchaseStatusLabel.Opacity = 1;
            await Task.Delay(3000);
            purchaseStatusLabel.Opacity = 0;
            purchaseStatusLabel.IsVisible = false;
            store.ResetPurchaseStatus();
        }

        /// <summary>
        /// Builds a fresh vertical list each time it is called. It shows either sections of SKUs
        /// for the given currency, or a single message when there is nothing to list.
        /// </summary>
        private StackLayout BuildSkuList(InGameCurrencyEnum currencyType)
        {
            StackLayout container = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
            };
            // A null list makes the lifted comparison false, so a null list and an empty list both
            // fall through to the busy check below.
            if (store.MobileStoreSkuList?.Count > 0)
            {
                List<Sku> packs = null;
                if (currencyType == InGameCurrencyEnum.Cubes)
                {
                    packs = store.MobileStoreSkuList
                        .Where(sku => sku.SkuType == SkuTypeEnum.CubeV2)
                        .ToList();
                }
                else if (currencyType == InGameCurrencyEnum.Coins)
                {
                    packs = store.MobileStoreSkuList
                        .Where(sku => sku.SkuType == SkuTypeEnum.Coin)
                        .ToList();
                }
                else if (currencyType == InGameCurrencyEnum.Qredits)
                {
                    packs = store.MobileStoreSkuList
                        .Where(sku => sku.IsQreditsExchange)
                        .ToList();
                }
                else
                {
                    // For any other currency the store's own list is used unfiltered. The section
                    // queries below each take their own snapshot with ToList.
                    packs = store.MobileStoreSkuList;
                }

                // A non-empty store list whose filter leaves nothing shows the same message as an
                // empty, idle store.
                if (packs.Count > 0)
                {
                    bool showHeader = true;
                    // Sections are added in a fixed order: Qredits exchange, subscriptions,
                    // CubeV2, then Coin. A SKU matching more than one filter appears in each; for
                    // example, a CubeV2 SKU flagged IsQreditsExchange is listed both in the
                    // exchange section and in the cube section.
                    foreach (Sku sku in packs
                        .Where(sku => sku.IsQreditsExchange)
                        .ToList())
                    {
                        // The header is added once, just before the first exchange SKU. With no
                        // exchange SKUs, no header is added.
                        if (showHeader)
                        {
                            showHeader = false;
                            StackLayout header = new StackLayout
                            {
                                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                            };
                            header.Children.Add(new ThemedLabel
                            {
                                Text = SettingsStore.Instance.CacheEntry54Text,
                                NamedFontSize = NamedSize.Large,
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundTheme = SkinColors.Primary4,
                                Margin = new Thickness(0, 10, 0, 0),
                            });
                            header.Children.Add(BuildExchangeRateBar());
                            header.Children.Add(new ThemedLabel
                            {
                                Text = SettingsStore.Instance.Setting34Text3,
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundTheme = SkinColors.Primary4,
                            });
                            // Appends the current server time, formatted with the invariant
                            // culture so the text does not vary with device locale, between two
                            // string-table pieces.
                            header.Children.Add(new ThemedLabel
                            {
                                Text = SettingsStore.Instance.Setting33Text3
                                       + StringTable.GetString(4779)
                                       + AppContext.GameState.Hud.CurrentServerTimeUtc.ToString(StringTable.GetString(4780),
                                           CultureInfo.InvariantCulture)
                                       + StringTable.GetString(4770),
                                HorizontalTextAlignment = TextAlignment.Center,
                                BackgroundTheme = SkinColors.Primary4,
                                Margin = new Thickness(0, 0, 0, 10),
                            });
                            container.Children.Add(header);
                        }

                        // Exchange SKUs use SkuPurchaseRow, which is given no image, unlike the
                        // other sections.
                        container.Children.Add(new SkuPurchaseRow(sku));
                    }

                    // Example: with Coins as the currency, packs holds only Coin SKUs. The
                    // exchange section shows those flagged IsQreditsExchange, the subscription and
                    // cube sections stay empty, and the Coin section lists all of them.
                    foreach (Sku sku in packs
                        .Where(sku => sku.SkuType == SkuTypeEnum.Subscription)
                        .ToList())
                    {
                        container.Children.Add(
                            new SubscriptionSkuView(sku, GetSkuImage(sku)));
                    }

                    foreach (Sku sku in packs
                        .Where(sku => sku.SkuType == SkuTypeEnum.CubeV2)
                        .ToList())
                    {
                        container.Children.Add(
                            new QuantitySkuView(sku, GetSkuImage(sku)));
                    }

                    foreach (Sku sku in packs
                        .Where(sku => sku.SkuType == SkuTypeEnum.Coin)
                        .ToList())
                    {
                        container.Children.Add(
                            new SpecialDealSkuView(sku, GetSkuImage(sku)));
                    }
                }
                else
                {
                    container.Children
                        .Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText442 });
                }
            }
            else if (store.IsBusy)
            {
                container.Children
                    .Add(new ThemedLabel { Text = SettingsStore.Instance.SettingValue62 });
            }
            else
            {
                container.Children
                    .Add(new ThemedLabel { Text = SettingsStore.Instance.SettingText442 });
            }

            return container;
        }

        /// <summary>
        /// Builds one horizontal row: cube icon, fixed text, Qredit icon, then the rate label bound
        /// to the store.
        /// </summary>
        private StackLayout BuildExchangeRateBar()
        {
            StackLayout conversionBarContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                BindingContext = store,
            };
            conversionBarContainer.Children
                .Add(new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_CUBE_SM,
                    VerticalOptions = LayoutOptions.Center,
                });
            conversionBarContainer.Children
                .Add(new ThemedLabel
                {
                    Text = StringTable.GetString(4795),
                    VerticalOptions = LayoutOptions.Center,
                    NamedFontSize = NamedSize.Large,
                    FontAttributes = FontAttributes.Bold,
                });
            conversionBarContainer.Children
                .Add(new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_QREDIT_SM,
                    VerticalOptions = LayoutOptions.Center,
                });
            ThemedLabel rateLabel = new ThemedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                NamedFontSize = NamedSize.Large,
                FontAttributes = FontAttributes.Bold,
            };
            rateLabel.SetBinding(Label.TextProperty,
                PropertyNames.NameOf<MobileStore>(store => store.QreditsPerCubeExchangeRate));
            conversionBarContainer.Children.Add(rateLabel);
            return conversionBarContainer;
        }

        /// <summary>
        /// Picks a store image from the SKU type and, for cubes and coins, from the quantity. Only
        /// the subscription, cube and coin sections call it.
        /// </summary>
        private ImageEnum GetSkuImage(Sku sku)
        {
            switch (sku.SkuType)
            {
                case SkuTypeEnum.CubeV2:
                    // Only the exact quantities 5, 10, 25, 50, 100 and 500 have their own image.
                    // Any other value, such as 20, falls back to the single-cube image.
                    switch (sku.Quantity)
                    {
                        case 5:
                            return ImageEnum.IMG_STORE_CUBES_5;
                        case 10:
                            return ImageEnum.IMG_STORE_CUBES_10;
                        case 25:
                            return ImageEnum.IMG_STORE_CUBES_25;
                        case 50:
                            return ImageEnum.IMG_STORE_CUBES_50;
                        case 100:
                            return ImageEnum.IMG_STORE_CUBES_100;
                        case 500:
                            return ImageEnum.IMG_STORE_CUBES_500;
                        default:
                            return ImageEnum.IMG_STORE_CUBES_1;
                    }

                case SkuTypeEnum.Coin:
                    // Quantities of 1 or less, including 0 or negative values, get the single-coin
                    // image. Any larger quantity, such as 3, gets the other coin image.
                    if (sku.Quantity <= 1)
                        return ImageEnum.IMG_STORE_COIN_1;
                    return ImageEnum.IMG_STORE_COIN_3;
                case SkuTypeEnum.Subscription:
                    return ImageEnum.IMG_STORE_SUB_1;
                // Every type not handled above gets the Qredit image.
                default:
                    return ImageEnum.IMG_STORE_QREDIT;
            }
        }
    }
}
