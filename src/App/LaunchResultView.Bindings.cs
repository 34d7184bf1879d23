/*
 * Drives a launch result view by switching its child views between shown and hidden and changing
 * their opacity. BindProperties ties each watched LaunchState property to the handler that updates
 * the view. Each reveal method sets a panel's opacity to zero and makes it visible. It then hands
 * a fade task and a reset callback to SafeTaskRunner. AnimateElement spins an image through
 * RotationState, whose repeat check reads the view's isReady flag. ClearContent returns the panels
 * to hidden, zero-opacity and empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace App
{
    internal partial class LaunchResultView : AbsoluteLayout, IDisposable
    {
        private void ResetView() { }

        private void AnimateElement(CachedImageView image)
        {
            // The rotation state carries the image and this view into the animation's callbacks,
            // so each check reads the current value of isReady through Owner.
            var rotation = new RotationState();
            rotation.View = image;
            rotation.Owner = this;
            // Each frame maps the eased progress to an angle from 0 to 360 degrees. Commit runs a
            // frame every 16 ms over 2000 ms with linear easing, so one full turn takes two
            // seconds at even speed. The repeat callback is checked at the end of each turn and
            // starts another only while isReady is true.
            var animation = new Animation(rotation.SetRotation, 0.0, 360.0);
            animation.Commit(rotation.View, StringTable.GetString(27286), 16u, 2000u, Easing.Linear, null, rotation.GetOwnerFlag);
        }

        private void ClearState() { }

        /// <summary>
        /// State of one AnimateElement spin: the image turned and the view whose isReady flag
        /// keeps the spin repeating.
        /// </summary>
        private sealed class RotationState
        {
            public CachedImageView View;
            public LaunchResultView Owner;

            internal void SetRotation(double rotation)
            {
                View.Rotation = rotation;
            }

            internal bool GetOwnerFlag()
            {
                return Owner.isReady;
            }
        }

        /// <summary>
        /// Each binding names a LaunchState property through a lambda, so renaming that property
        /// breaks the build here instead of leaving a stale name. Each binding also pairs the
        /// property with the method that updates the view for it.
        /// </summary>
        private void BindProperties()
        {
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.LaunchEnabled), SyncLaunchEnabled, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.LaunchResultZone), Refresh, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.ForcedToLaunch), ShowForcedPrompt, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.LastLaunchTutorialUpdateUtc), UpdateTutorial, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.TriggerBackToLaunchView), ResetLaunchPanel, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.SelectedToLaunch), UpdateSelectedFormation, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.LaunchSuccess), ScheduleLaunchCheck, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.IsLaunchPossible), UpdateLaunchButton, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.SelectedFormationReadyState), UpdateReadyState, true);
            bindings.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.IsRefreshing), UpdateRefreshState, true);
        }

        /// <summary>
        /// Shows the guide panel and fades it in. It is async void, so exceptions escaping it are
        /// not observed by the caller.
        /// </summary>
        private async void ShowAsync()
        {
            contentGrid2.IsVisible = true;
            // The fade starts from the panel's current opacity. ClearContent sets that opacity to
            // 0, so calling it first gives a fade from fully transparent.
            await contentGrid2.FadeTo(1.0, 250u, Easing.CubicInOut);
        }

        private void RevealTitle()
        {
            busyIndicator.IsVisible = false;
            hiddenOverlay.Opacity = 0.0;
            hiddenOverlay.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(FadeInStatusAsync, ResetStatusOpacity);
        }

        private void ShowBusyIndicator()
        {
            // Opacity is set to zero before IsVisible so the indicator never shows at a leftover
            // opacity before its fade-in begins.
            busyIndicator.Opacity = 0.0;
            busyIndicator.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(FadeInPrimaryAsync, ResetIconOpacity);
        }

        private void AnimateTopPanel()
        {
            // Hiding the bottom panel and the busy indicator leaves the refresh button as the only
            // one of these three controls shown. TransitionBottomPanel does the reverse for the
            // bottom panel.
            bottomPanel.IsVisible = false;
            busyIndicator.IsVisible = false;
            refreshButton.Opacity = 0.0;
            refreshButton.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(FadeInRefreshAsync, ResetRefreshOpacity);
        }

        private void StartLaunchFlow()
        {
            SafeTaskRunner.RunSafelyWithCallback(FadeOutThenHideOverlayAsync, HideRefreshButton);
        }

        private void TransitionBottomPanel()
        {
            refreshButton.IsVisible = false;
            busyIndicator.IsVisible = false;
            bottomPanel.Opacity = 0.0;
            bottomPanel.IsVisible = true;
            SafeTaskRunner.RunSafelyWithCallback(FadeInRechargeAsync, ResetRechargeOpacity);
        }

        private void RunRefreshFlow()
        {
            SafeTaskRunner.RunSafelyWithCallback(FadeOutThenHideSideAsync, HideRechargeButton);
        }

        private void ClearContent()
        {
            primaryColors.ResetProgress();
            goldBar.ResetProgress();
            // Only contentGrid2 is null-checked here. The other fields in this method are used
            // directly.
            if (contentGrid2 != null)
            {
                contentGrid2.Opacity = 0.0;
                errorLabel.Text = string.Empty;
                captionLabel.Text = string.Empty;
                contentGrid2.IsVisible = false;
            }
            // Each of these panels is left at opacity 0, so the next reveal fades it in from fully
            // transparent.
            footerGrid.Opacity = 0.0;
            footerGrid.IsVisible = false;
            buttonGrid2.Opacity = 0.0;
            buttonGrid2.IsVisible = false;
            footerGrid2.IsVisible = false;
            buttonGrid.Opacity = 0.0;
            enemyPanel.IsVisible = false;
            // Clearing the children, and also bottomGrid's row definitions, means this content is
            // rebuilt from an empty layout the next time it is filled.
            actionStack.Children.Clear();
            bottomGrid.Opacity = 0.0;
            bottomGrid.IsVisible = false;
            bottomGrid.Children.Clear();
            bottomGrid.RowDefinitions.Clear();
        }
    }
}
