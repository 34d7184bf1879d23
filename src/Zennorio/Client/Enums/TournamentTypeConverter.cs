/*
 * Converts between integer tournament type ids and TournamentTypeEnum, mapping any id without a
 * defined member to Special.
 */
using System;

namespace Zennorio.Client.Enums
{
    public static class TournamentTypeConverter
    {
        public static int GetTournamentTypeId(TournamentTypeEnum code)
        {
            return (int)code;
        }

        public static TournamentTypeEnum GetTournamentType(int typeId)
        {
            // The cast accepts any int, so undefined ids are caught only by the check below.
            TournamentTypeEnum code = (TournamentTypeEnum)typeId;
            if (!IsLegalTournamentType(code))
            {
                return TournamentTypeEnum.Special;
            }
            return code;
        }

        public static bool IsLegalTournamentType(TournamentTypeEnum code)
        {
            return Enum.IsDefined(typeof(TournamentTypeEnum), code);
        }
    }
}
