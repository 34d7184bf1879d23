/*
 * Controls the panel's error label and overlay images. The four overlay images can be faded over
 * one second or set straight to transparent, and either way the next-level prompt is shown once
 * they are transparent. RunOverlayAnimations starts an exit sequence only for an image pair that
 * is currently visible: left/right or banner/badge. In each sequence the pair shrinks to half size
 * and dips 30 units vertically and back. Then laserImage and cannonImage slide to the X offsets in
 * leftTitleX and metric3, and the pair is hidden. Every duration is a base time multiplied by
 * anchor.SpeedBoost, so smaller values animate faster.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App;

public partial class WeaponPanel : Grid, IDisposable
{
    #region Methods - Private

    private void UpdateErrorDisplay()
    {
        // The label shows only when there is a non-empty message and either the start-game overlay
        // is hidden or the message is a warning. For example, with the overlay showing and
        // ErrorIsWarning false, the label is hidden even though a message exists.
        if (!string.IsNullOrEmpty(this.anchor.ErrorMessage) && (!this.anchor.ShowStartGameOverlay || this.anchor.ErrorIsWarning))
        {
            this.band11.IsVisible = true;
            this.band11.Text = this.anchor.ErrorMessage;
            // Warnings are coloured Alert2 and other errors Alert1.
            if (this.anchor.ErrorIsWarning)
            {
                this.band11.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert2);
            }
            else
            {
                this.band11.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            }
        }
        else
        {
            this.band11.IsVisible = false;
        }
    }

    private async Task FadeOutOverlays()
    {
        // All four fades run together for 1000 ms with CubicIn. The prompt appears only after
        // every fade has completed.
        await Task.WhenAll(new Task<bool>[] { this.leftImage.FadeTo(0.0, 1000U, Easing.CubicIn), this.rightImage.FadeTo(0.0, 1000U, Easing.CubicIn), this.bannerImage.FadeTo(0.0, 1000U, Easing.CubicIn), this.badgeImage.FadeTo(0.0, 1000U, Easing.CubicIn) });
        this.ShowNextLevelPrompt();
    }

    /// <summary>
    /// Reaches the same end state as FadeOutOverlays at once, with nothing awaited.
    /// </summary>
    private void ResetOverlayOpacity()
    {
        this.leftImage.Opacity = 0.0;
        this.rightImage.Opacity = 0.0;
        this.bannerImage.Opacity = 0.0;
        this.badgeImage.Opacity = 0.0;
        this.ShowNextLevelPrompt();
    }

    private void RunOverlayAnimations()
    {
        if (this.bannerImage.IsVisible)
        {
            // Each sequence is handed to SafeTaskRunner together with a second routine and is not
            // awaited. Both pairs can therefore animate at the same time.
            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(this.AnimateBottomPairOut), new Func<Task>(this.HideAndRestoreBadgeAsync));
        }
        if (this.leftImage.IsVisible)
        {
            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(this.AnimateTopPairOut), new Func<Task>(this.ShowTopPairAsync));
        }
    }

    private async Task AnimateBottomPairOut()
    {
        // The scales run for 250 ms times SpeedBoost and the moves for half that. Each move's
        // continuation starts the return to zero, so the images dip and come back while they
        // shrink. Convert.ToUInt32 rounds half to even: a SpeedBoost of 0.5 gives 125 ms and 62 ms
        // (62.5 rounds to 62). A negative SpeedBoost throws OverflowException.
        await Task.WhenAll(new Task[] { this.badgeImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.bannerImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.badgeImage.TranslateTo(0.0, 30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetBadgeOffset), this.bannerImage.TranslateTo(0.0, 30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetBannerOffset) });
        // This slide starts only after the whole first group has finished.
        await Task.WhenAll(new Task<bool>[] { this.laserImage.TranslateTo(this.leftTitleX, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut), this.cannonImage.TranslateTo(this.metric3, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut) });
        this.badgeImage.IsVisible = false;
        this.bannerImage.IsVisible = false;
        // Only the badge's ImageKind is cleared; the banner keeps its image.
        this.badgeImage.ImageKind = ImageEnum.None;
    }

    /// <summary>
    /// The completed task is ignored. The return move is started but not awaited, so WhenAll waits
    /// only until it has been started.
    /// </summary>
    private void ResetBadgeOffset(Task<bool> task)
    {
        this.badgeImage.TranslateTo(0.0, 0.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicIn);
    }

    private void ResetBannerOffset(Task<bool> task)
    {
        this.bannerImage.TranslateTo(0.0, 0.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicIn);
    }

    private async Task HideAndRestoreBadgeAsync()
    {
        this.badgeImage.IsVisible = false;
        this.badgeImage.ImageKind = ImageEnum.None;
        // Waits one scale duration, then sets the slide targets directly instead of animating
        // them.
        await Task.Delay(Convert.ToInt32(250.0 * this.anchor.SpeedBoost));
        this.laserImage.TranslationX = this.leftTitleX;
        this.cannonImage.TranslationX = this.metric3;
    }

    private async Task AnimateTopPairOut()
    {
        // Same steps as the banner/badge sequence, but the images move up 30 units instead of
        // down.
        await Task.WhenAll(new Task[] { this.rightImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.leftImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.rightImage.TranslateTo(0.0, -30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetRightOffset), this.leftImage.TranslateTo(0.0, -30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetLeftOffset) });
        await Task.WhenAll(new Task<bool>[] { this.laserImage.TranslateTo(this.leftTitleX, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut), this.cannonImage.TranslateTo(this.metric3, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut) });
        this.rightImage.IsVisible = false;
        this.leftImage.IsVisible = false;
        this.rightImage.ImageKind = ImageEnum.None;
    }

    private void ResetRightOffset(Task<bool> task)
    {
        this.rightImage.TranslateTo(0.0, 0.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicIn);
    }

    private void ResetLeftOffset(Task<bool> task)
    {
        this.leftImage.TranslateTo(0.0, 0.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicIn);
    }

    private async Task ShowTopPairAsync()
    {
        // Follows AnimateTopPairOut but moves the pair down, and at the end also hides the banner
        // and badge.
        await Task.WhenAll(new Task[] { this.rightImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.leftImage.ScaleTo(0.5, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), null), this.rightImage.TranslateTo(0.0, 30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetBadgeOffset), this.leftImage.TranslateTo(0.0, 30.0, Convert.ToUInt32(125.0 * this.anchor.SpeedBoost), Easing.CubicOut).ContinueWith(this.ResetBannerOffset) });
        await Task.WhenAll(new Task<bool>[] { this.laserImage.TranslateTo(this.leftTitleX, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut), this.cannonImage.TranslateTo(this.metric3, 0.0, Convert.ToUInt32(250.0 * this.anchor.SpeedBoost), Easing.CubicInOut) });
        this.rightImage.IsVisible = false;
        this.leftImage.IsVisible = false;
        this.rightImage.ImageKind = ImageEnum.None;
        this.bannerImage.IsVisible = false;
        this.badgeImage.IsVisible = false;
    }

    private void ResetLayout()
    {
        // Sets directly the positions and hidden states that the exit animations end with, without
        // any timing.
        this.laserImage.TranslationX = this.leftTitleX;
        this.cannonImage.TranslationX = this.metric3;
        this.rightImage.IsVisible = false;
        this.leftImage.IsVisible = false;
        this.bannerImage.IsVisible = false;
        this.badgeImage.IsVisible = false;
    }

    #endregion
}
