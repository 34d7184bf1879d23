/*
 * Menus, overlays and dialog follow-ups for the map page, built from layers stacked on
 * rootLayout2: a hidden popup container, a hidden modal layer that later holds the action panel,
 * and a login overlay that is created and dropped on demand. Each Open*Menu/Bar method starts an
 * animation through SafeTaskRunner with a reset callback, then initializes the matching view. The
 * On*Completed handlers ignore their task and hand a follow-up action plus a string-table text to
 * PropertyNotifier.Notify; each follow-up re-initializes one view, and each Reset* twin first
 * moves ScopeLayout back to zero. InitializeModalLayer must run before ShowActionPanel or
 * UpdateStatusText, which both use modalLayer.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        /// <summary>
        /// Static field initializers run in textual order, so LayoutExtraSize below reads 44 and
        /// becomes 59; if the two were swapped, it would read 0 and become 15.
        /// </summary>
        internal static int LayoutBaseSize = 44;

        internal static int LayoutExtraSize = MapPage.LayoutBaseSize + 15;

        /// <summary>
        /// The zone panel is created on the first call only and then reused. The tab index is
        /// passed to ShowTab unchanged, so the default of -1 reaches it as -1.
        /// </summary>
        private void ShowZoneView(int tabIndex = -1)
        {
            if (this.tacticalPanel == null)
            {
                ZonePanel zonePanel = new ZonePanel();
                this.tacticalPanel = zonePanel;
                AbsoluteLayout absoluteLayout = this.FooterLayout;
                View view = this.tacticalPanel;
                // With AbsoluteLayoutFlags.All these values are proportions, so (0, 0, 1, 1) makes
                // the panel fill the whole footer layout.
                Rectangle boundsConstraint = new Rectangle(0, 0, 1, 1);
                AbsoluteLayout.SetLayoutBounds(view, boundsConstraint);
                AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
                absoluteLayout.Children.Add(view);
            }
            // OnPageDismissed is registered as the result callback for the zone list page before
            // the tab is selected.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.ZoneList, this.ScopeLayout, new Action<int>(this.OnPageDismissed));
            this.tacticalPanel.ShowTab(tabIndex);
        }

        internal void OpenLeftMenu()
        {
            // SlideLogoAsync runs through the safe runner with ResetStatsPanel as its callback;
            // BuildView is called as soon as the runner call returns.
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.SlideLogoAsync), new Action(this.ResetStatsPanel));
            this.MenuView.BuildView();
        }

        internal void OpenRightMenu()
        {
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.SlideFooterAsync), new Action(this.ResetMissionPanel));
            this.ScopeView.Initialize();
        }

        /// <summary>
        /// Restarts the session as at startup: with showLogin the login overlay is brought up, or
        /// back to the top if it is already there, and a fresh login runs in the background.
        /// </summary>
        internal void Restart(bool showLogin)
        {
            if (showLogin)
            {
                this.ToggleOverlayPanel();
            }
            SafeTaskRunner.FireAndForget(new Func<Task>(this.GupAwaitState), null, LogSeverityEnum.Error);
        }

        /// <summary>
        /// Runs the centre button burst after the launch panel is dismissed; a failure is only
        /// logged at verbose level.
        /// </summary>
        internal void RunVerboseTask()
        {
            SafeTaskRunner.FireAndForget(new Func<Task>(this.FadeInAsync), null, LogSeverityEnum.Verbose);
        }

        internal void ProcessCurrencyPurchase(bool forced = false)
        {
            // A new StorePage is made on every call and set as the navigation context before it is
            // initialized, always for the Unspecified currency.
            StorePage storePage = new StorePage();
            AppContext.Services.Navigation.SetContext(storePage);
            storePage.InitializeForCurrency(InGameCurrencyEnum.Unspecified);
        }

        internal void OpenBottomBar()
        {
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.RunEntranceAsync), new Action(this.ResetLeftSurfaceTranslation));
            this.TacticalView.SubscribeEvents();
        }

        internal void OpenTopBar()
        {
            SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.RunExitAsync), new Action(this.ResetRightSurfaceTranslation));
            this.LeaderboardView.Initialize();
        }

        internal void RequestSignIn()
        {
            SettingsPage settingsPage = new SettingsPage();
            AppContext.Services.Navigation.SetContext(settingsPage);
        }

        /// <summary>
        /// The popup container is stretched over the whole root layout but starts hidden. Until
        /// this runs, PopupContainer returns null.
        /// </summary>
        private void InitializePopupContainer()
        {
            this.fortInfo = new OverlayHost();
            AbsoluteLayout absoluteLayout = this.rootLayout2;
            OverlayHost popupHost = this.fortInfo;
            Rectangle boundsConstraint = new Rectangle(0, 0, 1, 1);
            AbsoluteLayout.SetLayoutBounds(popupHost, boundsConstraint);
            AbsoluteLayout.SetLayoutFlags(popupHost, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(popupHost);
            this.fortInfo.IsVisible = false;
        }

        public OverlayHost PopupContainer => this.fortInfo;

        protected override bool OnBackButtonPressed()
        {
            // The return value goes straight back to Xamarin.Forms, where true marks the back
            // press as handled and false lets default back handling run.
            return AppContext.Services.Navigation.TryAwaitLaunch(5);
        }

        private void InitializeModalLayer()
        {
            MapPage page = this;
            // The modal layer starts hidden and fills the root layout; ShowActionPanel makes it
            // visible and UpdateStatusText hides it again.
            AbsoluteLayout absoluteLayout1 = new AbsoluteLayout();
            absoluteLayout1.IsVisible = false;
            page.modalLayer = absoluteLayout1;
            this.rootLayout2.Children.Add(this.modalLayer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        internal void ShowActionPanel(bool showCommand)
        {
            // The login overlay is removed first so it cannot cover the action panel.
            this.HideOverlayPanel();
            // The action panel is built once and kept in the modal layer; later calls only switch
            // between the command and header overlays.
            if (this.actionPanel == null)
            {
                this.actionPanel = new OverlayLayer();
                this.modalLayer.Children.Add(this.actionPanel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            }
            if (showCommand)
                this.actionPanel.ShowCommandOverlay();
            else
                this.actionPanel.ShowHeaderOverlay();
            this.modalLayer.IsVisible = true;
        }

        private void UpdateStatusText()
        {
            // Hides the modal layer, clears navigation history and marks old map pins stale before
            // the button text is set.
            this.modalLayer.IsVisible = false;
            AppContext.Services.Navigation.ClearHistory();
            AppContext.Services.MapPins.MarkStaleIfOld();
            this.addPinButton.Text = SettingsStore.Instance.Setting36Text3.ToUpper();
            // When TlsLevel is 1, the upper-cased setting text is replaced with an empty string.
            if (ApiClientBase.TlsLevel == 1)
                this.addPinButton.Text = string.Empty;
            AppContext.Services.MapPins.ResetViewport();
        }

        /// <summary>
        /// The first call creates the login page; later calls remove and re-add the same instance,
        /// which puts it last in Children so it is drawn above its siblings.
        /// </summary>
        private void ToggleOverlayPanel()
        {
            if (this.overlayPanel == null)
            {
                this.overlayPanel = new LoginPage();
                this.rootLayout2.Children.Add(this.overlayPanel, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            }
            else
            {
                this.rootLayout2.Children.Remove(this.overlayPanel);
                this.rootLayout2.Children.Add(this.overlayPanel, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            }
        }

        private void HideOverlayPanel()
        {
            if (this.overlayPanel != null)
            {
                // Any exception from the removal or from HideErrorIcon breaks into the debugger
                // only when one is attached and is otherwise swallowed.
                try
                {
                    this.rootLayout2.Children.Remove(this.overlayPanel);
                    this.overlayPanel.HideErrorIcon();
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
                finally
                {
                    // The field is cleared even on failure, so the next ToggleOverlayPanel builds
                    // a fresh LoginPage.
                    this.overlayPanel = null;
                }
            }
        }

        private void ReloadZones()
        {
            this.AnimateHeaderReset();
        }

        private void RefreshZones()
        {
            this.AnimatePanels();
        }

        private bool IsActiveZone(Zone zone)
        {
            int zoneId = zone.ZoneId;
            ZoneViewModel activeZone = this.viewModel.ActiveZone;
            // With no active zone the comparison is against 0, so a zone whose ZoneId is 0 then
            // counts as active.
            return zoneId == (activeZone != null ? activeZone.ZoneId : 0);
        }

        private void RestoreInfo()
        {
            this.ExpandPanel();
        }

        private void HandleRefresh()
        {
            this.CollapsePanel();
        }

        private void SlideOutSidePanel()
        {
            // A negative offset of the full LayoutScale moves the header grid left by its scaled
            // width.
            this.HeaderGrid.TranslationX = -App2.LayoutScale;
        }

        private void ResetPanelPositions()
        {
            // Shifts the left column right by the button width plus 2, hides the buttons and
            // returns the bases grid to 0; ShowSlidePanel reverses these three settings.
            this.LeftColumn.TranslationX = this.ButtonWidth + 2.0;
            this.buttonGrid.IsVisible = false;
            this.basesGrid.TranslationY = 0.0;
        }

        private void ShowSlidePanel()
        {
            this.LeftColumn.TranslationX = 0.0;
            this.buttonGrid.IsVisible = true;
            // The bases grid drops by slideOffset plus 100; for example, a slideOffset of 20 gives
            // 120.
            this.basesGrid.TranslationY = slideOffset + 100.0;
        }

        private void OnSignInCompleted(Task<bool> task)
        {
            // The task result is not read; DismissBottomSheet runs through the notifier with the
            // text from this string-table entry.
            AppContext.Services.PropertyNotifier.Notify(new Action(this.DismissBottomSheet), StringTable.GetString(30395));
        }

        private void DismissBottomSheet()
        {
            this.HeaderPanelView.Initialize();
        }

        private void ResetContentLayout()
        {
            this.ScopeLayout.TranslationX = 0.0;
            this.HeaderPanelView.Initialize();
        }

        private void OnLoginRequestCompleted(Task<bool> task)
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(this.ReopenZoneView), StringTable.GetString(30413));
        }

        private void ReopenZoneView()
        {
            // Reopens the zone view on tab 4.
            this.ShowZoneView(4);
        }

        private void ResetAndReopenZone()
        {
            this.ScopeLayout.TranslationX = 0.0;
            this.ShowZoneView(4);
        }

        private void OnConfirmCompleted(Task<bool> task)
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(this.ConfirmInfo), StringTable.GetString(30424));
        }

        private void ConfirmInfo()
        {
            this.InfoOverlay.Initialize();
        }

        private void ResetAndConfirm()
        {
            this.ScopeLayout.TranslationX = 0.0;
            this.InfoOverlay.Initialize();
        }

        private void OnDialogCompleted(Task<bool> task)
        {
            AppContext.Services.PropertyNotifier.Notify(new Action(this.CloseDialog), StringTable.GetString(30444));
        }

        private void CloseDialog()
        {
            this.ToolbarView.Initialize();
        }

        private void ResetAndCloseDialog()
        {
            this.ScopeLayout.TranslationX = 0.0;
            this.ToolbarView.Initialize();
        }

        private void ShowContentLayout()
        {
            // ScopeLayout moves right by LayoutScale; each Reset* method sets it back to 0.
            this.ScopeLayout.TranslationX = App2.LayoutScale;
        }

        private void HideLeftPanel()
        {
            // Moves the mini map left by only one unit, unlike SlideOutLeftPanel, which moves it
            // by the full LayoutScale.
            this.MiniMap.TranslationX = -1.0;
        }

        private void SlideOutLeftPanel()
        {
            this.MiniMap.TranslationX = -App2.LayoutScale;
        }

        private void ResolveAuthentication()
        {
            // The login overlay is removed only when the HUD reports authentication, but safe-area
            // insets are applied in both cases.
            if (AppContext.GameState.Hud.IsAuthenticated)
                this.HideOverlayPanel();
            this.ApplySafeAreaInsets();
        }

        private void RunStartupChecks2()
        {
            // The login result is traced before branching, so both outcomes are logged.
            TraceWriter.WriteTrace(ProgramTraceType.Diagnostics, StringTable.GetString(30451) + this.authState.LoginSuccess.ToString());
            if (this.authState.LoginSuccess)
            {
                // On success, the screen flash and status reset run before the tutorial check, the
                // platform-specific verification and the scheduled ResetMissionState call with
                // arguments 3 and 0.
                AppContext.Services.Animations.Flash();
                this.UpdateStatusText();
                // The tutorial only moves on when no page has set it yet (Unknown, as after sign-in).
                if (AppContext.GameState.Overlay.CurrentTutorialPage == NavPages.Unknown)
                    AppServices.Tutorials.ShowPageOverlay(NavPages.MapBattle);
                if (Xamarin.Forms.Device.RuntimePlatform == StringTable.GetString(30478))
                    SafeTaskRunner.FireAndForget(new Func<Task>(VerificationAsync), StringTable.GetString(30470), LogSeverityEnum.Information);
                AppContext.Services.PropertyNotifier.ScheduleAction(3, 0, new Action(this.ResetMissionState), StringTable.GetString(30510), false);
            }
            // This closing trace is written whether or not login succeeded.
            TraceWriter.WriteTrace(ProgramTraceType.Binding, StringTable.GetString(30531));
        }
    }
}
