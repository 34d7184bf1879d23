/*
 * Response returning the list of players blocked from messaging.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class BlockMessagingResponse : ResponseBase
    {
        public List<BlockedPlayer> BlockedPlayers { get; set; }
    }

}
