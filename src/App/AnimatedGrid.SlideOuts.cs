/*
 * Runs the grid's exit and reveal animations with Xamarin.Forms view extensions. Each SlideOut
 * method moves one view left by App2.LayoutScale over 500 ms with CubicIn easing. FadeOutAndHide
 * and ShowAfterFade settle the footer and then hand off to HideDetails or RevealBodyTextAsync.
 * RevealSequence sets isBusy, runs many fades, scales and moves at once, then hides one group of
 * views and shows another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    internal partial class AnimatedGrid : Grid
    {
        private async Task FadeOutAndHide()
        {
            // Awaiting the fade means HideDetails starts only after the 250 ms footer fade
            // completes.
            await footer.FadeTo(0d, 250u);
            await HideDetails();
        }

        private async Task SlideOutPrimary()
        {
            // TranslateTo offsets the view from its layout position, so the negative x moves it
            // left by LayoutScale and leaves y unchanged.
            await extraPane.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task SlideOutSecondary()
        {
            await fifthSlotLabel.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task ShowAfterFade()
        {
            // Opacity is set at once, not animated, so the footer is already invisible before the
            // body text reveal begins.
            footer.Opacity = 0d;
            await RevealBodyTextAsync();
        }

        private async Task SlideOutTertiary()
        {
            await firstLabel.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task SlideOutQuaternary()
        {
            await firstSlotLabel.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task SlideOutQuinary()
        {
            await secondSlotLabel.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task SlideOutSenary()
        {
            await bottomPane.TranslateTo(-App2.LayoutScale, 0d, 500u, Easing.CubicIn);
        }

        private async Task RevealSequence()
        {
            isBusy = true;
            isLoaded2 = false;

            // Every animation is started before any is awaited, so they run together. WhenAll
            // finishes with the longest one, the 1000 ms moves.
            var tasks = new List<Task>();
            tasks.Add(closeButton.FadeTo(0d, 250u));
            tasks.Add(mainGrid.FadeTo(0d, 250u));
            tasks.Add(actionGrid.FadeTo(0d, 250u));
            tasks.Add(hintLabel.FadeTo(0d, 250u));
            tasks.Add(accentBar.ScaleTo(0d, 250u));

            // The result is the vertical move for hintLabel and accentBar. For example, a
            // ReferenceWidth of 400 and a padded font size of 20 give 400 / 2 - 20 = 180.
            double offset = App2.ReferenceWidth / 2d - ThemedLabel.ResolvePaddedFontSize(NamedSize.Large);
            tasks.Add(hintLabel.TranslateTo(0d, offset, 1000u, Easing.CubicInOut));
            tasks.Add(accentBar.TranslateTo(0d, offset, 1000u, Easing.CubicInOut));
            tasks.Add(backdrop.FadeTo(0d, 250u));
            tasks.Add(footer.FadeTo(0d, 250u));
            tasks.Add(banner.FadeTo(0d, 250u));
            tasks.Add(optionsGrid.FadeTo(0d, 250u));

            await Task.WhenAll(tasks);

            // Only optionsGrid gets its opacity back to 1. The other faded views keep opacity 0
            // when they are hidden.
            optionsGrid.IsVisible = false;
            optionsGrid.Opacity = 1d;
            hintLabel.IsVisible = false;
            accentBar.IsVisible = false;
            banner.IsVisible = false;
            footer.IsVisible = false;
            mainGrid.IsVisible = false;
            actionGrid.IsVisible = false;
            contentScroll.IsVisible = false;
            // These three views can be null, so each is checked before it is hidden.
            if (contentGrid != null)
            {
                contentGrid.IsVisible = false;
            }
            if (contentHost != null)
            {
                contentHost.IsVisible = false;
            }
            if (bottomScroll != null)
            {
                bottomScroll.IsVisible = false;
            }

            // These views are shown only after the fades finish and the other group is hidden.
            actionPanel.IsVisible = true;
            primaryButton.IsVisible = true;
            secondaryButton.IsVisible = true;
            errorOverlay.IsVisible = true;
            if (contentStack != null)
            {
                contentStack.IsVisible = true;
            }

            isBusy = false;
        }
    }
}
