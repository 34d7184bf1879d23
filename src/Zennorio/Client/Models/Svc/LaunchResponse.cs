/*
 * Carries the outcome of a launch back to the client: the zones involved, the player's inventory,
 * the launched formation with its starting and ending bot counts, the enemies met, XP and level
 * changes, prizes and sync-lock impacts. Most members are plain data. The computed members derive
 * battle statistics from LaunchedFormation and Enemies, so they give zero or empty text until
 * those are filled. EnemyBotsDestroyed feeds both its own text and KillRatio. SurvivabilityRatio
 * and KillRatio are turned into percent strings by their Text companions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Interfaces;


namespace Zennorio.Client.Models.Svc
{
    public class LaunchResponse : ResponseBase
    {
        public Zone Zone { get; set; }
        public Zone TunnelZone { get; set; }
        public PlayerInventoryResponse PlayerInventory { get; set; }

        /// <summary>
        /// The formation the player sent. Every launch statistic below returns 0 or an empty string
        /// while this is null.
        /// </summary>
        public FormationBotsDto LaunchedFormation { get; set; }
        /// <summary>
        /// All of the player's bots in the ending zone
        /// </summary>
        public List<FormationBotsDto> MyBotsInZone { get; set; }
        /// <summary>
        /// Enemies in the zone captured
        /// </summary>
        public List<EnemyDto> Enemies { get; set; }

        /// <summary>
        /// Totals StartingBots minus EndingBots over every formation of every enemy, and gives 0
        /// when the list is null or empty. For example, one enemy with formations going from 40 to
        /// 10 and from 20 to 20 gives 30 plus 0, so 30.
        /// </summary>
        public int EnemyBotsDestroyed
        {
            get
            {
                if (Enemies != null && Enemies.Count > 0)
                {
                    return Enemies.SelectMany(f => f.BotsInZone)
                        .Sum(f => (f.StartingBots - f.EndingBots));
                }

                return 0;
            }
        }
        public string EnemyBotsDestroyedText => NumberFormatter.FormatOrDefault(EnemyBotsDestroyed, 1);


        /// <summary>
        /// Both texts fall back to an empty string, not a formatted zero, when no formation was
        /// launched.
        /// </summary>
        public string BotsLaunchedText => 
            LaunchedFormation == null ? "" : LaunchedFormation.StartingBotsText;
        public string BotsSurvivedText => 
            LaunchedFormation == null ? "" : LaunchedFormation.EndingBotsText;
        /// <summary>
        /// Fraction of launched bots that survived, EndingBots over StartingBots: 10 of 40 gives
        /// 0.25. It stays 0 when nothing was launched or no bots survived, so a zero StartingBots
        /// never reaches the division.
        /// </summary>
        public double SurvivabilityRatio
        {
            get
            {
                double ratio = 0;

                if (LaunchedFormation != null)
                {
                    if (LaunchedFormation.StartingBots > 0)
                    {
                        if(LaunchedFormation.EndingBots > 0)
                            ratio = (double)LaunchedFormation.EndingBots / LaunchedFormation.StartingBots;
                    }
                }

                return ratio;
            }
        }
        public string SurvivabilityRatioText
        {
            get
            {
                // Scales the fraction to a percent with no rounding, unlike KillRatioText, so 0.25
                // prints as 25%.
                return (SurvivabilityRatio * 100).ToString() + "%"; 
            }
        }

        /// <summary>
        /// Enemy bots destroyed per launched bot, which can exceed 1: destroying 60 enemy bots with
        /// 40 launched gives 1.5. It is 0 without a formation, without kills, or with zero
        /// StartingBots.
        /// </summary>
        public double KillRatio
        {
            get
            {
                double ratio = 0;

                if (LaunchedFormation != null)
                {
                    if(EnemyBotsDestroyed > 0)
                    {
                        if (LaunchedFormation.StartingBots > 0)
                        {
                            ratio = (double)EnemyBotsDestroyed / LaunchedFormation.StartingBots;
                        }
                    }
                }

                return ratio;
            }
        }
        public string KillRatioText
        {
            get
            {
                // Math.Round rounds the percent to a whole number using its default to-even rule,
                // so 0.3333 becomes 33.33, then 33, giving 33%.
                return Math.Round(KillRatio * 100).ToString() + "%";
            }
        }
        public int XpGained { get; set; }
        public string XpGainedText => NumberFormatter.FormatOrDefault(XpGained, 1);

        public int BattleBonusScore { get; set; }
        public bool LeveledUp { get; set; }
        public int NewLevel { get; set; }
        public bool RankedUp { get; set; }
        public bool PlayerCapturedZone { get; set; }
        public bool PlayerTookLeadInZone { get; set; }

        public LeveledUpDto LeveledUpUnlocks { get; set; }
        public PrizeDto Prize { get; set; }

        public int MissileRangeBonusMiles { get; set; }
        /// <summary>
        /// For ensuring that a request isn't a duplicate
        /// </summary>
        public long Nonce { get; set; }

        public List<SyncLockImpact> SyncLockImpacts { get; set; }

        /// <summary>
        /// If you leave this Zone for X number of Minutes, your FormationOrder will not 
        ///   be "full" size anymore.
        /// </summary>
        public int MinutesUntilScopeFull { get; set; }
    }

    public class PrizeDto
    {
        public Zennorio.Client.Enums.ImageEnum ImageEnum { get; set; }
        public string ImageUrl { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public int ConsumableIdAwarded { get; set; }
        public int ConsumableQtyAwarded { get; set; }
        public int CubesAwarded { get; set; }
        public int QreditsAwarded { get; set; }
    }

    public class LeveledUpDto
    {
        public int FormationFamilyIdUpgraded { get; set; }
        public bool FormationFamilyUnlocked { get; set; }
        public int ScopeUpgradeIdUnlocked { get; set; }
        public bool NewBaseUnlocked { get; set; }
        public int ConsumableIdAwarded { get; set; }
        public int ConsumableQtyAwarded { get; set; }
        public int CubesAwarded { get; set; }
        public int QreditsAwarded { get; set; }
    }

    /// <summary>
    /// One formation's bot counts before and after a battle. It serves both for the player's
    /// launched formation and for each enemy's formations in the zone.
    /// </summary>
    public class FormationBotsDto
    {
        public int FormationFamilyId { get; set; }
        public int StartingBots { get; set; }
        public string StartingBotsText => NumberFormatter.FormatOrDefault(StartingBots, 0);
        
        public int EndingBots { get; set; }

        public string EndingBotsText => NumberFormatter.FormatOrDefault(EndingBots, 0);

        /// <summary>
        /// StartingBots minus EndingBots, so a formation that lost bots gives a positive value,
        /// such as 40 minus 10 giving 30, as EnemyBotsDestroyed counts them.
        /// </summary>
        public int BotsDestroyed => StartingBots - EndingBots;
        public string BotsDestroyedText => NumberFormatter.FormatOrDefault(BotsDestroyed, 0);
    }

    public class EnemyDto
    {
        public int ZoneId { get; set; }
        public int PlayerId { get; set; }
        public string Codename { get; set; }
        public int FactionId { get; set; }
        public string ImageUrl { get; set; }
        public bool LastWeekIsGoldStatus { get; set; }
        public bool ThisWeekIsGoldStatus { get; set; }
        public bool AtlantisIsGoldStatus { get; set; }
        public List<FormationBotsDto> BotsInZone { get; set; }
    }

    public class SyncLockImpact
    {
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        public int PlayerId { get; set; }
        public int Percent { get; set; }
        public int Count { get; set; }
    }
}
