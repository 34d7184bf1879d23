/*
 * Wraps a formation record from FormationsContentResponse as a bindable item for formation tiles.
 * It adds change-notifying flags that callers set, text derived from the inherited Family, Name,
 * Range, costs and LevelRequired, and per-family text lookups. Each flag setter stores its value
 * and raises PropertyChanged through NotifyPropertyChanged. Setting NextUpgradeLevel or IsLocked
 * also raises NextLevelText, because that text depends on both. The family lookups read
 * SettingsStore.Instance on every get and cache nothing. Eleven families get text from all five
 * lookups, while the rest get null.
 */
using System;
using System.ComponentModel;
using App;
using Zennorio.Client.Enums;
using Zennorio.Client.Statics;

namespace Zennorio.Client.Models.Svc
{
    /// <summary>
    /// The PropertyChanged event is declared in this class, so inherited properties such as Family
    /// or LevelRequired raise nothing through it when they change.
    /// </summary>
    public class Formation : FormationsContentResponse, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below. They start at false or 0, so a new
        /// Formation reads as unselected, unlocked and with no next level until a caller sets them,
        /// and NextLevelText is null until then.
        /// </summary>
        int _nextUpgradeLevel;
        bool _isSelected;
        bool _isLocked;
        bool _isOutOfRange;
        bool _hasEnoughBots;
        bool _hasEnoughEnergy;
        bool _upgradeMissing;
        bool _hasEnoughOrdnance;

        /// <summary>
        /// Also raises NextLevelText, because that text formats this value. Every set raises both
        /// events, even when the value is unchanged.
        /// </summary>
        public int NextUpgradeLevel { get => _nextUpgradeLevel;
            set
            {
                _nextUpgradeLevel = value;
                NotifyPropertyChanged(nameof(NextUpgradeLevel));
                NotifyPropertyChanged(nameof(NextLevelText));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value; 
                NotifyPropertyChanged(nameof(IsSelected)); 
            }
        }

        public bool IsLocked
        {
            get => _isLocked;
            set 
            { 
                // Locking changes which branch NextLevelText takes, so that text is announced
                // together with IsLocked. The field is stored first, so a NextLevelText handler
                // already sees the new lock state.
                _isLocked = value;
                NotifyPropertyChanged(nameof(NextLevelText));
                NotifyPropertyChanged(nameof(IsLocked)); 
            }
        }

        /// <summary>
        /// This flag and the four below only store and announce a value; nothing in this class
        /// computes them from Range, BotCost or EnergyCost.
        /// </summary>
        public bool IsOutOfRange
        {
            get => _isOutOfRange;
            set
            {
                _isOutOfRange = value;
                NotifyPropertyChanged(nameof(IsOutOfRange));
            }
        }

        public bool HasEnoughBots
        {
            get => _hasEnoughBots;
            set 
            {
                _hasEnoughBots = value;
                NotifyPropertyChanged(nameof(HasEnoughBots));
            }
        }

        public bool HasEnoughEnergy
        {
            get => _hasEnoughEnergy;
            set
            {
                _hasEnoughEnergy = value;
                NotifyPropertyChanged(nameof(HasEnoughEnergy));
            }
        }

        public bool UpgradeMissing
        {
            get => _upgradeMissing;
            set
            {
                _upgradeMissing = value;
                NotifyPropertyChanged(nameof(UpgradeMissing));
            }
        }

        public bool HasEnoughOrdnance
        {
            get => _hasEnoughOrdnance;
            set
            {
                _hasEnoughOrdnance = value;
                NotifyPropertyChanged(nameof(HasEnoughOrdnance));
            }
        }

