/*
 * Converts between faction ids and FactionEnum. GetEnum checks the cast with IsDefined and maps
 * any undeclared id to Undetermined, while GetId is a plain cast.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class FactionConverter
    {
        public static int GetId(FactionEnum status)
        {
            return (int)status;
        }

        public static FactionEnum GetEnum(int id)
        {
            FactionEnum faction = (FactionEnum)id;
            if (IsLegalEnum(faction))
            {
                return faction;
            }

            return FactionEnum.Undetermined;
        }

        public static bool IsLegalEnum(FactionEnum status)
        {
            return Enum.IsDefined(typeof(FactionEnum), status);
        }
    }
}
