/*
 * The three completion states are consecutive, so the star count equals the value minus 4; for
 * example, Complete2Star is 6, and 6 minus 4 gives 2.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionStateEnum
    {
        Undefined = 0,
        New = 1,
        Active = 2,
        Aborted = 3,
        CompletePendingDebrief = 4,
        Complete1Star = 5,
        Complete2Star = 6,
        Complete3Star = 7,
    }
}
