/*
 * Dispatch message as the service returns it. Dispatch inherits from it and turns these raw ids
 * and strings into display values.
 */
namespace Zennorio.Client.Models.Svc
{
    public class DispatchResponse
    {
        public string MessageId { get; set; }
        public int MessageCategoryId { get; set; }
        public int FromPlayerId { get; set; }
        public string FromPlayerName { get; set; }
        public string FromPlayerAvatarUrl { get; set; }
        public int FactionId { get; set; }
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        /// <summary>
        /// Timestamp kept as text. Dispatch.SentDateUTC parses it with the invariant culture and
        /// falls back to the current time when parsing fails.
        /// </summary>
        public string SentOnUTC { get; set; }
        public string MessageBody { get; set; }
        public string ChatRoomName { get; set; }
        public string ChatRoomKey { get; set; }
        public string RefMessageId { get; set; }
        public int AbuseTypeId { get; set; }
        public string ForegroundColor { get; set; }
        public string BackgroundColor { get; set; }
        /// <summary>
        /// Virtual so subclasses can override it. Dispatch.BrokenWithSubstitute uses MessageBody
        /// when this is null or empty.
        /// </summary>
        public virtual string[] Broken { get; set; }
    }
}
