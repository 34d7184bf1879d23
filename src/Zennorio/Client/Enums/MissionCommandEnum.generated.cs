/*
 * Names two mission commands. Launch is 0, so an unset value means Launch.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionCommandEnum
    {
        Launch = 0,
        Forts = 1,
    }
}
