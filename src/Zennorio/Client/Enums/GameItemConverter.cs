/*
 * Returns a GameItemEnum value's identifier, or null for an undeclared value.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class GameItemConverter
    {
        public static string GetGameItemEnumName(GameItemEnum val)
        {
            return Enum.GetName(typeof(GameItemEnum), val);
        }
    }
}
