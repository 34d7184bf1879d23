/*
 * Describes missions and a player's progress on them. MissionParams holds a mission's target and
 * its three star tiers, each with a reward type, a quantity and a duration. It turns those rewards
 * into icons and those durations into display text through DateDisplay. MissionRecord pairs a
 * player with these parameters and parses its UTC start and end strings into nullable dates. It
 * then derives progress and elapsed-time text from those dates.
 */
using System;
using App;
using Zennorio.Client.Enums;
using Zennorio.Client.Resources;

namespace Zennorio.Client.Models.Svc
{
    public class MissionParams
    {
        public MissionParamEnum MissionType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsEnabled { get; set; }
        public int LevelRequirement { get; set; }
        public MissionCommandEnum RelatedCommand { get; set; }
        public MissionActionEnum ActionEnum { get; set; }
        public MissionTargetEnum TargetEnum { get; set; }
        /// <summary>
        /// The count that CurrentCount is measured against in MissionRecord.MissionProgressPercent.
        /// </summary>
        public double TargetCount { get; set; }
        public FormationFamilyEnum TargetFormation { get; set; }

        public PlayerRewardTypeEnum OneStarReward { get; set; }
        public int OneStarRewardQty { get; set; }

        /// <summary>
        /// Only Qredits and Cubes rewards have an icon; every other reward type maps to
        /// ImageEnum.None. The two-star and three-star versions below use the same mapping.
        /// </summary>
        public ImageEnum OneStarRewardImageEnum
        {
            get
            {
                switch (OneStarReward)
                {
                    case PlayerRewardTypeEnum.Qredits:
                        return ImageEnum.ICN_QREDIT_SM;
                    case PlayerRewardTypeEnum.Cubes:
                        return ImageEnum.ICN_CUBE_SM;
                }

                return ImageEnum.None;
            }
        }

        /// <summary>
        /// Each tier's duration can come either as a TimeSpan or as whole minutes. The Text
        /// properties prefer the minutes when they are non-zero.
        /// </summary>
        public TimeSpan TwoStarTimeSpan { get; set; }
        public int TwoStarTimeSpanMinutes { get; set; } 

        public PlayerRewardTypeEnum TwoStarReward { get; set; }
        public int TwoStarRewardQty { get; set; }
        
        public ImageEnum TwoStarRewardImageEnum
        {
            get
            {
                switch (TwoStarReward)
                {
                    case PlayerRewardTypeEnum.Qredits:
                        return ImageEnum.ICN_QREDIT_SM;
                    case PlayerRewardTypeEnum.Cubes:
                        return ImageEnum.ICN_CUBE_SM;
                }
                return ImageEnum.None;
            }
        }

        public TimeSpan ThreeStarTimeSpan { get; set; }
        public int ThreeStarTimeSpanMinutes { get; set; }

        public PlayerRewardTypeEnum ThreeStarReward { get; set; }
        public int ThreeStarRewardQty { get; set; }
        public ImageEnum ThreeStarRewardImageEnum
        {
            get
            {
                switch (ThreeStarReward)
                {
                    case PlayerRewardTypeEnum.Qredits:
                        return ImageEnum.ICN_QREDIT_SM;
                    case PlayerRewardTypeEnum.Cubes:
                        return ImageEnum.ICN_CUBE_SM;
                }

                return ImageEnum.None;
            }
        }

        /// <summary>
        /// A ThreeStarTimeSpanMinutes of 90 becomes new TimeSpan(0, 90, 0), which TimeSpan
        /// normalises to 1 hour 30 minutes. A value of 0 minutes falls back to ThreeStarTimeSpan.
        /// </summary>
        public string ThreeStarTimespanText => 
            ThreeStarTimeSpanMinutes == 0 ? DateDisplay.FormatDuration(ThreeStarTimeSpan) : DateDisplay.FormatDuration(new TimeSpan(0, ThreeStarTimeSpanMinutes, 0));

        public string TwoStarTimespanText =>
            TwoStarTimeSpanMinutes == 0 ? DateDisplay.FormatDuration(TwoStarTimeSpan) : DateDisplay.FormatDuration(new TimeSpan(0, TwoStarTimeSpanMinutes, 0));


        public string OneStarTimespanText =>
            TwoStarTimeSpanMinutes == 0 ? DateDisplay.FormatDuration(TwoStarTimeSpan) : DateDisplay.FormatDuration(new TimeSpan(0, TwoStarTimeSpanMinutes, 0));
    }

    /// <summary>
    /// One player's run of a mission. The dates arrive as strings and are parsed again on every
    /// read.
    /// </summary>
    public class MissionRecord
    {
        public int PlayerId { get; set; }
        public MissionParams Parameters { get; set; }
        public MissionStateEnum MissionState { get; set; }
        public string StartDateUtc { get; set; }
        public string EndDateUtc { get; set; }
        public int CurrentCount { get; set; }

        /// <summary>
        /// Parses with the invariant culture and AdjustToUniversal, so a string that carries an
        /// offset is converted to UTC. An empty or unparseable string gives null rather than
        /// throwing.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                if (!string.IsNullOrEmpty(StartDateUtc))
                {
                    DateTime dt;
                    if (DateTime.TryParse(StartDateUtc, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AdjustToUniversal, out dt))
                        return dt;
                }

                return new DateTime?();
            }
        }
        public DateTime? EndDate
        {
            get
            {
                if (!string.IsNullOrEmpty(EndDateUtc))
                {
                    DateTime dt;
                    if (DateTime.TryParse(EndDateUtc, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AdjustToUniversal, out dt))
                        return dt;
                }

                return new DateTime?();
            }
        }

        /// <summary>
        /// Returns a fraction, not a percent: 3 out of a TargetCount of 4 gives 0.75. Because
        /// TargetCount is a double, the division is floating point, and with no Parameters the
        /// result is 0.
        /// </summary>
        public double MissionProgressPercent
        {
            get
            {
                double percent = 0;

                if(Parameters != null)
                    percent = (CurrentCount / Parameters.TargetCount);

                return percent;
            }
        }

        /// <summary>
        /// Empty when there is no start date. A finished mission measures from start to end, and a
        /// running one from start to the current UTC time.
        /// </summary>
        public string TimeElapsedText
        {
            get
            {
                if (!StartDate.HasValue)
                    return string.Empty;

                if(EndDate.HasValue)
                {
                    return DateDisplay.FormatDuration(EndDate.Value - StartDate.Value);
                }

                return DateDisplay.FormatDuration(DateTime.UtcNow - StartDate.Value);
            }
        }

        /// <summary>
        /// The time left from the current UTC time to the next UTC midnight.
        /// </summary>
        public string TimeUntilMidnightUtcText
        {
            get
            {
                // Reads the clock once so that the date and time agree. At 22:15 UTC, the next
                // day's midnight minus now leaves 1 hour 45 minutes.
                DateTime now = DateTime.UtcNow;
                return DateDisplay.FormatDuration(now.Date.AddDays(1) - now);
            }
        }
    }
}
