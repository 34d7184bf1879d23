/*
 * Names three notification states. NotPrompted is zero, so an unset value means the user was not
 * prompted.
 */
namespace Zennorio.Client.Enums
{
    public enum NotificationStatusEnum
    {
        NotPrompted = 0,
        Enabled = 1,
        Disabled = 2,
    }
}
