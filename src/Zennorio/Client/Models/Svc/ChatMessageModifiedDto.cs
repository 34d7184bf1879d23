/*
 * Identifies a chat message by full room key and reverse-timestamp key, plus the acting codename.
 */
namespace Zennorio.Client.Models.Svc
{
    public class ChatMessageModifiedDto
    {
        public string FullRoomKey { get; set; }
        public string ByCodename { get; set; }
        public string MessageReverseTimestampKey { get; set; }
    }
}
