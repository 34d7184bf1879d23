/*
 * Shows a chat-color shop page: a preview post styled with the current foreground and background
 * colors, and a scrollable two-sided grid of color swatches built from the messaging view model's
 * upgrade catalog. Initialize wires the view model and property bindings once; catalog changes
 * rebuild the grid through PopulateGrid, and preview-color changes restyle the preview. Tapping a
 * swatch asks the view model to change a color, while a coin button on an unowned item opens a
 * cost confirmation (ApplyPatch) whose accept callback purchases it. Only one confirmation exists
 * at a time in _usePatch, and a catalog rebuild tears it down.
 */
namespace App {
    using System;
    using System.Linq;
    using Zennorio.Client.Enums;
    using Xamarin.Forms;

    public class ChatCustomizationPage : AbsoluteLayout {
        /// <summary>
        /// Used both as the width of the swatch columns and as the height of every swatch row, so
        /// the grid's height is this value times the row count.
        /// </summary>
        private const double _buttonWidth = 50;
        private const double _padding = 15;
        private const double _boxHeight = 4;
        /// <summary>
        /// The view model everything reads from and writes to; it is null until the first
        /// Initialize call.
        /// </summary>
        private MessagingViewModel _context;
        private PropertyBinder _crashBinding;
        private bool _isInit;
        private PostView _previewView;
        private ScrollView _scrollView;
        /// <summary>
        /// The open purchase confirmation, or null; ApplyPatch replaces it, PopulateGrid disposes
        /// and clears it, and ChatPatchApply does nothing while it is null.
        /// </summary>
        private CostConfirmLayout _usePatch;
        /// <summary>
        /// On the first call this wires the view model, builds the layout and registers bindings;
        /// later calls only ask the view model to refresh the catalog. Both paths make this page
        /// the navigation context.
        /// </summary>
        public void Initialize() {
            if (_isInit) {
                _context.refreshChatUpgradeCatalog();
            }
            else {
                _isInit = true;
                _context = AppContext.GameState.CommCenter;
                BindingContext = _context;
                _crashBinding = new PropertyBinder(_context);
                // SetupLayout runs after the context is set because it reads the preview colors,
                // and before InitMats because the binding handlers write to _scrollView and
                // _previewView, which SetupLayout creates.
                _context.refreshChatUpgradeCatalog();
                SetupLayout();
                InitMats();
            }
            AppContext.Services.Navigation.SetContext(this);
        }
        /// <summary>
        /// Binds catalog changes to PopulateGrid and the two preview colors to their handlers, then
        /// calls InvokeAll after all three are registered.
        /// </summary>
        private void InitMats() {
            _crashBinding.BindProperty( PropertyNames.NameOf<MessagingViewModel>( c => c.ChatUpgradesCatalog ), PopulateGrid, true );
            _crashBinding.BindProperty( PropertyNames.NameOf<MessagingViewModel>( c => c.PreviewForegroundColor ), OnColorPalettePinged, true );
            _crashBinding.BindProperty( PropertyNames.NameOf<MessagingViewModel>( c => c.PreviewBackgroundColor ), OnUnlockPatchesPinged, true );
            _crashBinding.InvokeAll();
        }
        /// <summary>
        /// Opens a confirmation for buying the catalog item whose GameItemId matches; if the
        /// catalog is null or holds no match, nothing is shown.
        /// </summary>
        private void ApplyPatch(int itemId) {
            var patches = _context.ChatUpgradesCatalog?.Where ( p => p.GameItemId == itemId ).FirstOrDefault ( );
            if ( patches == null )
                return;
            // Two auto rows over a 50-wide column and a star column: the coin total sits top
            // right, the color sample bottom left and the item kind bottom right.
            var content = new Grid {
                RowDefinitions = { new RowDefinition {
                    Height = GridLength.Auto
                }, new RowDefinition {
                    Height = GridLength.Auto
                } },
                ColumnDefinitions = { new ColumnDefinition {
                    Width = new GridLength ( 50 )
                }, new ColumnDefinition {
                    Width = new GridLength ( 1, GridUnitType.Star )
                } },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var coinsLabel = LabelFactory.CreateNamedLabel( string.Format ( SettingsStore.Instance.SettingText702, AppContext.GameState.Hud.Coins ), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            coinsLabel.HorizontalTextAlignment = TextAlignment.End;
            content.Children.Add ( coinsLabel, 1, 0 );
            // A 50x50 Primary1 box under a 48x48 box in the same cell leaves a 1-unit Primary1
            // border around the item's color, which Value supplies as a hex string.
            content.Children.Add ( new BoxView { Color = SkinColorPalette.GetSkinColor( SkinColors.Primary1 ), HeightRequest = 50, WidthRequest = 50, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }, 0, 1 );
            content.Children.Add ( new BoxView { Color = Color.FromHex ( patches.Value ), HeightRequest = 48, WidthRequest = 48,
                VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }, 0, 1 );
            Label kindLabel = null;
            // Only foreground and background items get a kind label; any other item type returns
            // before a confirmation is created.
            if ( patches.ItemType == GameItemEnum.ChatForeground )
                kindLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.Value77, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            else if ( patches.ItemType == GameItemEnum.ChatBackground )
                kindLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.Value75, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            else
                return;
            content.Children.Add ( kindLabel, 1, 1 );
            // The previous confirmation is disposed before being replaced so only one is open.
            if ( _usePatch != null )
                _usePatch.Dispose();
            // The accept callback captures itemId, and the item's CoinCost is passed as the price.
            _usePatch = new CostConfirmLayout( content, () => ChatPatchApply( itemId ), null, 0, patches.CoinCost, 0 );
            AppContext.Services.Navigation.SetContext( _usePatch );
        }
        /// <summary>
        /// Runs when the confirmation is accepted; it bails out if PopulateGrid has already cleared
        /// the confirmation, otherwise it calls EnsureContentLayout on it and then requests the
        /// purchase from the view model.
        /// </summary>
        private void ChatPatchApply(int itemId) {
            if ( _usePatch == null )
                return;
            _usePatch.EnsureContentLayout();
            _context.purchaseChatUpgrade( itemId );
        }
        /// <summary>
        /// Swatch taps call this whether or not the item is owned; the view model decides what the
        /// change does.
        /// </summary>
        private void SetChatForeground(String color) {
            _context.changeForegroundColor( color );
        }
        private void SetChatBubbleBackground(String color) {
            _context.changeBackgroundColor( color );
        }
        /// <summary>
        /// Builds the page: a full-size grid of seven rows (40, 25, 20, 65, 30, 30, then a star
        /// row) over two equal columns. The header, divider, preview and hint span both columns,
        /// the two color headings split row 5, and the star row holds the scroll view that
        /// PopulateGrid fills.
        /// </summary>
        private void SetupLayout() {
            BackgroundColor = SkinColorPalette.GetSkinColor( SkinColors.Background3 );
            GestureRecognizers.Add( new TapGestureRecognizer { Command = new RelayCommand( StringTable.GetString( 4939 ), OnBackgroundTapped, null, null ) } );
            var greyLayout = new Grid { RowDefinitions = { new RowDefinition {
					Height = new GridLength ( 40 )
				}, new RowDefinition {
                    Height = new GridLength ( 25 )
                }, new RowDefinition {
					Height = new GridLength ( 20 )
				}, new RowDefinition {
					Height = new GridLength ( 65 )
				}, new RowDefinition {
					Height = new GridLength ( 30 )
				}, new RowDefinition {
					Height = new GridLength ( 30 )
				}, new RowDefinition {
					Height = new GridLength ( 1, GridUnitType.Star )
				} }, ColumnDefinitions = { new ColumnDefinition {
					Width = new GridLength ( 0.5, GridUnitType.Star )
				}, new ColumnDefinition {
					Width = new GridLength ( 0.5, GridUnitType.Star )
				} } };
            var closeButton = new ImageLabelRow { HeightRequest = 30, Image = ImageEnum.ICN_DOUBLE_ARROW, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start, Text = SettingsStore.Instance.Value73.ToUpper(), ClickCommand = new RelayCommand( StringTable.GetString( 4928 ), OnCloseClicked, null, null ) };
            greyLayout.Children.Add( closeButton, 0, 0 );
            var settingsIcon = ImageFactory.CreateImage( ImageEnum.ICN_MENU_SETTINGS, false );
            settingsIcon.HorizontalOptions = LayoutOptions.Start;
            // Children.Add(view, left, right, top, bottom) uses exclusive ends, so (0, 2, 1, 2)
            // spans both columns of row 1; the icon and the title share that cell, with the
            // title's 50 left margin keeping it clear of the icon.
            greyLayout.Children.Add( settingsIcon, 0, 2, 1, 2 );
            var textLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.SettingText0511.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            textLabel.Margin = new Thickness( 50, 0, 0, 0 );
            textLabel.VerticalOptions = LayoutOptions.Center;
            greyLayout.Children.Add( textLabel, 0, 2, 1, 2 );
            greyLayout.Children.Add( new CachedImageView( false ) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 0, 2, 2, 3 );
            // The preview's Margin of 1 over the Primary1 box added to the same cell just below
            // leaves a 1-unit colored border around the preview.
            _previewView = new PostView( false ) { Text = AppContext.GameState.Hud.Codename, Tags = new string[] { SettingsStore.Instance.SettingText0411 }, ShowIcons = true, Margin = new Thickness( 1 ) };
            // Initial colors are applied here as well as by the bound handlers, and a null preview
            // color keeps the view's default.
            if ( _context.PreviewForegroundColor != null )
                _previewView.TextColor = Color.FromHex( _context.PreviewForegroundColor.Value );
            if ( _context.PreviewBackgroundColor != null )
                _previewView.BackgroundColor = Color.FromHex( _context.PreviewBackgroundColor.Value );
            greyLayout.Children.Add( new BoxView { Color = SkinColorPalette.GetSkinColor( SkinColors.Primary1 ) }, 0, 2, 3, 4 );
            greyLayout.Children.Add( _previewView, 0, 2, 3, 4 );
            var hintLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.SettingText0611, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            hintLabel.HorizontalTextAlignment = TextAlignment.Center;
            greyLayout.Children.Add( hintLabel, 0, 2, 4, 5 );
            // Value77 and Value75 head the left and right halves, matching the labels ApplyPatch
            // uses for foreground and background items, and PopulateGrid places foreground
            // swatches on the left and background swatches on the right.
            var colorsLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.Value77, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            colorsLabel.HorizontalTextAlignment = TextAlignment.Center;
            greyLayout.Children.Add( colorsLabel, 0, 5 );
            var backgroundLabel = LabelFactory.CreateNamedLabel( SettingsStore.Instance.Value75, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
            backgroundLabel.HorizontalTextAlignment = TextAlignment.Center;
            greyLayout.Children.Add( backgroundLabel, 1, 5 );
            greyLayout.Children.Add( new BoxView { Color = SkinColorPalette.GetSkinColor( SkinColors.Primary1 ), HeightRequest = 1, VerticalOptions = LayoutOptions.End }, 0, 2, 5, 6 );
            // A 1-wide line at the left edge of column 1 divides the two headings.
            greyLayout.Children.Add( new BoxView { Color = SkinColorPalette.GetSkinColor( SkinColors.Primary1 ), WidthRequest = 1, HorizontalOptions = LayoutOptions.Start }, 1, 5 );
            _scrollView = new ScrollView();
            // The spinner stays until PopulateGrid sets content; a null catalog leaves it in
            // place.
            _scrollView.Content = new SpinnerView();
            greyLayout.Children.Add( _scrollView, 0, 2, 6, 7 );
            Children.Add( greyLayout, new Rectangle( 0, 0, 1, 1 ), AbsoluteLayoutFlags.All );
        }
        private void OnBackgroundTapped() {
        }
        private void OnCloseClicked() {
            CloseView();
        }
        /// <summary>
        /// Closing hands off to the navigation service's ScheduleLaunchCheck.
        /// </summary>
        private void CloseView() {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }
        /// <summary>
        /// Builds nothing; layout, bindings and the view model come from the first Initialize call.
        /// </summary>
        public ChatCustomizationPage() {
        }
        /// <summary>
        /// Rebuilds the swatch grid from the catalog. It first closes any open purchase
        /// confirmation, because it may refer to catalog state that is being replaced.
        /// </summary>
        private void PopulateGrid() {
            if ( _usePatch != null ) {
                AppContext.Services.Navigation.SetPage( _usePatch.GetHashCode() );
                _usePatch.RemoveContentLayout();
                _usePatch.Dispose();
                _usePatch = null;
            }
            if ( _context.ChatUpgradesCatalog == null ) return;
            // Content is cleared before the count check, so a catalog with no foreground or
            // background items leaves the scroll view empty rather than showing the spinner.
            _scrollView.Content = null;
            var foregrounds = _context.ChatUpgradesCatalog.Where ( p => p.ItemType == GameItemEnum.ChatForeground ).ToList();
            var backgrounds = _context.ChatUpgradesCatalog.Where ( p => p.ItemType == GameItemEnum.ChatBackground ).ToList();
            // One row per index up to the longer list: with 5 foreground and 3 background items
            // there are 5 rows, and rows 3 and 4 have only a left-hand swatch.
            var toRet2 = new int[] { foregrounds.Count, backgrounds.Count }.Max();
            if ( toRet2 <= 0 ) return;
            var iconWidth = 30d;
            // The two outer columns share what the four fixed columns leave over; with a
            // LayoutScale of 360 this gives 0.5 * (360 - 2 * (50 + 30)) = 100, and
            // 100+50+30+30+50+100 adds back up to the 360 set as the grid's width.
            var toRet = 0.5 * ( App2.LayoutScale - ( 2 * ( _buttonWidth + iconWidth ) ) );
            var columns = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            columns.WidthRequest = App2.LayoutScale;
            columns.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition {
					Width = new GridLength ( toRet )
				}, new ColumnDefinition {
					Width = new GridLength ( _buttonWidth )
				}, new ColumnDefinition {
					Width = new GridLength ( iconWidth )
				}, new ColumnDefinition {
					Width = new GridLength ( iconWidth )
				}, new ColumnDefinition {
					Width = new GridLength ( _buttonWidth )
				}, new ColumnDefinition {
					Width = new GridLength ( toRet )
				} };
            for ( int index = 0; index < toRet2; index++ ) {
                columns.RowDefinitions.Add(new RowDefinition { Height = new GridLength(_buttonWidth) });
            }
            // A faint white box spanning all six columns and every row is added first so it is
            // drawn behind the swatches.
            columns.Children.Add ( new BoxView { Color = Color.White, Opacity = 0.15 }, 0, 6, 0, toRet2 );
            for ( var i = 0; i < toRet2; i++ ) {
                // Foreground items use column 1 for the swatch, column 2 for the owned or lock
                // icon and column 0 for a caption or buy button.
                if ( foregrounds.Count > i ) {
                    var stack = foregrounds[i];
                    // The swatch is 42x42 centered in a 50x50 cell.
                    var swatch = new BoxView { Color = Color.FromHex ( stack.Value ), HeightRequest = 42, WidthRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                    // The lambda captures stack, declared inside the loop body, so each swatch's
                    // command changes to its own color.
                    swatch.GestureRecognizers.Add ( new TapGestureRecognizer { Command = new RelayCommand ( StringTable.GetString ( 4945 ), () => SetChatForeground ( stack.Value ), null, null ) } );
                    columns.Children.Add ( swatch, 1, i );
                    // One foreground value, matched against a string-table entry, always gets a
                    // checkmark or a lock icon and a Primary1 caption, and never a buy button.
                    if ( stack.Value == StringTable.GetString ( 4953 ) ) {
                        columns.Children.Add ( _context.hasUpgradeWithValue ( stack.Value ) ? new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_CHECKMARK_SM, WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) } : new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_LOCK, WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) }, 2, i );
                        var caption = LabelFactory.CreateNamedLabel ( SettingsStore.Instance.Value52, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
                        caption.VerticalOptions = LayoutOptions.Center;
                        caption.HorizontalTextAlignment = TextAlignment.End;
                        caption.TextColor = SkinColorPalette.GetSkinColor ( SkinColors.Primary1 );
                        columns.Children.Add ( caption, 0, i );
                    }
                    else if ( _context.hasUpgradeWithValue ( stack.Value ) ) {
                        columns.Children.Add ( new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_CHECKMARK_SM, WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) }, 2, i );
                    }
                    else {
                        // An unowned item gets a coin button right-aligned against the swatch;
                        // tapping it opens ApplyPatch for this item's GameItemId.
                        columns.Children.Add ( new ImageLabelRow { Image = ImageEnum.ICN_COIN_SM, HeightRequest = 30, Text = SettingsStore.Instance.SettingText732, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Margin = new Thickness ( 0, 0, 5, 0 ), ClickCommand = new RelayCommand ( StringTable.GetString ( 4950 ), () => ApplyPatch ( stack.GameItemId ), null, null ) }, 0, i );
                    }
                }
                // Background items mirror the foreground layout: swatch in column 4, icon in
                // column 3 and caption or buy button in column 5, with alignments flipped toward
                // the swatch.
                if ( backgrounds.Count > i ) {
                    var layout = backgrounds[i];
                    var swatch = new BoxView { Color = Color.FromHex ( layout.Value ), HeightRequest = 42, WidthRequest = 42, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                    swatch.GestureRecognizers.Add ( new TapGestureRecognizer { Command = new RelayCommand ( StringTable.GetString ( 4945 ), () => SetChatBubbleBackground ( layout.Value ), null, null ) } );
                    columns.Children.Add ( swatch, 4, i );
                    // The background side has its own special value, with the same icon and
                    // caption handling as the foreground one.
                    if ( layout.Value == StringTable.GetString ( 4972 ) ) {
                        columns.Children.Add ( _context.hasUpgradeWithValue ( layout.Value ) ? new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_CHECKMARK_SM, WidthRequest = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) } : new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_LOCK, WidthRequest = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) }, 3, i );
                        var caption = LabelFactory.CreateNamedLabel ( SettingsStore.Instance.SettingText0711, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start );
                        caption.VerticalOptions = LayoutOptions.Center;
                        caption.TextColor = SkinColorPalette.GetSkinColor ( SkinColors.Primary1 );
                        columns.Children.Add ( caption, 5, i );
                    }
                    else if ( _context.hasUpgradeWithValue ( layout.Value ) ) {
                        columns.Children.Add ( new CachedImageView ( false ) { ImageKind = ImageEnum.ICN_CHECKMARK_SM, WidthRequest = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Margin = new Thickness ( 0, 4, 0, 0 ) }, 3, i );
                    }
                    else {
                        columns.Children.Add ( new ImageLabelRow { Image = ImageEnum.ICN_COIN_SM, HeightRequest = 30, Text = SettingsStore.Instance.SettingText732, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness ( 5, 0, 0, 0 ), ClickCommand = new RelayCommand ( StringTable.GetString ( 4964 ), () => ApplyPatch ( layout.GameItemId ), null, null ) }, 5, i );
                    }
                }
            }
            // An explicit height of 50 per row: 5 rows give 250, matching the fixed row
            // definitions inside the scroll view.
            columns.HeightRequest = _buttonWidth * columns.RowDefinitions.Count;
            _scrollView.Content = columns;
        }
        /// <summary>
        /// Keeps the preview text in step with the bound foreground color and ignores a null value,
        /// leaving the last color applied.
        /// </summary>
        private void OnColorPalettePinged() {
            if ( _context.PreviewForegroundColor == null ) return;
            _previewView.TextColor = Color.FromHex ( _context.PreviewForegroundColor.Value );
        }
        /// <summary>
        /// Keeps the preview background in step with the bound background color and ignores a null
        /// value, as the foreground handler does.
        /// </summary>
        private void OnUnlockPatchesPinged() {
            if ( _context.PreviewBackgroundColor == null ) return;
            _previewView.BackgroundColor = Color.FromHex ( _context.PreviewBackgroundColor.Value );
        }
    }
}
