/*
 * Converts between fort type ids and FortTypeEnum. An undeclared id falls back to ResourceBase,
 * which is a real member, so a ResourceBase result cannot tell a genuine ResourceBase from an
 * unknown id.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class FortTypeConverter
    {

        public static int GetFortTypeId(FortTypeEnum code)
        {
            return (int)code;
        }


        public static FortTypeEnum GetFortType(int typeId)
        {
            FortTypeEnum fortType = (FortTypeEnum)typeId;
            if (IsLegalFortType(fortType))
            {
                return fortType;
            }

            return FortTypeEnum.ResourceBase;
        }

        public static bool IsLegalFortType(FortTypeEnum code)
        {
            return Enum.IsDefined(typeof(FortTypeEnum), code);
        }

    }
}
