/*
 * Drives this grid's referral panel and a five-pair slide sequence. RefreshReferral branches on
 * whether the faction's referral is validated. On success it marks the grid busy and passes
 * AnimateOutAlertPopup to SafeTaskRunner with HidePanel as the callback. On failure it shows the
 * faction's message in the alert colour with a fade-in. The other referral methods set or restore
 * view state and clear isBusy. Each forward step method has a reverse twin that slides the same
 * two views with SlideInPanel instead of SlideOutPanel, and every step method ends by clearing
 * isStepping.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    partial class AnimatedGrid : Grid
    {
        void RefreshReferral()
        {
            if (faction.ReferralValidated)
            {
                // Only HidePanel clears isBusy on this path, so it stays true until the popup-exit
                // callback runs.
                isBusy = true;
                messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
                // The action grid becomes visible here, but its opacity stays where it was
                // (ResetReferralForm leaves it at 0) until HidePanel sets it to 1.
                actionGrid.IsVisible = true;
                SafeTaskRunner.RunSafelyWithCallback(AnimateOutAlertPopup, HidePanel);
            }
            else
            {
                messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                // A null or empty message leaves the label's text and visibility unchanged, though
                // its colour has already switched to the alert colour.
                if (!string.IsNullOrEmpty(faction.ReferralMessage))
                {
                    messageLabel.Text = faction.ReferralMessage;
                    messageLabel.IsVisible = true;
                    SafeTaskRunner.RunSafelyWithCallback(FadeInMessage, RestoreMessageOpacity);
                }
            }
        }

        /// <summary>
        /// Completion callback for AnimateOutAlertPopup: leaves only the action grid visible and
        /// fully opaque, then releases isBusy.
        /// </summary>
        void HidePanel()
        {
            // These assignments mirror the end of ResetReferralForm: the main grid is hidden and
            // the action grid is made opaque.
            mainGrid.Opacity = 0;
            mainGrid.IsVisible = false;
            actionGrid.Opacity = 1;
            isBusy = false;
        }

        void RestoreMessageOpacity() =>
            messageLabel.Opacity = 1;

        void ShowReferralCode()
        {
            // A null or empty code keeps the label's previous text instead of clearing it.
            if (!string.IsNullOrEmpty(faction.ReferralCode))
                codeLabel.Text = faction.ReferralCode;
        }

        void ShowReferralImage()
        {
            // As with the code label, a missing URL keeps the current image source.
            if (!string.IsNullOrEmpty(faction.ReferralImageUrl))
                backgroundImage.Source = faction.ReferralImageUrl;
        }

        void ShowLoadingState()
        {
            primaryButton.IsVisible = false;
            secondaryButton.IsVisible = false;
            errorOverlay.IsVisible = false;
            // contentStack is the only view here checked for null before use.
            if (contentStack != null)
                contentStack.IsVisible = false;
            contentScroll.IsVisible = true;
            mainGrid.IsVisible = true;
            mainGrid.Opacity = 1;
            closeButton.IsVisible = true;
            closeButton.Opacity = 1;

            isBusy = false;
        }

        void ResetReferralForm()
        {
            // Hides and empties the message and action grid and shows the main grid, undoing both
            // branches of RefreshReferral.
            messageLabel.Opacity = 0;
            messageLabel.Text = string.Empty;
            messageLabel.IsVisible = false;
            codeEntry.Text = string.Empty;
            actionGrid.Opacity = 0;
            actionGrid.IsVisible = false;
            mainGrid.IsVisible = true;
            mainGrid.Opacity = 1;

            isBusy = false;
        }

        void AnimateStepOne()
        {
            banner.Opacity = 1;
            this.SlideOutPanel(firstLabel, firstSlotLabel);

            isStepping = false;
        }

        void SlideStepOneToTwo()
        {
            this.SlideOutPanel(firstSlotLabel, secondSlotLabel);

            isStepping = false;
        }

        void ShowArtLeaders()
        {
            this.SlideOutPanel(secondSlotLabel, bottomPane);
            // ShowWelcomeBadge reverses this slide and sets the backdrop back to the welcome art.
            backdrop.ImageKind = ImageEnum.IMG_ART_LEADERS;

            isStepping = false;
        }

        void SlideStepTwoToThree()
        {
            this.SlideOutPanel(bottomPane, extraPane);

            isStepping = false;
        }

        void SlideStepThreeToFour()
        {
            this.SlideOutPanel(extraPane, fifthSlotLabel);

            isStepping = false;
        }

        void ReverseStepOneToTwo()
        {
            this.SlideInPanel(firstLabel, firstSlotLabel);

            isStepping = false;
        }

        void ReverseStepTwo()
        {
            this.SlideInPanel(firstSlotLabel, secondSlotLabel);

            isStepping = false;
        }

        void ShowWelcomeBadge()
        {
            this.SlideInPanel(secondSlotLabel, bottomPane);
            backdrop.ImageKind = ImageEnum.IMG_ART_WELCOME;

            isStepping = false;
        }

        void ReverseStepThree()
        {
            this.SlideInPanel(bottomPane, extraPane);

            isStepping = false;
        }

        void ReverseStepFour()
        {
            this.SlideInPanel(extraPane, fifthSlotLabel);

            isStepping = false;
        }
    }
}
