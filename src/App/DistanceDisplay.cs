/*
 * Formats distances with a unit label chosen by one static switch that every caller shares.
 */
namespace App
{
    using static App.SettingsStore.Strings;

    public static class DistanceDisplay
    {
        private static bool sUseMetric = false;

        public static bool UseMetric
        {
            get
            {
                return sUseMetric;
            }
            set
            {
                sUseMetric = value;
            }
        }

        public static string FormatDistance(double dMeter, int iDecimalPlace)
        {
            if (UseMetric)
                return NumberFormatter.FormatOrDefault(dMeter * 1.609344, iDecimalPlace, StringTable.GetString(1109811)) + " " + DistanceUnit;

            return NumberFormatter.FormatOrDefault(dMeter, iDecimalPlace, StringTable.GetString(1109811)) + " " + DistanceUnit;
        }

        public static string DistanceUnit
        {
            get
            {
                // Reads the same flag as FormatDistance, so the number and its unit agree.
                if (UseMetric)
                    return STR_KILOMETERS;

                return STR_MILES;
            }
        }
    }
}
