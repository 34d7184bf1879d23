/*
 * Detailed state of one chat room: type, admin, description, invite setting, topic, rating,
 * archive flag and members; its avatar change time is a DateTime, not a string.
 */
using System;
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class ChatRoomInfoResponse : ResponseBase
    {
        public int RoomType { get; set; }
        public int AdminPlayerId { get; set; }
        public string Description { get; set; }
        public bool AllowMembersToInvite { get; set; }
        public string Topic { get; set; }
        public string Rating { get; set; }
        public DateTime LastRoomAvatarChangeUtc { get; set; }
        public bool IsArchived { get; set; }

        public List<ChatRoomMemberResponse> Members { get; set; }
    }
}
