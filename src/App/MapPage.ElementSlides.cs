/*
 * Animates MapPage views in and out with Xamarin.Forms fade and translate animations. Hide methods
 * fade panels to opacity 0, slide a column right by ButtonWidth + 2 from its resting X, and set
 * IsVisible to false only after the awaited animations finish. ShowElementsAsync reverses
 * HideElementsSlideAsync by fading in and then sliding back to X 0. Each Slide method returns one
 * view to translation 0,0 over 250 ms.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        private async Task HideBottomPanelsAsync()
        {
            // The three animations run concurrently, so WhenAll completes after the 1000 ms slide
            // rather than after the 500 ms fades.
            await Task.WhenAll(this.bottomRightPanel.FadeTo(0.0, 500u, Easing.CubicInOut), this.bottomLeftPanel.FadeTo(0.0, 500u, Easing.CubicInOut), this.RightColumn.TranslateTo(this.ButtonWidth + 2.0, 0.0, 1000u, Easing.CubicIn));
            this.bottomRightPanel.IsVisible = false;
            this.bottomLeftPanel.IsVisible = false;
        }

        private async Task ShowElementsAsync()
        {
            // The fades run in parallel, and the slide starts only once both finish, so the whole
            // sequence takes about 1500 ms.
            await Task.WhenAll(this.actionGrid.FadeTo(1.0, 500u, Easing.CubicInOut), this.fadePanel.FadeTo(1.0, 500u, Easing.CubicInOut));
            await this.RightColumn.TranslateTo(0.0, 0.0, 1000u, Easing.CubicOut);
        }

        private async Task HideElementsSlideAsync()
        {
            await Task.WhenAll(this.actionGrid.FadeTo(0.0, 500u, Easing.CubicInOut), this.fadePanel.FadeTo(0.0, 500u, Easing.CubicInOut));
            // This slide starts only after the fades end, unlike HideBottomPanelsAsync, where all
            // three run together.
            await this.RightColumn.TranslateTo(this.ButtonWidth + 2.0, 0.0, 1000u, Easing.CubicIn);
            this.actionGrid.IsVisible = false;
            this.fadePanel.IsVisible = false;
        }

        private async Task AwaitSourceAsync()
        {
            await this.OverlayView.StartAsync();
        }

        private async Task SlideContentAsync()
        {
            await this.HeaderGrid.TranslateTo(0.0, 0.0, 250u, Easing.CubicInOut);
        }

        private async Task SlideHeaderAsync()
        {
            await this.LeaderboardView.TranslateTo(0.0, 0.0, 250u, Easing.CubicInOut);
        }

        private async Task SlideFooterAsync()
        {
            await this.ScopeView.TranslateTo(0.0, 0.0, 250u, Easing.CubicInOut);
        }

        private async Task SlideBannerAsync()
        {
            await this.TacticalView.TranslateTo(0.0, 0.0, 250u, Easing.CubicInOut);
        }

        private async Task SlideLogoAsync()
        {
            await this.MenuView.TranslateTo(0.0, 0.0, 250u, Easing.CubicInOut);
        }

        private async Task FadeAndSlideAsync()
        {
            // All three animations run together for 1000 ms while LeftColumn slides out and
            // basesGrid slides back to rest.
            await Task.WhenAll(this.buttonGrid.FadeTo(0.0, 1000u, null), this.LeftColumn.TranslateTo(this.ButtonWidth + 2.0, 0.0, 1000u, Easing.CubicIn), this.basesGrid.TranslateTo(0.0, 0.0, 1000u, Easing.CubicOut));
        }
    }
}
