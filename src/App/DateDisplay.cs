/*
 * Turns time spans into text made of whole days, hours and minutes, with singular or plural unit
 * labels, and turns dates into a local date-only string. FormatInterval subtracts two nullable
 * dates and passes the span to FormatDuration.
 */
using System;

namespace App
{
    using static App.SettingsStore.Strings;

    public static class DateDisplay
    {
        /// <summary>
        /// Returns the remaining time from the first date to the second date in a human readable string.
        /// </summary>
        public static string FormatInterval(DateTime? dtNow, DateTime? dtEndTime)
        {
            TimeSpan timeSpan = new TimeSpan();
            string sTime = string.Empty;

            // If either date is null, the result stays the empty string instead of throwing.
            if (dtNow != null && dtEndTime != null)
            {
                timeSpan = dtEndTime.Value - dtNow.Value;

                sTime = FormatDuration(timeSpan);
            }

            return sTime;
        }

        /// <summary>
        /// Converts a timespan object parameter to a human readable string.
        /// </summary>
        public static string FormatDuration(TimeSpan ts)
        {
            string time = string.Empty;

            // Parts are prepended from smallest to largest. For 1 day, 2 hours and 5 minutes this
            // builds "5 Minutes ", then "2 Hours 5 Minutes ", then "1 ADay 2 Hours 5 Minutes ",
            // leaving a trailing space. Seconds are dropped.
            if (ts.Minutes > 0)
            {
                if (ts.Minutes == 1)
                {
                    time = ts.Minutes.ToString() + " " + AMinute + " " + time;
                }
                else
                    time = ts.Minutes.ToString() + " " + Minutes + " " + time;
            }

            if (ts.Hours > 0)
            {
                if (ts.Hours == 1)
                {
                    time = ts.Hours.ToString() + " " + AnHour + " " + time;
                }
                else
                {
                    time = ts.Hours.ToString() + " " + Hours + " " + time;
                }
            }

            if (ts.Days > 0)
            {
                if (ts.Days == 1)
                {
                    time = ts.Days.ToString() + " " + ADay + " " + time;
                }
                else
                {
                    time = ts.Days.ToString() + " " + Days + " " + time;
                }
            }

            // Reached for spans under one minute and for negative spans, whose components are
            // never positive.
            if (time == string.Empty)
                time = StringTable.GetString(1109820) + Minutes;

            return time;
        }

        public static string FormatDate(DateTime dtTime)
        {
            // ToLocalTime treats Kind Unspecified as UTC. The first ten characters keep only the
            // yyyy-MM-dd part.
            return dtTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss").Substring(0, 10);
        }
    }
}
