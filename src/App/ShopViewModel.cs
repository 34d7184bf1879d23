/*
 * Backs a shop screen that shows consumable stock and prices and the player's upgrade families,
 * and sends purchases to the mission client. Both lists are built from the shared profile service:
 * the eleven upgrade families are created in the constructor, while the consumable list is built
 * lazily on first read and then kept. Reading AllUpgrades reloads upgrade content, expiry and
 * current entries and then consumable quantities, so many members set off a full refresh.
 * Purchases are asynchronous; their callbacks write the last-purchase status, color and time
 * properties that the view binds to, and they write the time last.
 */
using Zennorio.Client.Models.Svc;
using Zennorio.Client.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace App
{
	public class ShopViewModel : ObservableObject
	{
		private int _botRefreshQty;
		private int _energyRechargeQty;
		private int _nanomissileQty;
		private int _dpfCoreQty;
		private int _absorberQty;
		private int _crystallizerQty;
		private int _stealthChromaQty;
		private int _ampFuseQty;
		private int _galvanizerQty;

		/// <summary>
		/// Null until the first read of AllConsumables builds it. After that it is never rebuilt.
		/// </summary>
		private List<ConsumableItemViewModel> allConsumables;

		/// <summary>
		/// Written only by consumable purchases, through LastConsumablePurchaseSuccessful. Upgrade
		/// purchases use _lastUpgradePurchaseSuccessful instead.
		/// </summary>
		private bool _lastPurchaseSuccessful;
		private DateTime _lastPurchaseUtc;
		private bool _lastUpgradePurchaseSuccessful;
		private DateTime _lastUpgradePurchaseUtc;
		private int _lastPurchasedUpgradeFamilyId;
		/// <summary>
		/// Color and status text are shared by consumable and upgrade purchases, so they hold
		/// whichever result came back last.
		/// </summary>
		private SkinColors _lastPurchaseBackgroundSkinColor;
		private string _lastPurchaseStatus;
		/// <summary>
		/// True from the moment PurchaseUpgrade sends a request until its callback runs, on success
		/// or failure. Consumable purchases never touch it.
		/// </summary>
		private bool _purchaseInProgress;

		/// <summary>
		/// Holds the same eleven instances as the family properties. Code on the refresh path reads
		/// this field directly because the AllUpgrades getter itself starts a refresh.
		/// </summary>
		private List<UpgradeFamilyViewModel> allUpgrades;

		/// <summary>
		/// Share of all family upgrade steps the player has reached, as a whole percentage computed
		/// in ApplyScopeUpgradeEntries.
		/// </summary>
		private int _totalUpgradePercent;
		private int _botRegenBonusPercent;
		private string _botRegenUpgradeExpiresText;

		/// <summary>
		/// Creates one view model per family and collects them in allUpgrades. Profile data is
		/// applied to them later, by LoadUpgradeExpiry.
		/// </summary>
		public ShopViewModel()
		{
			this.BotTank = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.BotTank);
			this.EnergyTank = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.EnergyTank);
			this.BotLauncher = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.BotLauncher);
			this.MXRack = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.MX_Rack);
			this.IonCannon = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.IonCannon);
			this.Amplifier = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.Amplifier);
			this.DistortionGenerator = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.DistortionGenerator);
			this.GalvicStryke = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.GalvicStryke);
			this.DamageEnhancer = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.DamageEnhancer);
			this.ShieldEnhancer = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.ShieldEnhancer);
			this.BotRegenAccelerator = new UpgradeFamilyViewModel(ScopeUpgradeFamilyEnum.BotRegenAccelerator);

			// Every family property is added exactly once. The list order only decides the order
			// of iteration and of first-match lookups.
			this.allUpgrades = new List<UpgradeFamilyViewModel>();
			this.allUpgrades.Add(this.BotRegenAccelerator);
			this.allUpgrades.Add(this.BotTank);
			this.allUpgrades.Add(this.EnergyTank);
			this.allUpgrades.Add(this.BotLauncher);
			this.allUpgrades.Add(this.MXRack);
			this.allUpgrades.Add(this.IonCannon);
			this.allUpgrades.Add(this.Amplifier);
			this.allUpgrades.Add(this.GalvicStryke);
			this.allUpgrades.Add(this.DamageEnhancer);
			this.allUpgrades.Add(this.ShieldEnhancer);
			this.allUpgrades.Add(this.DistortionGenerator);
		}

		#region Consumables
		public int BotRefreshQty
		{
			get => this._botRefreshQty;
			set
			{
				// SetProperty reports whether the value changed, so the formatted text is
				// re-announced only on a real change. The other quantity setters follow the same
				// pattern.
				if (this.SetProperty(ref this._botRefreshQty, value))
				{
					this.RaisePropertyChanged(() => this.BotRefreshQtyFormatted);
				}
			}
		}

		public int EnergyRechargeQty
		{
			get => this._energyRechargeQty;
			set
			{
				if (this.SetProperty(ref this._energyRechargeQty, value))
				{
					this.RaisePropertyChanged(() => this.EnergyRechargeQtyFormatted);
				}
			}
		}

		public int NanomissileQty
		{
			get => this._nanomissileQty;
			set
			{
				if (this.SetProperty(ref this._nanomissileQty, value))
				{
					this.RaisePropertyChanged(() => this.NanomissileQtyFormatted);
				}
			}
		}

		public int DPFCoreQty
		{
			get => this._dpfCoreQty;
			set
			{
				if (this.SetProperty(ref this._dpfCoreQty, value))
				{
					this.RaisePropertyChanged(() => this.DPFCoreQtyFormatted);
				}
			}
		}

		public int AbsorberQty
		{
			get => this._absorberQty;
			set
			{
				if (this.SetProperty(ref this._absorberQty, value))
				{
					this.RaisePropertyChanged(() => this.AbsorberQtyFormatted);
				}
			}
		}

		public int CrystallizerQty
		{
			get => this._crystallizerQty;
			set
			{
				if (this.SetProperty(ref this._crystallizerQty, value))
				{
					this.RaisePropertyChanged(() => this.CrystallizerQtyFormatted);
				}
			}
		}

		public int StealthChromaQty
		{
			get => this._stealthChromaQty;
			set
			{
				if (this.SetProperty(ref this._stealthChromaQty, value))
				{
					this.RaisePropertyChanged(() => this.StealthChromaQtyFormatted);
				}
			}
		}

		public int AmpFuseQty
		{
			get => this._ampFuseQty;
			set
			{
				if (this.SetProperty(ref this._ampFuseQty, value))
				{
					this.RaisePropertyChanged(() => this.AmpFuseQtyFormatted);
				}
			}
		}

		public int GalvanizerQty
		{
			get => this._galvanizerQty;
			set
			{
				if (this.SetProperty(ref this._galvanizerQty, value))
				{
					this.RaisePropertyChanged(() => this.GalvanizerQtyFormatted);
				}
			}
		}

		public string BotRefreshQtyFormatted => NumberFormatter.FormatOrDefault(this.BotRefreshQty, 3, StringTable.GetString(14062));

		public string EnergyRechargeQtyFormatted => NumberFormatter.FormatOrDefault(this.EnergyRechargeQty, 3, StringTable.GetString(14048));

		public string NanomissileQtyFormatted => NumberFormatter.FormatOrDefault(this.NanomissileQty, 3, StringTable.GetString(14050));

		public string DPFCoreQtyFormatted => NumberFormatter.FormatOrDefault(this.DPFCoreQty, 3, StringTable.GetString(14052));

		public string AbsorberQtyFormatted => NumberFormatter.FormatOrDefault(this.AbsorberQty, 3, StringTable.GetString(14054));

		public string CrystallizerQtyFormatted => NumberFormatter.FormatOrDefault(this.CrystallizerQty, 3, StringTable.GetString(14072));

		public string StealthChromaQtyFormatted => NumberFormatter.FormatOrDefault(this.StealthChromaQty, 3, StringTable.GetString(14074));

		public string AmpFuseQtyFormatted => NumberFormatter.FormatOrDefault(this.AmpFuseQty, 3, StringTable.GetString(14076));

		public string GalvanizerQtyFormatted => NumberFormatter.FormatOrDefault(this.GalvanizerQty, 3, StringTable.GetString(14078));

		/// <summary>
		/// Each quantity setter raises its formatted text only if the count changed. Reading
		/// AllConsumables here builds the consumable list on the first call.
		/// </summary>
		public void RefreshConsumableQuantities()
		{
			this.BotRefreshQty = this.GetConsumableQuantity(ConsumableEnum.BotRefresh);
			this.EnergyRechargeQty = this.GetConsumableQuantity(ConsumableEnum.EnergyRecharge);
			this.NanomissileQty = this.GetConsumableQuantity(ConsumableEnum.Nanomissile);
			this.DPFCoreQty = this.GetConsumableQuantity(ConsumableEnum.DPFCore);
			this.AbsorberQty = this.GetConsumableQuantity(ConsumableEnum.Absorber);
			this.CrystallizerQty = this.GetConsumableQuantity(ConsumableEnum.Crystallizer);
			this.StealthChromaQty = this.GetConsumableQuantity(ConsumableEnum.StealthChroma);
			this.AmpFuseQty = this.GetConsumableQuantity(ConsumableEnum.AmpFuse);
			this.GalvanizerQty = this.GetConsumableQuantity(ConsumableEnum.Galvanizer);

			// After the nine totals are set, each per-item view model re-reads its own inventory
			// bindings.
			foreach (ConsumableItemViewModel consumableInfo in this.AllConsumables)
			{
				consumableInfo.RefreshInventoryBindings();
			}
		}

		/// <summary>
		/// Takes the first inventory entry with the matching consumable id. A consumable the player
		/// has never held has no entry and counts as 0.
		/// </summary>
		public int GetConsumableQuantity(ConsumableEnum consumableEnum)
		{
			int consumableItemId = ConsumableConverter.GetConsumableId(consumableEnum);

			PlayerInventoryEntry playerInventoryEntry = AppContext.Services.Profile.Inventory
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();

			if (playerInventoryEntry == null)
			{
				return 0;
			}

			return playerInventoryEntry.Quantity;
		}

		/// <summary>
		/// Returns 0 both when the consumable isn't in the shop list and when it can't be bought
		/// with qredits, so 0 means unavailable rather than free.
		/// </summary>
		public int GetConsumableQreditPrice(ConsumableEnum consumableEnum)
		{
			int consumableItemId = ConsumableConverter.GetConsumableId(consumableEnum);

			ConsumableItemViewModel selectedConsumableInfo = this.AllConsumables
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();

			if (selectedConsumableInfo == null ||
				!selectedConsumableInfo.CanPurchaseForQredits)
			{
				return 0;
			}

			return selectedConsumableInfo.QreditPrice;
		}

		/// <summary>
		/// Same rule as the qredit price: an unknown consumable, or one that can't be bought for
		/// cubes, gives 0.
		/// </summary>
		public int GetConsumableCubePrice(ConsumableEnum consumableEnum)
		{
			int consumableItemId = ConsumableConverter.GetConsumableId(consumableEnum);

			ConsumableItemViewModel selectedConsumableInfo = this.AllConsumables
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();

			if (selectedConsumableInfo == null ||
				!selectedConsumableInfo.CanPurchaseForCubes)
			{
				return 0;
			}

			return selectedConsumableInfo.CubePrice;
		}

		public List<ConsumableItemViewModel> AllConsumables
		{
			get
			{
				// The field is assigned before the loop below reads AllUpgrades. That getter
				// refreshes consumable quantities, which reads AllConsumables again. That second
				// read gets this partly filled list instead of starting another build.
				if (this.allConsumables == null)
				{
					this.allConsumables = new List<ConsumableItemViewModel>();

					// Both antivirus consumable types are left out of the shop, and the rest are
					// listed in DisplayOrder.
					List<ConsumableItem> consumableItems = AppContext.Services.Profile.Consumables
						.Where(w => w.ConsumableType != ConsumableEnum.Sync1DayAntiVirus &&
								w.ConsumableType != ConsumableEnum.Sync30DayAntiVirus)
						.OrderBy(o => o.DisplayOrder)
						.ToList();

					foreach (ConsumableItem consumableItem in consumableItems)
					{
						// Each consumable reads AllUpgrades, so the whole upgrade refresh runs
						// once per consumable during the build.
						UpgradeFamilyViewModel prereqScopeUpgrade = this.AllUpgrades
							.Where(w => w.UpgradeFamilyId == consumableItem.PrereqUpgradeFamilyId)
							.FirstOrDefault();

						bool hasRequiredUpgrade = false;

						// A consumable counts as unlocked only when its prerequisite family exists
						// and has a current upgrade id above 0. An id that matches no family
						// leaves it locked.
						if (prereqScopeUpgrade != null &&
							prereqScopeUpgrade.CurrentUpgradeId > 0)
						{
							hasRequiredUpgrade = true;
						}

						this.allConsumables.Add(new ConsumableItemViewModel(consumableItem.ConsumableType)
						{
							CubePrice = consumableItem.CubePrice,
							QreditPrice = consumableItem.QreditPrice,
							HelpUrl = consumableItem.HelpUrl,
							LevelRequired = consumableItem.LevelRequired,
							PrereqUpgradeFamilyId = consumableItem.PrereqUpgradeFamilyId,
							HasRequiredUpgrade = hasRequiredUpgrade
						});
					}
				}

				return this.allConsumables;
			}
		}

		/// <summary>
		/// Returns null when no shop consumable has the id.
		/// </summary>
		public ConsumableItemViewModel FindConsumableById(int consumableItemId)
		{
			return this.AllConsumables
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();
		}

		/// <summary>
		/// Same lookup as GetConsumableQuantity, but by raw id and returned as formatted text, with
		/// table string 14064 passed as the default.
		/// </summary>
		public string GetInventoryQuantityText(int consumableItemId)
		{
			int qty = 0;
			PlayerInventoryEntry playerInventoryEntry = AppContext.Services.Profile.Inventory
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();

			if (playerInventoryEntry != null)
			{
				qty = playerInventoryEntry.Quantity;
			}

			return NumberFormatter.FormatOrDefault(qty, 3, StringTable.GetString(14064));
		}

		public void PurchaseConsumable(ConsumableEnum consumableTypeEnum,
			InGameCurrencyEnum purchaseType,
			int quantity)
		{
			this.PurchaseConsumableById(ConsumableConverter.GetConsumableId(consumableTypeEnum),
				purchaseType,
				quantity);
		}

		/// <summary>
		/// An id missing from the shop list returns at once, without calling the server. The
		/// outcome arrives later in the callback, which fills the last-purchase properties.
		/// </summary>
		public void PurchaseConsumableById(int consumableItemId,
			InGameCurrencyEnum purchaseType,
			int quantity)
		{
			ConsumableItemViewModel selectedConsumableInfo = this.AllConsumables
				.Where(w => w.ConsumableItemId == consumableItemId)
				.FirstOrDefault();

			if (selectedConsumableInfo == null)
			{
				return;
			}

			// The callback closes over selectedConsumableInfo, so spend is priced from the shop
			// data held when the purchase started.
			AppContext.Api.MissionClient.PurchaseConsumable(consumableItemId, quantity, purchaseType, (response) =>
			{
				string reason;

				if (response.Success)
				{
					LastConsumablePurchaseSuccessful = true;

					// Spend is unit price times quantity: a cube price of 25 and a quantity of 4
					// records 100. A currency other than cubes or qredits records no spend.
					if (purchaseType == InGameCurrencyEnum.Cubes)
					{
						AppContext.Services.Analytics.RecordSpend(purchaseType,
							ConsumableConverter.GetConsumableEnumName(ConsumableConverter.GetConsumableEnum(consumableItemId)),
							selectedConsumableInfo.CubePrice * quantity);
					}
					else if (purchaseType == InGameCurrencyEnum.Qredits)
					{
						AppContext.Services.Analytics.RecordSpend(purchaseType,
						ConsumableConverter.GetConsumableEnumName(ConsumableConverter.GetConsumableEnum(consumableItemId)),
						selectedConsumableInfo.QreditPrice * quantity);
					}

					// Buying the consumable whose id is 10 marks a tutorial walkthrough step as
					// done.
					if (consumableItemId == 10)
					{
						AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.PurchaseRefreshFinalStep);
					}

					AppContext.Services.Messages.Publish(response.PlayerInventory);

					AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
					LastPurchaseBackgroundSkinColor = SkinColors.Success;
					LastPurchaseStatus = SettingsStore.Instance.Value21;
				}
				else
				{
					LastConsumablePurchaseSuccessful = false;

					LastPurchaseBackgroundSkinColor = SkinColors.Alert1;
					reason = string.Empty;

					// Each server message is followed by table string 13358, so the joined text
					// also ends with it. An empty status list leaves the reason empty.
					foreach (CommandResult commandResult in response.ResponseStatuses)
					{
						reason += commandResult.Message + StringTable.GetString(13358);
					}

					LastPurchaseStatus = reason;
				}

				// Written after the flag, color and status, so anything observing this time finds
				// the outcome already in place.
				LastConsumablePurchaseUtc = DateTime.UtcNow;
			});
		}

		public bool LastConsumablePurchaseSuccessful
		{
			get => this._lastPurchaseSuccessful;
			set
			{
				this.SetProperty(ref this._lastPurchaseSuccessful, value);
			}
		}

		public DateTime LastConsumablePurchaseUtc
		{
			get => this._lastPurchaseUtc;
			set
			{
				this.SetProperty(ref this._lastPurchaseUtc, value);
			}
		}
		#endregion

		#region Upgrades

		public bool LastUpgradePurchaseSuccessful
		{
			get => this._lastUpgradePurchaseSuccessful;
			set
			{
				this.SetProperty(ref this._lastUpgradePurchaseSuccessful, value);
			}
		}

		public DateTime LastUpgradePurchaseUtc
		{
			get => this._lastUpgradePurchaseUtc;
			set
			{
				this.SetProperty(ref this._lastUpgradePurchaseUtc, value);
			}
		}

		public int LastPurchasedUpgradeFamilyId
		{
			get => this._lastPurchasedUpgradeFamilyId;
			set
			{
				this.SetProperty(ref this._lastPurchasedUpgradeFamilyId, value);
			}
		}

		public SkinColors LastPurchaseBackgroundSkinColor
		{
			get => this._lastPurchaseBackgroundSkinColor;
			set
			{
				this.SetProperty(ref this._lastPurchaseBackgroundSkinColor, value);
			}
		}

		public string LastPurchaseStatus
		{
			get => this._lastPurchaseStatus;
			set
			{
				this.SetProperty(ref this._lastPurchaseStatus, value);
			}
		}

		public bool PurchaseInProgress
		{
			get => this._purchaseInProgress;
			set
			{
				this.SetProperty(ref this._purchaseInProgress, value);
			}
		}

		/// <summary>
		/// Every read reloads upgrade content, expiry, entries and consumable quantities before
		/// returning. Reads are therefore not cheap, and they raise changes on many bound
		/// properties.
		/// </summary>
		public List<UpgradeFamilyViewModel> AllUpgrades
		{
			get
			{
				this.RefreshUpgrades();
				return this.allUpgrades;
			}
		}

		public UpgradeFamilyViewModel BotTank { get; private set; }

		public UpgradeFamilyViewModel EnergyTank { get; private set; }

		public UpgradeFamilyViewModel BotLauncher { get; private set; }

		public UpgradeFamilyViewModel MXRack { get; private set; }

		public UpgradeFamilyViewModel IonCannon { get; private set; }

		public UpgradeFamilyViewModel Amplifier { get; private set; }

		public UpgradeFamilyViewModel DistortionGenerator { get; private set; }

		public UpgradeFamilyViewModel GalvicStryke { get; private set; }

		public UpgradeFamilyViewModel DamageEnhancer { get; private set; }

		public UpgradeFamilyViewModel ShieldEnhancer { get; private set; }

		public UpgradeFamilyViewModel BotRegenAccelerator { get; private set; }

		/// <summary>
		/// Runs on each AllUpgrades read. Upgrade state is loaded first, then consumable
		/// quantities.
		/// </summary>
		public void RefreshUpgrades()
		{
			this.LoadUpgradeExpiry();
			this.RefreshConsumableQuantities();
		}

		public void LoadUpgradeExpiry()
		{
			// Each profile item is cast to ScopeUpgradesContentResponse, the type
			// SetUpgradeContent takes. Every family is then given the full list.
			List<ScopeUpgradesContentResponse> allUpgrades = AppContext.Services.Profile.ScopeUpgradeItems
				.Select(s => (ScopeUpgradesContentResponse)s)
				.ToList();

			// Iterates the field, not AllUpgrades, because that getter calls back into this
			// method.
			foreach (UpgradeFamilyViewModel upgrade in this.allUpgrades)
			{
				upgrade.SetUpgradeContent(allUpgrades);
			}

			string botRegenUpgradeExpiresUtc = AppContext.Services.Profile.ScopeUpgrades.BotRegenUpgradeExpiresUtc;

			// When the stored expiry is empty or doesn't parse, the previous expiry text is left
			// as it was. DateTime.TryParse uses the current culture, while the output format from
			// table string 14296 is applied with the invariant culture.
			if (!string.IsNullOrEmpty(botRegenUpgradeExpiresUtc))
			{
				if (DateTime.TryParse(botRegenUpgradeExpiresUtc,
					out DateTime expirationTime))
				{
					this.BotRegenUpgradeExpiresText = SettingsStore.Instance.Setting47Text3 + StringTable.GetString(14279) + expirationTime.ToString(StringTable.GetString(14296), CultureInfo.InvariantCulture);
				}
			}

			this.BotRegenBonusPercent = AppContext.Services.Profile.ScopeUpgrades.BonusScopeRegenDayPct;

			// Applies the current entries with the HUD level, which also recomputes
			// TotalUpgradePercent.
			this.ApplyScopeUpgradeEntries(AppContext.Services.Profile.ScopeUpgrades.Entries, AppContext.GameState.Hud.CurrentLevel);
		}

		/// <summary>
		/// Only updates locked states by level. It reloads no profile data, since it reads the
		/// field instead of AllUpgrades.
		/// </summary>
		public void UpdateUpgradesForLevel(int currentLevel)
		{
			foreach (UpgradeFamilyViewModel upgrade in this.allUpgrades)
			{
				upgrade.UpdateLockedStates(currentLevel);
			}
		}

		/// <summary>
		/// Reading AllUpgrades here refreshes everything first, so purchase states are recomputed
		/// against current profile data. The consumable list is built if it doesn't exist yet.
		/// </summary>
		public void ResetAllPurchaseState()
		{
			foreach (UpgradeFamilyViewModel upgrade in this.AllUpgrades)
			{
				upgrade.UpdateCoinPurchaseState();
				upgrade.UpdateCubePurchaseState();
				upgrade.UpdateQreditPurchaseState();
			}

			foreach (ConsumableItemViewModel consumableInfo in this.AllConsumables)
			{
				consumableInfo.RefreshPurchaseEnablement();
			}
		}

		/// <summary>
		/// Moves each family to its current upgrade from the player's entries. An entry whose
		/// family maps to none of the eleven cases is ignored.
		/// </summary>
		public void ApplyScopeUpgradeEntries(List<PlayerScopeUpgradeEntry> upgradeList,
			int currentLevel)
		{
			ScopeUpgradeFamilyEnum scopeFamilyEnum;

			// A null list skips the updates but still recomputes the percentage from the families'
			// existing state.
			if (upgradeList != null)
			{
				foreach (PlayerScopeUpgradeEntry upgradeEntry in upgradeList)
				{
					scopeFamilyEnum = ScopeUpgradeConverter.GetScopeUpgradeFamilyEnum(upgradeEntry.UpgradeFamilyId);

					switch (scopeFamilyEnum)
					{
						case ScopeUpgradeFamilyEnum.BotTank:
							this.BotTank?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.BotLauncher:
							this.BotLauncher?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.MX_Rack:
							this.MXRack?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.EnergyTank:
							this.EnergyTank?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.IonCannon:
							this.IonCannon?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.Amplifier:
							this.Amplifier?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.DistortionGenerator:
							this.DistortionGenerator?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.GalvicStryke:
							this.GalvicStryke?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.DamageEnhancer:
							this.DamageEnhancer?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.ShieldEnhancer:
							this.ShieldEnhancer?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							break;
						case ScopeUpgradeFamilyEnum.BotRegenAccelerator:
							this.BotRegenAccelerator?.ApplyCurrentUpgrade(upgradeEntry.UpgradeId, currentLevel);
							// BotRegenEquippedText depends on this family's current upgrade, so it
							// is re-announced right after that upgrade changes.
							this.RaisePropertyChanged(() => this.BotRegenEquippedText);
							break;
					}
				}
			}

			// The percent is whole-number division of reached steps by all steps: 7 of 22 gives
			// 700 / 22 = 31. With no upgrades defined it is 0, which also avoids dividing by zero.
			int totalUpgrades = this.allUpgrades.Sum(s => s.TotalNumberOfUpgrades);
			int totalLevels = this.allUpgrades.Sum(s => s.CurrentUpgradeIndex);

			if (totalUpgrades == 0)
			{
				this.TotalUpgradePercent = 0;
			}
			else
			{
				this.TotalUpgradePercent = ((totalLevels * 100) / totalUpgrades);
			}
		}

		/// <summary>
		/// Reading AllUpgrades runs a full refresh before the search. Returns null when no family
		/// has the id.
		/// </summary>
		public UpgradeFamilyViewModel FindUpgradeByFamilyId(int upgradeFamilyId)
		{
			return this.AllUpgrades
				.Where(w => w.UpgradeFamilyId == upgradeFamilyId)
				.FirstOrDefault();
		}

		/// <summary>
		/// The callback clears PurchaseInProgress first, whatever the result.
		/// </summary>
		public void PurchaseUpgrade(int upgradeId,
			InGameCurrencyEnum purchaseType)
		{
			this.PurchaseInProgress = true;

			AppContext.Api.MissionClient.PurchaseUpgrade(upgradeId, purchaseType, (response) =>
			{
				ScopeUpgradeItem purchasedUpgrade;
				string reason;

				this.PurchaseInProgress = false;

				if (response.Success)
				{
					this.LastUpgradePurchaseSuccessful = true;

					// The purchased item is looked up in the profile's upgrade items. If it isn't
					// there, the family id, consumable unlocking and spend recording are skipped,
					// but the success status is still shown.
					List<ScopeUpgradeItem> allUpgrades = AppContext.Services.Profile.ScopeUpgradeItems;
					ConsumableItemViewModel consumableInfo;

					purchasedUpgrade = allUpgrades
						.Where(w => w.UpgradeId == upgradeId)
						.FirstOrDefault();

					if (purchasedUpgrade != null)
					{
						this.LastPurchasedUpgradeFamilyId = purchasedUpgrade.UpgradeFamilyId;

						// Only the first consumable whose prerequisite is this family is updated
						// here. It becomes unlocked whenever the purchased upgrade id is above 0.
						consumableInfo = this.AllConsumables
							.Where(w => w.PrereqUpgradeFamilyId == purchasedUpgrade.UpgradeFamilyId)
							.FirstOrDefault();

						if (consumableInfo != null)
						{
							consumableInfo.HasRequiredUpgrade = purchasedUpgrade.UpgradeId > 0;
						}

						// Upgrade spend records the single item price in the chosen currency, with
						// no quantity.
						if (purchaseType == InGameCurrencyEnum.Cubes)
						{
							AppContext.Services.Analytics.RecordSpend(purchaseType,
								ScopeUpgradeConverter.GetScopeUpgradeEnumName(
									ScopeUpgradeConverter.GetScopeUpgradeEnum(upgradeId)),
								purchasedUpgrade.CubePrice);
						}
						else if (purchaseType == InGameCurrencyEnum.Coins)
						{
							AppContext.Services.Analytics.RecordSpend(purchaseType,
								ScopeUpgradeConverter.GetScopeUpgradeEnumName(
									ScopeUpgradeConverter.GetScopeUpgradeEnum(upgradeId)),
								purchasedUpgrade.CoinPrice);
						}
						else if (purchaseType == InGameCurrencyEnum.Qredits)
						{
							AppContext.Services.Analytics.RecordSpend(purchaseType,
								ScopeUpgradeConverter.GetScopeUpgradeEnumName(
									ScopeUpgradeConverter.GetScopeUpgradeEnum(upgradeId)),
								purchasedUpgrade.QreditPrice);
						}
					}

					this.LastPurchaseBackgroundSkinColor = SkinColors.Success;
					this.LastPurchaseStatus = SettingsStore.Instance.Value21;
					AppContext.Services.Messages.Publish(response.PlayerUpgrades);
					AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
				}
				else
				{
					this.LastUpgradePurchaseSuccessful = false;

					this.LastPurchaseBackgroundSkinColor = SkinColors.Alert1;
					reason = string.Empty;

					// Each message is followed by table string 14293, not the separator the
					// consumable path uses.
					foreach (CommandResult commandResult in response.ResponseStatuses)
					{
						reason += commandResult.Message + StringTable.GetString(14293);
					}

					this.LastPurchaseStatus = reason;
				}

				// Set last in both branches, after the flag, color and status.
				this.LastUpgradePurchaseUtc = DateTime.UtcNow;
			});
		}

		/// <summary>
		/// Asks the player to confirm buying the next upgrade of the family whose next upgrade is
		/// upgradeId, at that upgrade's price in the given currency, and buys it on confirmation.
		/// The dialog closes for both answers.
		/// </summary>
		public void OpenPurchaseConfirmation(int upgradeId,
			InGameCurrencyEnum purchaseType)
		{
			// The family is found by its next upgrade id, so upgradeId must be the one some family
			// would buy next. This reads the field and starts no refresh.
			UpgradeFamilyViewModel upgrade = this.allUpgrades
				.Where(w => w.NextUpgradeId == upgradeId)
				.FirstOrDefault();

			string message;
			// Cubes and coins each have their own message; any other currency is treated as
			// qredits.
			if (purchaseType == InGameCurrencyEnum.Cubes)
			{
				message = string.Format(SettingsStore.Instance.SettingText393, upgrade.CubePriceForNextUpgradeFormatted);
			}
			else if (purchaseType == InGameCurrencyEnum.Coins)
			{
				message = string.Format(SettingsStore.Instance.Setting25Text3, upgrade.CoinPriceForNextUpgradeFormatted);
			}
			else
			{
				message = string.Format(SettingsStore.Instance.SettingText403, upgrade.QreditPriceForNextUpgradeFormatted);
			}

			AppContext.Services.Navigation.SetContext(new ConfirmDialog(
				message,
				SettingsStore.Instance.ConfirmText,
				SettingsStore.Instance.CancelText,
				(confirmed) =>
				{
					// The launch check is scheduled before the purchase starts, on either answer.
					AppContext.Services.Navigation.ScheduleLaunchCheck();
					if (confirmed)
					{
						this.PurchaseUpgrade(upgradeId, purchaseType);
					}
				}));
		}

		public int TotalUpgradePercent
		{
			get => this._totalUpgradePercent;
			set
			{
				if (this.SetProperty(ref this._totalUpgradePercent, value))
				{
					this.RaisePropertyChanged(() => this.TotalUpgradePercentText);
				}
			}
		}

		public string TotalUpgradePercentText => string.Format(SettingsStore.Instance.Setting37Text3, this.TotalUpgradePercent);

		/// <summary>
		/// Empty when the regen family's current upgrade id is 201; otherwise it is the
		/// Setting08Text2 text. It is re-announced from ApplyScopeUpgradeEntries.
		/// </summary>
		public string BotRegenEquippedText
		{
			get
			{
				if (this.BotRegenAccelerator != null &&
					this.BotRegenAccelerator.CurrentUpgradeId == 201)
				{
					return string.Empty;
				}

				return SettingsStore.Instance.Setting08Text2;
			}
		}

		public int BotRegenBonusPercent
		{
			get => this._botRegenBonusPercent;
			set
			{
				// A change re-announces both the percent text and its visibility, since both
				// derive from this value.
				if (this.SetProperty(ref this._botRegenBonusPercent, value))
				{
					this.RaisePropertyChanged(() => this.ShowBotRegenBonusPercent);
					this.RaisePropertyChanged(() => this.BotRegenPercentText);
				}
			}
		}

		public string BotRegenUpgradeExpiresText
		{
			get => this._botRegenUpgradeExpiresText;
			set
			{
				this.SetProperty(ref this._botRegenUpgradeExpiresText, value);
				// Raised on every set, even when SetProperty finds the value unchanged.
				this.RaisePropertyChanged(() => this.ShowBotRegenExpires);
			}
		}

		public bool ShowBotRegenExpires => !string.IsNullOrEmpty(this.BotRegenUpgradeExpiresText);

		/// <summary>
		/// Visibility follows whether BotRegenPercentText has any text, so it also depends on the
		/// HUD level.
		/// </summary>
		public bool ShowBotRegenBonusPercent => !string.IsNullOrEmpty(this.BotRegenPercentText);

		/// <summary>
		/// Combines two optional parts: the formatted bonus when it is above 0, and a suffix while
		/// the HUD level is below 50. For example, bonus 0 at level 60 gives empty text and hides
		/// it, while bonus 0 at level 12 gives only the suffix.
		/// </summary>
		public string BotRegenPercentText
		{
			get
			{
				string result = string.Empty;

				if (this.BotRegenBonusPercent > 0)
				{
					result = string.Format(SettingsStore.Instance.Setting29Text3, this.BotRegenBonusPercent);
				}

				if (AppContext.GameState.Hud.CurrentLevel < 50)
				{
					result += StringTable.GetString(13354) + SettingsStore.Instance.Setting48Text3;
				}

				return result;
			}
		}
		#endregion
	}
}
