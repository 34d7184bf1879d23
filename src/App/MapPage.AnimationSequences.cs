/*
 * Runs the map page's panel animations and the small handler objects that go with them: an
 * entrance animation, expand and collapse of the detail panel, show and hide of the info overlay,
 * and slide-back sequences that end in a property notification. Each sequence starts its
 * animations at once and awaits them together with Task.WhenAll. Collapse and hide steps then
 * clear IsVisible or set HeightRequest so the end state holds after the animation. The context
 * classes keep the owning page and cache their callback delegates in fields, so the same delegate
 * instance is reused on later runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App;

public partial class MapPage : ContentPage, IPopupHost
{
    [Serializable]
    private sealed class ActionHandlers
    {
        /// <summary>
        /// Shared single instance; the methods below use only static app services, so the instance
        /// holds no state of its own.
        /// </summary>
        public static readonly ActionHandlers Instance = new ActionHandlers();

        public static Action FirstAction;

        public static Action SecondAction;

        public static Action ThirdAction;

        public static Action FourthAction;

        internal void InvokeEntry()
        {
            AppContext.GameState.Overlay.ClearMessages();
        }

        internal void InvokeBannerFirst()
        {
            AppContext.Services.Navigation.ReturnHome();
        }

        /// <summary>
        /// Does the same thing as InvokeBannerFirst and InvokeBannerThird: each returns navigation
        /// to home.
        /// </summary>
        internal void InvokeBannerSecond()
        {
            AppContext.Services.Navigation.ReturnHome();
        }

        internal void InvokeBannerThird()
        {
            AppContext.Services.Navigation.ReturnHome();
        }
    }

    private sealed class SlideBackContext
    {
        public MapPage Owner;

        public bool Animated;

        public string TargetKey;

        public Action CompletionCallback;

        public Action<Task<bool>> ContinuationCallback;

        /// <summary>
        /// Slides ScopeLayout back to the origin over 250 ms. ContinueWith with no options runs
        /// OnSlideCompleted whether the animation finished or was cancelled. The ??= assignment
        /// creates the delegate on first use and reuses it on later runs.
        /// </summary>
        internal async Task RunAsync()
        {
            await ViewExtensions.TranslateTo(Owner.ScopeLayout, 0.0, 0.0, 250u, Easing.CubicInOut).ContinueWith(ContinuationCallback ?? (ContinuationCallback = OnSlideCompleted));
        }

        internal void OnSlideCompleted(Task<bool> task)
        {
            // Passes NotifyRetracted to the notifier instead of opening the chat directly. The
            // delegate is cached in the same way as ContinuationCallback.
            AppContext.Services.PropertyNotifier.Notify(CompletionCallback ?? (CompletionCallback = NotifyRetracted), StringTable.GetString(29862));
        }

        internal void NotifyRetracted()
        {
            Owner.SidebarView.OpenChat(Animated, TargetKey);
        }

        /// <summary>
        /// Takes the effect of RunAsync without animating or notifying: it zeroes the horizontal
        /// offset at once, then opens the chat with the same arguments.
        /// </summary>
        internal void ResetAndNotify()
        {
            Owner.ScopeLayout.TranslationX = 0.0;
            Owner.SidebarView.OpenChat(Animated, TargetKey);
        }
    }

    private sealed partial class DelayedCallbackContext
    {
        public MapPage Owner;

        public int Progress;

        public Action CompletionCallback;

        public Action<Task<bool>> ContinuationCallback;

        /// <summary>
        /// Hands the cached Update delegate to the notifier after the awaited animation task
        /// finishes, in any outcome.
        /// </summary>
        internal void OnContinued(Task<bool> task)
        {
            AppContext.Services.PropertyNotifier.Notify(CompletionCallback ?? (CompletionCallback = Update), StringTable.GetString(29879));
        }
    }

    private async Task EntranceFadeSequence()
    {
        // All three animations run for 1000 ms together. basesGrid ends 100 units below
        // slideOffset, not at the origin.
        await Task.WhenAll(ViewExtensions.FadeTo(this.buttonGrid, 1.0, 1000u), ViewExtensions.TranslateTo(this.LeftColumn, 0.0, 0.0, 1000u, Easing.CubicOut), ViewExtensions.TranslateTo(this.basesGrid, 0.0, slideOffset + 100.0, 1000u, Easing.CubicIn));
    }

    private async Task SlideAwaitSequence()
    {
        // Same slide as SlideBackContext.RunAsync, but it continues with OnDialogCompleted and
        // keeps no context.
        await ViewExtensions.TranslateTo(this.ScopeLayout, 0.0, 0.0, 250u, Easing.CubicInOut).ContinueWith(OnDialogCompleted);
    }

    private async Task ExpandRevealSequence()
    {
        // FadeTo and RotateTo are called without a length, so they use the 250 ms default and end
        // with the explicit 250 ms moves. The arrow turns to 180 degrees here and back to 0 on
        // collapse. The three buttons are not made visible here, so after a collapse they appear
        // only if something else sets IsVisible first.
        await Task.WhenAll(ViewExtensions.TranslateTo(this.detailGrid, 0.0, 0.0, 250u, Easing.CubicInOut), ViewExtensions.LayoutTo(this.detailLayout, new global::Xamarin.Forms.Rectangle(0.0, 0.0, panelWidth, baseHeight), 250u, Easing.CubicInOut), ViewExtensions.FadeTo(this.fortCollectionRateLabel, 1.0), ViewExtensions.TranslateTo(this.createButton, 0.0, 0.0, 250u), ViewExtensions.FadeTo(this.createButton, 1.0), ViewExtensions.TranslateTo(this.expandToggle, 0.0, 0.0, 250u), ViewExtensions.FadeTo(this.expandToggle, 1.0), ViewExtensions.TranslateTo(this.expandButton, 0.0, 0.0, 250u), ViewExtensions.FadeTo(this.expandButton, 1.0), ViewExtensions.FadeTo(this.arrowButton2, 1.0), ViewExtensions.RotateTo(this.arrowButton2, 180.0));
        // LayoutTo only animates the current bounds. Setting HeightRequest keeps baseHeight
        // through later layout passes.
        this.detailLayout.HeightRequest = baseHeight;
    }

    private async Task CollapseHideSequence()
    {
        await Task.WhenAll(ViewExtensions.TranslateTo(this.detailGrid, 0.0, headerOffset, 250u, Easing.CubicInOut), ViewExtensions.LayoutTo(this.detailLayout, new global::Xamarin.Forms.Rectangle(0.0, headerOffset, panelWidth, overlayHeight), 250u, Easing.CubicInOut), ViewExtensions.FadeTo(this.fortCollectionRateLabel, 0.0), ViewExtensions.TranslateTo(this.createButton, 0.0, collapsedRowHeight, 250u), ViewExtensions.FadeTo(this.createButton, 0.0), ViewExtensions.TranslateTo(this.expandToggle, 0.0, collapsedRowHeight, 250u), ViewExtensions.FadeTo(this.expandToggle, 0.0), ViewExtensions.TranslateTo(this.expandButton, 0.0, collapsedRowHeight, 250u), ViewExtensions.FadeTo(this.expandButton, 0.0), ViewExtensions.RotateTo(this.arrowButton2, 0.0));
        // Set only after the fades finish, so the buttons disappear instead of cutting off
        // mid-fade. They then take no touches and no layout space.
        this.createButton.IsVisible = false;
        this.expandToggle.IsVisible = false;
        this.expandButton.IsVisible = false;
        this.detailLayout.HeightRequest = overlayHeight;
    }

    private async Task ShowAllSequence()
    {
        // Like the expand step, this does not restore IsVisible on highlightButton or closeButton,
        // which HideAllSequence clears.
        await Task.WhenAll(ViewExtensions.TranslateTo(this.infoGrid, 0.0, 0.0, 250u, Easing.CubicInOut), ViewExtensions.LayoutTo(this.overlayLayout, new global::Xamarin.Forms.Rectangle(0.0, 0.0, panelWidth, expandedHeight), 250u, Easing.CubicInOut), ViewExtensions.FadeTo(this.distanceLabel, 1.0), ViewExtensions.FadeTo(this.bottomIcon, 1.0), ViewExtensions.FadeTo(this.leaderboardIcon, 1.0), ViewExtensions.FadeTo(this.titleLabel, 1.0), ViewExtensions.FadeTo(this.subtitleLabel, 1.0), ViewExtensions.FadeTo(this.countLabel, 1.0), ViewExtensions.FadeTo(this.distanceLabel, 1.0), ViewExtensions.TranslateTo(this.highlightButton, 0.0, 0.0, 250u), ViewExtensions.FadeTo(this.highlightButton, 1.0), ViewExtensions.TranslateTo(this.closeButton, 0.0, 0.0, 250u), ViewExtensions.FadeTo(this.closeButton, 1.0), ViewExtensions.RotateTo(this.arrowButton, 180.0));
    }

    private async Task HideAllSequence()
    {
        // Moves infoGrid and overlayLayout down by bottomTranslation and pushes both buttons down
        // by panelOffset while they fade.
        await Task.WhenAll(ViewExtensions.TranslateTo(this.infoGrid, 0.0, bottomTranslation, 250u, Easing.CubicInOut), ViewExtensions.LayoutTo(this.overlayLayout, new global::Xamarin.Forms.Rectangle(0.0, bottomTranslation, panelWidth, collapsedHeight), 250u, Easing.CubicInOut), ViewExtensions.FadeTo(this.bottomIcon, 0.0), ViewExtensions.FadeTo(this.leaderboardIcon, 0.0), ViewExtensions.FadeTo(this.titleLabel, 0.0), ViewExtensions.FadeTo(this.subtitleLabel, 0.0), ViewExtensions.FadeTo(this.countLabel, 0.0), ViewExtensions.FadeTo(this.distanceLabel, 0.0), ViewExtensions.TranslateTo(this.highlightButton, 0.0, panelOffset, 250u), ViewExtensions.FadeTo(this.highlightButton, 0.0), ViewExtensions.TranslateTo(this.closeButton, 0.0, panelOffset, 250u), ViewExtensions.FadeTo(this.closeButton, 0.0), ViewExtensions.RotateTo(this.arrowButton, 0.0));
        this.highlightButton.IsVisible = false;
        this.closeButton.IsVisible = false;
    }
}
