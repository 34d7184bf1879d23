/*
 * Holds the display and readiness state of one formation family for a view. LoadFormations takes
 * that family's entries, sorts them by required level, copies the shared family fields from the
 * lowest-level entry and builds FormationProgression. The Update methods take player state
 * (distance and GPS expiry, bot level and resources, upgrades, inventory), set private flags and
 * return whether anything changed. When doCallback is true they call RaiseStatusChanged, which
 * notifies ReadyState and IconEnum and passes the icon to FormationIconChangedCallback.
 * LoadFormations must run before UpdateUnlockState, which reads FormationProgression, and before
 * UpdateRangeState, which reads the range it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class FormationViewModel : DateParser
	{
        /// <summary>
        /// UTC expiry of the last position fix. IsGpsCurrent compares it with UtcNow on every read,
        /// so IsInRange and ReadyState can change from in range to GpsTooOld as time passes, with
        /// no setter running and no change notification raised.
        /// </summary>
        private System.DateTime gpsCurrentUntil;
        private int currentFormationId;
        private int currentBotCost;
        private int currentEnergyCost;
        private bool isSelected;
        private bool isUnlocked;
        private bool isInRange;
        private bool hasEnoughBots;
        private bool hasEnoughEnergy;
        private bool hasRequiredUpgrade;
        private bool hasEnoughOrdnance;
        private bool hasBotRefresh;
        private bool hasEnergyRecharge;
        /// <summary>
        /// Backing value for RequiredOrdnanceQty. Only writes through the property setter raise
        /// notifications for it and for RequiredOrdnanceQtyString.
        /// </summary>
        public int requiredOrdnanceQty;

        public FormationViewModel() => AppContext.Services.Logger.Track(this);

        /// <summary>
        /// The finalizer runs on the garbage collector's schedule, so Release happens at an
        /// unpredictable time after the last reference is dropped.
        /// </summary>
        ~FormationViewModel() => AppContext.Services.Logger.Release(this);

        public int FamilyOrder { get; set; }
        public int Family { get; set; }
        public int UpgradeFamRequired { get; set; }
        public int ConsumableRequired { get; set; }
        public int Range { get; set; }
        public int Damage { get; set; }
        public int Shield { get; set; }
        public List<FormationData> FormationProgression { get; private set; }
        public int RangeBonusMiles { get; set; }
        /// <summary>
        /// Base range plus any bonus. For example, Range 5 and RangeBonusMiles 2 give 7.
        /// UpdateRangeState tests distances against this value and RangeText formats it.
        /// </summary>
        public int AdjustedRangeMiles => Range + RangeBonusMiles;
        public bool RangeIsBoosted => RangeBonusMiles != 0;

        /// <summary>
        /// Invoked by RaiseStatusChanged with the family enum and the freshly computed icon.
        /// Exceptions it throws are caught there.
        /// </summary>
        public Action<FormationFamilyEnum, FormationIconStatusEnum> FormationIconChangedCallback { get; set; }

        public int CurrentFormationId
        {
            get => currentFormationId;
            set => SetProperty(ref currentFormationId, value);
        }

        /// <summary>
        /// BotCostText is derived from this value, so its change is raised only when the stored
        /// cost actually changes.
        /// </summary>
        public int CurrentBotCost
        {
            get => currentBotCost;
            set
            {
                if (SetProperty(ref currentBotCost, value))
                    RaisePropertyChanged(() => BotCostText);
            }
        }

        public int CurrentEnergyCost
        {
            get => currentEnergyCost;
            set
            {
                if (SetProperty(ref currentEnergyCost, value))
                    RaisePropertyChanged(() => EnergyCostText);
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public bool IsUnlocked => isUnlocked;
        /// <summary>
        /// The stored range flag counts only while the GPS fix is still current.
        /// </summary>
        public bool IsInRange => isInRange && IsGpsCurrent;
        public bool HasEnoughBots => hasEnoughBots;
        public bool HasEnoughEnergy => hasEnoughEnergy;
        public bool HasRequiredUpgrade => hasRequiredUpgrade;
        public bool HasEnoughOrdnance => hasEnoughOrdnance;
        public bool HasBotRefresh => hasBotRefresh;
        public bool HasEnergyRecharge => hasEnergyRecharge;
        public bool RequiresOrdnance => ConsumableRequired > 0;

        public int RequiredOrdnanceQty
        {
            get => requiredOrdnanceQty;
            set
            {
                if (SetProperty(ref requiredOrdnanceQty, value))
                    RaisePropertyChanged(() => RequiredOrdnanceQtyString);
            }
        }

        public string RequiredOrdnanceQtyString => NumberFormatter.FormatOrDefault(RequiredOrdnanceQty, 3, StringTable.GetString(9760));

        public bool IsGpsCurrent => gpsCurrentUntil > DateTime.UtcNow;

        /// <summary>
        /// FormationProgression is sorted ascending in LoadFormations, so First is the lowest
        /// unlock level. Before loading, or with an empty list, this gives 0.
        /// </summary>
        public int FirstLevelToUnlock =>
            FormationProgression != null && FormationProgression.Count > 0
                ? FormationProgression.First().Level
                : 0;

        /// <summary>
        /// Checks run in a fixed priority and the first failing one wins. For example, a formation
        /// that is unlocked and upgraded but out of range and short of bots reports OutOfRange, not
        /// NeedBots. Because IsInRange is false whenever the GPS fix is stale, IsGpsCurrent tells a
        /// real range miss apart from an expired fix.
        /// </summary>
        public FormationReadyStatusEnum ReadyState
        {
            get
            {
                if (!IsUnlocked)
                    return FormationReadyStatusEnum.Locked;
                if (!HasRequiredUpgrade)
                    return FormationReadyStatusEnum.Upgradable;
                if (!IsInRange)
                    return IsGpsCurrent ? FormationReadyStatusEnum.OutOfRange : FormationReadyStatusEnum.GpsTooOld;
                if (!HasEnoughBots)
                    return HasBotRefresh ? FormationReadyStatusEnum.NeedBotsUseRefresh : FormationReadyStatusEnum.NeedBots;
                if (!HasEnoughEnergy)
                    return HasEnergyRecharge ? FormationReadyStatusEnum.NeedEnergyUseRecharge : FormationReadyStatusEnum.NeedEnergy;
                if (!HasEnoughOrdnance)
                    return FormationReadyStatusEnum.NeedItem;
                return FormationReadyStatusEnum.Ready;
            }
        }

        /// <summary>
        /// Collapses the detailed ready states into four icon states. Every shortage, range or GPS
        /// state shows as Disabled.
        /// </summary>
        public FormationIconStatusEnum IconEnum
        {
            get
            {
                // map to icon state
                switch (ReadyState)
                {
                    case FormationReadyStatusEnum.Ready:
                        return FormationIconStatusEnum.Ready;
                    case FormationReadyStatusEnum.NeedItem:
                    case FormationReadyStatusEnum.NeedBots:
                    case FormationReadyStatusEnum.NeedBotsUseRefresh:
                    case FormationReadyStatusEnum.NeedEnergy:
                    case FormationReadyStatusEnum.NeedEnergyUseRecharge:
                    case FormationReadyStatusEnum.OutOfRange:
                    case FormationReadyStatusEnum.GpsTooOld:
                        return FormationIconStatusEnum.Disabled;
                    case FormationReadyStatusEnum.Upgradable:
                        return FormationIconStatusEnum.Upgradable;
                    case FormationReadyStatusEnum.Locked:
                        return FormationIconStatusEnum.Locked;
                    // An unrecognised ready state breaks into an attached debugger and then falls
                    // back to the Ready icon.
                    default:
                        if (Debugger.IsAttached)
                            Debugger.Break();
                        return FormationIconStatusEnum.Ready;
                }
            }
        }

        /// <summary>
        /// Returns null for families that LookupFamilyName does not list.
        /// </summary>
        public override string ToString() => LookupFamilyName(Family);

        public string RangeText => DistanceDisplay.FormatDistance(AdjustedRangeMiles, 1);

        public string BotCostText => NumberFormatter.FormatOrDefault(CurrentBotCost, 1, StringTable.GetString(9762));

        public string EnergyCostText => NumberFormatter.FormatOrDefault(CurrentEnergyCost, 1, StringTable.GetString(9764));

        /// <summary>
        /// All the Is flags below compare Family with a fixed code. IsUnknown is always false.
        /// </summary>
        private bool IsFamily(int family) => Family == family;

        public bool IsEMP => IsFamily(107);
        public bool IsShockWave => IsFamily(102);
        public bool IsPlasmaBeam => IsFamily(103);
        public bool IsAssault => IsFamily(101);
        public bool IsDeflection => IsFamily(201);
        public bool IsHardenedLattice => IsFamily(203);
        public bool IsHypeScreen => IsFamily(206);
        public bool IsAbsorber => IsFamily(202);
        public bool IsNanomissile => IsFamily(106);
        public bool IsExtinguish => IsFamily(204);
        public bool IsBoosters => IsFamily(301);
        public bool IsStrengthen => IsFamily(302);
        public bool IsJammers => IsFamily(303);
        public bool IsDivert => IsFamily(205);
        public bool IsBombard => IsFamily(104);
        public bool IsWeaken => IsFamily(304);
        public bool IsSear => IsFamily(105);
        public bool IsSeekers => IsFamily(207);
        public bool IsUnknown => false;

        public FormationFamilyEnum FormationFamily => FormationConverter.GetFormationFamilyEnum(Family);

        /// <summary>
        /// When LookupFamilyName gives null, for example for family 204, the name is built from a
        /// string-table prefix followed by the numeric family.
        /// </summary>
        public string DisplayName => LookupFamilyName(Family) ?? (StringTable.GetString(9766) + Family.ToString());

        /// <summary>
        /// Maps eleven family codes to names read from SettingsStore.Instance at each call. Any
        /// other code, such as 104, 105, 107, 204, 206, 303 or 304, gives null.
        /// </summary>
        public static string LookupFamilyName(int family) => family switch
        {
            102 => SettingsStore.Instance.CacheEntry38Text,
            103 => SettingsStore.Instance.CacheEntry11Text,
            101 => SettingsStore.Instance.CacheEntry69Text,
            106 => SettingsStore.Instance.SettingValue75,
            301 => SettingsStore.Instance.Text89,
            302 => SettingsStore.Instance.CacheEntry45Text,
            201 => SettingsStore.Instance.Text137,
            203 => SettingsStore.Instance.SettingValue36,
            202 => SettingsStore.Instance.Code,
            205 => SettingsStore.Instance.SettingValue05,
            207 => SettingsStore.Instance.CacheEntry30Text,
            _ => null,
        };

        /// <summary>
        /// The overview, strength, weakness and tip texts cover the same eleven families as
        /// LookupFamilyName and are null for any other family.
        /// </summary>
        public string FormationOverview => Family switch
        {
            102 => SettingsStore.Instance.ConfigValue692,
            103 => SettingsStore.Instance.ConfigValue672,
            101 => SettingsStore.Instance.ConfigValue712,
            106 => SettingsStore.Instance.ConfigValue662,
            301 => SettingsStore.Instance.ConfigValue622,
            302 => SettingsStore.Instance.ConfigValue702,
            201 => SettingsStore.Instance.ConfigValue632,
            203 => SettingsStore.Instance.ConfigValue652,
            202 => SettingsStore.Instance.ConfigValue612,
            205 => SettingsStore.Instance.ConfigValue642,
            207 => SettingsStore.Instance.ConfigValue682,
            _ => null,
        };

        public string FormationStrength => Family switch
        {
            102 => SettingsStore.Instance.SettingText002,
            103 => SettingsStore.Instance.ConfigValue782,
            101 => SettingsStore.Instance.SettingText004,
            106 => SettingsStore.Instance.ConfigValue772,
            301 => SettingsStore.Instance.ConfigValue732,
            302 => SettingsStore.Instance.SettingText003,
            201 => SettingsStore.Instance.ConfigValue742,
            203 => SettingsStore.Instance.ConfigValue762,
            202 => SettingsStore.Instance.ConfigValue722,
            205 => SettingsStore.Instance.ConfigValue752,
            207 => SettingsStore.Instance.SettingText001,
            _ => null,
        };

        public string FormationWeakness => Family switch
        {
            102 => SettingsStore.Instance.SettingText013,
            103 => SettingsStore.Instance.SettingText011,
            101 => SettingsStore.Instance.SettingText015,
            106 => SettingsStore.Instance.SettingText010,
            301 => SettingsStore.Instance.SettingText006,
            302 => SettingsStore.Instance.SettingText014,
            201 => SettingsStore.Instance.SettingText007,
            203 => SettingsStore.Instance.SettingText009,
            202 => SettingsStore.Instance.SettingText005,
            205 => SettingsStore.Instance.SettingText008,
            207 => SettingsStore.Instance.SettingText012,
            _ => null,
        };

        public string FormationTip => Family switch
        {
            102 => SettingsStore.Instance.SettingText024,
            103 => SettingsStore.Instance.SettingText022,
            101 => SettingsStore.Instance.SettingText026,
            106 => SettingsStore.Instance.SettingText021,
            301 => SettingsStore.Instance.SettingText017,
            302 => SettingsStore.Instance.SettingText025,
            201 => SettingsStore.Instance.SettingText018,
            203 => SettingsStore.Instance.SettingText020,
            202 => SettingsStore.Instance.SettingText016,
            205 => SettingsStore.Instance.SettingText019,
            207 => SettingsStore.Instance.SettingText023,
            _ => null,
        };

        public string HelpUrl { get; set; }

        /// <summary>
        /// Sorting ensures that First is the lowest-level entry and that FormationProgression runs
        /// from low to high level, which UpdateUnlockState and FirstLevelToUnlock depend on. A null
        /// or empty list returns early and leaves all existing state untouched.
        /// </summary>
        public void LoadFormations(List<Formation> formations)
        {
            formations = formations?.OrderBy(f => f.LevelRequired).ToList(); //  ensure they go low to high

            if (formations == null || formations.Count <= 0)
                return;

            var form = formations.First();

            // The shared family fields are taken only from the lowest-level entry. Fields on later
            // entries other than Id, costs and level are ignored.
            FamilyOrder = form.FamilyOrder;
            Family = form.Family;
            UpgradeFamRequired = form.UpgradeFamRequired;
            ConsumableRequired = form.ConsumableRequired;
            HelpUrl = form.HelpUrl;
            Damage = form.Damage;
            Shield = form.Shield;

            FormationProgression = formations.Select(f => new FormationData {
                FormationId = f.Id,
                BotCost = f.BotCost,
                EnergyCost = f.EnergyCost,
                Level = f.LevelRequired
            }).ToList();
            // The bonus is assigned only for the Nanomissile family. Any other family keeps its
            // current RangeBonusMiles, which is 0 on a new instance.
            if (FormationConverter.GetFormationFamilyEnum(Family) == FormationFamilyEnum.Nanomissile)
                RangeBonusMiles = AppContext.Services.Profile.ScopeUpgrades.MissileRangeBonusMiles;

            Range = form.Range;
        }

        /// <summary>
        /// The stale flag is captured before the new expiry is stored, so a change from a stale to
        /// a current fix counts as a change even when the in-range flag stays the same. A change
        /// from current to stale does not count. For example, with dist 8 and AdjustedRangeMiles 7
        /// the flag becomes false, and with dist 7 it becomes true.
        /// </summary>
        public bool UpdateRangeState(int dist, DateTime gpsCurrentUntil, bool doCallback)
        {
            bool wasStale = !IsGpsCurrent;
            this.gpsCurrentUntil = gpsCurrentUntil;
            bool isCurrent = IsGpsCurrent;

            bool changed = SetProperty(ref isInRange, dist <= AdjustedRangeMiles, ObservableObject.GetPropertyName(() => IsInRange));
            changed = changed || (wasStale & isCurrent);

            if (changed && doCallback)
                this.RaiseStatusChanged();

            return changed;
        }

        /// <summary>
        /// Picks the highest progression level not above botLvl. For example, with levels 1, 5 and
        /// 10, a botLvl of 7 selects the level 5 entry, and a botLvl of 0 matches nothing, so the
        /// formation becomes locked. FormationProgression must already be loaded, because calling
        /// Where on a null list throws.
        /// </summary>
        public bool UpdateUnlockState(int botLvl, int botCost, int energyCost, bool doCallback)
        {
            bool changed;
            // find matching .Level in formationProgression (and desc sort)
            FormationData match = FormationProgression.Where(q => q.Level <= botLvl).OrderByDescending(q => q.Level).FirstOrDefault();

            if (match != null)
            {
                changed = SetProperty(ref isUnlocked, true, ObservableObject.GetPropertyName(() => IsUnlocked));

                // Costs and affordability are refreshed only when the selected formation id
                // changes. If the id stays the same, the cost values are left as they are.
                if (match.FormationId != CurrentFormationId)
                {
                    CurrentFormationId = match.FormationId;
                    CurrentBotCost = match.BotCost;
                    CurrentEnergyCost = match.EnergyCost;

                    // also update remaining bits
                    UpdateAffordability(botCost, energyCost, false);
                    // A new formation id counts as a change even when the affordability flags end
                    // up the same.
                    changed = true;
                }
            }
            else
                changed = SetProperty(ref isUnlocked, false, ObservableObject.GetPropertyName(() => IsUnlocked));

            if (changed && doCallback)
                this.RaiseStatusChanged();

            return changed;
        }

        /// <summary>
        /// Uses |= so that both flags are always updated and both notifications can fire. An equal
        /// cost counts as affordable: a cost of 3 with 3 available gives true.
        /// </summary>
        public bool UpdateAffordability(int botCost, int energyCost, bool doCallback)
        {
            bool changed = SetProperty(ref hasEnoughBots, CurrentBotCost <= botCost, ObservableObject.GetPropertyName(() => HasEnoughBots));
            changed |= SetProperty(ref hasEnoughEnergy, CurrentEnergyCost <= energyCost, ObservableObject.GetPropertyName(() => HasEnoughEnergy));

            if (changed && doCallback)
                this.RaiseStatusChanged();

            return changed;
        }

        public bool UpdateRequiredUpgrade(List<PlayerScopeUpgradeEntry> upgrades, bool doCallback)
        {
            bool changed;

            // Only values above 100 are treated as a required upgrade family; anything else means
            // no requirement. The first entry with a matching family decides, and it counts only
            // if its UpgradeId is positive. A null list means the upgrade is missing.
            if (UpgradeFamRequired > 100)
            {
                bool hasUpgrade = false;
                if (upgrades != null)
                {
                    var match = upgrades.Where(MatchesRequiredUpgrade).FirstOrDefault();
                    if (match != null)
                        hasUpgrade = match.UpgradeId > 0;
                }
                changed = SetProperty(ref hasRequiredUpgrade, hasUpgrade, ObservableObject.GetPropertyName(() => HasRequiredUpgrade));
            }
            else // no requirement
                changed = SetProperty(ref hasRequiredUpgrade, true, ObservableObject.GetPropertyName(() => HasRequiredUpgrade));

            if (changed && doCallback)
                this.RaiseStatusChanged();

            return changed;
        }

        public bool UpdateInventoryRequirements(List<PlayerInventoryEntry> ordnances, bool doCallback)
        {
            bool changed;

            if (ordnances != null)
            {
                // Entries with ConsumableItemId 10 and 20 set HasBotRefresh and HasEnergyRecharge,
                // and an entry with quantity 0 counts as absent. FirstOrDefault uses the first
                // matching entry even if later duplicates exist.
                var match = ordnances.Where(o => o.ConsumableItemId == 10).FirstOrDefault();
                changed = SetProperty(ref hasBotRefresh, match != null && match.Quantity > 0, ObservableObject.GetPropertyName(() => HasBotRefresh));

                match = ordnances.Where(o => o.ConsumableItemId == 20).FirstOrDefault();
                changed |= SetProperty(ref hasEnergyRecharge, match != null && match.Quantity > 0, ObservableObject.GetPropertyName(() => HasEnergyRecharge));

                if (ConsumableRequired > 0)
                {
                    int quantity = 0;
                    match = ordnances.Where(MatchesRequiredConsumable).FirstOrDefault();
                    if (match != null)
                        quantity = match.Quantity;

                    // Missing ordnance gives a quantity of 0. This assignment raises its own
                    // notifications but is not folded into changed, so a quantity change that
                    // leaves hasEnoughOrdnance as it was returns false.
                    RequiredOrdnanceQty = quantity;
                    changed |= SetProperty(ref hasEnoughOrdnance, quantity > 0, ObservableObject.GetPropertyName(() => HasEnoughOrdnance));
                }
                else
                {
                    // A formation with no consumable requirement always has enough ordnance.
                    changed |= SetProperty(ref hasEnoughOrdnance, true, ObservableObject.GetPropertyName(() => HasEnoughOrdnance));
                }
            }
            else
            {
                // A null inventory clears the refresh and recharge flags, and ordnance is
                // sufficient only when none is required. The individual results are ignored and
                // the method always reports a change.
                SetProperty(ref hasBotRefresh, false, ObservableObject.GetPropertyName(() => HasBotRefresh));
                SetProperty(ref hasEnergyRecharge, false, ObservableObject.GetPropertyName(() => HasEnergyRecharge));
                SetProperty(ref hasEnoughOrdnance, ConsumableRequired <= 0, ObservableObject.GetPropertyName(() => HasEnoughOrdnance));
                RequiredOrdnanceQty = 0;
                changed = true;
            }

            if (changed && doCallback)
                this.RaiseStatusChanged();

            return changed;
        }

        /// <summary>
        /// Notifies ReadyState and IconEnum, then recomputes IconEnum for the callback. A throwing
        /// callback is traced and swallowed, breaking into an attached debugger, so the failure
        /// does not propagate back into the Update method that triggered it.
        /// </summary>
        public void RaiseStatusChanged()
        {
            RaisePropertyChanged(() => ReadyState);
            RaisePropertyChanged(() => IconEnum);

            if (FormationIconChangedCallback != null)
            {
                try
                {
                    FormationIconChangedCallback.Invoke(FormationFamily, IconEnum);
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(9779) + ex.Message);
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Predicate used by UpdateRequiredUpgrade to find the entry whose family equals
        /// UpgradeFamRequired.
        /// </summary>
        private bool MatchesRequiredUpgrade(PlayerScopeUpgradeEntry upgrade) => upgrade.UpgradeFamilyId == UpgradeFamRequired;

        /// <summary>
        /// Predicate used by UpdateInventoryRequirements to find the entry for ConsumableRequired.
        /// </summary>
        private bool MatchesRequiredConsumable(PlayerInventoryEntry item) => item.ConsumableItemId == ConsumableRequired;

    }

}
