using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
	/// <summary>
	/// View model of the launch screen: the target zone, one formation model per formation family,
	/// the selected formation and its ready state, the launch request and its result, the bot
	/// refresh and energy recharge, and the human check (launch verification) the server can ask
	/// for before it accepts a launch.
	/// </summary>
	public class LaunchState : ObservableObject
	{
		private readonly ZoneViewModel targetZone;
		private readonly ZoneViewModel launchResultZone;
		private readonly List<FormationViewModel> formationModels;
		private FormationViewModel selectedToLaunch;
		private FormationReadyStatusEnum selectedFormationReadyState;
		private ConsumableItemViewModel selectedFormationOrdnance;
		private int selectedFormationOrdnanceCount;
		private Action<FormationFamilyEnum, FormationIconStatusEnum> formationIconChangedCallback;
		private bool launchEnabled = true;
		private bool isLaunchPossible;
		private bool launchSuccess;
		private LaunchResponse launchResult;
		private bool isRefreshing;
		private bool mustChangePasswordBeforeLaunch;
		private bool purchaseRefreshWalkthroughInProgress;
		private DateTime lastLaunchTutorialUpdateUtc;
		private DateTime triggerActivateLaunchButtonUtc;
		private DateTime triggerLaunchInfoButtonUtc;
		private DateTime triggerPurchaseBotRefreshButtonUtc;
		private DateTime triggerBackToLaunchView;
		private DateTime launchWheelForceMoveTriggeredUtc;
		private bool showLaunchVerification;
		private bool showVerificationMessage;
		private string verificationMessage;
		private int tapSequence = -1;
		private string launchVerificationTapped0;
		private string launchVerificationTapped1;
		private string launchVerificationTapped2;
		private string launchVerificationTapped3;
		private string verificationAnswer = string.Empty;
		/// <summary>
		/// The answer of a finished verification round. It goes with the next launch request only.
		/// </summary>
		private string launchAuth;

		/// <summary>
		/// Both zones start with empty names and zero faction counts, so they are never null. The
		/// formation models are built once, from the game content loaded at this point.
		/// </summary>
		public LaunchState()
		{
			this.targetZone = new ZoneViewModel()
			{
				ZoneName = "",
				RegionName = "",
			};
			this.targetZone.ApplyFactionCounts(0, 0, 0, 0);

			this.launchResultZone = new ZoneViewModel()
			{
				ZoneName = "",
				RegionName = "",
			};
			this.launchResultZone.ApplyFactionCounts(0, 0, 0, 0);

			this.Action_AccuracyRefresh = this.RefreshRangeStates;
			this.formationModels = this.BuildFormationModels();
		}

		#region Zones

		public ZoneViewModel TargetZone => this.targetZone;

		public ZoneViewModel LaunchResultZone => this.launchResultZone;

		/// <summary>
		/// Makes the zone the launch target, or applies newer data of the target zone, and checks
		/// every formation's range against it again.
		/// </summary>
		public void SetZone(Zone zone)
		{
			this.TargetZone.ApplyZone(zone);
			this.RaisePropertyChanged(() => this.TargetZone);
			this.RefreshRangeStates();
		}

		#endregion

		#region Formations

		/// <summary>
		/// One model per formation family, in family order.
		/// </summary>
		public List<FormationViewModel> FormationModels => this.formationModels;

		public FormationViewModel SelectedToLaunch
		{
			get => this.selectedToLaunch;
			private set => this.SetProperty(ref this.selectedToLaunch, value);
		}

		/// <summary>
		/// No rule in the client chooses a formation the player must launch, so this stays null
		/// and every selection may launch.
		/// </summary>
		public FormationViewModel ForcedToLaunch { get; private set; }

		/// <summary>
		/// True when no formation is forced, or when the forced one is selected.
		/// </summary>
		public bool ForcedToLaunchSelected => this.ForcedToLaunch == null || (this.SelectedToLaunch != null && this.SelectedToLaunch.CurrentFormationId == this.ForcedToLaunch.CurrentFormationId);

		/// <summary>
		/// Given to every formation model, so the wheel hears of each icon change.
		/// </summary>
		public Action<FormationFamilyEnum, FormationIconStatusEnum> FormationIconChangedCallback
		{
			get => this.formationIconChangedCallback;
			set
			{
				this.formationIconChangedCallback = value;
				foreach (FormationViewModel model in this.FormationModels)
				{
					model.FormationIconChangedCallback = value;
				}
			}
		}

		public void SelectFormationModel(FormationViewModel formation)
		{
			foreach (FormationViewModel model in this.FormationModels)
			{
				model.IsSelected = model == formation;
			}

			this.selectedToLaunch = formation;
			this.LaunchEnabled = this.ForcedToLaunchSelected;
			this.RefreshReadyState();
			this.RaisePropertyChanged(() => this.SelectedToLaunch);
		}

		/// <summary>
		/// Selects the forced formation, if any. Otherwise a selection that can launch is kept, and
		/// any other selection gives way to the first formation that can launch. The wheel is told
		/// to turn to a new selection.
		/// </summary>
		public void SelectDefaultFormation()
		{
			FormationViewModel formation = this.ForcedToLaunch;
			if (formation == null)
			{
				if (this.SelectedToLaunch != null && this.SelectedToLaunch.ReadyState == FormationReadyStatusEnum.Ready)
				{
					return;
				}

				formation = this.FormationModels.FirstOrDefault(model => model.ReadyState == FormationReadyStatusEnum.Ready);
			}

			if (formation == null || formation == this.SelectedToLaunch)
			{
				return;
			}

			this.SelectFormationModel(formation);
			this.LaunchWheelForceMoveTriggeredUtc = DateTime.UtcNow;
		}

		public DateTime LaunchWheelForceMoveTriggeredUtc
		{
			get => this.launchWheelForceMoveTriggeredUtc;
			set => this.SetProperty(ref this.launchWheelForceMoveTriggeredUtc, value);
		}

		/// <summary>
		/// Called with the new level and the current bots and energy after a level up.
		/// </summary>
		public void OnLevelChanged(int level, int botCount, int energyCount, bool doCallback)
		{
			bool changed = false;
			foreach (FormationViewModel model in this.FormationModels)
			{
				changed |= model.UpdateUnlockState(level, botCount, energyCount, doCallback);
			}

			if (changed)
			{
				this.RefreshReadyState();
			}
		}

		public void OnInventoryChanged(List<PlayerInventoryEntry> inventory, bool doCallback)
		{
			bool changed = false;
			foreach (FormationViewModel model in this.FormationModels)
			{
				changed |= model.UpdateInventoryRequirements(inventory, doCallback);
			}

			if (changed)
			{
				this.RefreshReadyState();
			}
		}

		public void OnUpgradeInventoryChanged(List<PlayerScopeUpgradeEntry> upgrades, bool doCallback)
		{
			bool changed = false;
			foreach (FormationViewModel model in this.FormationModels)
			{
				changed |= model.UpdateRequiredUpgrade(upgrades, doCallback);
			}

			if (changed)
			{
				this.RefreshReadyState();
			}
		}

		/// <summary>
		/// Called with the player's current bot and energy counts.
		/// </summary>
		public void UpdatePlayerStoredValues(int botCount, int energyCount, bool doCallback)
		{
			bool changed = false;
			foreach (FormationViewModel model in this.FormationModels)
			{
				changed |= model.UpdateAffordability(botCount, energyCount, doCallback);
			}

			if (changed)
			{
				this.RefreshReadyState();
			}
		}

		/// <summary>
		/// The range bonus goes to the Nanomissile family only, as in
		/// FormationViewModel.LoadFormations, and then every range is checked again.
		/// </summary>
		public void OnMissileRangeChanged()
		{
			int bonusMiles = AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles;
			foreach (FormationViewModel model in this.FormationModels.Where(model => model.FormationFamily == FormationFamilyEnum.Nanomissile))
			{
				model.RangeBonusMiles = bonusMiles;
			}

			this.RefreshRangeStates();
		}

		/// <summary>
		/// Run when the player's location changes: checks every formation's range again.
		/// </summary>
		public Action Action_AccuracyRefresh { get; }

		private void RefreshRangeStates()
		{
			int distanceMiles = this.TargetZone.DistanceMi;
			DateTime gpsCurrentUntil = this.GpsCurrentUntil;
			foreach (FormationViewModel model in this.FormationModels)
			{
				model.UpdateRangeState(distanceMiles, gpsCurrentUntil, true);
			}

			this.RefreshReadyState();
		}

		/// <summary>
		/// The location fix counts as current for MaxFixAgeMinutes after its time, which is on the
		/// server clock. The result is on the device clock, which FormationViewModel compares with.
		/// </summary>
		private DateTime GpsCurrentUntil
		{
			get
			{
				ILocationTracker location = AppContext.Services.Location;
				TimeSpan left = location.LastFixUtc.AddMinutes(location.MaxFixAgeMinutes) - AppContext.GameState.Hud.CurrentServerTimeUtc;
				return left > TimeSpan.Zero ? DateTime.UtcNow.Add(left) : DateTime.UtcNow;
			}
		}

		private List<FormationViewModel> BuildFormationModels()
		{
			PlayerState hud = AppContext.GameState.Hud;
			IPlayerProfile2 profile = AppContext.Services.Profile;
			List<FormationViewModel> models = new List<FormationViewModel>();
			foreach (IGrouping<int, Formation> family in profile.Formations.GroupBy(formation => formation.Family))
			{
				FormationViewModel model = new FormationViewModel();
				model.LoadFormations(family.ToList());
				model.UpdateUnlockState(hud.CurrentLevel, hud.CurrentBotCount, hud.CurrentEnergyCount, false);
				model.UpdateRequiredUpgrade(profile.ScopeUpgrades.Entries, false);
				model.UpdateInventoryRequirements(profile.Inventory, false);
				models.Add(model);
			}

			return models.OrderBy(model => model.FamilyOrder).ToList();
		}

		#endregion

		#region Ready state

		public FormationReadyStatusEnum SelectedFormationReadyState => this.selectedFormationReadyState;

		public bool IsLaunchPossible
		{
			get => this.isLaunchPossible;
			private set => this.SetProperty(ref this.isLaunchPossible, value);
		}

		/// <summary>
		/// The consumable the selected formation needs, or null when it needs none.
		/// </summary>
		public ConsumableItemViewModel SelectedFormationOrdnance
		{
			get => this.selectedFormationOrdnance;
			private set => this.SetProperty(ref this.selectedFormationOrdnance, value);
		}

		public int SelectedFormationOrdnanceCount
		{
			get => this.selectedFormationOrdnanceCount;
			private set => this.SetProperty(ref this.selectedFormationOrdnanceCount, value);
		}

		/// <summary>
		/// Checks the selected formation's range again and publishes its ready state. The ready
		/// state is raised on every call, so the screen shows the current reason even when it did
		/// not change. The launch button is activated when launching becomes possible.
		/// </summary>
		public void RefreshReadyState()
		{
			FormationViewModel formation = this.SelectedToLaunch;
			if (formation == null)
			{
				return;
			}

			formation.UpdateRangeState(this.TargetZone.DistanceMi, this.GpsCurrentUntil, true);

			this.SelectedFormationOrdnance = formation.ConsumableRequired > 0 ? AppContext.GameState.NewScope.FindConsumableById(formation.ConsumableRequired) : null;
			this.SelectedFormationOrdnanceCount = formation.RequiredOrdnanceQty;

			this.selectedFormationReadyState = formation.ReadyState;
			this.RaisePropertyChanged(() => this.SelectedFormationReadyState);

			bool wasPossible = this.IsLaunchPossible;
			this.IsLaunchPossible = this.selectedFormationReadyState == FormationReadyStatusEnum.Ready;
			if (this.IsLaunchPossible && !wasPossible)
			{
				this.TriggerActivateLaunchButtonUtc = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// The reason the selected formation cannot launch, with the texts the launch result view
		/// uses for the same states. Ready and the states that offer a refresh or recharge have no
		/// summary.
		/// </summary>
		public string LaunchSummary
		{
			get
			{
				FormationViewModel formation = this.SelectedToLaunch;
				if (formation == null)
				{
					return null;
				}

				switch (formation.ReadyState)
				{
					case FormationReadyStatusEnum.Locked:
						return string.Format(SettingsStore.Instance.Text143, formation.FirstLevelToUnlock);
					case FormationReadyStatusEnum.Upgradable:
						return SettingsStore.Instance.ConfigValue102;
					case FormationReadyStatusEnum.OutOfRange:
						return SettingsStore.Instance.SettingText037;
					case FormationReadyStatusEnum.GpsTooOld:
						return SettingsStore.Instance.Setting45Value;
					case FormationReadyStatusEnum.NeedBots:
						return SettingsStore.Instance.Text147;
					case FormationReadyStatusEnum.NeedEnergy:
						return SettingsStore.Instance.Text149;
					case FormationReadyStatusEnum.NeedItem:
						return SettingsStore.Instance.SettingText036;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// False while a forced formation exists and another one is selected.
		/// </summary>
		public bool LaunchEnabled
		{
			get => this.launchEnabled;
			private set => this.SetProperty(ref this.launchEnabled, value);
		}

		/// <summary>
		/// Set when a launch reply carries the change-password marker; the launch screens then
		/// open the password reset instead of launching.
		/// </summary>
		public bool MustChangePasswordBeforeLaunch
		{
			get => this.mustChangePasswordBeforeLaunch;
			private set => this.SetProperty(ref this.mustChangePasswordBeforeLaunch, value);
		}

		public DateTime TriggerActivateLaunchButtonUtc
		{
			get => this.triggerActivateLaunchButtonUtc;
			private set => this.SetProperty(ref this.triggerActivateLaunchButtonUtc, value);
		}

		#endregion

		#region Launch

		public LaunchResponse LaunchResult
		{
			get => this.launchResult;
			private set => this.SetProperty(ref this.launchResult, value);
		}

		public bool LaunchSuccess
		{
			get => this.launchSuccess;
			private set => this.SetProperty(ref this.launchSuccess, value);
		}

		/// <summary>
		/// Sends the selected formation to the target zone. The answer of a finished verification
		/// round goes with the request.
		/// </summary>
		public void Launch()
		{
			this.LaunchSuccess = false;
			AppContext.Api.ZoneClient.LaunchGame(this.TargetZone.ZoneId, this.SelectedToLaunch.CurrentFormationId, this.launchAuth, null, this.OnLaunchResponse);
		}

		/// <summary>
		/// A reply asking for the human check opens the verification; any other failure shows its
		/// statuses. On success the verification closes, the result and the zone after the battle
		/// are published before LaunchSuccess, and the HUD counts the result for a scope reset.
		/// </summary>
		private void OnLaunchResponse(LaunchResponse response)
		{
			bool answered = this.launchAuth != null;
			this.launchAuth = null;
			List<CommandResult> statuses = response.ResponseStatuses ?? new List<CommandResult>();

			if (statuses.Any(status => status.Message != null && status.Message.Contains(Constants.ChangePasswordMarker)))
			{
				this.MustChangePasswordBeforeLaunch = true;
			}

			List<CommandResult> verification = statuses.Where(status => status.CodeType == ResultCodes.MustVerifyHuman || status.CodeType == ResultCodes.VerifyHumanCodeInvalid).ToList();
			if (verification.Count > 0)
			{
				this.StartVerification(verification, answered);
				return;
			}

			if (!response.Success)
			{
				AppContext.GameState.Overlay.DisplayResults(statuses);
				return;
			}

			if (answered)
			{
				this.ShowLaunchVerification = false;
				this.CancelVerification();
				AppContext.Services.PropertyNotifier.Notify(AppContext.Services.Navigation.Dismiss);
			}

			this.LaunchResult = response;
			if (response.Zone != null)
			{
				this.LaunchResultZone.ApplyZone(response.Zone);
				this.RaisePropertyChanged(() => this.LaunchResultZone);
			}

			this.LaunchSuccess = true;
			AppContext.GameState.Hud.CheckScopeRefresh(0);
		}

		/// <summary>
		/// The player's gold status progress in Atlantis: the fraction of 1,000,000 Atlantis kills,
		/// like PlayerState.GoldStatusPercent for the week's kills.
		/// </summary>
		public double AtlantisGoldStatusPercent => AppContext.GameState.Hud.AtlantisKillCount / 1000000d;

		#endregion

		#region Bot refresh and energy recharge

		public bool IsRefreshing
		{
			get => this.isRefreshing;
			private set => this.SetProperty(ref this.isRefreshing, value);
		}

		/// <summary>
		/// Uses one bot refresh. The new bot count and inventory come back through the HUD and the
		/// inventory dispatch.
		/// </summary>
		public void RefreshBots()
		{
			this.IsRefreshing = true;
			AppContext.Api.MissionClient.UseItemAndSync(this.OnRefreshResponse);
		}

		/// <summary>
		/// Uses one energy recharge.
		/// </summary>
		public void RechargeEnergy()
		{
			this.IsRefreshing = true;
			AppContext.Api.MissionClient.UseItem(this.OnRefreshResponse);
		}

		private void OnRefreshResponse(UseItemResponse response)
		{
			this.IsRefreshing = false;
			if (!response.Success)
			{
				AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
			}
		}

		#endregion

		#region Tutorial and walkthrough

		/// <summary>
		/// The launch tutorial is for players under 2551 XP, or while a forced launch is pending.
		/// </summary>
		public bool ShowLaunchTutorial => AppContext.GameState.Hud.CurrentXP < 2551 || this.ForcedToLaunch != null;

		public DateTime LastLaunchTutorialUpdateUtc
		{
			get => this.lastLaunchTutorialUpdateUtc;
			private set => this.SetProperty(ref this.lastLaunchTutorialUpdateUtc, value);
		}

		/// <summary>
		/// Moves the launch tutorial on after a launch: the launch screens show its texts again.
		/// </summary>
		public void PopStat()
		{
			this.LastLaunchTutorialUpdateUtc = DateTime.UtcNow;
		}

		public DateTime TriggerLaunchInfoButtonUtc
		{
			get => this.triggerLaunchInfoButtonUtc;
			set => this.SetProperty(ref this.triggerLaunchInfoButtonUtc, value);
		}

		public DateTime TriggerPurchaseBotRefreshButtonUtc
		{
			get => this.triggerPurchaseBotRefreshButtonUtc;
			set => this.SetProperty(ref this.triggerPurchaseBotRefreshButtonUtc, value);
		}

		public DateTime TriggerBackToLaunchView
		{
			get => this.triggerBackToLaunchView;
			set => this.SetProperty(ref this.triggerBackToLaunchView, value);
		}

		public bool PurchaseRefreshWalkthroughInProgress
		{
			get => this.purchaseRefreshWalkthroughInProgress;
			set => this.SetProperty(ref this.purchaseRefreshWalkthroughInProgress, value);
		}

		#endregion

		#region Launch verification

		/// <summary>
		/// True while the verification screen is open for a launch.
		/// </summary>
		public bool ShowLaunchVerification
		{
			get => this.showLaunchVerification;
			set => this.SetProperty(ref this.showLaunchVerification, value);
		}

		public string LaunchVerificationHint0 { get; private set; }
		public string LaunchVerificationHint1 { get; private set; }
		public string LaunchVerificationHint2 { get; private set; }
		public string LaunchVerificationHint3 { get; private set; }
		public string LaunchVerificationChoice0 { get; private set; }
		public string LaunchVerificationChoice1 { get; private set; }
		public string LaunchVerificationChoice2 { get; private set; }
		public string LaunchVerificationChoice3 { get; private set; }

		/// <summary>
		/// The last answer slot filled: -1 before the first tap, 3 once all four are filled.
		/// </summary>
		public int TapSequence
		{
			get => this.tapSequence;
			private set => this.SetProperty(ref this.tapSequence, value);
		}

		public string LaunchVerificationTapped0
		{
			get => this.launchVerificationTapped0;
			private set => this.SetProperty(ref this.launchVerificationTapped0, value);
		}

		public string LaunchVerificationTapped1
		{
			get => this.launchVerificationTapped1;
			private set => this.SetProperty(ref this.launchVerificationTapped1, value);
		}

		public string LaunchVerificationTapped2
		{
			get => this.launchVerificationTapped2;
			private set => this.SetProperty(ref this.launchVerificationTapped2, value);
		}

		public string LaunchVerificationTapped3
		{
			get => this.launchVerificationTapped3;
			private set => this.SetProperty(ref this.launchVerificationTapped3, value);
		}

		public bool ShowVerificationMessage
		{
			get => this.showVerificationMessage;
			private set => this.SetProperty(ref this.showVerificationMessage, value);
		}

		public string VerificationMessage
		{
			get => this.verificationMessage;
			private set => this.SetProperty(ref this.verificationMessage, value);
		}

		/// <summary>
		/// The pictures come with the human-check statuses, one picture each: the first four are
		/// the hints in the order to tap, the last four the choices. A reply without new pictures
		/// keeps the ones shown. An invalid answer's message is shown above the pictures. The
		/// verification screen is opened for the reply to a plain launch; the reply to an answer
		/// comes while it is already open.
		/// </summary>
		private void StartVerification(List<CommandResult> statuses, bool answered)
		{
			List<string> pictures = statuses.Where(status => status.CodeType == ResultCodes.MustVerifyHuman).Select(status => status.ImageURL).ToList();
			if (pictures.Count == 8)
			{
				this.LaunchVerificationHint0 = pictures[0];
				this.LaunchVerificationHint1 = pictures[1];
				this.LaunchVerificationHint2 = pictures[2];
				this.LaunchVerificationHint3 = pictures[3];
				this.LaunchVerificationChoice0 = pictures[4];
				this.LaunchVerificationChoice1 = pictures[5];
				this.LaunchVerificationChoice2 = pictures[6];
				this.LaunchVerificationChoice3 = pictures[7];
			}

			this.ResetVerification();

			CommandResult invalid = statuses.FirstOrDefault(status => status.CodeType == ResultCodes.VerifyHumanCodeInvalid);
			this.ShowVerificationMessage = invalid != null;
			this.VerificationMessage = invalid?.Message;

			if (!answered)
			{
				this.ShowLaunchVerification = true;
				AppContext.Services.PropertyNotifier.Notify(AppContext.Services.Navigation.HideAll);
			}
		}

		/// <summary>
		/// Puts the tapped choice's picture in the next answer slot. The fourth tap sends the
		/// launch again with the tapped choices, in order, as its answer.
		/// </summary>
		public void TapVerificationChoice(int choice)
		{
			string picture = choice switch
			{
				0 => this.LaunchVerificationChoice0,
				1 => this.LaunchVerificationChoice1,
				2 => this.LaunchVerificationChoice2,
				_ => this.LaunchVerificationChoice3,
			};

			int slot = this.TapSequence + 1;
			switch (slot)
			{
				case 0:
					this.LaunchVerificationTapped0 = picture;
					break;
				case 1:
					this.LaunchVerificationTapped1 = picture;
					break;
				case 2:
					this.LaunchVerificationTapped2 = picture;
					break;
				default:
					this.LaunchVerificationTapped3 = picture;
					break;
			}

			this.verificationAnswer += choice.ToString();
			this.TapSequence = slot;

			if (slot == 3)
			{
				this.launchAuth = this.verificationAnswer;
				this.Launch();
			}
		}

		/// <summary>
		/// Empties the answer slots for a new try with the same pictures.
		/// </summary>
		public void ResetVerification()
		{
			this.verificationAnswer = string.Empty;
			this.LaunchVerificationTapped0 = null;
			this.LaunchVerificationTapped1 = null;
			this.LaunchVerificationTapped2 = null;
			this.LaunchVerificationTapped3 = null;
			this.TapSequence = -1;
		}

		/// <summary>
		/// Ends the verification without an answer; the launch is not sent.
		/// </summary>
		public void CancelVerification()
		{
			this.ResetVerification();
			this.ShowVerificationMessage = false;
			this.VerificationMessage = null;
		}

		#endregion

		#region Texts

		/// <summary>
		/// Texts whose wording is not in the source; each returns its own name.
		/// </summary>
		public string LaunchTutorialText => nameof(LaunchTutorialText);

		public string LaunchResultText => nameof(LaunchResultText);

		public string RefreshMessage => nameof(RefreshMessage);

		#endregion
	}
}
