/*
 * Shows a framed panel of emoticon categories in a carousel and lets the user buy categories they
 * do not own. Initialize runs setup once: it takes the messaging view model from AppContext,
 * builds the layout and binds two model properties. Catalog changes rebuild the carousel through
 * RefreshEmoticons, and the refreshing flag shows or hides a spinner mask. Moving the carousel
 * calls ShowCategory, which maps the carousel position back to a catalog position and fills that
 * category's icon grid the first time it is shown. The buy button opens a CostConfirmLayout whose
 * confirm callback calls purchaseChatUpgrade, and the next catalog rebuild closes that overlay.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class EmoticonPanel : Grid, IDisposable
    {
        private MessagingViewModel _model;
        private PropertyBinder _binder;

        private Label _categoryName;
        private CarouselGrid _categorySelector;
        /// <summary>
        /// Kept in step with _categoryIndexes: entry i of each list belongs to carousel item i, so
        /// both are cleared and appended together.
        /// </summary>
        private List<Grid> _categoryGrids;
        /// <summary>
        /// Holds, for each carousel item, its position in AllEmoticonCategories, which can differ
        /// when categories are skipped.
        /// </summary>
        private List<int> _categoryIndexes = new List<int>();

        private ActionButton _buyButton;
        private Label _noEmoticonsLabel;
        private ContentView blockView;

        /// <summary>
        /// Set on the first Initialize call so that layout, bindings and the model are set up only
        /// once.
        /// </summary>
        private bool started;

        private CostConfirmLayout _yesNoOverlay;

        /// <summary>
        /// Nothing is built here; Initialize must run before any other member, because every field
        /// it uses is assigned there.
        /// </summary>
        internal EmoticonPanel()
        {
        }

        internal void Initialize()
        {
            // Later calls skip setup and only make the panel visible again.
            if (!started)
            {
                started = true;

                this._model = AppContext.GameState.CommCenter;
                this._binder = new PropertyBinder(_model);

                this.InitialiseGrid();
                this.CreateEmoticonCategories();

                // With no catalog yet, the mask stays up and a refresh is requested; the carousel
                // is filled when the catalog binding calls OnCatalogChanged.
                if (_model.AllEmoticonCategories == null || _model.AllEmoticonCategories.Count <= 0)
                {
                    this.blockView.IsVisible = true;
                    this._model.refreshChatUpgradeCatalog();
                }
                else
                {
                    this.blockView.IsVisible = false;
                    this.RefreshEmoticons();
                }
            }

            this.IsVisible = true;
        }

        private void InitialiseGrid()
        {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            // Six columns: 10 margin, 1 border, star content, 20, 1 border, 10 margin.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(10, GridUnitType.Absolute) }
            };

            // Seven rows: 10 margin, 1 border, 35 header, star carousel, 40 buy button, 1 border,
            // 10 margin.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },

                new RowDefinition { Height = new GridLength(35, GridUnitType.Absolute) },
                
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },

                new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) },
                
                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },

                new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) },
            };

            // The four BoxViews draw a one-unit frame; right and bottom bounds are exclusive, so
            // ColumnDefinitions.Count - 1 is 5 and the top line covers columns 1 to 4 in row 1.
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, ColumnDefinitions.Count - 1, 1, 2);
            // Bottom line: RowDefinitions.Count - 2 is 5, the lower border row.
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, ColumnDefinitions.Count - 1, RowDefinitions.Count - 2, RowDefinitions.Count - 1);
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 1, 2, 1, RowDefinitions.Count - 1);
            // Right line: ColumnDefinitions.Count - 2 is 4, the right border column, spanning rows
            // 1 to 5.
            Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, ColumnDefinitions.Count - 2, ColumnDefinitions.Count - 1, 1, RowDefinitions.Count - 1);

            _categoryName = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _categoryName.VerticalTextAlignment = TextAlignment.Center;
            // Spans columns 2 and 3 of the 35-unit header row.
            Children.Add(_categoryName, 2, 4, 2, 3);

            CloseButtonView closeButton = new CloseButtonView()
            {
                ClickCommand = new RelayCommand(StringTable.GetString(4987), OnCloseClicked, null, null)
            };
            // Spans columns 1 to 4 and rows 1 to 3, so it overlaps the header and carousel areas.
            Children.Add(closeButton, 1, 5, 1, 4);

            //CategorySelector
            _categorySelector = new CarouselGrid();
            // ShowCategory receives the carousel index, which indexes both _categoryGrids and
            // _categoryIndexes.
            _categorySelector.IndexChanged = ShowCategory;

            // The carousel fills the star-sized row 3.
            Children.Add(_categorySelector, 2, 4, 3, 4);

            _buyButton = new ActionButton()
            {
                HeightRequest = 40,
                Content = SettingsStore.Instance.SettingText732.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4977), OnToStoreButtonClicked, null, null)
            };
            this.Children.Add(_buyButton, 2, 4, 4, 5);

            this._noEmoticonsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText473.ToUpper(), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this._noEmoticonsLabel.VerticalTextAlignment = TextAlignment.Center;
            this._noEmoticonsLabel.HorizontalTextAlignment = TextAlignment.Center;
            this._noEmoticonsLabel.IsVisible = false;

            // Shares row 4 with the buy button; ShowCategory shows exactly one of the two.
            this.Children.Add(this._noEmoticonsLabel, 2, 5, 4, 5);

            SpinnerView spinner = new SpinnerView();

            this.blockView = new ContentView()
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Mask),
                Content = spinner
            };
            // Covers the carousel and buy rows with a masked spinner while the catalog is
            // refreshing.
            Children.Add(this.blockView, 2, 4, 3, 5);
        }

        void CreateEmoticonCategories()
        {
            // Property names come from expressions, so a rename of ChatUpgradesCatalog or
            // RefreshingChatUpgrades in the model carries over to these bindings.
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(_ => _.ChatUpgradesCatalog), OnCatalogChanged, true);
            _binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(_ => _.RefreshingChatUpgrades), ConfigureRefreshingStatus, true);
        }

        private void RefreshEmoticons()
        {
            // A confirmation overlay left open from the buy flow is removed and disposed before
            // the rebuild; clearing the field also stops ConfirmPurchase from buying through it.
            if (this._yesNoOverlay != null)
            {
                AppContext.Services.Navigation.SetPage(this._yesNoOverlay.GetHashCode());
                this._yesNoOverlay.RemoveContentLayout();
                this._yesNoOverlay.Dispose();
                this._yesNoOverlay = null;
            }


            // A null catalog leaves the current carousel and grids as they are.
            if (this._model.AllEmoticonCategories == null) return;

            if (this._categoryGrids == null)
            {
                this._categoryGrids = new List<Grid>();
            }

            // One grid is added per category that has a lead emoticon; _categoryIndexes records
            // each grid's position in AllEmoticonCategories.
            this._categoryGrids.Clear();
            this._categoryIndexes.Clear();

            List<ImageView> carouselItems = new List<ImageView>();

            // Starts at -1 and increments before the skip check, so it stays equal to the catalog
            // position even for skipped categories. Example: catalog A, B, C where B has no lead
            // emoticon gives two grids and _categoryIndexes [0, 2].
            int categoryIndex = -1;
            foreach (string category in this._model.AllEmoticonCategories)
            {
                categoryIndex++;
                // The lead emoticon supplies the carousel thumbnail; OnToStoreButtonClicked looks
                // it up again for its ID and cost.
                GameItem emoticon = this._model.findEmoticon(category, true);

                if (emoticon == null) continue;

                CachedImageView icons = new CachedImageView(false)
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    CacheEnabled = true,
                    ImageUri = emoticon.Value,
                };

                // Five equal columns and one auto row; the grid is left empty here and filled by
                // ShowCategory on first display.
                Grid g = new Grid()
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                    },

                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                this._categoryGrids.Add(g);
                this._categoryIndexes.Add(categoryIndex);

                ImageView item = new ImageView(icons, g);

                carouselItems.Add(item);
            }

            this._categorySelector.Items = carouselItems;

            // Selects the first carousel item after each rebuild.
            this._categorySelector.MoveTo(0, false);
        }

        public void ShowCategory(int tapped)
        {
            // Positions at or beyond the grid count are ignored, e.g. when the carousel has no
            // items.
            if (tapped >= _categoryGrids.Count) return;

            int index = _categoryIndexes[tapped];

            this._categoryName.Text = _model.getEmoticonCategoryName(index);

            string category = _model.AllEmoticonCategories[index];

            // Owned categories are those in EmoticonCategories; for them the buy button is swapped
            // for the label.
            bool isOwned = _model.EmoticonCategories.Contains(category);

            this._buyButton.IsVisible = !isOwned;
            this._noEmoticonsLabel.IsVisible = isOwned;

            Grid g = _categoryGrids[tapped];

            // A grid with children was already filled, so icons are built at most once per grid
            // per rebuild.
            if (g.Children.Count != 0) return;

            List<GameItem> icons = _model.getEmoticonsByCategory(_model.AllEmoticonCategories[index], true);

            if (icons == null) return;

            if (icons.Count <= 0) return;

            //traverse each iconModel
            int r = 0, i = 0;
            // i is the column (0 to 4) and r the row; after five icons i wraps and a new auto row
            // is added. Example: 12 icons fill rows 0 and 1 with five each and row 2 with two,
            // adding two rows to the initial one.
            foreach (GameItem icon in icons)
            {
                if (i > 4)
                {
                    i = 0;
                    r++;
                    if (g.RowDefinitions.Count < r + 1)
                    {
                        g.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }
                }

                CachedImageView chatIcon = new CachedImageView(false)
                {
                    ImageUri = icon.Value,
                    HeightRequest = 35,
                    WidthRequest = 35,
                    HorizontalOptions = LayoutOptions.Center,
                    LoadingPlaceholder = ImageFactory.ToImageSource(ImageEnum.PLACEHOLDER)
                };

                g.Children.Add(chatIcon, i, r);
                i++;
            }
        }

        private void OnToStoreButtonClicked()
        {
            int gameItemId;

            // Ignores a carousel position with no matching category, e.g. when the carousel is
            // empty.
            if (_categoryIndexes.Count <= _categorySelector.CurrentIndex) return;

            int categoryIndex = _categoryIndexes[_categorySelector.CurrentIndex];

            GameItem emoticon = _model.findEmoticon(_model.AllEmoticonCategories[categoryIndex], true);

            // Copied to a local so the confirm lambda below captures the ID chosen now.
            gameItemId = emoticon.GameItemId;

            // A non-positive item ID aborts the purchase flow.
            if (gameItemId <= 0) return;

            // Row 0 holds the coin balance across both columns; row 1 holds the icon in the
            // 50-unit column and the category name beside it.
            Grid content = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },

                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) }
                }
            };

            // SettingText702 is a format string filled with the current coin count from the HUD.
            Label coinsLabel = LabelFactory.CreateNamedLabel(string.Format(SettingsStore.Instance.SettingText702, AppContext.GameState.Hud.Coins), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            coinsLabel.HorizontalTextAlignment = TextAlignment.End;
            content.Children.Add(coinsLabel, 0, 2, 0, 1);

            CachedImageView icon = new CachedImageView(false)
            {
                ImageUri = emoticon.Value,
                HeightRequest = 48,
                WidthRequest = 48,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            content.Children.Add(icon, 0, 1);

            Label nameLabel = LabelFactory.CreateNamedLabel(_model.getEmoticonCategoryName(categoryIndex), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            content.Children.Add(nameLabel, 1, 1);

            // A previous overlay is disposed before being replaced, so only one confirmation is
            // held at a time.
            if (_yesNoOverlay != null)
            {
                _yesNoOverlay.Dispose();
            }

            // The confirm callback buys the captured item; the lead emoticon's CoinCost is passed
            // as the price.
            _yesNoOverlay = new CostConfirmLayout(content, () => this.ConfirmPurchase(gameItemId), null, 0, emoticon.CoinCost, 0);
            AppContext.Services.Navigation.SetContext(_yesNoOverlay);
        }

        private void ConfirmPurchase(int gameItemId)
        {
            if (_yesNoOverlay != null)
            {
                // Buys only while the overlay still exists; after RefreshEmoticons has cleared it,
                // confirming does nothing.
                _yesNoOverlay.EnsureContentLayout();
                _model.purchaseChatUpgrade(gameItemId);
            }
        }

        private void OnCloseClicked()
        {          
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }
      
        public void Dispose()
        {
        }

        /// <summary>
        /// Called through the ChatUpgradesCatalog binding; rebuilds carousel and grids from the new
        /// catalog.
        /// </summary>
        private void OnCatalogChanged()
        {
            this.RefreshEmoticons();
        }

        private void ConfigureRefreshingStatus()
        {
            // Called through the RefreshingChatUpgrades binding; the spinner mask is shown for
            // exactly as long as the flag is true.
            this.blockView.IsVisible = this._model.RefreshingChatUpgrades;
        }
    }
}
