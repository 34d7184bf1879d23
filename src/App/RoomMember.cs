/*
 * Plain data record for one chat room member, including its connection id and member type; it has
 * no behavior.
 */
using Zennorio.Client.Enums;

namespace App
{
    public class RoomMember
    {
        public string ConnectionId { get; set; }
        public int PlayerId { get; set; }
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        public string Faction { get; set; }
        public ChatRoomStatusEnum MemberType { get; set; }
    }
}
