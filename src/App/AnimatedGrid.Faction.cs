/*
 * Runs a staged, animated faction screen on a Xamarin.Forms Grid, keeping shared state in
 * stepIndex and in two flags, isBusy and isStepping. AdvanceStage moves the index one stage back,
 * sets which panels are visible and gives SafeTaskRunner that stage's async step along with a
 * follow-up method. RunEntranceSequence plays the entrance from the current stage, moves the later
 * panes off to the left and pins the index to 5. BuildStatusMessage and ApplyFactionTheme fill
 * lastError from SettingsStore templates picked by faction ids, and ResetVisuals and
 * ArrangeFactionView put views into starting visibility, opacity and transform states.
 */
namespace App
{
    using System;
    using Zennorio.Client.Enums;
    using Xamarin.Forms;

    internal partial class AnimatedGrid : Grid
    {
        /// <summary>
        /// Steps one stage back and starts that stage's animation pair. For stages 0 to 5 this
        /// method returns with isStepping still set, so EnsureAnimated does nothing until the flag
        /// is cleared somewhere else.
        /// </summary>
        private void AdvanceStage()
        {
            this.isStepping = true;
            // The index is decremented before HideOptionalPanels and the switch, so both of them
            // see the new stage. For example, 3 becomes 2, which runs RunWelcomeTogether with
            // ShowWelcomeBadge.
            this.stepIndex--;
            this.HideOptionalPanels();
            switch (this.stepIndex)
            {
                case 0:
                    SafeTaskRunner.RunSafelyWithCallback(this.SecondRunThenClear, this.ReverseStepOneToTwo);
                    return;
                case 1:
                    SafeTaskRunner.RunSafelyWithCallback(this.FourthRunThenClear, this.ReverseStepTwo);
                    return;
                case 2:
                    SafeTaskRunner.RunSafelyWithCallback(this.RunWelcomeTogether, this.ShowWelcomeBadge);
                    return;
                case 3:
                    SafeTaskRunner.RunSafelyWithCallback(this.FifthRunThenClear, this.ReverseStepThree);
                    return;
                case 4:
                    SafeTaskRunner.RunSafelyWithCallback(this.SixthRunThenClear, this.ReverseStepFour);
                    return;
                case 5:
                    SafeTaskRunner.RunSafelyWithCallback(this.ShowAsync, this.ResetBusy);
                    return;
                // Reached by stepping back from 0. StartIfIdle only runs if isBusy is clear, and
                // the index goes back to 0 so that the next call lands on -1 again rather than
                // going lower.
                case -1:
                    this.StartIfIdle();
                    this.stepIndex = 0;
                    this.isStepping = false;
                    return;
            }
            // Indexes that match no case reach this point. A value below -1, such as -6, is
            // clamped to 0. A value above 5, such as 9, is left as it is, and only isStepping is
            // cleared.
            if (this.stepIndex < 0)
            {
                this.stepIndex = 0;
            }
            this.isStepping = false;
        }

        /// <summary>
        /// Restores the base look: the content grid is scaled to 0, the banner, footer and backdrop
        /// are fully opaque, and the fifth slot label loses any leftward offset from
        /// RunEntranceSequence. The cancel button and footer grid end up hidden at opacity 0, so
        /// showing them again takes both a visibility change and an opacity change.
        /// </summary>
        private void ResetVisuals()
        {
            this.contentGrid.Scale = 0.0;
            this.footer.Opacity = 1.0;
            this.backdrop.Opacity = 1.0;
            // The body text is loaded by numeric id from StringTable, and the description is
            // cleared.
            this.bodyLabel.Text = StringTable.GetString(30981);
            this.banner.Opacity = 1.0;
            this.fifthSlotLabel.TranslationX = 0.0;
            this.descriptionLabel.Text = string.Empty;
            this.contentHost.IsVisible = true;
            this.backgroundImage2.Opacity = 0.0;
            this.banner.IsVisible = true;
            this.footer.IsVisible = true;
            this.cancelButton.IsVisible = false;
            this.cancelButton.Opacity = 0.0;
            this.footerGrid.IsVisible = false;
            this.footerGrid.Opacity = 0.0;
        }

