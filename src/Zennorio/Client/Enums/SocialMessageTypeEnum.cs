/*
 * Social message kinds explicitly numbered 0 to 7; the default is Capture.
 */
namespace Zennorio.Client.Enums
{
    public enum SocialMessageTypeEnum
    {
        Capture = 0,
        Leader = 1,
        Recruit = 2,
        Medal = 3,
        Rank = 4,
        Mission = 5,
        Level = 6,
        Profile = 7,
    }
}
