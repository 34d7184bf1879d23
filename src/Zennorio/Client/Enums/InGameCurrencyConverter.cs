/*
 * Returns a currency's enum identifier through Enum.GetName, or null when the value is not
 * declared.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class InGameCurrencyConverter
    {
        public static string GetName(InGameCurrencyEnum currency)
        {
            return Enum.GetName(typeof(InGameCurrencyEnum), currency);
        }
    }
}
