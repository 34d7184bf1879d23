/*
 * Adds display logic on top of the PlayerProfileResponse data: faction tests and name, level and
 * upgrade text, an activity status label and an XP bar fraction. Its text comes from GameText,
 * ResourceLabels and SettingsStore.Instance, so those must be ready before these properties are
 * read.
 */
using System;
using App;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Resources;

namespace Zennorio.Client.Models.Svc
{
    public class PlayerProfile : PlayerProfileResponse, IProfilePicture
    {
        private int _currentLevel;

        /// <summary>
        /// Uses the same faction codes as the leaderboard: 1 for Legion, 2 for Swarm, 3 for
        /// Faceless, and anything else for no faction.
        /// </summary>
        public bool IsLegion => FactionId == 1;
        public bool IsSwarm => FactionId == 2;
        public bool IsFaceless => FactionId == 3;
        public bool IsNoFaction => !(IsLegion || IsSwarm || IsFaceless);

        public string FactionName => ResourceLabels.GetLabel(FactionId);

        public string CurrentLevelText => Level.ToString(GameText.Ui_00998);
        public bool HasPlayerImage => !string.IsNullOrEmpty(ImageUrl);
        /// <summary>
        /// The Uri constructor throws on a null, empty or relative ImageUrl, so check
        /// HasPlayerImage first.
        /// </summary>
        public Uri ProfileImageUri => new Uri(ImageUrl);

        /// <summary>
        /// ScopeUpgradePercent is a whole percent, so 75 gives 0.75.
        /// </summary>
        public double PercentUpgraded => ScopeUpgradePercent / 100d;
        public string PercentUpgradedText => ScopeUpgradePercent.ToString() + GameText.Ui_01012;
        
        public PlayerActivityStatusEnum ActiveStatusEnum => (PlayerActivityStatusEnum)ActiveStatus;

        /// <summary>
        /// The int cast lets any status value through, and unlisted values fall to the default
        /// label.
        /// </summary>
        public string ActivityStatusName
        {
            get
            {
                switch(ActiveStatusEnum)
                {
                    case PlayerActivityStatusEnum.Deceased:
                        return SettingsStore.Instance.SettingText714;
                    case PlayerActivityStatusEnum.Retired:
                        return SettingsStore.Instance.SettingText414;
                    case PlayerActivityStatusEnum.MIA:
                        return SettingsStore.Instance.SettingText394;
                    case PlayerActivityStatusEnum.OnLeave:
                        return SettingsStore.Instance.SettingText404;
                    case PlayerActivityStatusEnum.Active:
                        return SettingsStore.Instance.SettingText384;
                }

                return SettingsStore.Instance.SettingText754;
            }
        }

        /// <summary>
        /// This is kept apart from the inherited Level. IsMaxLevel reads this value, not Level, so
        /// it must be set for the max-level check to pass.
        /// </summary>
        public int CurrentLevel
        {
            get
            {
                return _currentLevel;
            }
            set
            {
                _currentLevel = value;
            }
        }
        /// <summary>
        /// Fraction of the way from MinXP to MaxXP: with 1000, 2000 and a CurrentXP of 1250 it
        /// gives 0.25. A zero span gives 0, negative results clamp to 0, and at max level the bar
        /// is full.
        /// </summary>
        public double XPBarWidth
        {
            get
            {
                if (IsMaxLevel)
                    return 1;
                
                double delta = (MaxXP - MinXP);

                double width = 0;
                if (delta > 0)
                    width =  (double)(CurrentXP - MinXP) / delta;

                return width > 0 ? width : 0;
            }
        }

        private bool IsMaxLevel => this.MinXP == this.CurrentXP && this.CurrentLevel == 100;
        public string ZoneCapturesText =>TotalZonesCaptured.ToString() +  GameText.Ui_01015 + SettingsStore.Instance.CacheEntry75Text.ToUpper();

        public string ZoneLeadsText => ZonesCurrentlyLeading.ToString() + GameText.Ui_01017 + SettingsStore.Instance.CacheEntry76Text.ToUpper();

        
    }
}
