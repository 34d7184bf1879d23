/*
 * Holds the player's heads-up status from the service. RootHudNode adds one pending-payment flag
 * to ResponseBase, and HudResponse holds player, resource and activity fields. Date-times arrive
 * as strings, and read-only views parse them with the invariant culture and AdjustToUniversal.
 * Each view has a setter that discards assignments.
 */
using System;
using System.Globalization;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Interfaces;

namespace Zennorio.Client.Models.Svc
{
    public class RootHudNode : ResponseBase
    {
        public bool PayPalTransactionIsPending { get; set; }
    }

    /// <summary> Root Object </summary>
    public class HudResponse : IHud
    {
        public int PlayerId { get; set; }
        public int AccessType { get; set; }
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        public int FactionId { get; set; }
        public int Qredits { get; set; }
        public int Cubes { get; set; }
        public int Coins { get; set; }
        public int Experience { get; set; }
        public int LevelXpLowerBound { get; set; }
        public int LevelXpUpperBound { get; set; }
        public int Level { get; set; }   
        public string RankName { get; set; }
        public int RankPoints { get; set; }
        public string ReferralCode { get; set; }
        public string SubscriptionExpiresUtc { get; set; }
        public bool AllowPublicDispatches { get; set; }
        public int BotCapacity { get; set; }
        public decimal BotsPerSecond { get; set;}
        public int BotCountAfterLastDeployment { get; set; }
        public int EnergyCapacity { get; set; }
        public decimal EnergyPerSecond { get; set; }
        public int EnergyCountAfterLastDeployment { get; set; }
        public string LastDeployTimeUTC { get; set; }
        public decimal HeatLevel { get; set; }
        public string ServerTimeUTC { get; set; }
        public string InfectedUntilUtc { get; set; }
        public bool LastWeekIsGoldStatus { get; set; }
        public bool ThisWeekIsGoldStatus { get; set; }
        public bool AtlantisIsGoldStatus { get; set; }
        public int NewPersonalMessageCount { get; set; }
        public int DeployCountTodayUtc { get; set; }
        public int LastWeekKillCount { get; set; }
        public int WeekKillCount { get; set; }
        public int AtlantisKillCount { get; set; }
        public int TotalZonesCaptured { get; set; }
        public int ZonesCurrentlyLeading { get; set; }
        
        public double ServerIsBehindBySeconds { get; set; } //This is positive if server is behind the phones time, ie 10 secounds behind phone. Negative if server time is ahead.
        /// <summary>
        /// Returns the parsed LastDeployTimeUTC. When that string is null or does not parse, it
        /// returns DateTime.UtcNow at the moment of reading, so a missing value reads as a deploy
        /// just made and changes on every read.
        /// </summary>
        public DateTime LastDeployTimeAsUtcDateTime
        {
            get
            {
                if (DateTime.TryParse(LastDeployTimeUTC, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out var ret))
                { 
                    return ret; 
                }

                return DateTime.UtcNow;
            }
            // Assignments are discarded, because the value always comes from LastDeployTimeUTC;
            // set the string instead.
            set { } //do nothing
        }
        
        public DateTime InfectedUntilAsUtcDateTime
        {
            get
            {
                if (DateTime.TryParse(InfectedUntilUtc, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out var ret))
                { 
                    return ret; 
                }

                // Falls back to DateTime.MinValue, so a missing or unparseable value compares
                // earlier than any real time.
                return DateTime.MinValue;
            }
            set { } //do nothing
            
        }

        /// <summary>
        /// Unlike the other two views, this returns null instead of a substitute date, both for a
        /// null or empty string and for a failed parse. Callers must treat null as no known expiry.
        /// </summary>
        public DateTime? SubscriptionExpiresUtcDateTime
        {
            get
            {
                if (string.IsNullOrEmpty(SubscriptionExpiresUtc))
                {
                    return null;
                }

                if (DateTime.TryParse(SubscriptionExpiresUtc, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out var ret))
                { 
                    return ret; 
                }

                return null;
            }
            set { } //do nothing
        }
    }
}
