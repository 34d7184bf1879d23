/*
 * Parses text with invariant-culture formats, adjusting the result to UTC, and returns null for
 * null, empty or unparsable input.
 */
using System;
using System.Globalization;

namespace App
{
  public class DateParser : ObservableObject
  {
    public static DateTime? ParseDateOrNull(string text) => string.IsNullOrEmpty(text) || !DateTime.TryParse(text, (IFormatProvider) CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out DateTime result) ? new DateTime?() : new DateTime?(result);
  }
}
