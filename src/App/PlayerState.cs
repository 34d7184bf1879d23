/*
 * Holds the signed-in player's profile and live counters as bindable properties. Most setters go
 * through SetProperty, and when it reports a change they raise notices for the text, width and
 * image properties derived from that value. ApplyHud copies a HUD snapshot into these properties,
 * sets the bot and energy baselines and rates, and calls UpdateBots. UpdateBots projects both
 * counts from baseline plus elapsed server time times rate, capped at capacity. StartPolling hands
 * UpdateBots to a timed action, and UpdateBots calls StopPolling once both counts are capped.
 * Achievements, ranks and referral checks arrive through callbacks, and scope-request totals
 * persist between runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Interfaces;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    /// <summary>
    /// Throughout the class a true result from SetProperty is taken as "value changed" and is the
    /// only point where dependent computed properties are re-announced, so a new derived property
    /// needs a RaisePropertyChanged in the setter of each value it reads.
    /// </summary>
    public class PlayerState : DateParser, IProfilePicture, ICommunicationStatus
    {
        /// <summary>
        /// The one timed action that drives UpdateBots; it is replaced only under the conditions
        /// StartPolling checks, and StopPolling cancels whichever instance is held here.
        /// </summary>
        private IScheduledAction pollingAction;
        private bool serverTimeIsSynced;
        /// <summary>
        /// Seconds the server clock lags local UTC, as reported by the HUD; every server-time
        /// calculation subtracts it from DateTime.UtcNow.
        /// </summary>
        private double serverIsBehindBySeconds;

        /// <summary>
        /// Both baselines start at the current time, so an UpdateBots call before any ApplyHud sees
        /// roughly zero elapsed time and reports only the baseline counts.
        /// </summary>
        public PlayerState()
        {
            botBaselineTime = DateTime.UtcNow;
            energyBaselineTime = DateTime.UtcNow;
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Releases the Track registration made in the constructor; it runs only when the garbage
        /// collector finalizes the instance.
        /// </summary>
        ~PlayerState()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Creates the polling action, and a new one in place of one whose timer still runs with a
        /// StopPolling cancel pending (IsCancelled marks a running timer, IsExpired the pending
        /// cancel): that timer stops at its next tick whatever is scheduled on it. Later calls only
        /// reschedule UpdateBots, and only while the action's timer is not running.
        /// </summary>
        public void StartPolling()
        {
            var dispatcher = AppContext.Services.PropertyNotifier;
            if (dispatcher == null)
                return;

            if (pollingAction == null || (pollingAction.IsCancelled && pollingAction.IsExpired))
                pollingAction = AppContext.Services.PropertyNotifier.CreateAction(1, 0, StringTable.GetString(9799));

            if (pollingAction != null && !pollingAction.IsCancelled)
                pollingAction.Schedule(new Action(UpdateBots));
        }

        public void StopPolling()
        {
            // UpdateBots calls this once bots and energy are both at capacity; a later ApplyHud
            // calls StartPolling again, which restarts UpdateBots if the conditions in its summary
            // allow.
            AppContext.Services.PropertyNotifier.CancelAction(pollingAction);
        }

        public bool ServerTimeIsSynced { get { return serverTimeIsSynced; } set { serverTimeIsSynced = value; } }
        public double ServerIsBehindBySeconds { get { return serverIsBehindBySeconds; } set { serverIsBehindBySeconds = value; } }
        /// <summary>
        /// Local UTC shifted back by the lag, e.g. with ServerIsBehindBySeconds at 5 this returns a
        /// time five seconds earlier than DateTime.UtcNow.
        /// </summary>
        public DateTime CurrentServerTimeUtc { get { return DateTime.UtcNow.AddSeconds(-ServerIsBehindBySeconds); } }
        private int currentLevel;
        /// <summary>
        /// CurrentLevelText is derived, so it is re-announced only when the level really changes.
        /// </summary>
        public int CurrentLevel { get { return currentLevel; } set { if (SetProperty(ref currentLevel, value)) RaisePropertyChanged(() => CurrentLevelText); } }
        public string CurrentLevelText { get { return CurrentLevel.ToString(StringTable.GetString(9836)); } }

        private int minXp;
        private int maxXp;
        private int currentXp;
        /// <summary>
        /// All three values share one notification name in SetProperty, so the per-property notices
        /// for the getters and the derived bar and text are raised together below, once, if any of
        /// the three changed.
        /// </summary>
        public void SetExperience(int newCurrentXp, int newMinXp, int newMaxXp)
        {
            // The non-short-circuit | keeps every SetProperty call running even after an earlier
            // one has reported a change; with || the later fields would go unassigned.
            var isChanged = SetProperty(ref maxXp, newMaxXp, StringTable.GetString(9824));
            isChanged = SetProperty(ref minXp, newMinXp, StringTable.GetString(9824)) | isChanged;
            isChanged = SetProperty(ref currentXp, newCurrentXp, StringTable.GetString(9824)) | isChanged;
            if (!isChanged)
                return;

            RaisePropertyChanged(() => MinXP);
            RaisePropertyChanged(() => MaxXP);
            RaisePropertyChanged(() => CurrentXP);
            RaisePropertyChanged(() => XPBarWidth);
            RaisePropertyChanged(() => ProgressXPText);
        }
        public int MinXP { get { return minXp; } }
        public int MaxXP { get { return maxXp; } }
        public int CurrentXP { get { return currentXp; } }
        /// <summary>
        /// Fraction of the level's XP span already earned, e.g. min 1000, max 2000, current 1500
        /// gives 500 / 1000 = 0.5; a non-positive span or progress gives 0, and the value is
        /// floored at 0 but not capped at 1.
        /// </summary>
        public double XPBarWidth
        {
            get
            {
                if (IsMaxLevel) return 1d;
                double range = MaxXP - MinXP;
                if (range <= 0d) return 0d;
                var value = (CurrentXP - MinXP) / range;
                if (value <= 0d) return 0d;
                return value;
            }
        }
        /// <summary>
        /// Level 100 with current XP sitting exactly on the level's lower bound is what counts as
        /// the top level; the bar then shows full and the progress text switches to a settings
        /// string.
        /// </summary>
        private bool IsMaxLevel { get { return MinXP == CurrentXP && CurrentLevel == 100; } }
        public string ProgressXPText
        {
            get
            {
                if (IsMaxLevel) return SettingsStore.Instance.SettingValue66;
                // Shows the XP still needed, e.g. max 2000 and current 1500 give "NEXT UPGRADE:
                // 500".
                return string.Format("NEXT UPGRADE: {0}", MaxXP - CurrentXP);
            }
        }

        private string codename;
        public string Codename { get { return codename; } set { SetProperty(ref codename, value); } }
        private int accessType, qredits, qreditAnimation;
        private bool showQreditAnimation;

        public int AccessType
        {
            get { return accessType; }
            set { accessType = value; }
        }
        /// <summary>
        /// Reads bit value 4 of the access type on the game state's Hud object, not the AccessType
        /// stored on this instance.
        /// </summary>
        public bool IsTester { get { return (AppContext.GameState.Hud.AccessType & 4) > 0; } }

        public int Qredits
        {
            get { return qredits; }
            set { if (SetProperty(ref qredits, value)) RaisePropertyChanged(() => QreditsText); }
        }
        public string QreditsText { get { return NumberFormatter.FormatOrDefault(Qredits, 1, StringTable.GetString(9860)); } }

        public int QreditAnimation
        {
            get { return qreditAnimation; }
            set { if (SetProperty(ref qreditAnimation, value)) RaisePropertyChanged(() => QreditAnimationText); }
        }
        public string QreditAnimationText { get { return NumberFormatter.FormatOrDefault(QreditAnimation, 1, StringTable.GetString(9878)); } }

        public bool ShowQreditAnimation { get { return showQreditAnimation; } set { SetProperty(ref showQreditAnimation, value); } }

        private async Task AnimateQreditsAsync(int targetQredits)
        {
            int delta = targetQredits - animatedQreditsBase;
            int displayed = animatedQreditsBase;
            animatedQreditsBase = targetQredits;

            if (delta <= 0)
                return;

            var step = delta / 150;
            if (step < 1)
                step = 1;

            ShowQreditAnimation = true;
            await Task.Delay(2000);

            while (delta > 0)
            {
                if (delta < 100 && delta > 10)
                    step = 10;
                else if (delta < 10)
                    step = delta;

                QreditAnimation = delta;
                delta -= step;

                //display the next chunk
                displayed += step;
                Qredits = displayed;

                await Task.Delay(20);
            }

            Qredits = targetQredits;
            QreditAnimation = 0; //reset to normal
            await Task.Delay(500);
            ShowQreditAnimation = false;
        }

        private int animatedQreditsBase, coins, cubes;

        public int Coins
        {
            get { return coins; }
            set { if (SetProperty(ref coins, value)) RaisePropertyChanged(() => CoinsText); }
        }
        public string CoinsText { get { return NumberFormatter.FormatOrDefault(Coins, 1, StringTable.GetString(9906)); } }

        public int Cubes
        {
            get { return cubes; }
            set { if (SetProperty(ref cubes, value)) RaisePropertyChanged(() => CubesText); }
        }
        public string CubesText { get { return NumberFormatter.FormatOrDefault(Cubes, 1, StringTable.GetString(9930)); } }


        /// <summary>
        /// Recomputes bot and energy counts from their baselines: count = round(elapsed server
        /// seconds × rate) + baseline count, capped at capacity. Only changed values are assigned,
        /// so notices fire only on real changes. Polling stops once both caps are hit, and a
        /// created launch receives the current counts after each pass.
        /// </summary>
        public void UpdateBots()
        {
            var botsAtMax = false;
            var energyAtMax = false;

            //calculate bot count
            var nowUtcTime = DateTime.UtcNow;
            // Elapsed time uses server time, so the lag offset is subtracted before taking the
            // difference from the baseline set by ApplyHud.
            var elapsedSinceLastDeploy = nowUtcTime.AddSeconds(-ServerIsBehindBySeconds) - BotBaselineTime;
            // Example: baseline 100 bots, rate 0.5 per second, 60 seconds elapsed gives
            // Convert.ToInt32(30.0) + 100 = 130; Convert.ToInt32 rounds to nearest, with halves
            // going to the even integer.
            var botCount = Convert.ToInt32(elapsedSinceLastDeploy.TotalSeconds * BotsPerSecond) + BotBaselineCount;

            // With a capacity of 120 the 130 above is cut to 120 and marked as capped, which is
            // one of the two conditions for stopping polling.
            if (botCount > MaxBotCount)
            {
                botCount = MaxBotCount;
                botsAtMax = true;
            }

            if (botCount != CurrentBotCount)
                CurrentBotCount = botCount;

            //check for Energy Replenish
            nowUtcTime = DateTime.UtcNow;
            elapsedSinceLastDeploy = nowUtcTime.AddSeconds(-ServerIsBehindBySeconds) - EnergyBaselineTime;
            var energyCount = Convert.ToInt32(elapsedSinceLastDeploy.TotalSeconds * EnergyPerSecond) + EnergyBaselineCount;

            if (energyCount > MaxEnergyCount)
            {
                energyCount = MaxEnergyCount;
                energyAtMax = true;
            }

            if (energyCount != CurrentEnergyCount)
                CurrentEnergyCount = energyCount;

            // Both must be capped; if only one is, polling continues so the other keeps rising.
            if (botsAtMax && energyAtMax)
                StopPolling();

            // Pushes the fresh counts into the new launch, passing true as its third argument,
            // whenever a new launch exists, even when neither count changed on this pass.
            if (AppContext.GameState.IsNewLaunchCreated)
                AppContext.GameState.NewLaunch.UpdatePlayerStoredValues(CurrentBotCount, CurrentEnergyCount, true);
        }

        /// <summary>
        /// Public field backing BotsPerSecond; assigning it directly bypasses SetProperty and
        /// raises no notice.
        /// </summary>
        public double BotRate;
        private int botBaselineCount;
        private DateTime botBaselineTime;
        private int currentBotCount;
        private string botText;
        private int maxBotCount;
        private int energyBaselineCount;
        private DateTime energyBaselineTime;
        private int currentEnergyCount;
        private int maxEnergyCount;
        public double EnergyRate;
        private double heatLevel;
        private string energyText;

        public double BotsPerSecond { get { return BotRate; } set { SetProperty(ref BotRate, value); } }
        public int BotBaselineCount { get { return botBaselineCount; } set { SetProperty(ref botBaselineCount, value); } }
        public DateTime BotBaselineTime { get { return botBaselineTime; } set { SetProperty(ref botBaselineTime, value); } }
        /// <summary>
        /// The setter is private, so counts change only through UpdateBots; each real change
        /// rebuilds BotText and re-announces BotBarWidth.
        /// </summary>
        public int CurrentBotCount
        {
            get { return currentBotCount; }
            private set
            {
                if (SetProperty(ref currentBotCount, value))
                {
                    // The text is "current/max" and picks up MaxBotCount only here, so a capacity
                    // change alone does not refresh it until the count next changes.
                    BotText = NumberFormatter.FormatOrDefault(value, 1, StringTable.GetString(9997)) + "/" + NumberFormatter.FormatOrDefault(MaxBotCount, 1, StringTable.GetString(9997));
                    RaisePropertyChanged(() => BotBarWidth);
                }
            }
        }
        public string BotText { get { return botText; } set { SetProperty(ref botText, value); } }
        /// <summary>
        /// Changing capacity raises only its own notice; BotText and BotBarWidth follow on the next
        /// count change.
        /// </summary>
        public int MaxBotCount { get { return maxBotCount; } set { SetProperty(ref maxBotCount, value); } }
        /// <summary>
        /// Fill fraction for the bot bar, e.g. 60 of 120 gives 0.5; a capacity of zero or less
        /// gives 0, avoiding a division by zero.
        /// </summary>
        public double BotBarWidth { get { if (MaxBotCount <= 0) return 0d; var value = (double)CurrentBotCount / (double)MaxBotCount; if (value <= 0d) return 0d; return value; } }
        public int EnergyBaselineCount { get { return energyBaselineCount; } set { SetProperty(ref energyBaselineCount, value); } }
        public DateTime EnergyBaselineTime { get { return energyBaselineTime; } set { SetProperty(ref energyBaselineTime, value); } }
        /// <summary>
        /// Same pattern as CurrentBotCount: private setter, and each real change rebuilds
        /// EnergyText and re-announces EnergyBarWidth.
        /// </summary>
        public int CurrentEnergyCount
        {
            get { return currentEnergyCount; }
            private set
            {
                if (SetProperty(ref currentEnergyCount, value))
                {
                    EnergyText = NumberFormatter.FormatOrDefault(CurrentEnergyCount, 1, StringTable.GetString(10065)) + "/" + NumberFormatter.FormatOrDefault(MaxEnergyCount, 1, StringTable.GetString(10065));
                    RaisePropertyChanged(() => EnergyBarWidth);
                }
            }
        }
        public int MaxEnergyCount { get { return maxEnergyCount; } set { SetProperty(ref maxEnergyCount, value); } }
        public double EnergyPerSecond { get { return EnergyRate; } set { SetProperty(ref EnergyRate, value); } }
        /// <summary>
        /// ApplyHud clamps the value to 0..1 before it arrives here; each real change re-announces
        /// the four heat-derived properties.
        /// </summary>
        public double HeatLevel
        {
            get { return heatLevel; }
            set
            {
                if (SetProperty(ref heatLevel, value))
                {
                    RaisePropertyChanged(() => HeatText);
                    RaisePropertyChanged(() => HeatOpacity);
                    RaisePropertyChanged(() => OverheatBorderEnum);
                    RaisePropertyChanged(() => OverheatCircleEnum);
                }
            }
        }
        /// <summary>
        /// Strict thresholds pick the label band, e.g. 0.85 falls in the second band and exactly
        /// 0.9 does too; 0.2 or less gives the last label.
        /// </summary>
        public string HeatText
        {
            get
            {
                if (HeatLevel > 0.9d) return SettingsStore.Instance.Setting28Text3.ToUpper();
                if (HeatLevel > 0.8d) return SettingsStore.Instance.Setting31Text3.ToUpper();
                if (HeatLevel > 0.6d) return SettingsStore.Instance.SettingText743.ToUpper();
                if (HeatLevel > 0.4d) return SettingsStore.Instance.Setting32Text3.ToUpper();
                if (HeatLevel > 0.2d) return SettingsStore.Instance.SettingText783.ToUpper();

                return SettingsStore.Instance.SettingText733.ToUpper();
            }
        }
        /// <summary>
        /// Steps opacity in 0.1 heat bands above 0.5, e.g. 0.75 gives 0.6 and 0.5 or below gives 0.
        /// </summary>
        public double HeatOpacity
        {
            get
            {
                if (HeatLevel > 0.9d) return 1d;
                if (HeatLevel > 0.8d) return 0.8d;
                if (HeatLevel > 0.7d) return 0.6d;
                if (HeatLevel > 0.6d) return 0.4d;
                if (HeatLevel > 0.5d) return 0.2d;

                return 0d;
            }
        }
        /// <summary>
        /// Same split as the circle image: above 0.9 hot, above 0.5 warm, so exactly 0.5 is still
        /// cool.
        /// </summary>
        public ImageEnum OverheatBorderEnum
        {
            get
            {
                if (HeatLevel > 0.9d) return ImageEnum.IMG_BORDER_HOT;
                if (HeatLevel > 0.5d) return ImageEnum.IMG_BORDER_WARM;
                return ImageEnum.IMG_BORDER_COOL;
            }
        }
        public ImageEnum OverheatCircleEnum
        {
            get
            {
                if (HeatLevel > 0.9d) return ImageEnum.IMG_CIRCLE_HOT;
                if (HeatLevel > 0.5d) return ImageEnum.IMG_CIRCLE_WARM;
                return ImageEnum.IMG_CIRCLE_COOL;
            }
        }
        public double EnergyBarWidth
        {
            get
            {
                if (MaxEnergyCount <= 0) return 0d;
                var value = (double)CurrentEnergyCount / (double)MaxEnergyCount;
                if (value <= 0d) return 0d;
                return value;
            }
        }
        public string EnergyText { get { return energyText; } set { SetProperty(ref energyText, value); } }

        public int FactionCode;
        public int ScopeRank;
        public int ScopeTierValue;
        /// <summary>
        /// Faction codes 1, 2 and 3 map to the three flags below; each real change re-announces
        /// those flags, while IsNoFaction and FactionName get no notice of their own.
        /// </summary>
        public int FactionId
        { get { return FactionCode; } set { if (SetProperty(ref FactionCode, value)) { RaisePropertyChanged(() => IsLegion); RaisePropertyChanged(() => IsSwarm); RaisePropertyChanged(() => IsFaceless); } } }
        public int ScopeLevel { get { return ScopeRank; } set { SetProperty(ref ScopeRank, value); } }
        public int ScopeTier { get { return ScopeTierValue; } set { SetProperty(ref ScopeTierValue, value); } }
        public bool IsLegion { get { return FactionId == 1; } }
        public bool IsSwarm { get { return FactionId == 2; } }
        public bool IsFaceless { get { return FactionId == 3; } }
        /// <summary>
        /// True for any code other than 1, 2 or 3, including 0 and negative values.
        /// </summary>
        public bool IsNoFaction { get { return (!IsLegion && !IsSwarm && !IsFaceless); } }


        private string email, rankName;
        private int experience;
        private bool isInfected;
        private DateTime infectedUntilUtc;
        public string Email { get { return email; } set { SetProperty(ref email, value); } }
        public int Experience { get { return experience; } set { SetProperty(ref experience, value); } }
        public string RankName { get { return rankName; } set { SetProperty(ref rankName, value); } }
        public bool IsInfected { get { return isInfected; } set { SetProperty(ref isInfected, value); } }
        public DateTime InfectedUntilUtc { get { return infectedUntilUtc; } set { SetProperty(ref infectedUntilUtc, value); } }
        public string FactionName
        {
            get
            {
                // The label is looked up by the faction code itself on every read.
                return ResourceLabels.GetLabel(FactionId);
            }
        }
        private string imageUrl;
        public string ImageUrl { get { return imageUrl; } set { SetProperty(ref imageUrl, value); } }

        public bool HasPlayerImage => !string.IsNullOrEmpty(ImageUrl);

        private int totalZonesCaptured;
        private int zonesCurrentlyLeading;
        public int TotalZonesCaptured { get { return totalZonesCaptured; } set { SetProperty(ref totalZonesCaptured, value); } }
        /// <summary>
        /// Count followed by an upper-cased settings label, e.g. 12 and the label give "12 " plus
        /// that label.
        /// </summary>
        public string TotalZonesCapturedText { get { return TotalZonesCaptured + " " + SettingsStore.Instance.CacheEntry75Text.ToUpper(); } }
        public int ZonesCurrentlyLeading { get { return zonesCurrentlyLeading; } set { SetProperty(ref zonesCurrentlyLeading, value); } }

        private string gender, birthDate;
        private int playerId;
        private bool isAdmin, isSpy, isDoubleAgent, isRougeAgent;
        public int RankPointsTotal;

        public string Gender { get { return gender; } set { SetProperty(ref gender, value); } }
        public string BirthDate { get { return birthDate; } set { SetProperty(ref birthDate, value); } }
        public int PlayerId { get { return playerId; } set { SetProperty(ref playerId, value); } }

        public bool IsAdmin { get { return isAdmin; } set { SetProperty(ref isAdmin, value); } }
        public bool IsSpy { get { return isSpy; } set { SetProperty(ref isSpy, value); } }
        public bool IsDoubleAgent { get { return isDoubleAgent; } set { SetProperty(ref isDoubleAgent, value); } }
        public bool IsRougeAgent { get { return isRougeAgent; } set { SetProperty(ref isRougeAgent, value); } }
        public int RankPoints { get { return RankPointsTotal; } set { SetProperty(ref RankPointsTotal, value); } }
        public string RankPointsText { get { return SettingsStore.Instance.Text127 + " " + RankPoints; } }

        private bool lastWeekIsGoldStatus, thisWeekIsGoldStatus, atlantisIsGoldStatus;
        public bool LastWeekIsGoldStatus { get { return lastWeekIsGoldStatus; } set { SetProperty(ref lastWeekIsGoldStatus, value); } }
        public bool ThisWeekIsGoldStatus { get { return thisWeekIsGoldStatus; } set { SetProperty(ref thisWeekIsGoldStatus, value); } }
        public bool AtlantisIsGoldStatus { get { return atlantisIsGoldStatus; } set { SetProperty(ref atlantisIsGoldStatus, value); } }

        private bool showElite;
        public bool ShowElite { get { return showElite; } set { SetProperty(ref showElite, value); } }

        private string createdOnUtc;
        public string CreatedOnUTC { get { return createdOnUtc; } set { SetProperty(ref createdOnUtc, value); } }

        private int homeZoneId, facebookUserId;
        public int HomeZoneId { get { return homeZoneId; } set { SetProperty(ref homeZoneId, value); } }
        public int FacebookUserId { get { return facebookUserId; } set { SetProperty(ref facebookUserId, value); } }

        private string facebookAuthorizationCode;
        public string FacebookAuthorizationCode { get { return facebookAuthorizationCode; } set { SetProperty(ref facebookAuthorizationCode, value); } }

        private string referralCode;
        /// <summary>
        /// Setting a code re-announces the two properties that read it: EditReferralCode switches
        /// from the draft to this value and ShowEnterRecruiter turns false.
        /// </summary>
        public string ReferralCode { get { return referralCode; } set { if (SetProperty(ref referralCode, value)) { RaisePropertyChanged(() => EditReferralCode); RaisePropertyChanged(() => ShowEnterRecruiter); } } }


        private bool mustShowAds;
        public bool MustShowAds { get { return mustShowAds; } set { SetProperty(ref mustShowAds, value); } }
        private string mustShowAdsMessage;
        public string MustShowAdsMessage { get { return mustShowAdsMessage; } set { SetProperty(ref mustShowAdsMessage, value); } }

        private int scopeUpgradePercent;
        public int ScopeUpgradePercent { get { return scopeUpgradePercent; } set { SetProperty(ref scopeUpgradePercent, value); } }

        /// <summary>
        /// Built from the API host and the codename, e.g. codename ABC gives the host followed by
        /// "ABC_QR.png".
        /// </summary>
        public string QRCodeImageURL { get { return ApiClientBase.CurrentHost + $"{Codename}_QR.png"; } }

        private int deployCountTodayUtc, weekKillCount;
        /// <summary>
        /// Each real change re-announces the formatted text, which is the only derived property of
        /// this count.
        /// </summary>
        public int DeployCountTodayUtc { get { return deployCountTodayUtc; } set { if (SetProperty(ref deployCountTodayUtc, value)) RaisePropertyChanged(() => DeployCountTodayUtcText); } }
        public string DeployCountTodayUtcText { get { return NumberFormatter.FormatOrDefault(DeployCountTodayUtc, 3, StringTable.GetString(9571)); } }

        /// <summary>
        /// A change re-announces all four properties computed from the weekly kill count.
        /// </summary>
        public int WeekKillCount { get { return weekKillCount; } set { if (SetProperty(ref weekKillCount, value)) { RaisePropertyChanged(() => WeekKillCountText); RaisePropertyChanged(() => WeekKillCountBorderEnum); RaisePropertyChanged(() => CurrentGoldStatusCount); RaisePropertyChanged(() => GoldStatusPercent); } }
        }
        public string WeekKillCountText { get { return NumberFormatter.FormatOrDefault(WeekKillCount, 1, StringTable.GetString(9587)); } }
        public ImageEnum WeekKillCountBorderEnum
        {
            get
            {
                // Gold applies only above one million, so exactly 1,000,000 still shows the cool
                // border.
                if (WeekKillCount > 1000000) return ImageEnum.IMG_BORDER_GOLD;
                return ImageEnum.IMG_BORDER_COOL;
            }
        }

        public int CurrentGoldStatusCount => WeekKillCount;

        /// <summary>
        /// Progress toward the one-million mark, e.g. 250,000 kills gives 0.25; it is not capped at
        /// 1.
        /// </summary>
        public double GoldStatusPercent => WeekKillCount/1000000d;

        private int lastWeekKillCount;
        public int LastWeekKillCount { get { return lastWeekKillCount; } set { if (SetProperty(ref lastWeekKillCount, value)) { RaisePropertyChanged(() => LastWeekKillCountText); RaisePropertyChanged(() => LastWeekKillCountBorderEnum); } } }
        public string LastWeekKillCountText { get { return NumberFormatter.FormatOrDefault(LastWeekKillCount, 1, StringTable.GetString(9607)); } }
        public ImageEnum LastWeekKillCountBorderEnum
        {
            get
            {
                // Same strict one-million threshold as the weekly border.
                if (LastWeekKillCount > 1000000) return ImageEnum.IMG_BORDER_GOLD;
                return ImageEnum.IMG_BORDER_COOL;
            }
        }

        private int atlantisKillCount;
        public int AtlantisKillCount { get { return atlantisKillCount; } set { if (SetProperty(ref atlantisKillCount, value)) { RaisePropertyChanged(() => AtlantisKillCountText); RaisePropertyChanged(() => AtlantisKillCountBorderEnum); } } }
        public string AtlantisKillCountText { get { return NumberFormatter.FormatOrDefault(AtlantisKillCount, 1, StringTable.GetString(9643)); } }
        public ImageEnum AtlantisKillCountBorderEnum
        {
            get
            {
                // Same strict one-million threshold as the weekly border.
                if (AtlantisKillCount > 1000000) return ImageEnum.IMG_BORDER_GOLD;
                return ImageEnum.IMG_BORDER_COOL;
            }
        }

        private bool loadingRanksOrAchievements;
        public bool LoadingRanksOrAchievements { get { return loadingRanksOrAchievements; } set { SetProperty(ref loadingRanksOrAchievements, value); } }

        private DateTime achievementsLastUpdatedUtc;
        public DateTime AchievementsLastUpdatedUtc { get { return achievementsLastUpdatedUtc; } set { SetProperty(ref achievementsLastUpdatedUtc, value); } }

        /// <summary>
        /// Counts awarded items and pads to two digits, e.g. 7 gives "07" while 123 stays "123".
        /// </summary>
        public string CompletedAchievementsString { get { return Achievements.Where(a => a.IsAwarded).Count().ToString("00"); } }


        private ObservableCollection<Achievement> achievements = new ObservableCollection<Achievement>();
        public ObservableCollection<Achievement> Achievements { get { return achievements; } }
        /// <summary>
        /// Nothing is requested until a positive player id is known; the loading flag stays set
        /// until the handler runs.
        /// </summary>
        public void LoadAchievements()
        {
            if (PlayerId > 0)
            {
                LoadingRanksOrAchievements = true;
                AppContext.Api.LeaderboardClient.GetAchievements(PlayerId, new ResultCallback<AchievementsResponse>(AchievementsAsyncHandler));
            }
        }


        /// <summary>
        /// Clears the loading flag and replaces the whole list with the response's items; unlike
        /// the ranks handler it does not check a success flag or player id before doing so.
        /// </summary>
        private void AchievementsAsyncHandler(AchievementsResponse response)
        {
            LoadingRanksOrAchievements = false;

            Achievements.Clear();

            foreach (var achievement in response.AchievementList)
                Achievements.Add(achievement);

            AchievementsLastUpdatedUtc = DateTime.UtcNow;
        }


        /// <summary>
        /// Counts earned ranks with the same two-digit padding as the achievements count.
        /// </summary>
        public string RankPointsString { get { return PlayerRanks.Where(a => a.IsEarned).Count().ToString("00"); } }


        private DateTime ranksLastUpdatedUtc;
        public DateTime RanksLastUpdatedUtc { get { return ranksLastUpdatedUtc; } set { SetProperty(ref ranksLastUpdatedUtc, value); } }

        private ObservableCollection<PlayerRank> playerRanks = new ObservableCollection<PlayerRank>();
        public ObservableCollection<PlayerRank> PlayerRanks { get { return playerRanks; } }


        /// <summary>
        /// Shares the loading flag with achievements, so whichever response arrives first clears it
        /// for both.
        /// </summary>
        public void LoadRanks()
        {
            if (PlayerId > 0)
            {
                LoadingRanksOrAchievements = true;
                AppContext.Api.LeaderboardClient.GetPlayerRanks(PlayerId, new ResultCallback<PlayerRanksResponse>(PlayerRanksAsyncHandler));
            }
        }


        private void PlayerRanksAsyncHandler(PlayerRanksResponse response)
        {
            LoadingRanksOrAchievements = false;

            // Only a successful response for the current player replaces the list, so a late reply
            // for a previous player id is ignored.
            if (response.Success && response.PlayerId == PlayerId)
            {
                PlayerRanks.Clear();

                foreach (var playerRank in response.Ranks)
                    PlayerRanks.Add(playerRank);

                RanksLastUpdatedUtc = DateTime.UtcNow;
            }

            // Response statuses are shown whether or not the list was replaced.
            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }


        public DateTime? SubscriptionEndDateUtc { get; set; }
        /// <summary>
        /// A null end date counts as DateTime.MinValue, so the player is a subscriber only when a
        /// date exists and lies after current server time.
        /// </summary>
        public bool IsSubscriber { get { return (SubscriptionEndDateUtc ?? DateTime.MinValue) > CurrentServerTimeUtc; } }


        private bool qreditsWillBeAnimated;
        public bool QreditsWillBeAnimated { get { return qreditsWillBeAnimated; } set { SetProperty(ref qreditsWillBeAnimated, value); } }


        /// <summary>
        /// Copies a HUD snapshot into this object and recomputes derived state. A null snapshot or
        /// one without a codename clears IsAuthenticated; this method never sets it to true.
        /// </summary>
        public void ApplyHud(IHud value)
        {
            // Polling is started before any values are copied, so UpdateBots may also run from the
            // timer with whatever baselines are current.
            StartPolling();

            if (value != null)
            {
                // Cut-off one month before now, used below to cap how far back the bot and energy
                // baselines may reach.
                var lastPositiveLevelXpTime = DateTime.UtcNow.AddMonths(-1);

                PlayerId = value.PlayerId;
                AccessType = value.AccessType;
                Codename = value.Codename;
                RankName = value.RankName;
                RankPoints = value.RankPoints;
                ReferralCode = value.ReferralCode;
                CurrentLevel = value.Level;
                FactionId = value.FactionId;
                SetExperience(value.Experience, value.LevelXpLowerBound, value.LevelXpUpperBound);

                // While a qredit animation is pending the incoming total is left for that
                // animation to apply.
                if (!QreditsWillBeAnimated)
                    Qredits = value.Qredits;

                Cubes = value.Cubes;
                Coins = value.Coins;

                // On the first HUD after start the location service may accept one older fix, and
                // the synced flag keeps this from repeating.
                if (ServerTimeIsSynced == false)
                {
                    AppContext.Services.Location.AcceptOlderFixOnce = true;
                    ServerTimeIsSynced = true;
                }

                // Stored before UpdateBots runs so that its elapsed-time calculation uses this
                // snapshot's offset.
                ServerIsBehindBySeconds = value.ServerIsBehindBySeconds;
                LastWeekIsGoldStatus = value.LastWeekIsGoldStatus;
                ThisWeekIsGoldStatus = value.ThisWeekIsGoldStatus;
                AtlantisIsGoldStatus = value.AtlantisIsGoldStatus;
                ZonesCurrentlyLeading = value.ZonesCurrentlyLeading;
                TotalZonesCaptured = value.TotalZonesCaptured;
                DeployCountTodayUtc = value.DeployCountTodayUtc;
                WeekKillCount = value.WeekKillCount;
                LastWeekKillCount = value.LastWeekKillCount;
                AtlantisKillCount = value.AtlantisKillCount;
                MaxBotCount = value.BotCapacity;

                // A last deploy older than a month is replaced by the one-month cut-off, which
                // limits elapsed time, e.g. a deploy three months back is treated as one month
                // back.
                if (value.LastDeployTimeAsUtcDateTime < lastPositiveLevelXpTime)
                    BotBaselineTime = lastPositiveLevelXpTime;
                else
                    BotBaselineTime = value.LastDeployTimeAsUtcDateTime;

                BotBaselineCount = value.BotCountAfterLastDeployment;
                // A negative rate is reported and replaced with 0, so the projected count stays at
                // its baseline rather than falling.
                if (value.BotsPerSecond < 0.0m)
                {
                    AppContext.Services.Errors.ReportError(StringTable.GetString(14851), null);
                    BotsPerSecond = 0d;
                }
                else
                    BotsPerSecond = Convert.ToDouble(value.BotsPerSecond);

                MaxEnergyCount = value.EnergyCapacity;
                if (value.LastDeployTimeAsUtcDateTime < lastPositiveLevelXpTime)
                    EnergyBaselineTime = lastPositiveLevelXpTime;
                else
                    EnergyBaselineTime = value.LastDeployTimeAsUtcDateTime;
                EnergyBaselineCount = value.EnergyCountAfterLastDeployment;
                if (value.EnergyPerSecond < 0.0m)
                {
                    AppContext.Services.Errors.ReportError(StringTable.GetString(14869), null);
                    EnergyPerSecond = 0d;
                }
                else
                    EnergyPerSecond = Convert.ToDouble(value.EnergyPerSecond);

                // Heat is clamped to the 0..1 range the heat text, opacity and image thresholds
                // expect, e.g. 1.3 becomes 1 and -0.2 becomes 0.
                if (value.HeatLevel < 0.0m)
                    HeatLevel = 0d;
                else if (value.HeatLevel > 1.0m)
                    HeatLevel = 1d;
                else
                    HeatLevel = Convert.ToDouble(value.HeatLevel);

                InfectedUntilUtc = value.InfectedUntilAsUtcDateTime;

                // Compared against server time computed from this snapshot's own offset.
                IsInfected = (DateTime.UtcNow.AddSeconds(-value.ServerIsBehindBySeconds) < value.InfectedUntilAsUtcDateTime);

                ImageUrl = value.ImageUrl;

                // Recomputes bot and energy counts right away from the new baselines, rates and
                // capacities.
                UpdateBots();

                // DateTime.MinValue means the scope totals have not been loaded yet, so the stored
                // reset time and request count are read once per instance.
                if (lastScopeResetUtc == DateTime.MinValue)
                {
                    long storedResetSeconds = 0L;
                    AppContext.Services.Persistence.ReadTotals(ref storedResetSeconds, ref scopeRequestCount);
                    lastScopeResetUtc = DateTimeHelper.FromUnixSeconds(storedResetSeconds);
                    // A stored reset time in the future is discarded and set back to MinValue.
                    if (lastScopeResetUtc > DateTime.UtcNow)
                        lastScopeResetUtc = DateTime.MinValue;
                }

                SubscriptionEndDateUtc = value.SubscriptionExpiresUtcDateTime;
            }

            // Runs for null snapshots too, since it sits outside the null check.
            if (value == null || string.IsNullOrEmpty(value.Codename))
                IsAuthenticated = false;
        }


        private bool isAuthenticated;
        public bool IsAuthenticated { get { return isAuthenticated; } set { SetProperty(ref isAuthenticated, value); } }

        private DateTime lastLoginDateUtc;
        public DateTime LastLoginDateUtc { get { return lastLoginDateUtc; } set { SetProperty(ref lastLoginDateUtc, value); } }

        public bool IsLoggingIn {get; set;}

        public bool MemoryUnlocked { get; set; }

        public bool DiagnosticsUnlocked { get; set; }

        /// <summary>
        /// True only when a stored harvest stamp parses to a time more than a day before the
        /// current local time; a missing or unparseable stamp falls back to now and gives false.
        /// </summary>
        public bool ReadyToHarvestForts
        {
            get {
                var lastHarvestUtc = DateTime.UtcNow;
                var storedHarvest = AppContext.Services.Profile.Settings.LastHarvestUtcStructured;
                if (!string.IsNullOrEmpty(storedHarvest))
                    lastHarvestUtc = DateTimeHelper.ParseExactOrNull(storedHarvest) ?? DateTime.UtcNow;
                return lastHarvestUtc < DateTime.Now.AddDays(-1d);
            }
        }
        
        /// <summary>
        /// The property above is computed on each read with no backing field, so callers raise its
        /// notice through this method when it may have changed.
        /// </summary>
        public void NotifyReadyToHarvest()
        {
            RaisePropertyChanged(() => ReadyToHarvestForts);
        }


        public string ReferralCodeDraft;
        /// <summary>
        /// Returns the confirmed code once one exists, otherwise the draft the player is typing.
        /// </summary>
        public string EditReferralCode
        {
            get
            {
                if (!string.IsNullOrEmpty(ReferralCode))
                    return ReferralCode;
                else
                    return ReferralCodeDraft;
            }
            // Writes only the draft, so once ReferralCode is set, edits no longer change what the
            // getter returns.
            set { SetProperty(ref ReferralCodeDraft, value); }
        }

        /// <summary>
        /// The recruiter entry shows only while no referral code has been confirmed.
        /// </summary>
        public bool ShowEnterRecruiter { get { return string.IsNullOrEmpty(ReferralCode); } }

        private DateTime lastReferralRequestUtc;
        public DateTime LastReferralRequestUtc { get { return lastReferralRequestUtc; } set { SetProperty(ref lastReferralRequestUtc, value); } }
        /// <summary>
        /// First step of a two-call chain: verify the entered code, then the handler submits it.
        /// </summary>
        public void VerifyReferralCode()
        {
            AppContext.Api.ProfileClient.VerifyReferralCode(EditReferralCode, new ResultCallback<ReferralVerificationResponse>(ReferralVerificationAsyncHandler));
        }

        /// <summary>
        /// On success the same code is submitted; on failure only the request time is stamped.
        /// Statuses are shown in both cases.
        /// </summary>
        private void ReferralVerificationAsyncHandler(ReferralVerificationResponse response)
        {
            if (response.Success)
                AppContext.Api.ProfileClient.SubmitReferralCheck(EditReferralCode, new ResultCallback<ResponseBase>(ReferralCompletionAsyncHandler));
            else
                LastReferralRequestUtc = DateTime.UtcNow;

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }

        /// <summary>
        /// On success the draft becomes the confirmed ReferralCode, which flips EditReferralCode
        /// and ShowEnterRecruiter through its setter; the request time is stamped either way.
        /// </summary>
        private void ReferralCompletionAsyncHandler(ResponseBase response)
        {
            if (response.Success)
                ReferralCode = EditReferralCode;

            LastReferralRequestUtc = DateTime.UtcNow;

            AppContext.GameState.Overlay.DisplayResults(response.ResponseStatuses);
        }

        private DateTime lastScopeResetUtc;
        private int scopeRequestCount;
        private DateTime runStartUtc;
        private DateTime? activeSegmentStartUtc;
        private TimeSpan activeExecutionTime;

        /// <summary>
        /// Counts a scope request and decides whether a reset is due. Below level 10 nothing is
        /// counted or stored. Levels 10 to 24 count and persist but never reset. Above 24 a reset
        /// needs heat over 0.5, or any heat with more than 15 requests, plus one of the three
        /// conditions below. A reset zeroes the count now and schedules ResetScope after the given
        /// delay.
        /// </summary>
        internal bool CheckScopeRefresh(int delay)
        {
            var shouldReset = false;

            if (CurrentLevel < 10)
                return false;

            scopeRequestCount++;
            TraceWriter.WriteTrace(ProgramTraceType.HUD, "AAR REQUEST COUNT: " + scopeRequestCount);

            if (CurrentLevel > 24)
            {
                var nowUtc = DateTime.UtcNow;
                // The two dates differ only in the last two minutes before UTC midnight, so no
                // reset is chosen during that window.
                if (nowUtc.Day == DateTime.UtcNow.AddMinutes(2d).Day
                    && (HeatLevel > 0.5 || (HeatLevel > 0d && scopeRequestCount > 15)))
                {
                    // Example: count 61 resets at once; count 25 with 800 bots and the last reset
                    // 90 minutes ago resets; count 30 with 5000 bots resets only once more than
                    // 180 minutes have passed since the last reset.
                    if (scopeRequestCount > 60)
                        shouldReset = true;
                    else if (CurrentBotCount < 1000 && scopeRequestCount > 20 && (DateTime.UtcNow - LastScopeResetUtc).TotalMinutes > 60d)
                        shouldReset = true;
                    else if ((DateTime.UtcNow - LastScopeResetUtc).TotalMinutes > 180d)
                        shouldReset = true;
                }
            }

            if (!shouldReset)
            {
                // Without a reset the current reset time and the raised count are stored, so the
                // count survives a restart through the read in ApplyHud.
                AppContext.Services.Persistence.UpdateTotals(DateTimeHelper.ToUnixSeconds(LastScopeResetUtc), scopeRequestCount);
                return false;
            }

            // The count is zeroed immediately while the reset time is moved only when ResetScope
            // runs after the delay.
            scopeRequestCount = 0;
            TraceWriter.WriteTrace(ProgramTraceType.HUD, StringTable.GetString(15009));
            AppContext.Services.PropertyNotifier.ScheduleAction(delay, 0, new Action(ResetScope), StringTable.GetString(15004), false);
            return true;
        }

        /// <summary>
        /// Stamps the reset time through the notifying setter and stores it with a count of zero.
        /// </summary>
        private void ResetScope()
        {
            LastScopeResetUtc = DateTime.UtcNow;
            AppContext.Services.Persistence.UpdateTotals(DateTimeHelper.ToUnixSeconds(LastScopeResetUtc), 0);
        }

        public DateTime LastScopeResetUtc
        {
            get { return lastScopeResetUtc; } private set { SetProperty(ref lastScopeResetUtc, value); } }

        public void ResetRunTimers()
        {
            // Writes the field directly, so no notice is raised for LastScopeResetUtc, and
            // ApplyHud will no longer read the stored totals because the field is no longer
            // MinValue.
            this.lastScopeResetUtc = DateTime.UtcNow;
            this.runStartUtc = DateTime.UtcNow;
            // The reset opens an active segment at once, so active time starts counting without a
            // separate BeginActiveExecution call.
            this.activeSegmentStartUtc = DateTime.UtcNow;
            this.activeExecutionTime = new TimeSpan(0);
        }

        public void BeginActiveExecution()
        {
            // Restarts the open segment; if one was already open, its time so far is not added to
            // the total.
            this.activeSegmentStartUtc = DateTime.UtcNow;
        }

        public void EndActiveExecution()
        {
            // With no open segment the nullable difference is null and adds zero, so a second End
            // in a row changes nothing.
            this.activeExecutionTime = this.activeExecutionTime.Add((DateTime.UtcNow - this.activeSegmentStartUtc) ?? TimeSpan.Zero);
            this.activeSegmentStartUtc = null;
        }

        public int TotalRunTimeSeconds
        {
            get
                {
                    // Seconds since the last ResetRunTimers, rounded; before any reset runStartUtc
                    // is DateTime.MinValue, which makes this far larger than any real run.
                    return Convert.ToInt32((DateTime.UtcNow - runStartUtc).TotalSeconds);
                }
        }

        /// <summary>
        /// Each part is rounded separately before adding, so the sum can differ by one from
        /// rounding the combined time.
        /// </summary>
        public int TotalActiveExecutionSeconds
        {
            get
                {
                    // This adds the accumulated time to the segment open since the last
                    // BeginActiveExecution or reset, if EndActiveExecution has not closed it.
                    return Convert.ToInt32(activeExecutionTime.TotalSeconds) + Convert.ToInt32((DateTime.UtcNow - activeSegmentStartUtc)?.TotalSeconds ?? 0);
                }
        }
        
        private string chatterCodename;
        public string ChatterCodename { get { return chatterCodename; } }

        private string chatterMessage;
        public string ChatterMessage { get { return chatterMessage; } }

        public void SetChatter(string codename, string message)
        {
            // Both fields are set before either notice is raised, so a listener reacting to the
            // first notice already sees the matching name and message.
            this.chatterMessage = message;
            this.chatterCodename = codename;

            RaisePropertyChanged(() => ChatterCodename);
            RaisePropertyChanged(() => ChatterMessage);
        }

        private bool isCommunicating;
        public bool IsCommunicating { get { return isCommunicating; } set { SetProperty(ref isCommunicating, value); } }
    }
}
