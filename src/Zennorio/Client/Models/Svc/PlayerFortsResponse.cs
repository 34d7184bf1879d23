/*
 * Returns a player's forts and the count of unused ones. These are wrapped in
 * PlayerFortsRootResponse, which adds the ResponseBase members.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class PlayerFortsResponse
    {
        public List<Fort> Forts { get; set; }
        public int TotalFortsUnused { get; set; }
    }

    public class PlayerFortsRootResponse : ResponseBase
    {
        public PlayerFortsResponse PlayerForts { get; set; }
    }
}
