/*
 * Builds a fixed page once from the constructor: an AbsoluteLayout in the skin's Background1
 * colour holds one vertical stack with a large centred label, the annihilator medal image and a
 * second large centred label.
 */
namespace App
{
    using FFImageLoading;
    using FFImageLoading.Forms;
    using Microsoft.AppCenter.Analytics;
    using Microsoft.AppCenter.Crashes;
    using Zennorio.Client.Enums;
    using Xamarin.Forms;

    internal class InfoPage : ContentPage
    {
        internal InfoPage()
        {
            this.Build();
        }

        private void Build()
        {
            var layout = new AbsoluteLayout
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1)
            };

            this.Content = layout;
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            // Both label texts are read directly from SettingsStore.Instance, with no StringTable
            // fallback as StatsPage has, so they show whatever the store holds when the page is
            // built.
            stack.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText37, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center));

            stack.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_MEDAL_ANNIHILATOR, false));

            stack.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText38, NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center));

            // Thickness(0, 100) sets no horizontal padding and 100 units above and below the
            // stack.
            stack.Padding = new Thickness(0, 100);
            layout.Children.Add(stack);
        }
    }
}
