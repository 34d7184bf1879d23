/*
 * Builds and drives the map page's side navigation: a left column of image buttons, a strip of
 * same-sized panels to its right and the switching between the scope, com center, Atlantis,
 * tactical and leaderboard pages. BuildOverlayLayout fills ScopeLayout once. Each Show* method
 * then calls ApplyVisibility with one distinct flag set, navigates with ScopeLayout and
 * OnPageDismissed, and pairs an animation step with a follow-up through SafeTaskRunner.
 * OnPageDismissed is the common return path: it reopens a panel by key, clears navigation history,
 * restarts services, slides content back in and starts chat initialization without awaiting it.
 * UpdateNavVisibility and ApplyNavSelection set the same map-mode controls to opposite states.
 */
namespace App {
    using System;
    using Zennorio.Client.Enums;
    
    public partial class MapPage : Xamarin.Forms.ContentPage, IPopupHost {
        
        /// <summary>
        /// Lays out ScopeLayout in z-order: the three stacked buttons, a bottom-left button grid, a
        /// 5-unit divider, six overlapping panels sharing one rectangle, and a tap mask over the
        /// button column.
        /// </summary>
        private void BuildOverlayLayout() {
            Xamarin.Forms.ContentView maskView;
            // TopIcon doubles as the "already built" flag, so later calls return before adding a
            // second copy of every child to ScopeLayout.
            if (TopIcon != default(CachedImageView)) {
                return;
            }
            // The top button's image is chosen once, at build time, from the unread-dispatch
            // state.
            if (commCenter.HasUnreadDispatches == true) {
                TopIcon = ImageFactory.CreateImage(ImageEnum.BTN_COM_NOTIFICATION, false);
            }
            else {
                CachedImageView comIcon = ImageFactory.CreateImage(ImageEnum.BTN_COM, false);
                TopIcon = comIcon;
            }
            // XProportional makes only the x of 0 proportional, so the left edge is relative while
            // y, width and height stay absolute. The three buttons sit ButtonSpacing apart: with
            // an offset of 0 and a spacing of 60 they land at y 0, 60 and 120.
            ScopeLayout.Children.Add(TopIcon, new Xamarin.Forms.Rectangle(0, (LayoutExtraSize - LayoutBaseSize), ButtonWidth, ButtonHeight), Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            StatusIcon = ImageFactory.CreateImage(ImageEnum.BTN_SCOPE, false);
            ScopeLayout.Children.Add(StatusIcon, new Xamarin.Forms.Rectangle(0d, (LayoutExtraSize - LayoutBaseSize + ButtonSpacing), ButtonWidth, ButtonHeight), Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            BottomIcon = ImageFactory.CreateImage(ImageEnum.BTN_ZONE, false);
            ScopeLayout.Children.Add(BottomIcon, new Xamarin.Forms.Rectangle(0d, (LayoutExtraSize - LayoutBaseSize + (2d * ButtonSpacing)), ButtonWidth, ButtonHeight), Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            ProgressIcon = ImageFactory.CreateImage(ImageEnum.BTN_TACTICAL, false);
            // ProgressIcon and AlertIcon share grid cell (0,0), so Start and End vertical options
            // are what separate them to the top and bottom of that row.
            ProgressIcon.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
            AlertIcon = ImageFactory.CreateImage(ImageEnum.BTN_LEADERBOARD, false);
            AlertIcon.VerticalOptions = Xamarin.Forms.LayoutOptions.End;
            Xamarin.Forms.Grid grid = new Xamarin.Forms.Grid();
            grid.ColumnDefinitions = new Xamarin.Forms.ColumnDefinitionCollection() {
                    new Xamarin.Forms.ColumnDefinition() {
                            Width = new Xamarin.Forms.GridLength(ButtonWidth, Xamarin.Forms.GridUnitType.Absolute)
                    }
            };
            grid.RowDefinitions = new Xamarin.Forms.RowDefinitionCollection() {
                    new Xamarin.Forms.RowDefinition() {
                            // A GridLength built from a bare number is absolute, so this row is a
                            // fixed 1.6 times TallButtonHeight.
                            Height = new Xamarin.Forms.GridLength((TallButtonHeight * 1.6d))
                    },
                    new Xamarin.Forms.RowDefinition() {
                            Height = new Xamarin.Forms.GridLength((FooterOffset + 5), Xamarin.Forms.GridUnitType.Absolute)
                    }
            };
            grid.RowSpacing = 0;
            Xamarin.Forms.Grid buttonGrid = grid;
            buttonGrid.Children.Add(ProgressIcon, 0, 0);
            buttonGrid.Children.Add(AlertIcon, 0, 0);
            // With PositionProportional, (0, 1) pins the auto-sized grid to the bottom-left corner
            // of ScopeLayout.
            ScopeLayout.Children.Add(buttonGrid, new Xamarin.Forms.Rectangle(0, 1, Xamarin.Forms.AbsoluteLayout.AutoSize, Xamarin.Forms.AbsoluteLayout.AutoSize), Xamarin.Forms.AbsoluteLayoutFlags.PositionProportional);
            // HeightProportional with height 1 stretches the divider to full height. This 5-wide
            // Background3 strip begins at ButtonWidth, and the two 1-wide Primary1 lines at
            // ButtonWidth and ButtonWidth + 4 are drawn over its two edges because they are added
            // after it.
            ScopeLayout.Children.Add(new Xamarin.Forms.BoxView() {
                        Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3)
                }, new Xamarin.Forms.Rectangle(ButtonWidth, 0, 5, 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            ScopeLayout.Children.Add(new Xamarin.Forms.BoxView() {
                        Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)
                }, new Xamarin.Forms.Rectangle(ButtonWidth, 0, 1, 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            ScopeLayout.Children.Add(new Xamarin.Forms.BoxView() {
                        Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1)
                }, new Xamarin.Forms.Rectangle((ButtonWidth + 4), 0, 1, 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            Xamarin.Forms.Label titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue62.ToUpper(), Xamarin.Forms.NamedSize.Medium, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
            Xamarin.Forms.ContentView titleView = new Xamarin.Forms.ContentView();
            titleView.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3);
            titleView.Padding = new Xamarin.Forms.Thickness(20, 10);
            titleView.Content = titleLabel;
            // The title and every panel below share this rectangle: x at ButtonWidth + 5, width
            // App2.LayoutScale minus that same amount, full height. The panels stack in add order,
            // and all but the title start hidden.
            ScopeLayout.Children.Add(titleView, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            SidebarView = new ChatHubLayout() {
                    IsVisible = false,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Fill
            };
            ScopeLayout.Children.Add(SidebarView, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            HeaderPanelView = new UpgradeHudView() {
                    IsVisible = false
            };
            ScopeLayout.Children.Add(HeaderPanelView, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            Xamarin.Forms.AbsoluteLayout footer = new Xamarin.Forms.AbsoluteLayout();
            footer.IsVisible = false;
            FooterLayout = footer;
            ScopeLayout.Children.Add(FooterLayout, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            ToolbarView = new ZoneOverlayView(false, false) {
                    IsVisible = false
            };
            ScopeLayout.Children.Add(ToolbarView, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            InfoOverlay = new LeaderboardView(false, false) {
                    IsVisible = false
            };
            ScopeLayout.Children.Add(InfoOverlay, new Xamarin.Forms.Rectangle((ButtonWidth + 5), 0, (App2.LayoutScale - ButtonWidth - 5), 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
            // The mask covers the button column and is added last, so it draws above every earlier
            // child in that column. A tap on it runs HideTacticalAndReturn.
            Xamarin.Forms.ContentView mask = new Xamarin.Forms.ContentView();
            mask.BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Mask);
            maskView = mask;
            maskView.GestureRecognizers.Add(new Xamarin.Forms.TapGestureRecognizer() {
                        Command = new RelayCommand(StringTable.GetString(29144), HideTacticalAndReturn, null, null)
                });
            ScopeLayout.Children.Add(maskView, new Xamarin.Forms.Rectangle(0, 0, ButtonWidth, 1), Xamarin.Forms.AbsoluteLayoutFlags.HeightProportional);
        }
        
        /// <summary>
        /// Adds a hidden HudOverlay covering all of rootLayout2. Each call adds another instance.
        /// </summary>
        private void AddHiddenPanel() {
            HudOverlay overlay = new HudOverlay() {
                    IsVisible = false
            };
            rootLayout2.Children.Add(overlay, new Xamarin.Forms.Rectangle(0, 0, 1, 1), Xamarin.Forms.AbsoluteLayoutFlags.All);
        }
        
        /// <summary>
        /// All checks must pass before AddBackdrop reaches PropertyNotifier.Notify: the review is
        /// not complete, the current level is above 99, and NextMarketPromptLevel is at or below
        /// it. For example, level 100 with a prompt level of 100 notifies, while level 99 never
        /// does.
        /// </summary>
        public void ShowMarketReviewPrompt() {
            if (AppContext.Services.Profile.Settings.MarketReviewComplete == false) {
                int currentLevel = AppContext.GameState.Hud.CurrentLevel;
                int level = currentLevel;
                if (level > 99) {
                    int promptLevel = AppContext.Services.Profile.Settings.NextMarketPromptLevel;
                    if (promptLevel <= level) {
                        AppContext.Services.PropertyNotifier.Notify(AddBackdrop, StringTable.GetString(29137));
                    }
                }
            }
        }
        
        /// <summary>
        /// Each call adds a new full-size MarketReviewPrompt to rootLayout2 without removing
        /// earlier ones.
        /// </summary>
        private void AddBackdrop() {
            MarketReviewPrompt prompt = new MarketReviewPrompt();
            rootLayout2.Children.Add(prompt, new Xamarin.Forms.Rectangle(0, 0, 1, 1), Xamarin.Forms.AbsoluteLayoutFlags.All);
        }
        
        private void RunAsyncRefresh() {
            // Pairs SlideSecondOutState with SlideOutSidePanel through SafeTaskRunner.
            SafeTaskRunner.RunSafelyWithCallback(SlideSecondOutState, SlideOutSidePanel);
        }
        
        /// <summary>
        /// When the services are not ready, neither the one-time pin restore nor the popup close
        /// happens.
        /// </summary>
        private void ResumeMapFlow() {
            if (AppContext.Services.IsReady) {
                AppContext.Services.MapPins.QueueRestoreOnce();
                AppContext.Services.Navigation.CloseTopPopup();
            }
        }
        
        private void ShowPromptIfNotActive() {
            // ActionPanel2 is set as the context only when TryClearLocationError returns false.
            if (!(viewModel.TryClearLocationError())) {
                AppContext.Services.Navigation.SetContext(new ActionPanel2());
            }
        }
        
        private void CancelSelection() {
            AppContext.Services.MapPins.ToggleSmallPins();
        }
        
        /// <summary>
        /// Branches on whether forts are showing. The forts branch resets the pending viewport to
        /// (0, 0), and the other branch switches to the bases view and refreshes forts. Map-pin
        /// calls need IsReady, but the walkthrough step is marked either way, and both branches
        /// finish by updating the zone and fort panels.
        /// </summary>
        private void UpdateMapToggles() {
            AppContext.Services.Animations.Glow();
            if (AppContext.GameState.MapOverlay.ShowingForts == true) {
                if (AppContext.Services.IsReady == true) {
                    AppContext.Services.MapPins.SetPendingViewport(0, 0, false);
                }
                AppContext.Tutorial.Walkthrough.MarkStepDone(Zennorio.Client.Enums.WalkthroughEnum.CreateBaseBackToMap);
            }
            else {
                UpdateNavVisibility();
                if (AppContext.Services.IsReady == true) {
                    AppContext.Services.MapPins.RefreshFortsOnTimer();
                }
                AppContext.Tutorial.Walkthrough.MarkStepDone(Zennorio.Client.Enums.WalkthroughEnum.CreateBaseToggleMap);
            }
            UpdateZonePanel();
            UpdateFortPanel();
        }
        
        /// <summary>
        /// Puts the map-mode controls into the bases state, which ApplyNavSelection reverses: the
        /// overlay grid, fade panel and action grid are hidden, the bottom panels are shown and the
        /// base icon gets its active image.
        /// </summary>
        private void UpdateNavVisibility() {
            overlayGrid.IsVisible = false;
            SafeTaskRunner.RunSafelyWithCallback(FadeAndSlideAsync, ResetPanelPositions);
            viewModel.ClearActiveZone();
            baseMapIcon.ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_MAP_BASE_ACTIVE;
            AppContext.GameState.MapOverlay.RefreshFortsIfStale();
            AppContext.Services.Navigation.ShowPage(Zennorio.Client.Events.NavPages.MapBases);
            bottomLeftPanel.IsVisible = true;
            bottomRightPanel.IsVisible = true;
            fadePanel.IsVisible = false;
            actionGrid.IsVisible = false;
        }
        
        /// <summary>
        /// Starts a side-panel refresh, shows the overlay, resets BottomIcon only when it exists,
        /// and clears the active fort rather than the active zone.
        /// </summary>
        private void ApplyNavSelection() {
            RunAsyncRefresh();
            overlayGrid.IsVisible = true;
            if (BottomIcon != default(CachedImageView)) {
                BottomIcon.ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_ZONE;
            }
            SafeTaskRunner.RunSafelyWithCallback(EntranceFadeSequence, ShowSlidePanel);
            viewModel.ClearActiveFort();
            // The second refresh runs only when HeaderGrid.TranslationX reads exactly 0 after the
            // first refresh was started.
            if (HeaderGrid.TranslationX == 0) {
                RunAsyncRefresh();
            }
            baseMapIcon.ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_MAP_BASE;
            bottomLeftPanel.IsVisible = false;
            bottomRightPanel.IsVisible = false;
            fadePanel.IsVisible = true;
            actionGrid.IsVisible = true;
        }
        
        /// <summary>
        /// The zone id is not used; every zone change reruns the full toggle update.
        /// </summary>
        private void OnZoneChanged(int zoneId) {
            UpdateMapToggles();
        }
        
        private void RefreshZoneState() {
            viewModel.RunHarvest();
        }
        
        private void OpenStatsPage() {
            AppContext.Services.Navigation.SetContext(new BaseMapView());
        }
        
        /// <summary>
        /// A zone id of 0 means there is no active fort, so nothing is shown. Any exception is
        /// caught, and the debugger breaks only when one is attached.
        /// </summary>
        private void TryFocusActiveFort() {
            try {
                if ((AppContext.GameState.MapOverlay.ActiveFortZoneId != 0)) {
                    AppContext.Services.Navigation.ShowProgress(AppContext.GameState.MapOverlay.ActiveFortZoneId, true);
                }
            }
            catch (System.Exception ) {
                if (System.Diagnostics.Debugger.IsAttached) {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
        
        /// <summary>
        /// A failure while setting the context is caught, so the page stays as it was.
        /// </summary>
        private void TryOpenBuildPage() {
            try {
                AppContext.Services.Navigation.SetContext(new FortDeleteOverlay());
            }
            catch (System.Exception ) {
                if (System.Diagnostics.Debugger.IsAttached) {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
        
        /// <summary>
        /// ToggleMapFollow and ToggleMapRotation differ only in showing or hiding the pin layer,
        /// and both also close the top popup when services are ready.
        /// </summary>
        private void ToggleMapFollow() {
            if (AppContext.Services.IsReady) {
                AppContext.Services.MapPins.ShowLayer();
                AppContext.Services.Navigation.CloseTopPopup();
            }
        }
        
        private void ToggleMapRotation() {
            if (AppContext.Services.IsReady) {
                AppContext.Services.MapPins.HideLayer();
                AppContext.Services.Navigation.CloseTopPopup();
            }
        }
        
        /// <summary>
        /// The visibility flag set here is the second of five. Com center uses the first, Atlantis
        /// and Dismiss the third, tactical the fourth and leaderboard the fifth.
        /// </summary>
        private void ShowScopePage() {
            ApplyVisibility(false, true, false, false, false);
            AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.Scope, ScopeLayout, OnPageDismissed);
            SafeTaskRunner.RunSafelyWithCallback(ResetThenDaState, ResetContentLayout);
        }
        
        private void ShowDefaultPage() {
            // Opens the com center without animation and with no target key.
            ShowComCenter(false, null);
        }
        
        /// <summary>
        /// A fresh SlideBackContext carries the owner, the animation choice and the target key to
        /// its RunAsync and ResetAndNotify steps, so overlapping calls do not share state.
        /// </summary>
        public void ShowComCenter(bool animated, string targetKey) {
            SlideBackContext context = new SlideBackContext();
            context.Owner = this;
            context.Animated = animated;
            context.TargetKey = targetKey;
            ApplyVisibility(true, false, false, false, false);
            AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.ComCenter, ScopeLayout, OnPageDismissed);
            SafeTaskRunner.RunSafelyWithCallback(context.RunAsync, context.ResetAndNotify);
        }
        
        public void ShowAtlantisPage() {
            ApplyVisibility(false, false, true, false, false);
            AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.Atlantis, ScopeLayout, OnPageDismissed);
            SafeTaskRunner.RunSafelyWithCallback(ResetThenDeState, ResetAndReopenZone);
        }
        
        /// <summary>
        /// Without an active zone, or with zone id 0, no navigation happens and only FadeIn plays.
        /// </summary>
        private void ShowLeaderboardPage() {
            if ((viewModel.ActiveZone != null)) {
                int zoneId = viewModel.ActiveZone.ZoneId;
                if (zoneId != 0) {
                    ApplyVisibility(false, false, false, false, true);
                    AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.Leaderboard, ScopeLayout, OnPageDismissed);
                    SafeTaskRunner.RunSafelyWithCallback(ResetThenDiState, ResetAndConfirm);
                    return;
                }
            }
            AppContext.Services.Animations.FadeIn();
        }
        
        /// <summary>
        /// Same guard as the leaderboard page, so a missing or zero zone only triggers FadeIn.
        /// </summary>
        private void ShowTacticalPage() {
            if ((viewModel.ActiveZone != null)) {
                int zoneId = viewModel.ActiveZone.ZoneId;
                if (zoneId != 0) {
                    ApplyVisibility(false, false, false, true, false);
                    AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.Tactical, ScopeLayout, OnPageDismissed);
                    SafeTaskRunner.RunSafelyWithCallback(SlideAwaitSequence, ResetAndCloseDialog);
                    return;
                }
            }
            AppContext.Services.Animations.FadeIn();
        }
        
        private void CloseCurrentPage() {
            Dismiss(-1);
        }
        
        /// <summary>
        /// The progress value, -1 unless given, travels in a new DelayedCallbackContext to its
        /// RunAsync and ResetAndUpdate steps. tacticalPanel is checked for null first because it
        /// may not exist yet.
        /// </summary>
        internal void Dismiss(int progress = -1) {
            DelayedCallbackContext context = new DelayedCallbackContext();
            context.Owner = this;
            context.Progress = progress;
            ApplyVisibility(false, false, true, false, false);
            if ((object.ReferenceEquals(tacticalPanel, null) == false)) {
                tacticalPanel.IsVisible = false;
            }
            SafeTaskRunner.RunSafelyWithCallback(context.RunAsync, context.ResetAndUpdate);
        }
        
        /// <summary>
        /// Forwards the index, -1 by default, straight to ShowZoneView.
        /// </summary>
        private void DismissAt(int index = -1) {
            ShowZoneView(index);
        }
        
        /// <summary>
        /// Hides the tactical panel when there is one, then takes the common return path. This is
        /// what a tap on the button-column mask runs.
        /// </summary>
        private void HideTacticalAndReturn() {
            if ((object.ReferenceEquals(tacticalPanel, null) == false)) {
                tacticalPanel.IsVisible = false;
            }
            ReturnToMap();
        }
        
        /// <summary>
        /// Uses ScopeLayout's hash code as the page key handed to OnPageDismissed.
        /// </summary>
        private void ReturnToMap() {
            OnPageDismissed(ScopeLayout.GetHashCode());
        }
        
        /// <summary>
        /// The order is glow, open the panel for pageKey, clear history, restart services, then
        /// slide content in. Chat initialization runs fire-and-forget, and a failure there is
        /// logged at Warning severity with a string-table message.
        /// </summary>
        internal void OnPageDismissed(int pageKey) {
            AppContext.Services.Animations.Glow();
            AppContext.Services.Navigation.OpenPanel(pageKey);
            AppContext.Services.Navigation.ClearHistory();
            AppContext.Services.Restart();
            SafeTaskRunner.RunSafelyWithCallback(SlideInState, ShowContentLayout);
            SafeTaskRunner.FireAndForget(AppContext.Services.Chat.InitializeAsync, StringTable.GetString(29158), Zennorio.Client.Enums.LogSeverityEnum.Warning);
        }
        
        private void ApplySafeAreaInsets() {
            // The flag is set before the insets are read, so the insets are applied at most once
            // per page.
            if ((safeAreaApplied == false)) {
                Xamarin.Forms.Thickness insets = new Xamarin.Forms.Thickness();
                safeAreaApplied = true;
                insets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(this.On<Xamarin.Forms.PlatformConfiguration.iOS>());
                // ReferenceHeight is the sum of the top and bottom insets, for example 44 + 34 =
                // 78.
                App2.ReferenceHeight = (insets.Bottom + insets.Top);
            }
        }
        
        /// <summary>
        /// Registers notifications and applies the safe-area insets before the left panel is nudged
        /// and hidden.
        /// </summary>
        private void ResetMapState() {
            AppContext.Services.Notifications.Register();
            AppContext.Services.Animations.Glow();
            ApplySafeAreaInsets();
            SafeTaskRunner.RunSafelyWithCallback(SlideNudgeState, HideLeftPanel);
        }
        
        /// <summary>
        /// Plays the glow, then pairs SlideFirstOutState with SlideOutLeftPanel through
        /// SafeTaskRunner.
        /// </summary>
        public void RefreshAll() {
            AppContext.Services.Animations.Glow();
            SafeTaskRunner.RunSafelyWithCallback(SlideFirstOutState, SlideOutLeftPanel);
        }
    }
}
