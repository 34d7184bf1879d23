/*
 * Converts ChatRoomStatusEnum values to integer ids and back. Any id without a matching member
 * maps to Unknown.
 */
using System;

namespace Zennorio.Client.Enums
{
    public static class ChatRoomStatusConverter
    {
        public static Int32 GetChatRoomStatusId(ChatRoomStatusEnum ChatRoomStatus)
        {
            return ((Int32) ChatRoomStatus);
        }

        public static ChatRoomStatusEnum GetChatRoomStatusEnum(Int32 ChatRoomStatusId)
        {
            if (IsLegalChatRoomStatus(((ChatRoomStatusEnum) ChatRoomStatusId)))
            {
                return ((ChatRoomStatusEnum)ChatRoomStatusId);
            }

            return ChatRoomStatusEnum.Unknown;
        }

        /// <summary>
        /// Enum.IsDefined accepts only values equal to a declared member. This lets
        /// GetChatRoomStatusEnum reject a cast from an arbitrary id before returning it.
        /// </summary>
        public static Boolean IsLegalChatRoomStatus(ChatRoomStatusEnum ChatRoomStatus)
        {
            return (Enum.IsDefined(typeof(ChatRoomStatusEnum), ChatRoomStatus));
        }
    }
}
