/*
 * Converts between notification type ids and NotificationTypeEnum. Any id the enum does not
 * declare becomes Unknown, and GetId is a plain cast.
 */
using System;

namespace Zennorio.Client.Enums

{
    public static class NotificationTypeConverter
    {
        public static NotificationTypeEnum GetEnum(int typeVal)
        {
            if (Enum.IsDefined(typeof(NotificationTypeEnum), typeVal))
            {
                return (NotificationTypeEnum)typeVal;
            }

            return NotificationTypeEnum.Unknown;
        }

        public static int GetId(NotificationTypeEnum typeEnum)
        {
            return (int)typeEnum;
        }
    }
}
