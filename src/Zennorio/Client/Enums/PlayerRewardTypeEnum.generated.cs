/*
 * Lists seven reward kinds numbered 1 to 7, with None as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum PlayerRewardTypeEnum
    {
        None = 0,
        Formation = 1,
        Consumable = 2,
        Upgrade = 3,
        FortSlot = 4,
        Schematic = 5,
        Qredits = 6,
        Cubes = 7,
    }
}
