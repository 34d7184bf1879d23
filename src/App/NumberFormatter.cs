/*
 * Formats values with looked-up format strings and left-pads the text by prepending a looked-up
 * piece.
 */
namespace App
{
    public static class NumberFormatter
    {
        public static string FormatOrDefault(object obj, object padding, string defaultReturnValue = "0")
        {
            double result = 0.0;

            if (obj == null) return defaultReturnValue;

            if (!double.TryParse(obj.ToString(), out result)) return defaultReturnValue;

            string toString = string.Format(StringTable.GetString(1109308), result);
            toString = toString.Replace(StringTable.GetString(1109301), StringTable.GetString(1109303));

            int iPadding = 0;
            if (padding == null || !int.TryParse(padding.ToString(), out iPadding))
                iPadding = 0;

            // The length is read once, so the prefix is added iPadding minus that many times:
            // length 4 with padding 7 gives three, and padding at or below the length adds none.
            int actualLength = toString.Length;
            for (int i = 0; i < (iPadding - actualLength); i++)
            {
                toString = StringTable.GetString(1109321) + toString;
            }

            return toString;
        }

        public static string FormatPadded(double obj, int iPadding, int places)
        {
            var s = StringTable.GetString(1109323) + places.ToString() + StringTable.GetString(1109326);

            string toString = string.Format(s, obj);

            // The pad count comes from the digits of the integer part, truncated toward zero, not
            // from the formatted text: 12.5 with iPadding 4 gets two prefixes.
            int actualLength = ((int)obj).ToString().Length;
            for (int i = 0; i < (iPadding - actualLength); i++)
            {
                toString = StringTable.GetString(1109312) + toString;
            }

            return toString;
        }
    }
}
