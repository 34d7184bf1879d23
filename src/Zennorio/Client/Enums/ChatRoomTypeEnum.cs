/*
 * Room kinds numbered 0 to 5 in declaration order, with Public as 0.
 */
namespace Zennorio.Client.Enums
{
    public enum ChatRoomTypeEnum
    {
        Public,
        Room,
        Personal,
        Region,
        Country,
        Invite
    }
}
