/*
 * Converts between notification status ids and NotificationStatusEnum. Ids the enum does not
 * declare become NotPrompted, and IsDefined takes the raw int, which needs an int underlying type.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class NotificationStatusConverter
    {
        public static NotificationStatusEnum GetNotificationTypeEnum(int typeVal)
        {
            if (Enum.IsDefined(typeof(NotificationStatusEnum), typeVal))
            {
                return (NotificationStatusEnum)typeVal;
            }

            return NotificationStatusEnum.NotPrompted;
        }

        public static int GetNotificationTypeId(NotificationStatusEnum typeEnum)
        {
            return (int)typeEnum;
        }
    }
}
