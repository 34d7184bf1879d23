/*
 * Runs the grid's step animations. Each step awaits one slide or fade helper on a pair of views
 * and only then clears isStepping, so the flag stays set for the whole animation.
 * RunWelcomeTogether starts a slide and a backdrop cross-fade together through Task.WhenAll.
 * FadeOutThenIn switches from the message and action views back to the main grid, setting isBusy
 * while each fade runs. FadeInAndReveal reveals the body text, then the cancel button or the
 * footer, and then hides the banner, footer and bottom scroll.
 */
namespace App
{
    using System;
    using System.Threading.Tasks;
    using Zennorio.Client.Enums;
    using Xamarin.Forms;

    internal partial class AnimatedGrid : Grid
    {
        private async Task FirstRunThenClear()
        {
            await SlideOutAsync(this.extraPane, this.fifthSlotLabel);

            // The flag is cleared after the await, not before, so it stays set until this slide
            // has finished.
            this.isStepping = false;
        }

        private async Task SecondRunThenClear()
        {
            await SlideInAsync(this.firstLabel, this.firstSlotLabel);

            this.isStepping = false;
        }

        private async Task ThirdRunThenClear()
        {
            await this.AnimateInPart2();

            this.isStepping = false;
        }

        private async Task FourthRunThenClear()
        {
            await SlideInAsync(this.firstSlotLabel, this.secondSlotLabel);

            this.isStepping = false;
        }

        private async Task RunWelcomeTogether()
        {
            // Both animations run at the same time, and the flag is cleared only after the slower
            // one ends.
            await Task.WhenAll(
                SlideInAsync(this.secondSlotLabel, this.bottomPane),
                this.CrossFadeBackdropAsync(ImageEnum.IMG_ART_WELCOME));

            this.isStepping = false;
        }

        private async Task FifthRunThenClear()
        {
            await SlideInAsync(this.bottomPane, this.extraPane);

            this.isStepping = false;
        }

        private async Task SixthRunThenClear()
        {
            await SlideInAsync(this.extraPane, this.fifthSlotLabel);

            this.isStepping = false;
        }

        private async Task FadeOutThenIn()
        {
            this.isBusy = true;

            await this.messageLabel.FadeTo(0, 250);

            // The text is emptied only once the label has faded to 0, so the change is never
            // visible.
            this.messageLabel.Text = String.Empty;

            this.messageLabel.IsVisible = false;

            this.isBusy = false;

            this.codeEntry.Text = String.Empty;

            this.isBusy = true;

            await this.actionGrid.FadeTo(0, 250);

            // The action grid is hidden before the main grid is made visible and faded in.
            this.actionGrid.IsVisible = false;
            this.mainGrid.IsVisible = true;

            await this.mainGrid.FadeTo(1, 250);

            this.isBusy = false;
        }

        private async Task FadeInAndReveal()
        {
            // The body text reveal is awaited first, so the cancel button or footer appears only
            // after it completes.
            await this.RevealBodyTextAsync();

            if (this.faction.FactionIsLocked)
            {
                this.cancelButton.IsVisible = true;

                await this.cancelButton.FadeTo(1, 250);
            }
            else
            {
                this.footerGrid.IsVisible = true;
                // On the platform named by this table entry, the footer appears at full opacity at
                // once instead of fading in.
                if (Device.RuntimePlatform == StringTable.GetString(31001))
                {
                    this.footerGrid.Opacity = 1;
                }
                else
                {
                    await this.footerGrid.FadeTo(1, 250);
                }
            }

            this.backdrop.Opacity = 0;

            this.contentHost.IsVisible = false;
            this.banner.Opacity = 0;
            this.banner.IsVisible = false;
            this.footer.Opacity = 0;
            this.footer.IsVisible = false;

            // The description text is cleared only after this 1000 ms fade has completed.
            await this.bottomScroll.FadeTo(0, 1000);

            this.descriptionLabel.Text = String.Empty;

            this.bottomScroll.IsVisible = false;
        }
    }
}
