/*
 * Names four message filters numbered 0 to 3, with All as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum MessageFilterEnum
    {
        All = 0,
        Player = 1,
        Zone = 2,
        System = 3,
    }
}
