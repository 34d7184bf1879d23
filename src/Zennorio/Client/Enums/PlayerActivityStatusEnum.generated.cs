/*
 * Names five player activity states numbered 0 to 4, with Active as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum PlayerActivityStatusEnum
    {
        Active = 0,
        OnLeave = 1,
        MIA = 2,
        Retired = 3,
        Deceased = 4,
    }
}
