/*
 * One room member with connection id, player id, codename, image, faction text and member type;
 * like top-level responses, it derives from ResponseBase.
 */
using System;

namespace Zennorio.Client.Models.Svc
{
    public class ChatRoomMemberResponse : ResponseBase
    {
        public string ConnectionId { get; set; }
        public Int32 PlayerId { get; set; }
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        public string Faction { get; set; }
        public int MemberType { get; set; }
    }
}
