/*
 * Converts between game status ids and GameStatusEnum. GetEnum casts the id, checks it with
 * IsDefined and returns None for any id the enum does not declare, while GetId is a plain cast.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class GameStatusConverter
    {
        public static int GetId(GameStatusEnum val)
        {
            return (int)val;
        }

        public static GameStatusEnum GetEnum(int val)
        {
            GameStatusEnum gameStatus = (GameStatusEnum)val;
            if (IsLegalEnum(gameStatus))
            {
                return gameStatus;
            }

            return GameStatusEnum.None;
        }

        public static bool IsLegalEnum(GameStatusEnum val)
        {
            return Enum.IsDefined(typeof(GameStatusEnum), val);
        }
    }
}
