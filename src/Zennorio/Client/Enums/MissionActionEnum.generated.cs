/*
 * Lists twelve mission action kinds, numbered 0 to 11 without gaps, with None as the zero default.
 */
namespace Zennorio.Client.Enums
{
    public enum MissionActionEnum
    {
        None = 0,
        Destroy = 1,
        DestroyUsing = 2,
        Harvest = 3,
        Deploy = 4,
        Stack = 5,
        Capture = 6,
        CaptureWith = 7,
        Lead = 8,
        TakePart = 9,
        Attack = 10,
        Reinforce = 11,
    }
}
