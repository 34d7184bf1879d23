/*
 * Builds a tap-driven, multi-step overlay card on top of this grid and advances it one step per
 * tap, alongside a referral-code check. BuildLayout2 lazily creates a nearly transparent tap host,
 * a hidden full-grid scroll view and a hidden, zero-scale card grid, and ShowReferralPanel calls
 * it before starting the card's entry animation. Taps reach OnTapped, which, when neither isBusy
 * nor isStepping is set, may start a zone check on faction and then calls AdvanceWorkflow, where
 * stepIndex picks which async step SafeTaskRunner runs. ShowStatusMessage and ResetReferralState
 * put stepIndex back to 0, so the next tap starts from the first step. UpdateStatusLabel and
 * SubmitReferral hand the entered code to faction or reset it, reporting through messageLabel.
 */
using Zennorio.Client.Enums;
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using Xamarin.Forms;

namespace App
{
    partial class AnimatedGrid:Grid
    {
        /// <summary>
        /// contentHost and contentGrid are created only on the first call. Later calls re-show the
        /// tap host and banner, and re-add the host if it is no longer a child.
        /// </summary>
        private void BuildLayout2()
        {
            if (this.contentHost == null)
            {
                // An alpha of 0.001 keeps the host practically invisible while it still has a
                // background. Its tap gesture is wired to OnTapped.
                this.contentHost = new ContentView()
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 0.001)
                };
                this.contentHost.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new RelayCommand(StringTable.GetString(30989), new Action<object>(this.OnTapped))
                });
            }

            this.contentHost.IsVisible = true;

            this.banner.IsVisible = true;

            // The tap host is added only when it is not already a child. It
            // spans column 0 to 1 and rows 1 to 3.
            if (!this.Children.Contains(this.contentHost))
            {
                // Grid.Children.Add takes exclusive right and bottom edges, so the host lands in
                // column 0 and in rows 1 and 2.
                this.Children.Add(this.contentHost, 0, 1, 1, 3);
            }

            // When pendingText is null, a hidden black scroll view holding a green label is added
            // over every row and column this grid has at the moment of the call.
            if (this.pendingText == null)
            {
                this.descriptionLabel = new ThemedLabel()
                {
                    TextColor = Color.Green
                };

                this.bottomScroll = new ScrollView()
                {
                    IsVisible = false,
                    BackgroundColor = Color.Black,
                    Content = this.descriptionLabel
                };

                this.Children.Add(this.bottomScroll, 0, this.ColumnDefinitions.Count, 0, this.RowDefinitions.Count);
            }

            if (this.contentGrid == null)
            {
                // The card has two columns, 60 units and the remaining width. It has four rows: a
                // title row sized to the padded medium font, a 60-unit row, a flexible body row
                // and a 130-unit footer row. It starts hidden at scale 0.
                this.contentGrid = new Grid()
                {
                    Margin = new Thickness(10, 30),
                    ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(60)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    },
                    RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition()
                        {
                            Height = new GridLength(ThemedLabel.ResolvePaddedFontSize(NamedSize.Medium))
                        },
                        new RowDefinition
                        {
                            Height = new GridLength(60)
                        },
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        },
                        new RowDefinition
                        {
                            Height = new GridLength(130)
                        }
                    },
                    Scale = 0
                };

                this.checkLabel = new ThemedLabel
                {
                    Text = SettingsStore.Instance.Setting55Text2.ToUpper(),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1)
                };

                // The title label spans both columns of row 0.
                this.contentGrid.Children.Add(this.checkLabel, 0, 2, 0, 1);

                // Black fill behind rows 1 to 3. The next four one-unit boxes in the same span are
                // pinned to its left, right, top and bottom edges, drawing a frame in the Primary1
                // color.
                this.contentGrid.Children.Add(new BoxView
                {
                    Color = Color.Black
                }, 0, 2, 1, 4);

                this.contentGrid.Children.Add(new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    WidthRequest = 1,
                    HorizontalOptions = LayoutOptions.Start
                }, 0, 2, 1, 4);

                this.contentGrid.Children.Add(new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    WidthRequest = 1,
                    HorizontalOptions = LayoutOptions.End
                }, 0, 2, 1, 4);

                this.contentGrid.Children.Add(new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.Start
                }, 0, 2, 1, 4);

                this.contentGrid.Children.Add(new BoxView
                {
                    Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.End
                }, 0, 2, 1, 4);

                this.backgroundImage2 = new CachedImageView(false)
                {
                    Margin = new Thickness(10, 10, 0, 0),
                    Opacity = 0
                };

                // The two-argument Add puts the image in the 60-by-60 cell at column 0, row 1. It
                // starts fully transparent.
                this.contentGrid.Children.Add(this.backgroundImage2, 0, 1);

                this.bodyLabel = new ThemedLabel
                {
                    NamedFontSize = NamedSize.Medium,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = SettingsStore.Instance.Setting72Text3.ToUpper()
                };

                this.bodyScroll = new ScrollView()
                {
                    Margin = new Thickness(10),
                    Content = this.bodyLabel
                };

                this.contentGrid.Children.Add(this.bodyScroll, 0, 2, 2, 3);

                // With a margin of 10 on each side, the footer's height works out to 10 + 55 + 55
                // + 10 = 130, exactly the card's last row.
                this.footerGrid = new Grid()
                {
                    Margin = new Thickness(10),
                    RowSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                       new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    },
                    RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(55)
                        },
                        new RowDefinition
                        {
                            Height = new GridLength(55)
                        }
                    },
                    IsVisible = false,
                    Opacity = 0
                };

                // leave sits in footer row 1 and calls OnCancelRequested. The button placed in row
                // 0 calls OnFactionSelected.
                var leave = new ActionButton()
                {
                    Margin = new Thickness(10),
                    Content = SettingsStore.Instance.Setting62Text3.ToUpper(),
                    ClickCommand = new RelayCommand(StringTable.GetString(30989), new System.Action<object>(this.OnCancelRequested))
                };

                this.footerGrid.Children.Add(leave, 0, 1);

                var cancel = new ActionButton()
                {
                    Margin = new Thickness(10),
                    Content = SettingsStore.Instance.ConfigValue602.ToUpper(),
                    ClickCommand = new RelayCommand(StringTable.GetString(30989), new System.Action<object>(this.OnFactionSelected))
                };

                this.footerGrid.Children.Add(cancel, 0, 0);

                this.contentGrid.Children.Add(this.footerGrid, 0, 2, 3, 4);

                // cancelButton shares row 3 with footerGrid, and like it starts hidden at zero
                // opacity. It calls the same OnFactionSelected handler as the footer's row-0
                // button.
                this.cancelButton = new ActionButton()
                {
                    Margin = new Thickness(10),
                    Content = SettingsStore.Instance.SettingValue11.ToUpper(),
                    ClickCommand = new RelayCommand(StringTable.GetString(30989), new System.Action<object>(this.OnFactionSelected)),
                    IsVisible = false,
                    Opacity = 0
                };

                this.contentGrid.Children.Add(this.cancelButton, 0, 2, 3, 4);

                this.contentGrid.IsVisible = false;

                // The card covers the whole grid, using the row and column counts at this moment.
                // Because it is added after the tap host, it is drawn above it.
                this.Children.Add(this.contentGrid, 0, this.ColumnDefinitions.Count, 0, this.RowDefinitions.Count);
            }
        }

        /// <summary>
        /// Each of the three view model properties is routed to its own refresh method, with the
        /// same flag passed for all three bindings.
        /// </summary>
        private void BindReferralProperties()
        {
            this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(vm => vm.LastVerificationDateUtc), new System.Action(this.RefreshReferral), true);
            this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(vm => vm.ReferralCode), new System.Action(this.ShowReferralCode), true);
            this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(vm => vm.ReferralImageUrl), new System.Action(this.ShowReferralImage), true);
        }

        /// <summary>
        /// Resets the tour to its start: with stepIndex at 0, the next AdvanceWorkflow call runs
        /// step 0. isBusy is set so taps are ignored while AnimateInAlertPopup runs, and
        /// ShowLoadingState is passed as the callback.
        /// </summary>
        private void ShowStatusMessage()
        {
            this.isLoaded2 = true;

            this.stepIndex = 0;

            this.messageLabel.Opacity = 0;
            this.messageLabel.IsVisible = false;

            this.isBusy = true;

            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.AnimateInAlertPopup), new System.Action(this.ShowLoadingState));
        }

        private void ApplyAnimationSettings()
        {
            // The checked state of infoIcon is written straight into the profile's
            // DisableAnimations setting, and formations are cleared afterwards.
            AppContext.Services.Profile.Settings.DisableAnimations = this.infoIcon.IsChecked;
            AppContext.Services.Profile.ClearFormations();
        }

        private void ShowOverlayMessage()
        {
            AppContext.GameState.Overlay.ShowInfo(SettingsStore.Instance.Setting25Value3, null);
        }

        /// <summary>
        /// Null or empty text shows CacheEntry24Text in the Alert1 color and returns without
        /// touching faction. Otherwise CacheEntry64Text is shown in Foreground1, and the code is
        /// stored on faction and verified.
        /// </summary>
        private void UpdateStatusLabel()
        {
            this.messageLabel.Text = string.Empty;
            this.messageLabel.IsVisible = false;

            string code = this.codeEntry.Text;

            if (string.IsNullOrEmpty(code))
            {
                this.messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                this.messageLabel.Text = SettingsStore.Instance.CacheEntry24Text;
                this.messageLabel.IsVisible = true;
                this.messageLabel.Opacity = 1;
                return;
            }

            this.messageLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
            this.messageLabel.Text = SettingsStore.Instance.CacheEntry64Text;
            this.messageLabel.IsVisible = true;
            this.messageLabel.Opacity = 1;

            this.faction.ReferralCode = code;
            this.faction.VerifyReferralCode();
        }

        /// <summary>
        /// The referral on faction is reset before the fade task starts, and isBusy is set so taps
        /// are ignored meanwhile. ResetReferralForm is the completion callback.
        /// </summary>
        private void SubmitReferral()
        {
            this.isBusy = true;

            this.faction.ResetReferral();

            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FadeOutThenIn), new System.Action(this.ResetReferralForm));
        }

        /// <summary>
        /// Hides the close button, action grid and main grid at zero opacity, then opens the
        /// referral panel. isBusy is cleared here, but ShowReferralPanel sets it again straight
        /// away.
        /// </summary>
        private void UpdatePanelVisibility()
        {
            this.closeButton.Opacity = 0;
            this.closeButton.IsVisible = false;

            this.actionGrid.Opacity = 0;
            this.mainGrid.Opacity = 0;

            this.actionGrid.IsVisible = false;
            this.mainGrid.IsVisible = false;

            this.isBusy = false;

            this.ShowReferralPanel();
        }

        /// <summary>
        /// Resets isLoaded2 and stepIndex as ShowStatusMessage does. It also resets the referral
        /// and starts a zone check before showing the panel.
        /// </summary>
        private void ResetReferralState()
        {
            this.isLoaded2 = true;

            this.stepIndex = 0;

            this.faction.ResetReferral();

            this.faction.CheckZone();

            this.ShowReferralPanel();
        }

        /// <summary>
        /// Hides the action panel, both buttons and the error overlay, and builds or re-shows the
        /// card through BuildLayout2. It then runs AnimateInPart2 with PositionIn as the fallback
        /// task.
        /// </summary>
        private void ShowReferralPanel()
        {
            this.isBusy = true;

            this.actionPanel.IsVisible = false;
            this.primaryButton.IsVisible = false;
            this.secondaryButton.IsVisible = false;
            this.errorOverlay.IsVisible = false;

            // contentStack may not exist yet, so it is hidden only when present.
            if (this.contentStack != null)
            {
                this.contentStack.IsVisible = false;
            }

            this.BuildLayout2();

            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(this.AnimateInPart2), new Func<Task>(this.PositionIn));
        }

        /// <summary>
        /// Tap handler for contentHost; the parameter is unused, and taps are dropped while isBusy
        /// or isStepping is set. A zone check starts only when none is running and no faction is
        /// recommended yet (RecommendedFactionId 0). The workflow advances either way, without
        /// waiting for that check.
        /// </summary>
        private void OnTapped(object parameter)
        {
            if (!this.isBusy)
            {
                if (!this.isStepping)
                {
                    if (!this.faction.ZoneCheckInProgress)
                    {
                        if (this.faction.RecommendedFactionId == 0)
                        {
                            this.faction.CheckZone();
                        }
                    }
                    this.AdvanceWorkflow();
                }
            }
        }

        /// <summary>
        /// Uses the same isBusy and isStepping guard as OnTapped, but calls AdvanceStage and never
        /// starts a zone check; wb is unused.
        /// </summary>
        private void RefreshIfVisible(int wb = 0)
        {
            if (!this.isBusy && !this.isStepping)
            {
                this.AdvanceStage();
            }
        }

        /// <summary>
        /// Runs the tour one step per call. isStepping is set first, so OnTapped and
        /// RefreshIfVisible ignore input while the step's task runs. stepIndex is incremented
        /// before the switch, so the case is stepIndex - 1. After a reset to 0, the first call sees
        /// stepIndex 1 and runs case 0 (ShowAsync, then AnimateStepOne), and the sixth call runs
        /// case 5.
        /// </summary>
        private void AdvanceWorkflow()
        {
            this.isStepping = true;

            ++this.stepIndex;

            // Optional panels are hidden before each step starts its task.
            this.HideOptionalPanels();

            int totalTimes = this.stepIndex;

            switch (totalTimes - 1)
            {
                case 0:
                    SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.ShowAsync), new System.Action(this.AnimateStepOne));
                    return;

                case 1:
                    SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.SettleRightPaneAsync), new System.Action(this.SlideStepOneToTwo));
                    return;

                case 2:
                    SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.SettleTopPaneAsync), new System.Action(this.ShowArtLeaders));
                    return;

                case 3:
                    SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.SettleBottomPaneAsync), new System.Action(this.SlideStepTwoToThree));
                    return;

                case 4:
                    SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FirstRunThenClear), new System.Action(this.SlideStepThreeToFour));
                    return;

                case 5:
                    // The last step uses the fallback form instead of a callback, so
                    // RestartAfterDelayAsync runs as the alternative task rather than as a
                    // completion action.
                    SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(this.RunReadyCheck), new Func<Task>(this.RestartAfterDelayAsync));
                    return;
            }
            // A seventh call or later (stepIndex 7, case 6) matches no case and starts no task. It
            // only breaks into a debugger if one is attached.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        /// <summary>
        /// Places next at its resting offset 0 and moves previous one App2.LayoutScale to the left.
        /// The change is immediate, not animated, and either label may be null.
        /// </summary>
        void SlideOutPanel(ThemedLabel previous, ThemedLabel next)
        {
            if (next != null)
            {
                next.TranslationX = 0;
            }

            if (previous != null)
            {
                previous.TranslationX = -App2.LayoutScale;
            }
        }

        /// <summary>
        /// Mirror of SlideOutPanel: next is parked one App2.LayoutScale to the right and previous
        /// is brought back to 0. Null labels are skipped.
        /// </summary>
        void SlideInPanel(ThemedLabel previous, ThemedLabel next)
        {
            if (next != null)
            {
                next.TranslationX = App2.LayoutScale;
            }

            if (previous != null)
            {
                previous.TranslationX = 0;
            }
        }
    }
}
