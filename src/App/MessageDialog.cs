/*
 * Builds a full-screen message dialog entirely in its constructor: two dividers around a logo
 * header, then a title, a message and up to two buttons, all placed in a band centered vertically
 * on the screen. The buttons and the close control are wired only through commands. One button
 * closes all navigation, an optional one runs the caller's action, and the close control clears
 * overlay messages and then schedules a launch check.
 */
using System;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App {
    internal class MessageDialog : AbsoluteLayout, IDisposable {
        /// <summary>
        /// Vertical stack that holds the dividers, the header and the text and button grid; it
        /// fills the middle row of the outer grid.
        /// </summary>
        private StackLayout contentStack;
        /// <summary>
        /// Three-column grid: the title and message span every column, and the buttons sit in the
        /// outer columns of the last row.
        /// </summary>
        private Grid buttonGrid;
        private bool dismissed;

        internal MessageDialog(string title, string message, string actionText, Action action) {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            var layoutGrid = new Grid() {RowSpacing = 0.0};
            layoutGrid.VerticalOptions = LayoutOptions.Center;
            var layoutRows = new RowDefinitionCollection();
            // The two half-star rows split the leftover height equally, so the Auto row between
            // them stays centered with a one-unit line above it (row 1) and below it (row 3).
            layoutRows.Add(new RowDefinition() {Height = new GridLength(0.5, GridUnitType.Star)});
            layoutRows.Add(new RowDefinition() {Height = new GridLength(1.0, GridUnitType.Absolute)});
            layoutRows.Add(new RowDefinition() {Height = GridLength.Auto});
            layoutRows.Add(new RowDefinition() {Height = new GridLength(1.0, GridUnitType.Absolute)});
            layoutRows.Add(new RowDefinition() {Height = new GridLength(0.5, GridUnitType.Star)});
            layoutGrid.RowDefinitions = layoutRows;
            var layoutColumns = new ColumnDefinitionCollection();
            layoutColumns.Add(new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)});
            layoutGrid.ColumnDefinitions = layoutColumns;

            layoutGrid.Children.Add(new BoxView() {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)}, 0, 1);
            layoutGrid.Children.Add(new BoxView() {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)}, 0, 3);

            var stack = new StackLayout();
            stack.Padding = new Thickness(20.0, 5.0);
            contentStack = stack;

            // The same divider image appears above and below the header, framing the logo row.
            contentStack.Children.Add(new CachedImageView(false) {ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill});

            var header = new StackLayout() {Orientation = StackOrientation.Horizontal};
            ContentView logo = new ContentView() {Content = ImageFactory.CreateImage(ImageEnum.ICN_LOGO2, false)};
            logo.HeightRequest = 40.0;
            header.Children.Add(logo);
            // This empty expanding view takes up the spare width and pushes the logo to the left
            // edge.
            header.Children.Add(new ContentView() {HorizontalOptions = LayoutOptions.FillAndExpand});
            contentStack.Children.Add(header);

            contentStack.Children.Add(new CachedImageView(false) {ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill});

            var grid = new Grid();
            var gridColumns = new ColumnDefinitionCollection();
            gridColumns.Add(new ColumnDefinition() {Width = GridLength.Auto});
            gridColumns.Add(new ColumnDefinition() {Width = new GridLength(1.0, GridUnitType.Star)});
            gridColumns.Add(new ColumnDefinition() {Width = GridLength.Auto});
            grid.ColumnDefinitions = gridColumns;
            var gridRows = new RowDefinitionCollection();
            gridRows.Add(new RowDefinition() {Height = GridLength.Auto});
            gridRows.Add(new RowDefinition() {Height = GridLength.Auto});
            gridRows.Add(new RowDefinition() {Height = GridLength.Auto});
            grid.RowDefinitions = gridRows;
            buttonGrid = grid;

            // A null title or message is shown as empty text rather than passed on to the label.
            var titleLabel = new ThemedLabel() {Text = title ?? string.Empty, NamedFontSize = NamedSize.Large, HorizontalTextAlignment = TextAlignment.Start};
            var messageLabel = new ThemedLabel() {Text = message ?? string.Empty, HorizontalTextAlignment = TextAlignment.Start};

            // The arguments give left, right, top and bottom, so the title covers columns 0 to 2
            // of row 0 and the message does the same in row 1.
            buttonGrid.Children.Add(titleLabel, 0, 3, 0, 1);
            buttonGrid.Children.Add(messageLabel, 0, 3, 1, 2);

            var settingsButton = new ActionButton() {Content = SettingsStore.Instance.SettingNineText};
            settingsButton.ClickCommand = new RelayCommand(StringTable.GetString(28669), new Action(AppContext.Services.Navigation.CloseAll), null, null);
            // The settings button goes in column 0 of row 2, and its text comes from the settings
            // store.
            buttonGrid.Children.Add(settingsButton, 0, 2);

            // The action button appears only when both text and action are given. Otherwise column
            // 2 of row 2 stays empty and the star column absorbs the width.
            if(!string.IsNullOrEmpty(actionText) && action != null) {
                var actionButton = new ActionButton() {Content = actionText, BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1), ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)};
                actionButton.ClickCommand = new RelayCommand(StringTable.GetString(28630), action, null, null);
                buttonGrid.Children.Add(actionButton, 2, 2);
            }

            contentStack.Children.Add(buttonGrid);

            layoutGrid.Children.Add(contentStack, 0, 2);
            // The close button shares cell (0, 2) with the content and is added after it, so it is
            // drawn on top.
            var closeButton = new CloseButtonView() {ClickCommand = new RelayCommand(StringTable.GetString(27649), new Action(Close), null, null)};
            layoutGrid.Children.Add(closeButton, 0, 2);

            // With AbsoluteLayoutFlags.All, the rectangle (0, 0, 1, 1) is proportional, so the
            // layout fills the dialog.
            Children.Add(layoutGrid, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Clears the overlay's messages first, then asks navigation to schedule a launch check.
        /// </summary>
        private void Close() {
            AppContext.GameState.Overlay.ClearMessages();
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        public void Dispose() {
        }
    }
}
