/*
 * Names three fort kinds, numbered 0 to 2, with ResourceBase as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum FortTypeEnum
    {
        ResourceBase = 0,
        HQ = 1,
        MobileLauncher = 2,
    }
}
