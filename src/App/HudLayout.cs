/*
 * Builds an overlay that shows the player's HUD details from game state inside a framed grid: a
 * heading between two dividers, an image beside codename and faction lines, a QR code image on a
 * white square, and a close button. The constructor registers the instance with the logger and
 * builds the layout once, and the finalizer releases that registration. Tapping close calls the
 * navigation service with this view's hash code.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    public class HudLayout : AbsoluteLayout
    {
        public HudLayout()
        {
            AppContext.Services.Logger.Track(this);
            BuildLayout();
        }


        /// <summary>
        /// Runs only when the garbage collector finalizes the instance, so the logger keeps its
        /// registration until then.
        /// </summary>
        ~HudLayout()
        {
            AppContext.Services.Logger.Release(this);
        }

        private void BuildLayout()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            // Columns are a 1-unit frame, a 30/70 star split of the remaining width, and a 1-unit
            // frame. Rows are a frame, a divider, a 35-unit heading, a divider, two rows for the
            // image and its two labels, a QR row and a frame.
            Grid eventsGrid = new Grid()
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition {Width = new GridLength(.3, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(.7, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Absolute)},
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = new GridLength(35, GridUnitType.Absolute)},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                },
                ColumnSpacing = 10,
                RowSpacing = 10
            };

            // The four BoxViews draw the frame. Grid.Children.Add takes left, right, top and
            // bottom with the right and bottom edges exclusive. With 4 columns and 8 rows, the top
            // edge is columns 0–4 of row 0, the bottom edge is row 7, the left edge is column 0
            // and the right edge is column 3. Deriving the edges from Count keeps the frame on the
            // outer cells if rows or columns are added.
            eventsGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, eventsGrid.ColumnDefinitions.Count, 0, 1);
            eventsGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, eventsGrid.ColumnDefinitions.Count, eventsGrid.RowDefinitions.Count - 1, eventsGrid.RowDefinitions.Count);
            eventsGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, eventsGrid.RowDefinitions.Count);
            eventsGrid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, eventsGrid.ColumnDefinitions.Count - 1, eventsGrid.ColumnDefinitions.Count, 0, eventsGrid.RowDefinitions.Count);

            eventsGrid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 1, 3, 1, 2);
            eventsGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue212.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center), 1, 3, 2, 3);
            eventsGrid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill }, 1, 3, 3, 4);

            // The faction name is substituted into a configured format string, so that string must
            // contain a {0} placeholder for the name to appear.
            Label factionLabel = LabelFactory.CreateNamedLabel(string.Format(SettingsStore.Instance.CacheEntry39Text, AppContext.GameState.Hud.FactionName), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // The width is 25% of LayoutScale. The image spans rows 4–5 in the narrow column, so
            // it sits beside both the codename and faction labels.
            CachedImageView hudImage = new CachedImageView(false) { ImageUri = AppContext.GameState.Hud.ImageUrl, Margin = new Thickness(5, 0), WidthRequest = App2.LayoutScale * 0.25, VerticalOptions = LayoutOptions.Start };
            Label codenameLabel = LabelFactory.CreateNamedLabel(AppContext.GameState.Hud.Codename + StringTable.GetString(28143), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

            // The QR area is a square of 0.6 × LayoutScale. The inner image is 40 smaller to allow
            // its 20-unit margin on each side. For example, a LayoutScale of 1000 gives a 600
            // square holding a 560 image.
            AbsoluteLayout absoluteLayout = new AbsoluteLayout()
            {
                WidthRequest = App2.LayoutScale * .6,
                HeightRequest = App2.LayoutScale * .6,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White
            };

            // With all flags proportional, Rectangle(.5, .5, 1, 1) centres the image and sizes it
            // to the whole white square.
            absoluteLayout.Children.Add(new CachedImageView(false)
            {
                ImageUri = AppContext.GameState.Hud.QRCodeImageURL,
                Margin = new Thickness(20),
                WidthRequest = App2.LayoutScale * .6 - 40,
                HeightRequest = App2.LayoutScale * .6 - 40
            }, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);

            eventsGrid.Children.Add(hudImage, 1, 2, 4, 6);
            eventsGrid.Children.Add(codenameLabel, 2, 3, 4, 5);
            eventsGrid.Children.Add(factionLabel, 2, 3, 5, 6);
            eventsGrid.Children.Add(absoluteLayout, 1, 3, 6, 7);

            // The button spans columns 1–3 and rows 0–3, which covers the heading area. It is
            // added after the heading children, so it sits above them in the grid's child order.
            CloseButtonView closeButton = new CloseButtonView { ClickCommand = new RelayCommand(StringTable.GetString(28119), OnCloseClicked, null, null) };
            eventsGrid.Children.Add(closeButton, 1, 4, 0, 4);

            // Only position and width are proportional. The grid is centred at 90% of this
            // layout's width, and its height comes from AutoSize, meaning the height its rows
            // need.
            AbsoluteLayout.SetLayoutBounds(eventsGrid, new Rectangle(.5, .5, .9, AutoSize));
            AbsoluteLayout.SetLayoutFlags(eventsGrid, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            Children.Add(eventsGrid);
        }
        private void OnCloseClicked()
        {
            CloseView();
        }
        private void CloseView()
        {
            // The navigation service receives this view's hash code as the identifier for the page
            // change.
            AppContext.Services.Navigation.SetPage(GetHashCode());
        }
    }
}
