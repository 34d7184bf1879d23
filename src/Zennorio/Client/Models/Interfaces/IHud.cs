/*
 * Read-write player status contract covering identity, currencies, experience, resource capacities
 * and rates, timestamps and weekly counts. Several instants appear twice, once as a string and
 * once as a DateTime, and the interface does nothing to keep each pair in step.
 */
using System;

namespace Zennorio.Client.Models.Interfaces
{
    public interface IHud
    {
        int PlayerId { get; set; }
        int AccessType { get; set; }
        string Codename { get; set; }
        string ImageUrl { get; set; }
        int FactionId { get; set; }
        int Qredits { get; set; }
        int Cubes { get; set; }
        int Coins { get; set; }
        int Experience { get; set; }
        /// <summary>
        /// LevelXpLowerBound and LevelXpUpperBound sit beside Experience, but the interface does
        /// not require Experience to lie between them.
        /// </summary>
        int LevelXpLowerBound { get; set; }
        int LevelXpUpperBound { get; set; }
        int Level { get; set; }
        string RankName { get; set; }
        int RankPoints { get; set; }
        string ReferralCode { get; set; }
        int BotCapacity { get; set; }
        /// <summary>
        /// Rates use decimal, while capacities and counts are int.
        /// </summary>
        decimal BotsPerSecond { get; set; }
        int BotCountAfterLastDeployment { get; set; }
        int EnergyCapacity { get; set; }
        decimal EnergyPerSecond { get; set; }
        int EnergyCountAfterLastDeployment { get; set; }
        string LastDeployTimeUTC { get; set; }
        decimal HeatLevel { get; set; }
        string ServerTimeUTC { get; set; }
        string InfectedUntilUtc { get; set; }
        bool LastWeekIsGoldStatus { get; set; }
        bool ThisWeekIsGoldStatus { get; set; }
        bool AtlantisIsGoldStatus { get; set; }
        int NewPersonalMessageCount { get; set; }
        int DeployCountTodayUtc { get; set; }
        int LastWeekKillCount { get; set; }
        int WeekKillCount { get; set; }
        int AtlantisKillCount { get; set; }
        DateTime LastDeployTimeAsUtcDateTime { get; set; }
        double ServerIsBehindBySeconds { get; set; }
        DateTime InfectedUntilAsUtcDateTime { get; set; }
        /// <summary>
        /// This one is nullable, so a missing expiry can be null, unlike the non-nullable DateTime
        /// fields above it.
        /// </summary>
        DateTime? SubscriptionExpiresUtcDateTime { get; set; }
        int TotalZonesCaptured { get; set; }
        int ZonesCurrentlyLeading { get; set; }
    }
}
