/*
 * Lists the outcomes of joining a game. Success is 0, so a default value reads as Success.
 */
namespace Zennorio.Client.Enums
{
    public enum JoinGameStatusEnum
    {
        Success = 0,
        InvitedPlayerAlreadyInGame = 1,
        InvitedPlayerBannedInactiveBlocked = 2,
        OtherInvitePending = 3,
        UnexpectedFailure = 4,
    }
}