        /// <summary>
        /// Locked text wins. With IsLocked true and NextUpgradeLevel 3, the locked format is filled
        /// with LevelRequired and the level is ignored. Unlocked with level 3, the upgrade format
        /// gets 3. Unlocked with level 0 or below, the result is null.
        /// </summary>
        public string NextLevelText
        {
            get
            {
                if (IsLocked)
                {
                    // string.Format puts LevelRequired into the store's format string; a null
                    // format string makes string.Format throw ArgumentNullException.
                    return string.Format(SettingsStore.Instance.Text143, LevelRequired);
                }

                if (NextUpgradeLevel > 0)
                {
                    return string.Format(SettingsStore.Instance.CacheEntry58Text, NextUpgradeLevel); 
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the inherited Name unchanged, so it can be null, unlike DisplayName, which falls
        /// back further.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        //Text displayed in formation tile UI options
        public string RangeText => DistanceDisplay.FormatDistance(Range, 1);
        /// <summary>
        /// These cost texts and RangeText are recomputed on each read and are never announced
        /// through PropertyChanged. FormatOrDefault receives the cost, 1 and a unit constant.
        /// </summary>
        public string BotCostText => NumberFormatter.FormatOrDefault(BotCost, 1, ConversionConstants.Bot);
        public string EnergyCostText => NumberFormatter.FormatOrDefault(EnergyCost, 1, CommonConstants.EnergyMath);
        
        /// <summary>
        /// Compares the inherited Family with an id. The Is properties below pass number literals
        /// rather than FormationFamilyEnum values, so renumbering the enum would not change them.
        /// </summary>
        bool CheckFormation(int famId)
        {
            return Family == famId;
        }
        public bool IsEMP => CheckFormation(107);
        public bool IsShockWave => CheckFormation(102);
        public bool IsPlasmaBeam => CheckFormation(103);
        public bool IsAssault => CheckFormation(101);
        public bool IsDeflection => CheckFormation(201);
        public bool IsHardenedLattice => CheckFormation(203);
        public bool IsHypeScreen => CheckFormation(206);
        public bool IsAbsorber => CheckFormation(202);
        public bool IsNanomissile => CheckFormation(106);
        public bool IsExtinguish => CheckFormation(204);
        public bool IsBoosters => CheckFormation(301);
        public bool IsStrengthen => CheckFormation(302);
        public bool IsJammers => CheckFormation(303);
        public bool IsDivert => CheckFormation(205);
        
        public bool IsBombard => CheckFormation(104);
        public bool IsWeaken => CheckFormation(304);
        public bool IsSear => CheckFormation(105);
        public bool IsSeekers => CheckFormation(207);
        
        /// <summary>
        /// Always false; unlike the other Is properties, it never tests Family.
        /// </summary>
        public bool IsUnknown => false;
        /// <summary>
        /// Converts the raw Family id through FormationConverter each time it is read.
        /// </summary>
        public FormationFamilyEnum FormationFamily => FormationConverter.GetFormationFamilyEnum(Family);
        /// <summary>
        /// Falls back in order: the localized family name, then Name, then a built id text. For
        /// EMP, GetNameByFamilyId returns null, so Name is shown. For Family 999, no case matches,
        /// and with Name also null the result is "FamilyId_999".
        /// </summary>
        public string DisplayName
        {
            get
            {
                var ret = GetNameByFamilyId(Family);
                ret ??= Name;
                ret ??= "FamilyId_" + Family;
                return ret;
            }   
        }

        /// <summary>
        /// Static so it works with a bare id. EMP, Bombard, Sear, Hype, Extinguish, Jammers, Weaken
        /// and any id that matches no case return null, and so does a store value that is itself
        /// null. DisplayName relies on that null to fall back to Name.
        /// </summary>
        public static string GetNameByFamilyId(int familyId)
        {
            switch (familyId)
            {
                case (int) FormationFamilyEnum.EMP:
                    return null;
                case (int) FormationFamilyEnum.Shockwave:
                    return SettingsStore.Instance.CacheEntry38Text;
                case (int) FormationFamilyEnum.PlasmaBeam:
                    return SettingsStore.Instance.CacheEntry11Text;
                case (int) FormationFamilyEnum.Assault:
                    return SettingsStore.Instance.CacheEntry69Text;
                case (int) FormationFamilyEnum.Nanomissile:
                    return SettingsStore.Instance.SettingValue75;
                case (int) FormationFamilyEnum.Bombard:
                    return null;
                case (int) FormationFamilyEnum.Sear:
                    return null;
                    
                case (int) FormationFamilyEnum.Deflection:
                    return SettingsStore.Instance.Text137;
                case (int) FormationFamilyEnum.Lattice:
                    return SettingsStore.Instance.SettingValue36;
                case (int) FormationFamilyEnum.Hype:
                    return null;
                case (int) FormationFamilyEnum.Absorber:
                    return SettingsStore.Instance.Code;
                case (int) FormationFamilyEnum.Extinguish:
                    return null;
                case (int) FormationFamilyEnum.Divert:
                    return SettingsStore.Instance.SettingValue05;
                case (int) FormationFamilyEnum.Seekers:
                    return SettingsStore.Instance.CacheEntry30Text;
                
                case (int) FormationFamilyEnum.Boosters:
                    return SettingsStore.Instance.Text89;
                case (int) FormationFamilyEnum.Strengthen:
                    return SettingsStore.Instance.CacheEntry45Text;
                case (int) FormationFamilyEnum.Jammers:
                    return null;
                case (int) FormationFamilyEnum.Weaken:
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Gives text for the same eleven families as GetNameByFamilyId and the strength, weakness
        /// and tip lookups. Every other family returns null, so callers must handle null.
        /// </summary>
        public string FormationOverview
        {
            get
            {
                switch (Family)
                {     
                    case (int)FormationFamilyEnum.EMP:
                        return null;
                    case (int)FormationFamilyEnum.Shockwave:
                        return SettingsStore.Instance.ConfigValue692;
                    case (int)FormationFamilyEnum.PlasmaBeam:
                        return SettingsStore.Instance.ConfigValue672;
                    case (int)FormationFamilyEnum.Assault:
                        return SettingsStore.Instance.ConfigValue712;
                    case (int)FormationFamilyEnum.Nanomissile:
                        return SettingsStore.Instance.ConfigValue662;
                    case (int)FormationFamilyEnum.Bombard:
                        return null;
                    case (int)FormationFamilyEnum.Sear:
                        return null;
                    
                    case (int)FormationFamilyEnum.Deflection:
                        return SettingsStore.Instance.ConfigValue632;
                    case (int)FormationFamilyEnum.Lattice:
                        return SettingsStore.Instance.ConfigValue652;
                    case (int)FormationFamilyEnum.Hype:
                        return null;
                    case (int)FormationFamilyEnum.Absorber:
                        return SettingsStore.Instance.ConfigValue612;
                    case (int)FormationFamilyEnum.Extinguish:
                        return null;
                    case (int)FormationFamilyEnum.Divert:
                        return SettingsStore.Instance.ConfigValue642;
                    case (int)FormationFamilyEnum.Seekers:
                        return SettingsStore.Instance.ConfigValue682;
                    
                    case (int)FormationFamilyEnum.Boosters:
                        return SettingsStore.Instance.ConfigValue622;
                    case (int)FormationFamilyEnum.Strengthen:
                        return SettingsStore.Instance.ConfigValue702;
                    case (int)FormationFamilyEnum.Jammers:
                        return null;
                    case (int)FormationFamilyEnum.Weaken:
                        return null;
                }
                
                return null;
            }
        }

        /// <summary>
        /// Same family split as FormationOverview. Values are read fresh from
        /// SettingsStore.Instance on each get, and no PropertyChanged is raised when they differ
        /// from an earlier read.
        /// </summary>
        public string FormationStrength
        {
            get
            {
                switch (Family)
                {     
                    case (int)FormationFamilyEnum.EMP:
                        return null;
                    case (int)FormationFamilyEnum.Shockwave:
                        return SettingsStore.Instance.SettingText002;
                    case (int)FormationFamilyEnum.PlasmaBeam:
                        return SettingsStore.Instance.ConfigValue782;
                    case (int)FormationFamilyEnum.Assault:
                        return SettingsStore.Instance.SettingText004;
                    case (int)FormationFamilyEnum.Nanomissile:
                        return SettingsStore.Instance.ConfigValue772;
                    case (int)FormationFamilyEnum.Bombard:
                        return null;
                    case (int)FormationFamilyEnum.Sear:
                        return null;
                    
                    case (int)FormationFamilyEnum.Deflection:
                        return SettingsStore.Instance.ConfigValue742;
                    case (int)FormationFamilyEnum.Lattice:
                        return SettingsStore.Instance.ConfigValue762;
                    case (int)FormationFamilyEnum.Hype:
                        return null;
                    case (int)FormationFamilyEnum.Absorber:
                        return SettingsStore.Instance.ConfigValue722;
                    case (int)FormationFamilyEnum.Extinguish:
                        return null;
                    case (int)FormationFamilyEnum.Divert:
                        return SettingsStore.Instance.ConfigValue752;
                    case (int)FormationFamilyEnum.Seekers:
                        return SettingsStore.Instance.SettingText001;
                    
                    case (int)FormationFamilyEnum.Boosters:
                        return SettingsStore.Instance.ConfigValue732;
                    case (int)FormationFamilyEnum.Strengthen:
                        return SettingsStore.Instance.SettingText003;
                    case (int)FormationFamilyEnum.Jammers:
                        return null;
                    case (int)FormationFamilyEnum.Weaken:
                        return null;
                }
                
                return null;
            }
        }

        /// <summary>
        /// The five lookups share no table, so adding a family means adding a case here and in the
        /// other four.
        /// </summary>
        public string FormationWeakness
        {
            get
            {
                switch (Family)
                {     
                    case (int)FormationFamilyEnum.EMP:
                        return null;
                    case (int)FormationFamilyEnum.Shockwave:
                        return SettingsStore.Instance.SettingText013;
                    case (int)FormationFamilyEnum.PlasmaBeam:
                        return SettingsStore.Instance.SettingText011;
                    case (int)FormationFamilyEnum.Assault:
                        return SettingsStore.Instance.SettingText015;
                    case (int)FormationFamilyEnum.Nanomissile:
                        return SettingsStore.Instance.SettingText010;
                    case (int)FormationFamilyEnum.Bombard:
                        return null;
                    case (int)FormationFamilyEnum.Sear:
                        return null;
                    
                    case (int)FormationFamilyEnum.Deflection:
                        return SettingsStore.Instance.SettingText007;
                    case (int)FormationFamilyEnum.Lattice:
                        return SettingsStore.Instance.SettingText009;
                    case (int)FormationFamilyEnum.Hype:
                        return null;
                    case (int)FormationFamilyEnum.Absorber:
                        return SettingsStore.Instance.SettingText005;
                    case (int)FormationFamilyEnum.Extinguish:
                        return null;
                    case (int)FormationFamilyEnum.Divert:
                        return SettingsStore.Instance.SettingText008;
                    case (int)FormationFamilyEnum.Seekers:
                        return SettingsStore.Instance.SettingText012;
                    
                    case (int)FormationFamilyEnum.Boosters:
                        return SettingsStore.Instance.SettingText006;
                    case (int)FormationFamilyEnum.Strengthen:
                        return SettingsStore.Instance.SettingText014;
                    case (int)FormationFamilyEnum.Jammers:
                        return null;
                    case (int)FormationFamilyEnum.Weaken:
                        return null;
                }
                
                return null;
            }
        }

        /// <summary>
        /// Family is compared against FormationFamilyEnum values cast to int, so an id outside the
        /// enum falls through to the final null.
        /// </summary>
        public string FormationTip
        {
            get
            {
                switch (Family)
                {     
                    case (int)FormationFamilyEnum.EMP:
                        return null;
                    case (int)FormationFamilyEnum.Shockwave:
                        return SettingsStore.Instance.SettingText024;
                    case (int)FormationFamilyEnum.PlasmaBeam:
                        return SettingsStore.Instance.SettingText022;
                    case (int)FormationFamilyEnum.Assault:
                        return SettingsStore.Instance.SettingText026;
                    case (int)FormationFamilyEnum.Nanomissile:
                        return SettingsStore.Instance.SettingText021;
                    case (int)FormationFamilyEnum.Bombard:
                        return null;
                    case (int)FormationFamilyEnum.Sear:
                        return null;
                    
                    case (int)FormationFamilyEnum.Deflection:
                        return SettingsStore.Instance.SettingText018;
                    case (int)FormationFamilyEnum.Lattice:
                        return SettingsStore.Instance.SettingText020;
                    case (int)FormationFamilyEnum.Hype:
                        return null;
                    case (int)FormationFamilyEnum.Absorber:
                        return SettingsStore.Instance.SettingText016;
                    case (int)FormationFamilyEnum.Extinguish:
                        return null;
                    case (int)FormationFamilyEnum.Divert:
                        return SettingsStore.Instance.SettingText019;
                    case (int)FormationFamilyEnum.Seekers:
                        return SettingsStore.Instance.SettingText023;
                    
                    case (int)FormationFamilyEnum.Boosters:
                        return SettingsStore.Instance.SettingText017;
                    case (int)FormationFamilyEnum.Strengthen:
                        return SettingsStore.Instance.SettingText025;
                    case (int)FormationFamilyEnum.Jammers:
                        return null;
                    case (int)FormationFamilyEnum.Weaken:
                        return null;
                }
                
                return null;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Catches any exception a handler throws, so the setter that raised the event still
        /// returns normally. The failure is traced as OkToIgnore, and execution breaks there when a
        /// debugger is attached. Handlers after the throwing one in the invocation list are not
        /// called.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            // With no subscribers the call does nothing, so setters cost only the field write
            // until a listener attaches.
            if (PropertyChanged != null)
            {
                try
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "PropertyChangedEvent Exception - " + ex.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
