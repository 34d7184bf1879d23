/*
 * One chat message with its room, UTC entry time, author, text, display colours and font, and
 * abuse, like and override data.
 */
using System;

namespace Zennorio.Client.Models.Svc
{
    public class ChatRoomMessageDto
    {
        public string FullRoomKey { get; set; }
        public DateTime EntryTimeStampUtc { get; set; }
        /// <summary>
        /// ChatMessageModifiedDto carries this same pair of FullRoomKey and reverse-timestamp key.
        /// </summary>
        public string MessageReverseTimestampKey { get; set; }
        public string Codename { get; set; }
        public int PlayerId { get; set; }
        public string Message { get; set; }
        public string Foreground { get; set; }
        public string Background { get; set; }
        public string Font { get; set; }
        public string AbuseBy { get; set; }
        public string LikedBy { get; set; }
        public string OverrideMessage { get; set; }
        public string[] Broken { get; set; }
    }
}
