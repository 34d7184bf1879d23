/*
 * Shows a 25 by 25 help icon centered in a borderless action button whose overlay is transparent,
 * so pressing it adds no tint.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    class HelpIconButton : ActionButton
    {
        public HelpIconButton()
        {
            BordersVisible = false;
            OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            Content = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_HELP_SM,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
