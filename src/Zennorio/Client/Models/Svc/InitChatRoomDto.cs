/*
 * Carries a chat room's full key and its list of initial messages.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    //Actual class name: InitChatRoomDto
    public class InitChatRoomDto
    {
        public string FullRoomKey { get; set; }
        public List<ChatRoomMessageDto> Messages { get; set; }
    }
}
