namespace App
{
    using System;
    using System.Linq;

    using Zennorio.Client.Enums;

    using Xamarin.Forms;

    public partial class MapPage : Xamarin.Forms.ContentPage, IPopupHost
    {
        /// <summary>
        /// Wires view-model property changes to screen updates; every binding passes true, so each
        /// handler also runs once here against the current values, and the HUD state is initialized
        /// first so those initial calls see it ready.
        /// </summary>
        private void BindViewModel()
        {
            global::App.AppContext.GameState.HudState.Initialize();
            this.authBinder.BindProperty(PropertyNames.NameOf<LoginViewModel>(vm => vm.IsAuthenticating), this.ResolveAuthentication, true);
            this.authBinder.BindProperty(PropertyNames.NameOf<LoginViewModel>(vm => vm.LoginSuccess), this.RunStartupChecks2, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.DailyMissionEnum), this.UpdateDailyMissionVisibility, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.PrimaryMissionEnum), this.UpdatePrimaryMission, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.SecondaryMissionEnum), this.UpdateSecondaryMission, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.DailyMissionComplete), this.ApplyDailyMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.PrimaryMissionComplete), this.ApplyPrimaryMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.SecondaryMissionComplete), this.ApplySecondaryMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerSettingsUpdatedUtc), this.RefreshMissionState, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ActiveZone), this.ReloadPanels, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ActiveFort), this.RefreshFortsPanel, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerShowLaunchScreen), this.ShowLaunchScreen, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.CurrentLocationUnknownError), this.UpdateLocationError, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerActiveMapSwapButtonUtc), this.RequestUpgradeAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerActiveCreateFortButtonUtc), this.RequestRallyAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerComButtonUtc), this.RequestBuildAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerScopeButtonUtc), this.RequestTrainAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerMenuButtonUtc), this.RequestMapAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.LastHarvestUtc), this.ShowHarvestMessage, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.LastFortRefreshUtc), this.UpdateFortsPanel, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerJumpToZoneUtc), this.RefreshZoneOverlay, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ShowingForts), this.ShowFortsOverlay, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ShowingSmallPins), this.UpdateMapPinButton, true);
            this.inboxBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.HasUnreadDispatches), this.UpdateDispatchIcon, true);
            this.favoriteZonesBinder.BindProperty(PropertyNames.NameOf<ZoneListViewModel>(vm => vm.SyncingFavoriteZones), this.UpdateFavoriteZonesOpacity, true);
            this.playerBinder.BindProperty(PropertyNames.NameOf<PlayerState>(vm => vm.IsInfected), this.UpdateInfectedBadge, true);
        }

        /// <summary>
        /// Refreshes the walkthrough before resetting missions.
        /// </summary>
        private void ResetMissionState()
        {
            global::App.AppContext.Tutorials.WalkthroughHost.Refresh();
            global::App.AppContext.GameState.Missions.Reset();
        }

        /// <summary>
        /// Applies the simplified-launch setting only when an overlay view exists; navigation is
        /// refreshed in either case.
        /// </summary>
        internal void ApplySimplifiedLaunch()
        {
            LaunchPanel launchPanel = this.OverlayView;
            if (launchPanel != null)
            {
                this.OverlayView.IsSimplifiedLaunch = global::App.AppContext.Services.MapSettings.CpuInfo.UseSimplifiedLaunch;
            }

            global::App.AppContext.Services.AppNavigation.Refresh();
        }

        /// <summary>
        /// Requires an active page with auth and fort state, then either opens the overlay and
        /// starts the infected-badge animation in the background, or shows the action panel closed.
        /// </summary>
        internal void RunStartupChecks()
        {
            this.EnsureActive();
            if (global::App.AppContext.Services.MapSettings.ShowOverlayOnStartup)
            {
                this.ToggleOverlayPanel();
                SafeTaskRunner.FireAndForget(this.AnimateInfectedBadgeAsync, StringTable.GetString(30216), LogSeverityEnum.Error);
            }
            else
            {
                this.ShowActionPanel(false);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the page is inactive or its auth or fort state is
        /// null, so startup work never runs half-initialized.
        /// </summary>
        private void EnsureActive()
        {
            if (!this.IsActive || this.authState == null || this.fortInfo == null)
            {
                throw new InvalidOperationException(StringTable.GetString(30211));
            }
        }

        /// <summary>
        /// Fills the zone panel only when a real zone is selected (non-null, ZoneId not 0), the pin
        /// layer is visible and forts are not shown; otherwise it fades the panel out if it is
        /// still partly visible.
        /// </summary>
        private void UpdateZonePanel()
        {
            DateTime now = DateTime.UtcNow;
            ZoneViewModel activeZone = this.viewModel.ActiveZone;
            if (activeZone != null && activeZone.ZoneId != 0 && this.viewModel.IsPinLayerVisible && !this.viewModel.ShowingForts)
            {
                this.countLabel.Text = StringTable.GetString(30248) + this.viewModel.ActiveZone.ZoneId;
                this.zoneNameLabel.Text = this.viewModel.ActiveZone.ZoneName.ToUpper();
                this.titleLabel.Text = this.viewModel.ActiveZone.CapturedByCodenameText;
                this.subtitleLabel.Text = this.viewModel.ActiveZone.LeaderCodenameText;
                this.legionBar.Progress = this.viewModel.ActiveZone.LegionBarPercent;
                this.primaryBar.Progress = this.viewModel.ActiveZone.SwarmBarPercent;
                this.facelessBar.Progress = this.viewModel.ActiveZone.FacelessBarPercent;
                this.legionBar.SecondaryText = this.viewModel.ActiveZone.LegionBotCountText;
                this.primaryBar.SecondaryText = this.viewModel.ActiveZone.SwarmBotCountText;
                this.facelessBar.SecondaryText = this.viewModel.ActiveZone.FacelessBotCountText;
                // The distance text is bound to the zone rather than copied once, so it keeps
                // updating as DistanceAndUom changes while this zone stays selected.
                this.distanceLabel.BindingContext = this.viewModel.ActiveZone;
                this.distanceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<ZoneViewModel>(pq => pq.DistanceAndUom));
                this.distanceView.ImageKind = PinImages.PinImageForTile(this.viewModel.ActiveZone, true);

                // The favourite icon is full opacity only when at least one favourite matches the
                // active zone; a null favourites collection counts as not favourite.
                if (this.favoriteZones.ZoneFavoritesCollection != null
                    && this.favoriteZones.ZoneFavoritesCollection.Where(this.IsActiveZone2).Count() > 0)
                {
                    this.favoriteIcon.Opacity = 1;
                }
                else
                {
                    this.favoriteIcon.Opacity = 0.3;
                }

                // Favourites are requested once per page, on the first zone shown, and the flag is
                // set before the request so a re-entrant update cannot start a second one.
                if (!this.favoritesLoaded)
                {
                    this.favoritesLoaded = true;
                    this.favoriteZones.RefreshFavorites();
                }

                this.actionGrid.IsVisible = true;
                this.fadePanel.IsVisible = true;
                // The panels are made visible first and only faded in when not already fully
                // opaque, so repeated updates for the same zone do not restart the animation.
                if (this.fadePanel.Opacity < 1d)
                {
                    global::App.AppContext.Services.Dispatcher.BeginInvoke(this.ShowOverlayPanels, StringTable.GetString(30252));
                }
            }
            else if (this.fadePanel.Opacity > 0d)
            {
                global::App.AppContext.Services.Dispatcher.BeginInvoke(this.HideOverlayPanels, StringTable.GetString(30281));
            }

            // Records elapsed time for this update, measured from the timestamp taken on entry.
            global::App.AppContext.Services.ObjectTracker.TrackElapsed(now, StringTable.GetString(30290));
        }

        /// <summary>
        /// Shows either the selected fort's fill and collection rate, or, in small-pin fort mode
        /// with a real zone selected, the zone name with no rate; the flag records whether either
        /// case filled the panel.
        /// </summary>
        private void UpdateFortPanel()
        {
            bool flag = false;
            bool showingForts = this.viewModel.ShowingForts;
            // Returns early when not in fort mode and the panel is already hidden, since there is
            // nothing to show or fade out.
            if (!showingForts && this.bottomLeftPanel.Opacity == 0d)
            {
                return;
            }

            DateTime now = DateTime.UtcNow;
            // The arrow is shown whenever a fort is selected, even outside fort mode while the
            // panel is fading out.
            this.arrowButton2.Opacity = this.viewModel.ActiveFort != null ? 1 : 0;
            if (this.viewModel.ShowingForts && this.viewModel.ActiveFort != null)
            {
                flag = true;
                this.detailLabel.Text = this.viewModel.ActiveFort.ZoneName.ToUpper();
                this.fortPercentLabel.Text = this.viewModel.ActiveFort.PercentFullSummaryText;
                this.fortCollectionRateLabel.Text = this.viewModel.ActiveFort.CollectionRate;
                this.expandToggle.IsVisible = true;
                this.expandButton.IsVisible = true;
                this.createButton.IsVisible = false;
            }
            else if (this.viewModel.ShowingForts && this.viewModel.ShowingSmallPins)
            {
                if (this.viewModel.ActiveZone != null && this.viewModel.ActiveZone.ZoneId != 0)
                {
                    flag = true;
                    this.detailLabel.Text = this.viewModel.ActiveZone.ZoneName.ToUpper();
                    this.fortPercentLabel.Text = SettingsStore.Instance.Setting30Value3;
                    this.fortCollectionRateLabel.Text = string.Empty;
                    this.expandToggle.IsVisible = false;
                    this.expandButton.IsVisible = true;
                }
            }

            // Same fade pattern as the zone panel: show and fade in when filled and not fully
            // opaque, otherwise fade out only if still visible.
            if (flag)
            {
                this.bottomRightPanel.IsVisible = true;
                this.bottomLeftPanel.IsVisible = true;
                if (this.bottomLeftPanel.Opacity < 1d)
                {
                    global::App.AppContext.Services.Dispatcher.BeginInvoke(this.AnimateOverlayPanels, StringTable.GetString(30306));
                }
            }
            else if (this.bottomLeftPanel.Opacity > 0d)
            {
                global::App.AppContext.Services.Dispatcher.BeginInvoke(this.AnimateBottomPanels, StringTable.GetString(30351));
            }

            global::App.AppContext.Services.ObjectTracker.TrackElapsed(now, StringTable.GetString(30376));
        }
    }
}
