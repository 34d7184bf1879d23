/*
 * Request naming a chat room key and whether its invite is accepted.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ChatInviteActionRequest : RequestBase
    {
        public string RoomKey { get; set; }
        public bool AcceptInvite { get; set; }
    }
}
