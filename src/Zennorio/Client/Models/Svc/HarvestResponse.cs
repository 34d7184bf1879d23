/*
 * Carries a harvest result: one id and amount entry per harvested resource, plus the total, the
 * Qredits earned and a PlayerFortsResponse.
 */
using System.Collections.Generic;

namespace Zennorio.Client.Models.Svc
{
    public class HarvestResponse : ResponseBase
    {
        public List<HarvestResource> HarvestedResourceses { get; set; }
        public int TotalResourceAmount { get; set; }
        public int QreditsEarned { get; set; }
        public PlayerFortsResponse PlayerForts { get; set; }
    }
    public class HarvestResource
    {
        public int ResourceId { get; set; }
        public int ResourceAmount { get; set; }
    }
}
