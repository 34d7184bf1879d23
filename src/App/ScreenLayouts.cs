/*
 * Builds two bordered Xamarin.Forms Grid cards from a few strings. BuildSkuCard places an icon
 * chosen by sku type, a title above a description, and an image button that it hands back through
 * the out parameter so the caller can attach an action. BuildLoginPanel places a full-size
 * background image, a logo, a heading, a separator and a message. When target is non-null, tapping
 * the background calls OpenTarget, which either opens an in-app page or navigates to target as a
 * URL.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
    internal static class ScreenLayouts
    {
        /// <summary>
        /// The card attaches no command or handler to the button, so the caller must wire it. The
        /// one-unit outer rows and columns form a frame, and the content sits in rows 1 and 2.
        /// Column 1 holds the 40-wide icon, column 2 the text and column 3 the 40-wide button.
        /// </summary>
        internal static Grid BuildSkuCard(SkuTypeEnum skuType, string title, string description, out ActionButton button)
        {
            Grid grid = new Grid()
            { 
                Padding = 5,
                ColumnSpacing = 15,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition(){ Height = GridLength.Auto },
                    new RowDefinition(){ Height = GridLength.Auto },
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition(){ Width = 40 },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition(){ Width = 40 },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Absolute) }
                }
            };
            // Add(view, left, right, top, bottom) treats right and bottom as exclusive, so 0,5,0,1
            // fills every column of row 0 as the top edge. The next three lines draw the bottom
            // edge (row 3), the left edge (column 0) and the right edge (column 4).
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 5, 0, 1);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 5, 3, 4);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 4);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 4, 5, 0, 4);
            ContentView content = new ContentView() { WidthRequest = 40, HeightRequest = 40, VerticalOptions = LayoutOptions.Center };
            // Any other value, including an unrecognised one, gets the cube icon.
            if (skuType == SkuTypeEnum.Coin)
            {
                content.Content = (View)ImageFactory.CreateImage(ImageEnum.ICN_COIN, false);
            }
            else
            {
                content.Content = (View)ImageFactory.CreateImage(ImageEnum.ICN_CUBE, false);
            }
            // Spanning rows 1 to 2 (top 1, bottom 3) centres the icon against both labels; the
            // button below spans the same rows.
            grid.Children.Add((View)content, 1, 2, 1, 3);
            Label label = LabelFactory.CreateNamedLabel(title, NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            // Add(view, column, row) puts the title at column 2, row 1, and the description goes
            // beneath it in row 2.
            grid.Children.Add((View)label, 2, 1);
            Label label2 = LabelFactory.CreateNamedLabel(description, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            grid.Children.Add((View)label2, 2, 2);
            button = new ActionButton() { VerticalOptions = LayoutOptions.Center, BordersVisible = false, OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent), Content = (View)new CachedImageView(false) { ImageKind = ImageEnum.ICN_BTN_LG, VerticalOptions = LayoutOptions.Center } };
            grid.Children.Add((View)button, 3, 4, 1, 3);
            return grid;
        }
        /// <summary>
        /// Rows 0, 2 and 4 are one-unit lines, with the heading in row 1 and the message in row 3.
        /// Column 1 (40 wide) holds the logo and column 2 holds the text.
        /// </summary>
        internal static Grid BuildLoginPanel(string heading, string logoName, string message, string target)
        {
            // The tap lambda captures this local.
            string hdu = target;
            Grid grid = new Grid()
            {
                Padding = new Thickness(0, 10),
                ColumnSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition(){ Height = GridLength.Auto },
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition(){ Height = GridLength.Auto },
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition(){ Width = 40 },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Absolute) }
                }
            };
            // It is added first so every later child draws over it. It covers columns 0 to 3 and
            // rows 0 to 4 and is the view that receives the tap.
            CachedImageView gestureRecognizers = new CachedImageView(true) { ImageKind = ImageEnum.BG_BLUE_SM, Aspect = Aspect.Fill };
            grid.Children.Add((View)gestureRecognizers, 0, 4, 0, 5);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 0, 1);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 4, 4, 5);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 5);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 3, 4, 0, 5);
            // Placed at column 2, row 2, this is the one-unit line between heading and message,
            // spanning only the text column.
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 2);
            // A null target leaves the panel without a tap handler. An empty target still gets
            // one, but OpenTarget then does nothing.
            if (hdu != null)
            {
                ((View)gestureRecognizers).GestureRecognizers.Add(item: new TapGestureRecognizer() {
                    Command = new RelayCommand(StringTable.GetString(23122), new Action(() => {
                        OpenTarget(hdu);
                    }), null, null)
                });
            }
            // The heading is upper-cased, but the SettingsStore fallback used when it is null or
            // empty is shown as it stands.
            if (!string.IsNullOrEmpty(heading))
            {
                grid.Children.Add(LabelFactory.CreateNamedLabel(heading.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 2, 1);
            }
            else
            {
                grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value68, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 2, 1);
            }
            // The logo spans rows 1 to 3 (top 1, bottom 4) and is pinned to the top, beside the
            // heading, separator and message.
            if (!string.IsNullOrEmpty(logoName))
            {
                var iconStyle = ImageFactory.CreateNamedImage(logoName, true);
                ((View)iconStyle).VerticalOptions = LayoutOptions.Start;
                grid.Children.Add((View)iconStyle, 1, 2, 1, 4);
            }
            else
            {
                var o = ImageFactory.CreateImage(ImageEnum.ICN_LOGO1, false);
                ((View)o).VerticalOptions = LayoutOptions.Start;
                grid.Children.Add((View)o, 1, 2, 1, 4);
            }
            // Unlike heading and logoName, message has no fallback and is passed to the label
            // unchecked.
            grid.Children.Add(LabelFactory.CreateNamedLabel(message, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 2, 3);
            return grid;
        }
        /// <summary>
        /// Called once per tap on a login panel built with a non-null target; null or empty targets
        /// are ignored.
        /// </summary>
        private static void OpenTarget(string target)
        {
            if (!string.IsNullOrEmpty(target))
            {
                // Only this one StringTable value goes to the in-app password-change page. Every
                // other non-empty target is handed to NavigateToUrl as it stands.
                if (target == StringTable.GetString(23144))
                {
                    // The two extra arguments are fixed at 0 and null; target itself is not passed
                    // to this page.
                    AppContext.Services.Navigation.NavigateTo(NavPages.WebChangePassword, 0, null);
                }
                else
                {
                    AppContext.Services.Navigation.NavigateToUrl(target);
                }
            }
        }
    }
}