        /// <summary>
        /// Stages 1 to 5 count as in range; 0, 6 and all other values fall to the else branch. Each
        /// view is null-checked, so this can run before those views exist.
        /// </summary>
        private void HideOptionalPanels()
        {
            if (this.stepIndex > 0 && this.stepIndex < 6)
            {
                if (this.contentGrid != null)
                {
                    // Only the in-range branch hides the content grid; the else branch leaves its
                    // visibility unchanged.
                    this.contentGrid.IsVisible = false;
                }
                if (this.contentHost != null)
                {
                    this.contentHost.IsVisible = true;
                }
                if (this.banner != null)
                {
                    this.banner.IsVisible = true;
                }
            }
            else
            {
                if (this.contentHost != null)
                {
                    this.contentHost.IsVisible = false;
                }
                if (this.banner != null)
                {
                    this.banner.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Starts the exit pair only when isBusy is clear. If a run is marked busy, the call does
        /// nothing and no request is queued.
        /// </summary>
        private void StartIfIdle()
        {
            if (!this.isBusy)
            {
                SafeTaskRunner.RunSafelyWithCallback(this.ExitAsync, this.ReloadLayout);
            }
        }

        /// <summary>
        /// Puts the faction view into its hidden starting state. No step here awaits, so isBusy is
        /// set only for the length of this call.
        /// </summary>
        private void ArrangeFactionView()
        {
            this.isBusy = true;
            this.isLoaded2 = false;
            this.closeButton.Opacity = 0.0;
            this.mainGrid.Opacity = 0.0;
            this.actionGrid.Opacity = 0.0;
            this.hintLabel.Opacity = 0.0;
            this.accentBar.Scale = 0.0;
            // The hint label and accent bar are pushed down by half the reference width minus the
            // padded Large font size. For example, a width of 400 and a font size of 20 give an
            // offset of 180.
            double offset = App2.ReferenceWidth / 2.0 - ThemedLabel.ResolvePaddedFontSize(NamedSize.Large);
            this.hintLabel.TranslationX = 0.0;
            this.hintLabel.TranslationY = offset;
            this.accentBar.TranslationX = 0.0;
            this.accentBar.TranslationY = offset;
            this.backdrop.Opacity = 0.0;
            this.footer.Opacity = 0.0;
            this.banner.Opacity = 0.0;
            // The options grid ends up hidden at opacity 1, so making it visible later shows it at
            // full opacity without a fade.
            this.optionsGrid.Opacity = 0.0;
            this.optionsGrid.IsVisible = false;
            this.optionsGrid.Opacity = 1.0;
            this.hintLabel.IsVisible = false;
            this.accentBar.IsVisible = false;
            this.banner.IsVisible = false;
            this.footer.IsVisible = false;
            this.mainGrid.IsVisible = false;
            this.actionGrid.IsVisible = false;
            this.contentScroll.IsVisible = false;
            if (this.contentGrid != null)
            {
                this.contentGrid.IsVisible = false;
            }
            if (this.contentHost != null)
            {
                this.contentHost.IsVisible = false;
            }
            if (this.bottomScroll != null)
            {
                this.bottomScroll.IsVisible = false;
            }
            // After everything else is hidden, these action and overlay views are left visible.
            this.actionPanel.IsVisible = true;
            this.primaryButton.IsVisible = true;
            this.secondaryButton.IsVisible = true;
            this.errorOverlay.IsVisible = true;
            if (this.contentStack != null)
            {
                this.contentStack.IsVisible = true;
            }
            this.isBusy = false;
        }

        /// <summary>
        /// BuildStatusMessage runs first, so lastError is already filled when the enter step is
        /// handed to SafeTaskRunner.
        /// </summary>
        private void Refresh()
        {
            this.BuildStatusMessage();
            SafeTaskRunner.RunSafelyWithCallback(this.EnterAsync, this.UpdateLayout);
        }

        /// <summary>
        /// The recommended faction picks the name: 2 gives Setting68Text3, 3 gives Setting66Text3
        /// and any other id gives Setting67Text3. The dominant faction name is picked with the same
        /// mapping.
        /// </summary>
        private void BuildStatusMessage()
        {
            string text = SettingsStore.Instance.Setting67Text3;
            if (this.faction.RecommendedFactionId == 2)
            {
                text = SettingsStore.Instance.Setting68Text3;
            }
            else
            {
                if (this.faction.RecommendedFactionId == 3)
                {
                    text = SettingsStore.Instance.Setting66Text3;
                }
            }
            // When the zone check succeeds, the template depends on whether the dominant faction
            // matches the recommended one. When it fails, only the recommended name is formatted.
            if (this.faction.ZoneCheckSuccess)
            {
                string text2 = SettingsStore.Instance.Setting67Text3;
                switch (this.faction.DominantFactionId)
                {
                    case 2:
                        text2 = SettingsStore.Instance.Setting68Text3;
                        break;
                    case 3:
                        text2 = SettingsStore.Instance.Setting66Text3;
                        break;
                }
                // When the ids match, only two arguments are passed: the name and the full zone
                // name.
                if (this.faction.DominantFactionId == this.faction.RecommendedFactionId)
                {
                    if (this.faction.RecommendedFactionId == 2)
                    {
                        this.lastError = string.Format(SettingsStore.Instance.Setting75Text3, text, this.faction.CurrentZoneFullName);
                    }
                    else
                    {
                        if (this.faction.RecommendedFactionId == 3)
                        {
                            this.lastError = string.Format(SettingsStore.Instance.Setting70Text3, text, this.faction.CurrentZoneFullName);
                        }
                        else
                        {
                            this.lastError = string.Format(SettingsStore.Instance.Setting76Text3, text, this.faction.CurrentZoneFullName);
                        }
                    }
                }
                else
                {
                    // Example: recommended 3 and dominant 2 give Setting69Text3, formatted with
                    // Setting66Text3, Setting68Text3 and the zone name. If a template uses a
                    // placeholder beyond the arguments passed, string.Format throws
                    // FormatException.
                    switch (this.faction.RecommendedFactionId)
                    {
                        case 2:
                            this.lastError = string.Format(SettingsStore.Instance.Setting73Text3, new object[] { text, text2, this.faction.CurrentZoneFullName });
                            break;
                        case 3:
                            this.lastError = string.Format(SettingsStore.Instance.Setting69Text3, new object[] { text, text2, this.faction.CurrentZoneFullName });
                            break;
                        default:
                            this.lastError = string.Format(SettingsStore.Instance.Setting74Text3, new object[] { text, text2, this.faction.CurrentZoneFullName });
                            break;
                    }
                }
            }
            else
            {
                switch (this.faction.RecommendedFactionId)
                {
                    case 2:
                        this.lastError = string.Format(SettingsStore.Instance.Setting77Text3, text);
                        break;
                    case 3:
                        this.lastError = string.Format(SettingsStore.Instance.Setting65Text3, text);
                        break;
                    default:
                        this.lastError = string.Format(SettingsStore.Instance.Setting78Text3, text);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the check label, the profile art and lastError for the recommended faction.
        /// Whichever of this method and BuildStatusMessage runs last decides what lastError holds.
        /// </summary>
        private void ApplyFactionTheme()
        {
            this.checkLabel.Text = SettingsStore.Instance.Setting71Text3.ToUpper();
            this.checkLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
            // An id of 0 is resolved first, so the switch below reads the id that
            // EnsureRecommendedFaction produces.
            if (this.faction.RecommendedFactionId == 0)
            {
                this.faction.EnsureRecommendedFaction();
            }
            // Only ids 1, 2 and 3 change the art and lastError; any other id leaves both as they
            // were.
            switch (this.faction.RecommendedFactionId)
            {
                case 2:
                    this.backgroundImage2.ImageKind = ImageEnum.IMG_ART_KIMYO_PROFILE;
                    this.lastError = string.Format(SettingsStore.Instance.Setting79Text2, SettingsStore.Instance.Setting28Text);
                    break;
                case 1:
                    this.backgroundImage2.ImageKind = ImageEnum.IMG_ART_SUNDAY_PROFILE;
                    this.lastError = string.Format(SettingsStore.Instance.Setting63Text3, SettingsStore.Instance.Setting61Text3);
                    break;
                case 3:
                    this.backgroundImage2.ImageKind = ImageEnum.IMG_ART_PROMETHEUS_PROFILE;
                    this.lastError = string.Format(SettingsStore.Instance.Setting02Value3, SettingsStore.Instance.CacheEntry16Text);
                    break;
            }
            // The body text and its alignment are set in every case, including ids that match no
            // case.
            this.bodyLabel.Text = StringTable.GetString(30983);
            this.bodyLabel.HorizontalTextAlignment = TextAlignment.Start;
        }

        /// <summary>
        /// The recommended id is copied into SelectedFaction before SecondaryAction runs.
        /// </summary>
        private void OnFactionSelected(object parameter)
        {
            this.faction.SelectedFaction = this.faction.RecommendedFactionId;
            this.SecondaryAction();
        }

        private void OnCancelRequested(object parameter)
        {
            this.TertiaryAction();
        }

        /// <summary>
        /// Starts the entrance only if neither a busy run nor a backward step is marked as in
        /// progress.
        /// </summary>
        private void EnsureAnimated()
        {
            if (!this.isBusy && !this.isStepping)
            {
                this.RunEntranceSequence();
            }
        }

        /// <summary>
        /// Each stage starts the settle step for its own pane and offsets the next one. Every
        /// element that belongs to a later stage is moved one LayoutScale to the left. For example,
        /// stage 2 moves the bottom pane, the extra pane and the fifth slot label but leaves the
        /// first two slot labels alone. An index outside 0 to 5 skips the switch but still goes on
        /// to the collapse step.
        /// </summary>
        private void RunEntranceSequence()
        {
            this.isBusy = true;
            switch (this.stepIndex)
            {
                case 0:
                    SafeTaskRunner.RunSafelyWithCallback(this.SlideOutTertiary, this.OffsetLeftPane);
                    this.firstSlotLabel.TranslationX = -App2.LayoutScale;
                    this.secondSlotLabel.TranslationX = -App2.LayoutScale;
                    this.bottomPane.TranslationX = -App2.LayoutScale;
                    this.extraPane.TranslationX = -App2.LayoutScale;
                    this.fifthSlotLabel.TranslationX = -App2.LayoutScale;
                    break;
                case 1:
                    SafeTaskRunner.RunSafelyWithCallback(this.SettleLeftPaneAsync, this.OffsetRightPane);
                    this.secondSlotLabel.TranslationX = -App2.LayoutScale;
                    this.bottomPane.TranslationX = -App2.LayoutScale;
                    this.extraPane.TranslationX = -App2.LayoutScale;
                    this.fifthSlotLabel.TranslationX = -App2.LayoutScale;
                    break;
                case 2:
                    SafeTaskRunner.RunSafelyWithCallback(this.SettleRightPaneAsync, this.OffsetTopPane);
                    this.bottomPane.TranslationX = -App2.LayoutScale;
                    this.extraPane.TranslationX = -App2.LayoutScale;
                    this.fifthSlotLabel.TranslationX = -App2.LayoutScale;
                    break;
                case 3:
                    SafeTaskRunner.RunSafelyWithCallback(this.SettleTopPaneAsync, this.OffsetBottomPane);
                    this.extraPane.TranslationX = -App2.LayoutScale;
                    this.fifthSlotLabel.TranslationX = -App2.LayoutScale;
                    break;
                case 4:
                    SafeTaskRunner.RunSafelyWithCallback(this.SettleBottomPaneAsync, this.OffsetExtraPane);
                    this.fifthSlotLabel.TranslationX = -App2.LayoutScale;
                    break;
                case 5:
                    SafeTaskRunner.RunSafelyWithCallback(this.SettleExtraPaneAsync, this.OffsetTitleBar);
                    break;
            }
            // The index is set to 5 whatever stage started, so the next tap runs the last step
            // (the ready check, then the faction card), as the sixth tap does.
            this.stepIndex = 5;
            // The collapse step is given RestoreAsync as its fallback. isBusy is cleared right
            // after this call returns.
            SafeTaskRunner.RunSafelyWithFallback(this.CollapseAsync, this.RestoreAsync);
            this.isBusy = false;
        }

        /// <summary>
        /// The event arguments are ignored; each raise only updates the status label.
        /// </summary>
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            this.UpdateStatusLabel();
        }

        /// <summary>
        /// Calls RefreshIfVisible with 0.
        /// </summary>
        private void ResetToFirst()
        {
            this.RefreshIfVisible(0);
        }
    }
}
