/*
 * Names three mission slots numbered 1 to 3, with Undefined as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionSlotEnum
    {
        Undefined = 0,
        Daily = 1,
        Primary = 2,
        Secondary = 3,
    }
}
