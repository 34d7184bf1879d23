/*
 * Adds display helpers on top of the AchievementResponse fields. The AwardedOn text is parsed into
 * a date, which AwardedOnDateOnly turns into a local date string; IsAwarded, HasTarget and
 * PercentComplete read the award and level fields; the Text properties format numbers for display.
 * Every helper is computed on each read and nothing is cached.
 */
using System;
using Zennorio.Client.Models.Svc;
using System.Globalization;
using Zennorio.Client.Enums;
using Zennorio.Client.Resources;
using App;

namespace Zennorio.Client.Models.Svc
{
    public class Achievement : AchievementResponse
    {
        public DateTime? AwardedOnUtcDate
        {
            get
            {
                if (!string.IsNullOrEmpty(this.AwardedOn))
                {
                    DateTime msVer;
                    // TryParse uses the current culture, and an empty or unparseable AwardedOn
                    // gives null rather than an exception.
                    if (DateTime.TryParse(this.AwardedOn, out msVer))
                    {
                        return msVer;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public string AwardedOnDateOnly
        {
            get
            {
                if (AwardedOnUtcDate != null)
                {
                    DateTime temp = AwardedOnUtcDate.Value;
                    // ToLocalTime treats an Unspecified or Utc value as UTC and leaves a Local one
                    // unchanged, so the shown day can differ from the UTC day near midnight.
                    temp = temp.ToLocalTime();
                    // The format begins with yyyy-MM-dd, exactly ten characters, so Substring(0,
                    // 10) keeps only the date.
                    return temp.ToString("yyyy-MM-dd hh:mm tt", CultureInfo.InvariantCulture).Substring(0, 10);
                }
                else
                {
                    return null;
                }
            }
        }

        public bool IsAwarded
        {
            get { return !string.IsNullOrEmpty(AwardedOn); }
        }

        int MaxProgress
        {
            get
            {
                // Caps progress at the target: CurrentLevel 15 with TargetLevel 10 yields 10,
                // while CurrentLevel 3 yields 3.
                if (CurrentLevel <= TargetLevel) { return (int)CurrentLevel; }
                return TargetLevel;
            }
        }

        public double PercentComplete
        {
            get
            {
                // With no positive target the ratio has no meaning, so the award status alone
                // decides: 1 if awarded, else 0.
                if (TargetLevel <= 0)
                {
                    return IsAwarded ? 1 : 0;
                }

                // E.g. progress 3 of target 10 gives 0.3; the cap in MaxProgress keeps the result
                // from going past 1.
                var result = System.Convert.ToDouble(MaxProgress) / System.Convert.ToDouble(TargetLevel);

                return result;
            }
        }

        public string RankPointsText
        {
            get
            {
                // Positive values get a leading plus sign; zero and negatives print as they are,
                // e.g. 0 or -5.
                if (RankPoints > 0)
                {
                    return "+" + RankPoints;
                }
                else
                {
                    return RankPoints.ToString();
                }
            }
        }

        public string CurrentLevelText
        {
            get
            {
                return NumberFormatter.FormatOrDefault(CurrentLevel, 0, "N0");
            }
        }

        public string TargetLevelText
        {
            get
            {
                return NumberFormatter.FormatOrDefault(TargetLevel, 0, "N0");
            }
        }

        public bool HasTarget { get { return TargetLevel > 0; } }
    }
}
