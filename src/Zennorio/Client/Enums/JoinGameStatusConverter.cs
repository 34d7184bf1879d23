using System;

namespace Zennorio.Client.Enums

{
    /// <summary>
    /// Converts join status ids. An undefined id maps to Success, not to an error value.
    /// </summary>
    public static class JoinGameStatusConverter
    {
        public static int GetId(JoinGameStatusEnum val)
        {
            return (int)val;
        }

        /// <summary>
        /// Because of that fallback, a caller cannot tell a genuine Success from an id the enum
        /// does not know.
        /// </summary>
        public static JoinGameStatusEnum GetEnum(int val)
        {
            JoinGameStatusEnum gameStatus = (JoinGameStatusEnum)val;
            if (IsLegalEnum(gameStatus))
            {
                return gameStatus;
            }

            return JoinGameStatusEnum.Success;
        }

        public static bool IsLegalEnum(JoinGameStatusEnum val)
        {
            return Enum.IsDefined(typeof(JoinGameStatusEnum), val);
        }
    }
}
