/*
 * Builds one shop row for a consumable item and runs its purchase flow. The constructor lays out a
 * fixed grid with border strips, item image, name, unit price, inventory count and three pack
 * buttons, then watches the ShopViewModel's LastConsumablePurchaseUtc. Assigning Item sets the
 * BindingContext and fills in the icons, prices and colours that depend on the currency; the bound
 * labels and button states follow the view model after that. A pack tap goes through Purchase,
 * which buys at once or asks for confirmation first and shows a message in the result overlay.
 * OnPurchaseCompleted later replaces that message with success or failure text and fades the
 * overlay out.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App;

public class ConsumablePanel : Grid
{
    /// <summary>
    /// Assigned only through the Item setter and null until then. The purchase and currency
    /// handlers read it without checking, so they expect Item to have been set before a button is
    /// tapped.
    /// </summary>
    private ConsumableItemViewModel viewModel;
    /// <summary>
    /// Scope obtained once in the constructor. Both the purchase requests and the completion state
    /// (LastConsumablePurchaseUtc, LastConsumablePurchaseSuccessful, LastPurchaseStatus) are read
    /// from this same object.
    /// </summary>
    private ShopViewModel consumablePurchaseHelper;
    /// <summary>
    /// Wraps consumablePurchaseHelper so a single property change can be routed to a handler;
    /// SubscribeToPurchases uses it to reach OnPurchaseCompleted.
    /// </summary>
    private PropertyBinder apiActionSyncHelper;
    /// <summary>
    /// The three pack buttons are created with Secondary colours, and UpdateView recolours them for
    /// each item's currency.
    /// </summary>
    private ActionButton purchasePack1Button;
    private ActionButton purchasePack2Button;
    private ActionButton purchasePack3Button;
    private CachedImageView itemImage;
    private ThemedLabel purchaseNameLabel;
    private ThemedLabel inventoryCount;
    private ThemedLabel priceText;
    private CachedImageView priceCurrencyImage;
    private ThemedLabel pack1PriceText;
    private CachedImageView purchasePack1Image;
    private ThemedLabel pack2PriceText;
    private CachedImageView purchasePack2Image;
    private ThemedLabel pack3PriceText;
    private CachedImageView purchasePack3Image;
    /// <summary>
    /// Overlay over the pack row that shows purchase progress and results. It starts hidden with
    /// opacity 0, and ShowResult and HideResult switch visibility and opacity together.
    /// </summary>
    private ThemedLabel consumablePurchaseResultLabel;
    private CachedImageView requiredUpgradeImage;
    private ThemedLabel requiredUpgradeName;

    /// <summary>
    /// The order matters: BuildLayout creates every child view, including the result label, before
    /// SubscribeToPurchases wires up a handler that writes to that label.
    /// </summary>
    public ConsumablePanel()
	{
		consumablePurchaseHelper = AppContext.GameState.NewScope;
        apiActionSyncHelper = new PropertyBinder(consumablePurchaseHelper);
        this.BuildLayout();
        this.SubscribeToPurchases();
    }

	/// <summary>
	/// The getter returns the current view model. The setter applies a new one only when it has a
	/// positive ConsumableItemId.
	/// </summary>
	public ConsumableItemViewModel Item { 
		get => this.viewModel;
		set	{
			// Values with an id of zero or below are ignored. The previous view model and
			// everything already on screen stay as they are, and UpdateView is not called.
			if (value.ConsumableItemId > 0)
			{
				this.viewModel = value;
				this.UpdateView();
			}
		}
	}

	/// <summary>
	/// Refreshes the parts of the row that are set by code rather than bound. It can run many times
	/// on the same panel, so each branch below sets every value it controls and leaves nothing from
	/// the previous item.
	/// </summary>
	private void UpdateView()
	{
		// Bindings created in BuildLayout resolve their property paths against this context, so
		// the inventory count, the pack quantities, the pack IsActive states and the visibility of
		// the upgrade notice all switch to the new item here.
		this.BindingContext = this.viewModel;

        this.itemImage.ImageKind = OrderIcons.GetOrderIcon(this.viewModel.ConsumableItemId, false);

        this.purchaseNameLabel.Text = this.viewModel.PurchaseName;

		// The currency decides the icon, the price strings and the button palette together.
		// Qredits use Secondary colours and Cubes use Primary. Because the buttons are built with
		// Secondary colours, the Qredit branch also resets them after a cubes item was shown.
		if (this.viewModel.CanPurchaseForQredits)
		{
            this.priceCurrencyImage.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_QREDIT_SM;
            this.purchasePack1Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_QREDIT_SM;
            this.purchasePack2Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_QREDIT_SM;
            this.purchasePack3Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_QREDIT_SM;

            this.priceText.Text = this.viewModel.QreditPriceText;
            this.pack1PriceText.Text = this.viewModel.QreditPricePack1Text;
            this.pack2PriceText.Text = this.viewModel.QreditPricePack2Text;
            this.pack3PriceText.Text = this.viewModel.QreditPricePack3Text;

            this.purchasePack1Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1);
            this.purchasePack1Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4);
            this.purchasePack2Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1);
            this.purchasePack2Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4);
            this.purchasePack3Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1);
            this.purchasePack3Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4);
        }
		else
		{
            this.priceCurrencyImage.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_CUBE_SM;
            this.purchasePack1Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_CUBE_SM;
            this.purchasePack2Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_CUBE_SM;
            this.purchasePack3Image.ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_CUBE_SM;

            this.priceText.Text = this.viewModel.CubePriceText;
            this.pack1PriceText.Text = this.viewModel.CubePricePack1Text;
            this.pack2PriceText.Text = this.viewModel.CubePricePack2Text;
            this.pack3PriceText.Text = this.viewModel.CubePricePack3Text;

            this.purchasePack1Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
            this.purchasePack1Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary4);
            this.purchasePack2Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
            this.purchasePack2Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary4);
            this.purchasePack3Button.BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1);
            this.purchasePack3Button.EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary4);
        }

        // Runs after BindingContext is assigned, so the IsActive bindings on the pack buttons
        // already point at this view model when it runs.
        viewModel.RefreshPurchaseEnablement();

        // The required-upgrade icon and name are filled in even when the item has no prerequisite;
        // whether they show depends only on the HasRequiredUpgrade binding.
        this.requiredUpgradeImage.ImageKind = ImageIconMapper.GetIcon(this.viewModel.PrereqUpgradeFamilyId, false);
        this.requiredUpgradeName.Text = Zennorio.Client.Enums.ScopeUpgradeConverter.GetUpgradeFamilyName(this.viewModel.PrereqUpgradeFamilyId);
    }

	/// <summary>
	/// Only the first pack button is asked to schedule a refresh; the other two buttons and the
	/// labels are left untouched.
	/// </summary>
	public void Refresh() {
		purchasePack1Button.ScheduleRefresh();
	}

    /// <summary>
    /// Builds all child views once. Grid.Children.Add with four numbers takes left, right, top and
    /// bottom, where right and bottom are exclusive; with two numbers it takes column and row.
    /// </summary>
    private void BuildLayout()
    {
        this.Margin = new Thickness(0, 0, 0, 10);
        this.ColumnSpacing = 10;
        this.RowSpacing = 0;

        // Six columns: a 1-pixel border, a 60-pixel item image, a 15-pixel currency icon, a star
        // column for text, an auto-width inventory column and another 1-pixel border. The border
        // strips below use indices 0 and Count - 1.
        this.ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
            new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
            new ColumnDefinition { Width = new GridLength(15, GridUnitType.Absolute) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = GridLength.Auto },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
        };

        // Five rows: a 1-pixel border, a name row in medium font, a price row in default font, a
        // pack row as tall as both rows plus 20, and a 1-pixel border. Row 3 holds the overlapping
        // pack, upgrade and result views.
        this.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium) + ThemedLabel.ResolvePaddedFontSize(NamedSize.Default) + 20, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }
        };

        // Tinted block behind the inventory column. Columns 4 to 6 and rows 0 to 3 cover the
        // inventory count and the label under it, down to the bottom of the price row.
        this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary4) }, 4, 6, 0, 3);
        // Four Primary1 strips follow: top, bottom, left and right. Each uses the 1-pixel edge row
        // or column and spans the full other dimension.
        this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1) }, 0, this.ColumnDefinitions.Count, 0, 1);
        this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1) }, 0, this.ColumnDefinitions.Count, this.RowDefinitions.Count - 1, this.RowDefinitions.Count);
        this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1) }, 0, 1, 0, this.RowDefinitions.Count);
        this.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1) }, this.ColumnDefinitions.Count - 1, this.ColumnDefinitions.Count, 0, this.RowDefinitions.Count);

        this.itemImage = new CachedImageView(false)
        {
            VerticalOptions = LayoutOptions.Center
        };

        // The item image spans rows 1 and 2, so it sits beside both the name and the price.
        this.Children.Add(this.itemImage, 1, 2, 1, 3);

        this.purchaseNameLabel = new ThemedLabel
        {
            TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
            NamedFontSize = NamedSize.Medium,
            VerticalTextAlignment = TextAlignment.Center
        };

        this.Children.Add(this.purchaseNameLabel, 2, 4, 1, 2);

        this.priceCurrencyImage = new CachedImageView(false);

        this.Children.Add(this.priceCurrencyImage, 2, 2);

        this.priceText = new ThemedLabel
        {
            NamedFontSize = NamedSize.Medium,
            VerticalTextAlignment = TextAlignment.Center
        };

        this.Children.Add(this.priceText, 3, 2);

        this.inventoryCount = new ThemedLabel
        {
            NamedFontSize = NamedSize.Medium,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };

        // Bound rather than set in UpdateView, so the count updates whenever the view model raises
        // a change for InventoryCountText.
        this.inventoryCount.SetBinding(Label.TextProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.InventoryCountText));

        this.Children.Add(this.inventoryCount, 4, 6, 1, 2);

        // Static caption placed under the inventory count in column 4; its text comes from
        // SettingsStore and does not depend on the item.
        this.Children.Add(new ThemedLabel
        {
            Text = SettingsStore.Instance.SettingValue45,
            Margin = new Thickness(10, 0, 0, 0),
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        }, 4, 2);

        // Three equal star columns, one for each pack button. The single row is as tall as one
        // medium line plus one default line, which matches the two rows inside each pack grid.
        var packButtonsGrid = new Grid
        {
            Margin = new Thickness(0, 10),
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) }
            },
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium) + ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) },
            }
        };

        Grid pack1Grid;
        {
            // The button content for each pack: the bold quantity spans all four columns in row 0.
            // In row 1, two star columns of 0.5 on either side centre the auto-width icon and
            // price pair.
            pack1Grid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) }
                }
            };

            var purchaseQuantityLabel = new ThemedLabel
            {
                FontAttributes = FontAttributes.Bold,
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };

            purchaseQuantityLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.QtyPerItemPack1Text));

            // Quantity text is bound, while the icon and price beside it are set in UpdateView
            // because they depend on the currency.
            pack1Grid.Children.Add(purchaseQuantityLabel, 0, 4, 0, 1);

            this.purchasePack1Image = new CachedImageView(false) { Margin = new Thickness(0, 4) };

            pack1Grid.Children.Add(this.purchasePack1Image, 1, 1);

            this.pack1PriceText = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center };

            pack1Grid.Children.Add(this.pack1PriceText, 2, 1);
        }

        // ClickCommand buys this pack. DisabledCommand goes to currency purchase, which is
        // presumably what a tap does while IsActive is false. Only this button sets IsInteractive
        // to false.
        this.purchasePack1Button = new ActionButton
        {
            BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
            ForegroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1),
            EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4),
            Content = pack1Grid,
            IsInteractive = false,
            ClickCommand = new RelayCommand(StringTable.GetString(23888), this.BuyPack1, null, null),
            DisabledCommand = new RelayCommand(StringTable.GetString(23896), this.OpenCurrencyPurchase, null, null)
        };

        // IsActive follows EnablePurchasePack1 on the current view model; the second and third
        // buttons bind to their own pack flags in the same way.
        this.purchasePack1Button.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.EnablePurchasePack1));

        packButtonsGrid.Children.Add(this.purchasePack1Button, 0, 0);

        Grid pack2Grid;
        {
            pack2Grid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) }
                }
            };

            var purchaseQuantityLabel = new ThemedLabel
            {
                FontAttributes = FontAttributes.Bold,
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };

            purchaseQuantityLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.QtyPerItemPack2Text));

            pack2Grid.Children.Add(purchaseQuantityLabel, 0, 4, 0, 1);

            this.purchasePack2Image = new CachedImageView(false) { Margin = new Thickness(0, 4) };

            pack2Grid.Children.Add(this.purchasePack2Image, 1, 1);

            this.pack2PriceText = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center
            };

            pack2Grid.Children.Add(this.pack2PriceText, 2, 1);
        }

        // Built like the first pack button but uses BuyPack2. Unlike the first button, it does not
        // set IsInteractive.
        this.purchasePack2Button = new ActionButton
        {
            BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
            ForegroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1),
            EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4),
            Content = pack2Grid,
            ClickCommand = new RelayCommand(StringTable.GetString(23874), this.BuyPack2, null, null),
            DisabledCommand = new RelayCommand(StringTable.GetString(23896), this.OpenCurrencyPurchase, null, null)
        };

        this.purchasePack2Button.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.EnablePurchasePack2));

        packButtonsGrid.Children.Add(this.purchasePack2Button, 1, 0);

        Grid pack3Grid;
        {
            pack3Grid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) }
                }
            };

            var purchaseQuantityLabel = new ThemedLabel
            {
                FontAttributes = FontAttributes.Bold,
                NamedFontSize = NamedSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End
            };

            purchaseQuantityLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.QtyPerItemPack3Text));

            pack3Grid.Children.Add(purchaseQuantityLabel, 0, 4, 0, 1);

            this.purchasePack3Image = new CachedImageView(false) { Margin = new Thickness(0, 4) };

            pack3Grid.Children.Add(this.purchasePack3Image, 1, 1);

            this.pack3PriceText = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center
            };

            pack3Grid.Children.Add(this.pack3PriceText, 2, 1);
        }

        this.purchasePack3Button = new ActionButton
        {
            BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
            ForegroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1),
            EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4),
            Content = pack3Grid,
            ClickCommand = new RelayCommand(StringTable.GetString(23874), this.BuyPack3, null, null),
            DisabledCommand = new RelayCommand(StringTable.GetString(23896), this.OpenCurrencyPurchase, null, null)
        };

        this.purchasePack3Button.SetBinding(ActionButton.IsActiveProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.EnablePurchasePack3));

        packButtonsGrid.Children.Add(this.purchasePack3Button, 2, 0);

        // Pack buttons go into row 3 first. The upgrade notice and the result label are added to
        // the same cell later and so are drawn on top of them.
        this.Children.Add(packButtonsGrid, 1, 5, 3, 4);

        // Notice shown when the item needs a prerequisite upgrade: a warning title across the top,
        // then icon and name, and a button on the right that spans both rows.
        var requiredUpgradeGrid = new Grid
        {
            VerticalOptions = LayoutOptions.Center,
            BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
            ColumnSpacing = 10,
            RowSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = GridLength.Auto }
            },
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium), GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Default), GridUnitType.Absolute) }
            }
        };

        var upgradeRequiredLabel = new ThemedLabel
        {
            Text = SettingsStore.Instance.ConfigValue102.ToUpper(),
            NamedFontSize = NamedSize.Medium,
            ForegroundTheme = Zennorio.Client.Enums.SkinColors.Alert1,
            VerticalTextAlignment = TextAlignment.Center
        };

        this.requiredUpgradeImage = new CachedImageView(false);

        this.requiredUpgradeName = new ThemedLabel { VerticalTextAlignment = TextAlignment.Center };

        var viewUpgradeButton = new ActionButton
        {
            VerticalOptions = LayoutOptions.Center,
            Content = SettingsStore.Instance.SettingText732,
            ForegroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
            BorderColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary1),
            EnabledBackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Secondary4),
            ClickCommand = new RelayCommand(StringTable.GetString(23882), this.OpenRequiredUpgrade, null, null)
        };

        // Visibility comes from HasRequiredUpgrade passed through BindingConverter. When shown,
        // this grid with its Background3 fill covers the pack buttons under it.
        requiredUpgradeGrid.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ConsumableItemViewModel>(vm => vm.HasRequiredUpgrade), BindingMode.Default, new BindingConverter());

        requiredUpgradeGrid.Children.Add(upgradeRequiredLabel, 0, 3, 0, 1);
        requiredUpgradeGrid.Children.Add(this.requiredUpgradeImage, 0, 1);
        requiredUpgradeGrid.Children.Add(this.requiredUpgradeName, 1, 1);
        requiredUpgradeGrid.Children.Add(viewUpgradeButton, 2, 3, 0, 2);

        this.Children.Add(requiredUpgradeGrid, 1, 5, 3, 4);

        // Starts hidden and transparent. ShowResult reveals it, and HideResult fades it back out
        // after a delay.
        this.consumablePurchaseResultLabel = new ThemedLabel
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            Opacity = 0,
            IsVisible = false,
            Margin = new Thickness(0, 3)
        };

        // Added last, so while visible it covers both the pack buttons and the upgrade notice in
        // row 3.
        this.Children.Add(this.consumablePurchaseResultLabel, 1, 5, 3, 4);
    }

    /// <summary>
    /// Runs OnPurchaseCompleted whenever LastConsumablePurchaseUtc changes on the scope. The third
    /// argument is passed to BindProperty unchanged.
    /// </summary>
    private void SubscribeToPurchases()
    {
        this.apiActionSyncHelper.BindProperty(PropertyNames.NameOf<ShopViewModel>(scope => scope.LastConsumablePurchaseUtc), this.OnPurchaseCompleted, true);
    }

	/// <summary>
	/// The only handler that checks viewModel for null; with no item it does nothing. Otherwise it
	/// navigates to the upgrade page for the prerequisite family.
	/// </summary>
	private void OpenRequiredUpgrade()
    {
        if (this.viewModel != null)
        {
            AppContext.Services.Navigation.SetContext(new UpgradePage(this.viewModel.PrereqUpgradeFamilyId));
        }
    }

    /// <summary>
    /// Marks the walkthrough step as done before buying, then calls Purchase with a fixed quantity
    /// of 1 rather than a pack quantity from the view model.
    /// </summary>
    private void BuyPack1()
    {
        AppContext.Tutorial.Walkthrough.MarkStepDone(Zennorio.Client.Enums.WalkthroughEnum.PurchaseRefreshTapBuy);
        this.Purchase(1);
    }

    /// <summary>
    /// Buys the quantity the view model reports for pack 2; BuyPack3 does the same with QtyPack3.
    /// </summary>
    private void BuyPack2()
    {
        this.Purchase(this.viewModel.QtyPack2);
    }

    private void BuyPack3()
    {
        this.Purchase(this.viewModel.QtyPack3);
    }

    /// <summary>
    /// Works out the total cost as unit price times qty in the item's currency. Small totals are
    /// bought at once, larger ones only after confirmation. Either way, the result label shows
    /// Value20 text before PurchaseConsumableById is called, and the outcome arrives later through
    /// OnPurchaseCompleted.
    /// </summary>
    private void Purchase(int qty)
    {
        // True means Qredits. The default branch covers false and pays in Cubes.
        switch (this.viewModel.CanPurchaseForQredits)
        {
            case true:
            {
                var totalPurchasePrice = this.viewModel.QreditPrice * qty;

                // Totals under 10000 skip the dialog. For example, a price of 250 with qty 10
                // gives 2500 and buys at once, while a price of 5000 with qty 3 gives 15000 and
                // opens the confirmation.
                if (totalPurchasePrice < 10000)
                {
                    this.consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                    this.consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
                    this.consumablePurchaseResultLabel.Text = SettingsStore.Instance.Value20;
                    this.ShowResult();

                    this.consumablePurchaseHelper.PurchaseConsumableById(this.viewModel.ConsumableItemId, Zennorio.Client.Enums.InGameCurrencyEnum.Qredits, qty);

                    return;
                }

                // Formats the total for the confirmation text; the third argument is passed
                // through to FormatOrDefault.
                var qreditPriceString = NumberFormatter.FormatOrDefault(totalPurchasePrice, 1, StringTable.GetString(23914));

                // Navigates to a confirmation dialog whose message includes the formatted price.
                // The purchase runs only inside the callback, and only when the user confirms.
                AppContext.Services.Navigation.SetContext(new ConfirmDialog(string.Format(SettingsStore.Instance.SettingText403, qreditPriceString), SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, confirmed =>
                {
                    // Runs for both answers, before the confirmed check, so it is scheduled
                    // whether the purchase was confirmed or cancelled.
                    AppContext.Services.Navigation.ScheduleLaunchCheck();

                    if (confirmed)
                    {
                        this.consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                        this.consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
                        this.consumablePurchaseResultLabel.Text = SettingsStore.Instance.Value20;
                        this.ShowResult();

                        this.consumablePurchaseHelper.PurchaseConsumableById(this.viewModel.ConsumableItemId, Zennorio.Client.Enums.InGameCurrencyEnum.Qredits, qty);
                    }
                }));

                break;
            }
            default:
            {
                var totalPurchasePrice = this.viewModel.CubePrice * qty;

                // The Cubes limit is 5: a price of 2 with qty 2 gives 4 and buys at once, while a
                // price of 1 with qty 5 gives 5 and needs confirmation because the check is
                // strictly less than.
                if (totalPurchasePrice < 5)
                {
                    this.consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                    this.consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
                    this.consumablePurchaseResultLabel.Text = SettingsStore.Instance.Value20;
                    this.ShowResult();

                    this.consumablePurchaseHelper.PurchaseConsumableById(this.viewModel.ConsumableItemId, Zennorio.Client.Enums.InGameCurrencyEnum.Cubes, qty);

                    return;
                }

                var cubePriceString = NumberFormatter.FormatOrDefault(totalPurchasePrice, 1, StringTable.GetString(23914));

                AppContext.Services.Navigation.SetContext(new ConfirmDialog(string.Format(SettingsStore.Instance.SettingText393, cubePriceString), SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, confirmed =>
                {
                    AppContext.Services.Navigation.ScheduleLaunchCheck();

                    if (confirmed)
                    {
                        this.consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
                        this.consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
                        this.consumablePurchaseResultLabel.Text = SettingsStore.Instance.Value20;
                        this.ShowResult();

                        this.consumablePurchaseHelper.PurchaseConsumableById(this.viewModel.ConsumableItemId, Zennorio.Client.Enums.InGameCurrencyEnum.Cubes, qty);
                    }
                }));
                break;
            }
        }
    }

    /// <summary>
    /// Used as DisabledCommand on all three pack buttons. It opens the currency purchase view for
    /// the same currency that this item is priced in.
    /// </summary>
    private void OpenCurrencyPurchase()
    {
        if(this.viewModel.CanPurchaseForQredits)
        {
            AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(Zennorio.Client.Enums.InGameCurrencyEnum.Qredits));
            return;
        }
        AppContext.Services.Navigation.SetContext(new CurrencyPurchaseView(Zennorio.Client.Enums.InGameCurrencyEnum.Cubes));
    }

    /// <summary>
    /// Makes the label visible and resets its opacity to 0 first, so each purchase starts the
    /// fade-in from fully transparent even if an earlier message was still showing.
    /// </summary>
    private void ShowResult() {
		consumablePurchaseResultLabel.IsVisible = true;
        consumablePurchaseResultLabel.Opacity = 0.0d;
        // Runs the one-second fade-in through SafeTaskRunner and passes SetResultOpaque as the
        // callback, which sets full opacity directly without animating.
        SafeTaskRunner.RunSafelyWithCallback(this.FadeInResultAsync, this.SetResultOpaque);
    }

    /// <summary>
    /// Hides the result label after waiting delay milliseconds. Success waits 1000 and failure
    /// waits 3000, so a failure message stays on screen about 3 seconds before its 1-second fade
    /// begins.
    /// </summary>
    private void HideResult(int delay = 0)
    {
        // The first delegate fades to 0 and then clears IsVisible. The second waits the same delay
        // and sets the same end state without animating.
        SafeTaskRunner.RunSafelyWithFallback(
            async () =>
            {
                await Task.Delay(delay);
                await this.consumablePurchaseResultLabel.FadeTo(0.0d, 1000, Easing.CubicInOut);
                this.consumablePurchaseResultLabel.IsVisible = false;
            },
            async () =>
            {
                await Task.Delay(delay);
                this.consumablePurchaseResultLabel.Opacity = 0.0d;
                this.consumablePurchaseResultLabel.IsVisible = false;
            }
        );
    }

    /// <summary>
    /// Runs when LastConsumablePurchaseUtc changes on the scope. It replaces the message set in
    /// Purchase with a success text on a Success background, or with the scope's LastPurchaseStatus
    /// in Alert1 text, and then starts the delayed hide.
    /// </summary>
    private void OnPurchaseCompleted()
    {
        // The success path returns early, so the failure styling below applies only when the scope
        // reports that the last purchase did not succeed.
        if (consumablePurchaseHelper.LastConsumablePurchaseSuccessful)
        {
            consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Foreground1);
            consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Success);
            consumablePurchaseResultLabel.Text = SettingsStore.Instance.Value21;
            HideResult(1000);
            return;
        }

        consumablePurchaseResultLabel.TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Alert1);
        consumablePurchaseResultLabel.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
        // Failure text comes directly from the scope's status string rather than from
        // SettingsStore, so it shows whatever message the scope recorded for that purchase.
        consumablePurchaseResultLabel.Text = consumablePurchaseHelper.LastPurchaseStatus;
        HideResult(3000);
    }

    /// <summary>
    /// Animates the result label from its current opacity up to 1 over 1000 ms; ShowResult sets
    /// that starting opacity to 0 just before this runs.
    /// </summary>
    private async Task FadeInResultAsync()
    {
        await consumablePurchaseResultLabel.FadeTo(1.0d, 1000, Easing.CubicInOut);
    }

    /// <summary>
    /// Jumps straight to full opacity. ShowResult passes it to SafeTaskRunner as the callback.
    /// </summary>
    private void SetResultOpaque()
    {
        consumablePurchaseResultLabel.Opacity = 1.0d;
    }
}
