/*
 * Keeps the map page's controls in step with the login, map, messaging, zone-list and player view
 * models. BindViewModel ties each watched property to a parameterless handler, and every handler
 * reads its view model again rather than using the changed value. Handlers set text, images,
 * colours and visibility directly, or start background animations through SafeTaskRunner, some of
 * them routed through PropertyNotifier. The zone and fort panels use their own opacity as the
 * record of whether they are shown, so a fade starts only when the panel is not already at its
 * target.
 */
namespace App
{
    using System;
    using System.Linq;

    using Zennorio.Client.Enums;

    using Xamarin.Forms;

    public partial class MapPage : Xamarin.Forms.ContentPage, IPopupHost
    {
        /// <summary>
        /// Registers every handler. Each property name comes from PropertyNames.NameOf over a
        /// lambda on the view model type, and each registration passes true as its third argument.
        /// </summary>
        private void BindViewModel()
        {
            global::App.AppContext.GameState.Hud.StartPolling();
            this.authBinder.BindProperty(PropertyNames.NameOf<LoginViewModel>(vm => vm.IsAuthenticating), this.ResolveAuthentication, true);
            this.authBinder.BindProperty(PropertyNames.NameOf<LoginViewModel>(vm => vm.LoginSuccess), this.RunStartupChecks2, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.DailyMissionEnum), this.UpdateDailyMissionVisibility, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.PrimaryMissionEnum), this.UpdatePrimaryMission, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.SecondaryMissionEnum), this.UpdateSecondaryMission, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.DailyMissionComplete), this.ApplyDailyMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.PrimaryMissionComplete), this.ApplyPrimaryMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.SecondaryMissionComplete), this.ApplySecondaryMissionColor, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerSettingsUpdatedUtc), this.ApplySimplifiedLaunch, true);
            // ActiveZone and TriggerJumpToZoneUtc both go to UpdateZonePanel, so a jump redraws
            // the zone panel even when the active zone itself has not changed.
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ActiveZone), this.UpdateZonePanel, true);
            // ActiveFort and LastFortRefreshUtc both go to UpdateFortPanel, so a refresh redraws
            // the fort panel for the same fort.
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ActiveFort), this.UpdateFortPanel, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerShowLaunchScreen), this.ShowLaunchScreen, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.CurrentLocationUnknownError), this.UpdateLocationError, true);
            // The five button triggers from here on each map to one button's ScheduleRefresh. The
            // handler names differ from the triggers, for example TriggerActiveMapSwapButtonUtc
            // goes to RequestUpgradeAction and baseMapButton.
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerActiveMapSwapButtonUtc), this.RequestUpgradeAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerActiveCreateFortButtonUtc), this.RequestRallyAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerComButtonUtc), this.RequestBuildAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerScopeButtonUtc), this.RequestTrainAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerMenuButtonUtc), this.RequestMapAction, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.LastHarvestUtc), this.ShowHarvestMessage, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.LastFortRefreshUtc), this.UpdateFortPanel, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.TriggerJumpToZoneUtc), this.UpdateZonePanel, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ShowingForts), this.ShowFortsOverlay, true);
            this.mapOverlayView.BindProperty(PropertyNames.NameOf<MapViewModel>(vm => vm.ShowingSmallPins), this.UpdateMapPinButton, true);
            this.inboxBinder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(vm => vm.HasUnreadDispatches), this.UpdateDispatchIcon, true);
            this.favoriteZonesBinder.BindProperty(PropertyNames.NameOf<ZoneListViewModel>(vm => vm.SyncingFavoriteZones), this.UpdateFavoriteZonesOpacity, true);
            this.playerBinder.BindProperty(PropertyNames.NameOf<PlayerState>(vm => vm.IsInfected), this.UpdateInfectedBadge, true);
        }

        /// <summary>
        /// Resets the walkthrough first and then asks the mission service for missions.
        /// </summary>
        private void ResetMissionState()
        {
            global::App.AppContext.Tutorial.Walkthrough.Reset();
            global::App.AppContext.GameState.Missions.RequestMissions();
        }

        /// <summary>
        /// Copies the profile's UseSimplifiedLaunch setting onto the launch panel and then resets
        /// the map pin viewport.
        /// </summary>
        internal void ApplySimplifiedLaunch()
        {
            LaunchPanel launchPanel = this.OverlayView;
            // When OverlayView is null the setting is not copied, but the viewport reset still
            // runs.
            if (launchPanel != null)
            {
                this.OverlayView.IsSimplifiedLaunch = global::App.AppContext.Services.Profile.Settings.UseSimplifiedLaunch;
            }

            global::App.AppContext.Services.MapPins.ResetViewport();
        }

        /// <summary>
        /// Requires an active page with auth and fort state, then either opens the overlay and
        /// starts the login in the background, or shows the action panel closed.
        /// </summary>
        internal void RunStartupChecks()
        {
            // Throws before any state changes, so a failed check leaves the overlay and the action
            // panel as they were.
            this.EnsureActive();
            if (global::App.AppContext.Services.Profile.HasTips)
            {
                this.ToggleOverlayPanel();
                // The login task runs in the background and is not awaited, so RunStartupChecks
                // returns before it completes. Message 30216 and Error severity are passed to the
                // runner along with it.
                SafeTaskRunner.FireAndForget(this.GupAwaitState, StringTable.GetString(30216), LogSeverityEnum.Error);
            }
            else
            {
                this.ShowActionPanel(false);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException unless the page is active and both authState and
        /// fortInfo are set.
        /// </summary>
        private void EnsureActive()
        {
            if (!this.IsActive || this.authState == null || this.fortInfo == null)
            {
                throw new InvalidOperationException(StringTable.GetString(30211));
            }
        }

        private void UpdateZonePanel()
        {
            // Start time for the RecordMethodTiming call at the end. Both branches reach that
            // call.
            DateTime now = DateTime.UtcNow;
            ZoneViewModel activeZone = this.viewModel.ActiveZone;
            // Treats a ZoneId of 0 like no zone. The panel fills only while the pin layer is
            // visible and the forts view is off; in any other case it goes down the hide path.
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
                // The distance label is bound to the zone object, so later DistanceAndUom changes
                // update it without this method running again. Each call sets the binding afresh
                // for the current zone.
                this.distanceLabel.BindingContext = this.viewModel.ActiveZone;
                this.distanceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, PropertyNames.NameOf<ZoneViewModel>(pq => pq.DistanceAndUom));
                this.distanceView.ImageKind = PinImages.PinImageForTile(this.viewModel.ActiveZone, true);

                // The icon is full opacity only when some favourite matches IsActiveZone. If the
                // collection is null, which is the case until favourites arrive, it is dimmed to
                // 0.3.
                if (this.favoriteZones.ZoneFavoritesCollection != null
                    && this.favoriteZones.ZoneFavoritesCollection.Where(this.IsActiveZone).Count() > 0)
                {
                    this.favoriteIcon.Opacity = 1;
                }
                else
                {
                    this.favoriteIcon.Opacity = 0.3;
                }

                // favoritesLoaded is set only here, so favourites are fetched once, on the first
                // zone shown. UpdateFavoriteZonesOpacity fixes the icon when that sync ends.
                if (!this.favoritesLoaded)
                {
                    this.favoritesLoaded = true;
                    this.favoriteZones.RefreshFavorites();
                }

                // The panels are made visible before the fade-in so that the animation can be
                // seen.
                this.actionGrid.IsVisible = true;
                this.fadePanel.IsVisible = true;
                // Starts the fade only while the panel is not fully opaque, so repeated updates
                // for a zone already on screen do not restart it.
                if (this.fadePanel.Opacity < 1d)
                {
                    global::App.AppContext.Services.PropertyNotifier.Notify(() => SafeTaskRunner.FireAndForget(this.ShowElementsAsync, null, LogSeverityEnum.Verbose), StringTable.GetString(30252));
                }
            }
            else if (this.fadePanel.Opacity > 0d)
            {
                // The hide path leaves IsVisible untouched and only starts the slide-out, and only
                // if some opacity remains.
                global::App.AppContext.Services.PropertyNotifier.Notify(() => SafeTaskRunner.FireAndForget(this.HideElementsSlideAsync, null, LogSeverityEnum.Verbose), StringTable.GetString(30281));
            }

            global::App.AppContext.Services.Logger.RecordMethodTiming(now, StringTable.GetString(30290));
        }

        /// <summary>
        /// Fills the bottom panels from the active fort, or from the active zone in the small-pins
        /// forts view, and otherwise hides them.
        /// </summary>
        private void UpdateFortPanel()
        {
            bool panelFilled = false;
            bool showingForts = this.viewModel.ShowingForts;
            // Outside the forts view with the panel already hidden there is nothing to do, so the
            // method returns without recording a timing.
            if (!showingForts && this.bottomLeftPanel.Opacity == 0d)
            {
                return;
            }

            DateTime now = DateTime.UtcNow;
            // The arrow follows ActiveFort on every call that gets this far, even outside the
            // forts view.
            this.arrowButton2.Opacity = this.viewModel.ActiveFort != null ? 1 : 0;
            // Example: ShowingForts true, ActiveFort null, ShowingSmallPins true and ActiveZone id
            // 5 gives the zone name, the Setting30Value3 text, an empty rate and the expand toggle
            // hidden. The same case with ShowingSmallPins false fills nothing, so the panel hides.
            if (this.viewModel.ShowingForts && this.viewModel.ActiveFort != null)
            {
                panelFilled = true;
                this.detailLabel.Text = this.viewModel.ActiveFort.ZoneName.ToUpper();
                this.fortPercentLabel.Text = this.viewModel.ActiveFort.PercentFullSummaryText;
                this.fortCollectionRateLabel.Text = this.viewModel.ActiveFort.CollectionRate;
                this.expandToggle.IsVisible = true;
                this.expandButton.IsVisible = true;
                // createButton is hidden only in the fort case. The small-pins case leaves it as
                // it was.
                this.createButton.IsVisible = false;
            }
            else if (this.viewModel.ShowingForts && this.viewModel.ShowingSmallPins)
            {
                // The zone must exist with a nonzero ZoneId, the same rule as in UpdateZonePanel.
                // Otherwise panelFilled stays false.
                if (this.viewModel.ActiveZone != null && this.viewModel.ActiveZone.ZoneId != 0)
                {
                    panelFilled = true;
                    this.detailLabel.Text = this.viewModel.ActiveZone.ZoneName.ToUpper();
                    this.fortPercentLabel.Text = SettingsStore.Instance.Setting30Value3;
                    this.fortCollectionRateLabel.Text = string.Empty;
                    this.expandToggle.IsVisible = false;
                    this.expandButton.IsVisible = true;
                }
            }

            if (panelFilled)
            {
                this.bottomRightPanel.IsVisible = true;
                this.bottomLeftPanel.IsVisible = true;
                // The fade-in starts only while the bottom-left panel is below full opacity, which
                // is the same guard as for the zone panel.
                if (this.bottomLeftPanel.Opacity < 1d)
                {
                    global::App.AppContext.Services.PropertyNotifier.Notify(() => SafeTaskRunner.FireAndForget(this.FadeInPairState, null, LogSeverityEnum.Verbose), StringTable.GetString(30306));
                }
            }
            else if (this.bottomLeftPanel.Opacity > 0d)
            {
                global::App.AppContext.Services.PropertyNotifier.Notify(() => SafeTaskRunner.FireAndForget(this.HideBottomPanelsAsync, null, LogSeverityEnum.Verbose), StringTable.GetString(30351));
            }

            global::App.AppContext.Services.Logger.RecordMethodTiming(now, StringTable.GetString(30376));
        }

        /// <summary>
        /// The daily mission button shows only while there is a daily mission.
        /// </summary>
        private void UpdateDailyMissionVisibility()
        {
            this.dailyMissionView.IsVisible = this.viewModel.DailyMissionEnum != MissionActionEnum.None;
        }

        /// <summary>
        /// The middle mission button carries the primary mission's action icon and shows only while
        /// there is a primary mission.
        /// </summary>
        private void UpdatePrimaryMission()
        {
            // A new CachedImageView replaces the content on each call. It is built even when the
            // mission is None, and the button is then hidden.
            this.filterButton.Content = new CachedImageView(false)
            {
                ImageKind = MissionIcons.GetMissionIcon(this.viewModel.PrimaryMissionEnum),
                Margin = new Thickness(0.0, 6.0)
            };
            this.filterButton.IsVisible = this.viewModel.PrimaryMissionEnum != MissionActionEnum.None;
        }

        /// <summary>
        /// The right mission button carries the secondary mission's action icon and shows only
        /// while there is a secondary mission.
        /// </summary>
        private void UpdateSecondaryMission()
        {
            // Same replace-then-hide order as the primary mission button.
            this.secondaryMissionView.Content = new CachedImageView(false)
            {
                ImageKind = MissionIcons.GetMissionIcon(this.viewModel.SecondaryMissionEnum),
                Margin = new Thickness(0.0, 6.0)
            };
            this.secondaryMissionView.IsVisible = this.viewModel.SecondaryMissionEnum != MissionActionEnum.None;
        }

        /// <summary>
        /// A completed mission turns its button to the success colour; otherwise it keeps the mask
        /// background it was built with.
        /// </summary>
        private void ApplyDailyMissionColor()
        {
            this.dailyMissionView.BackgroundColor = SkinColorPalette.GetSkinColor(this.viewModel.DailyMissionComplete ? SkinColors.Success : SkinColors.Mask);
        }

        private void ApplyPrimaryMissionColor()
        {
            // Same colour rule as the daily mission button.
            this.filterButton.BackgroundColor = SkinColorPalette.GetSkinColor(this.viewModel.PrimaryMissionComplete ? SkinColors.Success : SkinColors.Mask);
        }

        private void ApplySecondaryMissionColor()
        {
            this.secondaryMissionView.BackgroundColor = SkinColorPalette.GetSkinColor(this.viewModel.SecondaryMissionComplete ? SkinColors.Success : SkinColors.Mask);
        }

        /// <summary>
        /// A zone selection sets the trigger; the launch panel is then shown in the background.
        /// </summary>
        private void ShowLaunchScreen()
        {
            // Only true does anything. A change back to false also calls this handler, which then
            // does nothing.
            if (this.viewModel.TriggerShowLaunchScreen)
            {
                SafeTaskRunner.FireAndForget(this.AwaitSourceAsync, null, LogSeverityEnum.Error);
            }
        }

        /// <summary>
        /// While the location is unknown the error text replaces the origin button in the same
        /// cell; tapping it tries to clear the error.
        /// </summary>
        private void UpdateLocationError()
        {
            // A null or empty error counts as no error. The info button shows while there is an
            // error and locationErrorView shows while there is none, so exactly one of the two is
            // visible.
            bool hasError = !string.IsNullOrEmpty(this.viewModel.CurrentLocationUnknownError);
            this.infoLabel.Text = this.viewModel.CurrentLocationUnknownError;
            this.infoButton.IsVisible = hasError;
            this.locationErrorView.IsVisible = !hasError;
        }

        /// <summary>
        /// The walkthrough sets these triggers to point the player at a button; each one starts that
        /// button's attention wobble.
        /// </summary>
        private void RequestUpgradeAction()
        {
            this.baseMapButton.ScheduleRefresh();
        }

        private void RequestRallyAction()
        {
            this.createBaseButton.ScheduleRefresh();
        }

        private void RequestBuildAction()
        {
            this.CommsButton.ScheduleRefresh();
        }

        private void RequestTrainAction()
        {
            this.ScopeButton.ScheduleRefresh();
        }

        private void RequestMapAction()
        {
            this.MenuButton.ScheduleRefresh();
        }

        /// <summary>
        /// Puts the harvest result in the header and slides the header in; tapping the header
        /// slides it out again.
        /// </summary>
        private void ShowHarvestMessage()
        {
            // The message text is set before the slide starts. The callback puts HeaderGrid's
            // TranslationX back to 0.
            this.TitleLabel.Text = this.viewModel.HarvestMessage;
            SafeTaskRunner.RunSafelyWithCallback(this.SlideContentAsync, () => this.HeaderGrid.TranslationX = 0.0);
        }

        /// <summary>
        /// Leaving the forts view puts the zone controls back; entering it is handled by
        /// UpdateMapToggles through UpdateNavVisibility.
        /// </summary>
        private void ShowFortsOverlay()
        {
            // Only a change to false does anything here. A change to true leaves the controls
            // alone.
            if (!this.viewModel.ShowingForts)
            {
                this.ApplyNavSelection();
            }
        }

        private void UpdateMapPinButton()
        {
            // The sparse-map button shows its active image while small pins are shown.
            this.mapPinButton.ImageKind = this.viewModel.ShowingSmallPins ? ImageEnum.BTN_MAP_SPARSE_ACTIVE : ImageEnum.BTN_MAP_SPARSE;
        }

        /// <summary>
        /// Both com buttons show the notification image while unread dispatches exist. The one in
        /// the side layout exists only once that layout is built.
        /// </summary>
        private void UpdateDispatchIcon()
        {
            // Reads commCenter for the unread state and uses one image for both icons.
            ImageEnum comImage = this.commCenter.HasUnreadDispatches ? ImageEnum.BTN_COM_NOTIFICATION : ImageEnum.BTN_COM;
            this.CommsIcon.ImageKind = comImage;
            // TopIcon is checked against default because it stays unset until the side layout is
            // built.
            if (this.TopIcon != default(CachedImageView))
            {
                this.TopIcon.ImageKind = comImage;
            }
        }

        /// <summary>
        /// Once the favourites are synced, the favourite icon is full opacity only when the active
        /// zone is among them, as in UpdateZonePanel.
        /// </summary>
        private void UpdateFavoriteZonesOpacity()
        {
            // Nothing is changed while the sync runs. This handler is bound to
            // SyncingFavoriteZones, so it runs again when syncing turns false and applies the
            // result then.
            if (this.favoriteZones.SyncingFavoriteZones)
            {
                return;
            }

            if (this.favoriteZones.ZoneFavoritesCollection != null
                && this.favoriteZones.ZoneFavoritesCollection.Where(this.IsActiveZone).Count() > 0)
            {
                this.favoriteIcon.Opacity = 1;
            }
            else
            {
                this.favoriteIcon.Opacity = 0.3;
            }
        }

        private void UpdateInfectedBadge()
        {
            // The badge follows hud.IsInfected, and this handler is bound to
            // PlayerState.IsInfected through playerBinder.
            this.InfectedIcon.IsVisible = this.hud.IsInfected;
        }
    }
}
