/*
 * Turns one upgrade family's list of upgrade content and the player's current upgrade ID and level
 * into display state for binding. That state covers an owned/locked flag per panel, the current
 * and next upgrade's index text and description, the next upgrade's prices in three currencies,
 * and whether each purchase is enabled. SetUpgradeContent has to run first: it keeps only this
 * family's upgrades and creates the UpgradePanel list, whose positions match the upgrade list one
 * to one. ApplyCurrentUpgrade then writes the price and level properties, and their setters raise
 * notifications for computed properties that read level and balances from AppContext.GameState.Hud
 * on each get.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// Most setters go through SetProperty, and several also raise notifications for computed
    /// properties that depend on them, so values should be changed through the properties rather
    /// than the fields.
    /// </summary>
    public class UpgradeFamilyViewModel : ObservableObject
    {
        /// <summary>
        /// Panel i describes upgrade i of _upgrades, so both lists must stay the same length for
        /// the index loops in UpdateLockedStates and ApplyCurrentUpgrade.
        /// </summary>
        List<UpgradePanel> _panels;
        /// <summary>
        /// The list is created once in the constructor and filled in place by SetUpgradeContent, so
        /// no change notification is raised for the property itself.
        /// </summary>
        public List<UpgradePanel> Panels
        {
            get { return _panels; }
            private set { _panels = value; }
        }

        /// <summary>
        /// The family is fixed here and cannot be changed later. The panel list starts empty until
        /// SetUpgradeContent runs.
        /// </summary>
        public UpgradeFamilyViewModel( ScopeUpgradeFamilyEnum upgradeFamily )
        {
            Panels = new List<UpgradePanel>();
            UpgradeFamily = upgradeFamily;
        }

        /// <summary>
        /// Derived from the family on each read rather than stored.
        /// </summary>
        public String Name
        {
            get
            {
                return ScopeUpgradeConverter.GetUpgradeFamilyName( UpgradeFamily );
            }
        }

        int _nextUpgradeId;
        /// <summary>
        /// Set to 0 when the family has no next upgrade.
        /// </summary>
        public int NextUpgradeId
        {
            get { return _nextUpgradeId; }
            private set
            {
                SetProperty( ref _nextUpgradeId, value );
            }
        }

        int _currentUpgradeId;
        /// <summary>
        /// A value of 0 means nothing in this family has been bought yet.
        /// </summary>
        public int CurrentUpgradeId
        {
            get { return _currentUpgradeId; }
            private set
            {
                SetProperty( ref _currentUpgradeId, value );
            }
        }

        ScopeUpgradeFamilyEnum _upgradeFamily;
        public ScopeUpgradeFamilyEnum UpgradeFamily
        {
            get { return _upgradeFamily; }
            private set { _upgradeFamily = value; }
        }

        public int UpgradeFamilyId
        {
            get
            {
                return ScopeUpgradeConverter.GetScopeUpgradeFamilyId( UpgradeFamily );
            }
        }

        int _currentUpgradeIndex;
        /// <summary>
        /// One-based position of the current upgrade in _upgrades. It is written only when
        /// ApplyCurrentUpgrade finds the current ID in the list.
        /// </summary>
        public int CurrentUpgradeIndex
        {
            get { return _currentUpgradeIndex; }
            private set
            {
                SetProperty( ref _currentUpgradeIndex, value );
            }
        }

        /// <summary>
        /// Returns 0 before SetUpgradeContent has run. SetUpgradeContent raises its change
        /// notification.
        /// </summary>
        public int TotalNumberOfUpgrades
        {
            get
            {
                return _upgrades?.Count ?? 0;
            }
        }

        int _firstLockedIndex;
        /// <summary>
        /// One-based index of the first locked upgrade, with 0 meaning none are locked. For
        /// example, required levels 1, 5 and 10 at level 5 lock index 2, which gives 3.
        /// </summary>
        public int FirstLockedIndex
        {
            get { return _firstLockedIndex; }
            private set
            {
                SetProperty( ref _firstLockedIndex, value );
            }
        }

        string _currentUpgradeIndexText;
        public string CurrentUpgradeIndexText
        {
            get { return _currentUpgradeIndexText; }
            private set
            {
                SetProperty( ref _currentUpgradeIndexText, value );
            }
        }

        string _currentUpgradeShortDescription;
        public string CurrentUpgradeShortDescription
        {
            get { return _currentUpgradeShortDescription; }
            private set
            {
                SetProperty( ref _currentUpgradeShortDescription, value );
            }
        }

        bool _showCurrentUpgradeShortDescription;
        public bool ShowCurrentUpgradeShortDescription
        {
            get { return _showCurrentUpgradeShortDescription; }
            private set
            {
                SetProperty( ref _showCurrentUpgradeShortDescription, value );
            }
        }

        string _nextUpgradeIndexText;
        public string NextUpgradeIndexText
        {
            get { return _nextUpgradeIndexText; }
            private set
            {
                SetProperty( ref _nextUpgradeIndexText, value );
            }
        }

        string _nextUpgradeShortDescription;
        public string NextUpgradeShortDescription
        {
            get { return _nextUpgradeShortDescription; }
            private set
            {
                SetProperty( ref _nextUpgradeShortDescription, value );
            }
        }

        FormationFamilyEnum _nextUpgradeUnlocksFormationEnum;
        public FormationFamilyEnum NextUpgradeUnlocksFormationEnum
        {
            get { return _nextUpgradeUnlocksFormationEnum; }
            private set
            {
                // The name, icon and flag below are all computed from this value, so they are only
                // re-read when it actually changes.
                if( SetProperty( ref _nextUpgradeUnlocksFormationEnum, value ) )
                {
                    RaisePropertyChanged( () => NextUpgradeUnlocksFormationImageEnum );
                    RaisePropertyChanged( () => NextUpgradeUnlocksFormationName );
                    RaisePropertyChanged( () => NextUpgradeUnlocksFormation );
                }
            }
        }

        public string NextUpgradeUnlocksFormationName
        {
            get
            {
                return FormationConverter.GetFormationFamilyName( NextUpgradeUnlocksFormationEnum );
            }
        }

        public ImageEnum NextUpgradeUnlocksFormationImageEnum
        {
            get
            {
                // Always asks for the Ready status icon, whatever the player's state.
                return FormationIcons2.GetIcon( NextUpgradeUnlocksFormationEnum, FormationIconStatusEnum.Ready );
            }
        }

        /// <summary>
        /// False when no formation is tied to the next upgrade.
        /// </summary>
        public bool NextUpgradeUnlocksFormation
        {
            get { return NextUpgradeUnlocksFormationEnum != FormationFamilyEnum.None; }
        }

        public bool NextUpgradeUnlocked
        { 
            // A requirement of 0 counts as not unlocked, so after ApplyCurrentUpgrade resets it or
            // the family is complete, every purchase button is disabled. The notification is
            // raised from LevelRequiredForNextUpgrade's setter.
            get { return LevelRequiredForNextUpgrade > 0 && LevelRequiredForNextUpgrade <= AppContext.GameState.Hud.CurrentLevel; }
        }

        int _levelRequiredForNextUpgrade;
        public int LevelRequiredForNextUpgrade
        {
            get { return _levelRequiredForNextUpgrade; }
            private set
            {
                // Each of the four properties raised here reads this value, so they are refreshed
                // together whenever the requirement changes.
                if ( SetProperty( ref _levelRequiredForNextUpgrade, value ) )
                {
                    RaisePropertyChanged( () => NextUpgradeUnlocked );
                    RaisePropertyChanged( () => EnablePurchaseNextUpgradeForCoins );
                    RaisePropertyChanged( () => EnablePurchaseNextUpgradeForCubes );
                    RaisePropertyChanged( () => EnablePurchaseNextUpgradeForQredits );
                }
            }
        }


        int _qreditPriceForNextUpgrade;
        public int QreditPriceForNextUpgrade
        {
            get { return _qreditPriceForNextUpgrade; }
            private set
            {
                // The qredit-dependent properties are refreshed only when the price actually
                // changes. Otherwise UpdateQreditPurchaseState must be called directly.
                if ( SetProperty( ref _qreditPriceForNextUpgrade, value ) )
                {
                    UpdateQreditPurchaseState();
                }
            }
        }

        int _cubePriceForNextUpgrade;
        public int CubePriceForNextUpgrade
        {
            get { return _cubePriceForNextUpgrade; }
            private set
            {
                if ( SetProperty( ref _cubePriceForNextUpgrade, value ) )
                {
                    UpdateCubePurchaseState();
                }
            }
        }

        int _coinPriceForNextUpgrade;
        public int CoinPriceForNextUpgrade
        {
            get { return _coinPriceForNextUpgrade; }
            private set
            {
                if ( SetProperty( ref _coinPriceForNextUpgrade, value ) )
                {
                    UpdateCoinPurchaseState();
                }
            }
        }

        public bool EnablePurchaseNextUpgradeForCoins
        {
            get
            {
                // Needs both the level requirement and the live coin balance. For example, with
                // the level met, a price of 300 and a balance of 500, this is true.
                return NextUpgradeUnlocked && HasEnoughCoinsForNextUpgrade;
            }
        }

        public bool EnablePurchaseNextUpgradeForCubes
        {
            get
            {
                return NextUpgradeUnlocked && HasEnoughCubesForNextUpgrade;
            }
        }

        public bool EnablePurchaseNextUpgradeForQredits
        {
            get
            {
                return NextUpgradeUnlocked && HasEnoughQreditsForNextUpgrade;
            }
        }

        /// <summary>
        /// A price of 0 or Int32.MaxValue makes this false, so that currency is treated as not
        /// offered. The complete-family branch sets all three prices to 0.
        /// </summary>
        public bool CanPurchaseNextUpgradeForCoins
        {
            get
            {
                return CoinPriceForNextUpgrade > 0 && CoinPriceForNextUpgrade < Int32.MaxValue;
            }
        }

        public bool CanPurchaseNextUpgradeForCubes
        {
            get
            {
                return CubePriceForNextUpgrade > 0 && CubePriceForNextUpgrade < Int32.MaxValue;
            }
        }

        public bool CanPurchaseNextUpgradeForQredits
        {
            get
            {
                return QreditPriceForNextUpgrade > 0 && QreditPriceForNextUpgrade < Int32.MaxValue;
            }
        }

        public bool HasEnoughCoinsForNextUpgrade
        {
            get
            {
                // Compares against the HUD balance at the moment of reading. Nothing here is
                // cached, so a balance change shows up only after UpdateCoinPurchaseState raises
                // notifications.
                return CoinPriceForNextUpgrade <= AppContext.GameState.Hud.Coins;
            }
        }

        public bool HasEnoughCubesForNextUpgrade
        {
            get
            {
                return CubePriceForNextUpgrade <= AppContext.GameState.Hud.Cubes;
            }
        }

        public bool HasEnoughQreditsForNextUpgrade
        {
            get
            {
                return QreditPriceForNextUpgrade <= AppContext.GameState.Hud.Qredits;
            }
        }

        public bool ShowGetMoreCoins
        {
            get
            {
                // True only for a real price that the balance cannot cover. For example, a price
                // of 500 with a balance of 200 gives CanPurchase true and HasEnough false, so the
                // prompt shows.
                return CanPurchaseNextUpgradeForCoins && !HasEnoughCoinsForNextUpgrade;
            }
        }

        public bool ShowGetMoreCubes
        {
            get
            {
                return CanPurchaseNextUpgradeForCubes && !HasEnoughCubesForNextUpgrade;
            }
        }

        public bool ShowGetMoreQredits
        {
            get
            {
                return CanPurchaseNextUpgradeForQredits && !HasEnoughQreditsForNextUpgrade;
            }
        }

        public string CoinPriceForNextUpgradeFormatted
        {
            get
            {
                // Recomputed on each read. A string-table entry is passed as the default text, and
                // the notification comes from UpdateCoinPurchaseState.
                return NumberFormatter.FormatOrDefault( CoinPriceForNextUpgrade, 1, StringTable.GetString( 13686 ) );
            }
        }

        public string CubePriceForNextUpgradeFormatted
        {
            get
            {
                return NumberFormatter.FormatOrDefault( CubePriceForNextUpgrade, 1, StringTable.GetString( 13704 ) );
            }
        }

        public string QreditPriceForNextUpgradeFormatted
        {
            get
            {
                return NumberFormatter.FormatOrDefault( QreditPriceForNextUpgrade, 1, StringTable.GetString( 13706 ) );
            }
        }

        SkinColors _nextUpgradeTextSkinColor;
        /// <summary>
        /// ApplyCurrentUpgrade uses Secondary1 when the next upgrade can be bought, Foreground1
        /// when it is level-locked and Primary1 when the family is complete.
        /// </summary>
        public SkinColors NextUpgradeTextSkinColor
        {
            get { return _nextUpgradeTextSkinColor; }
            set
            {
                SetProperty( ref _nextUpgradeTextSkinColor, value );
            }
        }

        bool _upgradeFamilyComplete;
        /// <summary>
        /// Set true only when ApplyCurrentUpgrade finds no next upgrade.
        /// </summary>
        public bool UpgradeFamilyComplete
        {
            get { return _upgradeFamilyComplete; }
            set
            {
                SetProperty( ref _upgradeFamilyComplete, value );
            }
        }

        bool _hasNextUpgrade;
        public bool HasNextUpgrade
        {
            get { return _hasNextUpgrade; }
            set
            {
                SetProperty( ref _hasNextUpgrade, value );
            }
        }

        bool _upgradesAvailable;
        /// <summary>
        /// True when a next upgrade exists and its level requirement is met, and false when it is
        /// level-locked.
        /// </summary>
        public bool UpgradesAvailable
        {
            get { return _upgradesAvailable; }
            set
            {
                SetProperty( ref _upgradesAvailable, value );
            }
        }

        /// <summary>
        /// Raises notifications for every coin property derived from the price or the HUD balance.
        /// The price setter calls it on change, and calling it again re-reads the live balance.
        /// </summary>
        public void UpdateCoinPurchaseState()
        {
            RaisePropertyChanged( () => EnablePurchaseNextUpgradeForCoins );
            RaisePropertyChanged( () => CanPurchaseNextUpgradeForCoins );
            RaisePropertyChanged( () => HasEnoughCoinsForNextUpgrade );
            RaisePropertyChanged( () => ShowGetMoreCoins );
            RaisePropertyChanged( () => CoinPriceForNextUpgradeFormatted );
        }

        public void UpdateCubePurchaseState()
        {
            RaisePropertyChanged( () => EnablePurchaseNextUpgradeForCubes );
            RaisePropertyChanged( () => CanPurchaseNextUpgradeForCubes );
            RaisePropertyChanged( () => HasEnoughCubesForNextUpgrade );
            RaisePropertyChanged( () => ShowGetMoreCubes );
            RaisePropertyChanged( () => CubePriceForNextUpgradeFormatted );
        }

        public void UpdateQreditPurchaseState()
        {
            RaisePropertyChanged( () => EnablePurchaseNextUpgradeForQredits );
            RaisePropertyChanged( () => CanPurchaseNextUpgradeForQredits );
            RaisePropertyChanged( () => HasEnoughQreditsForNextUpgrade );
            RaisePropertyChanged( () => ShowGetMoreQredits );
            RaisePropertyChanged( () => QreditPriceForNextUpgradeFormatted );
        }

        string _helpUrl;
        public string HelpUrl
        {
            get { return _helpUrl; }
            private set { _helpUrl = value; }
        }

        /// <summary>
        /// Null until SetUpgradeContent runs. Its order is taken as the upgrade sequence by every
        /// index loop.
        /// </summary>
        List<ScopeUpgradesContentResponse> _upgrades;

        /// <summary>
        /// A null list makes the LINQ Where call throw. Every kept entry shares one family ID, so
        /// the stable OrderBy leaves the entries in the order given.
        /// </summary>
        public void SetUpgradeContent( List<ScopeUpgradesContentResponse> upgrades )
        {
            var familyId = ScopeUpgradeConverter.GetScopeUpgradeFamilyId( UpgradeFamily );
            _upgrades = upgrades.Where( c => c.UpgradeFamilyId == familyId ).OrderBy( u => u.UpgradeFamilyId ).ToList();
            // Panels are created only on the first call, and later calls reuse the existing ones.
            // A different count only breaks into an attached debugger and otherwise continues with
            // mismatched lengths.
            if( this.Panels.Count == 0 )
            {
                for( var i = 0; i < _upgrades.Count; i++ )
                    this.Panels.Add( new UpgradePanel() );
            }
            else if( this.Panels.Count != _upgrades.Count )
            {
                if ( Debugger.IsAttached )
                    Debugger.Break();
            }
            RaisePropertyChanged( () => TotalNumberOfUpgrades );
        }

        /// <summary>
        /// An upgrade is locked when its required level exceeds the level passed in. With no
        /// upgrades loaded, nothing changes, including FirstLockedIndex.
        /// </summary>
        public void UpdateLockedStates( int levelRequired )
        {
            if( _upgrades != null && _upgrades.Count > 0 )
            {
                //Loop through all upgrades, set the lock status, and save the index of
                //the first locked upgrade
                int firstLocked = 0;
                for( var i = 0; i < _upgrades.Count; i++ )
                {
                    bool locked = _upgrades[i].LevelRequired > levelRequired;
                    Panels[i].IsLocked = locked;
                    // Zero works as "not found yet" because the stored value is i + 1, so a lock
                    // at index 0 is recorded as 1.
                    if( firstLocked == 0 &&  locked )
                        firstLocked = i + 1;
                }
                FirstLockedIndex = firstLocked;
            }
        }

        /// <summary>
        /// An ID of 0 means nothing from this family is owned. A nonzero ID from another family
        /// breaks into an attached debugger and returns before any state is touched.
        /// </summary>
        public void ApplyCurrentUpgrade( int scopeUpgradeId, int levelRequired )
        {
            if ( scopeUpgradeId != 0 )
            {
                var newScopeUpgradeFamilyEnum = ScopeUpgradeConverter.GetScopeUpgradeFamilyEnum( ScopeUpgradeConverter.GetScopeUpgradeFamilyIdByScopeUpgradeId( scopeUpgradeId ) );

                if ( newScopeUpgradeFamilyEnum != UpgradeFamily )
                {
                    if ( Debugger.IsAttached )
                        Debugger.Break();
                    return;
                }
            }

            // Lock flags are refreshed here for every accepted call, including ID 0, where the
            // loop below does not run.
            UpdateLockedStates( levelRequired );

            CurrentUpgradeId = scopeUpgradeId;
            // Starts at 0 so that, when no next upgrade is found, the requirement stays 0 and
            // NextUpgradeUnlocked and the three Enable properties all become false.
            LevelRequiredForNextUpgrade = 0;

            var current = (ScopeUpgradesContentResponse)null;
            var next = (ScopeUpgradesContentResponse)null;

            // With no upgrades loaded, nothing below runs and the display properties keep their
            // earlier values.
            if( _upgrades?.Count > 0 )
            {
                if( CurrentUpgradeId == 0 )
                {
                    //They haven't bought any of this family yet.  The earliest upgrade is showing as
                    //the "next" upgrade
                    next = _upgrades[0];
                }
                else
                {
                    for( var i = 0; i < _upgrades.Count; i++ )
                    {
                        // Ownership compares IDs, so this assumes IDs increase along the list. For
                        // example, IDs 101, 102 and 103 with current ID 102 mark the first two
                        // owned, set CurrentUpgradeIndex to 2, and make 103 the next upgrade.
                        Panels[i].IsOwned = _upgrades[i].UpgradeId <= CurrentUpgradeId;
                        Panels[i].IsLocked = _upgrades[i].LevelRequired > levelRequired;

                        if( current == null )
                        {
                            if ( _upgrades[i].UpgradeId == CurrentUpgradeId )
                            {
                                current = _upgrades[i];
                                CurrentUpgradeIndex = i + 1;
                            }
                        }
                        else
                        {
                            // The entry right after the current one becomes next. If the current
                            // upgrade is last, or its ID is not in the list, next stays null and
                            // the complete branch runs.
                            if ( next == null )
                                next = _upgrades[i];
                        }
                    }
                }

                if (current != null)
                {
                    // The text joins a setting text, a string-table separator and the one-based
                    // index.
                    CurrentUpgradeIndexText = SettingsStore.Instance.Setting04Text2 + StringTable.GetString( 13788 ) + CurrentUpgradeIndex.ToString();
                    CurrentUpgradeShortDescription = ScopeUpgradeConverter.GetUpgradeShortDescription( ScopeUpgradeConverter.GetScopeUpgradeEnum( current.UpgradeId ) );
                    ShowCurrentUpgradeShortDescription = true;
                }
                else
                {
                    // Shown when nothing is owned, or when the current ID was not found in the
                    // list.
                    CurrentUpgradeIndexText = SettingsStore.Instance.Setting08Text2;
                    CurrentUpgradeShortDescription = null;
                    ShowCurrentUpgradeShortDescription = false;
                }

                if ( next != null )
                {
                    this.UpgradeFamilyComplete = false;
                    HasNextUpgrade = true;

                    // Each price setter refreshes its currency's properties on change. Setting
                    // LevelRequiredForNextUpgrade afterward refreshes the Enable properties again
                    // against the new requirement.
                    QreditPriceForNextUpgrade = next.QreditPrice;
                    CubePriceForNextUpgrade = next.CubePrice;
                    CoinPriceForNextUpgrade = next.CoinPrice;
                    NextUpgradeId = next.UpgradeId;

                    // When CurrentUpgradeId is 0, CurrentUpgradeIndex is not written in this call,
                    // so the number comes from its earlier value. On a fresh instance that gives
                    // 1.
                    NextUpgradeIndexText = SettingsStore.Instance.Setting04Text2 + StringTable.GetString( 13788 ) + ( CurrentUpgradeIndex + 1 ).ToString();
                    NextUpgradeShortDescription = ScopeUpgradeConverter.GetUpgradeShortDescription( ScopeUpgradeConverter.GetScopeUpgradeEnum( next.UpgradeId ) );
                    NextUpgradeTextSkinColor = SkinColors.Secondary1;

                    // Starts true and is overwritten to false just below when the level
                    // requirement is not met.
                    UpgradesAvailable = true;
                    LevelRequiredForNextUpgrade = next.LevelRequired;

                    //level requirement
                    if ( next.LevelRequired > levelRequired )
                    {
                        UpgradesAvailable = false;
                        // The description is replaced with a formatted message carrying the
                        // required level. Returning here skips the formation handling.
                        NextUpgradeShortDescription = string.Format( SettingsStore.Instance.Setting03Text2, LevelRequiredForNextUpgrade );
                        NextUpgradeTextSkinColor = SkinColors.Foreground1;
                        return;
                    }

                    // Only the first upgrade of a family that is not yet started can unlock a
                    // formation. Five families map to a formation, and the rest keep None.
                    if ( current == null )
                    {
                        //the first upgrade of some families unlocks a formation
                        var unlocksFormation = FormationFamilyEnum.None;
                        if ( UpgradeFamily == ScopeUpgradeFamilyEnum.Amplifier )
                            unlocksFormation = FormationFamilyEnum.Boosters;
                        else if ( UpgradeFamily == ScopeUpgradeFamilyEnum.DistortionGenerator )
                            unlocksFormation = FormationFamilyEnum.Divert;
                        else if ( UpgradeFamily == ScopeUpgradeFamilyEnum.GalvicStryke )
                            unlocksFormation = FormationFamilyEnum.Strengthen;
                        else if ( UpgradeFamily == ScopeUpgradeFamilyEnum.IonCannon )
                            unlocksFormation = FormationFamilyEnum.PlasmaBeam;
                        else if ( UpgradeFamily == ScopeUpgradeFamilyEnum.MX_Rack )
                            unlocksFormation = FormationFamilyEnum.Nanomissile;

                        if ( unlocksFormation != FormationFamilyEnum.None )
                        {
                            NextUpgradeUnlocksFormationEnum = unlocksFormation;
                            // The formation name takes the place of the normal upgrade
                            // description.
                            NextUpgradeShortDescription = FormationConverter.GetFormationFamilyName( unlocksFormation );
                        }
                    }
                    else
                    {
                        // Once any upgrade in the family is owned, the next one unlocks no
                        // formation.
                        NextUpgradeUnlocksFormationEnum = FormationFamilyEnum.None;
                    }
                }
                else
                {
                    // Zeroing the prices makes every CanPurchase and ShowGetMore property false.
                    // LevelRequiredForNextUpgrade stays 0 from the reset above, which keeps
                    // purchases disabled.
                    this.UpgradeFamilyComplete = true;
                    HasNextUpgrade = false;

                    //last level for this family
                    {
                        NextUpgradeId = 0;
                        NextUpgradeIndexText = SettingsStore.Instance.SettingText40;
                        NextUpgradeShortDescription = null;
                        QreditPriceForNextUpgrade = 0;
                        CubePriceForNextUpgrade = 0;
                        CoinPriceForNextUpgrade = 0;

                        NextUpgradeTextSkinColor = SkinColors.Primary1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the light state for one upgrade slot, filled by the owning view model by position.
    /// </summary>
    public class UpgradePanel : ObservableObject
    {
        bool _isOwned;
        public bool IsOwned
        {
            get
            {
                return _isOwned;
            }
            set
            {
                // LightColor is computed from both flags, so it is refreshed whenever either one
                // changes.
                if( SetProperty( ref _isOwned, value ) )
                    RaisePropertyChanged( () => LightColor );
            }
        }

        bool _isLocked;
        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                if( SetProperty( ref _isLocked, value ) )
                    RaisePropertyChanged( () => LightColor );
            }
        }

        /// <summary>
        /// No notification is raised for this property itself. It is read through LightColor.
        /// </summary>
        public bool IsAvailableForPurchase
        {
            get
            {
                return ( !_isOwned && !_isLocked );
            }
        }

        public SkinColors LightColor
        {
            get
            {
                // Owned takes precedence over locked. An owned upgrade above the player's level
                // still shows Primary1, an unowned unlocked one shows Secondary2, and anything
                // else shows DisabledBackground.
                if ( IsOwned )
                    return SkinColors.Primary1;
                else if ( IsAvailableForPurchase )
                    return SkinColors.Secondary2;
                else
                    return SkinColors.DisabledBackground;
            }
        }
    }
}
