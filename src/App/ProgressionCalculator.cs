/*
 * Simulates time spent moving down a fixed ladder of levels and adds up two totals at each level's
 * per-minute rates. The ladder is built on first access and kept in a static field. CalculateLevel
 * finds the current entry from a fractional start level, spends what is left of it, then walks to
 * lower indices until the minutes run out, and finally clamps the totals and the level. Two
 * shortcuts skip the walk: staying at the top level, and time longer than the whole ladder.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    internal static class ProgressionCalculator
    {
        /// <summary>
        /// Level 0 takes this as its Rate and each level subtracts its own index, so Rates run from
        /// 20 at index 0 down to 1 at index 19; the next constant is level 0's Cost.
        /// </summary>
        private const double initialmin = 20.0;
        private const double _2nd_multiplier = 2.0;
        private static List<ProgressionLevel> possible = null;
        private static List<ProgressionLevel> _possible
        {
            get
            {
                if (possible == null)
                {
                    // Twenty entries with unique Index 0 to 19 and Duration 3 each, so the ladder
                    // totals 60; Cost falls by 0.1 per index from 2.0 and Bonus rises by 0.05 from
                    // 0.
                    possible = new List<ProgressionLevel>()
                    {
                        new ProgressionLevel() // level 0
                        {
                            Index = 0,
                            Duration = 3,
                            Rate = initialmin,
                            Cost = _2nd_multiplier,
                            Bonus = 0.00
                        },
                        new ProgressionLevel() // level 1
                        {
                            Index = 1,
                            Duration = 3,
                            Rate = initialmin - 1,
                            Cost = 1.9,
                            Bonus = 0.05
                        },
                        new ProgressionLevel() // level 2
                        {
                            Index = 2,
                            Duration = 3,
                            Rate = initialmin - 2,
                            Cost = 1.8,
                            Bonus = 0.10
                        },
                        new ProgressionLevel() // level 3
                        {
                            Index = 3,
                            Duration = 3,
                            Rate = initialmin - 3,
                            Cost = 1.7,
                            Bonus = 0.15
                        },
                        new ProgressionLevel() // level 4
                        {
                            Index = 4,
                            Duration = 3,
                            Rate = initialmin - 4,
                            Cost = 1.6,
                            Bonus = 0.20
                        },
                        new ProgressionLevel() // level 5
                        {
                            Index = 5,
                            Duration = 3,
                            Rate = initialmin - 5,
                            Cost = 1.5,
                            Bonus = 0.25
                        },
                        new ProgressionLevel() // level 6
                        {
                            Index = 6,
                            Duration = 3,
                            Rate = initialmin - 6,
                            Cost = 1.4,
                            Bonus = 0.30
                        },
                        new ProgressionLevel() // level 7
                        {
                            Index = 7,
                            Duration = 3,
                            Rate = initialmin - 7,
                            Cost = 1.3,
                            Bonus = 0.35
                        },
                        new ProgressionLevel() // level 8
                        {
                            Index = 8,
                            Duration = 3,
                            Rate = initialmin - 8,
                            Cost = 1.2,
                            Bonus = 0.40
                        },
                        new ProgressionLevel() // level 9
                        {
                            Index = 9,
                            Duration = 3,
                            Rate = initialmin - 9,
                            Cost = 1.1,
                            Bonus = 0.45
                        },
                        new ProgressionLevel() // level 10
                        {
                            Index = 10,
                            Duration = 3,
                            Rate = initialmin - 10,
                            Cost = 1.0,
                            Bonus = 0.50
                        },
                        new ProgressionLevel() // level 11
                        {
                            Index = 11,
                            Duration = 3,
                            Rate = initialmin - 11,
                            Cost = 0.9,
                            Bonus = 0.55
                        },
                        new ProgressionLevel() // level 12
                        {
                            Index = 12,
                            Duration = 3,
                            Rate = initialmin - 12,
                            Cost = 0.8,
                            Bonus = 0.60
                        },
                        new ProgressionLevel() // level 13
                        {
                            Index = 13,
                            Duration = 3,
                            Rate = initialmin - 13,
                            Cost = 0.7,
                            Bonus = 0.65
                        },
                        new ProgressionLevel() // level 14
                        {
                            Index = 14,
                            Duration = 3,
                            Rate = initialmin - 14,
                            Cost = 0.6,
                            Bonus = 0.70
                        },
                        new ProgressionLevel() // level 15
                        {
                            Index = 15,
                            Duration = 3,
                            Rate = initialmin - 15,
                            Cost = 0.5,
                            Bonus = 0.75
                        },
                        new ProgressionLevel() // level 16
                        {
                            Index = 16,
                            Duration = 3,
                            Rate = initialmin - 16,
                            Cost = 0.4,
                            Bonus = 0.80
                        },
                        new ProgressionLevel() // level 17
                        {
                            Index = 17,
                            Duration = 3,
                            Rate = initialmin - 17,
                            Cost = 0.3,
                            Bonus = 0.85
                        },
                        new ProgressionLevel() // level 18
                        {
                            Index = 18,
                            Duration = 3,
                            Rate = initialmin - 18,
                            Cost = 0.2,
                            Bonus = 0.90
                        },
                        new ProgressionLevel() // level 19
                        {
                            Index = 19,
                            Duration = 3,
                            Rate = initialmin - 19,
                            Cost = 0.1,
                            Bonus = 0.95
                        },

                    };
                }
                return possible;
            }
        }

        /// <summary>
        /// Returns the totals after spending minutes from startLevel, where the whole part of the
        /// level picks the entry and the fraction is the share of its duration still left. Level
        /// goes down as time passes, and the totals are capped at maxPrimary and maxSecondary.
        /// </summary>
        internal static TraceMetrics CalculateLevel(double startLevel, int startPrimary, int startSecondary, double minutes, int maxPrimary, int maxSecondary, bool atTopLevel)
        {
            if (minutes < 0) minutes = 0;
            double remaining = minutes;

            double primary = startPrimary;
            double secondary = startSecondary;
            double level = startLevel;
            double bonus = 0;
            double levelRate = 0;
            double levelCost = 0;
            double leftInLevel = 0;

            // With the table above this is index 19, so start levels above 19.99 are clamped to
            // that.
            ProgressionLevel top = _possible.OrderByDescending(p => p.Index).First();
            double maxLevel = top.Index + 0.99;

            // At the top level every minute accrues at the top entry's per-minute rates with no
            // walk: 5 minutes add 5 × 60 = 300 to primary and 5 × 6 = 30 to secondary, and
            // leftInLevel is reported as 10.
            if (atTopLevel)
            {
                primary += remaining * top.RatePerMinute;
                secondary += remaining * top.CostPerMinute;
                level = maxLevel;
                remaining = 0;
                bonus = top.Bonus;
                levelRate = top.Rate;
                levelCost = top.Cost;
                leftInLevel = 10;
            }
            else if (remaining > _possible.Sum(p => p.Duration))
            {
                // Time beyond the sum of all durations, 60 here, skips the walk: the totals go
                // straight to their maxima and the level to 0, with rate and cost taken from index
                // 0.
                ProgressionLevel bottom = _possible.OrderBy(p => p.Index).First();
                primary = maxPrimary;
                secondary = maxSecondary;
                level = 0;
                remaining = 0;
                bonus = 0;
                levelRate = bottom.Rate;
                levelCost = bottom.Cost;
                leftInLevel = 10;
            }
            else
            {
                if (level > maxLevel) level = maxLevel;
                if (level < 0) level = 0;
                // Level 5.5 gives index 5 and fraction 0.5, so 1.5 of its 3 minutes remain; a
                // whole level such as 5 leaves 0 minutes, so spending really starts at index 4.
                int targetIndex = (int)Math.Floor(level);

                double fraction = level - targetIndex;
                // Single finds exactly one entry because the indices are unique and the clamped
                // index lies in 0 to 19.
                ProgressionLevel current = _possible.Where(p => p.Index == targetIndex).Single();
                double minutesInCurrent = current.Duration * fraction;
                bonus = current.Bonus;
                levelRate = current.Rate;
                levelCost = current.Cost;

                // If the time fits in what is left of this level, it is spent here and the level
                // lowered in proportion: level 5.5 with 1 minute adds 1 × 15 × 60 = 900 to primary
                // and ends at 5.5 − 1/3 ≈ 5.17 with 0.5 left in level. Remaining becomes 0, so the
                // loop below is skipped.
                if (remaining < minutesInCurrent)
                {
                    primary += remaining * current.RatePerMinute;
                    secondary += remaining * current.CostPerMinute;
                    level -= remaining / current.Duration;
                    leftInLevel = minutesInCurrent - remaining;
                    remaining = 0;
                }
                else
                {
                    // Otherwise the rest of this level is used up, the level drops to its whole
                    // index, and the leftover minutes carry on to lower entries.
                    primary += minutesInCurrent * current.RatePerMinute;
                    secondary += minutesInCurrent * current.CostPerMinute;
                    remaining -= minutesInCurrent;
                    level = targetIndex;
                    leftInLevel = 0;
                }

                // Index 0 stays at 0, so time that starts in level 0 keeps accruing at level 0
                // rates.
                targetIndex = current.Index > 0 ? current.Index - 1 : 0;

                // Partial steps end the loop and full steps take 3 minutes, and at most 60 minutes
                // reach here, so the loop finishes well under the guard of 100 passes.
                int guard = 0;
                // The loop stops when time runs out; totals are clamped to their maxima afterwards.
                while (remaining > 0 && guard < 100)
                {
                    guard++;
                    ProgressionLevel next = _possible.Where(p => p.Index == targetIndex).First();
                    bonus = next.Bonus;
                    levelRate = next.Rate;
                    levelCost = next.Cost;

                    // Trace from level 2.5 with 5 minutes: 1.5 minutes at index 2 add 1620; index
                    // 1 takes a full 3 for 3420, leaving 0.5 and level 1; index 0 takes 0.5 for
                    // 600, giving level 1 − 0.5/3 ≈ 0.83 with 2.5 left in level.
                    if (remaining < next.Duration)
                    {
                        primary += remaining * next.RatePerMinute;
                        secondary += remaining * next.CostPerMinute;
                        level -= remaining / next.Duration;
                        leftInLevel = next.Duration - remaining;
                        remaining = 0;
                    }
                    else
                    {
                        primary += next.TotalRate;
                        secondary += next.TotalCost;
                        remaining -= next.Duration;
                        level = targetIndex;
                        leftInLevel = 0;
                    }

                    // Once at index 0 every further pass reuses level 0, each full pass adding its
                    // totals of 3600 and 360.
                    if (targetIndex > 0) targetIndex--;
                }
            }

            if (primary > maxPrimary) primary = maxPrimary;
            if (secondary > maxSecondary) secondary = maxSecondary;
            // A partial step inside level 0 subtracts from a level already at 0, which would go
            // below zero without this.
            if (level < 0) level = 0;

            // Both totals are truncated to int after clamping, so fractional amounts are dropped.
            return new TraceMetrics()
            {
                Priority = (int)primary,
                Ratio = level,
                Depth = (int)secondary,
                Weight = bonus,
                Margin = levelRate,
                Limit = levelCost,
                Score = leftInLevel
            };
        }
    }

    /// <summary>
    /// One ladder step: how long it lasts, its two per-unit amounts and its bonus; the derived
    /// amounts are computed on every read.
    /// </summary>
    internal class ProgressionLevel
    {
        internal int Index { get; set; }

        internal double Duration { get; set; }

        internal double Rate { get; set; }

        internal double Cost { get; set; }

        /// <summary>
        /// Scales Rate by 60, so level 0 gives 1200 per minute.
        /// </summary>
        internal double RatePerMinute => Rate * 60d;

        internal double CostPerMinute => Cost * 60d;

        /// <summary>
        /// Full-step amounts used when a whole level is spent: level 0 gives 1200 × 3 = 3600.
        /// </summary>
        internal double TotalRate => RatePerMinute * Duration;

        internal double TotalCost => CostPerMinute * Duration;

        internal double Bonus { get; set; }
    }
}
