/*
 * Names five formation icon states, numbered 0 to 4 without gaps.
 */
namespace Zennorio.Client.Enums
{
    public enum FormationIconStatusEnum
    {
        Ready = 0,
        Disabled = 1,
        Locked = 2,
        Upgradable = 3,
        LaunchResult = 4,
    }
}
