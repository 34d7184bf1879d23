/*
 * Request to invite the given codename into the room with FullRoomKey.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ChatInviteRequest : RequestBase
    {
        public string FullRoomKey { get; set; }
        public string InviteCodename { get; set; }
    }
}
