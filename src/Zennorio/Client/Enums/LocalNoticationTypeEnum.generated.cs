/*
 * Names local notice kinds: the two real kinds start at 1000, and Unknown is zero.
 */
namespace Zennorio.Client.Enums
{
    public enum LocalNoticationTypeEnum
    {
        Unknown = 0,
        ScopeFull = 1000,
        BasesFull = 1001,
    }
}
