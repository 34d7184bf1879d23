/*
 * Builds a framed card for one upgrade family: the family icon and name, the current upgrade
 * level, a strip of per-upgrade panels, details of the next upgrade, and buttons to buy it with
 * coins, qredits or cubes. Nearly every displayed value comes from data bindings on the
 * UpgradeFamilyViewModel set as BindingContext, so the card follows that model's properties. A
 * button press goes through a confirmation dialog, which cube prices below 5 skip, and then asks a
 * shop scope to purchase the upgrade in the chosen currency. A PropertyBinder on that shop scope
 * reports the result back. One shared status label, laid over the purchase buttons, shows
 * progress, success or error text with fade animations.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    public partial class UpgradeFamilyView : Grid
    {
        /// <summary>
        /// The model behind every binding in the layout. The press handlers also read its prices
        /// and its unlocked flag directly.
        /// </summary>
        private readonly UpgradeFamilyViewModel viewModel;
        /// <summary>
        /// Shop scope taken from the game state at construction. Purchases are sent to it, and a
        /// change to its LastUpgradePurchaseUtc drives OnLastPurchaseChanged.
        /// </summary>
        private readonly ShopViewModel shop;
        /// <summary>
        /// Watches properties of the shop rather than of viewModel, because the shop is not this
        /// view's BindingContext.
        /// </summary>
        private readonly PropertyBinder binder;
        /// <summary>
        /// One label carries every status message. It sits over the purchase-button row and starts
        /// hidden at zero opacity. Each handler sets its text and color before showing it, so a
        /// newer message replaces an older one in place.
        /// </summary>
        private ThemedLabel statusLabel;

        /// <summary>
        /// Every child added later without its own context inherits this BindingContext; the panel
        /// overlays set their own. BindShop runs after BuildLayout because its callback writes to
        /// statusLabel, which BuildLayout creates.
        /// </summary>
        public UpgradeFamilyView(UpgradeFamilyViewModel model)
        {
            viewModel = model;
            shop = AppContext.GameState.NewScope;
            binder = new PropertyBinder(shop);
            base.BindingContext = viewModel;
            this.BuildLayout();
            this.BindShop();
        }

        /// <summary>
        /// Identifies the family from outside without exposing the model itself.
        /// </summary>
        public int FamilyId => viewModel.UpgradeFamilyId;

        /// <summary>
        /// Lays out a 12-row by 4-column grid. Columns 0 and 3 are 1-unit border strips and the two
        /// middle columns share the rest. Full-width content therefore spans columns 1 to 3
        /// (exclusive end), while the qredit and cube buttons take one middle column each.
        /// </summary>
        private void BuildLayout()
        {
            base.RowSpacing = 0;
            base.ColumnSpacing = 0;
            base.Margin = new Thickness(5.0, 10.0);
            // Row map: rows 0 and 2 hold the icon around the 1-unit divider in row 1. Then 3 is
            // the name, 4 the current level, 5 the current description, 6 the panel strip, 7 and 8
            // the next-upgrade text, 9 the purchase buttons and status, 10 the hints and 11 the
            // bottom border. Font-based rows use ThemedLabel.ResolvePaddedFontSize, so their
            // height tracks the named size of the label they hold.
            base.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {Height = new GridLength(35.0, GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(1.0, GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(35.0, GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Large), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(40.0, GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(50.0, GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Micro), GridUnitType.Absolute)},
                new RowDefinition {Height = new GridLength(1.0, GridUnitType.Absolute)}
            };
            // Rows 5, 8 and 9 get their height from bindings. Each converter is given the same
            // height the row starts with above, and the bound flag picks the row's height through
            // it.
            BindableObjectExtensions.SetBinding(base.RowDefinitions[5], RowDefinition.HeightProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.ShowCurrentUpgradeShortDescription),
                BindingMode.Default, new BoolToDoubleConverter(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default)));
            // Row 8 (next description or formation) and row 9 (purchase buttons) both follow
            // HasNextUpgrade. Row 7 has no binding, so it keeps its fixed height whatever the flag
            // is.
            BindableObjectExtensions.SetBinding(base.RowDefinitions[8], RowDefinition.HeightProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.HasNextUpgrade),
                BindingMode.Default, new BoolToDoubleConverter(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium)));
            BindableObjectExtensions.SetBinding(base.RowDefinitions[9], RowDefinition.HeightProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.HasNextUpgrade),
                BindingMode.Default, new BoolToDoubleConverter(50.0));
            // The two 0.5 star widths split the space left after the 1-unit borders equally: a
            // card laid out 300 wide gives each middle column (300 - 2) / 2 = 149.
            base.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width = new GridLength(1.0, GridUnitType.Absolute)},
                new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                new ColumnDefinition {Width = new GridLength(0.5, GridUnitType.Star)},
                new ColumnDefinition {Width = new GridLength(1.0, GridUnitType.Absolute)}
            };

            // Children.Add(view, left, right, top, bottom) takes exclusive right and bottom ends.
            // This left strip fills column 0 from row 1 to the last row. Starting at row 1 leaves
            // the top row open around the icon.
            base.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)}, 0, 1, 1,
                base.RowDefinitions.Count);
            base.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)},
                base.ColumnDefinitions.Count - 1, base.ColumnDefinitions.Count, 1, base.RowDefinitions.Count);
            // The top line fills only row 1 (top 1, bottom 2) across all four columns, and the
            // next line fills the last row, 11. Together with the side strips they frame rows 1 to
            // 11.
            base.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)}, 0,
                base.ColumnDefinitions.Count, 1, 2);
            base.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)}, 0,
                base.ColumnDefinitions.Count, base.RowDefinitions.Count - 1, base.RowDefinitions.Count);

            // The icon is chosen once from the family id at build time; it is not bound.
            var familyIcon = new CachedImageView(false)
            {
                ImageKind = ImageIconMapper.GetIcon(viewModel.UpgradeFamilyId, false),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 70.0,
                WidthRequest = 70.0
            };
            // Spans rows 0 to 2, which are 35 + 1 + 35 = 71 units tall, so the 70-unit icon fits
            // and straddles the row-1 line. Because it is added after the line, it is drawn over
            // the line's middle.
            base.Children.Add(familyIcon, 1, 3, 0, 3);

            // The name is assigned once rather than bound, so later changes to viewModel.Name do
            // not reach this label.
            var nameLabel = new ThemedLabel
            {
                Text = viewModel.Name,
                NamedFontSize = NamedSize.Large,
                ForegroundTheme = SkinColors.Primary1,
                HorizontalTextAlignment = TextAlignment.Center
            };
            base.Children.Add(nameLabel, 1, 3, 3, 4);

            var currentIndexLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindableObjectExtensions.SetBinding(currentIndexLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CurrentUpgradeIndexText));
            base.Children.Add(currentIndexLabel, 1, 3, 4, 5);

            // No NamedFontSize is set, so the label keeps its default size, which matches row 5
            // being sized with NamedSize.Default.
            var currentDescriptionLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindableObjectExtensions.SetBinding(currentDescriptionLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CurrentUpgradeShortDescription));
            base.Children.Add(currentDescriptionLabel, 1, 3, 5, 6);

            // The next-upgrade labels share rows 7 and 8 with unlocksLabel and formationLayout
            // below. Their visibility passes NextUpgradeUnlocksFormation through BindingConverter,
            // while the unlocks label binds that flag with no converter. Which member of each pair
            // shows therefore depends on the flag and the converter together.
            var nextIndexLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindableObjectExtensions.SetBinding(nextIndexLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeIndexText));
            BindableObjectExtensions.SetBinding(nextIndexLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormation),
                BindingMode.Default, new BindingConverter());
            // The text color is bound as well, so the model picks the color of the next-upgrade
            // text.
            BindableObjectExtensions.SetBinding(nextIndexLabel, ThemedLabel.ForegroundColorProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeTextSkinColor));
            base.Children.Add(nextIndexLabel, 1, 3, 7, 8);

            var nextDescriptionLabel = new ThemedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindableObjectExtensions.SetBinding(nextDescriptionLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeShortDescription));
            BindableObjectExtensions.SetBinding(nextDescriptionLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormation),
                BindingMode.Default, new BindingConverter());
            BindableObjectExtensions.SetBinding(nextDescriptionLabel, ThemedLabel.ForegroundColorProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeTextSkinColor));
            base.Children.Add(nextDescriptionLabel, 1, 3, 8, 9);

            // The text is concatenated once from a setting string and a string-table entry, and it
            // is not rebuilt afterwards.
            var unlocksLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting02Text2 + StringTable.GetString(23964),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var formationLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            // The formation image and the formation name label sit side by side in a horizontal
            // stack centered in row 8.
            var formationImage = new CachedImageView(false)
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0.0, 4.0)
            };
            BindableObjectExtensions.SetBinding(formationImage, CachedImageView.ImageKindProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormationImageEnum));
            var formationNameLabel = new ThemedLabel
            {
                NamedFontSize = NamedSize.Medium,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindableObjectExtensions.SetBinding(formationNameLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormationName));
            formationLayout.Children.Add(formationImage);
            formationLayout.Children.Add(formationNameLabel);
            // This label follows the bool NextUpgradeUnlocksFormation directly, while the
            // image-and-name stack follows NextUpgradeUnlocksFormationEnum, also with no
            // converter.
            BindableObjectExtensions.SetBinding(unlocksLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormation));
            BindableObjectExtensions.SetBinding(formationLayout, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeUnlocksFormationEnum));
            // These are added after the next-upgrade labels, so whenever both members of a pair
            // are visible in one cell, these draw on top.
            base.Children.Add(unlocksLabel, 1, 3, 7, 8);
            base.Children.Add(formationLayout, 1, 3, 8, 9);

            // Each currency button's content is a one-cell grid that layers three children: the
            // currency icon pinned to the start, the same icon pinned to the end, and the
            // formatted price centered between them. NoWrap keeps the price on one line.
            var coinGrid = new Grid
            {
                ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(1.0, GridUnitType.Star)}},
                RowDefinitions = {new RowDefinition {Height = new GridLength(50.0, GridUnitType.Absolute)}}
            };
            coinGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_COIN_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(15.0, 15.0)
            }, 0, 0);
            coinGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_COIN_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End, Margin = new Thickness(15.0, 15.0)
            }, 0, 0);
            var coinPriceLabel = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center,
                NamedFontSize = NamedSize.Medium, FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.NoWrap
            };
            BindableObjectExtensions.SetBinding(coinPriceLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CoinPriceForNextUpgradeFormatted));
            coinGrid.Children.Add(coinPriceLabel, 0, 0);
            // The coin button spans both middle columns of row 9, while the qredit and cube
            // buttons take one column each in that same row. Its side margins scale with
            // App2.LayoutScale, at 0.2 of it per side.
            var coinButton = new ActionButton
            {
                HeightRequest = 50.0, Margin = new Thickness(App2.LayoutScale * 0.2, 0.0, App2.LayoutScale * 0.2, 0.0),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4), Content = coinGrid,
                ClickCommand = new RelayCommand(StringTable.GetString(23966), new Action<object>(this.OnCoinsPressed)),
                DisabledCommand =
                    new RelayCommand(StringTable.GetString(23956),
                        new Action<object>(this.OnCoinsDisabledPressed))
            };
            // IsActive follows EnablePurchaseNextUpgradeForCoins while IsVisible follows
            // CanPurchaseNextUpgradeForCoins, so a visible button can still be inactive.
            // OnCoinsPressed is wired as ClickCommand and OnCoinsDisabledPressed as
            // DisabledCommand.
            BindableObjectExtensions.SetBinding(coinButton, ActionButton.IsActiveProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.EnablePurchaseNextUpgradeForCoins));
            // Each handler receives NextUpgradeId as its object parameter and checks that it is an
            // int before buying.
            BindableObjectExtensions.SetBinding(coinButton, ActionButton.CommandParameterProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeId));
            BindableObjectExtensions.SetBinding(coinButton, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CanPurchaseNextUpgradeForCoins));
            base.Children.Add(coinButton, 1, 3, 9, 10);
            // Hint under the coin button in row 10, shown by ShowGetMoreCoins. Like the other
            // hints, it uses the Disabled color and the Micro size that row 10 is sized for.
            var moreCoinsLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingText652,
                NamedFontSize = NamedSize.Micro,
                ForegroundTheme = SkinColors.Disabled,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(App2.LayoutScale * 0.2, 0.0)
            };
            BindableObjectExtensions.SetBinding(moreCoinsLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.ShowGetMoreCoins));
            base.Children.Add(moreCoinsLabel, 1, 3, 10, 11);

            var qreditGrid = new Grid
            {
                ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(1.0, GridUnitType.Star)}},
                RowDefinitions = {new RowDefinition {Height = new GridLength(50.0, GridUnitType.Absolute)}}
            };
            qreditGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_QREDIT_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(15.0, 5.0)
            }, 0, 0);
            qreditGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_QREDIT_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End, Margin = new Thickness(15.0, 5.0)
            }, 0, 0);
            var qreditPriceLabel = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center,
                NamedFontSize = NamedSize.Medium, FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.NoWrap
            };
            BindableObjectExtensions.SetBinding(qreditPriceLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.QreditPriceForNextUpgradeFormatted));
            qreditGrid.Children.Add(qreditPriceLabel, 0, 0);
            // The fixed margins of 20 left and 10 right mirror the cube button's 10 and 20. That
            // leaves a 20-unit gap between the two half-width buttons and 20 units at each outer
            // edge.
            var qreditButton = new ActionButton
            {
                HeightRequest = 50.0, Margin = new Thickness(20.0, 0.0, 10.0, 0.0),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4), Content = qreditGrid,
                ClickCommand = new RelayCommand(StringTable.GetString(23966), new Action<object>(this.OnQreditsPressed)),
                DisabledCommand =
                    new RelayCommand(StringTable.GetString(23956),
                        new Action<object>(this.OnQreditsDisabledPressed))
            };
            BindableObjectExtensions.SetBinding(qreditButton, ActionButton.IsActiveProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.EnablePurchaseNextUpgradeForQredits));
            BindableObjectExtensions.SetBinding(qreditButton, ActionButton.CommandParameterProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeId));
            BindableObjectExtensions.SetBinding(qreditButton, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CanPurchaseNextUpgradeForQredits));
            // Children.Add(view, left, top) places the button in the single cell at column 1, row
            // 9.
            base.Children.Add(qreditButton, 1, 9);
            // Its 50/10 margins mirror the cube hint's 10/50, which pushes each hint toward the
            // outer side of its own column.
            var moreQreditsLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting33Text,
                NamedFontSize = NamedSize.Micro,
                ForegroundTheme = SkinColors.Disabled,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50.0, 0.0, 10.0, 0.0)
            };
            BindableObjectExtensions.SetBinding(moreQreditsLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.ShowGetMoreQredits));
            base.Children.Add(moreQreditsLabel, 1, 10);

            var cubeGrid = new Grid
            {
                ColumnDefinitions = {new ColumnDefinition {Width = new GridLength(1.0, GridUnitType.Star)}},
                RowDefinitions = {new RowDefinition {Height = new GridLength(50.0, GridUnitType.Absolute)}}
            };
            cubeGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_CUBE_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(15.0, 5.0)
            }, 0, 0);
            cubeGrid.Children.Add(new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_CUBE_SM, VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End, Margin = new Thickness(15.0, 5.0)
            }, 0, 0);
            var cubePriceLabel = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center,
                NamedFontSize = NamedSize.Medium, FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.NoWrap
            };
            BindableObjectExtensions.SetBinding(cubePriceLabel, Label.TextProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CubePriceForNextUpgradeFormatted));
            cubeGrid.Children.Add(cubePriceLabel, 0, 0);
            var cubeButton = new ActionButton
            {
                HeightRequest = 50.0, Margin = new Thickness(10.0, 0.0, 20.0, 0.0),
                BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary4), Content = cubeGrid,
                ClickCommand = new RelayCommand(StringTable.GetString(23966), new Action<object>(this.OnCubesPressed)),
                DisabledCommand =
                    new RelayCommand(StringTable.GetString(23956),
                        new Action<object>(this.OnCubesDisabledPressed))
            };
            BindableObjectExtensions.SetBinding(cubeButton, ActionButton.IsActiveProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.EnablePurchaseNextUpgradeForCubes));
            BindableObjectExtensions.SetBinding(cubeButton, ActionButton.CommandParameterProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.NextUpgradeId));
            BindableObjectExtensions.SetBinding(cubeButton, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.CanPurchaseNextUpgradeForCubes));
            // Column 2, row 9, beside the qredit button. The coin button covers both of these
            // cells, so the visibility bindings decide which buttons are seen there.
            base.Children.Add(cubeButton, 2, 9);
            var moreCubesLabel = new ThemedLabel
            {
                Text = SettingsStore.Instance.Setting32Text,
                NamedFontSize = NamedSize.Micro,
                ForegroundTheme = SkinColors.Disabled,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10.0, 0.0, 50.0, 0.0)
            };
            BindableObjectExtensions.SetBinding(moreCubesLabel, VisualElement.IsVisibleProperty,
                PropertyNames.NameOf<UpgradeFamilyViewModel>((UpgradeFamilyViewModel xx) => xx.ShowGetMoreCubes));
            base.Children.Add(moreCubesLabel, 2, 10);

            // Added last in row 9 across both middle columns, so while visible it is drawn over
            // the purchase buttons, with a Background3 fill.
            statusLabel = new ThemedLabel
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.0,
                IsVisible = false
            };
            base.Children.Add(statusLabel, 1, 3, 9, 10);
            // Runs after the row definitions exist, because BuildPanels places its strip in row 6.
            this.BuildPanels();
        }

        /// <summary>
        /// Registers OnLastPurchaseChanged for the shop's LastUpgradePurchaseUtc. A new purchase
        /// timestamp, not the success flag itself, is what triggers the status update.
        /// </summary>
        private void BindShop()
        {
            this.binder.BindProperty(
                PropertyNames.NameOf<ShopViewModel>((ShopViewModel xx) => xx.LastUpgradePurchaseUtc),
                this.OnLastPurchaseChanged, true);
        }

        /// <summary>
        /// Builds one HighlightOverlay per panel in a single-row grid. Each column is 1/Count star,
        /// so all are equal: with 4 panels each gets 0.25*. An empty list adds no columns, and the
        /// division inside the loop is never reached.
        /// </summary>
        private void BuildPanels()
        {
            var panelGrid = new Grid
            {
                RowDefinitions = {new RowDefinition {Height = new GridLength(1.0, GridUnitType.Star)}}
            };
            int column = 0;
            foreach (var panel in viewModel.Panels)
            {
                panelGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(1.0 / viewModel.Panels.Count, GridUnitType.Star)
                });
                // Each overlay gets its own panel as BindingContext instead of the inherited view
                // model, so the bindings below read UpgradePanel properties.
                var overlay = new HighlightOverlay
                {
                    BindingContext = panel,
                    FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
                };
                BindableObjectExtensions.SetBinding(overlay, HighlightOverlay.OutlineColorProperty,
                    PropertyNames.NameOf<UpgradePanel>((UpgradePanel xx) => xx.LightColor), BindingMode.Default,
                    new SkinColorConverter3());
                // Both the highlight visibility and the icon follow IsLocked. The icon converter
                // is built with ICN_LOCK.
                BindableObjectExtensions.SetBinding(overlay, HighlightOverlay.HighlightVisibleProperty,
                    PropertyNames.NameOf<UpgradePanel>((UpgradePanel xx) => xx.IsLocked), BindingMode.Default,
                    new BindingConverter());
                BindableObjectExtensions.SetBinding(overlay, HighlightOverlay.IconProperty,
                    PropertyNames.NameOf<UpgradePanel>((UpgradePanel xx) => xx.IsLocked), BindingMode.Default,
                    new BoolToImageConverter(ImageEnum.ICN_LOCK));
                panelGrid.Children.Add(overlay, column, 0);
                column++;
            }
            // The width rule uses TotalNumberOfUpgrades, not Panels.Count. Above 3 upgrades, the
            // strip stretches across the card with 30 units of side margin. At 3 or fewer, it is
            // fixed at 80 units per upgrade and centered, so 3 upgrades give 240 units and 2 give
            // 160.
            if (viewModel.TotalNumberOfUpgrades > 3)
            {
                panelGrid.Margin = new Thickness(30.0, 10.0);
            }
            else
            {
                panelGrid.Margin = new Thickness(0.0, 10.0);
                panelGrid.WidthRequest = viewModel.TotalNumberOfUpgrades * 80;
                panelGrid.HorizontalOptions = LayoutOptions.Center;
            }
            panelGrid.VerticalOptions = LayoutOptions.Center;
            base.Children.Add(panelGrid, 1, 3, 6, 7);
        }

        /// <summary>
        /// Press on the inactive qredit button. If the next upgrade is already unlocked, it opens
        /// the qredit purchase screen. Otherwise it shows the Setting07Text2 message in Alert1 and
        /// flashes it.
        /// </summary>
        private void OnQreditsDisabledPressed(object parameter)
        {
            if (viewModel.NextUpgradeUnlocked)
            {
                AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(InGameCurrencyEnum.Qredits));
                return;
            }
            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            this.statusLabel.Text = SettingsStore.Instance.Setting07Text2;
            this.FlashStatus();
        }

        /// <summary>
        /// Same rule as the qredit case, opening the cube purchase screen.
        /// </summary>
        private void OnCubesDisabledPressed(object parameter)
        {
            if (viewModel.NextUpgradeUnlocked)
            {
                AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(InGameCurrencyEnum.Cubes));
                return;
            }
            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            this.statusLabel.Text = SettingsStore.Instance.Setting07Text2;
            this.FlashStatus();
        }

        /// <summary>
        /// Same rule as the qredit case, opening the coin purchase screen.
        /// </summary>
        private void OnCoinsDisabledPressed(object parameter)
        {
            if (viewModel.NextUpgradeUnlocked)
            {
                AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(InGameCurrencyEnum.Coins));
                return;
            }
            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            this.statusLabel.Text = SettingsStore.Instance.Setting07Text2;
            this.FlashStatus();
        }

        /// <summary>
        /// A non-int parameter is ignored. A cube price below 5 buys at once with no dialog: a
        /// price of 4 goes straight to PurchaseUpgrade, while a price of 5 opens the confirmation.
        /// </summary>
        private void OnCubesPressed(object parameter)
        {
            if (!(parameter is int))
            {
                return;
            }
            if (viewModel.CubePriceForNextUpgrade < 5)
            {
                // The in-progress text is shown in Foreground1 and faded in before the request, so
                // OnLastPurchaseChanged later replaces it in the same label.
                this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
                this.statusLabel.Text = SettingsStore.Instance.Value20;
                this.ShowStatus();
                this.shop.PurchaseUpgrade((int) parameter, InGameCurrencyEnum.Cubes);
                return;
            }
            // The dialog message is SettingText393 with the formatted cube price filled into its
            // placeholder.
            AppContext.Services.Navigation.SetContext(
                new ConfirmDialog(
                    string.Format(SettingsStore.Instance.SettingText393, viewModel.CubePriceForNextUpgradeFormatted),
                    SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText,
                    delegate(bool confirmed)
                    {
                        // Runs on both confirm and cancel, ahead of the branch, so the launch
                        // check is scheduled even when the user backs out.
                        AppContext.Services.Navigation.ScheduleLaunchCheck();
                        if (!confirmed)
                        {
                            return;
                        }
                        this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
                        this.statusLabel.Text = SettingsStore.Instance.Value20;
                        this.ShowStatus();
                        // parameter was checked as an int before the dialog opened, and the
                        // delegate captures that same object.
                        this.shop.PurchaseUpgrade((int) parameter, InGameCurrencyEnum.Cubes);
                    }));
        }

        /// <summary>
        /// Every coin purchase asks for confirmation, whatever the price. A non-int parameter does
        /// nothing.
        /// </summary>
        private void OnCoinsPressed(object parameter)
        {
            if (parameter is int)
            {
                AppContext.Services.Navigation.SetContext(
                    new ConfirmDialog(
                        string.Format(SettingsStore.Instance.Setting25Text3, viewModel.CoinPriceForNextUpgradeFormatted),
                        SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText,
                        delegate(bool confirmed)
                        {
                            // Scheduled on cancel as well as on confirm, as in the cube handler.
                            AppContext.Services.Navigation.ScheduleLaunchCheck();
                            if (!confirmed)
                            {
                                return;
                            }
                            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
                            this.statusLabel.Text = SettingsStore.Instance.Value20;
                            this.ShowStatus();
                            this.shop.PurchaseUpgrade((int) parameter, InGameCurrencyEnum.Coins);
                        }));
            }
        }

        /// <summary>
        /// Qredit purchases ask for confirmation like coin purchases. A non-int parameter does
        /// nothing.
        /// </summary>
        private void OnQreditsPressed(object parameter)
        {
            if (parameter is int)
            {
                AppContext.Services.Navigation.SetContext(
                    new ConfirmDialog(
                        string.Format(SettingsStore.Instance.SettingText403, viewModel.QreditPriceForNextUpgradeFormatted),
                        SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText,
                        delegate(bool confirmed)
                        {
                            AppContext.Services.Navigation.ScheduleLaunchCheck();
                            if (!confirmed)
                            {
                                return;
                            }
                            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
                            this.statusLabel.Text = SettingsStore.Instance.Value20;
                            this.ShowStatus();
                            // Same in-progress status sequence as for coins and cubes, with
                            // Qredits as the currency.
                            this.shop.PurchaseUpgrade((int) parameter, InGameCurrencyEnum.Qredits);
                        }));
            }
        }

        /// <summary>
        /// Makes the label visible and fades it from its current opacity to 1 over 1000 ms. Unlike
        /// FlashStatusAsync, it does not reset opacity to 0 first. The second delegate sets opacity
        /// to 1 directly, the same end state the fade reaches.
        /// </summary>
        private void ShowStatus()
        {
            this.statusLabel.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInStatusAsync, this.RestoreStatusOpacity);
        }

        /// <summary>
        /// Waits delayMs, fades to 0 over 1000 ms, then hides the label. The fallback waits the
        /// same delay, then drops opacity to 0 and hides with no animation. Setting IsVisible to
        /// false, not just opacity to 0, stops the empty label from taking presses meant for the
        /// buttons beneath it.
        /// </summary>
        private void FadeOutStatus(int delayMs = 0)
        {
            SafeTaskRunner.RunSafelyWithFallback(async delegate
                {
                    await Task.Delay(delayMs);
                    await this.statusLabel.FadeTo(0.0, 1000u, Easing.CubicInOut);
                    this.statusLabel.IsVisible = false;
                },
                async delegate
                {
                    await Task.Delay(delayMs);
                    this.statusLabel.Opacity = 0.0;
                    this.statusLabel.IsVisible = false;
                });
        }

        /// <summary>
        /// Clears the label at once with no animation. This is the public way to clear it from
        /// outside.
        /// </summary>
        public void HideStatus()
        {
            this.statusLabel.Opacity = 0.0;
            this.statusLabel.IsVisible = false;
        }

        /// <summary>
        /// The primary path runs the about 5-second fade-in, hold and fade-out of FlashStatusAsync.
        /// The fallback shows the label at full opacity for 3 s with no animation.
        /// </summary>
        private void FlashStatus()
        {
            SafeTaskRunner.RunSafelyWithFallback(this.FlashStatusAsync, this.ShowStatusBrieflyAsync);
        }

        /// <summary>
        /// Runs when the shop's last purchase time changes. On success, it sets Success color and
        /// Value21 text with no fade-out, so that message stays until something hides or replaces
        /// it. On failure, it shows the shop's LastPurchaseStatus in Alert1 and fades out after a
        /// 3000 ms wait plus a 1000 ms fade, about 4 s in all.
        /// </summary>
        private void OnLastPurchaseChanged()
        {
            if (this.shop.LastUpgradePurchaseSuccessful)
            {
                this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
                this.statusLabel.Text = SettingsStore.Instance.Value21;
                return;
            }
            this.statusLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            this.statusLabel.Text = this.shop.LastPurchaseStatus;
            this.FadeOutStatus(3000);
        }

        /// <summary>
        /// FadeTo animates from whatever opacity the label has now up to 1, over 1000 ms with
        /// CubicInOut easing.
        /// </summary>
        private async Task FadeInStatusAsync()
        {
            await this.statusLabel.FadeTo(1.0, 1000u, Easing.CubicInOut);
        }

        private void RestoreStatusOpacity()
        {
            this.statusLabel.Opacity = 1.0;
        }

        /// <summary>
        /// Resets opacity to 0 before showing, so each flash starts from transparent even if an
        /// earlier message was still up. The timing is 1 s in, 3 s hold and 1 s out.
        /// </summary>
        private async Task FlashStatusAsync()
        {
            this.statusLabel.Opacity = 0.0;
            this.statusLabel.IsVisible = true;
            await this.statusLabel.FadeTo(1.0, 1000u, Easing.CubicInOut);
            await Task.Delay(3000);
            await this.statusLabel.FadeTo(0.0, 1000u, Easing.CubicInOut);
            this.statusLabel.IsVisible = false;
        }

        /// <summary>
        /// Keeps the same 3-second hold as the animated flash but switches opacity and visibility
        /// directly, with no animations.
        /// </summary>
        private async Task ShowStatusBrieflyAsync()
        {
            this.statusLabel.IsVisible = true;
            this.statusLabel.Opacity = 1.0;
            await Task.Delay(3000);
            this.statusLabel.Opacity = 0.0;
            this.statusLabel.IsVisible = false;
        }
    }
}
