namespace Zennorio.Client.Enums
{
    public enum ShooterMessageEnum
    {
        // no explicit initialized value; default is 0
        Other,
        Success,
        UnexpectedError,

        /// <summary>
        /// Pinned explicitly so it stays 3 even if members are added above.
        /// </summary>
        WarningServerMaintenance = 3,

        //harmless conditions that can occur in normal play
        InvitedPlayerAlreadyInGame = 10,
        InvitedPlayerBannedInactiveBlocked,
        OtherInvitePending,
        GameServerAtMaxGames,

        MustUpgrade, 

        /// <summary>
        /// Pinned to 20 so it does not move when entries are added after MustUpgrade.
        /// </summary>
        OutOfSyncWithServer = 20
    }
}
