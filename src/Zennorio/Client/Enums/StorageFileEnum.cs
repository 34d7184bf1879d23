/*
 * Internal enum, since it has no access modifier, with nineteen implicit values from Registration
 * 0 to MutedPlayers 18; reordering members changes their numbers.
 */
namespace Zennorio.Client.Enums
{
    enum StorageFileEnum
    {
        Registration,
        UserStats,
        Zone,
        Content,
        AppSettings,
        SessionState,
        Inventory,
        PlayerScopeUpgrades,
        ErrorQueue,
        ZoneViewModel,
        DepotViewModel,
        MapViewModel,
        LaunchResultViewModel,
        MessagesViewModel,
        PlayerSearchViewModel,
        Tips,
        Welcome,
        ZoneHistory,
        MutedPlayers
    }
}
