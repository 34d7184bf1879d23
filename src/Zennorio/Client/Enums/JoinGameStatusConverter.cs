using System;

namespace Zennorio.Client.Enums

{
    /// <summary>
    /// Converts join status ids. An undefined id maps to UnexpectedFailure, an error value.
    /// </summary>
    public static class JoinGameStatusConverter
    {
        public static int GetId(JoinGameStatusEnum val)
        {
            return (int)val;
        }

        /// <summary>
        /// Every nonzero id is a failure, so an id the enum does not know is reported as a failure,
        /// never as Success.
        /// </summary>
        public static JoinGameStatusEnum GetEnum(int val)
        {
            JoinGameStatusEnum gameStatus = (JoinGameStatusEnum)val;
            if (IsLegalEnum(gameStatus))
            {
                return gameStatus;
            }

            return JoinGameStatusEnum.UnexpectedFailure;
        }

        public static bool IsLegalEnum(JoinGameStatusEnum val)
        {
            return Enum.IsDefined(typeof(JoinGameStatusEnum), val);
        }
    }
}
