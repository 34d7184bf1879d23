/*
 * Communication settings for one player: whether player-to-player messages are on, blocked
 * players, abuse and warning tallies, ban end times, and abuses open to appeal. BlockedPlayer and
 * ReportedAbuse describe the list entries, each naming another player by id, codename, image and
 * faction.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class CommSettingsResponse : ResponseBase
    {

        public int PlayerId { get; set; }
        public bool EnableP2PMessages { get; set; }
        public List<BlockedPlayer> BlockedPlayers { get; set; }

        /// <summary>
        /// The threshold and the current point counts are separate ints; any comparison between
        /// them is left to callers.
        /// </summary>
        public int MaxAbuseUntilPermP2PBan { get; set; }
        public int CurrentWireAbusePoints { get; set; }
        public int CurrentWireWarningCount { get; set; }
        public int CurrentChatAbusePoints { get; set; }
        public bool IsPermenantlyBannedFromP2P { get; set; }
        /// <summary>
        /// Ban end times are kept as strings, so they need parsing before any comparison with the
        /// clock.
        /// </summary>
        public string BannedFromP2PUntilUtc { get; set; }
        public string BannedFromPubChatUntilUtc { get; set; }
        public string BannedFromPubChatFlaggingUntilUtc { get; set; }
        public int AbuseCount { get; set; }
        public int FalseReportCount { get; set; }
        public List<ReportedAbuse> AbusesThatCanBeAppealed { get; set; }
    }

    public class BlockedPlayer
    {
        public int PlayerId { get; set; }
        public string Codename { get; set; }
        public string ImageUrl { get; set; }
        public int FactionId { get; set; }
    }

    public class ReportedAbuse
    {
        public int ToPlayerId { get; set; }
        public string ReportDateUtc { get; set; }
        public int AbuseTypeId { get; set; }
        public string MessageId { get; set; }
        public string ToPlayerCodename { get; set; }
        public string ToPlayerImageUrl { get; set; }
        public int ToPlayerFactionId { get; set; }
    }
}
