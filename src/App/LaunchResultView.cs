/*
 * Fills a launch-results screen from the game's current launch state. Initialize does one-time
 * setup (state references, layout, bindings) on its first call only, then on every call refreshes
 * the zone display, resets state, shows the view and navigates to the launch-results page with
 * ShowLaunchResult as the callback. RefreshZone reads launchState.LaunchResultZone to set the zone
 * title, flag image, faction background and per-faction bot counts.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System;
using Xamarin.Forms;

namespace App
{
	internal partial class LaunchResultView : AbsoluteLayout, IDisposable
	{
		private LaunchState launchState;
		/// <summary>
		/// Built over launchState in Initialize, so launchState must be assigned before this is
		/// created.
		/// </summary>
		private PropertyBinder bindings;
		private ShopViewModel scopeData;
		private PlayerState hud;
		private Grid headerGrid;
		private Label titleLabel;
		private Grid factionGrid;

		private CachedImageView leftBadge;
		private CachedImageView rightBadge;
		private Label tunnelNameLabel;
		private Label regionLabel;
		private Label controlLabel;
		private Label facelessCountLabel;
		private StackLayout enemyPanel;
		private Label enemyZoneLabel;
		private Grid zoneGrid;

		private CachedImageView backgroundBadge;
		private ColorOverlayLayout factionHolder;
		private CachedImageView imageBadge;
		private Label zoneTitleLabel;
		private Label swarmCountLabel;
		private Label legionCountLabel;
		private Label facelessCountLabel2;

		private CachedImageView badgeTile;
		private Label nameLabel;
		private Label hintLabel;
		private Label goldStatusLabel;
		private Label detailLabel;
		private Label botsLaunchedLabel;
		private Label botsSurvivedLabel;
		private Label destroyedCountLabel;
		private Label extraLabel;
		private Label killRatioHeader;

		private Grid bottomGrid;
		private Grid buttonGrid;
		private Grid footerGrid;
		private Label leadRegionLabel;
		private Grid buttonGrid2;
		private Label captureRegionLabel;
		private Grid footerGrid2;

		private Label footerLabel;
		private CachedImageView overlayBadge;
		private Label prizeMessageLabel;
		private Label consumableLabel;
		private CachedImageView consumableIcon;
		private SplitProgressBar primaryColors;
		private SplitProgressBar goldBar;

		/// <summary>
		/// Set to true on every Initialize call, after the zone refresh and before ClearState runs.
		/// </summary>
		private bool isReady;
		private Grid contentGrid;

		private ActionButton busyIndicator;
		private Label botsIndicator;
		private Label energyIndicator;

		private SwipeSlider refreshButton;
		private SwipeSlider bottomPanel;

		private Label hiddenOverlay;
		private Label fadeLayer;
		private Grid contentGrid2;

		private Label errorLabel;
		private Label captionLabel;
		private CloseButtonView forcedPrompt;
		private StackLayout actionStack;

		/// <summary>
		/// Guards the one-time setup so repeated Initialize calls reuse the same layout and
		/// bindings.
		/// </summary>
		private bool hasRun;
		private string pageKey;
		private string pageTitle;
		private int pageIndex;
		private int pageCount;

		internal LaunchResultView()
		{
		}

		internal void Initialize()
		{
			if (!hasRun)
			{
				hasRun = true;
				// These references are taken once; later calls keep the objects captured on the
				// first call.
				hud = global::App.AppContext.GameState.Hud;
				launchState = global::App.AppContext.GameState.NewLaunch;
				bindings = new PropertyBinder(launchState);
				scopeData = global::App.AppContext.GameState.NewScope;
				this.BuildLayout();
				this.BindProperties();
			}

			// Runs on every call and dereferences the label and image fields, so they must exist
			// by this point.
			this.RefreshZone();
			isReady = true;
			this.ClearState();
			base.IsVisible = true;
			// ShowLaunchResult is passed as an Action<int> callback for the navigation result.
			global::App.AppContext.Services.Navigation.NavigateWithResult(NavPages.Launch_Results, this, new Action<int>(ShowLaunchResult));
		}

		private void RefreshZone()
		{
			// The title is the zone name, a separator string from StringTable, then the region
			// name.
			zoneTitleLabel.Text = launchState.LaunchResultZone.ZoneName + StringTable.GetString(27175) + launchState.LaunchResultZone.RegionName;

			ImageEnum flagImg = PinImages.PinImageForTile(launchState.LaunchResultZone, false);

			// The image is only assigned when it differs from the current one, so an unchanged
			// image is not set again.
			if (imageBadge.ImageKind != flagImg)
				imageBadge.ImageKind = flagImg;

			// ControlState 1 maps to Legion, 2 to Swarm and 3 to Faceless; any other value, such
			// as 0, falls to the Undetermined faction or the blue background. On the platform
			// whose name matches StringTable entry 27194, the faction is set on factionHolder; on
			// any other platform, backgroundBadge's image is swapped instead.
			switch (launchState.LaunchResultZone.ControlState)
			{
				case 2:
					if (Device.RuntimePlatform == StringTable.GetString(27194))
						this.factionHolder.Faction = FactionEnum.Swarm;
					else if (backgroundBadge.ImageKind != ImageEnum.BG_SWARM_LG)
						backgroundBadge.ImageKind = ImageEnum.BG_SWARM_LG;
					break;

				case 1:
					if (Device.RuntimePlatform == StringTable.GetString(27194))
						this.factionHolder.Faction = FactionEnum.Legion;
					else if (backgroundBadge.ImageKind != ImageEnum.BG_LEGION_LG)
						backgroundBadge.ImageKind = ImageEnum.BG_LEGION_LG;
					break;

				case 3:
					if (Device.RuntimePlatform == StringTable.GetString(27194))
						this.factionHolder.Faction = FactionEnum.Faceless;
					else if (backgroundBadge.ImageKind != ImageEnum.BG_FACELESS_LG)
						backgroundBadge.ImageKind = ImageEnum.BG_FACELESS_LG;
					break;

				default:
					if (Device.RuntimePlatform == StringTable.GetString(27194))
						this.factionHolder.Faction = FactionEnum.Undetermined;
					else if (backgroundBadge.ImageKind != ImageEnum.BG_BLUE_LG)
						backgroundBadge.ImageKind = ImageEnum.BG_BLUE_LG;
					break;
			}

			this.swarmCountLabel.Text = launchState.LaunchResultZone.SwarmBotCountText;
			this.facelessCountLabel2.Text = launchState.LaunchResultZone.FacelessBotCountText;
			this.legionCountLabel.Text = launchState.LaunchResultZone.LegionBotCountText;

			// A TunnelZoneId of 0 hides factionGrid; this method never sets it visible again.
			if (launchState.LaunchResultZone.TunnelZoneId == 0)
				factionGrid.IsVisible = false;
		}
	}
}
