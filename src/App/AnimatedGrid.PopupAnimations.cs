/*
 * Runs a popup's entrance and exit sequences on its child views with Xamarin.Forms view
 * animations, awaiting each step before the next. The animated entrance stages the hint label and
 * accent bar, then the backdrop, options panel, footer and close button; PositionIn sets the same
 * end state directly, without tweens. The alert pair fades the main grid in, or fades it out and
 * then brings in the action grid. AnimateInPart2, PositionIn and both alert methods clear isBusy
 * as their last step.
 */
namespace App
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Xamarin.Forms;

    using ViewExtensions = Xamarin.Forms.ViewExtensions;

    internal partial class AnimatedGrid : Grid
    {
        async Task AnimateInPart2()
        {
            await Task.Delay(250);

            {
                // Views are made visible before their fades, or a view shown at opacity 1 would
                // still not appear; the accent bar scales only after the 1000 ms label fade ends.
                this.hintLabel.IsVisible = true;
                this.accentBar.IsVisible = true;
                await ViewExtensions.FadeTo(this.hintLabel, 1, 1000, Easing.CubicInOut);

                await ViewExtensions.ScaleTo(this.accentBar, 1, 500, Easing.CubicInOut);
            }

            {
                // Both translations start together and WhenAll waits for both; at 1000 ms each
                // this step takes about a second before the backdrop fade begins.
                var list = new List<Task>();
                list.Add(ViewExtensions.TranslateTo(this.hintLabel, 0, 0, 1000, Easing.CubicInOut));
                list.Add(ViewExtensions.TranslateTo(this.accentBar, 0, 0, 1000, Easing.CubicInOut));

                await Task.WhenAll(list);

                await ViewExtensions.FadeTo(this.backdrop, 1, 1000, Easing.CubicInOut);
            }

            {
                this.optionsGrid.IsVisible = true;
                await SlideOutAsync(null, this.firstLabel);
                // The footer appears only after the first label's slide has finished.
                this.footer.IsVisible = true;
                await ViewExtensions.FadeTo(this.footer, 1, 250);
            }

            {
                this.closeButton.IsVisible = true;
                await ViewExtensions.FadeTo(this.closeButton, 1, 250);

                this.isBusy = false;
            }
        }

        #region Animations

        public async Task PositionIn()
        {
            await Task.Delay(250);

            {
                this.hintLabel.IsVisible = true;
                this.accentBar.IsVisible = true;
                this.hintLabel.Opacity = 1;

                // These are the end values the animated path tweens to: scale 1, translation (0,
                // 0) and opacity 1.
                this.accentBar.Scale = 1;

                this.hintLabel.TranslationX = 0;
                this.hintLabel.TranslationY = 0;
                this.accentBar.TranslationX = 0;
                this.accentBar.TranslationY = 0;

                this.backdrop.Opacity = 1;
            }

            {
                this.optionsGrid.IsVisible = true;
                this.SlideOutPanel(null, this.firstLabel);
            }

            {
                this.footer.IsVisible = true;
                this.footer.Opacity = 1;

                this.closeButton.IsVisible = true;
                this.closeButton.Opacity = 1;
            }

            this.isBusy = false;
        }

        #endregion

        async Task AnimateInAlertPopup()
        {
            this.primaryButton.IsVisible = false;
            this.secondaryButton.IsVisible = false;
            this.errorOverlay.IsVisible = false;

            // contentStack is the only view here that is null-checked before use.
            if (this.contentStack != null)
            {
                this.contentStack.IsVisible = false;
            }

            this.contentScroll.IsVisible = true;

            {
                this.mainGrid.IsVisible = true;
                await ViewExtensions.FadeTo(this.mainGrid, 1, 250);
            }

            {
                this.closeButton.IsVisible = true;
                await ViewExtensions.FadeTo(this.closeButton, 1, 250);
            }

            this.isBusy = false;
        }

        async Task AnimateOutAlertPopup()
        {
            {
                // The grid is hidden only after the 250 ms fade completes, then the action grid
                // fades in, so the swap takes about 500 ms.
                await ViewExtensions.FadeTo(this.mainGrid, 0, 250);

                this.mainGrid.IsVisible = false;
            }

            this.actionGrid.IsVisible = true;
            await ViewExtensions.FadeTo(this.actionGrid, 1, 250);

            this.isBusy = false;
        }

        async Task FadeInMessage()
        {
            await ViewExtensions.FadeTo(this.messageLabel, 1, 250);
        }

        async Task RunFadeOut()
        {
            // Awaiting means the caller's task completes only when RevealSequence does.
            await this.RevealSequence();
        }
    }
}
